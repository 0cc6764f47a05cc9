/*
 * A small sprite that pops in and out by scaling and rocks side to side while it is shown. Draw
 * turns it on or off; Update then, only when the game is not paused and the renderer is on, grows
 * or shrinks the scale by the game clock's delta and swings the z rotation between 330 and 30
 * degrees. Shrinking ends with the renderer turned off, which also stops Update's animation until
 * the next Draw(true).
 */
using UnityEngine;

public class SushiFoodEmpty : MonoBehaviour {

    private bool visible = false;
	
	private float scale_direction = 0.0f;
    
    private Vector3 target_scale = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 current_scale = new Vector3(0.0f,0.0f,0.0f);
    
    private float left_angle = 330.0f;
    private float right_angle = 30.0f;
    private float target_angle = 315.0f;
    private float angle_speed = 180.0f;
    
	// Use this for initialization
	void Awake () {
        
        current_scale = Vector3.zero;
        // Awake starts the swing toward left_angle, so target_angle is always one of the two swing
        // ends when RotateSprite flips it.
        target_angle = left_angle;
		base.renderer.enabled = false;
	}

    // Update is called once per frame
    void Update() {
        
        GlobalData gd = GlobalData.instance;
        
        if (!gd.getGamePause() && base.renderer.enabled) {
            ScaleTowardsTarget();
            RotateSprite();
        }
    }
    
    public void Draw(bool flag) {

        // Calling again with the current state does nothing, so a grow or shrink already under way
        // is not restarted.
        if (flag != visible) {
            if (flag == true) {
                scale_direction = 1.0f;
                target_scale = Vector3.one;
				// The renderer must be on before Update will animate. On hide it stays on until
				// the scale reaches zero.
				base.renderer.enabled = true;
            }
            else {
                scale_direction = -1.0f;
                target_scale = Vector3.zero;
            }
            
            visible = flag;
        }
    }
    
    private void ScaleTowardsTarget() {
        
        GameClock gc = GameClock.instance;
        
        // Once the scale has reached its target there is no more to do, apart from turning the
        // renderer off after a hide.
        if (Mathf.Approximately(current_scale.x, target_scale.x) &&
           Mathf.Approximately(current_scale.y, target_scale.y) &&
           Mathf.Approximately(current_scale.z, target_scale.z)) {
            
            if (visible == false) {
				base.renderer.enabled = false;
            }
        }
        else {
        
            // The scale changes by 4 units per second of clock time. With a delta of 0.05 each
            // step is 0.2, so zero to one takes five frames.
            Vector3 temp = new Vector3(scale_direction * 4, scale_direction * 4, scale_direction * 4);
            temp *= gc.getClockDelta();
            
            current_scale += temp;

            // If any axis reaches or passes the target, all three snap to it, so the scale never
            // overshoots.
            if (((scale_direction > 0.0f &&
                 (current_scale.x >= target_scale.x || current_scale.y >= target_scale.y || current_scale.z >= target_scale.z)) ||
                 (scale_direction < 0.0f &&
                 (current_scale.x <= target_scale.x || current_scale.y <= target_scale.y || current_scale.z <= target_scale.z))) ) {
                current_scale = target_scale;
            }
            
            transform.localScale = current_scale;
        }
    }
    
    private void RotateSprite() {
        
        GameClock gc = GameClock.instance;

        // MoveTowardsAngle takes the shortest way round, so going from 330 to 30 passes through 0.
        // That is a 60-degree swing, taking a third of a second at 180 degrees per second.
        float temp = Mathf.MoveTowardsAngle(transform.eulerAngles.z, target_angle, angle_speed * gc.getClockDelta());
        
        // MoveTowardsAngle returns the target exactly once it is within one step, so this exact
        // comparison does catch arrival.
        if (temp == target_angle) {
            
            if (target_angle == left_angle) {
                target_angle = right_angle;
            }
            else if (target_angle == right_angle) {
                target_angle = left_angle;
            }
        }
        transform.eulerAngles = new Vector3(0.0f, 0.0f, temp);
    }
}
