/*
 * Drives a test scene that steps through popup screens built from one SWF library, starting from
 * on-screen debug buttons. One popup exists at a time: each show method creates a clip, scales it,
 * adds it to the stage and hooks its buttons, and each hide method removes it and sets mcInfo back
 * to null. The info popup leads to a prize screen whose photo button loads the photo-frame scene.
 * Word and food challenges are timed from Update through two flags and a shared startTime, and
 * each ends on a good or bad result screen. The static fromPhoto flag keeps its value across the
 * scene reload, so Start can show the taken photo on return.
 */
using System;
using UnityEngine;
using pumpkin;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class GameTest : MonoBehaviour {

	//----------------------------//
	// variable
	private float sc;
	/// <summary>
	/// Frame number used for the country graphic and passed on as the photo-frame number. Start
	/// replaces the initial 1 with a random value.
	/// </summary>
	private int countryNo = 1;

	//画像プレビュー
	public GameObject photoPreview;
	/// <summary>
	/// Loaded in showSpecialPhoto and destroyed in hideSpecialPhoto.
	/// </summary>
	private Texture2D photoPreviewTex;

	//スプライト
	private Stage stage;
	/// <summary>
	/// The popup currently on the stage, or null when none is shown. OnGUI shows the debug buttons
	/// only while this is null.
	/// </summary>
	private MovieClip mcInfo;
	/// <summary>
	/// Reassigned by each show method, so the shared mouse-down handler always presses the button
	/// of the current popup.
	/// </summary>
	private MovieClip mcNextBtn;
	private MovieClip mcGotoFrameBtn;
	
	//タイマー
	private bool flagTimer = false;
	/// <summary>
	/// The word timer and the food timer both measure from startTime, so only one of them should be
	/// running at a time.
	/// </summary>
	private bool flagTimerFood = false;

	//フードゲーム
	private int foodNum = 0;
	
	private float startTime;

	//==============================================================================
	// main
	//==============================================================================
	//フォトフレームから帰ってきた？
	public static bool fromPhoto = false;
	void Start () {

		common.init();
		sc = common.displayScale;
		
		// The integer overload excludes its upper bound, so this gives 1 to 20, which matches
		// gotoAndStop's 1-based frame numbers.
		countryNo = UnityEngine.Random.Range(1,21);
		print("countryNo:" + countryNo);

		//MovieClipOverlayCamera取得
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		
		//写真プレビューの非表示
		photoPreview.active = false;

		//フォトフレームから帰ってきたら結果表示&保存
		if(fromPhoto){
		
			// Cleared before the popup is built, so a later load of this scene from elsewhere does
			// not show the photo screen again.
			fromPhoto = false;

			showSpecialPhoto();

		}

	}

	// Update is called once per frame
	void Update () {
		
		// Update polls the flags each frame. The show methods set a flag to start a timer, and the
		// end or success paths clear it.
		if(flagTimer){
			updateTimer();
		}
		if(flagTimerFood){
			updateTimerFood();
		}

	}
	void OnGUI () {
	
		// Hiding these buttons while a popup is open stops a second showInfo from replacing mcInfo
		// and leaving the first clip on the stage.
		if(mcInfo == null){
			if (GUI.Button(new Rect(100*sc, 50*sc, 100*sc, 100*sc), "show")) {
			
				showInfo();
			
			}
			
			
			if (GUI.Button(new Rect(300*sc, 50*sc, 100*sc, 100*sc), "top")) {
	
				//トップに戻るボタン
				Application.LoadLevel(common.SCENE_TOP);
							
			}
		}
		//--------------------------------------------//
		// テスト要素
		if(flagTimerFood){
			// Calls hitFood while the food timer runs, counting as one food hit.
			if (GUI.Button(new Rect(300*sc, 300*sc, 120*sc, 120*sc), "hit")) {

				hitFood();	
				
			}	
		}
	}
	private void showInfo(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CountryInfo");
		common.setScale(mcInfo);
		
		MovieClip main = (MovieClip)mcInfo.getChildByName("main");
		//国情報graphicタイトルをmainMcと同期
		main.gotoAndStop(countryNo);
		// The clip is added to the stage only after its main frame is set.
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		// Mouse-down moves the button to frame 2, its pressed look, and the click handler moves it
		// back to frame 1 before moving to the next screen.
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickInfoNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	private void hideInfo(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}

	//国情報画面：次へボタンクリック
	private void onClickInfoNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
		
		// Hiding first clears mcInfo, and showSpecialGetFrame then puts the prize popup in its
		// place.
		hideInfo();
		//国情報ポップアップ　分岐
		showSpecialGetFrame();
		
	}
	
	//国情報画面：次へボタンダウン
	private void onDownInfoNextBtn(CEvent e){
	
		// Shared by the next, start and end buttons of every popup, because it acts on whatever
		// mcNextBtn currently holds.
		mcNextBtn.gotoAndStop(2);
		
	}
	
	//----------------------------//
	//不正解の場合 ワードゲーム
	
	//不正解の場合 1を表示
	private void showCharengeWordTitle(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeWordTitle");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeWordTitleNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//不正解の場合 ワードゲームタイトルを消去
	private void hideCharengeWordTitle(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 ワードゲームタイトル：次へボタンクリック
	private void onClickCharengeWordTitleNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeWordTitle();
		showCharengeWordStart();
		
	}
	
	//不正解の場合 ワードゲーム 3
	private void showCharengeWordStart(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeWordStart");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("startBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeWordStartNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//不正解の場合 ワードゲーム 3：次へボタンクリック
	private void onClickCharengeWordStartNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeWordStart();
		showCharengeWordGame();
		
	}
	
	//不正解の場合 ワードゲーム 3
	private void hideCharengeWordStart(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 ワードゲーム 4
	private void showCharengeWordGame(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeWordGame");
		common.setScale(mcInfo);
		
		//不正解の場合 ワードゲーム 4 タイマー初期化
		MovieClip mc = (MovieClip)mcInfo.getChildByName("timer");
		// Sets the timer clip to its first frame before the clip appears, so it starts from the
		// beginning.
		mc.gotoAndStop(1);
		
		
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("endBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeWordGameNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
		
		//不正解の場合 ワードゲーム 4 タイマー開始
		startTime = Time.time;
		// Set last, so the first updateTimer call finds mcInfo and its timer child already in
		// place.
		flagTimer = true;
	}
	
	private void updateTimer(){
	
		float nowTime = Time.time;
		float timerMax = 5f;
		
		float progressTime = nowTime - startTime;	
		// Elapsed time is shown at 30 frames per second. After 2.5 s the timer shows frame 75, and
		// at the 5 s limit it reaches frame 150.
		int frame = (int)(progressTime * 30);
		
		//制限時間を超えたら終了
		MovieClip mc = (MovieClip)mcInfo.getChildByName("timer");
		mc.gotoAndStop(frame);
		// The flag is cleared before hiding. hide sets mcInfo to null, and a later Update would
		// then read the timer child of a null clip.
		if(progressTime >= timerMax){	
			flagTimer = false;
			hideCharengeWordGame();
			showCharengeBad();
		}
		
	}
	
	//不正解の場合 ワードゲーム 4 削除
	private void hideCharengeWordGame(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 ワードゲーム 4 ワードゲーム次へボタン
	private void onClickCharengeWordGameNextBtn(CEvent e){
	
		// Stops the timer before the clip is removed, for the same null mcInfo reason as in
		// updateTimer.
		flagTimer = false;
		
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeWordGame();
		showCharengeGood();
		
	}
	
	//----------------------------//
	//不正解の場合 食べ物ゲーム
	
	//不正解の場合 食べ物ゲームタイトル 1
	private void showCharengeFoodTitle(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeFoodTitle");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeFoodTitleNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//不正解の場合 食べ物ゲームタイトル 1
	private void hideCharengeFoodTitle(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 食べ物ゲームタイトル 1：次へボタンクリック
	private void onClickCharengeFoodTitleNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeFoodTitle();
		showCharengeFoodStart();
		
	}
	
	//不正解の場合 食べ物ゲーム 3
	private void showCharengeFoodStart(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeFoodStart");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("startBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeFoodStartNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//不正解の場合 食べ物ゲーム 3：次へボタンクリック
	private void onClickCharengeFoodStartNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeFoodStart();
		showCharengeFoodGame();
		
	}
	
	//不正解の場合 食べ物ゲーム 3
	private void hideCharengeFoodStart(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 食べ物ゲーム 4
	private void showCharengeFoodGame(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeFoodGame");
		common.setScale(mcInfo);
		
		//タイマー初期化
		MovieClip mc = (MovieClip)mcInfo.getChildByName("timer");
		mc.gotoAndStop(1);
		
		
		stage.addChild(mcInfo);
		
		//ゲージ初期化
		MovieClip mc2 = (MovieClip)mcInfo.getChildByName("gages");
		// Gauge frame 1 stands for zero hits. hitFood moves it to frame foodNum + 1.
		mc2.gotoAndStop(1);
		
		
		//ゲーム開始
		foodNum = 0;
		startTime = Time.time;
		flagTimerFood = true;
		
	}
	
	private void updateTimerFood(){
	
		float nowTime = Time.time;
		float timerMaxFood = 10f;
		
		float progressTime = nowTime - startTime;	
		// Same 30 frames per second as the word timer, with a 10 s limit that reaches frame 300.
		int frame = (int)(progressTime * 30);
		
		//制限時間を超えたら終了
		MovieClip mc = (MovieClip)mcInfo.getChildByName("timer");
		mc.gotoAndStop(frame);
		if(progressTime >= timerMaxFood){
			flagTimerFood = false;
			hideCharengeFoodGame();
			showCharengeBad();
		}
		
	}
	
	//不正解の場合 食べ物ゲーム 4 削除
	private void hideCharengeFoodGame(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	public void hitFood(){
	
		foodNum++;
	
		//ゲージ更新
		MovieClip mc = (MovieClip)mcInfo.getChildByName("gages");
		// After the third hit foodNum is 3 and the gauge shows frame 4. The tenth hit shows frame
		// 11 just before the game closes.
		mc.gotoAndStop(foodNum + 1);
		
		//10秒以内に10回クリック=成功
		if(foodNum == 10){
			flagTimerFood = false;
			hideCharengeFoodGame();
			
			showCharengeGood();
		}
		
	}
	
	//不正解の場合 正解画面
	private void showCharengeGood(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeGood");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeGoodNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//不正解の場合 正解画面
	private void hideCharengeGood(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 正解：次へボタンクリック
	private void onClickCharengeGoodNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
	
		hideCharengeGood();
		
	}
	
	//不正解の場合 不正解画面
	private void showCharengeBad(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeBad");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeBadNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//不正解の場合 不正解画面
	private void hideCharengeBad(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//不正解の場合 不正解：次へボタンクリック
	private void onClickCharengeBadNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
	
		hideCharengeBad();
		
	}
	
	//----------------------------//
	//終了：賞の獲得画面
	
	//終了：賞の獲得画面表示
	private void showSpecialGetFrame(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:SpecialGetFrame");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickSpecialGetFrameNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
		//フォトボタン
		mcGotoFrameBtn = (MovieClip)mcInfo.getChildByName("photoBtn");
		mcGotoFrameBtn.gotoAndStop(1);
		mcGotoFrameBtn.addEventListener(MouseEvent.CLICK, onClickSpecialGetFramePhotoBtn);
		// The photo button has its own pressed handler, because onDownInfoNextBtn would press
		// mcNextBtn instead.
		mcGotoFrameBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownPhotoBtn);
		
	}
	
	//終了：賞の獲得画面表示
	private void hideSpecialGetFrame(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//写真ボタンダウン
	private void onDownPhotoBtn(CEvent e){
	
		mcGotoFrameBtn.gotoAndStop(2);
		
	}
	
	//写真ボタンクリック
	private void onClickSpecialGetFramePhotoBtn(CEvent e){
	
		mcGotoFrameBtn.gotoAndStop(1);
	
		hideSpecialGetFrame();
		// The photo-frame scene reads its frame number and return scene from common. fromPhoto
		// tells Start to show the photo result when this scene loads again.
		common.photoframe_no = countryNo;
		common.scene_from_photoframe = common.SCENE_TEST;
		fromPhoto = true;
		
		// The popup is removed before the level loads.
		Application.LoadLevel(common.SCENE_PHOTOFRAME);
	}
	
	//終了：賞の獲得画面 次へボタンクリック
	private void onClickSpecialGetFrameNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
	
		hideSpecialGetFrame();
		
	}
	
	//----------------------------//
	//特別写真フレーム
	private void showSpecialPhoto(){
	
		mcInfo = new MovieClip("swf/sugoroku.swf:SpecialPhoto");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickSpecialPhotoNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
		//写真をプレビューに貼り付け
		if(common.photo_filename != string.Empty){
			
			//画像生成
			photoPreview.active = true;
			// The texture is kept in a field so hideSpecialPhoto can destroy it.
			photoPreviewTex = user.getTexture(common.photo_filename);
			
			print(common.photo_filename);
			print(photoPreviewTex.width + "/" + photoPreviewTex.height);
			
			// Fits the photo preview to the texture's aspect ratio. yosoH is the height a 3.8-wide
			// quad needs; yosoW is the width a 2.4-high quad needs. The smaller one is used, so a
			// 1920x1080 photo gives yosoH 2.14 and yosoW 4.27 and a 3.8 x 2.14 quad, and a
			// 1080x1920 photo gives yosoH 6.76 and yosoW 1.35 and a 1.35 x 2.4 quad.
			float yosoH = 3.8f * photoPreviewTex.height / photoPreviewTex.width;
			float yosoW = 2.4f * photoPreviewTex.width / photoPreviewTex.height;
			
			//小さい方を採用
			float seikakuSize = yosoH > yosoW ? yosoW : yosoH;
			
			//サイズ調整
			photoPreview.transform.localScale = yosoH > yosoW ? new Vector3(seikakuSize, 1, 2.4f) : new Vector3(3.8f, 1, seikakuSize);	
			// The scale chosen above fits the quad, and the texture is then assigned to it.
			photoPreview.renderer.material.mainTexture = photoPreviewTex;
			
			// The filename is cleared so the same photo is not loaded again on a later visit.
			common.photo_filename = string.Empty;
		}
		
	}
	
	//特別写真フレーム
	private void hideSpecialPhoto(){
	
		// The popup and the preview quad are removed together, and the loaded texture is destroyed
		// with them.
		stage.removeChild(mcInfo);
		mcInfo = null;
		
		//画像削除
		Destroy(photoPreviewTex);
		photoPreview.active = false;
	}
	
	//特別写真フレーム 次へボタンクリック
	private void onClickSpecialPhotoNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
	
		hideSpecialPhoto();
		
	}
	
	//----------------------------//
	//おやすみ（不正解）
	private void showBadYasumi(){
	
		// Uses the same single-popup pattern as the other screens. Its next button only closes the
		// popup.
		mcInfo = new MovieClip("swf/sugoroku.swf:BadYasumi");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickBadYasumiNextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//おやすみ（不正解）
	private void hideBadYasumi(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//おやすみ（不正解）次へボタンクリック
	private void onClickBadYasumiNextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
	
		hideBadYasumi();
		
	}
	
	//----------------------------//
	//映え（不正解）
	private void showBad01(){
	
		// Uses the same single-popup pattern. Clicking next just removes the clip and leaves no
		// popup on the stage.
		mcInfo = new MovieClip("swf/sugoroku.swf:Bad01");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		//次へボタン
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickBad01NextBtn);
		mcNextBtn.addEventListener(MouseEvent.MOUSE_DOWN, onDownInfoNextBtn);
		
	}
	
	//映え（不正解）
	private void hideBad01(){
	
		stage.removeChild(mcInfo);
		mcInfo = null;
		
	}
	
	//映え（不正解）次へボタンクリック
	private void onClickBad01NextBtn(CEvent e){
	
		mcNextBtn.gotoAndStop(1);
	
		hideBad01();
		
	}

}
