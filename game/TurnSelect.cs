/*
 * Shows both players side by side and lets them swap who goes first before moving to the departure
 * scene. Start reads the two users, and setImage draws each one's character, plane and photo, plus
 * a background chosen from the pair of types. The change button swaps user1 and user2 and flips
 * turn. The OK button reorders user.gameUserList only if turn ended up false, so an even number of
 * swaps leaves the stored order untouched.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class TurnSelect :MonoBehaviour{
    private float sc;
	public GUIStyle myGUIStyle;//オリジナルスタイルをインスペクタから登録する
	public GameObject userImage1;
	public GameObject userImage2;
    private Stage stage;
    private MovieClip mcMain;
    private MovieClip mcPlane1;
    private MovieClip mcPlane2;
    private MovieClip mcChara1;
    private MovieClip mcChara2;
    private MovieClip mcBg;

    /// <summary>
    /// True after an even number of swaps; setTurn swaps the stored player order only when it is
    /// false.
    /// </summary>
    private bool turn = true;
	private user user1;
	private user user2;


    // Use this for initialization
	void Start () {
		common.init();
        sc = common.displayScale;

        stage = MovieClipOverlayCameraBehaviour.instance.stage;

        mcMain = new MovieClip("swf/user_init.swf:SelectTurn");
        common.setScale(mcMain);
        stage.addChild(mcMain);

		mcChara1 = (MovieClip)mcMain.getChildByName ("chara1");
		mcChara2 = (MovieClip)mcMain.getChildByName ("chara2");
		mcPlane1 = (MovieClip)mcMain.getChildByName ("plane1");
		mcPlane2 = (MovieClip)mcMain.getChildByName ("plane2");
        mcBg= (MovieClip)mcMain.getChildByName ("bg");

        MovieClip changeBtn = (MovieClip)mcMain.getChildByName("changeBtn");
        initBtn(changeBtn);
        changeBtn.addEventListener(MouseEvent.CLICK, onClickChangeBtn);
        MovieClip okBtn=(MovieClip)mcMain.getChildByName("okBtn");
        initBtn(okBtn);
        okBtn.addEventListener(MouseEvent.CLICK, onClickOKBtn);

		user1 = user.getUser1();
		user2 = user.getUser2();
		setImage();
	}

	void Update () {
        if (Application.platform==RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel(common.SCENE_PLANE_SELECT);
            return;
        }
    }

    void OnGUI()
    {
        // Offsets center the common.defW by common.defH design area on screen, so the name labels
        // at design x 40 and 520 follow the scaled layout.
        float offsetX = (Screen.width - common.defW * sc) / 2;
        float offsetY = (Screen.height - common.defH * sc) / 2;
        GUI.Label(new Rect(40 * sc + offsetX, 345 * sc+offsetY, 260 * sc, 50 * sc), user1.username, myGUIStyle);
        GUI.Label(new Rect(520 * sc + offsetX, 345 * sc+offsetY, 260 * sc, 50 * sc), user2.username, myGUIStyle);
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
        // Frame 1 is idle and frame 2 pressed; children take no mouse events, so e.target is the
        // button.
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

    private void onClickChangeBtn(CEvent e)
    {
        se.btnSound(gameObject);
        MovieClip mc = (MovieClip)e.target;
        mc.gotoAndStop(1);
        changeTurn();
    }

    private void onClickOKBtn(CEvent e)
    {
        se.btnSound(gameObject);
        setTurn();
    }

    private void changeTurn()
    {
	    // Swap the two users in place so setImage redraws them on opposite sides.
	    turn = !turn;
		user u = user1;
		user1 = user2;
		user2 = u;
		setImage();
    }

	/// <summary>
	/// Character frames are the plane number for type 1 and plane plus 3 otherwise, e.g. plane 3 of
	/// a type-2 user shows frame 6.
	/// </summary>
	private void setImage(){
		if (user1.type == 1) {
			mcChara1.gotoAndStop (user1.plane);
		} else {
			mcChara1.gotoAndStop (user1.plane + 3);
		}
		mcPlane1.gotoAndStop (user1.plane);
		if (user2.type == 1) {
			mcChara2.gotoAndStop (user2.plane);
		} else {
			mcChara2.gotoAndStop (user2.plane + 3);
		}
		mcPlane2.gotoAndStop (user2.plane);
        // Background frame encodes the type pair in order: 1-1 is 1, 1-2 is 2, 2-1 is 3, 2-2 is 4;
        // other combinations leave the frame as it was.
        if (user1.type == 1 && user2.type == 1)
        {
            mcBg.gotoAndStop(1);
        }else if (user1.type == 1 && user2.type == 2)
        {
            mcBg.gotoAndStop(2);
        }else if (user1.type == 2 && user2.type == 1)
        {
            mcBg.gotoAndStop(3);
        }
        else if (user1.type == 2 && user2.type == 2)
        {
            mcBg.gotoAndStop(4);
        }
		userImage1.renderer.material.mainTexture = user1.getTexture();
		userImage2.renderer.material.mainTexture = user2.getTexture();
	}

    private void setTurn()
    {
        if (!turn)
        {
            // Swap the first two entries of the stored play order.
            int temp = user.gameUserList[0];
            user.gameUserList[0] = user.gameUserList[1];
            user.gameUserList[1] = temp;
        }
        Application.LoadLevel(common.SCENE_DEPARTURE);
    }
}
