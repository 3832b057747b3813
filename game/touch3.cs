/*
 * Flies a plane toward one of six goal depths, with a ground run before takeoff. After move,
 * Update advances the plane at height 0 while the camera keeps its start pose. Past z 80, it swaps
 * the start model's renderer for the flying one and snaps the camera 10 behind the plane. From
 * then on the camera trails the plane and the plane descends linearly to the goal. Balloons appear
 * past z 380, and the result clip shows when the plane stops. reset restores the models, poses and
 * flags.
 */
using UnityEngine;

public class touch3 : MonoBehaviour {

	float sc;
	public GameObject obj;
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

	/// <summary>
	/// True during the ground run; reset sets it and Update clears it on the first frame past z 80.
	/// </summary>
	bool isStartMode = true;
	float maxVz = 1.0f;
	float easeVz = 30.0f;
	Vector3 endPos;

	float camZ;
	float camRotZ;

	Vector3 camStartPos;
	/// <summary>
	/// Only its y is used, as the base camera height after takeoff.
	/// </summary>
	Vector3 camEndPos;
	/// <summary>
	/// Saved so that reset can restore the camera's starting rotation.
	/// </summary>
	Vector3 camStartRot;

	int balloonCount;
	GameObject[] balloonList = new GameObject[100];

	int addBalloonC;

	void Start () {
		sc = common.displayScale;

		startPos = obj.transform.position;
		camStartPos = cam.transform.position;
		camStartRot = cam.transform.localEulerAngles;

		em = objPt.GetComponent<ParticleEmitter>();
		em.emit = false;

		camEndPos = new Vector3(0,2.0f,-5.0f);

		reset();
	}
	
	bool resultShow = true;

	Vector3 startPos;
	bool fly;

	int num;

	void Update () {

		if (fly) {

			// Speed is a thirtieth of the remaining distance, capped at maxVz; the flight ends
			// once a step is 0.01 or less.
			vz = (endPos.z-obj.transform.position.z)/easeVz;
			if (vz > maxVz) vz = maxVz;
			float z = obj.transform.position.z+vz;
			float y = yLineA*z*z+yLineB*z;
			// A one-time switch to the airborne view: camera 10 behind the plane at height 0,
			// rotation zeroed, flying model shown.
			if (isStartMode && z > 80) {
				isStartMode = false;
				float z2 = obj.transform.position.z-10;
				cam.transform.position = new Vector3(cam.transform.position.x,0,z2);
				cam.transform.localEulerAngles = new Vector3(0,0,0);
				obj.transform.Find("PlaneObj").gameObject.renderer.enabled = true;
				obj.transform.Find("PlaneObjStart").gameObject.renderer.enabled = false;
			}
			if (vz > 0.01f) {
				if (isStartMode) {
					obj.transform.position = new Vector3(obj.transform.position.x,0,z);
				} else {
					// Height falls linearly to zero at the goal; with the goal at z 500, the plane
					// is at (500-100)*0.03 = 12 when it passes z 100.
					obj.transform.position = new Vector3(obj.transform.position.x,(endPos.z-z)*0.030f,z);
				}
				// Computed during the ground run too, but the camera only moves after takeoff.
				camZ = obj.transform.position.z-15.0f;
				if (z > 380) {
					addBalloon();
				}
			} else {
				em.emit = false;
				vz = 0;
				showResult();
			}

			if (!isStartMode) {

				float cz = cam.transform.position.z;
				cz += (camZ-cz)/5;

				float cy = cam.transform.position.y;
				cy += (camEndPos.y-cy)/50;
				// Camera height is the base plus the parabola, which peaks at half of y1; for a
				// goal at z 500 that is 2 + 5.01 at z 250.
				cy = camEndPos.y + y;
				cam.transform.position = new Vector3(cam.transform.position.x,cy,cz);
			
				Vector3 pos = new Vector3(0,0,0);
				// Only acceleration.y feeds the roll target: 3000 times deltaTime times that
				// value, approached by a thirtieth of the gap per frame.
				pos.x = -Input.acceleration.z;
				pos.z = Input.acceleration.y;
				if (pos.sqrMagnitude > 1f) {
					pos.Normalize();
				}
				pos *= Time.deltaTime;							
				pos *= 3000f;
				pos = new Vector3(0,0,pos.z);
				camRotZ += (pos.z-camRotZ)/30;
				cam.transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x,cam.transform.localEulerAngles.y,camRotZ);

			}				

		}
	
