/*
 * Shows a user's passport as a book whose spreads turn with a 3D page leaf. Page content comes
 * from user data: list flags which pages use their alternate frame, and setFrame picks each clip's
 * frame. Two static clips show the open spread, and two center clips ride on the rotating page
 * object as the turning leaf. A drag (touch or mouse) or an on-screen arrow starts a turn, and
 * endTouch or the button hands it to an iTween rotation. onUpdatePage swaps the leaf's content as
 * it passes edge-on, onCompletePage commits the new pageNo, and the interval coroutine resets
 * everything. moveOK locks input from the start of a turn until that reset.
 */
using System.Collections;
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/**
 * パスポート画面.
 */
public class Passport : MonoBehaviour
{
	private float sc;
	public GameObject page;
	public GameObject pageCenterR;
	public GameObject pageCenterL;
	
	public GameObject pageRight;
	public GameObject pageLeft;

	public GUISkin skin;
	public TextMesh userNameText;
	public GameObject userImage;

	
	private MovieClip mcCenterPageR;
	private MovieClip mcCenterPageL;
	
	private MovieClip mcRightPage;
	private MovieClip mcLeftPage;
	
	/// <summary>
	/// Left page of the open spread; the right page is pageNo + 1, and each turn moves by 2.
	/// </summary>
	private int pageNo = 1;
	/// <summary>
	/// Forward turns are allowed only while pageNo &lt; 19, so the last spread is pages 19 and 20.
	/// </summary>
	private int MAX_PAGE_NUM = 20;
	/// <summary>
	/// True for a forward turn (drag begun on the right half, or the right arrow), false for a
	/// backward one.
	/// </summary>
	private bool pageUp = true;
	/// <summary>
	/// Vector2.zero marks "no drag in progress"; moveTouch and endTouch ignore input while it holds
	/// that value.
	/// </summary>
	private Vector2 touchStartPos;
	/// <summary>
	/// False from the start of a turn until interval finishes resetting the leaf; drags, arrows and
	/// photo buttons check it.
	/// </summary>
	private bool moveOK = true;
	/// <summary>
	/// Tracks which side of the leaf the center clips are set up for; checkPageRot flips it at the
	/// 90 / 270 degree crossings.
	/// </summary>
	private bool isFront = true;
	private bool mouseDown;
	/// <summary>
	/// Makes startTouch run once per drag, on the first movement rather than on the press.
	/// </summary>
	private bool initTouch;
	/// <summary>
	/// Per-page flags indexed by page number; 1 selects the alternate frame in setFrame and allows
	/// the photo button in OnGUI.
	/// </summary>
	private int[] list;
	/// <summary>
	/// Indices 0 to 20 cover every page number; a page's photo button needs both this and list to
	/// be 1.
	/// </summary>
	public int[] frameList = new int[21];
	
	void Start ()
	{
		sc = common.displayScale;

		// Restored from common so that coming back from the photo frame reopens the same spread
		// that gotoPhotoFrame stored.
		pageNo = common.passport_pageNo;
		list = user.getUserCountry(common.passport_userID);
			
		MovieClipBehaviour mcb;
		mcb = pageCenterR.GetComponent<MovieClipBehaviour>();
		mcCenterPageR = mcb.movieClip;	
		
		mcb = pageCenterL.GetComponent<MovieClipBehaviour>();
		mcCenterPageL = mcb.movieClip;	
		
		mcb = pageRight.GetComponent<MovieClipBehaviour>();
		mcRightPage = mcb.movieClip;	

		mcb = pageLeft.GetComponent<MovieClipBehaviour>();
		mcLeftPage = mcb.movieClip;		

		// At rest, the static and center clips show the same spread, so the leaf is invisible
		// against them.
		setFrame(mcLeftPage, pageNo);
		setFrame(mcRightPage, pageNo + 1);
		setFrame(mcCenterPageL, pageNo);
		setFrame(mcCenterPageR, pageNo + 1);
		
		userNameText.text = user.getUserName(common.passport_userID);
		string img = user.getUserImage(common.passport_userID);
		Texture2D tex;
		// With no stored image, a default face is loaded by user type; for example, type 2 loads
		// "default/face2".
		if(img == string.Empty) {
			tex = (Texture2D)Resources.Load("default/face"+ user.getUserType(common.passport_userID));
		}
		else {
			tex = user.getTexture(img);
		}
		userImage.renderer.material.mainTexture = tex;
		
		// The name and photo belong on page 1 only.
		if(pageNo != 1) {
			userNameText.gameObject.active = false;
			userImage.active = false;
		}
	}
	
