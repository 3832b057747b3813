/*
 * Resets the shared game state and starts a coroutine that loads the game scene after three
 * seconds; Update also loads that scene once the info movie clip, if one is set, reaches its last
 * frame.
 */
using UnityEngine;
using System.Collections;

public class GameStart : MonoBehaviour {
	
	//プラグインストージ
	private pumpkin.display.Stage stage;
	
	//インフォメーションムービークリップ
	private pumpkin.display.MovieClip mcInfo;
	

	// Use this for initialization
	void Start () {
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		StartCoroutine("gotoGameScene");
	}
		 
	IEnumerator gotoGameScene() {
		common.reset();
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel(common.SCENE_GAME);
	}
	
	// Update is called once per frame
	void Update () {
		if(mcInfo!=null && mcInfo.getCurrentFrame()>=mcInfo.getTotalFrames()){
			mcInfo.stop();
			Application.LoadLevel(common.SCENE_GAME);
		}
	}
}
