/*
 * Walks a player through creating a profile over four Flash pages tracked in p: choose a type (1),
 * type a name (2), choose or skip a photo (3) and confirm (4). Each show method builds its page
 * into the shared mc and wires its buttons, and each hide method removes it. Because mc holds only
 * one page, the page handlers hide the current page before showing the next. The name comes from
 * the on-screen keyboard, is polled in Update and is filtered by checkUsername. Taking a photo
 * switches to photoCam, and setImage, public and reachable through the static m, takes a file and
 * opens the confirm page. Register writes name, image, type and an empty country list for
 * user.editUserNo, then returns to user selection.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class UserInit :MonoBehaviour{
    private float sc;
	public GUIStyle style64InputName;//オリジナルスタイルをインスペクタから登録する
	public GUIStyle myGUIStyle2;//オリジナルスタイルをインスペクタから登録する
	public GUIStyle style16;
	public GUIStyle style20;
	public GUIStyle style24;
	public GUIStyle style28;
	public GUIStyle style32;

    public Camera mainCam;
    public Camera photoCam;
    public GameObject photoPreview;

    /// <summary>
    /// Current page: 1 type, 2 name, 3 photo choice, 4 confirm; Update and OnGUI branch on it.
    /// </summary>
    private int p = 1;
	private Stage stage;
	private MovieClip mc;

	private TouchScreenKeyboard keyboard;
	private string username=string.Empty;
	/// <summary>
	/// Last filtered name; it is compared against the raw keyboard text so filtering runs only when
	/// the two differ.
	/// </summary>
	private string checked_username = string.Empty;
	/// <summary>
	/// Empty means no photo, and the confirm page then shows the default face for the type.
	/// </summary>
	private string image=string.Empty;
	private int type=1;

    /// <summary>
    /// Assigned in Start; null until then.
    /// </summary>
    public static UserInit m;
    

	// Use this for initialization
	void Start () {
		common.init();
        sc = common.displayScale;

        m = this;

        stage = MovieClipOverlayCameraBehaviour.instance.stage;

		showSelectType ();
	}
	
	// Update is called once per frame
	void Update () {
        if (Application.platform==RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
			// The Android back key acts as each page's back button; the handlers ignore their
			// event, so null is passed.
			if(p==1){
				Application.LoadLevel(common.SCENE_USER_SELECT);
			}else if(p==2){
				onClickInputNameBackBtn(null);
			}else if(p==3){
				onClickChoosePhotoBackBtn(null);
			}else if(p==4){
				onClickConfirmBackBtn(null);
			}
            return;
        }

		// While a keyboard is open, copy its raw text each frame and refilter; if the text has
		// characters that get dropped, raw and filtered stay different and filtering repeats every
		// frame.
		if (keyboard != null) {
			username = keyboard.text;
			if(checked_username!=username){
				checkUsername();
				checked_username = username;
			}
		}
	}

    void OnGUI()
    {
        if (p == 2)
        {
            GUI.Label(new Rect((Screen.width / 2 - 250 * sc), Screen.height / 2 - 50 * sc, 500 * sc, 100 * sc), username, style64InputName);
        }
        if (p == 4)
        {
            float offsetX = (Screen.width - common.defW * sc) / 2;
            float offsetY = (Screen.height - common.defH * sc) / 2;
            GUIStyle style;
            // Seven characters, the most filtering allows, get style24, six get style28, and
            // shorter names get style32.
            if (username.Length == 7)
            {
                style = style24;
            }
            else if (username.Length == 6)
            {
                style = style28;
            }
            else
            {
                style = style32;

            }
            GUI.Label(new Rect(190 * sc + offsetX, 275 * sc + offsetY, 200 * sc, 50 * sc), username, style);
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

	private void onClickMenuBtn(CEvent e){
        Application.LoadLevel(common.SCENE_TOP);
	}

	private void showSelectType(){
		mc = new MovieClip ("swf/user_init.swf:CreateUserSelectType");
		common.setScale (mc);
		stage.addChild (mc);

		MovieClip backBtn = (MovieClip)mc.getChildByName ("backBtn");
		initBtn(backBtn);
		backBtn.addEventListener (MouseEvent.CLICK, onClickSelectTypeBackBtn);
		
		MovieClip btn1 = (MovieClip)mc.getChildByName ("btn1");
		initBtn(btn1);
		btn1.addEventListener (MouseEvent.CLICK, onClickSelectTypeNextBtn);
		
		MovieClip btn2 = (MovieClip)mc.getChildByName ("btn2");
		initBtn(btn2);
        btn2.addEventListener(MouseEvent.CLICK, onClickSelectTypeNextBtn);

		MovieClip menuBtn=(MovieClip)mc.getChildByName ("menuBtn");
		initBtn(menuBtn);
        menuBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);
	}

	private void hideSelectType(){
		stage.removeChild (mc);
		mc = null;
	}

	private void onClickSelectTypeBackBtn(CEvent e){
        se.btnSound(gameObject);
        Application.LoadLevel(common.SCENE_USER_SELECT);
	}

	private void onClickSelectTypeNextBtn(CEvent e){
        se.btnSound(gameObject);

		p = 2;
		MovieClip o = (MovieClip)e.target;
		// btn1 picks type 1; any other sender, here btn2, picks type 2.
		if (o.name == "btn1") {
			type = 1;
		} else {
			type = 2;
		}
		hideSelectType ();

		showInputName ();
	}

	private void showInputName(){
		mc = new MovieClip ("swf/user_init.swf:CreateUserInputName");
		common.setScale (mc);
		stage.addChild (mc);

		MovieClip backBtn = (MovieClip)mc.getChildByName ("backBtn");
		initBtn(backBtn);
		backBtn.addEventListener (MouseEvent.CLICK, onClickInputNameBackBtn);

		MovieClip nextBtn = (MovieClip)mc.getChildByName ("nextBtn");
		initBtn(nextBtn);
		nextBtn.addEventListener (MouseEvent.CLICK, onClickInputNameNextBtn);

		MovieClip baseBtn = (MovieClip)mc.getChildByName ("baseBtn");
		initBtn(baseBtn);
		baseBtn.addEventListener (MouseEvent.CLICK, onClickInputNameBaseBtn);
        MovieClip menuBtn=(MovieClip)mc.getChildByName("menuBtn");
		initBtn(menuBtn);
        menuBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);
	}

	private void hideInputName(){
		stage.removeChild (mc);
		mc = null;
	}

	private void onClickInputNameBackBtn(CEvent e){
        se.btnSound(gameObject);
		keyboard = null; 
		p = 1;
		hideInputName ();
		showSelectType ();
	}

	private void onClickInputNameNextBtn(CEvent e){
        se.btnSound(gameObject);
        // An empty name keeps the player on this page.
        if (username == string.Empty) {
			return;
		}
		// Dropping the keyboard stops Update from overwriting username.
		keyboard = null; 
		p = 3;
		hideInputName ();
		showChoosePhoto ();
	}

	private void onClickInputNameBaseBtn(CEvent e){
		// Seeds the keyboard with the current name; Update then polls it.
		keyboard = TouchScreenKeyboard.Open (username, TouchScreenKeyboardType.Default);
	}

	/// <summary>
	/// Keeps only characters found in words.str, in order, and stops after 7 are kept, e.g. ten
	/// allowed characters are cut to their first seven, and a disallowed one in between is skipped
	/// without counting.
	/// </summary>
	private void checkUsername(){
		print ("check:" + username);
		int length = username.Length;
		string str = string.Empty;
		for (int i=0; i<length; i++) {
			string word = username.Substring(i,1);			
			bool hit = checkString(word);
			if(hit){
				str+=word;
				if(str.Length==7){
					break;
				}
			}
		}
		username = str;
		print ("checkend:" + username);
	}

	private bool checkString(string s){
		bool hit = false;
		for (int i=0; i<words.str.Length; i++) {
			// Compares one UTF-16 code unit at a time with each character of words.str.
			if(s==words.str.Substring(i,1)){
				hit=true;
				break;
			}
		}
		return hit;
	}

	private void showChoosePhoto(){
		mc = new MovieClip ("swf/user_init.swf:CreateUserChoosePhoto");
		common.setScale (mc);
		stage.addChild (mc);
		
		MovieClip backBtn = (MovieClip)mc.getChildByName ("backBtn");
		initBtn(backBtn);
		backBtn.addEventListener (MouseEvent.CLICK, onClickChoosePhotoBackBtn);
		
		MovieClip btn1 = (MovieClip)mc.getChildByName ("btn1");
		initBtn(btn1);
		btn1.addEventListener (MouseEvent.CLICK, onClickChoosePhotoBtn1);
		
		MovieClip btn2 = (MovieClip)mc.getChildByName ("btn2");
		initBtn(btn2);
		btn2.addEventListener (MouseEvent.CLICK, onClickChoosePhotoBtn2);

		MovieClip menuBtn=(MovieClip)mc.getChildByName("menuBtn");
		initBtn(menuBtn);
        menuBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);
	}

	private void hideChoosePhoto(){
		stage.removeChild (mc);
		mc = null;
	}

	private void onClickChoosePhotoBackBtn(CEvent e){
        se.btnSound(gameObject);
		p = 2;
		hideChoosePhoto ();
		showInputName ();
	}

	private void onClickChoosePhotoBtn1(CEvent e){
        se.btnSound(gameObject);
		hideChoosePhoto ();
		// p stays 3 while the photo camera is active.
		gotoTakePhoto();
	}

	private void onClickChoosePhotoBtn2(CEvent e){
        se.btnSound(gameObject);
        p = 4;
        // Skipping the photo clears any image chosen earlier.
        image = string.Empty;
		hideChoosePhoto ();
		showConfirm ();
	}

	private void gotoTakePhoto(){
        // Swap to the photo camera by activating its object and enabling its Camera, and do the
        // reverse for the main camera.
        photoCam.gameObject.active = true;
        mainCam.gameObject.active = false;
        photoCam.camera.enabled = true;
        mainCam.camera.enabled = false;
	}
	
	public void setImage(string file){
        print("setImage:" + file);
		// An empty file keeps the previous image, which may itself be empty and fall back to the
		// default face.
		if(file!=string.Empty){
			image = file;
		}
		p = 4;
		showConfirm ();
	}

	public int getType(){
		return type;
	}

	private void showConfirm(){
		mc = new MovieClip ("swf/user_init.swf:CreateUserConfirm");
		common.setScale (mc);
		stage.addChild (mc);
		
		MovieClip backBtn = (MovieClip)mc.getChildByName ("backBtn");
        initBtn(backBtn);
        backBtn.addEventListener(MouseEvent.CLICK, onClickConfirmBackBtn);

		MovieClip registBtn = (MovieClip)mc.getChildByName ("registBtn");
        initBtn(registBtn);
        registBtn.addEventListener(MouseEvent.CLICK, onClickConfirmRegistBtn);
		
		MovieClip bg = (MovieClip)mc.getChildByName ("bg");
		MovieClip passport = (MovieClip)mc.getChildByName ("passport");
		// Type doubles as the frame number for the background, passport and frame clips.
		bg.gotoAndStop(type);
		passport.gotoAndStop(type);

        photoPreview.active = true;
		Texture2D tex;
		if (image != string.Empty) {
			tex = user.getTexture(image);
		}else{
			// The default face resource depends on type: face1 for type 1, face2 otherwise.
			tex = (Texture2D)Resources.Load(type==1?"default/face1":"default/face2");
		}
        photoPreview.renderer.material.mainTexture = tex;

		MovieClip mainFrame = (MovieClip)mc.getChildByName ("frame");
		mainFrame.gotoAndStop(type);

        MovieClip menuBtn=(MovieClip)mc.getChildByName("menuBtn");
		initBtn(menuBtn);
        menuBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);
	}

	private void hideConfirm(){
		stage.removeChild (mc);
		mc = null;
        // Hide the preview shown by showConfirm.
        photoPreview.active = false;
	}

	private void onClickConfirmBackBtn(CEvent e){
        se.btnSound(gameObject);
		p = 3;
		hideConfirm ();
		showChoosePhoto ();
	}

	private void onClickConfirmRegistBtn(CEvent e){
        se.btnSound(gameObject);
        save();
        Application.LoadLevel(common.SCENE_USER_SELECT);
    }

    private void save()
    {
        user.saveUserName(user.editUserNo, username);
        user.saveUserImage(user.editUserNo, image);
        user.saveUserType(user.editUserNo, type);
        // A new int array is all zeros, so the country list is saved as COUNTRY_NUM zero entries.
        int[] countryArray = new int[common.COUNTRY_NUM];
        user.saveUserCountry(user.editUserNo, countryArray);
		// The individual fields are set first, and user.save is called last.
		user.save();
    }
}