		//########
		//タッチ入力反応部
		//########			
		bool mouseDown = false;
		//タッチ        		
        if (Input.touchCount > 0 ) {
			mouseDown = true;					
			Touch touch = Input.GetTouch( 0 );
			if (touch.position.x > 100) {
				fly = false;
				if (touch.phase == TouchPhase.Began) {
					touchStartPos = touch.position;						
					tz = startPos.z;	
					zz = startPos.z;
					reset();
					camZ = cam.transform.position.z;
					camRotZ = 0;
				} else if (touch.phase == TouchPhase.Moved) {
					// Each 140 pixels of drag pulls the plane one unit forward; zz halves its gap
					// to that target on each Moved event.
					vz = (touch.position.y-touchStartPos.y)/140.0f;
					tz = (touch.position.y-touchStartPos.y)/140.0f+startPos.z;
					zz += (tz-zz)/2;
					obj.transform.position = new Vector3(obj.transform.position.x,obj.transform.position.y,zz);
				} else if (touch.phase == TouchPhase.Ended) {
					// Only a release above the touch's starting point launches.
					if (touch.position.y > touchStartPos.y) {
						if (vz > 3.0f) vz = 3.0f;
						move();
						print("vz:"+vz);
					}
				}
			}
        }
        // A click counts only when there is no touch: it resets during a flight and launches
        // otherwise.
        if (!mouseDown && Input.GetMouseButtonDown(0)) {
			if (fly) {
				reset();
			} else {	
				move();
			}
		}

	}

	void addBalloon () {

		if (balloonCount == balloonList.Length) return;

		addBalloonC ++;
		// Every fourth call spawns a balloon on a ring of radius 5 to 40 at -30 to 210 degrees,
		// leaving the sector below empty, and 0 to 100 ahead.
		if (addBalloonC > 3) {
			addBalloonC = 0;
			Vector3 cPos = obj.transform.position;
			float r = Random.Range(5.0f,40.0f);
			float a = Random.Range(Mathf.PI*7.0f/6.0f,-Mathf.PI/6.0f);
			float x = Mathf.Cos(a)*r;
			float y = Mathf.Sin(a)*r;
			cPos += new Vector3(x,y,Random.Range(0.0f,100.0f));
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
		// Puts the clip 2 above and 2 behind the plane, pitched like the camera, and sets mcNum to
		// the rolled number's frame.
		pos += new Vector3(0,2.0f,-2.0f);
		result.transform.position = pos;
		result.transform.localEulerAngles = new Vector3(cam.transform.localEulerAngles.x,result.transform.localEulerAngles.y,result.transform.localEulerAngles.z);
		resultShow = true;

		result.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
		((pumpkin.display.MovieClip)result.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("mcNum")).gotoAndStop(num);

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
		isStartMode = true;
		em.emit = false;
		// Yields 1 to 6 because the int maximum is exclusive.
		num = Random.Range(1,7);
		// Shows the start model again so that every flight begins with the ground look.
		obj.transform.Find("PlaneObj").gameObject.renderer.enabled = false;
		obj.transform.Find("PlaneObjStart").gameObject.renderer.enabled = true;
		obj.transform.position = startPos;
		cam.transform.position = camStartPos;
		camZ = cam.transform.position.z;
		cam.transform.localEulerAngles = camStartRot;
		hideResult();

		for (int i = 0; i < balloonList.Length; i ++) {
			Destroy(balloonList[i]);
		}

		balloonCount = 0;
	}

	void move () {
		common.dice_no = num;
		endPos = obj.transform.position;
		endPos.z = goal.transform.Find("Goal"+num).position.z;
		maxVz = endPos.z*0.001f+2.8f;

		float x1 = endPos.z;
		float y1 = 0.02f*endPos.z+0.02f;
		// A factor of 2 puts the peak at y1/2 halfway along; for x1 500 the peak is 5.01 at z 250.
		yLineA = -(2.0f*y1)/(x1*x1);
		yLineB = -yLineA*x1;

		em.emit = true;
		fly = true;		
		print("num:"+num);
	}

	void OnGUI () {
		// reset rerolls num, so it must run before the button's number is written.
		if (GUI.Button(new Rect(10*sc,10*sc,80*sc,60*sc),"1")) {
			reset();
			num = 1;
			move();
		}
		if (GUI.Button(new Rect(10*sc,80*sc,80*sc,60*sc),"2")) {
			reset();
			num = 2;
			move();
		}
		if (GUI.Button(new Rect(10*sc,150*sc,80*sc,60*sc),"3")) {
			reset();
			num = 3;
			move();
		}
		if (GUI.Button(new Rect(10*sc,220*sc,80*sc,60*sc),"4")) {
			reset();
			num = 4;
			move();
		}
		if (GUI.Button(new Rect(10*sc,290*sc,80*sc,60*sc),"5")) {
			reset();
			num = 5;
			move();
		}
		if (GUI.Button(new Rect(10*sc,360*sc,80*sc,60*sc),"6")) {
			reset();
			num = 6;
			move();
		}

		if (GUI.Button(new Rect(720*sc,10*sc,60*sc,60*sc),"TOP")) {
			Application.LoadLevel(common.SCENE_TOP);
		}
	}
}
