/*
 * Drives one floating bubble. It drifts at a random velocity, can be grabbed and pulled like a
 * slingshot to fling it away from the pull, and is removed once it leaves the screen. BubbleUpdate
 * runs the inherited off-screen check first, then mouse handling, then movement. A grab takes
 * Player.playerMouseToken so only one bubble holds the mouse at a time and may pause the player's
 * spawning until release. SetBubbleAttributes scales the speed Awake picked and sets size,
 * collider and animation for plain, small or powerup bubbles. A tutorial stage counter can freeze
 * a bubble mid-screen until it is flung.
 */
using System;
using UnityEngine;

//=============================================================================
// Main class for all the bubbles
//=============================================================================
public class Bubble : BaseMoveObject 
{
  //---------------------------------------------------------------------------

  private float MIN_YSPEED          = 0.4f;         //Min speed that the bubble will go up
  private float MAX_YSPEED          = 0.6f;         //max ............
  /// <summary>
  /// Negative so the launch velocity points opposite the drag: pulling down and right flings the
  /// bubble up and left.
  /// </summary>
  private int SHOOT_SPEED           = -8;           //initial speed when being dragged to push it up
  private float SCALE_NORMAL        = 1.0f;
  /// <summary>
  /// SCALE_SMALL is used for the anti bubble and SCALE_POWERUP for powerup bubbles, both chosen in
  /// SetBubbleAttributes.
  /// </summary>
  private float SCALE_SMALL         = 0.75f;
  private float SCALE_POWERUP       = 1.1f;

  //---------------------------------------------------------------------------

  public enum COLOR 
  {
    WHITE,
    RED,
    PINK,
    ORANGE
  }

  //---------------------------------------------------------------------------

  LineRenderer          myLineRender;
  /// <summary>
  /// True from the frame the bubble is grabbed until the button is released; drifting is suspended
  /// meanwhile.
  /// </summary>
  bool                  myIsMouseDown;
  /// <summary>
  /// Bubble-to-mouse vector from the last dragging frame, used as the launch direction on release.
  /// </summary>
  Vector3               myDragDir;

  public Powerup.POWERTYPE      myPowerType;
  public int                    gUniqueIdPerLevel;
  /// <summary>
  /// Tutorial stage: 0 is normal. At 1 the bubble moves until y reaches 1.0, then 2 holds it still.
  /// Releasing a grab at 1 or 2 sets 3, which moves freely again.
  /// </summary>
  int                           tutorialBubbleNoUpdate;

  /// <summary>
  /// Whether the sprite was animating when PauseBubble ran, so ResumeBubble restarts only an
  /// animation that was running.
  /// </summary>
  bool prev_animating = false;

  //---------------------------------------------------------------------------

  void Awake()
  {
    myIsMouseDown = false;

    // Horizontal drift depends on scroll speed. Under 0.1 and past the tutorial it stays within
    // ±0.05, in the tutorial it is -0.1..0 so bubbles lean left, and otherwise it is -1..0.5,
    // mostly leftward.
    if ( GardenCamera.myScrollingSpeed < 0.1f )       //Very slow
    {
      if ( GardenCamera.myGameStage > GardenCamera.STAGE.TUTORIAL )
      {
        mySpeed.x   = UnityEngine.Random.Range(-0.05f,0.05f);
      }
      else
      {
        mySpeed.x     = UnityEngine.Random.Range(-0.1f,0.0f);
      }
    }
    else
    {
      mySpeed.x       = UnityEngine.Random.Range(-1.0f,0.5f);
    }

    // Upward speed of 0.4..0.6, later multiplied in SetBubbleAttributes.
    mySpeed.y         = UnityEngine.Random.Range(MIN_YSPEED,MAX_YSPEED);
    transform.localScale  = new Vector3(SCALE_NORMAL,SCALE_NORMAL,SCALE_NORMAL);

    myLineRender      = gameObject.GetComponent<LineRenderer>();
    // Draws the drag line, 0.3 wide at the bubble end and tapering to 0.2 at the tip.
    myLineRender.SetWidth(0.3f, 0.2f);

    myLineRender.SetColors(Color.red, Color.magenta );
    myPowerType       = Powerup.POWERTYPE.NONE;

    // A trigger collider reports contacts without pushing other bodies.
    transform.collider.isTrigger              = true;

    tutorialBubbleNoUpdate                    = 0;

    if ( !myPackedScript )                    //Cache packedSprite component
    {
      myPackedScript  = gameObject.GetComponent<PackedSprite>();
    }
  }

