/*
 * Flies a fired Missle in a straight line at ten times the given direction per unit of clock
 * delta, unless the game is paused. Once ClampObject reports true, it stops moving, and during an
 * unplayed cannon tutorial it resets the player's cannon tutorial.
 */
using UnityEngine;
public class Missle : BaseMoveObject
{
	public void setupMissleStartSpeed( Vector3 pos, Vector3 dir, float missleangle )
	{
		// A direction of (0.6, 0.8) gives a speed of (6, 8).
		mySpeed.x =   dir.x * 10;
		mySpeed.y =   dir.y * 10 ;
		transform.position = pos;
		transform.localEulerAngles = new Vector3( 0f, 0f, missleangle ); 
	}
	void Update()
	{
		if (GardenCamera.myGamePaused)
            return;
		if(ClampObject())
		{
			if(GardenCamera.tutorialPlayed== false && GardenCamera.myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_CANON ){
				GameObject player_go = GameObject.FindWithTag("Player");
		        if(player_go){ 
			        Player player = player_go.GetComponent<Player>();
					player.resetPlayerCanonTutorial();
				}
				
			}
			return;
		}
		GameClock clock = GameClock.instance;
		float dis_x = mySpeed.x * clock.getClockDelta();
		float dis_y = mySpeed.y * clock.getClockDelta();
		transform.Translate( new Vector3( dis_x, dis_y, 0 ),  Space.World );
		
    }
}
