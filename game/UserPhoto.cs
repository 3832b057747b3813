/*
 * Lets the player take a photo and turns it into a masked face image for the user being edited. A
 * screen tap in mode 0 asks the camera for a triggered autofocus. The take button captures the
 * screen to "temp.png" and switches to mode 1. Update then polls through CallJavaCode every fifth
 * frame until that file exists. It then cuts the face out with a mask, deletes the temp file,
 * saves the result as a PNG, and hands its path to UserInit on the main camera. The back button
 * instead returns to the main camera with an empty image path.
 */
using UnityEngine;
using System.IO;

public class UserPhoto : MonoBehaviour {
	/// <summary>
	/// Only assigned, after SetFocusMode reports that the device accepted triggered autofocus.
	/// </summary>
	private CameraDevice.FocusMode mFocusMode;

	private const int camW = 320;
	private const int camH = 240;
	
	public GUISkin skin;
	
	private float sc;
	
	public Camera mainCam;
	public Camera photoCam;
	private Texture2D dst;
	
	private bool flagTake;
	
	private int camNo = -1;
	
	private int takeCount;
	
	private string filepath;
	
	/// <summary>
	/// Mode 0 waits for the take button and tap-to-focus. Mode 1 polls for the captured file. Mode
	/// 2 is set while the face is built and saved, and save puts it back to 0.
	/// </summary>
	private int mode;
	
	private int checkCount;
	
	// Use this for initialization
	void Start () {
		common.init();
		sc = common.displayScale;
		
		mode = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(mode == 0) {
			if (Input.touchCount > 0) {
				Touch trigger_for_touch = Input.GetTouch(0);
				if (trigger_for_touch.phase == TouchPhase.Ended) {
				 if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO))
				 {
					mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO;
				 }	
				}
			       
			    }
			
		}
		else if(mode == 1) {
			// Checks only every fifth frame; the counter resets, so the check repeats until the
			// file is reported as present.
			checkCount++;
			if(checkCount == 5) {
				checkCount = 0;
				string res = CallJavaCode.m.checkFileExist(filepath);
				
				if(res == "exist") {
					mode = 2;
					// createFace must read the temp file before it is deleted, and save needs the
					// dst texture that createFace builds.
					createFace();
					CallJavaCode.m.deleteFile2(filepath);
					
					save();
				}
				else {
					
				}
			}
		}
	}
	void OnGUI () {
		// Centres the scaled design layout: if Screen.width is 1000 and defW * sc is 800, offsetX
		// is 100.
		float actualWidth = Screen.width - common.defW * sc;
		float actualHeight = Screen.height - common.defH * sc;
		float offsetX = actualWidth / 2;
		float offsetY = actualHeight / 2;
		
		GUI.skin = skin;   
		
		if(UserInit.m.getType() == 1) {
			GUI.Label (new Rect (0, 0, Screen.width, Screen.height), string.Empty, "photoFrame01");   
		}
		else {
			GUI.Label (new Rect (0, 0, Screen.width, Screen.height), string.Empty, "photoFrame02");   
		}
		
		// Set by takePhoto and cleared by save, so the buttons stay hidden while a capture is
		// pending.
		if(! flagTake) {
			if (GUI.Button (new Rect (318 * sc + offsetX, 380 * sc + offsetY, 165 * sc, 101 * sc), string.Empty, "takeBtn")) {
				takePhoto();
			}
			
			if (GUI.Button (new Rect (14 * sc + offsetX, 344 * sc + offsetY, 119 * sc, 119 * sc), string.Empty, "backBtn")) {
				se.btnSound(gameObject);
				gotoMain();
				mainCam.GetComponent<UserInit>().setImage(string.Empty);
			}
		}
		

		
		GUI.skin = null;
	}
	
	
	private void takePhoto() {
		se.shutterSound(gameObject);
		takeCount = 0;
		flagTake = true;
		Application.CaptureScreenshot("temp.png");
		// Builds the path the polling in Update and createFace expect the capture to be written
		// to.
		filepath = Application.persistentDataPath + "/temp.png";
		mode = 1;
	}
	
	
	
	
	private void createFace() {
		Texture2D src = user.getTexture(filepath);		
		Texture2D mask;
		
		
		if(UserInit.m.getType() == 1) {
			
			mask = (Texture2D) Resources.Load("init/mask_pa");
		}
		else {
			mask = (Texture2D) Resources.Load("init/mask_ca");
		}
		
		print ("mask:" + mask.width + "/" + mask.height);
		
		print ("photo:" + src.width + "/" + src.height);
		
		
		// Maps mask pixels onto the photo by nearest sampling: a 640 wide photo and a 200 wide
		// mask give scaleX 3.2, so mask column 10 reads photo column 32.
		float scaleX = (float) src.width / mask.width;
		float scaleY = (float) src.height / mask.height;
		
		dst = new Texture2D(mask.width, mask.height, TextureFormat.ARGB32, false);
		
		for(int i = 0; i < mask.height; i ++) {
			for(int j = 0; j < mask.width; j ++) {
				Color col = mask.GetPixel(j, i);
				// Fully transparent mask pixels become fully transparent output pixels.
				if(col.a == 0) {
					Color s = new Color(0f, 0f, 0f, 0f);
					dst.SetPixel(j, i, s);
				}
				else {
					int xx = (int)(j * scaleX);
					int yy = (int)(i * scaleY);
					
					Color s = src.GetPixel(xx, yy);
					
					// Keeps the photo colour but takes the mask's alpha, so partially transparent
					// mask edges stay soft.
					s.a = col.a;
					dst.SetPixel(j, i, s);
				}
			}
		}		
	}
	
	private void save() {
		if(dst == null) return;
		
		string res = toPng(dst);
	
		// The texture is destroyed only after toPng has encoded it.
		Destroy(dst);
		flagTake = false;
		takeCount = 0;
		
		mode = 0;
		
		gotoMain();
		
		mainCam.GetComponent<UserInit>().setImage(res);
	}
	
	private string toPng(Texture2D tx) {
		// One file per user slot, named by user.editUserNo; FileMode.Create overwrites an earlier
		// photo for the same slot.
		string filepath = Application.persistentDataPath + "/user" + user.editUserNo + ".png";
		
		FileStream fs = new FileStream(filepath, FileMode.Create);
		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write(tx.EncodeToPNG());
		bw.Close();
		fs.Close();
		
		return filepath;
	}
	
	
	
	private void gotoMain() {
		photoCam.gameObject.active = false;
		mainCam.gameObject.active = true;
		
		photoCam.camera.enabled = false;
		mainCam.camera.enabled = true;
	}
}
