using UnityEngine;

//=============================================================================
// The main thing it does isto make the Anti Bubble blinks before it actually
// goes away.  This causes the logic not so straightforward
//=============================================================================
public class BlinkObject : MonoBehaviour 
{
  //---------------------------------------------------------------------------

  float       myStartTime;
  bool        hiding;

  //---------------------------------------------------------------------------

  void Start()
  {
    myStartTime         = GardenCamera.gBubbleTime;
  }

  //---------------------------------------------------------------------------

  public void SetHiding( bool h )
  {
    hiding              = h;
  }


  //---------------------------------------------------------------------------

  void Update()
  {
    if ( GardenCamera.myGamePaused ) return;         //Do nothing when game is paused

    if ( hiding )
    {
      gameObject.renderer.enabled   = false;
    }
    else
    {
      float passby      = GardenCamera.gBubbleTime - myStartTime;
      int tick          = (int) ( passby * 10.0f % 2.0f );

      if ( tick == 0 )
      {
        gameObject.renderer.enabled   = false;
      }
      else
      {
        gameObject.renderer.enabled   = true;
      }
      
    }
  }
}
