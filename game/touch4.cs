/*
 * Sends a plane along one of six prebuilt iTween paths chosen by the rolled number, then returns
 * to the game scene. An upward touch drag pulls the plane forward, and on release move starts two
 * tweens: the plane on Path plus the number and the camera on CamPath plus the number. Their
 * callbacks pitch the plane along its travel, spawn balloons, and keep the camera aimed and
 * rolled. When the plane's tween completes, showResult shows the number and plays a sound; 60
 * frames later Update loads the game scene.
 */
using UnityEngine;

public class touch4 : MonoBehaviour {

	float sc;
	public GameObject obj;
	public GameObject plane1;
	public GameObject plane2;
	public GameObject plane3;
	public Camera cam;
	public GameObject goal;

	public GameObject objPt;
	ParticleEmitter em;

	public GameObject result;

	public GameObject balloonPrefab;

	Vector3 touchStartPos;
	float tz;
	float zz;
	float vz;

	float yLineA;
	float yLineB;

	float maxVz = 1.0f;
	float easeVz = 30.0f;
	Vector3 endPos;

	float camRotZ;

	Vector3 camStartPos;

	int balloonCount;
	GameObject[] balloonList = new GameObject[100];

	int addBalloonC;

	void Start () {
		sc = common.displayScale;

		startPos = obj.transform.position;
		camStartPos = cam.transform.position;

		em = objPt.GetComponent<ParticleEmitter>();
		em.emit = false;

		reset();
	}
	
	bool resultShow = true;

	Vector3 startPos;
	bool fly;

	int num;
	int planeNo = 1;

	/// <summary>
	/// Counts frames while the result is shown; the comparison is with exactly 60, so the scene
	/// load fires once.
	/// </summary>
	int backCount;

	/// <summary>
	/// The plane's position at the previous tween update, used for the pitch slope.
	/// </summary>
	Vector3 lastPos;

	void Update () {

		bool mouseDown = false;
		//タッチ        		
        if (Input.touchCount > 0 ) {
			mouseDown = true;					
			Touch touch = Input.GetTouch( 0 );
			if (touch.position.x > 100) {
				if (touch.phase == TouchPhase.Began) {
					// Touches are ignored while flying; returning here also skips the result
					// countdown for that frame.
					if (fly) return;
					touchStartPos = touch.position;						
					tz = startPos.z;	
					zz = startPos.z;
				} else if (touch.phase == TouchPhase.Moved) {
					if (fly) return;
					vz = (touch.position.y-touchStartPos.y)/140.0f;
					tz = (touch.position.y-touchStartPos.y)/140.0f+startPos.z;
					zz += (tz-zz)/2;
					// Drags local z: 140 pixels of upward drag is one unit.
					obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,zz);
				} else if (touch.phase == TouchPhase.Ended) {
					if (fly) return;
					if (touch.position.y > touchStartPos.y) {
						move();
					}
				}
			}
        }

