/*
 * Shows a departure movie clip on the overlay stage and plays one of two start sounds, since
 * integer Random.Range(1, 3) yields 1 or 2. Once more than two seconds have passed it loads the
 * game-start scene.
 */
using UnityEngine;

public class Departure : MonoBehaviour {
	float	sc;
	pumpkin.display.Stage		stage;
	pumpkin.display.MovieClip	mcMain;
	float	startTime;
	bool	end = false;


	// Use this for initialization
	void Start() {
		sc = common.displayScale;

		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		mcMain = new pumpkin.display.MovieClip( "swf/user_init.swf:Departure" );

		common.setScale( this.mcMain );
		stage.addChild( this.mcMain );

		startTime = Time.time;

		int select = Random.Range(1, 3);
		AudioClip clip = (AudioClip)Resources.Load( "sound/start"+select );
		audio.PlayOneShot( clip );
	}
	
	// Update is called once per frame
	void Update() {
		// Holds the clip on its last frame instead of letting it loop.
		if ( mcMain.currentFrame == mcMain.totalFrames) {
			mcMain.stop();
		}
		// The end flag keeps LoadLevel from being requested again on later frames before the scene
		// changes.
		if(( !end )&&( Time.time-startTime > 2 )) {
			end = true;
			Application.LoadLevel( common.SCENE_GAME_START );
		}
	}

	void OnGUI() {
	}
}
