/*
 * Shared base for scripted sprites. It builds four services on the PackedSprite and the game
 * clock: a click hit test that respects the sprite's anchor, an off-screen check that destroys the
 * object, a leftward scroll at the camera's scrolling speed, and a straight-line fly-to animation
 * with a fade. Subclasses call these from their own update code. A flight needs setupFlying first;
 * animateFlying and animateFlyingNoDestroy do nothing while myFlyProgress sits at 1.
 * isMouseSingleClicked, ClampObject and setupFlying each fetch the PackedSprite if it is still
 * unset.
 */
using UnityEngine;

//=============================================================================
// Base class for all moving objects primarily facilitate generic
// mouse interaction and bpundary checks
//=============================================================================
public class BaseMoveObject : MonoBehaviour
{
  //---------------------------------------------------------------------------

  protected PackedSprite    myPackedScript;
  /// <summary>
  /// Per-object velocity, not read here; subclasses such as Bubble fill it and move by it.
  /// </summary>
  protected Vector2         mySpeed;

  /// <summary>
  /// Flight state: start and end points, progress gained per unit of clock delta, and progress from
  /// 0 to 1.
  /// </summary>
  protected Vector3         myFlyFrom;
  protected Vector3         myFlyTo;
  protected float           myFlyFactor;
  /// <summary>
  /// Starts at 1 so an object that never called setupFlying counts as already landed.
  /// </summary>
  protected float           myFlyProgress = 1.0f;

  //---------------------------------------------------------------------------

  public virtual bool isMouseSingleClicked( float factor )
  {
    if ( !myPackedScript )                    //Cache spritemanager component
    {
      myPackedScript = this.GetComponent<PackedSprite>();
    }

    // Reacts only on the frame the button goes down, and only while the shared click token is
    // free.
    if((Input.GetMouseButtonDown(0)) && (!GardenCamera.mouseClickToken))
    {
      // Half the sprite's on-screen size, scaled by factor to grow or shrink the clickable area;
      // Abs keeps a mirrored sprite with negative scale from inverting the box.
      float x_off_1     = myPackedScript.width * Mathf.Abs( transform.localScale.x * factor ) / 2;
      float y_off_1     = myPackedScript.height * Mathf.Abs( transform.localScale.y * factor ) / 2;

      float x_min = gameObject.transform.position.x;
      float x_max = gameObject.transform.position.x;

      // Spread the horizontal range from the pivot by anchor. MIDDLE_CENTER with width 2, scale 1,
      // factor 1 and x at 3 gives 2..4, while a left anchor gives 3..5.
      if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT )
      {
        x_max += ( x_off_1 * 2.0f );
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER )
      {
        x_min -= x_off_1;
        x_max += x_off_1;
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT  ) 
      {
        x_min -= ( x_off_1 * 2.0f );
      }

      
      // Vertically the names are swapped: y_min ends as the top edge and y_max as the bottom edge,
      // so the test below needs y below y_min and above y_max.
      float y_min = gameObject.transform.position.y;
      float y_max = gameObject.transform.position.y;

      if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT )
      {
        y_min += ( y_off_1 * 2.0f );
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT )
      {
        y_min += y_off_1;
        y_max -= y_off_1;
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER  ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT )
      {
        y_max -= ( y_off_1 * 2.0f );
      }

      Vector3 mousePosition         = Camera.main.ScreenToWorldPoint( Input.mousePosition );

      if(( mousePosition.x > x_min ) && (mousePosition.x < x_max) && ( mousePosition.y < y_min ) && (mousePosition.y > y_max))
      {
        // Claim the click so later hit tests see the token taken and reject it.
        GardenCamera.mouseClickToken  = true;
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Returns true after destroying the object when its box lies wholly above the top, wholly below
  /// the bottom or wholly past the left edge; an object beyond the right edge is kept.
  /// </summary>
  protected virtual bool ClampObject()
  {
    if ( !myPackedScript )                    //Cache spritemanager component
    {
      myPackedScript = this.GetComponent<PackedSprite>();
    }

    if(gameObject)
    {
      // Same anchor-based box as isMouseSingleClicked but without the factor, again with y_min as
      // the top edge and y_max as the bottom.
      float x_off_1     = myPackedScript.width * Mathf.Abs( transform.localScale.x ) / 2;
      float y_off_1     = myPackedScript.height * Mathf.Abs( transform.localScale.y ) / 2;

      float x_min = gameObject.transform.position.x;
      float x_max = gameObject.transform.position.x;

      if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT )
      {
        x_max += ( x_off_1 * 2.0f );
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER )
      {
        x_min -= x_off_1;
        x_max += x_off_1;
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT  ) 
      {
        x_min -= ( x_off_1 * 2.0f );
      }

      
      float y_min = gameObject.transform.position.y;
      float y_max = gameObject.transform.position.y;

      if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT )
      {
        y_min += ( y_off_1 * 2.0f );
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT )
      {
        y_min += y_off_1;
        y_max -= y_off_1;
      }
      else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER  ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ||
        myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT )
      {
        y_max -= ( y_off_1 * 2.0f );
      }
      

