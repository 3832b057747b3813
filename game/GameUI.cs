/*
 * Drives the game screen's name labels and background. Start finds the two TextMesh name fields
 * under GameUI and caches the background's movie clip, then shifts the background vertically by
 * the ratio of screen height to common.defH. setName writes the same text into both fields, and
 * setTurn makes exactly one of them visible.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
	private TextMesh tm;
	private TextMesh tm2;
	private pumpkin.display.Stage stage;
	private GameObject nameField, nameField2;
	private int w;
	private int h;
	
	public GameObject bg;
	public GameObject thumnail;
	public GameObject planeObg;
	private MovieClipBehaviour mcb;
	
	// Use this for initialization
	void Start () {
		w = Screen.width;
		h = Screen.height;
		
		//下の名前
		nameField = GameObject.Find ("GameUI/NameField");
		nameField2 = GameObject.Find ("GameUI/NameField2");
		Debug.Log (nameField + "hhhhh" + nameField2);
		tm = (TextMesh)nameField.GetComponent (typeof(TextMesh));
		tm2 = (TextMesh)nameField2.GetComponent (typeof(TextMesh));
		
		//背景
		mcb = bg.GetComponent<MovieClipBehaviour> ();
		
		//表示座標の補正
		float screenHeight = Screen.height;
		float stageHeight = common.defH;
		// If the screen is twice common.defH tall, hosei is 2 and the background moves down 0.2
		// units; at half height, hosei is 0.5 and it moves up 0.05; at an exact match it stays
		// put.
		float hosei = screenHeight / stageHeight;
	
		Vector3 pos = bg.transform.position;
		
		if (hosei > 1.0f) {
			pos.y -= hosei * 0.1f;
		} else if (hosei < 1.0f) {
			pos.y += hosei * 0.1f;
		} else {
			//何もしない
		}
		bg.transform.position = pos;
	}
	
	void setFace () {
	
		if (common.turn1p) {
		} else {
		}
	}
	void onDownMapBtn (pumpkin.events.CEvent e) {
	
	}
	void onClickMapBtn (pumpkin.events.CEvent e) {
	}
	
	/// <summary>
	/// Both labels always hold the same name, so setTurn only has to choose which one is shown.
	/// </summary>
	void setName (string _name) {
		tm.text = _name;
		tm2.text = _name;
		Debug.Log ("???????(" + mcb.movieClip.x + "," + mcb.movieClip.y + "," + mcb.movieClip.width + "," + mcb.movieClip.height + ")");
	}
	/// <summary>
	/// true shows nameField and hides nameField2; false does the reverse.
	/// </summary>
	void setTurn (bool b) {
		if (b) {
			//1pだったら１、それ以外だったら
			nameField.active = true;
			nameField2.active = false;
		} else {
			nameField.active = false;
			nameField2.active = true;
		
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
