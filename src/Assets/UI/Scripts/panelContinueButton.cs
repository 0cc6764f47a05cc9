/*
 * Turns a sprite into a button that clicks on release. While its renderer is shown and clicking is
 * enabled, Update checks the mouse against the sprite's world rectangle through isMouseInRange,
 * records a press that begins inside and acts when the button is let go inside. btnType picks the
 * action: 0 beeps and closes the current tutorial through GardenCamera, 1 beeps, slides the
 * congrats panel away, unlocks the town map buttons and may start ShowFountainEndGame. Animations
 * 0 and 1 are the idle and hover looks.
 */
using UnityEngine;
using System.Collections;

public class  panelContinueButton  : MonoBehaviour {
	private PackedSprite	myPackedScript;
	private bool			isMyMouseDown;
	
	/// <summary>
	/// 0 selects the tutorial action and 1 the congrats action; with any other value a release only
	/// clears the press.
	/// </summary>
	public int		btnType;
	/// <summary>
	/// Start sets this back to true, so a value given before Start is lost.
	/// </summary>
	public bool		isEnabled;
	
	void Start( ) {
		myPackedScript			= gameObject.GetComponent<PackedSprite>();
		myPackedScript.PlayAnim(0);
		
		isMyMouseDown			= false;
		isEnabled				= true;
	}
	
	public void EnableClick ( bool enabled ) {
		isEnabled		=	enabled;
	}

	void Update( )  {
		Vector3 mousePos;
		
		// A hidden button ignores the mouse and keeps its last animation and press state.
		if ( false == renderer.enabled ) {
			return;
		}
		
		if ( false == isEnabled ) {
			return;
		}
			
		// World units are needed because isMouseInRange compares against the transform position
		// and the scaled sprite size.
		mousePos	=	Camera.main.ScreenToWorldPoint( Input.mousePosition );
	
		if ( true == isMouseInRange(mousePos, 1.0f) ) {
			// A press is recorded only if the button goes down while the pointer is inside.
			if ( false == isMyMouseDown && true == Input.GetMouseButton(0) ) {
				if ( true == isMouseInRange(mousePos, 1.0f) ) {
					isMyMouseDown	= true;
				}
			} else if ( true == isMyMouseDown ) {
				// The flag is cleared before the action so one release runs it once.
				if ( false == Input.GetMouseButton(0) ) {
					isMyMouseDown	=	false;
				
					GameAudio gGameAudio	=	GameAudio.instance;

					if ( 0 == btnType ) {
						GameObject	player	=	GameObject.FindWithTag( "Player" );
						gGameAudio.Play2DSound( "Beep7", 1.0f );
						
						GameObject panelTutorial	=	GameObject.FindGameObjectWithTag( "TutorialPanel" );
						if ( panelTutorial ) {
							TutorialPanel	tutorialScript	=	panelTutorial.GetComponent<TutorialPanel> ();
							Debug.Log( "ClickTutorialContinue " + tutorialScript.type );
							// A bee tutorial is closed with FinishTutorialMode(false), and the
							// return skips the fuzzball check below.
							if ( tutorialScript.type == TutorialPanel.PANEL_TYPE.BEE ) {
								Debug.Log( "Dismiss Bee tutorial" );
								GameObject		mainCamera		=	GameObject.FindWithTag( "MainCamera" );
								GardenCamera	cameraScript	=	mainCamera.GetComponent<GardenCamera>();
								cameraScript.FinishTutorialMode(false);
								return;
							}
						} 
						
						// Otherwise a level whose bubbleTutorial is the fuzzball type, with no
						// tutorial played yet, finishes tutorial mode with true.
						if ( false == GardenCamera.tutorialPlayed &&
							(TUTORIAL_TYPE) GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_FUZZBALL ) {
							GameObject		mainCamera		=	GameObject.FindWithTag( "MainCamera" );
							GardenCamera	cameraScript	= mainCamera.GetComponent<GardenCamera>();
							cameraScript.FinishTutorialMode(true);
						}
					} else if (  1 == btnType ) {
						gGameAudio.Play2DSound( "Beep7", 1.0f );
						
						GameObject panelCongrats	=	GameObject.FindGameObjectWithTag( "CongratsPanel" );
						if ( panelCongrats ) {
							TutorialPanel	congratsTutorialScript	=	panelCongrats.GetComponent<TutorialPanel> ();
							congratsTutorialScript.SlideToOffscreen();
							
							GameGlobals		gGameGlobals	=	GameGlobals.instance;
							TownMapMenu		gTownMenu		=	TownMapMenu.instance;
							gTownMenu.UnlockMapButtons( true );
							
							//	Check if complete story line, i.e. all level are done
							if ( false == gGameGlobals.GetRandomLevel()
							    && true == gGameGlobals.currentStoryLine.isGameComplete() ) {
								// Both branches set the congrats flag to 0; only a finished
								// non-random story line with fountain pieces still unplaced also
								// starts the end-game coroutine.
								gGameGlobals.setCompleteCongratsFlag( 0 );
		    					if ( false == gGameGlobals.isFountainPieceAllPlaced() ) {
									// Started by name so that StopCoroutine can name the same
									// string.
									StartCoroutine( "ShowFountainEndGame" );
								}
							} else {
								gGameGlobals.setCompleteCongratsFlag( 0 );
							}
						}
					}

				}
			} else {
				// The hover look shows while the pointer is inside and no press is tracked.
				myPackedScript.PlayAnim(1);
			}
		} else {
			myPackedScript.PlayAnim(0);
			// While the button stays held, a press survives leaving the rectangle, so dragging
			// back in and releasing still clicks; a release outside drops it.
			if ( false == Input.GetMouseButton(0) ) {
				isMyMouseDown	=	false;
			}
		}
	}
	
