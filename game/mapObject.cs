using UnityEngine;

public class mapObject : MonoBehaviour {
	//movieclip behaviourのコンポーネント
	private MovieClipBehaviour mcb;
	
	//タイトル画像ムービークリップ
	private pumpkin.display.MovieClip mc;
	

	// Use this for initialization
	void Start () {
		mcb=gameObject.GetComponent<MovieClipBehaviour>();
		mc=(pumpkin.display.MovieClip)mcb.movieClip.getChildByName("mc");
		
	}
	
	void setFrame(int frame){
		
		// The outer clip starts at a random frame from 1 to 9, as Random.Range excludes the upper
		// int bound.
		mcb.movieClip.gotoAndPlay(Random.Range(1,10));
		// Relies on Start having cached mc, so this must not run before Start.
		mc.gotoAndStop(frame);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
