/*
 * An enemy bee that drops in from a random side carrying a rock, hovers, then throws the rock at
 * the player and flies off. Start places the bee at y 3 and spawns the rock, MoveRockAlong keeps
 * the rock 0.75 below it, and Update moves through APPEAR, PREPARE_ATTACK and FLYAWAY. A missile
 * on the bee, or the rock being destroyed while held, drops honey and sends the bee away; in the
 * cannon tutorial either event also ends the tutorial.
 */
using UnityEngine;

public class RockBee : BaseMoveObject {
    float BEE_Y = 3.0f;
    float BEE_DEST_Y;
    enum STATE {
        APPEAR,
        PREPARE_ATTACK,
        FLYAWAY
    }
    STATE myState;
    public GameObject linkRockPrefab;
    public GameObject linkHoneyPrefab;
    public GameObject linkElectricPrefab;
    GameObject myRock;
    Rock myRockScript;
    bool facingLeft;
    float myStartWaitTime;
    float myNeedToWait;
    bool prev_animating;

	// Use this for initialization
    public void Start () {
        myState = STATE.APPEAR;

        // lr is 0 or 1; with 0 the x of 1.8 to 3.3 is negated, e.g. 2.5 becomes -2.5, and the
        // sprite is mirrored.
        int lr = Random.Range(0, 2);
        float popX = Random.Range(1.8f, 3.3f);
        if ( lr == 0 ) {
            // appear from right side
            facingLeft = false;
            this.transform.localScale = new Vector3(-1, 1, 1);
            popX *= -1;
        }
        else {
            // appear from left side
            facingLeft = true;
            this.transform.localScale = Vector3.one;
        }

        // Hover height where the descent at 1 unit per second stops.
        BEE_DEST_Y = Random.Range(1f, 2.1f);

        this.transform.position = new Vector3(popX, BEE_Y, 0);

        // prepare rock
        myRock = (GameObject)Instantiate(linkRockPrefab, new Vector3(this.transform.position.x, this.transform.position.y - 0.75f, this.transform.position.z - 0.1f), Quaternion.identity);
        // The rock is positioned and its Rock script cached only if the instance exists.
        if ( myRock ) {
            MoveRockAlong();
            myRockScript = myRock.GetComponent<Rock>();
        }
	}

