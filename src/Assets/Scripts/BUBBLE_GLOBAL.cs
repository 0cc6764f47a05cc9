using UnityEngine;

public class spawnMisc
{
  public int type;
  public int minimum;

  public spawnMisc( int t, int c )
  {
    type          = t;
    minimum       = c;
  }
}

// ------------------------------------------------------------------

public class BUBBLE_GLOBAL
{
  public static int TOTAL_FRUIT_DEPTH = 6;
  public static float Z_ELEMENT;           //Basically all the bubbles are in this Z level

  //---------------------------------------------------------------- Models
  public static float CAR_POSY = -0.3f;     //Y level of the cart
  public static float BAR_LEFT = 0.97f;     //Leftmost of the bar at the center top sides (BAD, reliest on image edges!)
  public static float BAR_TOP  = 10.45f;    //Y level of the bar height
  public static float BAR_NOWAVE_LENGTH = 0.50f;
  public static float BAR_WAVE_LENGTH = 0.10f;
  public static float GROUND_LEVEL = -2.44f; //ground level of the grass
  public static float SHADOW_OFFSET = 0.42f; //how much to offest to occlude the ground.
  public static int MAX_CARTHEALTH = 5;     //Fade away when this zero
  public static float MAX_SCROLLINGSPEED = 0.5f;    //Just to cap it off
  public static int PIE_START_INDEX = 6;    //Rest of the fruits are green

  public static float LOW_TREE      = +2.70f;
  public static float LOW_MID_TREE  = +3.70f;
  public static float FLOWER_MID_TREE = 4.35f;
  public static float GIFT_MID_TREE = 4.50f;
  public static float GIFT_HIGH_TREE= 4.80f;
  public static float HIGH_TREE     = 5.2f;

  public static int MAX_EXPLODEBUBBLES  = 4;
  public static float BEE_Y             = -0.4f;
  public static float MAX_FREEZETIME    = 3.0f;

  public static int MAX_BASKETFRUITS  = 5;
  public static float Z_SPIDER = -0.6f;
  public static float Z_UI = -1.0f;
  public static float CANONSCALE = 0.9f;
  public static int MAX_WEBLIFE = 3;

  public static int CARFIX_PRICE    = 500;

}
