/*
 * Plays one flight of a plane model toward one of six goal depths, picked by a random number from
 * 1 to 6 or by an on-screen button. An upward touch drag or a mouse click calls move, which fixes
 * the goal depth and a height parabola. While fly is set, Update steps the plane forward each
 * frame and trails the camera behind it. It also spawns balloons past z 380 and shows the result
 * clip once the plane has all but stopped. reset restores the plane and camera, clears balloons,
 * hides the result and switches to the next of three plane models.
 */
using UnityEngine;

public class touch2 : MonoBehaviour {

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

	/// <summary>
	/// Coefficients of y = yLineA*z*z + yLineB*z, set by move so that the height is zero at z 0 and
	/// at the goal depth.
	/// </summary>
	float yLineA;
	float yLineB;

	float maxVz = 1.0f;
	float easeVz = 30.0f;
	Vector3 endPos;

	float camZ;
	float camRotZ;

	Vector3 camStartPos;

	int balloonCount;
	/// <summary>
	/// Holds up to 100 spawned balloons; addBalloon stops at the cap and reset destroys every slot.
	/// </summary>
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
	
	/// <summary>
	/// Starts true so that the hideResult inside the first reset really runs; showResult acts only
	/// while this is false, so once per flight.
	/// </summary>
	bool resultShow = true;

	Vector3 startPos;
	bool fly;

	int num;

	int planeNo = 1;

	/// <summary>
	/// Vertical easing divisor: reset sets it to 50, so the height lags the curve, and past z 400
	/// it eases toward 1, where the height follows the curve exactly.
	/// </summary>
	float dy;
	void Update () {

		if (fly) {

			// Speed is a thirtieth of the remaining distance, capped at maxVz. For a goal at z 500
			// from z 0 (cap 3.3), the plane moves 3.3 per frame until about 99 remain, then slows
			// geometrically.
			vz = (endPos.z-obj.transform.position.z)/easeVz;
			if (vz > maxVz) vz = maxVz;
			float z = obj.transform.position.z+vz;
			float y = yLineA*z*z+yLineB*z;
			float oy = obj.transform.position.y;
			if (z < 100) {
				y *= 0.4f;
			} else {
				y *= 1.0f;
			}
			if (z > 400) {
				dy += (1.0f-dy)/20.0f;
			}
			oy += (y-obj.transform.position.y)/dy;
			// The flight ends once a step is 0.01 or less, about 0.3 from the goal; showResult is
			// then called every frame but acts only once.
			if (vz > 0.01f) {
				obj.transform.position = new Vector3(obj.transform.position.x,oy,z);
				camZ = obj.transform.position.z-10.0f;
				if (z > 380) {
					addBalloon();
				}
			} else {
				em.emit = false;
				vz = 0;
				showResult();
			}

			float cz = cam.transform.position.z;
			cz += (camZ-cz)/5;	
			// Camera height rises by half the plane's height; camera z closes a fifth of the gap
			// to 10 behind the plane each frame.
			cam.transform.position = new Vector3(cam.transform.position.x,camStartPos.y+0.5f*oy,cz);
			cam.transform.LookAt(obj.transform);
			
			Vector3 pos = new Vector3(0,0,0);					
			// Only acceleration.y survives into the roll. At 0.5 and 60 frames per second the
			// target is 0.5*3000/60 = 25 degrees, approached by a thirtieth of the gap each frame.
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
					// Only a release above the touch's starting point launches; Update recomputes
					// vz from the goal distance once flying.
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
		// Spawns on every fourth call: a ring of radius 5 to 30 at -60 to 240 degrees, which
		// leaves the sector straight below empty, and 30 to 100 ahead.
		if (addBalloonC > 3) {
			addBalloonC = 0;
			Vector3 cPos = obj.transform.position;
			float r = Random.Range(5.0f,30.0f);
			float a = Random.Range(Mathf.PI*4.0f/3.0f,-Mathf.PI/3.0f);
			float x = Mathf.Cos(a)*r;
			float y = Mathf.Sin(a)*r;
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
		pos += new Vector3(0,4.5f,-4.5f);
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
		em.emit = false;
		// Yields 1 to 6 because the int maximum is exclusive.
		num = Random.Range(1,7);
		obj.transform.position = startPos;
		cam.transform.position = camStartPos;
		camZ = cam.transform.position.z;
		cam.transform.localEulerAngles = new Vector3(0,0,0);
		cam.transform.LookAt(obj.transform);
		hideResult();

		for (int i = 0; i < balloonList.Length; i ++) {
			Destroy(balloonList[i]);
		}

		balloonCount = 0;

		dy = 50.0f;

		// Successive resets cycle the shown model 1, 2, 3, 1.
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
		planeNo++;
		if (planeNo == 4) planeNo = 1;
	}

	void move () {
		common.dice_no = num;
		endPos = obj.transform.position;
		endPos.z = goal.transform.Find("Goal"+num).position.z;
		// For example, a goal at z 500 gives a cap of 3.3.
		maxVz = endPos.z*0.001f+2.8f;

		float x1 = endPos.z;
		float y1 = 0.02f*endPos.z+0.02f;
		// The curve peaks at 2*y1 halfway; for x1 500, y1 is 10.02 and the peak is 20.04 at z 250.
		yLineA = -(8*y1)/(x1*x1);
		yLineB = -yLineA*x1;
		em.emit = true;
		fly = true;		
		print("num:"+num);
		print("maxVz:"+maxVz);
		print("yLineA:"+yLineA);
		print("yLineB:"+yLineB);
	}

	void OnGUI () {
		// reset rerolls num, so it must run before the button's number is written and move is
		// called.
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
