/*
 * Builds the goal screen once, in Start. It zeroes both players' map levels in common, lets
 * winnerIs put one user in u1 and the other in u2 based on common.turn1p and play u1's goal sound,
 * then adds the Goal1 clip with its two navigation buttons to the overlay stage and randomizes the
 * confetti inside mc's background clip. Last, it dresses the player1 and player2 objects from u1
 * and u2. Only winnerIs sets u1 and u2, so every later step in Start needs it to run first.
 */
using UnityEngine;

public class ClearStage : MonoBehaviour {
	int w;
	int h;
	string text;
	/// <summary>
	/// Set only by winnerIs: u1 is user 1 when common.turn1p is true and user 2 otherwise, and u2
	/// is the other one. Start uses u1 for player1 and u2 for player2.
	/// </summary>
	user u1;
	user u2;
	bool win1p;
	
	/// <summary>
	/// Display root of the overlay camera. Start assigns it before addMcFront, which adds the goal
	/// clip to it.
	/// </summary>
	pumpkin.display.Stage stage;
	/// <summary>
	/// Front layer built from the Goal1 symbol of sugoroku.swf, and the parent in which both
	/// buttons are found by name.
	/// </summary>
	pumpkin.display.MovieClip mcGoal1;
	pumpkin.display.MovieClip mcGoal2;
	pumpkin.display.MovieClip mcPassportBtn;
	pumpkin.display.MovieClip mcTopBtn;
	/// <summary>
	/// Background clip taken from mc's MovieClipBehaviour. setKamihubuki finds every confetti piece
	/// inside it.
	/// </summary>
	pumpkin.display.MovieClip mcBg;

	/// <summary>
	/// Set in the inspector. Each player object needs a Player component for setUniform3 and
	/// receivers for the setFace and setDirection messages.
	/// </summary>
	public GameObject player1;
	public GameObject player2;
	/// <summary>
	/// Set in the inspector, and it must carry a MovieClipBehaviour, because addMcBack reads its
	/// movieClip.
	/// </summary>
	public GameObject mc;

	// Use this for initialization
	void Start () {
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		w=Screen.width;
		h=Screen.height;
		common.player1_mapLevel = 0;
		common.player2_mapLevel = 0;


		// Must come before the log on the next line and before the Player setup below, because
		// those read u1 and u2, which are null until this call.
		winnerIs(common.turn1p);
		Debug.Log (u1.username);

		addMcFront ();
		addMcBack ();

		//user3に
		player1.GetComponent<Player>().setUniform3(u1.type, u1.plane);
		player2.GetComponent<Player>().setUniform3(u2.type, u2.plane);
		// setFace gets the texture from each user's getTexture, so the face follows the same order
		// as the uniforms.
		player1.SendMessage ("setFace", u1.getTexture());
		player2.SendMessage ("setFace", u2.getTexture());
		player1.SendMessage ("setDirection", 2);
		player2.SendMessage ("setDirection", 2);
		
	}

	/// <summary>
	/// Creates the front clip, finds GoalPassportBtn and GoalReturnBtn by name, gives each a CLICK
	/// handler that changes scene, and passes each to initBtn for press visuals. It then adds the
	/// clip to stage and scales it with common.setScale.
	/// </summary>
	void addMcFront(){
		mcGoal1 = new pumpkin.display.MovieClip ("swf/sugoroku.swf:Goal1");
		
		//パスポートを見るボタン
		mcPassportBtn = (pumpkin.display.MovieClip)mcGoal1.getChildByName("GoalPassportBtn");
		mcPassportBtn.addEventListener (pumpkin.events.MouseEvent.CLICK , onClickPassportBtn);
		initBtn (mcPassportBtn);
		// initBtn has already moved the button to frame 1. stop keeps its timeline from playing on
		// from there.
		mcPassportBtn.stop ();
		//	top戻るボタン
		mcTopBtn = (pumpkin.display.MovieClip)mcGoal1.getChildByName("GoalReturnBtn");
		mcTopBtn.addEventListener (pumpkin.events.MouseEvent.CLICK , onClickTopBtn);
		initBtn (mcTopBtn);
		mcTopBtn.stop ();
		
		stage.addChild (mcGoal1);

		common.setScale (mcGoal1);
	}