      // Callers must stop using the object once this returns true; Destroy takes effect at the end
      // of the frame, so the current update can still finish.
      if(( y_max > GLOBAL_ENUM.SCN_TOP ) ||
      ( y_min < GLOBAL_ENUM.SCN_BOTTOM ) ||
      ( x_max < GLOBAL_ENUM.SCN_LEFT ))
      {
        Destroy( this.gameObject );
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Moves left in world space, so the object's rotation doesn't change the direction; distance is
  /// scroll speed times the clock delta.
  /// </summary>
  protected void ScrollAlongX()
  {
    GameClock gameClock     = GameClock.instance;
    float fDelta            = GardenCamera.myScrollingSpeed * gameClock.getClockDelta();
    gameObject.transform.Translate( Vector3.left * fDelta, Space.World );
  }

  /// <summary>
  /// Starts a flight from the current position; factor is progress per unit of clock delta, so 2.0
  /// lands in about half a time unit, slightly less because of the 0.95 snap.
  /// </summary>
  protected void setupFlying( Vector3 to, float factor )
  {
    myFlyFrom               = gameObject.transform.position;
    myFlyTo                 = to;
    myFlyFactor             = factor;
    myFlyProgress           = 0.0f;

    if ( !myPackedScript )                    //Cache spritemanager component
    {
      myPackedScript = this.GetComponent<PackedSprite>();
    }
  }

  /// <summary>
  /// Like animateFlyingNoDestroy, but destroys the object on the frame the flight ends; returns
  /// false then and also when no flight is running.
  /// </summary>
  protected bool animateFlying()
  {
    if ( myFlyProgress == 1.0f )
    {
      return false;
    }

    bool flying             = animateFlyingNoDestroy();

    if ( !flying ) 
    {
      Destroy( this.gameObject );
    }

    return flying;
  }

  protected bool animateFlyingNoDestroy()
  {
    if ( myFlyProgress == 1.0f )
    {
      return false;
    }

    GameClock gameClock         = GameClock.instance;
    // With factor 2 and delta 0.1, progress reads 0.2, 0.4 … 1.0 and crosses 0.95 on the fifth
    // frame.
    myFlyProgress               += gameClock.getClockDelta() * myFlyFactor;

    gameObject.transform.position = Vector3.Lerp( myFlyFrom, myFlyTo, myFlyProgress );

    if ( myPackedScript )                    //Cache spritemanager component
    {
      // Alpha falls linearly from 1 toward 0.5 as the flight completes.
      myPackedScript.SetColor( new Color( 1.0f, 1.0f, 1.0f, 1.0f - myFlyProgress * (0.5f) ) );
    }

    // Snap to the exact target and set progress to exactly 1 so the == 1.0f guards above see a
    // finished flight.
    if ( myFlyProgress > 0.95f ) // optimization
    {
      myFlyProgress               = 1.0f;
      gameObject.transform.position = myFlyTo;

      return false;
    }

    return true;
  }
  /// <summary>
  /// passby is elapsed time. Below 10 it returns true without touching the renderer, from 10 to 15
  /// it blinks, and at 15 or more it returns false, leaving the renderer in its last state.
  /// </summary>
  protected bool animateBlinking( float passby )
  {
    float startBlinking     = 10.0f;
    float endBlinking       = 15.0f;

    if ( passby >= startBlinking && passby < endBlinking )
    {
      // Toggles every 0.1 time units: passby 10.05 gives 100.5 % 2 = 0.5, tick 0, hidden; passby
      // 10.15 gives 1.5, tick 1, shown.
      int tick = (int) ( passby * 10.0f % 2.0f );
   
      if ( tick == 0 )
      {
        gameObject.renderer.enabled = false;
      }
      else
      {
        gameObject.renderer.enabled = true;
      }

      return true;
    }
    else
    if ( passby >= endBlinking )
    {
      return false;
    }

    return true;
  }
}
