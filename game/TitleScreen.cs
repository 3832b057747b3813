/*
 * Builds the title screen from a movie clip and wires its start, how-to and passport buttons.
 * Update plays the intro up to frame 31 and holds it there. The start button plays from frame 32,
 * and when that reaches the last frame the user-select scene loads. The passport button exists
 * only when a user name is stored.
 */
using UnityEngine;

[System.Serializable]
public class ArrayIndexes {
	public int[]	indexes;
}

public class TitleScreen : MonoBehaviour {
	float	sc;
	pumpkin.display.Stage			stage;
	pumpkin.display.MovieClip		mcMain;

	pumpkin.display.MovieClip		mcPassport;
	pumpkin.display.MovieClip		mcPassportBtn;
	pumpkin.display.MovieClip		mcStartBtn;
	pumpkin.display.MovieClip		mcAsobikataBtn;

	/// <summary>
	/// True while the intro plays; isEnd becomes true once the start button is pressed.
	/// </summary>
	bool	isStart		= true;
	bool	isEnd		= false;

	// Use this for initialization
	void Start() {
		common.init();
		sc = common.displayScale;

		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		mcMain = new pumpkin.display.MovieClip( "swf/sugoroku.swf:Top" );


		common.setScale( this.mcMain );
		stage.addChild( this.mcMain );


		mcPassport			= (pumpkin.display.MovieClip)this.mcMain.getChildByName( "TopPassport" );
		mcStartBtn			= (pumpkin.display.MovieClip)this.mcMain.getChildByName( "TopStartBtn" );
		mcAsobikataBtn		= (pumpkin.display.MovieClip)this.mcMain.getChildByName( "TopAsobikataBtn" );

		// Any non-empty name in slots 1 to 4 shows frame 2 with the passport button. Otherwise
		// mcPassportBtn stays null, so its listener is skipped below.
		if (( user.getUserName( 1 ) != string.Empty )||
			( user.getUserName( 2 ) != string.Empty )||
			( user.getUserName( 3 ) != string.Empty )||
			( user.getUserName( 4 ) != string.Empty )) {
			mcPassport.gotoAndStop( 2 );
			mcPassportBtn	= (pumpkin.display.MovieClip)mcPassport.getChildByName( "TopPassportBtn" );

			initBtn( mcPassportBtn );
		}
		else {
			mcPassport.gotoAndStop( 1 );
		}

		initBtn( mcStartBtn );
		initBtn( mcAsobikataBtn );

		mcStartBtn.addEventListener( pumpkin.events.MouseEvent.CLICK,	onClickStartBtn );
		mcAsobikataBtn.addEventListener( pumpkin.events.MouseEvent.CLICK,	onClickAsobikataBtn );

		if ( mcPassportBtn != null )
			mcPassportBtn.addEventListener( pumpkin.events.MouseEvent.CLICK,	onClickPassportBtn );

		// These preferences are reset on every title visit, and Save writes them to disk.
		PlayerPrefs.SetInt( "SHOW_USER_SELECT_ATENTION", 1 );
		PlayerPrefs.SetInt( "SHOW_USER_SELECT_TEXT01", 0 );
		PlayerPrefs.Save();
	}

	void Update() {
		// The Android back key quits the app from this screen.
		if ( Application.platform == RuntimePlatform.Android )
		{
			if ( Input.GetKeyUp( KeyCode.Escape ) )
			{ 
				Application.Quit();
				return;
			}
		}

		if ( isStart ) {
			if ( mcMain.currentFrame >= 31 ) {
				mcMain.gotoAndStop( 31 );
				isStart = false;
			}
		}

		if ( isEnd ) {
			// Once the exit animation reaches its final frame, clearing isEnd makes the scene load
			// only once.
			if ( mcMain.currentFrame == mcMain.totalFrames) {
				isEnd = false;
				mcMain.stop();
				Application.LoadLevel( common.SCENE_USER_SELECT );
			}
		}
	}

	void OnGUI() {
	}

	//--------------------------------------------------------------------------
	void onMouseDown( pumpkin.events.CEvent e ) {
		((pumpkin.display.MovieClip)e.target).gotoAndStop( 2 );
	}
	void onMouseUP( pumpkin.events.CEvent e ) {
		((pumpkin.display.MovieClip)e.target).gotoAndStop( 1 );
	}
	/// <summary>
	/// With child mouse handling off, the event target is the button clip itself, which the
	/// handlers cast. Frame 1 is released and frame 2 is pressed, and leaving the button restores
	/// frame 1.
	/// </summary>
	void initBtn( pumpkin.display.MovieClip btn ) {
		btn.mouseChildrenEnabled = false;
		btn.gotoAndStop( 1 );
		btn.addEventListener( pumpkin.events.MouseEvent.MOUSE_DOWN,		onMouseDown );
		btn.addEventListener( pumpkin.events.MouseEvent.MOUSE_LEAVE,	onMouseUP );
	}

	void onClickStartBtn( pumpkin.events.CEvent e ) {
		((pumpkin.display.MovieClip)e.target).gotoAndStop( 1 );

		// Clearing isStart stops Update from snapping back to frame 31 while frame 32 onward
		// plays.
		isStart = false;
		isEnd = true;

		int select = Random.Range(1, 3);
		se.btnSound( gameObject );

		mcMain.gotoAndPlay( 32 );
	}

	void onClickPassportBtn( pumpkin.events.CEvent e ) {
		se.btnSound( gameObject );
		Application.LoadLevel( common.SCENE_PASSPORT_SELECT );
	}

	void onClickAsobikataBtn( pumpkin.events.CEvent e ) {
		se.btnSound( gameObject );
		Application.LoadLevel( common.SCENE_HOWTO );
	}

	//---
	void OnDestroy() {
		Resources.UnloadUnusedAssets();
	}
}