    /// <summary>
    /// Both branches use the same offset, so the rock stays 0.75 below and 0.1 nearer the camera
    /// whichever way the bee faces.
    /// </summary>
    void MoveRockAlong() {
        if ( !myRock ) return;
        if ( facingLeft ) {
            myRock.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 0.75f, this.transform.position.z - 0.1f);
        }
        else {
            myRock.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 0.75f, this.transform.position.z - 0.1f);
        }
    }

    public void PauseRockbee() {
        prev_animating = myPackedScript.IsAnimating();
        myPackedScript.PauseAnim();
    }

    public void ResumeRockbee() {
        if ( prev_animating ) {
            myPackedScript.UnpauseAnim();
        }
    }

	// Update is called once per frame
	void Update () {
        if ( GardenCamera.myGamePaused ) {
            return;
        }

        // When ClampObject reports true the carried rock is destroyed too and nothing else runs
        // this frame.
        if ( ClampObject() ) {
            if ( myRock ) {
                Destroy(myRock);
            }
            return;
        }

        GameClock clock = GameClock.instance;

        // In the BUBBLE stage the bee is switched to FLYAWAY every frame, so among the state
        // branches below only the fly-away move runs.
        if ( GardenCamera.myGameStage == GardenCamera.STAGE.BUBBLE ) {
            RockBeeFlyAway();
        }

        float mySpeed;
        if ( myState == STATE.APPEAR ) {
            if ( this.transform.position.y > BEE_DEST_Y ) {
                mySpeed = 1f * clock.getClockDelta();
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - mySpeed, this.transform.position.z);
                MoveRockAlong();
            }
            else {
                myState = STATE.PREPARE_ATTACK;
                // The wait is measured on GardenCamera.gBubbleTime, not the frame clock, from the
                // moment the bee reaches its hover height.
                myStartWaitTime = GardenCamera.gBubbleTime;
                // when bubble level is 30 or higher, the rockbee attacks sooner
                if ( GardenCamera.levelData.bubbleLevel >= 30 ) {
                    myNeedToWait = Random.Range(1.3f, 2.0f);
                }
                else {
                    myNeedToWait = Random.Range(1.5f, 2.8f);
                }
            }
        }
        else if ( myState == STATE.PREPARE_ATTACK ) {
            // Until the cannon tutorial has been played, the bee holds its rock here indefinitely.
            if ( !GardenCamera.tutorialPlayed && GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL &&
                    GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_CANON ) {
                return;
            }
            float elapsed = GardenCamera.gBubbleTime - myStartWaitTime;
            // A destroyed rock tests false, which is how a missile hit on the rock is detected
            // here.
            if ( myRock ) {
                if ( elapsed > myNeedToWait ) {
                    // Outside WAVE_ROCKBEE the bee leaves without throwing.
                    if ( GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_ROCKBEE ) {
                        myRockScript.ThrowRock();
                    }
                    RockBeeFlyAway();
                }
            }
            else {
                if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_CANON ) {
                    GameObject mainCam = GameObject.FindWithTag("MainCamera");
                    GardenCamera gs = mainCam.GetComponent<GardenCamera>();
                    gs.FinishTutorialMode(false);
                }
                GameObject newItem = (GameObject)Instantiate(linkHoneyPrefab,
                        new Vector3(this.transform.position.x + Random.Range(-0.1f, 0.1f), this.transform.position.y, -1),
                        Quaternion.identity);
                DropItem di = newItem.GetComponent<DropItem>();
                di.SetDropType(4);
                RockBeeFlyAway();
            }
        }
        else if ( myState == STATE.FLYAWAY ) {
            // Moves diagonally up and right at 6 units per second on each axis, and the rock,
            // while it exists, is moved along with it.
            mySpeed = 6f * clock.getClockDelta();
            this.transform.position = new Vector3(this.transform.position.x + mySpeed, this.transform.position.y + mySpeed, this.transform.position.z);
            
            if ( myRock ) {
                MoveRockAlong();
            }
        }
	}

    /// <summary>
    /// Sets the same facing scale chosen in Start, so the bee keeps its orientation while leaving.
    /// </summary>
    public void RockBeeFlyAway() {
        myState = STATE.FLYAWAY;
        if ( !facingLeft ) {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else {
            this.transform.localScale = Vector3.one;
        }
    }

    void OnTriggerEnter(Collider other) {
        // No state check here: every missile contact scores a KILLROCKBEE bonus, drops honey and
        // sets FLYAWAY again, even if the bee is already leaving.
        if ( other.tag == "Missle" ) {
            GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.KILLROCKBEE, 1);

            // The tutorial ends here only while the bee still holds its rock.
            if ( myRock && GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_CANON ) {
                GameObject mainCam = GameObject.FindWithTag("MainCamera");
                GardenCamera gs = mainCam.GetComponent<GardenCamera>();
                gs.FinishTutorialMode(false);
            }

            Destroy(other.gameObject);
            if ( linkElectricPrefab ) {
                GameObject electric = (GameObject)Instantiate( linkElectricPrefab, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.1f), Quaternion.identity );
            }

            GameObject newItem = (GameObject)Instantiate(linkHoneyPrefab,
                    new Vector3(this.transform.position.x + Random.Range(-0.1f, 0.1f), this.transform.position.y, -1),
                    Quaternion.identity);
            DropItem di = newItem.GetComponent<DropItem>();
            di.SetDropType(4);
            RockBeeFlyAway();
        }
    }
}
