/*
 * Lets two players pick a plane in turn on a Flash-based screen, first the user from
 * user.getUser1, then the one from user.getUser2. The arrow buttons step planeNo through 1–3 via
 * changePlane, which moves every display clip to the matching frame. OK goes to setPlane, which
 * saves the choice for the current player. After the first player saves, it switches currentUser
 * and resets to plane 1; after the second, it loads the turn-selection scene.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class PlaneSelect :MonoBehaviour{
    private float sc;
	public GUIStyle myGUIStyle;//オリジナルスタイルをインスペクタから登録する
	public GameObject userImage;
    private Stage stage;
    private MovieClip mcMain;
    private MovieClip mcPlaneType;
    private MovieClip mcPlaneName;
    private MovieClip mcChara;
    private MovieClip mcSerif;
    private MovieClip mcRightBtn;
    private MovieClip mcLeftBtn;
    /// <summary>
    /// Indexed by plane number 1–3 to match planeNo; slot 0 is never filled.
    /// </summary>
    private MovieClip[] mcPageList=new MovieClip[4];

    /// <summary>
    /// 1 while the first player chooses, 2 for the second; setPlane uses it to decide whether to
    /// save and advance or save and leave the scene.
    /// </summary>
    private int userNo=1;
    private user currentUser;
    private int planeNo=1;

    // Use this for initialization
	void Start () {
		common.init();
        sc = common.displayScale;

        stage = MovieClipOverlayCameraBehaviour.instance.stage;

        mcMain = new MovieClip("swf/user_init.swf:SelectPlane");
        common.setScale(mcMain);
        stage.addChild(mcMain);

		mcChara = (MovieClip)mcMain.getChildByName ("chara");
		mcPlaneType = (MovieClip)mcMain.getChildByName ("planeType");
		mcPlaneName = (MovieClip)mcMain.getChildByName ("planeName");
		mcSerif = (MovieClip)mcMain.getChildByName ("serif");
        mcPageList[1] = (MovieClip)mcMain.getChildByName("page1");
        mcPageList[2] = (MovieClip)mcMain.getChildByName("page2");
        mcPageList[3] = (MovieClip)mcMain.getChildByName("page3");
        mcRightBtn = (MovieClip)mcMain.getChildByName("rightBtn");
        initBtn(mcRightBtn);
        mcRightBtn.addEventListener(MouseEvent.CLICK, onClickRightBtn);
        mcLeftBtn = (MovieClip)mcMain.getChildByName("leftBtn");
        initBtn(mcLeftBtn);
        mcLeftBtn.addEventListener(MouseEvent.CLICK, onClickLeftBtn);
        MovieClip backBtn = (MovieClip)mcMain.getChildByName("backBtn");
        initBtn(backBtn);
        backBtn.addEventListener(MouseEvent.CLICK, onClickBackBtn);
        MovieClip okBtn = (MovieClip)mcMain.getChildByName("okBtn");
        initBtn(okBtn);
        okBtn.addEventListener(MouseEvent.CLICK, onClickOKBtn);
        MovieClip menuBtn=(MovieClip)mcMain.getChildByName("menuBtn");
		initBtn(menuBtn);
        menuBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);

		currentUser = user.getUser1 ();
		// Passing 0 resets planeNo to 1 rather than stepping.
		changePlane (0);

		//画像
		userImage.renderer.material.mainTexture = user.getUser1().getTexture();
        MovieClip bg = (MovieClip)mcMain.getChildByName("bg");
        // The background frame number is the player's type.
        bg.gotoAndStop(currentUser.type);
    }

	void Update () {
        if (Application.platform==RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel(common.SCENE_USER_SELECT);
            return;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect((Screen.width / 2 - 150 * sc), 110 * sc, 300 * sc, 40 * sc), currentUser.username, myGUIStyle);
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
        // Children take no mouse events, so handlers cast e.target to the button itself; frame 1
        // is the idle look and frame 2 the pressed look, restored when the pointer leaves.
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

    private void onClickRightBtn(CEvent e)
    {
        se.btnSound(gameObject);
        MovieClip mc = (MovieClip)e.target;
        // Restore the idle frame, since the pressed frame set on mouse down is otherwise only
        // undone on leave.
        mc.gotoAndStop(1);
        changePlane(1);
    }

    private void onClickLeftBtn(CEvent e)
    {
        se.btnSound(gameObject);
        MovieClip mc = (MovieClip)e.target;
        mc.gotoAndStop(1);
        changePlane(-1);
    }

    private void onClickBackBtn(CEvent e)
    {
        se.btnSound(gameObject);
        Application.LoadLevel(common.SCENE_USER_SELECT);
    }

    private void onClickOKBtn(CEvent e)
    {
        se.btnSound(gameObject);
        setPlane();
    }

    /// <summary>
    /// Steps planeNo by no (+1 or -1) with wrap-around in 1–3, or resets to 1 when no is 0, e.g. 3
    /// plus 1 gives 4 and becomes 1, and 1 minus 1 gives 0 and becomes 3.
    /// </summary>
    private void changePlane(int no)
    {
		if (no == 0) {
			planeNo = 1;
		}
		planeNo += no;
		if (planeNo == 0) {
			planeNo = 3;
		} else if (planeNo == 4) {
			planeNo = 1;
		}

        mcPlaneType.gotoAndStop(planeNo);
        mcPlaneName.gotoAndStop(planeNo);
        mcSerif.gotoAndStop(planeNo);

		// Type-1 players use character frames 1–3, other types frames 4–6, e.g. plane 2 for a
		// type-2 player shows frame 5.
		if (currentUser.type == 1) {
			mcChara.gotoAndStop (planeNo);
		} else {
			mcChara.gotoAndStop (planeNo+3);
		}

		// Highlight only the page indicator for the chosen plane (frame 2) and dim the others
		// (frame 1).
		for(int i=1; i<=3; i++){
			if(i==planeNo){
                mcPageList[i].gotoAndStop(2);
			}else{
                mcPageList[i].gotoAndStop(1);
            }
		}
    }

    private void setPlane()
    {
        if (userNo == 1) {
			user.saveUserPlane (user.getUser1().no, planeNo);
			userNo = 2;
			currentUser = user.getUser2 (); 
            changePlane(0);

			//画像
			userImage.renderer.material.mainTexture = user.getUser2().getTexture();
            MovieClip bg = (MovieClip)mcMain.getChildByName("bg");
            bg.gotoAndStop(currentUser.type);
		} else {
			user.saveUserPlane (user.getUser2().no, planeNo);
			Application.LoadLevel (common.SCENE_TURN_SELECT);
		}
    }

}