	/// <summary>
	/// Page 1 uses frame 1, with its chara child set to the user's type. Any other page uses frame
	/// no, or frame no + 20 when list[no] is 1; for example, a flagged page 7 shows frame 27, and
	/// its photoBtn child, if present, is reset to frame 1.
	/// </summary>
	private void setFrame(MovieClip target, int no)
	{
		if (no == 1) {
			target.gotoAndStop(1);
			MovieClip mcChara = (MovieClip)target.getChildByName("chara");
			mcChara.gotoAndStop(user.getUserType(common.passport_userID));
		} else {
			if(list[no] == 1) {
				target.gotoAndStop(no + 20);
				MovieClip mcPhoto = (MovieClip)target.getChildByName("photoBtn");
				if (mcPhoto != null) {
					mcPhoto.gotoAndStop(1);
				}				
			}
			else {
				target.gotoAndStop(no);
			}
		}
	}
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Application.LoadLevel(common.SCENE_PASSPORT_SELECT);
				return;
			}
		}
				
		// The mouse path runs only in frames with no touch, so touch devices don't handle both.
		bool isTouchable = false;
		
		if (Input.touchCount > 0)
		{
			isTouchable = true;
			
			Touch touch = Input.GetTouch(0);
			Vector2 pos = touch.position;
			
			if (touch.phase == TouchPhase.Began)
			{
				initTouch = false;
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				// Turn setup waits until the finger moves, so a tap alone never calls startTouch.
				if (!initTouch)
				{
					startTouch(pos);
					initTouch = true;
				}
				moveTouch(pos);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				endTouch(pos);
			}
		}
		
		if (!isTouchable)
		{
			if (Input.GetMouseButtonDown(0))
			{
				touchStartPos = Input.mousePosition;
				initTouch = false;
				mouseDown = true;
			}
			if (Input.GetMouseButtonUp(0))
			{
				mouseDown = false;
				endTouch(Input.mousePosition);
			}
		
			if (mouseDown)
			{
				// A mouse drag starts once it has moved more than 0.1 px horizontally from the
				// press point; startTouch then replaces touchStartPos with the current position.
				if (Mathf.Abs(touchStartPos.x - Input.mousePosition.x) > 0.1f)
				{
					if (!initTouch)
					{
						startTouch(Input.mousePosition);
						initTouch = true;
					}
					moveTouch(Input.mousePosition);
				}
			}		
		}
	}
	
	void startTouch(Vector2 pos)
	{
		if(!moveOK) {
			touchStartPos = Vector2.zero;
			return;
		}
	
		if (pos.x < Screen.width / 2)
		{
			pageUp = false;	
		}
		else
		{
			pageUp = true;	
		}
		
		// No forward turn from the last spread (pageNo ≥ 19) and no backward turn from spread 1.
		if (pageUp && pageNo >= MAX_PAGE_NUM - 1)
		{
			touchStartPos = Vector2.zero;
		}
		else if(!pageUp && pageNo == 1)
		{
			touchStartPos = Vector2.zero;
		}
		else
		{
			touchStartPos = pos;
			
			isFront = false;
			
			pageCenterL.renderer.enabled = true;
			pageCenterR.renderer.enabled = true;
			
			// The static pages show what lies under the leaf. Forward from pageNo 5 they show 5
			// and 8; backward from 5 they show 3 and 6.
			if (pageUp)
			{
				setFrame(mcLeftPage, pageNo);
				setFrame(mcRightPage, pageNo + 3);
			}
			else
			{
				setFrame(mcLeftPage, pageNo - 2);
				setFrame(mcRightPage, pageNo + 1);	
			}
		}
	}
	
	void moveTouch(Vector2 pos)
	{
		if (!moveOK) {
			return;
		}
		if (touchStartPos == Vector2.zero) {
			return;
		}
		if (Mathf.Abs(touchStartPos.x - pos.x) > 0.1f)
		{
			float dx = pos.x - touchStartPos.x;
			// Dragging 100 px left gives dx = -100 and angle = 40. Forward turns clamp to 1..179,
			// backward turns to -178..-2.
			float angle = -dx * 0.4f;
			
		
			if(pageUp)	{
				if (angle < 1)
				{
					//init
					angle = 1;				
				}
				else if (angle > 179)
				{
					//finish
					angle = 179;
				}
			}
			else {
				if (angle > -2)
				{
					//init
					angle = -2;				
				}
				else if (angle < -178)
				{
					//finish
					angle = -178;
				}
				
				// A backward turn from spread 3 uncovers page 1, so its name and photo are shown
				// again.
				if(pageNo == 3) {
					userNameText.gameObject.active = true;
					userImage.active = true;
				}
			}
			
			page.transform.localEulerAngles = new Vector3(page.transform.localEulerAngles.x, angle, page.transform.localEulerAngles.z);
			checkPageRot();
		}
	}
	
	void endTouch(Vector2 pos)
	{
		if (!moveOK) {
			return;
		}
		if (touchStartPos == Vector2.zero) {
			return;
		}
		
		if (Mathf.Abs(touchStartPos.x - pos.x) > 0.1f)
		{
			moveOK = false;
			if (pageUp)
			{
				// Unity reads localEulerAngles.y back in 0..360, so a backward angle of -100 reads
				// as 260. A forward turn completes past 90 and returns to 0 otherwise. A backward
				// turn completes when the angle is between 180 and 270 (past -90) and returns to
				// -2 otherwise.
				if (page.transform.localEulerAngles.y > 90)
				{					
					pageAnimation(180.0f, pageNo + 2);			
				}
				else
				{				
					pageAnimation(0.0f, pageNo);
				}
			}
			else
			{
				if (page.transform.localEulerAngles.y < 270 && page.transform.localEulerAngles.y > 180)
				{					
					pageAnimation(-180.0f, pageNo - 2);			
				}
				else
				{				
					pageAnimation(-2.0f, pageNo);	
				}				
			}
		}
	}
	
	/// <summary>
	/// Past 90 degrees forward, the center clips switch to pages pageNo + 3 and pageNo + 2 and turn
	/// 180 degrees to show the leaf's far side; falling back below 90 restores pageNo and pageNo +
	/// 1 at 0 degrees. Backward turns use the same swap with the 270 and 180..270 thresholds on the
	/// wrapped angle.
	/// </summary>
	private void checkPageRot()
	{
		float yy = page.transform.localEulerAngles.y;
		if(isFront) {
			if(pageUp) {
				if(yy < 90)	{
					isFront = false;
					
					setFrame(mcCenterPageL, pageNo);
					setFrame(mcCenterPageR, pageNo + 1);
					pageCenterR.transform.localEulerAngles = new Vector3(0, 0, 0);
					pageCenterL.transform.localEulerAngles = new Vector3(0, 0, 0);
				}
			}
			else {
				if(yy > 270)	{
					isFront = false;
					
					setFrame(mcCenterPageL, pageNo);
					setFrame(mcCenterPageR, pageNo + 1);
					pageCenterR.transform.localEulerAngles = new Vector3(0, 0, 0);
					pageCenterL.transform.localEulerAngles = new Vector3(0, 0, 0);
				}
			}
		}
		else {
			if(pageUp) {
				if(yy > 90)	{
					isFront = true;
					
					setFrame(mcCenterPageL, pageNo + 3);
					setFrame(mcCenterPageR, pageNo + 2);
					pageCenterR.transform.localEulerAngles = new Vector3(0, 180, 0);
					pageCenterL.transform.localEulerAngles = new Vector3(0, 180, 0);
				}
			}
			else {
				if(yy < 270 && yy > 180)	{
					isFront = true;
					
					setFrame(mcCenterPageL, pageNo - 1);
					setFrame(mcCenterPageR, pageNo - 2);
					pageCenterR.transform.localEulerAngles = new Vector3(0, 180, 0);
					pageCenterL.transform.localEulerAngles = new Vector3(0, 180, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// Rotates the leaf to Y = yy over 0.2 s, linearly. onUpdatePage runs each step and
	/// onCompletePage receives pn; iTween finds both callbacks by their string names.
	/// </summary>
	private void pageAnimation(float yy, int pn)
	{
		print(page.transform.localEulerAngles);
		
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.2f);
		ht.Add("easetype", "linear");
		ht.Add("oncomplete", "onCompletePage");
		ht.Add("oncompletetarget", this.gameObject);
		ht.Add("onupdate", "onUpdatePage");
		ht.Add("onupdatetarget", this.gameObject);
		ht.Add("y", yy);
		ht.Add("oncompleteparams", pn);
		
		iTween.RotateTo(page.gameObject, ht);
	}

	private void onUpdatePage()
	{
		checkPageRot();
	}
	
	private void onCompletePage(int pn)
	{
		print("onComplete");

		// The new spread is committed only when the animation ends.
		pageNo = pn;
		
		setFrame(mcRightPage, pageNo + 1);
		setFrame(mcLeftPage, pageNo);
		
		// Started by name, so the coroutine must keep the name interval; the center clips stay as
		// they are for 0.05 s.
		StartCoroutine("interval", 0.05f);
		
		if(pageNo != 1) {
			userNameText.gameObject.active = false;
			userImage.active = false;
		}
	}
	
	private IEnumerator interval(float time)
	{
		yield return new WaitForSeconds(time);
		
		pageCenterL.renderer.enabled = false;
		pageCenterR.renderer.enabled = false;
		
		page.transform.localEulerAngles = new Vector3(0, 0, 0);
		pageCenterL.transform.localEulerAngles = new Vector3(0, 0, 0);
		pageCenterR.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		setFrame(mcCenterPageR, pageNo + 1);
		setFrame(mcCenterPageL, pageNo);
		
		// Input reopens only after the leaf and center clips have been reset.
		moveOK = true;
	}
	
	private IEnumerator interval2(float time)
	{
		yield return new WaitForSeconds(time);
		
		moveOK = true;
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		// These offsets center the design area (common.defW × defH scaled by sc) on screen; every
		// rect below is in design units × sc plus this offset.
		float xx = (Screen.width - common.defW*sc) / 2;
		float yy = (Screen.height - common.defH*sc) / 2;
		
		if(pageNo > 1) {
			// GUI.Button is evaluated before moveOK, so the button still draws during a turn, but
			// clicks are ignored.
			if (GUI.Button(new Rect(15 * sc + xx, 180 * sc + yy, 77 * sc, 92 * sc), string.Empty, "leftBtn")
				&& moveOK)
			{
				se.btnSound(gameObject);
				
				moveOK = false;
				
				isFront = false;
				
				pageUp = false;	
			
				if(pageNo == 3) {
					// Like a drag back from spread 3, this starts the leaf at -2 and reveals page
					// 1's name and photo.
					page.transform.localEulerAngles = new Vector3(0, -2, 0);
					userNameText.gameObject.active = true;
					userImage.active = true;
				}

				pageCenterL.renderer.enabled = true;
				pageCenterR.renderer.enabled = true;
				
				setFrame(mcLeftPage, pageNo - 2);
				setFrame(mcRightPage, pageNo + 1);
				
				pageAnimation(-180, pageNo - 2);
			}
		}
		
		if(pageNo < MAX_PAGE_NUM - 1) {
			if (GUI.Button(new Rect(709 * sc + xx, 180 * sc + yy, 77 * sc, 92 * sc), string.Empty, "rightBtn")
				&& moveOK)
			{
				se.btnSound(gameObject);
				
				moveOK = false;
				
				isFront = false;
				
				pageUp = true;	
			
				pageCenterL.renderer.enabled = true;
				pageCenterR.renderer.enabled = true;
				
				setFrame(mcLeftPage, pageNo);
				setFrame(mcRightPage, pageNo + 3);
				
				pageAnimation(180, pageNo + 2);
			}
		}
	
		if(moveOK) {
			// The left photo button is for page pageNo and the right one for page pageNo + 1; both
			// show only while no turn is running.
			if(list[pageNo] == 1 && frameList[pageNo] == 1) {
				if(GUI.Button(new Rect(334 * sc + xx, 350 * sc + yy, 55 * sc, 45 * sc), string.Empty, "photoBtn"))	{
					se.btnSound(gameObject);
					gotoPhotoFrame(pageNo);
				}
			}
			if(list[pageNo + 1] == 1 && frameList[pageNo + 1] == 1) {
				if(GUI.Button(new Rect(662 * sc + xx, 350 * sc + yy, 55 * sc, 45 * sc), string.Empty, "photoBtn"))	{
					se.btnSound(gameObject);
					gotoPhotoFrame(pageNo + 1);
				}
			}
		}

		// One dot per spread; dot i lights when pageNo == 2i - 1. For pageNo 7, i = 4 lights at x
		// = 177 + 3 × 47 = 318.
		for (int i = 1; i <= 10; i++)
		{
			if (pageNo == i * 2 - 1)
			{
				GUI.Label(new Rect((177 + (i - 1) * 47) * sc + xx, 442 * sc + yy, 22 * sc, 22 * sc), string.Empty, "pageOn");
			}
			else
			{
				GUI.Label(new Rect((177 + (i - 1) * 47) * sc + xx, 442 * sc + yy, 22 * sc, 22 * sc), string.Empty, "pageOff");
			}
		}
		
		if (GUI.Button(new Rect(14 * sc + xx, 344 * sc + yy, 119 * sc, 119 * sc), string.Empty, "backBtn"))
		{
			// Resets the stored spread so the next visit opens at pages 1 and 2.
			common.passport_pageNo = 1;
			se.btnSound(gameObject);
			Application.LoadLevel(common.SCENE_PASSPORT_SELECT);
		}
		
		GUI.skin = null;
	}
	
	private void gotoPhotoFrame(int no)
	{
		common.scene_from_photoframe = common.SCENE_PASSPORT;
		// Saved so this screen reopens on the same spread; no is the page whose frame the photo
		// will use.
		common.passport_pageNo = pageNo;
		
		common.photoframe_no = no;
		Application.LoadLevel(common.SCENE_PHOTOFRAME);
	}
	
	void OnDestroy()
	{		
		Resources.UnloadUnusedAssets();
	}
}
