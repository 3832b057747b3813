/*
 * Runs the user selection screen, built from a SWF MovieClip with four numbered slots, each
 * holding create, select and delete buttons. Slots whose stored name is non-empty show select and
 * delete; the others show create, which opens the user creation scene for that slot number.
 * setSelect keeps up to two chosen slots in selectList, and the OK button appears only when two
 * are chosen; pressing it passes them to user.setGameUser and loads plane selection. The delete
 * and attention dialogs are MovieClips whose intro animation Update holds on a fixed frame. A
 * button then plays the outro, and Update removes the dialog on its last frame. OnGUI draws the
 * user names only when no dialog covers them.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

public class UserSelect : MonoBehaviour {
	private float sc;
	
	private Stage stage;
	private MovieClip mcMain;
	private MovieClip mcDeleteDialog;
	private MovieClip mcAtention;
	
	public GUIStyle style16;
	public GUIStyle style20;
	public GUIStyle style24;
	      public GUIStyle style32;
	
	private MovieClip[] mcCreateBtnList = new MovieClip[4];
	private MovieClip[] mcSelectBtnList = new MovieClip[4];
	private MovieClip[] mcDeleteBtnList = new MovieClip[4];
	
	/// <summary>
	/// The two chosen slot numbers in order of choice, 1-based, with 0 meaning empty; a filled
	/// entry always sits in index 0 before index 1.
	/// </summary>
	private int[] selectList = new int[2];
	
	private int deleteUserNo;
	
	/// <summary>
	/// Mode 1 holds the delete dialog's intro on frame 24, mode 2 waits for its outro to reach the
	/// last frame, and mode 0 means no dialog; atentionMode works the same way with frame 29.
	/// </summary>
	private int deleteMode;
	
	private int atentionMode;
	
	// Use this for initialization
	void Start () {
		common.init();
		sc = common.displayScale;
		
		stage = MovieClipOverlayCameraBehaviour.instance.stage;			
		mcMain = new MovieClip("swf/user_init.swf:InitSelectUser");
		common.setScale(mcMain);
		stage.addChild(mcMain);			
		
		mcCreateBtnList[0] = (MovieClip)mcMain.getChildByName("createBtn1");
		mcCreateBtnList[1] = (MovieClip)mcMain.getChildByName("createBtn2");
		mcCreateBtnList[2] = (MovieClip)mcMain.getChildByName("createBtn3");
		mcCreateBtnList[3] = (MovieClip)mcMain.getChildByName("createBtn4");
		
		mcSelectBtnList[0] = (MovieClip)mcMain.getChildByName("selectBtn1");
		mcSelectBtnList[1] = (MovieClip)mcMain.getChildByName("selectBtn2");
		mcSelectBtnList[2] = (MovieClip)mcMain.getChildByName("selectBtn3");
		mcSelectBtnList[3] = (MovieClip)mcMain.getChildByName("selectBtn4");
		
		mcDeleteBtnList[0] = (MovieClip)mcMain.getChildByName("deleteBtn1");
		mcDeleteBtnList[1] = (MovieClip)mcMain.getChildByName("deleteBtn2");
		mcDeleteBtnList[2] = (MovieClip)mcMain.getChildByName("deleteBtn3");
		mcDeleteBtnList[3] = (MovieClip)mcMain.getChildByName("deleteBtn4");
		
		selectList[0] = 0;
		selectList[1] = 0;
		
		int cnt = 0;
		
		for(int i = 0; i < common.MAX_USER_NUM; i ++) {
			// The lists are indexed from 0 while slot numbers passed to user and the handlers
			// start at 1.
			MovieClip mcBtn = mcCreateBtnList[i];
			MovieClip mcSelect = mcSelectBtnList[i];
			MovieClip mcDelete = mcDeleteBtnList[i];
			
			initBtn(mcBtn);
			initBtn(mcDelete);
			
			mcSelect.mouseChildrenEnabled = false;
			mcSelect.gotoAndStop(1);
			
			string name = user.getUserName(i + 1);
			print (name);
			
			// An empty name marks a free slot, which keeps only its create button; a used slot
			// hides create and keeps select and delete.
			if(name != string.Empty) {
				cnt ++;
				mcBtn.visible = false;
			}
			else {
				mcSelect.visible = false;
				mcDelete.visible = false;
			}
			
			mcSelect.addEventListener(MouseEvent.CLICK, onClickSelectBtn);
			mcDelete.addEventListener(MouseEvent.CLICK, onClickDeleteBtn);
			mcBtn.addEventListener(MouseEvent.CLICK, onClickCreateBtn);
		}
		
		int showFlag = PlayerPrefs.GetInt("SHOW_USER_SELECT_TEXT01", 0);
		MovieClip text01 = (MovieClip)mcMain.getChildByName("text01");
		
		// text01 is hidden when the SHOW_USER_SELECT_TEXT01 flag is still unset and at least two
		// users exist; the flag is set to 1 at the end of Start. Frame 2 is used for two or more
		// users and frame 1 otherwise.
		if(showFlag == 0 && cnt >= 2) {
			text01.visible = false;
		}
		
		if(cnt >= 2) {
			text01.gotoAndStop(2);
		}
		else {
			text01.gotoAndStop(1);
		}
		
		MovieClip okBtn = (MovieClip)mcMain.getChildByName("okBtn");
		initBtn(okBtn);
		okBtn.addEventListener(MouseEvent.CLICK, onClickOKBtn);
		okBtn.visible = false;
		
		MovieClip menuBtn = (MovieClip)mcMain.getChildByName("menuBtn");
		initBtn(menuBtn);
		menuBtn.addEventListener(MouseEvent.CLICK, onClickMenuBtn);

		
		// The attention dialog appears only when the flag is 1 and is cleared at once, so it is
		// shown a single time per setting.
		if(PlayerPrefs.GetInt("SHOW_USER_SELECT_ATENTION") == 1) {
			showAtention();
			PlayerPrefs.SetInt("SHOW_USER_SELECT_ATENTION", 0);
		}
		
		PlayerPrefs.SetInt("SHOW_USER_SELECT_TEXT01", 1);
		PlayerPrefs.Save();
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyUp(KeyCode.Escape)) {
				Application.LoadLevel(common.SCENE_TOP);
				return;
			}
		}
		
		
		
		if(atentionMode == 1) {
			// Lets the intro play and then freezes it on frame 29 until the next button plays the
			// outro from frame 30.
			if(mcAtention.currentFrame >= 29) {
				mcAtention.gotoAndStop(29);
			}
		}
		else if(atentionMode == 2) {
			// After the outro reaches the last frame, the clip is removed from the stage and the
			// reference is nulled, which lets OnGUI draw again.
			if(mcAtention.currentFrame == mcAtention.totalFrames) {
				mcAtention.stop();
				hideAtention();
				atentionMode = 0;
			}
		}
		
		if(deleteMode == 1) {
			if(mcDeleteDialog.currentFrame >= 24) {
				mcDeleteDialog.gotoAndStop(24);
			}
		}
		else if(deleteMode == 2) {
			if(mcDeleteDialog.currentFrame == mcDeleteDialog.totalFrames) {
				mcDeleteDialog.stop();
				hideDeleteDialog();
				deleteMode = 0;
			}
		}
		
	
	}
	
	
	
	void OnGUI () {
		// Names are drawn only when no dialog exists or its outro has passed frame 26 or 32, so
		// labels do not show over an open dialog.
		if (mcDeleteDialog == null || (mcDeleteDialog != null && mcDeleteDialog.currentFrame > 26)) {
			if (mcAtention == null || (mcAtention != null && mcAtention.currentFrame > 32)) {
			  float actualWidth = Screen.width - common.defW * sc;
			  float actualHeight = Screen.height - common.defH * sc;
			  float offsetX = actualWidth / 2;
			  float offsetY = actualHeight / 2;

			  for (int i = 0; i < common.MAX_USER_NUM; i++) {
			    string name = user.getUserName (i + 1);
			    GUIStyle style;

			    // Longer names get a smaller style: 7 characters use style16, 6 use style20, and
			    // any other length uses style24.
			    if (name.Length == 7) {
			      style = style16;
			    } else if (name.Length == 6) {
			      style = style20;
			    } else {
			      style = style24;
			    }

			    // Slots are spaced 190 design units apart, so slot index 2 starts at (44 + 380) *
			    // sc = 424 * sc plus offsetX.
			    GUI.Label (new Rect ((44 + i * 190) * sc + offsetX, 280 * sc + offsetY, 132 * sc, 40 * sc), name, style);
			  }
			}
		}
	}
	
	private void onMouseDown(CEvent e) {
		MovieClip mc = (MovieClip)e.target;
		// Frame 2 is the pressed look, and frame 1 is restored when the pointer leaves.
		mc.gotoAndStop(2);
	}
	
	private void onMouseUP(CEvent e) {
		MovieClip mc = (MovieClip)e.target;
		mc.gotoAndStop(1);
	}
	
	private void initBtn(MovieClip btn) {
		// Child mouse handling is turned off so the button clip is the event target, whose name
		// the click handlers compare.
		btn.mouseChildrenEnabled = false;
		btn.gotoAndStop(1);
		
		btn.addEventListener(MouseEvent.MOUSE_DOWN, onMouseDown);
		btn.addEventListener(MouseEvent.MOUSE_LEAVE, onMouseUP);
	}
	
	private void onClickMenuBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		Application.LoadLevel(common.SCENE_TOP);
	}
	
	private void onClickCreateBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		MovieClip mc = (MovieClip)e.target;
		
		if(mc.name == "createBtn1") {
			gotoCreateUser(1);
		}
		else if(mc.name == "createBtn2") {
			gotoCreateUser(2);
		}
		else if(mc.name == "createBtn3") {
			gotoCreateUser(3);
		}
		else if(mc.name == "createBtn4") {
			gotoCreateUser(4);		
		}
	}
	
	private void onClickSelectBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		MovieClip mc = (MovieClip)e.target;
		
		if(mc.name == "selectBtn1") {
			setSelect(1);
		}
		else if(mc.name == "selectBtn2") {
			setSelect(2);
		}
		else if(mc.name == "selectBtn3") {
			setSelect(3);
		}
		else if(mc.name == "selectBtn4") {
			setSelect(4);
		}
	}
	
	private void onClickDeleteBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		MovieClip mc = (MovieClip)e.target;
		
		// Keeps the delete button in its pressed frame while the dialog opens.
		mc.gotoAndStop (2);
		
		if(mc.name == "deleteBtn1") {
			showDeleteDialog(1);
		}
		else if(mc.name == "deleteBtn2") {
			showDeleteDialog(2);
		}
		else if(mc.name == "deleteBtn3") {
			showDeleteDialog(3);
		}
		else if(mc.name == "deleteBtn4") {
			showDeleteDialog(4);
		}
	}
	
	// 決定ボタンを押した
	private void onClickOKBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		// ユーザーを決定
		setGameUser();
		
		// 機種選択へ
		Application.LoadLevel(common.SCENE_PLANE_SELECT);
	}
	
	private void gotoCreateUser(int no) {
		// Sets the slot the creation scene edits; UserPhoto later names the saved photo by this
		// same number.
		user.editUserNo = no;
		user.newUser = true;
		Application.LoadLevel(common.SCENE_USER_INIT);
	}
	
	// 注意喚起表示
	private void showAtention() {
		mcAtention = new MovieClip("swf/user_init.swf:InitStartAtention");
		common.setScale(mcAtention);
		stage.addChild (mcAtention);
		
		MovieClip nextBtn = (MovieClip)mcAtention.getChildByName("nextBtn");
		initBtn(nextBtn);
		nextBtn.addEventListener(MouseEvent.CLICK, onClickAtentionNextBtn);
		
		atentionMode = 1;
	}
	
	// 注意喚起非表示
	private void hideAtention() {
		stage.removeChild(mcAtention);
		mcAtention = null;
	}
	
	private void onClickAtentionNextBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		atentionMode = 2;
		// Frame 30 starts the outro; Update then removes the dialog when it ends.
		mcAtention.gotoAndPlay(30);
	}
	
	private void deleteUser(int no) {
		user.deleteUser(no);
		user.save();
		
		// Returns the slot to the free state shown in Start.
		mcCreateBtnList[no - 1].visible = true;
		
		mcSelectBtnList[no - 1].visible = false;
		
		mcDeleteBtnList[no - 1].visible = false;
		
		// Drops the deleted slot from the selection and shifts any remaining one to index 0, as
		// setSelect does for a deselect.
		if(selectList[0] == no) {
			selectList[0] = selectList[1];
			selectList[1] = 0;
		}
		else if(selectList[1] == no) {
			selectList[1] = 0;
		}
		
		// With fewer than two users chosen, the OK button is hidden.
		if(selectList[0] == 0 || selectList[1] == 0) {
			MovieClip okBtn = (MovieClip)mcMain.getChildByName("okBtn");
			okBtn.visible = false;
		}
		
	}
	

	
	private void showDeleteDialog(int no) {
		// Saved here so the yes handler knows which slot to delete.
		deleteUserNo = no;
		
		mcDeleteDialog = new MovieClip("swf/user_init.swf:InitSelectUserDeleteDialog");
		common.setScale(mcDeleteDialog);
		stage.addChild(mcDeleteDialog);
		
		MovieClip yesBtn = (MovieClip)mcDeleteDialog.getChildByName("yesBtn");
		initBtn(yesBtn);
		yesBtn.addEventListener(MouseEvent.CLICK, onClickDeleteYesBtn);
		
		MovieClip noBtn = (MovieClip)mcDeleteDialog.getChildByName("noBtn");
		initBtn(noBtn);
		noBtn.addEventListener(MouseEvent.CLICK, onClickDeleteNoBtn);
		
		deleteMode = 1;
	}
	
	private void hideDeleteDialog() {
		stage.removeChild(mcDeleteDialog);
		mcDeleteDialog = null;
	}
	
	private void onClickDeleteYesBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		// Deletes first and then plays the outro from frame 25; the no button plays the same outro
		// without deleting.
		deleteUser(deleteUserNo);
		deleteMode = 2;
		mcDeleteDialog.gotoAndPlay(25);
	}
	
	private void onClickDeleteNoBtn(pumpkin.events.CEvent e) {
		se.btnSound(gameObject);
		deleteMode = 2;
		mcDeleteDialog.gotoAndPlay(25);
	}
	
	private void setGameUser() {
		user.setGameUser(selectList);
	}
	
	private void setSelect(int no) {
		// Tapping a chosen slot deselects it, a free place takes the new slot, and a third choice
		// drops the oldest one. Trace from [0,0]: choosing 3 gives [3,0], choosing 1 gives [3,1],
		// choosing 2 gives [1,2], and choosing 1 again gives [2,0].
		if(selectList[0] == no) {
			selectList[0] = selectList[1];
			selectList[1] = 0;
		}
		else if(selectList[1] == no) {
			selectList[1] = 0;
		}
		else if(selectList[0] == 0) {
			selectList[0] = no;
		}
		else if(selectList[1] == 0) {
			selectList[1] = no;
		}
		else {
			selectList[0] = selectList[1];
			selectList[1] = no;
		}
		
		int cnt = 0;
		
		// Redraws every select button from selectList, with frame 2 for chosen slots and frame 1
		// for the rest, and counts the chosen ones.
		for(int i = 0; i < common.MAX_USER_NUM; i ++) {
			MovieClip mc = mcSelectBtnList[i];
			
			if(selectList[0] == i + 1 || selectList[1] == i + 1) {
				cnt ++;
				mc.gotoAndStop(2);
			}
			else {
				mc.gotoAndStop(1);
			}
		}
		
		MovieClip okBtn = (MovieClip)mcMain.getChildByName("okBtn");
		// The OK button is shown only when exactly two distinct slots are chosen.
		if(cnt == 2) {
			okBtn.visible = true;
		}
		else {
			okBtn.visible = false;
		}
	}
	
	void OnDestroy() {
		// UIでロードされたテクスチャは、AssetDatabase.LoadAssetAtPath<Texture2D>()で取得したオブジェクトや
		// Resource.Load<Texture>()、static修飾したオブジェクトが参照しない場合は自動的にアンロードされるはずだが、
		// GameObject.Destroy等が呼ばれるまでアンロードされないので、ここで明示的にアンロード処理をかける
		// 注：ここの処理だと、遷移ではなくゲーム終了時にアンロードされてしまっているかも
		Resources.UnloadUnusedAssets();
	}
}