	/// <summary>
	/// Only fetches the existing background clip, with no new clip, and then randomizes its
	/// confetti. mcBg has to be assigned before setKamihubuki reads it.
	/// </summary>
	void addMcBack(){
		MovieClipBehaviour mcbh1 = mc.GetComponent<MovieClipBehaviour> ();

		mcBg = mcbh1.movieClip;

		setKamihubuki ();
	}

	//--------------------基礎部分-----------------------

	void onClickPassportBtn(pumpkin.events.CEvent e){
		se.btnSound (this.gameObject);	
		Application.LoadLevel (common.SCENE_PASSPORT_SELECT );
	}
	/// <summary>
	/// Same pattern as the passport button, but loads the top scene.
	/// </summary>
	void onClickTopBtn(pumpkin.events.CEvent e){
		se.btnSound (this.gameObject);	
		Application.LoadLevel (common.SCENE_TOP);
	}
	/// <summary>
	/// Shared by both buttons. It acts on e.target, the button that raised the event, and moves it
	/// to frame 2 on press.
	/// </summary>
	void onMouseDown(pumpkin.events.CEvent e){
		((pumpkin.display.MovieClip)e.target).gotoAndStop (2);
	}
	/// <summary>
	/// Moves the target button back to frame 1. initBtn attaches this handler to MOUSE_LEAVE, so it
	/// runs when the pointer leaves the button.
	/// </summary>
	void onMouseUP(pumpkin.events.CEvent e){
		((pumpkin.display.MovieClip)e.target).gotoAndStop (1);
	}
	/// <summary>
	/// Gives a button two frames of feedback: MOUSE_DOWN shows frame 2 and MOUSE_LEAVE returns to
	/// frame 1. It starts the button on frame 1.
	/// </summary>
	void initBtn(pumpkin.display.MovieClip btn){
		btn.mouseChildrenEnabled = false;	//コレしてないと押してない時に		MOUESUPが発火する
		btn.gotoAndStop (1);
		btn.addEventListener (pumpkin.events.MouseEvent.MOUSE_DOWN, onMouseDown);
		btn.addEventListener (pumpkin.events.MouseEvent.MOUSE_LEAVE, onMouseUP);
		
	}

	/// <summary>
	/// For example, b = true gives u1 = user 1 and u2 = user 2, and b = false swaps them. The goal
	/// sound follows u1: a u1.type of 2 loads sound/goal2 from Resources. PlayOneShot needs an
	/// AudioSource on this object.
	/// </summary>
	void winnerIs(bool b){
		if (b) {
			u1 = user.getUser1 ();
			u2 = user.getUser2 ();
		} else {
			u1 = user.getUser2 ();
			u2 = user.getUser1 ();
		}

		Debug.Log(u1.type + "type");

		AudioClip clip=(AudioClip)Resources.Load("sound/goal" + u1.type);
		audio.PlayOneShot (clip);
	}
	void reset(){
		
	}

