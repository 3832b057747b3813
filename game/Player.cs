/*
 * Controls one player's piece on the board. setUniform, or setUniform3, must run first, because it
 * looks up the Cap, Face and Plane children that setFace and setDirection use. A move starts with
 * stepWithOriginalPath. It resets the step counter, and moveTo then tweens to one waypoint at a
 * time, calling itself again through iTween's oncomplete. Every tween reports to the Main Camera's
 * cameraUpdate so the view follows the piece. After the last waypoint, GameController receives
 * changeTurn or komaEventStart, depending on extraProcess.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Player : MonoBehaviour {
	
	///ステップストラクチャ
	public struct TargetObject
	{
		public int no;
		public GameObject g;
	}
	///各プレイヤーの位置
	public float posX, posY;
	public int mapLevel;
	public int counter;
	public int diceLength;
	private GameObject gameController;
	private GameObject mainCamera;
	private GameObject cap, face, plane;
	private int stepCnt;
	public bool extraProcess=false;
	public bool pause=false;
	private int dirState = -1;	//0方向転換不要		1右向き		２左向き
	private bool changeFlag = false;
	
	public GameObject goal;
	

	// Use this for initialization
	void Start () {
		//初手がコマイベントの時に使う
		gameController=GameObject.Find("GameController");
		mainCamera=GameObject.Find("Main Camera");
	}
	
	void loadData(){
	}
	void saveData(){
	}
	
	public void setUniform(int type,int planeNo){
		
		cap=transform.Find("Cap").gameObject;
		face=transform.Find("Face").gameObject;
		plane=transform.Find("Plane").gameObject;
		
		MovieClipBehaviour mcb=cap.GetComponent<MovieClipBehaviour>();
		// Type 1 uses frame planeNo and any other type uses planeNo+3; for example, planeNo 2 with
		// type 2 shows frame 5.
		mcb.movieClip.gotoAndStop(planeNo+(type==1?0:3));

		MovieClipBehaviour mcb2=plane.GetComponent<MovieClipBehaviour>();
		mcb2.movieClip.gotoAndStop(planeNo);
		
		// Squares below 9 or from 27 upward face right (0); squares 9–26 face left (1).
		if(mapLevel<9||27<=mapLevel){
			setDirection(0);
		}else{
			setDirection(1);
		}
		
	}
	
	
	public void setUniform3(int type,int planeNo){
		
		cap=transform.Find("Cap").gameObject;
		face=transform.Find("Face").gameObject;
		plane=transform.Find("Plane").gameObject;
		
		MovieClipBehaviour mcb=cap.GetComponent<MovieClipBehaviour>();
		mcb.movieClip.gotoAndStop(planeNo+(type==1?0:3));

		MovieClipBehaviour mcb2=plane.GetComponent<MovieClipBehaviour>();
		mcb2.movieClip.gotoAndStop(planeNo);
		
	}
	
	void setFace(Texture tex){
		face.renderer.material.mainTexture=tex;
	}
	
	/// <summary>
	/// Tweens only x and y toward the target over 1.5 seconds, so z stays where it was.
	/// </summary>
	void backTo(GameObject target){
		Vector3 pos=gameObject.transform.position;
		pos.x=target.transform.position.x;
		pos.y=target.transform.position.y;
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", pos.x,
			"y", pos.y,
			"time", 1.5f,
			"easeType", "linear",
			"onupdate", "cameraUpdate",
			"onupdatetarget", mainCamera,
			"onupdateparams", gameObject
		));
		
	}
	
	void moveTo(Vector3[] paths){
		//3要素の座標の配列に沿って移動する
		
		int currentPos = mapLevel - paths.Length + stepCnt + 1;	//このステップの移動完了状態のマップ番号
		if( currentPos < 9 || 27 <= currentPos ){
			setDirection( 0 );	//右向き
		}else{
			setDirection( 1 );	//左向き
		}
			
		// The move sound plays only on calls with stepCnt from 1 to paths.Length-1. Above square
		// 32, it is skipped when the piece already sits exactly on the goal's x and y.
		if ( 0 < stepCnt && stepCnt < paths.Length && currentPos <= mapLevel) {
			if( currentPos <= 32 ){
				se.moveSound(gameController);	//ゴールマス以外は効果音を出す
			}else{
				if( ( gameObject.transform.position.x == goal.transform.position.x )&&( gameObject.transform.position.y == goal.transform.position.y) ){
					//ゴールにいる場合は音が鳴らない
				}else{
					se.moveSound(gameController);	//ゴール質は一応音を出す
				}
			}
		}
		Debug.Log(currentPos+","+mapLevel+","+stepCnt+","+paths.Length+"DEBUG");
		// stepCnt is incremented after the tween is scheduled, so when oncomplete calls moveTo
		// again with the same paths, the next waypoint is used.
		if(stepCnt<paths.Length){
			
			iTween.MoveTo(gameObject,iTween.Hash(
				"x",paths[stepCnt].x,
				"y",paths[stepCnt].y,
				"time",0.6f,
				"delay",0f,
				"easeType", "easeInOutSine",
				"onupdate","cameraUpdate",
				"onupdatetarget",mainCamera,
				"onupdateparams",gameObject,
				"oncomplete", "moveTo",
				"oncompletetarget", gameObject,
				"oncompleteparams", paths
			));
			
			stepCnt++;
		}else if(extraProcess){
			Debug.Log(mapLevel+"mapLevel");
			Debug.Log("ChangeTurn"+gameObject);
			gameController.SendMessage("changeTurn");
		}else{
			gameController.SendMessage("komaEventStart");
		}
		
		
	}
	
	/// <summary>
	/// Follows the named iTweenPath "backToStart" for 10 seconds, then calls changeTurn directly on
	/// the controller without going through the komaEventStart branch.
	/// </summary>
	void backToStart(){
		//スタート地点に戻る
		//方向転換不要
		
		iTween.MoveTo(gameObject,iTween.Hash(
			"path",iTweenPath.GetPath("backToStart"),
			"time",10f,
			"delay",0f,
			"easeType", "easeInOutSine",
			"onupdate","cameraUpdate",
			"onupdatetarget",mainCamera,
			"onupdateparams",gameObject,
			"oncomplete", "changeTurn",
			"oncompletetarget", gameController
		));
		
		
	}
	
	/// <summary>
	/// The reset is needed because moveTo indexes paths by stepCnt; a count left over from an
	/// earlier move would skip waypoints or end the move at once.
	/// </summary>
	void stepWithOriginalPath(Vector3[] paths){
		//3要素の座標の配列に沿って移動する
		stepCnt=0;
		moveTo(paths);
	}
	
	/// <summary>
	/// changeFlag becomes true only when n differs from the previous direction. n is 0 or 1: the
	/// body turns 180*n degrees, the face 90 more, and the cap is placed 0.655 units beside the
	/// face and 0.9 above it, on the side that matches the direction.
	/// </summary>
	public void setDirection( int n ){
		if( dirState == n ){
			changeFlag = false;
		}else{
			dirState = n;
			changeFlag = true;
		}
		Debug.Log( dirState + "@@" + changeFlag );
		gameObject.transform.rotation=Quaternion.Euler(0f,180*n,0f);
		face.transform.rotation=Quaternion.Euler( 0f,180*n+90,0f);
		cap.transform.rotation=Quaternion.Euler(0f,0f,0f);
		
		Vector3 pPos=plane.transform.localPosition;		//飛行機
		Vector3 cPos;																	//帽子
		if(n==1){
			pPos.z=-1.5969f;
			cPos=face.transform.localPosition;				
			cPos.x+=0.655f;
			cPos.y+=0.9f;
			cap.transform.localPosition=cPos;
		}else{
			pPos.z=4.5f;
			cPos=face.transform.localPosition;
			cPos.x-=0.655f;
			cPos.y+=0.9f;
			cap.transform.localPosition=cPos;
		}
		plane.transform.localPosition=pPos;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
