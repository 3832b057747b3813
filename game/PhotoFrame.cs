/*
 * Takes a photo through a frame overlay. The overlay texture is loaded by common.photoframe_no and
 * scaled to cover the screen. A mode value drives the flow: 0 shows the buttons and focuses on
 * tap, 1 captures, 2 polls every fifth frame until the file exists, 3 shows a save notice for 30
 * frames, and 4 is the state while the return scene loads. When the capture comes from the
 * passport, mode 3 runs before returning; otherwise the screen returns directly from mode 2.
 */
using UnityEngine;

public class PhotoFrame : MonoBehaviour
{
	private float sc;
	public GameObject frame;
	
	public Camera arCam;
	
	public GUISkin skin;
	
	public GameObject saveAtention;
	
	private Texture2D frameTex;
	const int camW = 640;
	const int camH = 480;
	
	private string filepath = string.Empty;
	
	private pumpkin.display.Stage stage;
	private pumpkin.display.MovieClip mc;
	
	CameraDevice.FocusMode mFocusMode;
	
	private bool flagTake;
	
	private bool useDelayBack;
	private int delayCount;
	
	private int mode;
	
	private int checkCount;
	
	void Start ()
	{
		common.init();
		
		sc = common.displayScale;
		
		int no = common.photoframe_no;
		print(no);
		
		// Pads to two digits: 7 gives "07" and 12 gives "12".
		string filename = no < 10 ? "0" + no : string.Empty + no;
		print("frame/frame_L_" + filename);
		
		//画像の読み込み
		frameTex = (Texture2D)Resources.Load("frame/frame_L_" + filename);
		frame.renderer.material.mainTexture = frameTex;
		
		float r1 = (float)Screen.width / common.defW;
		float r2 = (float)Screen.height / common.defH;
		// The larger ratio is used so the frame covers the whole screen; for example, ratios 1.5
		// and 1.2 scale by 1.5.
		float r3 = r1 < r2 ? r2 : r1;
		Vector3 scale = frame.transform.localScale;
		print(scale);
		scale *= r3;
		print(scale);		
		frame.transform.localScale = scale;
	}
	
	private void onClickPhotoBtn(pumpkin.events.CEvent e)
	{
		takePhoto();
	}
	
	void OnGUI()
	{
		float xx = (Screen.width - common.defW*sc) / 2;
		float yy = (Screen.height - common.defH*sc) / 2;
	
		if(mode == 0) {
			GUI.skin = skin;
		
			if (GUI.Button(new Rect(318 * sc + xx, 380 * sc + yy, 165 * sc, 101 * sc), string.Empty, "photoBtn")) {
				flagTake = true;
				// The capture runs in a later GUI pass, and mode 1 draws no buttons.
				mode = 1;
			}
			
			if (GUI.Button(new Rect(14 * sc + xx, 344 * sc + yy, 119 * sc, 119 * sc), string.Empty, "backBtn")) {
				se.btnSound(gameObject);
				Application.LoadLevel(common.scene_from_photoframe);
			}
			
			GUI.skin = null;
		}
		else if(mode == 1) {
			takePhoto();
		}
	}	
	
	private void takePhoto()
	{
		if(mode != 1) {
			return;
		}

		//shutterSound//
		se.shutterSound(gameObject);
		
		useDelayBack = true;
		
		// Setting mode 2 first stops later OnGUI calls from capturing again.
		mode = 2;

		CallJavaCode.m.makeDir(Application.persistentDataPath + "/../soratabi/");
		string filename = CallJavaCode.m.getSaveFilename();	
		
		Application.CaptureScreenshot("../soratabi/" + filename);
		
		// The absolute path of the same file, used for the gallery update and the existence
		// polling.
		filepath = Application.persistentDataPath + "/../soratabi/" + filename;
		
		CallJavaCode.m.updateGallery(filepath);
		
		common.photo_filename = filepath;
	}
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				common.scene_from = common.SCENE_PHOTOFRAME;
				Application.LoadLevel(common.scene_from_photoframe);
				return;
			}
		}
	
		if(mode == 0) {
			//モバイル実機
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				
				if(touch.phase == TouchPhase.Ended) {
					if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO))
					{
						mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO;
					}
				}
			}
		}
		else if(mode == 2) {
			// The file is checked every fifth frame because the screenshot is not written at once.
			checkCount++;
			
			if(checkCount == 5) {
				checkCount = 0;
				
				string result = CallJavaCode.m.checkFileExist(filepath);
				// Any result other than "exist" keeps polling.
				if(result == "exist") {
					if (common.scene_from_photoframe == common.SCENE_PASSPORT)
					{
						useDelayBack = true;
						delayCount = 0;
						mode = 3;
						
						saveAtention.active = true;
					}
					else
					{
						mode = 4;
						common.scene_from = common.SCENE_PHOTOFRAME;
						Application.LoadLevel(common.scene_from_photoframe);
					}
				}
			}
		}
		else if(mode == 3) {
			delayCount++;
			// Holds the save notice for 30 frames before returning.
			if(delayCount >= 30) {
				mode = 4;
				common.scene_from = common.SCENE_PHOTOFRAME;
				Application.LoadLevel(common.scene_from_photoframe);
			}
		}
	}
	
	void OnDestroy ()
	{
		print ("OnDestroy");
		// The frame texture loaded in Start is released here.
		Destroy (frameTex);
		Resources.UnloadUnusedAssets();
	}
}
