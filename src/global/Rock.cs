/*
 * A rock that a RockBee carries and throws: ThrowRock aims it just below the player, Update flies
 * it there with spin and growing speed, and a missile hit in OnTriggerEnter scores a bonus, shows
 * an explosion and removes both objects. PauseRock and ResumeRock restart the animation only if it
 * was running before the pause.
 */
using UnityEngine;

public class Rock : BaseMoveObject {
    enum STATE {
        NOTHING,
        THROWOUT,
        BLOWUP
    }

    STATE myState;
    public GameObject linkExplosionEffect;
    bool prev_animating;

	// Use this for initialization
	void Awake () {
        myState = STATE.NOTHING;
        SphereCollider col = transform.GetComponent<SphereCollider>();
        col.enabled = true;
	}

    public void PauseRock() {
        prev_animating = myPackedScript.IsAnimating();
        myPackedScript.PauseAnim();
    }

    public void ResumeRock() {
        if ( prev_animating ) {
            myPackedScript.UnpauseAnim();
        }
    }
    /// <summary>
    /// Grows by 0.2% each thrown frame; after 100 frames it is about 1.22, so the rock speeds up as
    /// it flies.
    /// </summary>
    float speedup = 1f;

	// Update is called once per frame
	void Update () {
        if ( GardenCamera.myGamePaused ) {
            myPackedScript.PauseAnim();
            return;
        }

        if ( ClampObject() ) {
            return;
        }

        GameClock clock = GameClock.instance;
        if ( myState == STATE.THROWOUT ) {
            // Progress never reaches 1: the rock is destroyed at 90% of the path, before it lands
            // on the aim point.
            if ( myFlyProgress < 0.9f ) {
                speedup *= 1.002f;
                myFlyProgress += clock.getClockDelta() * speedup;
                // Spins clockwise at one full turn per second of game clock.
                this.transform.Rotate(0f, 0, -360f * clock.getClockDelta(), Space.Self);
                this.transform.position = Vector3.Lerp( myFlyFrom, myFlyTo, myFlyProgress );
            }
            else {
                Destroy(this.gameObject);
            }
        }
	}

    public void ThrowRock() {
        myState = STATE.THROWOUT;
        myFlyFrom = this.transform.position;
        GameObject playerObj = GameObject.FindWithTag("Player");
        myFlyTo = new Vector3(playerObj.transform.position.x, playerObj.transform.position.y - 1.2f, playerObj.transform.position.z);
        myFlyProgress = 0;
    }

    void OnTriggerEnter(Collider other) {
        // The BLOWUP check stops a second missile contact from scoring the bonus twice.
        if ( other.tag == "Missle" && myState != STATE.BLOWUP ) {
            myState = STATE.BLOWUP;
            GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.KILLROCKBEE, 1);
            GameAudio gameAudio = GameAudio.instance;
            gameAudio.Play2DSound("Explosion", 1f);

            if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_CANON ) {
                GameObject mainCam = GameObject.FindWithTag("MainCamera");
                GardenCamera gs = mainCam.GetComponent<GardenCamera>();
                gs.FinishTutorialMode(false);
            }
            SphereCollider col = transform.GetComponent<SphereCollider>();
            col.enabled = false;

            // The explosion sits 0.1 above the rock and slightly nearer the camera.
            Instantiate( linkExplosionEffect, new Vector3(this.transform.position.x, this.transform.position.y + 0.1f, this.transform.position.z - 0.01f), Quaternion.identity );
            Destroy( other.gameObject );
            Destroy( this.gameObject );
        }
    }
}
