using UnityEngine;

/// <summary>
/// Shows one random frame of the child clip "mc" when the balloon appears.
/// </summary>
public class DiceBalloon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		MovieClipBehaviour mcbh=this.gameObject.GetComponent<MovieClipBehaviour>();
		pumpkin.display.MovieClip mcDiceSet=(pumpkin.display.MovieClip)mcbh.movieClip.getChildByName("mc");
		int totalframe= mcDiceSet.totalFrames;
		// totalFrames+1 because the upper bound is exclusive: with 6 frames, the result is 1 to 6.
		int randomframe= Random.Range (1,totalframe+1);
		
		
		mcDiceSet.gotoAndStop (randomframe);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
