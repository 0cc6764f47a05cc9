/*
 * A spider enemy that crawls down toward a target fruit, steals it and climbs away, unless
 * isMouseSingleClicked fires on it first. Its behaviour is a state machine in Update keyed on
 * spiderStage; sprite animation-complete callbacks carry it from the hit animation into FLEET and
 * from blinking into CRAWLBACK. SetCrawlTarget gives the fruit and the stop height, and
 * OnTriggerEnter can also start a theft on touching a fruit. In the spider tutorial, reaching a
 * stealable fruit freezes every spider in TUTORIALPAUSE until the arrowed one is clicked.
 */
using UnityEngine;

public class Spider : BaseMoveObject {
    enum STAGE {
        BLINK,
        CRAWL,
        CRAWLBACK,
        STEALFRUIT,
        READYTOFLEET,
        FLEET,
        TUTORIALPAUSE
    }
    
    STAGE spiderStage;
    /// <summary>
    /// Replaced in Start by a random 0.3 to 0.6 units per second of descent.
    /// </summary>
    float crawlspeed = 0.5f;
    FruitSimple targetFruit;
    Vector3 crawlTo;
    GardenCamera cameraScript;
    public GameObject linkElectricPrefab;
    public GameObject linkHoneyPrefab;
    /// <summary>
    /// Limits each spider to at most one honey drop.
    /// </summary>
    bool hasSpawnedHoney;
    bool prev_animating;
    // Use this for initialization
	void Awake () {
        spiderStage = STAGE.CRAWL;

        myPackedScript = this.GetComponent<PackedSprite>();
        myPackedScript.PlayAnim("crawl");
        hasSpawnedHoney = false;
	}

    void Start() {
        GameObject mainCam = GameObject.FindWithTag("MainCamera");
        cameraScript = mainCam.GetComponent<GardenCamera>();
        hasSpawnedHoney = false;

        crawlspeed = Random.Range(0.3f, 0.6f);
    }

    void nextTutorialMsg() {
        cameraScript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_SPIDERSPRAY_CONT", "TXID_INFO_SPIDERSPRAY_CONT", false, false, 1, -4f, false);
    }

    public void PauseSpider() {
        prev_animating = myPackedScript.IsAnimating();
        myPackedScript.PauseAnim();
    }

    public void ResumeSpider() {
        if ( prev_animating ) {
            myPackedScript.UnpauseAnim();
        }
    }

    void SpawnShockEffect() {
        GameAudio gameAudio = GameAudio.instance;
        gameAudio.Play2DSound("Shock", 1f);
        if ( linkElectricPrefab ) {
            GameObject electric = (GameObject)Instantiate( linkElectricPrefab, new Vector3(this.transform.position.x, this.transform.position.y + 0.1f, this.transform.position.z - 0.1f), Quaternion.identity );
            electric.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        }
    }

