/*
 * Shows a paged how-to screen built from SWF movie clips, one clip per page, selected by pageNo.
 * The left and right buttons remove the current clip, step pageNo and build the next page's clip.
 * The back button and the Android Escape key both return to the top scene. The code keeps pages
 * within 1 to 5 only by hiding the arrow buttons at each end.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;

public class Howto : MonoBehaviour
{
	private Stage stage;
	private MovieClip mcMain;

	/// <summary>
	/// 1-based page number. It is appended after "Howto0", so page 3 loads "swf/howto.swf:Howto03".
	/// </summary>
	private int pageNo = 1;

	void Start ()
	{
		common.init();
		
		stage = MovieClipOverlayCameraBehaviour.instance.stage;

		showHowto();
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
	
	private void onMouseDown(CEvent e)
	{
		((MovieClip)e.target).gotoAndStop(2);		
	}
	
	private void onMouseUP(CEvent e)
	{
		((MovieClip)e.target).gotoAndStop(1);		
	}
	
	/// <summary>
	/// Frame 1 is the idle look and frame 2 the pressed look. Child mouse events are turned off so
	/// that e.target in the handlers is the button clip itself.
	/// </summary>
	private void initBtn(MovieClip btn)
	{
		btn.mouseChildrenEnabled = false;
		btn.gotoAndStop(1);
		btn.addEventListener(MouseEvent.MOUSE_DOWN, onMouseDown);
		btn.addEventListener(MouseEvent.MOUSE_LEAVE, onMouseUP);
	}
	
	private void hideMain()
	{
		// Runs before pageNo changes because showHowto replaces mcMain; without it the old page
		// would stay on the stage under the new one.
		stage.removeChild(mcMain);	
		mcMain = null;
	}
	
	private void setCommonMenu()
	{
		MovieClip mcBtn;

		mcBtn = (MovieClip)mcMain.getChildByName("backBtn");
		initBtn(mcBtn);
		mcBtn.addEventListener(MouseEvent.CLICK, onClickBackBtn);

		mcBtn = (MovieClip)mcMain.getChildByName("rightBtn");
		initBtn(mcBtn);
		mcBtn.addEventListener(MouseEvent.CLICK, onClickRightBtn);

		mcBtn = (MovieClip)mcMain.getChildByName("leftBtn");
		initBtn(mcBtn);
		mcBtn.addEventListener(MouseEvent.CLICK, onClickLeftBtn);
		
		// mcBtn still refers to leftBtn here.
		if(pageNo == 1) {
			mcBtn.visible = false;
		}
		else {
			mcBtn.visible = true;
		}

		if(pageNo == 5) {
			((MovieClip)mcMain.getChildByName("rightBtn")).visible = false;
		}
		else {
			((MovieClip)mcMain.getChildByName("rightBtn")).visible = true;
		}

	}
	
	private void onClickBackBtn(CEvent e)
	{
		se.btnSound(gameObject);
		Application.LoadLevel(common.SCENE_TOP);
	}

	private void onClickRightBtn(CEvent e)
	{
		se.btnSound(gameObject);
		hideMain();
		pageNo++;
		showHowto();
	}
	
	private void onClickLeftBtn(CEvent e)
	{
		se.btnSound(gameObject);
		hideMain();
		pageNo--;
		showHowto();
	}


	private void showHowto()
	{
		mcMain = new MovieClip("swf/howto.swf:Howto0" + pageNo);
		common.setScale(mcMain);
		stage.addChild(mcMain);

		setCommonMenu();
	}
}
