/*
 * Camera behaviour for the board: it snaps to, tweens toward, or trails game objects, and Update
 * animates the orthographic zoom. setFar and follow set cameraZoom to 1, -1 or 0. Update then
 * changes Camera.main.orthographicSize by 0.5 each frame until it reaches a limit, and resets the
 * flag. cameraUpdate matches the callback that Player's tweens send to the Main Camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.net;
using pumpkin.events;

[ExecuteInEditMode]
public class gameScene : MonoBehaviour {
	private int w,h;
	private int playerID1,playerID2;
	private Stage stage;
	private bool turn1p=true;
	private GameController controller;
	private int cameraZoom;
	private string EASING;
	
	// Use this for initialization
	void Start () {
		//ゲームコントローラ
		controller=GameObject.Find("GameController").GetComponent<GameController>();
		
		//画面サイズ
		w= Screen.width;
		h= Screen.height;
		
		//環境を取得
		initUniSWF();
	}
	void loadData(){
	}
	
	void saveData(){
	}
	
	void initUniSWF(){
		stage=MovieClipOverlayCameraBehaviour.instance.stage;
	}
	
	void cameraHeight(){
	}
	
	/// <summary>
	/// Jumps straight to the object at the close zoom of 2, keeping the camera at z -10, and
	/// cancels any zoom in progress.
	/// </summary>
	void follow(GameObject g){
		cameraZoom=0;
		Vector3 pos=g.transform.position;
		pos.z=-10;
		gameObject.transform.position=pos;
		Camera.main.orthographicSize=2f;
	}
	void setFar(GameObject g){
		Vector3 pos=g.transform.position;
		// An object tagged GameController pans the camera to the origin and zooms out; any other
		// object pans to it and zooms in.
		if(g.tag!="GameController"){
			cameraZoom=-1;
			pos=g.transform.position;
			EASING="easeOutQuad";
		}else{
			cameraZoom=1;
			pos.x=0;
			pos.y=0;
			EASING="easeInQuad";
		}
		float time=1.3313609f;
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", pos.x,
			"y", pos.y,
			"time", time,
			"easeType", EASING
		));
	}
	
	void moveBack(GameObject target){
		Vector3 pos=gameObject.transform.position;
		pos.x=target.transform.position.x;
		pos.y=target.transform.position.y;
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", pos.x,
			"y", pos.y,
			"time", 1.5f,
			"easeType", "linear"
		));
	}
	
	//マスの中心に寄るのを抑制する味見
	void cameraUpdate(GameObject g){
		// Keeps the camera at z -10 and half a unit below the piece while it moves.
		Vector3 pos=g.transform.position;
		pos.z=-10;
		pos.y-=0.5f;
		
		gameObject.transform.position=pos;
	}
	
	IEnumerator Delay(float time) {
        yield return new WaitForSeconds(time);

		if(turn1p){
			Debug.Log("1p start");
		}else{
			Debug.Log("2p start");
		}
    }
	void Update () {
	 	// Zooming out from 2 reaches 20 after 36 frames. Zooming in subtracts while the size is at
	 	// least 2, so from 20 it stops at 1.5.
	 	if(cameraZoom==1){
			if(Camera.main.orthographicSize<20){
				Camera.main.orthographicSize+=0.5f;
			}else{
				cameraZoom=0;
			}
		}else if(cameraZoom==-1){
			if(Camera.main.orthographicSize>=2){
				Camera.main.orthographicSize-=0.5f;
			}else{
				cameraZoom=0;
			}
		}
	}
}