	// Update is called once per frame
	void Update () {
        if ( GardenCamera.myGamePaused ) {
            return;
        }

        // When ClampObject reports true the fruit target is dropped and nothing else runs this
        // frame.
        if ( ClampObject() ) {
            targetFruit = null;
            return;
        }

        GameClock clock = GameClock.instance;
        // This check comes first, so a paused tutorial spider stays frozen even at game over; a
        // click on the arrowed spider sends it off, toggles the spider spray inventory entry,
        // points the arrow at it and shows the next tutorial message.
        if ( spiderStage == STAGE.TUTORIALPAUSE ) {
            if ( isMouseSingleClicked(1f) && GardenCamera.tutorialArrowTarget == this.gameObject ) {
                SpawnShockEffect();
                CrawlAway();
                GameObject invObj = GameObject.FindWithTag("Inventory");
                GuiInventory gi = invObj.GetComponent<GuiInventory>();
                gi.ToggleInventory(ANIM_GIFT.SPIDERSPRAY, true);
                cameraScript.EnableTutorialArrow(gi.GetInventoryGameObject( ANIM_GIFT.SPIDERSPRAY ), Vector3.zero);
                nextTutorialMsg();
            }
            return;
        }
        else if ( GardenCamera.myGameStage >= GardenCamera.STAGE.GAMEOVER ) {
            float ySpeed = 3f * clock.getClockDelta();
            transform.Translate(Vector3.up * ySpeed);
        }
        else if ( spiderStage == STAGE.BLINK ) {
            // Despite its name, xSpeed holds the new x position: the spider drifts left with the
            // scrolling ground.
            float xSpeed = this.transform.position.x - GardenCamera.myScrollingSpeed * clock.getClockDelta();
            this.transform.position = new Vector3(xSpeed, this.transform.position.y, this.transform.position.z);
        }
        else if ( spiderStage == STAGE.CRAWL ) {
            // spider is crawling down, if mouse is pressed, we kill it
            if ( isMouseSingleClicked(1f) ) {
                if ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER && !GardenCamera.tutorialPlayed ) {
                    if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.tutorialArrowTarget == this.gameObject &&
                         spiderStage == STAGE.TUTORIALPAUSE ) {
                        SpawnShockEffect();
                        myPackedScript.PlayAnim("hit");
                        myPackedScript.SetAnimCompleteDelegate(CrawlAwayDelegate);
                        spiderStage = STAGE.READYTOFLEET;
                        GameObject invObj = GameObject.FindWithTag("Inventory");
                        GuiInventory gi = invObj.GetComponent<GuiInventory>();
                        gi.ToggleInventory(ANIM_GIFT.SPIDERSPRAY, true);
                        cameraScript.EnableTutorialArrow(gi.GetInventoryGameObject( ANIM_GIFT.SPIDERSPRAY ), Vector3.zero);
                        nextTutorialMsg();
                    }
                }
                else {
                    // Outside an unplayed spider tutorial a click kills the crawling spider;
                    // CrawlAwayDelegate fires when the hit animation finishes and starts the
                    // escape.
                    SpawnShockEffect();
                    SpawnHoney();
                    myPackedScript.PlayAnim("hit");
                    myPackedScript.SetAnimCompleteDelegate(CrawlAwayDelegate);
                    spiderStage = STAGE.READYTOFLEET;
                }
            }
            else {
                float xSpeed = this.transform.position.x - GardenCamera.myScrollingSpeed * clock.getClockDelta();
                float ySpeed = this.transform.position.y - crawlspeed * clock.getClockDelta();

                // Stops when the next step would land within 0.15 of crawlTo.y: with y 2.1, target
                // 2.0, speed 0.5 and a 0.02 delta the next y is 2.09, 0.09 away, so it stops
                // without taking that step.
                if ( Mathf.Abs(ySpeed - crawlTo.y) < 0.15f ) {
                    if ( targetFruit && targetFruit.canBeStolen() ) {
                        if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER ) {
                            Object[] spiders = Object.FindObjectsOfType(typeof(Spider));
                            foreach ( Spider cspider in spiders ) {
                                cspider.spiderStage = STAGE.TUTORIALPAUSE;
                            }
                        }
                        else {
                            spiderStage = STAGE.STEALFRUIT;
                            targetFruit.setFruitStolen();
                            myPackedScript.PlayAnim("hold");
                        }
                    }
                    else {
                        // The fruit is gone or cannot be stolen, so the spider blinks and then
                        // climbs back empty-handed.
                        StartBlinking();
                    }

                    // Moving the stop height to 7 keeps this branch from firing again on later
                    // frames.
                    crawlTo = new Vector3(this.transform.position.x, 7, this.transform.position.z);
                }
                else {
                    this.transform.position = new Vector3(xSpeed, ySpeed, this.transform.position.z);
                }
            }
        }
        else if ( spiderStage <= STAGE.CRAWLBACK ) {
            float xSpeed = this.transform.position.x - GardenCamera.myScrollingSpeed * clock.getClockDelta();
            float ySpeed = this.transform.position.y + 1.0f * clock.getClockDelta();
            this.transform.position = new Vector3(xSpeed, ySpeed, this.transform.position.z);
        }
        else if ( spiderStage == STAGE.STEALFRUIT ) {
            // fly away with the fruit
            if ( isMouseSingleClicked(1f) ) {
                // When spider is killed when holding the fruit.
                SpawnShockEffect();
                SpawnHoney();
                // Releases the carried fruit before switching to READYTOFLEET.
                targetFruit.releaseStolenFruit();
                myPackedScript.PlayAnim("hit");
                myPackedScript.SetAnimCompleteDelegate(CrawlAwayDelegate);
                spiderStage = STAGE.READYTOFLEET;
                if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER ) {
                    cameraScript.DisableTutorialArrow();
                }
            }
            else {
                float xSpeed = this.transform.position.x - GardenCamera.myScrollingSpeed * clock.getClockDelta();
                // The spider climbs at 1 unit per second while drifting with the scroll.
                float ySpeed = this.transform.position.y + 1.0f * clock.getClockDelta();
                this.transform.position = new Vector3(xSpeed, ySpeed, this.transform.position.z);
            }
        }
        else if ( spiderStage == STAGE.READYTOFLEET ) {
            // Only drifts while the hit animation plays; CrawlAwayDelegate moves it on to FLEET.
            float xSpeed = this.transform.position.x - GardenCamera.myScrollingSpeed * clock.getClockDelta();
            this.transform.position = new Vector3(xSpeed, this.transform.position.y, this.transform.position.z);
        }
        else if ( spiderStage == STAGE.FLEET ) {
            // Translate uses local axes, so this climbs along the spider's own up direction.
            float ySpeed = 3f * clock.getClockDelta();
            transform.Translate(Vector3.up * ySpeed);
        }
	}

    void CrawlAwayDelegate( SpriteBase sp ) {
        // Clearing the delegate first stops a later animation from triggering CrawlAway again.
        myPackedScript.SetAnimCompleteDelegate(null);
        CrawlAway();
    }

    void StartBlinking() {
        spiderStage = STAGE.BLINK;
        myPackedScript.PlayAnim("blink");
        myPackedScript.SetAnimCompleteDelegate(StopBlinking);
    }

    /// <summary>
    /// Runs when the blink animation completes; a blinking spider still earns a KILLSPIDER bonus
    /// before it climbs back.
    /// </summary>
    void StopBlinking( SpriteBase sp ) {
        GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.KILLSPIDER, 1);
        spiderStage = STAGE.CRAWLBACK;
        myPackedScript.SetAnimCompleteDelegate(null);
        myPackedScript.PlayAnim("crawl");
    }

    void OnTriggerEnter(Collider other) {
        // Runs in any stage, so touching a fruit can start a theft or a blink without reaching
        // crawlTo first.
        if ( other.tag == "Fruit" ) {
            FruitSimple fruit = other.gameObject.GetComponent<FruitSimple>();

            if ( fruit.canBeStolen() ) {
                if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER ) {
                    Object[] spiders = Object.FindObjectsOfType(typeof(Spider));
                    foreach ( Spider cspider in spiders ) {
                        cspider.spiderStage = STAGE.TUTORIALPAUSE;
                    }
                    // The tutorial arrow points at this spider, the one whose click resumes the
                    // tutorial.
                    cameraScript.EnableTutorialArrow(this.gameObject, new Vector3(0f, 0f, 0f));
                }
                else {
                    spiderStage = STAGE.STEALFRUIT;
                    targetFruit = fruit;
                    fruit.setFruitStolen();
                    myPackedScript.PlayAnim("hold");
                }
            }
            else {
                StartBlinking();
            }
        }
    }

    /// <summary>
    /// Drives the spider off from outside: a fruit being carried is released, honey may drop, and
    /// the hit animation leads to FLEET. A spider already fleeing is left alone.
    /// </summary>
    public void ExpellSpider() {
        if ( spiderStage == STAGE.FLEET ) {
            return;
        }

        // Both branches call SpawnHoney; the only difference is releasing the fruit.
        if ( spiderStage == STAGE.STEALFRUIT && targetFruit ) {
            targetFruit.releaseStolenFruit();
            SpawnHoney();
        }
        else {
            SpawnHoney();
        }
        myPackedScript.PlayAnim("hit");
        myPackedScript.SetAnimCompleteDelegate(CrawlAwayDelegate);
        spiderStage = STAGE.READYTOFLEET;
        if ( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER ) {
            cameraScript.DisableTutorialArrow();
        }
    }

    void CrawlAway() {
        // The FLEET guard makes the Spiders tally and the bonus count once per spider.
        if ( spiderStage == STAGE.FLEET ) {
            return;
        }
        GameGlobals gg = GameGlobals.instance;
        gg.AddToTrackedItem("Spiders", 1);

        GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.KILLSPIDER, 1);
        myPackedScript.PlayAnim("crawl");
        spiderStage = STAGE.FLEET;
    }

    public void SetCrawlTarget( FruitSimple fruit ) {
        targetFruit = fruit;
        // The stop height is the fruit's current y; z is fixed at -0.1 and plays no part in the
        // crawl test.
        crawlTo = new Vector3(fruit.transform.position.x, fruit.transform.position.y, -0.1f);
    }

    void SpawnHoney() {
        // Random.Range with ints excludes the upper bound, giving 0 to 9, so honey drops on about
        // one call in ten.
        int spawnRand = Random.Range(0, 10);
        if ( spawnRand == 1 && !hasSpawnedHoney ) {
            if ( linkHoneyPrefab ) {
                GameObject newHoney = (GameObject)Instantiate(linkHoneyPrefab,
                        new Vector3(this.transform.position.x + Random.Range(-0.1f, 0.1f), this.transform.position.y, -1),
                        Quaternion.identity);
                DropItem di = newHoney.GetComponent<DropItem>();
                di.SetDropType(4);
                hasSpawnedHoney = true;
            }
        }
    }
}
