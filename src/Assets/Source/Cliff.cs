/*
 * Scrolls a backdrop leftward at the global maximum scrolling speed times the game clock delta
 * while its moving flag is set, and skips frames while the game is paused.
 */
using UnityEngine;

public class Cliff : MonoBehaviour {

	private bool				isMoving;
	private float				X_LEFT = -19.2f;
	private float				X_RIGHT = 8.0f;



	// Use this for initialization
	void Start () {
		isMoving = false; 
		transform.position = new Vector3(X_RIGHT,-1.1f,2.4f);
	}
	
	// Update is called once per frame
	void Update () {
		if (GardenCamera.myGamePaused) {
			return;
		}
		// Reaching X_LEFT clears the flag every frame, so only StartMoving, which resets x to 6.3,
		// starts it again.
		if (transform.position.x <= X_LEFT) {
			isMoving = false;
			return;
		}
		if (isMoving) {
			GameClock gc = GameClock.instance;
			float offset = BUBBLE_GLOBAL.MAX_SCROLLINGSPEED * gc.getClockDelta();
			transform.Translate(Vector3.left * offset);
		}
	}

	public void StartMoving() {
		isMoving = true;
		transform.position = new Vector3(X_RIGHT-1.7f,-1.1f,2.4f);
	}

	public void MoveIn(){
		isMoving = true;
	}

	public void StopMoving() {
		isMoving = false;
	}
}