	//	Show the fountain's end game
	IEnumerator ShowFountainEndGame( ) {
		// Waits 1.5 seconds after the click before setting congrats flag 4 and building the
		// fountain.
		yield return new WaitForSeconds( 1.5f );
		
		Debug.Log( "Show Fountain End Game" );
		
		GameGlobals		gGameGlobals	=	GameGlobals.instance;
		gGameGlobals.setCompleteCongratsFlag( 4 );
		TownMapMenu		gTownMenu		=	TownMapMenu.instance;
		gTownMenu.ProcessBuildFountain();
		
		StopCoroutine( "ShowFountainEndGame" );
	}

	private bool isMouseInRange ( Vector3 inputpos, float factor ) {
		// Covers calls made before Start has fetched the sprite.
		if ( !myPackedScript ) {
			myPackedScript		=	GetComponent<PackedSprite>();
		}
			
        // Half the scaled size: width 100 with scale x 0.5 and factor 1 gives width1 25.
        var width1	= (myPackedScript.width * Mathf.Abs(transform.localScale.x*factor))/2;
        var height1	= (myPackedScript.height * Mathf.Abs(transform.localScale.y*factor))/2;
        var left	= transform.position.x;
        var right	= transform.position.x;
        // The anchor says where the position sits on the sprite. A centered sprite at x 10 with
        // width1 25 spans -15 to 35. An anchor in none of these lists leaves left equal to right,
        // so no point is inside.
        if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT
            ||myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT
            ||myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT){
            right	= right+width1*2;
        }
        else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET
                 || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER
                 || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER
                 || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ) {
            left	= left-width1;
            right	= right+width1;
        }
        else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT
                 ||myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT
                 ||myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT){
            left	= left-width1*2; 
        }
        var top		= transform.position.y;
        var bottom	= transform.position.y;
        // Vertically, bottom anchors reach up, middle anchors reach both ways and upper anchors
        // reach down.
        if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER
             || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT 
             || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT  ){
            top= top+height1*2;
        }
        else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET      
             || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER 
             || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT      
             || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT      ) {
            top= top+height1;
            bottom= bottom-height1;
        }
        else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER
             ||  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT      
             || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT)  {
            bottom= bottom-height1*2;
        }
        
		// The comparisons are strict, so a point on an edge counts as outside.
		if (inputpos.x > left && inputpos.x < right && inputpos.y <top && inputpos.y > bottom) {
			return true;
		} else {
			return false;
		}
 	}
}
