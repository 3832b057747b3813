/*
 * Lets the player choose whose passport to open. It builds the selection SWF and wires four select
 * buttons, hiding the button of any user whose name is empty. A click stores that user's 1-based
 * ID in common.passport_userID, which Passport.Start reads, and loads the passport scene. OnGUI
 * draws each user's name over its slot, choosing a text style by name length.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;

public class PassportSelect : MonoBehaviour
{
	private float sc;
	private Stage stage;
	private MovieClip mcMain;
	/// <summary>
	/// Four slots; the loops run to common.MAX_USER_NUM, so that value must not exceed 4.
	/// </summary>
	private MovieClip[] mcSelectBtnList = new MovieClip[4];
	
	public GUIStyle style16;
	public GUIStyle style20;
	public GUIStyle style24;
	public GUIStyle style32;
	
	void Start ()
	{
		common.init();

		sc = common.displayScale;
		
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		
		// passport
		mcMain = new MovieClip("swf/passport.swf:PassportSelect");
		common.setScale(mcMain);
		stage.addChild(mcMain);
		
		mcSelectBtnList[0] = (MovieClip)mcMain.getChildByName("selectBtn1");
		mcSelectBtnList[1] = (MovieClip)mcMain.getChildByName("selectBtn2");
		mcSelectBtnList[2] = (MovieClip)mcMain.getChildByName("selectBtn3");
		mcSelectBtnList[3] = (MovieClip)mcMain.getChildByName("selectBtn4");
	
		int cnt = 0;
		for(int i = 0; i < common.MAX_USER_NUM; i++) {
			MovieClip btn = mcSelectBtnList[i];
			initBtn(btn);
			
			// Slot i belongs to user ID i + 1.
			string name = user.getUserName(i + 1);
			if(name != string.Empty) {
				cnt++;
			}
			else {
				btn.visible = false;
			}
			
			btn.addEventListener(MouseEvent.CLICK, onClickSelectBtn);
		}
		
		MovieClip mcBtn = (MovieClip)mcMain.getChildByName("menuBtn");
		initBtn(mcBtn);
		mcBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);	
	}

	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Application.LoadLevel(common.SCENE_TOP);
				return;
			}
		}
	}
	
	void OnGUI()
	{
		float xx = (Screen.width - common.defW*sc) / 2;
		float yy = (Screen.height - common.defH*sc) / 2;

		for(int i  = 0; i < common.MAX_USER_NUM; i++) {
			string name = user.getUserName(i + 1);
			GUIStyle gs;
			// A 7-character name uses style16, a 6-character name uses style20, and every other
			// length uses style24.
			if(name.Length == 7) {
				gs = style16;
			}
			else if(name.Length == 6) {
				gs = style20;
			}
			else {
				gs = style24;
			}
			// Slots are 190 design units apart; for example, slot i = 2 starts at x = 44 + 380 =
			// 424.
			GUI.Label(new Rect((44 + i * 190) * sc + xx, 280 * sc + yy, 132 * sc, 40 * sc),
			          name, gs);
		}
	}
	
	private void onMouseDown(CEvent e)
	{
		((MovieClip)e.target).gotoAndStop(2);		
	}
	
	private void onMouseUP(CEvent e)
	{
		((MovieClip)e.target).gotoAndStop(1);		
	}
	
	private void initBtn(MovieClip btn)
	{
		btn.mouseChildrenEnabled = false;
		btn.gotoAndStop(1);
		btn.addEventListener(MouseEvent.MOUSE_DOWN, onMouseDown);
		btn.addEventListener(MouseEvent.MOUSE_LEAVE, onMouseUP);
	}
	
	private void onClickMenuBtn(CEvent e)
	{
		se.btnSound(gameObject);
		
		Application.LoadLevel(common.SCENE_TOP);
	}

	private void onClickSelectBtn(CEvent e)
	{
		se.btnSound(gameObject);
		
		MovieClip mc = (MovieClip)e.target;
		// The clip name selectBtnN maps to user N; any other name does nothing.
		if (mc.name == "selectBtn1")
		{
			setSelect(1);
		}
		else if (mc.name == "selectBtn2")
		{
			setSelect(2);
		}
		else if (mc.name == "selectBtn3")
		{
			setSelect(3);
		}
		else if (mc.name == "selectBtn4")
		{
			setSelect(4);
		}
	}
	
	private void setSelect(int no)
	{
		common.passport_userID = no;
		Application.LoadLevel(common.SCENE_PASSPORT);	
	}
	
	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
	}
}