  //---------------------------------------------------------------------------

  public void PauseBubble()
  {
    PackedSprite packSprite = GetComponent<PackedSprite>();
    
    prev_animating          = packSprite.IsAnimating();
    packSprite.PauseAnim();
  }

  //---------------------------------------------------------------------------

  public void ResumeBubble()
  {
    if ( prev_animating )
    {
      PackedSprite packSprite = GetComponent<PackedSprite>();
    
      packSprite.UnpauseAnim();
    }
  }

  //---------------------------------------------------------------------------
  
  public void AddXSpeed( float x )
  {
    mySpeed.x += x;
  }

  //---------------------------------------------------------------------------

  public void BubbleUpdate()                //Called by player class to update the bubble
  {
    if ( GardenCamera.myGamePaused ) return;         //Do nothing when game is paused

    // ClampObject has already destroyed the bubble here, and the player is told so it can drop the
    // bubble from its list.
    if( ClampObject() )                               //Bubble exceed the section
    {
      GameObject myPlayer   = GameObject.FindWithTag("Player");
      Player myPlayerScript = myPlayer.GetComponent<Player>();

      // In an unplayed tutorial, a lost bubble restarts spawning so the lesson can go on. For
      // powerup or bomb lessons only a powerup bubble does this, and its type is recorded as
      // applied first.
      if (( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) && ( !GardenCamera.tutorialPlayed ))
      {
        if (( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BUBBLE_CLICK ) ||
            ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LEAF ))
        {
          myPlayerScript.ResumeSpawn( true );
        }
        else
          if (( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_POWERUP ) ||
              ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BOMB))
          {
            if ( myPowerType != Powerup.POWERTYPE.NONE )
            {
              Player.myAppliedPowerup.Add( (int) myPowerType );
              myPlayerScript.ResumeSpawn( true );
            } 
          } 
      } 