	//紙吹雪
	void setKamihubuki(){
		// Each piece is looked up in mcBg by its exact instance name.
		pumpkin.display.MovieClip gk1mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki1");
		pumpkin.display.MovieClip gk2mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki2");
		pumpkin.display.MovieClip gk3mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki3");
		pumpkin.display.MovieClip gk4mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki4");
		pumpkin.display.MovieClip gk5mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki5");
		pumpkin.display.MovieClip gk6mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki6");
		pumpkin.display.MovieClip gk7mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki7");
		pumpkin.display.MovieClip gk8mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki8");
		pumpkin.display.MovieClip gk9mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuk9");
		pumpkin.display.MovieClip gk10mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki10");
		pumpkin.display.MovieClip gk11mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki11");
		pumpkin.display.MovieClip gk12mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki12");
		pumpkin.display.MovieClip gk13mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki13");
		pumpkin.display.MovieClip gk14mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki14");
		pumpkin.display.MovieClip gk15mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki15");
		pumpkin.display.MovieClip gk16mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki16");
		pumpkin.display.MovieClip gk17mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki17");
		pumpkin.display.MovieClip gk18mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki18");
		pumpkin.display.MovieClip gk19mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki19");
		pumpkin.display.MovieClip gk20mc=(pumpkin.display.MovieClip)mcBg.getChildByName("GoalKamifubuki20");
		
		//タイムラインの初期位置をランダム化
		gk1mc.gotoAndPlay (Random.Range(1,100));
		gk2mc.gotoAndPlay (Random.Range(1,100));
		gk3mc.gotoAndPlay (Random.Range(1,100));
		gk4mc.gotoAndPlay (Random.Range(1,100));
		gk5mc.gotoAndPlay (Random.Range(1,100));
		gk6mc.gotoAndPlay (Random.Range(1,100));
		gk7mc.gotoAndPlay (Random.Range(1,100));
		gk8mc.gotoAndPlay (Random.Range(1,100));
		gk9mc.gotoAndPlay (Random.Range(1,100));
		gk10mc.gotoAndPlay (Random.Range(1,100));
		gk11mc.gotoAndPlay (Random.Range(1,100));
		gk12mc.gotoAndPlay (Random.Range(1,100));
		gk13mc.gotoAndPlay (Random.Range(1,100));
		gk14mc.gotoAndPlay (Random.Range(1,100));
		gk15mc.gotoAndPlay (Random.Range(1,100));
		gk16mc.gotoAndPlay (Random.Range(1,100));
		gk17mc.gotoAndPlay (Random.Range(1,100));
		gk18mc.gotoAndPlay (Random.Range(1,100));
		gk19mc.gotoAndPlay (Random.Range(1,100));
		gk20mc.gotoAndPlay (Random.Range(1,100));

		//GoalKamifubukAnim系のムービークリップ
		pumpkin.display.MovieClip gkanim1mc=(pumpkin.display.MovieClip)gk1mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim2mc=(pumpkin.display.MovieClip)gk2mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim3mc=(pumpkin.display.MovieClip)gk3mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim4mc=(pumpkin.display.MovieClip)gk4mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim5mc=(pumpkin.display.MovieClip)gk5mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim6mc=(pumpkin.display.MovieClip)gk6mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim7mc=(pumpkin.display.MovieClip)gk7mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim8mc=(pumpkin.display.MovieClip)gk8mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim9mc=(pumpkin.display.MovieClip)gk9mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim10mc=(pumpkin.display.MovieClip)gk10mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim11mc=(pumpkin.display.MovieClip)gk11mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim12mc=(pumpkin.display.MovieClip)gk12mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim13mc=(pumpkin.display.MovieClip)gk13mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim14mc=(pumpkin.display.MovieClip)gk14mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim15mc=(pumpkin.display.MovieClip)gk15mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim16mc=(pumpkin.display.MovieClip)gk16mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim17mc=(pumpkin.display.MovieClip)gk17mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim18mc=(pumpkin.display.MovieClip)gk18mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim19mc=(pumpkin.display.MovieClip)gk19mc.getChildByName("GoalKamifubukAnim");
		pumpkin.display.MovieClip gkanim20mc=(pumpkin.display.MovieClip)gk20mc.getChildByName("GoalKamifubukAnim");
		
		
		// Offsets the inner animation by a random frame from 1 to 19, on top of the outer offset.
		gkanim1mc.gotoAndPlay (Random.Range(1,20));
		gkanim2mc.gotoAndPlay (Random.Range(1,20));
		gkanim3mc.gotoAndPlay (Random.Range(1,20));
		gkanim4mc.gotoAndPlay (Random.Range(1,20));
		gkanim5mc.gotoAndPlay (Random.Range(1,20));
		gkanim6mc.gotoAndPlay (Random.Range(1,20));
		gkanim7mc.gotoAndPlay (Random.Range(1,20));
		gkanim8mc.gotoAndPlay (Random.Range(1,20));
		gkanim9mc.gotoAndPlay (Random.Range(1,20));
		gkanim10mc.gotoAndPlay (Random.Range(1,20));
		gkanim11mc.gotoAndPlay (Random.Range(1,20));
		gkanim12mc.gotoAndPlay (Random.Range(1,20));
		gkanim13mc.gotoAndPlay (Random.Range(1,20));
		gkanim14mc.gotoAndPlay (Random.Range(1,20));
		gkanim15mc.gotoAndPlay (Random.Range(1,20));
		gkanim16mc.gotoAndPlay (Random.Range(1,20));
		gkanim17mc.gotoAndPlay (Random.Range(1,20));
		gkanim18mc.gotoAndPlay (Random.Range(1,20));
		gkanim19mc.gotoAndPlay (Random.Range(1,20));
		gkanim20mc.gotoAndPlay (Random.Range(1,20));

		// The image clip sits one level deeper, inside each inner animation.
		pumpkin.display.MovieClip gkimagemc1=(pumpkin.display.MovieClip)gkanim1mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc2=(pumpkin.display.MovieClip)gkanim2mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc3=(pumpkin.display.MovieClip)gkanim3mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc4=(pumpkin.display.MovieClip)gkanim4mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc5=(pumpkin.display.MovieClip)gkanim5mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc6=(pumpkin.display.MovieClip)gkanim6mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc7=(pumpkin.display.MovieClip)gkanim7mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc8=(pumpkin.display.MovieClip)gkanim8mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc9=(pumpkin.display.MovieClip)gkanim9mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc10=(pumpkin.display.MovieClip)gkanim10mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc11=(pumpkin.display.MovieClip)gkanim11mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc12=(pumpkin.display.MovieClip)gkanim12mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc13=(pumpkin.display.MovieClip)gkanim13mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc14=(pumpkin.display.MovieClip)gkanim14mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc15=(pumpkin.display.MovieClip)gkanim15mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc16=(pumpkin.display.MovieClip)gkanim16mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc17=(pumpkin.display.MovieClip)gkanim17mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc18=(pumpkin.display.MovieClip)gkanim18mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc19=(pumpkin.display.MovieClip)gkanim19mc.getChildByName("GoalKamifubukiImage");
		pumpkin.display.MovieClip gkimagemc20=(pumpkin.display.MovieClip)gkanim20mc.getChildByName("GoalKamifubukiImage");
		
		
		// gotoAndStop holds a random image frame from 1 to 9, so a piece keeps the same picture
		// while its parent clips keep moving it.
		gkimagemc1.gotoAndStop (Random.Range(1,10));
		gkimagemc2.gotoAndStop (Random.Range(1,10));
		gkimagemc3.gotoAndStop (Random.Range(1,10));
		gkimagemc4.gotoAndStop (Random.Range(1,10));
		gkimagemc5.gotoAndStop (Random.Range(1,10));
		gkimagemc6.gotoAndStop (Random.Range(1,10));
		gkimagemc7.gotoAndStop (Random.Range(1,10));
		gkimagemc8.gotoAndStop (Random.Range(1,10));
		gkimagemc9.gotoAndStop (Random.Range(1,10));
		gkimagemc10.gotoAndStop (Random.Range(1,10));
		gkimagemc11.gotoAndStop (Random.Range(1,10));
		gkimagemc12.gotoAndStop (Random.Range(1,10));
		gkimagemc13.gotoAndStop (Random.Range(1,10));
		gkimagemc14.gotoAndStop (Random.Range(1,10));
		gkimagemc15.gotoAndStop (Random.Range(1,10));
		gkimagemc16.gotoAndStop (Random.Range(1,10));
		gkimagemc17.gotoAndStop (Random.Range(1,10));
		gkimagemc18.gotoAndStop (Random.Range(1,10));
		gkimagemc19.gotoAndStop (Random.Range(1,10));
		gkimagemc20.gotoAndStop (Random.Range(1,10));


	}

	void Update () {

	}
}
