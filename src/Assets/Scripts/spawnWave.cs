/*
 * Data for one wave trigger: the kind of wave and the time it starts.
 */
using UnityEngine;

//============================================================================
// Wave trigger
//============================================================================
public class spawnWave
{
  //---------------------------------------------------------------------------

  public enum WAVE_TYPE { FLOWER, ROCKBEE, WEB, SPIDER };

  //---------------------------------------------------------------------------

  public WAVE_TYPE _wavetype;
  public float _startat;

  //---------------------------------------------------------------------------

  public spawnWave (WAVE_TYPE w, float t)
  {
    _wavetype                 = w;
    _startat                  = t;
  }

  /// <summary>
  /// A wave given no start time begins at time 0.
  /// </summary>
  public spawnWave (WAVE_TYPE w)
  {
    _wavetype                 = w;
    _startat                  = 0.0f;
  }

}