      myPlayerScript.RemoveBubbleFromList ( gUniqueIdPerLevel );
      return;  
    }

    BubbleMouseEvents();                        //Meat of it here

    // A stage 1 tutorial bubble that reaches y 1.0 is frozen until flung.
    if (( gameObject.transform.position.y >= 1.0f ) && ( tutorialBubbleNoUpdate == 1 ))
    {
      tutorialBubbleNoUpdate = 2;
    }

    // Drift only when not held and not frozen. x uses the magnitude with a direction picked by
    // sign, so speed -0.5 and delta 0.1 move it 0.05 left.
    if (( !myIsMouseDown ) && ( tutorialBubbleNoUpdate != 2 ))
    {
      GameClock gameClock = GameClock.instance;
      float fDelta        = mySpeed[0] * gameClock.getClockDelta();
      float fFloatDelta   = mySpeed[1] * gameClock.getClockDelta();
      
      if ( mySpeed[0] >= 0.0f )
      {
        gameObject.transform.Translate( Vector3.right * Mathf.Abs(fDelta) );
      } 
      else
      {
        gameObject.transform.Translate( Vector3.left * Mathf.Abs(fDelta) );
      }

      if ( mySpeed[1] >= 0.0f )
      {
        gameObject.transform.Translate( Vector3.up * fFloatDelta );
      }
      else
      {
        gameObject.transform.Translate( Vector3.down * fFloatDelta );
      }

    }
  }

  //---------------------------------------------------------------------------
  // Handle mouse and blown up bubble stuffs
  //---------------------------------------------------------------------------

  private void BubbleMouseEvents()
  {
    if ( Player.playerMouseToken == MOUSE_LOCK.BRUSH_LOCK ) return;     //cleaning bee is cleaning now

    // Mouse in world coordinates, used both for the grab hit test and for the drag direction.
    Vector3 mousePosition         = Camera.main.ScreenToWorldPoint( Input.mousePosition );

    if ( myIsMouseDown )                            //If it has been clicked ( must click longer than 2 frames to be registered ) 
    {
      if ( !Input.GetMouseButton(0) )               //mouse has been released 
      {
        // Plain bubbles play Pop1 and powerup bubbles play Pop2.
        GameAudio audio = GameAudio.instance;
        if ( myPowerType == Powerup.POWERTYPE.NONE )
        {
          audio.Play2DSound( "Pop1", 0.7f );
        }
        else
        {
          audio.Play2DSound( "Pop2", 0.7f );
        }

        // In the click tutorial, releasing the bubble the arrow points at removes the arrow.
        if (( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) && 
            ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BUBBLE_CLICK ) && 
            ( GardenCamera.tutorialArrowTarget == this.gameObject ))
        {
          GameObject mainCamera = GameObject.FindWithTag("MainCamera");
          GardenCamera camScript = mainCamera.GetComponent<GardenCamera>();
          camScript.DisableTutorialArrow();
        }

        myIsMouseDown               = false;

        // A rising or frozen tutorial bubble becomes stage 3, so it moves again with its launch
        // velocity.
        if (( tutorialBubbleNoUpdate == 2 ) || ( tutorialBubbleNoUpdate == 1 ))
        {
          tutorialBubbleNoUpdate      = 3;        //stop updating
        }

        // Frees the mouse so other bubbles can be grabbed.
        Player.playerMouseToken   = MOUSE_LOCK.UNLOCK;

        myLineRender.SetPosition( 0, new Vector3(gameObject.transform.position.x,
                                                 gameObject.transform.position.y,0) );
        myLineRender.SetPosition( 1, new Vector3(gameObject.transform.position.x, 
                                                 gameObject.transform.position.y,0) );  //Just to hide the line again

        GameObject myPlayer           = GameObject.FindWithTag("Player");
        Player myPlayerScript         = myPlayer.GetComponent<Player>();

        // Spawning resumes on release, except during an unplayed click or leaf tutorial.
        if ( GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_FLOWER )
        {
          if (( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) && ( !GardenCamera.tutorialPlayed ) && 
            (( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BUBBLE_CLICK ) ||
            ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LEAF )))
          {
            //When tutorial...just dont resume
          }
          else
          {
            myPlayerScript.ResumeSpawn( false );
          }
        }
        else
        {
          myPlayerScript.ResumeSpawn( false );
        }

        // Launch only when pulled below the bubble, with an angle from up over 90°. A drag of
        // (0.5, -1) gives speed (-4, 8), up and left; an upward drag keeps the old velocity.
        float calAngle                = Vector3.Angle( Vector3.up, myDragDir.normalized );

        if ( calAngle > 90.0f )
        {
          mySpeed.x                     = myDragDir.x * SHOOT_SPEED;
          mySpeed.y                     = myDragDir.y * SHOOT_SPEED;    
        }
      }
      else                                          //Still dragging
      {
        myDragDir                     = ( mousePosition - transform.position );
        myDragDir.z                   = 0;

        Vector3 oppositeDir           = new Vector3( myDragDir.x * -1.0f, myDragDir.y * -1.0f, 0 );
        float l                       = oppositeDir.magnitude * 4.0f;
        Vector3 newEndPos             = new Vector3( transform.position.x + oppositeDir.normalized.x * l,
                                                     transform.position.y + oppositeDir.normalized.y * l, 0);
        myLineRender.SetPosition ( 0, new Vector3 ( gameObject.transform.position.x,
                                                    gameObject.transform.position.y, 0));
        myLineRender.SetPosition ( 1, new Vector3 ( newEndPos.x, newEndPos.y, 0 ));
      }
    }
    else
    if ( ( Input.GetMouseButton(0) ) && (Player.playerMouseToken == MOUSE_LOCK.UNLOCK ) )   //Not clicking on a bubble..but mouse is down
    {
      // The grab box is centred on the position and ignores the sprite's anchor. Since
      // GetMouseButton checks for a held button, moving onto a bubble with the button down also
      // grabs it.
      float x_off_1     = myPackedScript.width * transform.localScale.x / 2;
      float y_off_1     = myPackedScript.height * transform.localScale.y / 2;  

      float x_min = gameObject.transform.position.x - x_off_1;
      float x_max = gameObject.transform.position.x + x_off_1;

      float y_max = gameObject.transform.position.y + y_off_1;
      float y_min = gameObject.transform.position.y - y_off_1;

      if(( mousePosition.x > x_min ) && (mousePosition.x < x_max) && ( mousePosition.y < y_max ) && (mousePosition.y > y_min))
      {
        myIsMouseDown               = true;
        // Holding the lock makes the other bubbles' grab checks fail until release sets it back to
        // UNLOCK.
        Player.playerMouseToken     = MOUSE_LOCK.BUBBLE_LOCK;

        GameObject myPlayer           = GameObject.FindWithTag("Player");
        Player myPlayerScript         = myPlayer.GetComponent<Player>();

        if ( GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_FLOWER )
        {
          myPlayerScript.PauseSpawn();
        }
      }
    }
  }

  //---------------------------------------------------------------------------

  public void ClearTutorialFlag()
  {
    // Returns the bubble to normal movement, including one frozen at stage 2.
    tutorialBubbleNoUpdate    = 0;
  }

  //---------------------------------------------------------------------------

  public void SetBubbleAttributes( int type, bool small, int tutorialStage )
  {
    // type -1 means a plain bubble; any other value is a powerup index. small wins over type for
    // size and speed, but the powerup animation and type still apply.
    float scale   = SCALE_NORMAL;                     //Regular size
    
    SphereCollider col = transform.GetComponent<SphereCollider>();
    // Reset on each call, then shrunk by 0.85 to 0.255 for small bubbles.
    col.radius         = 0.30f;                       //Original size

    // Speed multiplier: 1.1 normally, 0.8 in an unplayed leaf or click tutorial, 1.10..1.30 for
    // small bubbles and 1.05..1.10 for powerup bubbles.
    float speed_scale = 1.100f;
    tutorialBubbleNoUpdate = tutorialStage;

    if (( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) && ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LEAF ) &&
      ( !GardenCamera.tutorialPlayed ))
    {
      speed_scale     = 0.8f;
    }
    else if (( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) && ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BUBBLE_CLICK ) &&
      ( !GardenCamera.tutorialPlayed ))
    {
      speed_scale     = 0.8f;
    }


    if ( small )                                          //Anti bubble, about 3/4 size
    {
      scale               = SCALE_SMALL;   

      col.radius          *= 0.85f;
      speed_scale         = UnityEngine.Random.Range( 1.10f, 1.30f );           //Go up faster
    }
    else
    if ( type > -1 )
    {
      scale               = SCALE_POWERUP;              //Powerup bubble, slightly larger

      speed_scale         = UnityEngine.Random.Range( 1.05f, 1.10f );
    }

    // Multiplies the speed Awake chose, so a second call compounds it; 0.5 becomes 0.55 by
    // default, or 0.4 in those tutorials.
    mySpeed.y             = mySpeed.y * speed_scale;
 
    //-------------------------------------------------Per powerup anim---------
    PackedSprite packSprite = GetComponent<PackedSprite>();
    // Powerup bubbles record their type and play the animation at that index; all others play
    // "normal".
    if (( packSprite ) && ( type > -1 ))
    {
      myPowerType             = (Powerup.POWERTYPE) type;
      packSprite.PlayAnim( type );
    }
    else
    {
      packSprite.PlayAnim( "normal" );
    }

    transform.localScale        = new Vector3( scale, scale, scale );   //scale it
  }
}
