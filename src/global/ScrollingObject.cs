/*
 * Scrolls an object left with the global scroll speed plus its own extra speed, and at x -13.38
 * either wraps it back to 13.38 or destroys it, as chosen through SetScrollingAttr.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour {
    float speed;
    bool scrollaround = true;
	// Use this for initialization
    public void SetScrollingAttr( float x, bool around ) {
        speed = x;
        scrollaround = around;
    }
	
	// Update is called once per frame
	void Update () {
        if ( GardenCamera.myGamePaused ) {
            return;
        }

        // The edge test runs before this frame's move, so the object can pass the edge by one
        // frame's movement.
        if ( this.transform.position.x < -13.38f ) {
            if ( scrollaround ) {
                this.transform.position = new Vector3(13.38f, this.transform.position.y, this.transform.position.z);
            }
            else {
                Destroy(this.gameObject);
            }
        }

        if ( GardenCamera.myScrollingSpeed != 0 ) {
            GameClock clock = GameClock.instance;
            float mySpeed = (GardenCamera.myScrollingSpeed + speed) * clock.getClockDelta();
            transform.Translate(Vector3.left * mySpeed);
        }
	}
}
