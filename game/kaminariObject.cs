using UnityEngine;

public class kaminariObject : MonoBehaviour {
	//movieclip behaviourのコンポーネント
	private MovieClipBehaviour mcb;
	
	//タイトル画像ムービークリップ
	private pumpkin.display.MovieClip mc;
	
	//文字ムービークリップ
	private pumpkin.display.MovieClip tx;
	

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Children are looked up on each call, so this works before Start has run.
	/// </summary>
	void setFrame(int frame){
		mcb=gameObject.GetComponent<MovieClipBehaviour>();
		mc=(pumpkin.display.MovieClip)mcb.movieClip.getChildByName("ImageMc");
		// Expects a child ImageMc holding textMc; a missing child throws here.
		tx=(pumpkin.display.MovieClip)mc.getChildByName("textMc");
		tx.gotoAndStop(frame);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
