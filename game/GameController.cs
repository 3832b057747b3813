/*
 * Runs a two-player board game scene in which pieces advance along 35 map tiles, and carries its
 * state across scene loads through the static common store. Start finds the players, the camera
 * and the tiles, restores positions with loadData, and then branches on the scene it came from: a
 * fresh turn, a dice move, or a photo result. Each turn shows the player's name and then a button
 * that saves state and loads the touch scene. The landing tile's tag chooses an event shown as a
 * chain of MovieClip dialogs on the shared stage; most dialogs reuse the mcInfo and mcNextBtn
 * fields, so only one of them can be open at a time. Every chain ends in changeTurn,
 * changeTurnRightNow or another move, and those methods apply the pause flags when they pick who
 * plays next.
 */
using UnityEngine;
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.media;
using pumpkin.swf;
using pumpkin.text;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Reference screen size that Start compares with the real screen to get displayScale. For
	/// example, a 1600x960 screen gives a ratio of 2.0 on both axes.
	/// </summary>
	private const int defW = 800;
	private const int defH = 480;
	
	//
	// 外部参照可能変数
	//
	public GameObject 	countryInfo;
	
	//
	// 各インスタンス
	//
	private GameObject player1;
	private GameObject player2;
	private Player csPlayer1;
	private Player csPlayer2;
	private GameObject mainCamera;
	/// <summary>
	/// Slot i holds the scene object "map/Koma" + i, and map_front holds the matching "_f" object.
	/// Each player's mapLevel indexes both arrays, so tile indices run from 0 to 34.
	/// </summary>
	private GameObject[] map = new GameObject[35];
	private GameObject[] map_front = new GameObject[35];
	
	//
	// フラグ
	//
	private int w;					// 画面幅
	private int h;					// 画面高さ
	private float displayScale = 1f;// 画面表示倍率。標準サイズに比べてどのくらい大きく表示されているか
	private int countryNo = 1;		// 国の番号
	private bool clearFlag;			// クリアしたかどうか
	/// <summary>
	/// loadData copies common.turn1p over this field during Start, so any value set in the
	/// inspector is replaced before it is read.
	/// </summary>
	public bool turn1p = true;		// 1pのターンかどうか。最初はtrue = 1pから始める
	
	//
	// ステージ及び、MovieClip
	//
	private Stage stage;
	private MovieClip flightBtn;
	private TextMesh playerDisplayTM;
	public GameObject playerDisplay;
	public GameObject colorBg;
	public Texture col1;
	public Texture col2;
	
	//
	// ユーザー情報
	//
	private user u1;
	private user u2;
	
	public GUISkin 		gameUISkin;		 //ゲーム画面のSkin
	
	/// <summary>
	/// These three fields are written by init, addGameUI, changeTurn and changeTurnRightNow.
	/// currentTypeString is set to "player1"/"player2" in init, but to "Pilot" or "AC" from the
	/// user type in the turn-change methods.
	/// </summary>
	private string currentPlayer;
	private int currentType;
	private string currentTypeString;
	
	private GameObject gameUI;
	public GameObject photoPreview;
	public GameObject kasya;
	private Texture2D photoPreviewTex;
	/// <summary>
	/// Copied from common.displayScale in Start. showCharengeScore uses it to centre the
	/// reference-size area on the real screen.
	/// </summary>
	private float sc;
	
	/// <summary>
	/// mcInfo and mcNextBtn are shared by the country info, question, challenge, result, bad-event
	/// and frame dialogs. Each show method overwrites them, and each hide method must remove the
	/// listener that its own show method added.
	/// </summary>
	private MovieClip mcInfo;
	private MovieClip mcNextBtn;
	private MovieClip mcGotoFrameBtn;
	private MovieClip mcGame;
	private MovieClip mcAttention;
	
	private string komaTag;
	
	/// <summary>
	/// While miniGameMode is true, Update adds one target every 20 frames. targetCounter goes down
	/// when a target is clicked, but targetSum never does.
	/// </summary>
	private bool miniGameMode;
	private int spawnTimer;
	private int targetSum;
	private int targetCounter;
	
	private MovieClip gamebase;
	
	/// <summary>
	/// flagTimer drives the 10-second word challenge and flagTimerFood drives the 10-second food
	/// challenge. Both measure time from startTime, and foodNum counts targets hit in the food
	/// challenge.
	/// </summary>
	private bool flagTimer;
	private bool flagTimerFood;
	private int foodNum;
	private float startTime;
    
	/// <summary>
	/// mapMode is true while the world map overlay is shown. enableMap is set by startTurn and
	/// cleared by onFlightBtn, and onClickMapBtn ignores clicks while it is false.
	/// </summary>
	private bool mapMode;
	private MovieClip turnTeacherMc;
	private MovieClip gameUIMc;
	private MovieClip mapBtnMc;
	private MovieClip orderMc;
	private MovieClip quitBtnMc;
	private bool enableMap;
	private MovieClip worldMapMc;
	
	private MovieClip mcPlayerPos1;
	private MovieClip mcPlayerPos2;
	
	/// <summary>
	/// Because this field is static it survives Application.LoadLevel. It is set before the photo
	/// frame scene loads and cleared in the next Start.
	/// </summary>
	public static bool fromPhoto = false;
	
	/// <summary>
	/// Set by addMysteryEvent. It picks both the clip "Bad0" + badNo and the outcome that
	/// onClickBadNextBtn applies.
	/// </summary>
	private int badNo;
	private MovieClip scoreMc;
	private MovieClip spPhotoMc;
	
	public GameObject thumnail1;
    public GameObject thumnail2;
	
	Thumnail csThumnail1;
    Thumnail csThumnail2;
	
	private MovieClip[] test;
	
	// Use this for initialization
	[ExecuteInEditMode]
	void Start () {
		// The stage of the overlay camera is the shared parent of every MovieClip that this class
		// adds or removes.
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		
		// 画面サイズ取得
        w = Screen.width;
        h = Screen.height;
        
        // クリアフラグ
		clearFlag = false;

        // common.init runs before displayScale is read here, and before loadData reads the saved
        // positions from common.
        common.init();
        sc = common.displayScale;
		
		photoPreview.active = false;
        
		// ユーザー情報初期化
		initUser();
		
		// オブジェクト参照
		player1 = GameObject.Find("Player1");
		player2 = GameObject.Find("Player2");
		csPlayer1 = player1.GetComponent<Player>();
		csPlayer2 = player2.GetComponent<Player>();
		
		// カメラ
		mainCamera = GameObject.Find("Main Camera");
		gameUI = GameObject.Find("GameUI");
		
		csThumnail1 = thumnail1.GetComponent<Thumnail>();
		csThumnail2 = thumnail2.GetComponent<Thumnail>();
		
		// マップ取得
		for (int i = 0; i < map.Length; i++) {
			// Each tile is looked up by name in the scene hierarchy. If one is missing, the
			// transform access below throws and Start stops.
			map[i] = GameObject.Find("map/Koma" + i);
			map_front[i] = GameObject.Find("map/Koma" + i + "_f");
			// マップ埋め。埋め立て地だらけ。
			if (map_front[i].transform.position.x == 0) {
				// A front tile at x == 0 is treated as filler. Only indices 9, 12, 17, 19, 24, 28
				// and 30 get a frame on their back tile; all other filler tiles keep their current
				// frame.
				if (i == 9) {
					// ヨーロッパ・アフリカ
					map[i].SendMessage("setFrame", 2);
				} else if (i == 12) {
					// ユーラシア
					map[i].SendMessage("setFrame", 6);
				} else if (i == 17 || i == 28){
					// 中南米
					map[i].SendMessage("setFrame", 1);
				} else if (i == 19) {
					// 北米
					map[i].SendMessage("setFrame", 3);
				} else if (i == 24) {
					// オセアニア
					map[i].SendMessage("setFrame", 4);
				} else if (i == 30) {
					// 南極
					map[i].SendMessage("setFrame", 5);
				}
				
			} else {
				// Real tiles show the frame that MapConverter.countryNo gives for the index, on
				// both the back and the front object.
				int no = MapConverter.countryNo(i);
				map[i].SendMessage("setFrame", no);
				map_front[i].SendMessage("setFrame", no);
			}
		}

        // The smaller axis ratio is used. For a 1280x720 screen, ws = 1.6 and hs = 1.5, so
        // displayScale = 1.5.
        float ws = (float)w / defW;
        float hs = (float)h / defH;

        displayScale = ws > hs ? hs : ws; // 縦横いずれか小さいほうで拡大される
		
		// loadData must run after the player, thumbnail and tile lookups above, because it reads
		// their components and positions.
		loadData();
		
		// 写真フレーム画面から来た場合
		if (common.scene_from == common.SCENE_PHOTOFRAME || fromPhoto) {
			// Returning from the photo frame scene restores the layout without moving any piece
			// and without starting a turn. The end of Start then shows the photo or changes the
			// turn.
			Debug.Log("SCENE FROM PHOTOFRAME");
			
			init();
			setHierarchy();
			
			playerDisplay.SetActiveRecursively(false);
			
			if (turn1p) {
				gameUI.SendMessage("setName", u1.username);
				thumnail1.SendMessage("setVisible", true);
                thumnail2.SendMessage("setVisible", false);
			} else {
				gameUI.SendMessage("setName", u2.username);
				thumnail1.SendMessage("setVisible", false);
                thumnail2.SendMessage("setVisible", true);
			}
			
			Debug.Log(csPlayer1.counter + "...@@@1p" + csPlayer1.mapLevel);
			Debug.Log(csPlayer2.counter + "...@@@2p" + csPlayer2.mapLevel);
			
			hideAttention();
			
			// This lowers every front tile to z = 160, like mapReset does before each turn change.
			mapReset();
			
		} else if (common.scene_from == common.SCENE_TOUCH) {
			// Returning from the touch scene: makingPath moves the current player by
			// common.dice_no, or by 2 after a challenge success.
			Debug.Log("SCENE FROM TOUCH");
			
			init();
			setHierarchy();
			
			playerDisplay.SetActiveRecursively(false);
			
			if (turn1p) {
				// プレイヤー名反映
				gameUI.SendMessage("setName", u1.username);
				thumnail1.SendMessage("setVisible", true);
                thumnail2.SendMessage("setVisible", false);
			} else {
				gameUI.SendMessage("setName", u2.username);
				thumnail1.SendMessage("setVisible", false);
                thumnail2.SendMessage("setVisible", true);
			}
			
			makingPath();
		// 通常起動
		} else {
			Debug.Log("SCENE FROM NOWHERE");
			
			init();
			
			setHierarchy();
			Debug.Log("ninoiojaoijgoabou");
			
			// On a fresh start the turn display, the delayed flight button and the camera follow
			// all start here.
			startTurn();
			
		}
		
		// ゲームUI追加
		addGameUI();
		// addGameUI runs after all three branches, so the map, order and quit clips exist in every
		// case.
		Debug.Log(fromPhoto+"fromPhoto" + common.photo_filename + "common.photo_filename");
		
		// After the photo frame scene, a non-empty photo_filename shows the photo dialog. An empty
		// one passes the turn at once.
		if (fromPhoto) {
			if (common.photo_filename != string.Empty) {
				fromPhoto = false;
				photoPreview.active = true;
				showSpecialPhoto();
				addKasya();
			} else {
				fromPhoto = false;
				changeTurnRightNow();
			}
		}
	}
	
	// ユーザー情報取得
	private void initUser() {
		// u1 and u2 must be loaded before init, addGameUI, startTurn and loadData, which all read
		// their fields.
		u1 = user.getUser1();
		u2 = user.getUser2();
		Debug.Log(u1.username);
		Debug.Log(u1.type);
		Debug.Log(u1.no);
	}

	//カメラ位置設定
	private void setCamera() {
		// The camera is told to follow the object of whichever player turn1p selects.
		if (turn1p){
			mainCamera.SendMessage("follow", player1);
		} else {
			mainCamera.SendMessage("follow", player2);
		}
	}
	
	// 初期化
	private void init() {
		// Sets the current player's fields and points the camera at that player. Start and
		// onClickMapBtn call this before anything reads those fields.
		if (turn1p) {
			currentType = u1.type;
			currentPlayer = u1.username;
			currentTypeString = "player1";
			
			mainCamera.SendMessage("follow", player1);
		
		} else {
			currentType = u2.type;
			currentPlayer = u2.username;
			currentTypeString = "player2";
			
			mainCamera.SendMessage("follow", player2);
		}
	}
	
	// 描画系追加
	private void addGameUI() {		
		// The map, order and quit clips are created only once and reused; each call adds them to
		// the stage again and repositions them.
		if (mapBtnMc == null) {
			mapBtnMc = new MovieClip("swf/Goal.swf:ImakokoBtn");
		}
		mapBtnMc.addEventListener(MouseEvent.CLICK, onClickMapBtn);
		mapBtnMc.stop();
		common.setScale(mapBtnMc);
		stage.addChild(mapBtnMc);
		// The clip is anchored to the bottom-right corner, using its scaled size after
		// common.setScale.
		mapBtnMc.y = h - mapBtnMc.height;
		mapBtnMc.x = w - mapBtnMc.width;
		mapBtnMc.stop();
		
		if (orderMc == null) orderMc = new MovieClip("swf/Goal.swf:OrderMc");
		stage.addChild(orderMc);
		common.setScale(orderMc);
		orderMc.stop();
		orderMc.y = h - orderMc.height;
		orderMc.x = -2;
		
		if (quitBtnMc == null) quitBtnMc = new MovieClip("swf/Goal.swf:QuitBtn");
		common.setScale(quitBtnMc);
		stage.addChild(quitBtnMc);
		quitBtnMc.addEventListener(MouseEvent.CLICK, onClickQuitBtnMc);
		
		// orderMc shows frame 1 on player 1's turn and frame 2 on player 2's turn; changeTurn and
		// changeTurnRightNow keep this the same.
		if (turn1p) {
			currentType = u1.type;
			currentPlayer = u1.username;
			orderMc.gotoAndStop(1);
		} else {
			currentType = u2.type;
			currentPlayer = u2.username;
			orderMc.gotoAndStop(2);
		}
    }
	
	    //ゲーム画面Exitボタンを押したとき
    private void onClickQuitBtnMc(CEvent e)
    {
		// Clears the shared state with common.reset before returning to the top scene.
		se.btnSound(this.gameObject);
		
		common.reset();
		
		Application.LoadLevel(common.SCENE_TOP);
    }
	
	// ワールドマップ追加
	private void addWorldMap() {
		worldMapMc = new MovieClip("swf/Parts.swf:WorldMap");
		worldMapMc.stop();
		stage.addChild(worldMapMc);
		common.setScale(worldMapMc);
		
		// sakiMc belongs to player 1 and atoMc to player 2. The pair that is not moving this turn
		// has its mark and object animations stopped.
		MovieClip sakiMc = (MovieClip)worldMapMc.getChildByName("sakiMc");
		MovieClip sakiMark = (MovieClip)sakiMc.getChildByName("sakiMark");
		MovieClip sakiObj = (MovieClip)sakiMc.getChildByName("sakiObj");

		MovieClip atoMc = (MovieClip)worldMapMc.getChildByName("atoMc");
		MovieClip atoMark = (MovieClip)atoMc.getChildByName("atoMark");
		MovieClip atoObj = (MovieClip)atoMc.getChildByName("atoObj");
		
		if (turn1p) {
			atoMark.stop();
			atoObj.stop();
		} else {
			sakiMark.stop();
			sakiObj.stop();
		}
		
		// The +1 turns a zero-based level into a one-based frame. Equal levels use a second set of
		// frames 35 further on: both players at level 4 show frame 40, while levels 3 and 7 show
		// frames 4 and 8.
		if (csPlayer1.mapLevel == csPlayer2.mapLevel ) {
			sakiMc.gotoAndStop(csPlayer1.mapLevel + 35 + 1);
			atoMc.gotoAndStop(csPlayer2.mapLevel + 35 + 1);
		} else {
			sakiMc.gotoAndStop(csPlayer1.mapLevel + 1);
			atoMc.gotoAndStop(csPlayer2.mapLevel + 1);
		}

		Debug.Log(worldMapMc + "pppppp");
	}
	
	private void removeWorldMap() {
		// The stage child is removed and the field is cleared, so addWorldMap must build a new
		// clip next time.
		stage.removeChild(worldMapMc);
		mcPlayerPos1 = null;
		mcPlayerPos2 = null;
		worldMapMc = null;
	}
	
	//マップボタンを押したとき
    private void onClickMapBtn(CEvent e)
    {
		// Clicks only work between startTurn and the flight button press.
		if (enableMap) {
			
			se.btnSound(this.gameObject);
			
			if (mapMode) {
				mapMode = false;
				mapBtnMc.gotoAndStop(1);
				removeWorldMap();
				init();
				addGameUI();
			} else {
				// Entering map mode saves state first, then moves the main camera to (0, 0, -10).
				// Leaving map mode calls init so the camera follows the current player again.
				saveData();
				mapMode = true;
				
				Vector3 vec = new Vector3(0, 0, -10);
                      Camera.main.transform.position = vec;
				
				mapBtnMc.gotoAndStop(2);
				
				addGameUI();
				addWorldMap();
				
			}
		}
    }
	
	// ヒエラルキー編集
	private void setHierarchy() {
		// The player whose turn it is gets scale 0.6 on its tile at z = 180. The other player gets
		// scale 0.3, shifted 0.6 in x, at z = 230 on player 1's turn or z = 190 on player 2's
		// turn.
		if (turn1p) {
			player1.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
			player2.transform.localScale = new Vector3(0.3F, 0.3F, 0.3F);
			
			Vector3 posB = map[csPlayer1.mapLevel].transform.position;
			posB.z = 180;
			player1.transform.position = posB;
			
			Vector3 posW = map[csPlayer2.mapLevel].transform.position;
			posW.x += 0.6f;
			posW.z = 180 + 50;
			player2.transform.position = posW;
		} else {
			player2.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
			player1.transform.localScale = new Vector3(0.3F, 0.3F, 0.3F);
			
			Vector3 posW = map[csPlayer2.mapLevel].transform.position;
			posW.z = 180;
			player2.transform.position = posW;
			
			Vector3 posB = map[csPlayer1.mapLevel].transform.position;
			posB.x += 0.6f;
			posB.z = 180 + 10;
			player1.transform.position = posB;
		}
	}
	
	//開始位置設定
	private void startTurn() {
		Debug.Log("startTurn" + Time.deltaTime);
		// Sets enableMap, shows the current player's name and colour, lays out both players, then
		// starts the 2-second wait that leads to the flight button.
		enableMap = true;
		
		if (turn1p) {
			// The name display is placed from the player's position before setHierarchy below
			// moves it: 0.9 to the left, at z = -7.
			Vector3 pos1 = player1.transform.position;
			pos1.z = -7;
			pos1.x -= 0.9f;
			
			playerDisplay.transform.position = pos1;
		} else {
			Vector3 pos2 = player2.transform.position;
			pos2.z = -7;
			pos2.x -= 0.9f;
			
			playerDisplay.transform.position = pos2;
		}
		
		playerDisplayTM = playerDisplay.GetComponent<TextMesh>();
		if (turn1p) {
			gameUI.SendMessage("setName", u1.username);
			
			playerDisplayTM.text = u1.username;
			colorBg.renderer.material.mainTexture = col1;
			thumnail1.SendMessage("setVisible", true);
            thumnail2.SendMessage("setVisible", false);
		} else {
			gameUI.SendMessage("setName", u2.username);
			
			playerDisplayTM.text = u2.username;
			colorBg.renderer.material.mainTexture = col2;
			thumnail1.SendMessage("setVisible", false);
            thumnail2.SendMessage("setVisible", true);
		}
		
		
		setHierarchy();
		
		
		playerDisplay.SetActiveRecursively(true);
		
		// The coroutine is started by name, so StopCoroutine("waitAndRemove") could cancel it.
		StartCoroutine("waitAndRemove");
		
		setCamera();
	}
	
	IEnumerator waitAndRemove() {
		// The flight button appears only after this 2-second delay, once the name display is
		// hidden.
		yield return new WaitForSeconds(2f);
		
		playerDisplay.SetActiveRecursively(false);
		addFlightBtn();
	}
	
	private void onClick(MouseEvent e) {
	}
	
	// フライトボタン追加
	private void addFlightBtn() {
		flightBtn = new MovieClip("swf/Goal.swf:DiceBtn");
		flightBtn.stop();
		stage.addChild(flightBtn);
		// With child mouse events off, clicks land on the button clip itself.
		flightBtn.mouseChildrenEnabled = false;
		initBtn(flightBtn);
		common.setScale(flightBtn);
		// The listener is registered by GameObject and method name. removeFlightBtn must pass the
		// same three values to remove it.
		flightBtn.addGameObjectEventListener(MouseEvent.CLICK, this.gameObject, "onFlightBtn");
		Debug.Log(flightBtn + "addFlightBtn" + flightBtn.x + " " + flightBtn.y);
	}
	
	// フライトボタン押された時点
	private void onDownFlightBtn(CEvent e) {
		flightBtn.play();
	}
	
	// フライトボタン放された後
	private void onFlightBtn(MouseEvent e) {
		se.btnSound(this.gameObject);
		
		enableMap = false;
		removeFlightBtn();
		// scene_from and the saved state are what this scene's next Start reads through common and
		// loadData.
		common.scene_from = common.SCENE_GAME;
		saveData();
		
		Application.LoadLevel(common.SCENE_TOUCH);
	}
	
	private void removeFlightBtn() {
		// Removing the listener before the child keeps a later click from reaching onFlightBtn
		// after the button is dropped.
		flightBtn.removeGameObjectEventListener(MouseEvent.CLICK, this.gameObject, "onFlightBtn");
		stage.removeChild(flightBtn);
		flightBtn = null;
	}
	
	// イベント、ミニゲーム開始
	
	private void startMiniGame() {
		// Resets the counters and starts with three targets. After that, Update adds more while
		// miniGameMode stays true.
		miniGameMode = true;
		targetSum = 0;
		targetCounter = 0;
		gamebase = new MovieClip("swf/Parts.swf:GameBase");
		stage.addChild(gamebase);
		
		for (int i = 0; i < 3; i++) {
			addTarget();
		}
		
		Debug.Log(targetSum + "targetSum");
		
	}
	
	private void addTarget() {
		MovieClip target = new MovieClip("swf/Parts.swf:BallTarget");
		target.addGameObjectEventListener(MouseEvent.CLICK, this.gameObject, "onClickTarget");
		
		// Random.Range with ints excludes the maximum. On an 800x480 screen, x falls in [150, 650)
		// and y in [150, 280).
		target.x = Random.Range(150, w - 150);
		target.y = Random.Range(150, h - 200);
		
		int no;
		// The ball frame comes from MapConverter.challengeNo for the current player's level, the
		// same number that showCharengeFoodStart shows.
		if (turn1p) {
			no = MapConverter.challengeNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.challengeNo(csPlayer2.mapLevel);
		}
		
		MovieClip content = (MovieClip)target.getChildByName("ball");
		
		content.gotoAndStop(no);
		gamebase.addChild(target);
		targetCounter++;
		targetSum++;
	}
	
	private void onClickTarget(MouseEvent e) {
		MovieClip target = e.currentTarget as MovieClip;
		// The listener is removed before the clip plays on, so clicking a target again while it
		// animates does not call hitFood a second time.
		target.removeGameObjectEventListener(MouseEvent.CLICK, this.gameObject, "onClickTarget");
		target.gotoAndPlay(1000);
		targetCounter--;
		hitFood();
	}
	
	private void removeTarget() {
		// All targets are children of gamebase, so removing gamebase takes every target off the
		// stage.
		stage.removeChild(gamebase);
		gamebase = null;
	}
	
	private void showAttention() {
		
		// The clip is chosen by komaTag: luck, los and try each have their own clip.
		if (komaTag == "luck") {
			mcAttention = new MovieClip("swf/sugoroku.swf:KomaSpecial");
		} else if (komaTag == "los") {
			mcAttention = new MovieClip("swf/sugoroku.swf:KomaHatena");
		} else if (komaTag == "try") {
			mcAttention = new MovieClip("swf/sugoroku.swf:KomaChallenge");
		}
		
		common.setScale(mcAttention);
		
		// The clip is placed 50 px left of the screen centre and 100 px below it.
		mcAttention.x = w / 2 - 50;
		mcAttention.y = h / 2 + 100;
		
		stage.addChild(mcAttention);
		
		Debug.Log(mcAttention);
	}
	
	private void hideAttention() {
		// The null check lets changeTurn and the result handlers call this when no clip is shown.
		if (mcAttention != null) {
			stage.removeChild(mcAttention);
			mcAttention = null;
		}
	}
	
	private IEnumerator showInfo() {
		// The 3-second delay lets the attention clip play before the country card covers it.
		yield return new WaitForSeconds(3f);
		
		if (turn1p){
			countryNo = MapConverter.countryNo(csPlayer1.mapLevel);
		} else {
			countryNo = MapConverter.countryNo(csPlayer2.mapLevel);
		}
		
		mcInfo = new MovieClip("swf/sugoroku.swf:CountryInfo");
		
		common.setScale(mcInfo);
		
		MovieClip main = (MovieClip)mcInfo.getChildByName("main");
		main.gotoAndStop(countryNo);
		
		stage.addChild(mcInfo);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickInfoNextBtn);
		
		initBtn(mcNextBtn);
		
		// The landed country is added to the current user's record through addCountry each time
		// this card is shown.
		int country;
		if (turn1p) {
			country = MapConverter.countryNo(csPlayer1.mapLevel);
			u1.addCountry(country);	
		} else {
			country = MapConverter.countryNo(csPlayer2.mapLevel);
			u2.addCountry(country);	
		}
		
	}
	
	private void hideInfo() {
		// This is the counterpart of showInfo and removes the next-button listener that showInfo
		// added.
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickInfoNextBtn);
		mcInfo = null;
	}
	
	private void onClickInfoNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		
		hideInfo();
		
		// 特別コマ
		Debug.Log(komaTag + "__tag");
		// After the country card, the tile tag picks the follow-up. luck leads to a frame reward
		// and los to the question card. try leads to the word challenge on levels 5, 14 and 21 and
		// to the food challenge on all other levels. Any other tag changes the turn after a delay.
		if (komaTag == "luck") {
			showSpecialGetFrame();
		} else if (komaTag == "try") {
			
			int mapLevel;
			if (turn1p) {
				mapLevel = csPlayer1.mapLevel;
			} else {
				mapLevel = csPlayer2.mapLevel;
			}
			
			if (mapLevel == 5 || mapLevel == 14 || mapLevel == 21) {
				showCharengeWordTitle();
			} else {
				showCharengeFoodTitle();
			}
			
		} else if (komaTag == "los") {
			
			hideAttention();
			addHatenaInfo();
			
		} else {
			
			StartCoroutine("changeTurn");
			
		}
	}
	
	private void addHatenaInfo() {
		mcInfo = new MovieClip("swf/sugoroku.swf:HatenaInfo");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		// The back button is stored in mcNextBtn, so removeHatenaInfo can find it.
		mcNextBtn = (MovieClip)mcInfo.getChildByName("backBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickHatenaInfoNextBtn);
		
		initBtn(mcNextBtn);
	}
	
	private void onClickHatenaInfoNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		removeHatenaInfo();
		// backToStart sets the current player's level to 0 and sends "backToStart" to the piece.
		backToStart();
	}
	
	private void removeHatenaInfo() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickHatenaInfoNextBtn);
		mcInfo = null;
	}
	
	// ミニゲーム開始
	private void showCharengeWordTitle() {
		// The word challenge runs title, then start, then game; each button hides its own dialog
		// before showing the next one.
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeWordTitle");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeWordTitleNextBtn);
		
		initBtn(mcNextBtn);
	}
	
	private void hideCharengeWordTitle() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeWordTitleNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeWordTitleNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		hideCharengeWordTitle();
		// Show methods overwrite mcInfo, so the hide call must come first or the listener removal
		// would target the wrong clip.
		showCharengeWordStart();
	}
	
	private void showCharengeWordStart() {
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeWordStart");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		MovieClip word = (MovieClip)mcInfo.getChildByName("word");
		
		int no;
		if (turn1p) {
		no = MapConverter.wordNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.wordNo(csPlayer2.mapLevel);
		}
		
		word.gotoAndStop(no);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("startBtn");
		
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeWordStartNextBtn);
		
		initBtn(mcNextBtn);
		
	}
	
	private void hideCharengeWordStart() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeWordStartNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeWordStartNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		hideCharengeWordStart();
		showCharengeWordGame();
	}
	
	private void showCharengeWordGame() {
		// The timer child is reset to frame 1 before the clip is added, and Update drives it
		// through updateTimer once flagTimer is set.
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeWordGame");
		common.setScale(mcInfo);
		
		MovieClip timer = (MovieClip)mcInfo.getChildByName("timer");
		timer.gotoAndStop(1);
		
		stage.addChild(mcInfo);
			
		MovieClip word = (MovieClip)mcInfo.getChildByName("word");
		
		int no;
		if (turn1p) {
			no = MapConverter.wordNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.wordNo(csPlayer2.mapLevel);
		}
		
		word.gotoAndStop(no);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("endBtn");
		
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeWordGameNextBtn);
		
		initBtn(mcNextBtn);
		
		// startTime is shared with the food challenge timer; only one of the two challenges runs
		// at a time.
		startTime = Time.time;
		flagTimer = true;
	}
	
	private void updateTimer() {
		float currentTime = Time.time;
		// updateTimer is called from Update while flagTimer is true.
		float nowTime = currentTime - startTime;
		
		// The timer advances 30 frames per second of real time. For example, 4.5 s shows frame 135
		// and 10 s reaches frame 300.
		int timeCount = (int)(nowTime * 30);
		
		MovieClip timer = (MovieClip)mcInfo.getChildByName("timer");
		timer.gotoAndStop(timeCount);
		
		// Reaching 10 seconds without a button press counts as a failure.
		if (nowTime >= 10) {
			flagTimer = false;
			hideCharengeWordGame();
			showCharengeBad();
		}
	}
	
	private void hideCharengeWordGame() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeWordGameNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeWordGameNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		flagTimer = false;
		mcNextBtn.gotoAndStop(1);
		hideCharengeWordGame();
		// Pressing the end button within 10 seconds counts as a success.
		showCharengeGood();
	}
	
	private void showCharengeFoodTitle() {
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeFoodTitle");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeFoodTitleNextBtn);
		
		initBtn(mcNextBtn);
	}
	
	private void hideCharengeFoodTitle() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeFoodTitleNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeFoodTitleNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		hideCharengeFoodTitle();
		showCharengeFoodStart();
	}
	
	private void showCharengeFoodStart() {
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeFoodStart");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		MovieClip titles = (MovieClip)mcInfo.getChildByName("titles");
		MovieClip images = (MovieClip)mcInfo.getChildByName("images");
		
		int no;
		if (turn1p) {
			no = MapConverter.challengeNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.challengeNo(csPlayer2.mapLevel);
		}
		
		titles.gotoAndStop(no);
		images.gotoAndStop(no);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("startBtn");
		
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeFoodStartNextBtn);
		
		initBtn(mcNextBtn);
	}
	
	private void hideCharengeFoodStart() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeFoodStartNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeFoodStartNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		hideCharengeFoodStart();
		showCharengeFoodGame();
	}
	
	private void showCharengeFoodGame() {
		// This challenge uses mcGame instead of mcInfo, so the score gauge and the target layer
		// can sit on the stage alongside it.
		mcGame = new MovieClip("swf/sugoroku.swf:CharengeFoodGame");
		common.setScale(mcGame);
		
		MovieClip timer = (MovieClip)mcGame.getChildByName("timer");
		timer.gotoAndStop(1);
		
		stage.addChild(mcGame);
			
			
		int no, scoreNo;
		if (turn1p) {
			no = MapConverter.challengeNo(csPlayer1.mapLevel);
			scoreNo = MapConverter.scoreNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.challengeNo(csPlayer2.mapLevel);
			scoreNo = MapConverter.scoreNo(csPlayer2.mapLevel);
		}
		
		// scoreNo picks which gauge clip showCharengeScore loads, "CharengeFoodGages" + scoreNo.
		mcGame.gotoAndStop(1);
		
		showCharengeScore(scoreNo);
		
		// The hit count and the clock are reset just before targets start to appear.
		foodNum = 0;
		
		startTime = Time.time;
		flagTimerFood = true;
		
		startMiniGame();
	}
	
	private void updateTimerFood() {
		float currentTime = Time.time;
		float nowTime = currentTime - startTime;
		
		int timeCount = (int)(nowTime * 30);
		
		MovieClip timer = (MovieClip)mcGame.getChildByName("timer");
		timer.gotoAndStop(timeCount);
		
		// On timeout the game, score gauge and targets are removed, spawning stops and the failure
		// dialog is shown.
		if (nowTime >= 10) {
			flagTimerFood = false;
			hideCharengeFoodGame();
			hideCharengeScore();
			showCharengeBad();
			miniGameMode = false;
			removeTarget();
		}
	}
	
	private void hideCharengeFoodGame() {
		stage.removeChild(mcGame);
		mcGame = null;
	}
	
	public void hitFood() {
		// Each hit moves the gauge to frame foodNum + 1, so no hits show frame 1 and the tenth hit
		// shows frame 11.
		foodNum++;
		
		scoreMc.gotoAndStop(foodNum + 1);
		
		// Ten hits before the timeout end the challenge as a success, with the same cleanup as the
		// timeout path.
		if (foodNum == 10) {
			flagTimerFood = false;
			hideCharengeFoodGame();
			hideCharengeScore();
			showCharengeGood();
			miniGameMode = false;
			removeTarget();
		}
	}
	
	private void showCharengeScore(int no) {
		// The margins centre the reference-size area on the screen. With a 1000-wide screen, a
		// common.defW of 800 and sc of 1, marginX is 100, so the gauge sits at x 163.
		float marginX = (Screen.width - common.defW * sc) / 2;
        float marginY = (Screen.height - common.defH * sc) / 2;
		
		scoreMc = new MovieClip("swf/sugoroku.swf:CharengeFoodGages" + no);
		stage.addChild(scoreMc);
		
		common.setScale(scoreMc);
		
		scoreMc.x = 63 + marginX;
        scoreMc.y = 58 + marginY;
		
		scoreMc.stop();
	}
	
	private void hideCharengeScore() {
		// The null check lets both end paths of the food challenge call this.
		if (scoreMc != null) {
			stage.removeChild(scoreMc);
			scoreMc = null;
		}
	}
	
	private void showCharengeGood() {
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeGood");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeGoodNextBtn);
		
		initBtn(mcNextBtn);
		
	}
	
	private void hideCharengeGood() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeGoodNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeGoodNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeGood();
		hideAttention();
		
		// ←→フラグ
		if (turn1p) {
			// extraProcess makes makingPath move exactly 2 tiles instead of the dice value.
			// changeTurn and changeTurnRightNow clear it again.
			csPlayer1.extraProcess = true;
		} else {
			csPlayer2.extraProcess = true;
		}
		
		// make path & come back
		makingPath();
		
		// After makingPath starts the move, the camera is pointed back at the moving player.
		if (turn1p) {
			mainCamera.SendMessage("follow", player1);
		} else {
			mainCamera.SendMessage("follow", player2);
		}
	}
	
	private void showCharengeBad() {
		mcInfo = new MovieClip("swf/sugoroku.swf:CharengeBad");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickCharengeBadNextBtn);
		initBtn(mcNextBtn);
	}
	
	private void hideCharengeBad() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickCharengeBadNextBtn);
		mcInfo = null;
	}
	
	private void onClickCharengeBadNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		
		hideCharengeBad();
		hideAttention();
		
		// A failed challenge passes the turn at once, with no delay.
		changeTurnRightNow();
	}
	
	private void showSpecialGetFrame() {
		// The frame shown is MapConverter.frameNo for the current player's level. The dialog has a
		// next button and a photo button.
		mcInfo = new MovieClip("swf/sugoroku.swf:SpecialGetFrame");
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		MovieClip main = (MovieClip)mcInfo.getChildByName("main");
		
		int no;
		if (turn1p) {
			no = MapConverter.frameNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.frameNo(csPlayer2.mapLevel);
		}
		
		main.gotoAndStop(no);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickSpecialGetFrameNextBtn);
		
		initBtn(mcNextBtn);
		
		// The photo button uses its own field, so both buttons keep their listeners while the
		// dialog is open.
		mcGotoFrameBtn = (MovieClip)mcInfo.getChildByName("photoBtn");
		mcGotoFrameBtn.gotoAndStop(1);
		mcGotoFrameBtn.addEventListener(MouseEvent.CLICK, onClickSpecialGetFramePhotoBtn);
		
		initBtn(mcGotoFrameBtn);
	}
	
	private void hideSpecialGetFrame() {
		// Only the clip is removed here; the listeners added by showSpecialGetFrame are not
		// removed.
		stage.removeChild(mcInfo);
		mcInfo = null;
	}
	
	private void onClickSpecialGetFramePhotoBtn(CEvent e) {
		se.btnSound(this.gameObject);
		// State is saved before the scene loads, so the return trip through loadData restores both
		// pieces.
		saveData();
		mcGotoFrameBtn.gotoAndStop(1);
		hideSpecialGetFrame();
		// countryNo was last set by showInfo, which runs before this dialog on a luck tile.
		common.photoframe_no = countryNo;
		common.scene_from_photoframe = common.SCENE_GAME;
		// fromPhoto sends the next Start down the photo path, where a non-empty photo_filename
		// opens showSpecialPhoto.
		fromPhoto = true;
		Application.LoadLevel(common.SCENE_PHOTOFRAME);
		
	}
	
	private void onClickSpecialGetFrameNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		mcNextBtn.gotoAndStop(1);
		hideSpecialGetFrame();
		changeTurnRightNow();
	}
	
	private void addKasya() {
		// The object is shown and grown with iTween from scale 0.01 to 0.1 over 0.3 seconds.
		kasya.active = true;
		kasya.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		iTween.ScaleTo(kasya, iTween.Hash("time", 0.3f, "delay", 0f, "easeType", "easeInOutSine", 
			"x", 0.1, "y", 0.1, "z" , 0.1)
		);
	}
	
	private void removeKasya() {
		kasya.active = false;
	}
	
	private void showSpecialPhoto() {
		spPhotoMc = new MovieClip("swf/sugoroku.swf:SpecialPhoto");
		common.setScale(spPhotoMc);
		stage.addChild(spPhotoMc);
		
		MovieClip main = (MovieClip)spPhotoMc.getChildByName("main");
		
		int no;
		if (turn1p) {
			no = MapConverter.frameNo(csPlayer1.mapLevel);
		} else {
			no = MapConverter.frameNo(csPlayer2.mapLevel);
		}
		
		Debug.Log(main + "," + no + "fm,style");
		
		main.gotoAndStop(no);
		
		mcNextBtn = (MovieClip)spPhotoMc.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickSpecialPhotoNextBtn);
		
		initBtn(mcNextBtn);
		
		// The preview is shown only when the photo frame scene left a filename. Otherwise only the
		// frame dialog appears.
		if (common.photo_filename != string.Empty){
			photoPreview.active = true;
			
			// 写真global変数からテクスチャーを取得
			photoPreviewTex = user.getTexture(common.photo_filename);
			
			print(common.photo_filename);
			
			print(photoPreviewTex.width + "/" + photoPreviewTex.height);
			
			// The preview is sized to the photo's aspect ratio: a is the depth a 0.38-wide preview
			// needs, b the width a 0.22-deep one needs, and the smaller is used.
			// Example: a 640x480 photo gives a = 0.285 and b = 0.293, so c = 0.285 is the depth.
			float a = 0.38f * photoPreviewTex.height / photoPreviewTex.width;
			float b = 0.22f * photoPreviewTex.width / photoPreviewTex.height;
			
			float c = a > b ? b : a;
			
			photoPreview.transform.localScale = a > b ? new Vector3(c, 1, 0.22f) : new Vector3(0.38f, 1, c);
			photoPreview.renderer.material.mainTexture = photoPreviewTex;
			// The filename is cleared after loading, so a later Start does not show the same photo
			// again.
			common.photo_filename = string.Empty;
		}
		
	}
	
	private void hideSpecialPhoto() {
		
		stage.removeChild(spPhotoMc);
		spPhotoMc = null;
		// The texture loaded in showSpecialPhoto is destroyed when the dialog closes, so
		// photoPreviewTex must not be used after this.
		Destroy(photoPreviewTex);
		photoPreview.active = false;
	}
	
	private void onClickSpecialPhotoNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		Debug.Log("HIHIHIHI");
		mcNextBtn.gotoAndStop(1);
		hideSpecialPhoto();
		removeKasya();
		changeTurnRightNow();
	}
	
	private void showBad() {
		// The clip name is built from badNo. For example, badNo 3 loads "swf/sugoroku.swf:Bad03".
		mcInfo = new MovieClip("swf/sugoroku.swf:Bad0" + badNo);
		common.setScale(mcInfo);
		stage.addChild(mcInfo);
		
		mcNextBtn = (MovieClip)mcInfo.getChildByName("nextBtn");
		mcNextBtn.gotoAndStop(1);
		mcNextBtn.addEventListener(MouseEvent.CLICK, onClickBadNextBtn);
		
		initBtn(mcNextBtn);
	}
	
	private void hideBad() {
		stage.removeChild(mcInfo);
		mcNextBtn.removeEventListener(MouseEvent.CLICK, onClickBadNextBtn);
		mcInfo = null;
	}
	
	private void onClickBadNextBtn(CEvent e) {
		se.btnSound(this.gameObject);
		hideBad();
		// StartCoroutine runs changeTurn up to its first yield at once, so turn1p has already
		// flipped when the pause checks below run.
		if (badNo == 1) {
			StartCoroutine("changeTurn");
			// Because of that flip, this pauses the player who has just landed, for example player
			// 1 when the turn has passed to player 2. The pause is checked at the next turn
			// change.
			if (turn1p == false){
				csPlayer1.pause = true;
			} else {
				csPlayer2.pause = true;
			}
		} else if (badNo == 2){
			// Cases 2 and 3 move the piece back 2 or 3 tiles through goBack2, then change the turn
			// after the usual delay.
			mapReset();
			goBack2(2);
			StartCoroutine("changeTurn");
		} else if (badNo == 3) {
			mapReset();
			goBack2(3);
			StartCoroutine("changeTurn");
		} else if (badNo == 4 || badNo == 5 || badNo == 6) {
			// Cases 4 to 6 only pass the turn, with no delay.
			changeTurnRightNow();
		}
	}
	
	private IEnumerator addMysteryEvent() {
		// The one-second delay comes before the bad-event number is read and its dialog is shown.
		yield return new WaitForSeconds(1f);
		
		if (turn1p) {
			badNo = MapConverter.badNo(csPlayer1.mapLevel);
		} else {
			badNo = MapConverter.badNo(csPlayer2.mapLevel);
		}
		
		showBad();
	}
	
	private void goBack2(int no) {
		// mapLevel drops by no, but the visual target is a fixed tile: map[7] for 2 and map[16]
		// for 3. For example, a player at level 9 going back 2 lands on level 7, which matches
		// map[7].
		if (turn1p) {
			csPlayer1.mapLevel -= no;
			if (no == 2) {
				player1.SendMessage("backTo", map[7]);
			} else {
				player1.SendMessage("backTo", map[16]);
			}
		} else {
			csPlayer2.mapLevel -= no;
			if (no == 2) {
				player2.SendMessage("backTo", map[7]);
			} else {
				player2.SendMessage("backTo", map[16]);
			}
		}
	}
	
	private void goBack(int no) {
		if (turn1p) {
			// Unlike goBack2, this moves the piece at once to the tile for its new level at z =
			// 180, moves the name display there too, and sends "moveBack" to the camera.
			csPlayer1.mapLevel -= no;
			player1.transform.position = map[csPlayer1.mapLevel].transform.position;
			Vector3 pos = player1.transform.position;
			pos.z = 180;
			player1.transform.position = pos;
			Debug.Log(pos + "pos");
			
			playerDisplay.transform.position = pos;
			mainCamera.SendMessage("moveBack", player1);
		} else {
			csPlayer2.mapLevel -= no;
			player2.transform.position = map[csPlayer2.mapLevel].transform.position;
			Vector3 pos = player2.transform.position;
			pos.z = 180;
			player2.transform.position = pos;
			Debug.Log(pos + "pos");
			
			playerDisplay.transform.position = pos;
			mainCamera.SendMessage("moveBack", player2);
		}
	}
	
	private void backToStart() {
		if (turn1p) {
			// Only the current player's level is reset to 0; the piece is told to return through
			// "backToStart".
			csPlayer1.mapLevel = 0;
			player1.SendMessage("backToStart");
		} else {
			csPlayer2.mapLevel = 0;
			player2.SendMessage("backToStart");
		}
	}
	
	// イベント開始
	private void komaEventStart() {
		// Once clearFlag is set by makingPath, no tile event runs. turn1p is stored in common and
		// the clear scene loads after 3 seconds.
		if (!clearFlag) {
			//現在の駒位置保存
			int index;
			// index and komaTag come from the same tile, that of the current player's level.
			if (turn1p) {
				index = csPlayer1.mapLevel;
				komaTag = map[csPlayer1.mapLevel].tag;
				Debug.Log(csPlayer1.mapLevel + "__mapLevel");
			} else {
				index = csPlayer2.mapLevel;
				komaTag = map[csPlayer2.mapLevel].tag;
				Debug.Log(csPlayer2.mapLevel + "__mapLevel");
			}
			
			// noEvent tiles end the turn after changeTurn's delay.
			if (map[index].tag == "noEvent") {
				StartCoroutine("changeTurn");
				
			// はてな駒
			} else if (map[index].tag == "los") {
				
				showAttention();
				StartCoroutine("showInfo");
				
			// ミステリー駒
			} else if (komaTag == "mystery") {
				
				// Mystery tiles skip the attention clip and country card and go straight to a bad
				// event.
				Debug.Log("MYSTERY");
				StartCoroutine("addMysteryEvent");

			} else {
				
				// Every other tag, including luck and try, shows the attention clip and then the
				// country card.
				showAttention();
				StartCoroutine("showInfo");
			}
		} else {
			
			Debug.Log("CLEAR!!!");
			
			// turn1p is copied into common so it is still there after the clear scene loads.
			common.turn1p = turn1p;
			StartCoroutine("gotoClearScene");
		}
	}
	
	private IEnumerator gotoClearScene() {
		// The 3-second wait comes before the clear scene loads.
		yield return new WaitForSeconds(3f);
		
		Application.LoadLevel(common.SCENE_GAME_CLEAR);
	}
	
	private void onClickTakePhotoBtn(MouseEvent e) {
		
		se.btnSound(this.gameObject);
		
		print("onClickTakePhotoBtn");
		
		// State is saved before loading the photo frame scene, but fromPhoto is left unchanged
		// here.
		saveData();
		
		common.scene_from_photoframe = common.SCENE_GAME;
		Application.LoadLevel(common.SCENE_PHOTOFRAME);
		
	}
	
	// 次ターンへ
	private IEnumerator changeTurn() {
		
		// Front tiles are lowered and the turn flips before the pause rules run. The flag changes
		// take effect before the 2-second yield.
		hideAttention();
		
		mapReset();
		
		turn1p = !turn1p;
		
		bool flat = false;
		
		// If both players are paused, the flip stands and only the new current player's pause is
		// cleared.
		if (csPlayer1.pause && csPlayer2.pause) {
			if (turn1p) {
				turn1p = true;
				csPlayer1.pause = false;
			} else {
				turn1p = false;
				csPlayer2.pause = false;
			}
		} else if (turn1p && csPlayer1.pause) {
			// If only the new current player, player 1, is paused, the turn normally goes back to
			// player 2 and player 1's pause is cleared. If player 2 stands on level 17 or 28,
			// player 1 plays anyway, both pauses are cleared and flat is set.
			if (csPlayer2.mapLevel == 17 || csPlayer2.mapLevel == 28) {
				turn1p = true;
				csPlayer1.pause = false;
				csPlayer2.pause = false;
				flat = true;
			} else {
				turn1p = false;
				csPlayer1.pause = false;
			}
		} else if (!turn1p && csPlayer2.pause) {
			// This mirrors the check above for player 2: a paused player 2 is skipped unless
			// player 1 is on level 17 or 28.
			if (csPlayer1.mapLevel == 17 || csPlayer1.mapLevel == 28) {
				turn1p = false;
				csPlayer1.pause = false;
				csPlayer2.pause = false;
				flat = true;
			} else {
				turn1p = true;
				csPlayer2.pause = false;
			}
		}
		
		// Clearing extraProcess makes the next makingPath use the dice value again.
		csPlayer1.extraProcess = false;
		csPlayer2.extraProcess = false;

		// The 2-second pause comes before the camera and order display switch to the next player.
		yield return new WaitForSeconds(2f);

		if (turn1p) {
			currentType = u1.type;
			currentPlayer = u1.username;
			mainCamera.SendMessage("follow", player1);
			orderMc.gotoAndStop(1);
		} else {
			currentType = u2.type;
			currentPlayer = u2.username;
			mainCamera.SendMessage("follow", player2);
			orderMc.gotoAndStop(2);
		}
			
		// A user type of 1 gives "Pilot"; any other value gives "AC".
		if (currentType == 1) {
			currentTypeString = "Pilot";
		} else {
			currentTypeString = "AC";
		}
		
		Debug.Log("_____1p's Turn ->" + turn1p);
		
		// flat clears both pauses again after the wait.
		if (flat){
			csPlayer1.pause = false;
			csPlayer2.pause = false;
			Debug.Log("TURN IS " + turn1p);
		}
		
		// startTurn shows the new player and later adds the flight button.
		startTurn();
	}
	
	private void changeTurnRightNow() {
		
		hideAttention();
		
		mapReset();
		
		// This is the same as changeTurn, but with no delay, no both-paused case and no level
		// 17/28 exception.
		turn1p = !turn1p;
		
		// A paused player is skipped once. For example, if the flip gives the turn to player 2
		// while player 2 is paused, player 1 plays again and player 2's pause is cleared.
		if (turn1p && csPlayer1.pause) {
			turn1p = false;
			csPlayer1.pause = false;
		} else if (!turn1p && csPlayer2.pause) {
			turn1p = true;
			csPlayer2.pause = false;
		}
		
		csPlayer1.extraProcess = false;
		csPlayer2.extraProcess = false;
		
		if (turn1p) {
			currentType = u1.type;
			currentPlayer = u1.username;
			mainCamera.SendMessage("follow", player1);
			orderMc.gotoAndStop(1);
		} else {
			currentType = u2.type;
			currentPlayer = u2.username;
			mainCamera.SendMessage("follow", player2);
			orderMc.gotoAndStop(2);
		}
		
		
		if (currentType == 1) {
			currentTypeString = "Pilot";
		} else {
			currentTypeString = "AC";
		}
		
		Debug.Log("_____1p's Turn ->" + turn1p);

		startTurn();
	}
	
	// マップ上からすべての駒を取る
	private void mapReset() {
		// The loop stops at map.Length - 1, so it visits indices 0 to 33 and leaves front tile 34
		// as it is.
		for (int i = 0; i < map.Length - 1; i++) {
			Vector3 pos = map_front[i].transform.position;
			pos.z = 160;
			map_front[i].transform.position = pos;
		}
	}
	
	// マップのオリジナルの道を作る
	private void makingPath() {
		Debug.Log("aaaaaaaaaaaaaaaa");
		
		int no;
		
		// The move is 2 tiles if either player has extraProcess set by a challenge success;
		// otherwise it is common.dice_no.
		if (csPlayer1.extraProcess || csPlayer2.extraProcess) {
			no = 2;
		} else {
			no = common.dice_no;
		}
		
		if (turn1p) {
			csPlayer1.counter = 0;
			
			Debug.Log(csPlayer1.counter + "...@@@1p" + csPlayer1.mapLevel);
			
			csPlayer1.diceLength = no;
			
			csPlayer1.counter += no;
			
			// The path holds no + 1 points: the start tile and each tile stepped onto, all at z =
			// -1.
			Vector3[] path1 = new Vector3[no + 1];
			path1[0] = map[csPlayer1.mapLevel].transform.position;
			
			// Points past the last tile fall back to map[0]. From level 32 with a 4, the points
			// are tiles 32, 33 and 34, then map[0] twice.
			for (int i = 0; i <= no; i++) {
				path1[i] = map[0].transform.position;
				path1[i].z = -1;
				if (i + csPlayer1.mapLevel < map.Length) {
					path1[i] = map[i + csPlayer1.mapLevel].transform.position;
					path1[i].z = -1;
					Debug.Log("st!!!" + i + " , " + (i + csPlayer1.mapLevel));
				}
			}
			
			// counter was set to no just above, so the level increases by the move length.
			csPlayer1.mapLevel += csPlayer1.counter;
			
			Debug.Log(csPlayer1.counter + "...@@@1pp" + csPlayer1.mapLevel);
			
			// Reaching or passing the end sets the level to 35 and sets clearFlag. From level 32
			// with a 4 the level would be 36, so it becomes 35.
			if (csPlayer1.mapLevel >= map.Length) {
				csPlayer1.mapLevel = map.Length;
				clearFlag = true;
			}
			
			setMap();
			player1.SendMessage("stepWithOriginalPath", path1);
		} else {
			csPlayer2.counter = 0;
			
			Debug.Log(csPlayer2.counter + "...@@@2p" + csPlayer2.mapLevel);
			
			csPlayer2.diceLength = no;
			
			csPlayer2.counter += no;
			
			Vector3[] path2 = new Vector3[no + 1];
			path2[0] = map[csPlayer2.mapLevel].transform.position;
			
			// This is the same path building as player 1's branch, for player 2.
			for (int i = 0; i <= no; i++) {
				path2[i] = map[0].transform.position;
				path2[i].z = -1;
				if (i + csPlayer2.mapLevel < map.Length) {

					path2[i] = map[i + csPlayer2.mapLevel].transform.position;
					path2[i].z = -1;
					
					Debug.Log("st!!!" + i + " , " + (i + csPlayer2.mapLevel));
				}
			}
			
			// Player 2's level increases by the move length, as for player 1 above.
			csPlayer2.mapLevel += csPlayer2.counter;
			
			Debug.Log(csPlayer2.counter + "...@@@2pp" + csPlayer2.mapLevel);
			
			// As for player 1, reaching or passing the end sets the level to 35 and sets
			// clearFlag.
			if (csPlayer2.mapLevel >= map.Length) {
				csPlayer2.mapLevel = map.Length;
				clearFlag = true;
			}
			
			setMap();
			player2.SendMessage("stepWithOriginalPath", path2);
		}
	}
	
	// マップに埋め立て地を作る
	private void setMap() {
		if (turn1p) {
			// The landing tile's front object is moved to z = 160 only while the level is still a
			// valid index.
			if (csPlayer1.mapLevel < map.Length) {
				Vector3 pos = map_front[csPlayer1.mapLevel].transform.position;
				pos.z = 160;
				map_front[csPlayer1.mapLevel].transform.position = pos;
			}
		} else {
			if (csPlayer2.mapLevel < map.Length) {
				Vector3 pos = map_front[csPlayer2.mapLevel].transform.position;
				pos.z = 160;
				map_front[csPlayer2.mapLevel].transform.position = pos;
			}
		}
	}
	
	// 保存データロード
	private void loadData() {
		Debug.Log("load data");
		
		// This restores exactly the fields that saveData writes, then places both pieces on their
		// tiles at z = 180 and applies uniforms and faces.
		turn1p = common.turn1p;
		
		csPlayer1.pause = common.player1_pause;
		csPlayer2.pause = common.player2_pause;
		
		// The saved levels index map directly below, so they must lie between 0 and 34 for these
		// lookups.
		csPlayer1.mapLevel = common.player1_mapLevel;
		csPlayer2.mapLevel = common.player2_mapLevel;
		
		csPlayer1.setUniform(u1.type, u1.plane);
		csPlayer2.setUniform(u2.type, u2.plane);
		
		player1.SendMessage("setFace", u1.getTexture());
		player2.SendMessage("setFace", u2.getTexture());
		
		// setHierarchy, called later in every Start branch, then rescales and offsets these
		// positions.
		Vector3 pos = map[csPlayer1.mapLevel].transform.position;
		pos.z = 180;
		player1.transform.position = pos;
		
		Vector3 pos2 = map[csPlayer2.mapLevel].transform.position;
		pos2.z = 180;
		player2.transform.position = pos2;
		
		Debug.Log(csThumnail1 + "," + thumnail1);
		csThumnail1.setUniform(u1.type, u1.plane);
		csThumnail2.setUniform(u2.type, u2.plane);
		thumnail1.SendMessage("setFace", u1.getTexture());
		thumnail2.SendMessage("setFace", u2.getTexture());
	}
	
	// データ保存
	private void saveData() {
		Debug.Log(csPlayer1.mapLevel + " , " +  csPlayer2.mapLevel);
		
		// Only the turn, the pause flags and the levels are copied to common. counter, diceLength
		// and extraProcess are not carried across a scene load.
		common.turn1p = turn1p;
		
		common.player1_pause = csPlayer1.pause;
		common.player2_pause = csPlayer2.pause;
		
		common.player1_mapLevel = csPlayer1.mapLevel;
		common.player2_mapLevel = csPlayer2.mapLevel;
	}
	
	
	
	/// <summary>
	/// A pressed button shows frame 2.
	/// </summary>
	private void onMouseDown(CEvent e) {
        ((MovieClip)e.target).gotoAndStop (2);
    }
    
    /// <summary>
    /// This handler is bound to MOUSE_LEAVE in initBtn, so leaving the button returns it to frame
    /// 1.
    /// </summary>
    private void onMouseUP (CEvent e) {
        ((MovieClip)e.target).gotoAndStop (1);
    }
	
	private void initBtn(MovieClip btn) {
		// Child mouse events are turned off, so e.target in onMouseDown and onMouseUP is the
		// button clip itself.
		btn.mouseChildrenEnabled = false;
        btn.gotoAndStop (1);//ずれないために
        btn.addEventListener (MouseEvent.MOUSE_DOWN, onMouseDown);
        btn.addEventListener (MouseEvent.MOUSE_LEAVE, onMouseUP);
	}
	
	
	//
	// 更新系
	//
	void OnGUI()
	{	
		
		// The skin is set and a full-screen area is opened from the w and h read in Start; nothing
		// is drawn inside it.
		GUI.skin = gameUISkin;
		GUILayout.BeginArea (new Rect (0, 0, w, h));
		if (flagTimerFood) {
		}
        GUILayout.EndArea ();

	}
	
	void Update() {
		
		// Both challenge timers are polled once per frame while their flags are set.
		if (flagTimer) {
			updateTimer();
		}
		
		if (flagTimerFood) {
			updateTimerFood();
		}
		
		// The attention clip is stopped on its last frame so it stays visible instead of looping.
		if (mcAttention != null) {
			if (mcAttention.getCurrentFrame() >= mcAttention.getTotalFrames()){
				mcAttention.stop();
			}
		}
		
		// Spawning depends on the frame rate. At 60 fps, one target every 20 frames is three per
		// second.
		if (miniGameMode) {
			spawnTimer++;
			if (spawnTimer % 20 == 0) {
				addTarget();
			}
		}
	}
}
