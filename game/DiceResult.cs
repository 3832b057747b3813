/*
 * startSound stores a dice number and arms a counter. On the twelfth Update after that, se plays
 * one randomly picked clip for that number and the counter is disarmed.
 */
using UnityEngine;

public class DiceResult : MonoBehaviour {
	public DiceResult m;
	bool useSound;
	int count;
	int resultNo;

	public void startSound(int no){
		count = 0;
		useSound = true;
		resultNo = no;
	}

	void se(){
		print ("KPPLPLPLPL"+resultNo);
		int no = resultNo;

		int len = 3;
		// Numbers 1, 3, 5 and 6 have three clips, and any other number has two. For example, no 4
		// loads sound/dice4_1 or sound/dice4_2.
		if (no == 1 || no == 3 || no == 5 || no == 6) len = 3;else len = 2;

		int ran = Random.Range (1,len+1);
		AudioClip clip=(AudioClip)Resources.Load("sound/dice"+no+"_"+ran);
		audio.PlayOneShot (clip);

	}

	// Use this for initialization
	void Start () {
		m = this;
		MovieClipBehaviour mcbh=this.gameObject.GetComponent<MovieClipBehaviour>();
		pumpkin.display.MovieClip diceResult=(pumpkin.display.MovieClip)mcbh.movieClip.getChildByName("mcNum");
		diceResult.gotoAndStop (1);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (useSound) {
			count++;
			if (count >= 12){
				useSound = false;
				se();
			}						
		}
	}
}
