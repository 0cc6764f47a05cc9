/*
 * Data for one timed spawn: when and where, normal or deep, its period, and a list of types per
 * depth.
 */
using UnityEngine;

//============================================================================
// Spawn trigger
//============================================================================
public class spawnDef
{
  //---------------------------------------------------------------------------

  public enum DEPTH_TYPE { NORMAL, DEEP };

  //---------------------------------------------------------------------------

  public int[] _type = new int[BUBBLE_GLOBAL.TOTAL_FRUIT_DEPTH];        //0-Normal   1-Deep   //Modify this for more depth
  public float _time; 
  public Vector3 _pos; 
  public spawnDef.DEPTH_TYPE _depth;
  public PERIOD _period;

  //---------------------------------------------------------------------------

  public spawnDef( float t, Vector3 p, spawnDef.DEPTH_TYPE d, PERIOD s)
  {
    _time                     = t;
    _pos                      = p;
    _depth                    = d;
    _period                   = s; 

    // Each slot of _type, sized by BUBBLE_GLOBAL.TOTAL_FRUIT_DEPTH at construction, starts at -1
    // until the caller fills it.
    for( int i = 0; i < BUBBLE_GLOBAL.TOTAL_FRUIT_DEPTH; i++)
    {
      _type[i]                = -1;
    }
  }
}
