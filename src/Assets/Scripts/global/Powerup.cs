/*
 * A powerup drifts along X until the player clicks inside its scaled sprite bounds, then flies
 * toward the player's basket. An accepted click appends the powerup's type to
 * Player.myAppliedPowerup, changes the tank colour and spawns a burst effect. The effect is kept
 * in iceBroken so pause and resume can reach its animation, and it destroys itself when that
 * animation completes. Update drives the one-way change from INAIR to FLYING, and SpawnPowerup
 * must run first because it assigns myPackedScript.
 */
using UnityEngine;

public class Powerup : BaseMoveObject {
    public GameObject linkExplosionEffect;
    GameObject iceBroken;
    public enum POWERTYPE {
        NONE = -1,
        POWER_ORANGE = 0,
        POWER_STRAWBERRY = 1,
        POWER_APPLE = 2,
        POWER_GRAPE = 3,
        POWER_BOMB = 4
    }
    /// <summary>
    /// Cast directly from the int passed to SpawnPowerup, so callers must pass values 0 to 4.
    /// </summary>
    POWERTYPE myType;

    public enum STAGE {
        INAIR,
        FLYING
    }
    /// <summary>
    /// Starts as INAIR and switches to FLYING on the first accepted click; no shown code switches
    /// it back.
    /// </summary>
    STAGE myStage;
    float myStartTimeHasPowerup;

    public void SpawnPowerup(int type) {
        myStage = STAGE.INAIR;
        // The same int also picks the animation index, so passing 2 plays animation 2 and sets
        // POWER_APPLE.
        myType = (POWERTYPE)type;

        myPackedScript = this.GetComponent<PackedSprite>();
        myPackedScript.PlayAnim(type);
    }

    /// <summary>
    /// Registered as the effect's anim-complete delegate. Clearing the field afterwards makes pause
    /// and resume skip the destroyed effect.
    /// </summary>
    void DestroyIce(SpriteBase sp) {
        if ( iceBroken != null ) {
            Destroy(iceBroken.gameObject);
            iceBroken = null;
        }
    }

    /// <summary>
    /// Only the effect animation is paused here; the powerup's own movement stops through the
    /// myGamePaused check in Update.
    /// </summary>
    public void PausePowerup() {
        if ( iceBroken != null ) {
            PackedSprite ps = iceBroken.GetComponent<PackedSprite>();
            ps.PauseAnim();
        }
    }

    public void ResumePowerup() {
        if ( iceBroken != null ) {
            PackedSprite ps = iceBroken.GetComponent<PackedSprite>();
            ps.UnpauseAnim();
        }
    }

    public override bool isMouseSingleClicked( float factor ) {
        if ( GardenCamera.myGameStage >= GardenCamera.STAGE.GAMEOVER ) {
            return false;
        }
        if ( Input.GetMouseButtonDown(0) ) {
            // for mouse click detection of fruits
            float fruit_half_width = myPackedScript.width * this.transform.localScale.x * factor / 2;
            float fruit_half_height = myPackedScript.height * this.transform.localScale.y * factor / 2;
            float x0 = this.transform.position.x - fruit_half_width; // left bound
            float x1 = this.transform.position.x + fruit_half_width; // right bound
            float y0 = this.transform.position.y + fruit_half_height; // top bound
            float y1 = this.transform.position.y - fruit_half_height; // bottom bound
            Vector3 pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            if ( pos.x > x0 && pos.x < x1 && pos.y < y0 && pos.y > y1 ) {
                bool canUsePowerup = true;
                // During the unplayed powerup tutorial water is ignored; otherwise zero water
                // rejects the click silently.
                if ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_POWERUP && !GardenCamera.tutorialPlayed ) {
                    canUsePowerup = true;
                }
                else {
                    if ( Player.Water == 0 ) {
                        // no more water, we cannot use the powerup anymore
                        canUsePowerup = false;
                    }
                }

                if ( canUsePowerup ) {
                    GameAudio gameAudio = GameAudio.instance;
                    gameAudio.Play2DSound("Beep12", 0.8f);

                    GameObject playerObj = GameObject.FindWithTag("Player");
                    Player ps = playerObj.GetComponent<Player>();
                    bool acceptProc = false;
                    // In the tutorial, a click counts only once the panel has finished sliding.
                    // Otherwise it returns false after the beep, and the powerup stays INAIR so a
                    // later click can retry.
                    if ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_POWERUP && !GardenCamera.tutorialPlayed ) {
                        GameObject tp = GameObject.FindGameObjectWithTag("TutorialPanel");
                        if ( tp ) {
                            TutorialPanel tutorialpanel = tp.GetComponent<TutorialPanel>();
                            if ( tutorialpanel.IfDoneSliding() ) {
                                tutorialpanel.SlideToOffscreen();
                                GameObject mainCam = GameObject.FindWithTag("MainCamera");
                                GardenCamera gs = mainCam.GetComponent<GardenCamera>();
                                gs.DisableTutorialArrow();
                                ps.ResumeSpawn(true);
                                acceptProc = true;
                            }
                        }
                    }
                    else {
                        // add powerup
                        acceptProc = true;
                    }
                    if ( acceptProc ) {
                        GardenCamera.mouseClickToken = true;
                        // Each accepted click appends the type, so the list can hold duplicates.
                        Player.myAppliedPowerup.Add((int)myType);
                        ps.PowerupChangeTankColor();
                        
                        // Spawned at the powerup's current position.
                        iceBroken = (GameObject)Instantiate( linkExplosionEffect, this.transform.position, Quaternion.identity );
                        PackedSprite ps2 = iceBroken.GetComponent<PackedSprite>();
                        ps2.SetAnimCompleteDelegate(DestroyIce);
                    }
                    return acceptProc;
                }
            }
        }

        return false;
    }

	// Update is called once per frame
    void Update () {
        if ( GardenCamera.myGamePaused ) {
            return;
        }

        // When ClampObject returns true, the frame ends before any stage logic runs.
        if ( ClampObject() ) {
            return;
        }

        // Past FINALE the powerup neither moves nor reacts to clicks.
        if ( GardenCamera.myGameStage > GardenCamera.STAGE.FINALE ) {
            return;
        }

        if ( myStage == STAGE.INAIR ) {
            ScrollAlongX();

            if ( isMouseSingleClicked(1f) ) {
                myStage = STAGE.FLYING;
                GameObject playerObj = GameObject.FindWithTag("Player");
                Player ps = playerObj.GetComponent<Player>();
                // The basket position is read once, at the moment of the click.
                setupFlying( ps.GetBasketPos(), 3f );
            }
        }
        else if ( myStage == STAGE.FLYING ) {
            animateFlying();
        }
	}
}