		// resultShow becomes true only in showResult, since the reset in Start cleared it.
		if (resultShow) {
			backCount ++;
			if (backCount == 60) {
				common.scene_from = common.SCENE_TOUCH;
				Application.LoadLevel(common.SCENE_GAME);
			}
		}

	}

	void addBalloon () {

		if (balloonCount == balloonList.Length) return;

		addBalloonC ++;
		if (addBalloonC > 3) {
			addBalloonC = 0;
			Vector3 cPos = obj.transform.position;
			float r = Random.Range(5.0f,30.0f);
			// Offsets fall on a ring of radius 5 to 30 centred 30 below the plane, and 30 to 100
			// ahead.
			float a = Random.Range(0.0f,360.0f);
			float x = Mathf.Cos(a)*r;
			float y = Mathf.Sin(a)*r-30;
			cPos += new Vector3(x,y,Random.Range(30.0f,100.0f));
			GameObject balloon = Instantiate(balloonPrefab,cPos,Quaternion.identity) as GameObject;
			float s = Random.Range(3.0f,8.0f);
			balloon.transform.localScale = Vector3.one * s;
			balloonList[balloonCount] = balloon;
			balloonCount ++;
		}
	}

	void showResult ( ) {
		if (resultShow) return;

		Vector3 pos = obj.transform.position;
		pos += new Vector3(0,3.5f,-3.5f);
		result.transform.position = pos;
		result.transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x,result.transform.localEulerAngles.y,result.transform.localEulerAngles.z);
		resultShow = true;
		
		result.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
		((pumpkin.display.MovieClip)result.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("mcNum")).gotoAndStop(num);
		
		int r;
		// Numbers 1, 3, 5 and 6 have three sound variants and 2 and 4 have two; for example, a 3
		// loads one of sound/dice3_1 to dice3_3.
		if (num == 1 || num == 3 || num == 5 || num == 6) {
			r = 3;
		} else {
			r = 2;
		}
		int r2 = Random.Range(1,r+1);

		AudioClip clip = Resources.Load("sound/dice"+num+"_"+r2) as AudioClip;
		audio.PlayOneShot(clip);

	}

	void hideResult () {
		if (resultShow) {
			result.transform.position = new Vector3(0,0,-500);
			result.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
			resultShow = false;
		}
	}

	void reset () {
		fly = false;
		em.emit = false;
		num = Random.Range(1,7);
		// Stops the running tweens before positions are restored, so that no tween keeps moving
		// the objects.
		iTween.Stop(obj);
		iTween.Stop(cam.gameObject);
		obj.transform.position = startPos;
		cam.transform.position = camStartPos;
		cam.transform.localEulerAngles = new Vector3(0,0,0);
		cam.transform.LookAt(obj.transform);
		hideResult();

		for (int i = 0; i < balloonList.Length; i ++) {
			Destroy(balloonList[i]);
		}

		balloonCount = 0;

		// The model follows the plane value of whichever user has the turn; any value other than 1
		// or 2 shows plane3.
		if (common.turn1p) {
			planeNo = user.getUser1().plane;			
		} else {			
			planeNo = user.getUser2().plane;
		}

		if (planeNo == 1) {
			plane1.SetActiveRecursively(true);
			plane2.SetActiveRecursively(false);
			plane3.SetActiveRecursively(false);
		} else if (planeNo == 2) {
			plane1.SetActiveRecursively(false);
			plane2.SetActiveRecursively(true);
			plane3.SetActiveRecursively(false);
		} else {
			plane1.SetActiveRecursively(false);
			plane2.SetActiveRecursively(false);
			plane3.SetActiveRecursively(true);
		}
	}

	void move () {
		obj.transform.position = startPos;
		cam.transform.position = camStartPos;

		common.dice_no = num;

		lastPos = obj.transform.position;

		// The plane takes 5 seconds and the camera 5.2, both easing out. The plane's tween drives
		// onUpdatePlane and then onCompletePlane; the camera's tween drives onUpdateCam.
		iTween.MoveTo(obj,iTween.Hash("path",iTweenPath.GetPath("Path"+num),"time",5,"easetype",iTween.EaseType.easeOutSine,"onupdate","onUpdatePlane","onupdatetarget",gameObject,"oncomplete","onCompletePlane","oncompletetarget",gameObject));
		iTween.MoveTo(cam.gameObject,iTween.Hash("path",iTweenPath.GetPath("CamPath"+num),"time",5.2f,"easetype",iTween.EaseType.easeOutSine,"onupdate","onUpdateCam","onupdatetarget",gameObject));

		em.emit = true;
		fly = true;		
		// Picks one of sound/flight1 to flight3.
		int r2 = Random.Range(1,4);
		AudioClip clip = Resources.Load("sound/flight"+r2) as AudioClip;
		audio.PlayOneShot(clip);

		se.flightSound(gameObject);
	}
	void onUpdatePlane () {
		Vector3 pos = obj.transform.position; 
		float dx = pos.z-lastPos.z;
		float dy = pos.y-lastPos.y;
		// Pitch comes from the slope in the z-y plane since the last update.
		float ra = Mathf.Atan2(dy,dx);
		// Negated because a positive x angle tips the nose down; a step 2 forward and 2 up gives
		// -45, nose up.
		obj.transform.localEulerAngles = new Vector3(-ra/Mathf.PI*180,0,0);
		lastPos = pos;
		
		if (obj.transform.position.z > 380) {
			addBalloon();
		}
	}
	void onCompletePlane () {
		em.emit = false;
		showResult();
	}
	void onUpdateCam () {
		// LookAt rebuilds the whole rotation, so the roll added below is the camera's only roll.
		cam.transform.LookAt(obj.transform);
		
		Vector3 pos = new Vector3(0,0,0);
		// Only acceleration.y feeds the target roll, 3000 times deltaTime times that value;
		// camRotZ closes a thirtieth of the gap per update.
		pos.x = -Input.acceleration.z;
		pos.z = Input.acceleration.y;
		if (pos.sqrMagnitude > 1f) {
			pos.Normalize();
		}
		pos *= Time.deltaTime;
		pos *= 3000f;
		pos = new Vector3(0,0,pos.z);
		camRotZ += (pos.z-camRotZ)/30;
		cam.transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x,cam.transform.localEulerAngles.y,cam.transform.localEulerAngles.z+camRotZ);
	}

	void OnGUI () {
	}

	void OnDestroy () {
        // Releases assets no longer referenced, such as the clips loaded through Resources for
        // this scene.
        Resources.UnloadUnusedAssets();
    }
}
