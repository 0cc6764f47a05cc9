/*
 * Scrolls the object left at GardenCamera.myScrollingSpeed times xfactor per clock delta, unless
 * paused or clamped.
 */
using UnityEngine;
public class MoveObject : BaseMoveObject
{
	[HideInInspector]
	public float xfactor = 1f;
	    
    void Update()
    {
    	if (GardenCamera.myGamePaused)
            return;
		if(ClampObject())
			return;
		GameClock clock = GameClock.instance;
	    float dis = GardenCamera.myScrollingSpeed * xfactor * clock.getClockDelta();
		transform.Translate(Vector3.left * dis,  Space.World);
		
    }
}
