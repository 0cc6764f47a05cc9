/*
 * Fades a white packed sprite out while growing it, then destroys its object, advancing only on
 * the game clock and never while the game is paused.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour {	
	private PackedSprite	myPackedSprite;
	private float			fadeAlpha;
	private float			fadeScale;
	private float			fadeRate = 3.0f;

	// Use this for initialization
	void Start () {
		myPackedSprite = (PackedSprite)GetComponent(typeof(PackedSprite));
		fadeAlpha = 0.8f;
		fadeScale = 0.3f;
		myPackedSprite.SetColor(new Color(1.0f, 1.0f, 1.0f, fadeAlpha));
		transform.localScale = new Vector3(fadeScale, fadeScale, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if( GardenCamera.myGamePaused ) return;
		
		// Applies the previous frame's values before stepping them, so the first frame shows the
		// start values.
		myPackedSprite.SetColor(new Color(1.0f, 1.0f, 1.0f, fadeAlpha));
		transform.localScale = new Vector3(fadeScale, fadeScale, 1.0f);
		GameClock myClock = GameClock.instance;
		// Alpha falls 3 per clock second from 0.8, reaching 0.05 after 0.25 s, when scale has
		// grown from 0.3 to 1.2.
		fadeAlpha -= fadeRate * myClock.getClockDelta();
		fadeScale += fadeRate * 1.2f * myClock.getClockDelta();
		if( fadeAlpha < 0.05f ) Destroy(gameObject);
	}
}
