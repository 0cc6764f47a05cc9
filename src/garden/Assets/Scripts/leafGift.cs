/*
 * Runs a scrolling leaf that periodically shakes while the game is in play and is hit by bubbles.
 * Update scrolls it and restarts the "shake" animation on a timer until it is shot. The first
 * bubble trigger marks it shot and, when it is within the play bounds, spawns a Gift from the
 * linked prefab. That bubble is then removed from the player's list and destroyed, and the leaf
 * plays "fall" and destroys itself when the fall ends.
 */
using UnityEngine;

/// <summary>
/// These values are passed around as ints through SetGiftType and SpawnGift, so COIN is 0 and
/// RANDOM sits at -1 outside the gift range.
/// </summary>
public enum ANIM_GIFT {
    RANDOM=-1,
    COIN=0,
    GOLDCOIN,
    BUCKET,
    EGG,
    PINE,
    LOLLIPOP,
    MILK,
    RATTLE,
    SPIDERSPRAY,
    WEBSPRAY,
    ROCKET,
    BOMB,
    CHEST,
}

public enum ANIM_REWARD {
    NOREWARD=-1,
    REWARD_ROCKET=0,
    REWARD_SPIDERSPRAY,
    REWARD_WEBSPRAY,
    REWARD_USEBUCKET,
    REWARD_EMPTYTANK,
    REWARD_LOLLIPOP,
}

public class leafGift: BaseMoveObject {
    private float myCurTime;
    public GameObject linkGiftPrefab;
    private bool beShot;
    private float SHAKE_TIME=3.5f;
    private int giftType;
    GardenCamera cameraScript;
    private bool prev_animating;

	// Use this for initialization
	void Start () {
        myCurTime= Time.time;
        myPackedScript= GetComponent<PackedSprite>();
        beShot= false;
        
        GameObject cameraobj= GameObject.FindWithTag("MainCamera");
        cameraScript= cameraobj.GetComponent<GardenCamera>();
    }

    public void SetGiftType(int t) {
        giftType = t;
    }

    public void PauseLeafGift() {
        // Remembering whether an animation was running lets ResumeLeafGift unpause only an
        // animation that was playing before the pause.
        prev_animating= myPackedScript.IsAnimating();
        myPackedScript.PauseAnim();
    }
    public void ResumeLeafGift() {
        if(prev_animating) {
            myPackedScript.UnpauseAnim();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(GardenCamera.myGamePaused) {
            return;
        }
        if(ClampObject()) {
            return;
        }

        //when Clear, Fail, or Review
        if( (int)GardenCamera.myGameStage > (int)GardenCamera.STAGE.PLAYGAME )  {
            return;
        }
        
        if(!beShot) {
            float t= GardenCamera.gBubbleTime-myCurTime;
            // The shake repeats once more than 3.5 units of gBubbleTime have passed. For example,
            // if the last shake was at 10.0, the next comes at 13.6 and resets the timer to 13.6.
            if(t > SHAKE_TIME) {
                myCurTime= GardenCamera.gBubbleTime;
                myPackedScript.PlayAnim("shake");
            }
            
            ScrollAlongX();
        }
	}

    private void StopFalling(SpriteBase sp) {
        myPackedScript.SetAnimCompleteDelegate(null);
        Destroy(gameObject);
    }

    private void DestroyBubble(GameObject bubble) {
        Bubble bubblescript= bubble.GetComponent<Bubble>();
        
        GameObject playerobj= GameObject.FindWithTag("Player");
        Player playerscript= playerobj.GetComponent<Player>();
        
        if(playerscript) {
            playerscript.RemoveBubbleFromList(bubblescript.gUniqueIdPerLevel);
        }
        
        Destroy(bubble);
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Bubble" && !beShot) {
            // Setting this first makes later bubble hits ignored and stops Update from scrolling
            // the leaf.
            beShot= true;
            // Outside this x range no gift spawns, but the bubble is still destroyed and the leaf
            // still falls.
            if(transform.position.x > -6.0f && transform.position.x < 6.5f) {
                //clicking on borders should not crash
                GameObject newgift= (GameObject)Instantiate(linkGiftPrefab, transform.position, Quaternion.identity);
                Gift giftscript= newgift.GetComponent<Gift>();
                GameGlobals ggscript= GameGlobals.instance;
                // When the save data already holds a chest, a chest gift becomes a coin.
                if(giftType == (int)ANIM_GIFT.CHEST && ggscript.save_data.hasChest) {
                    giftscript.SpawnGift((int)ANIM_GIFT.COIN);
                }
                else {
                    giftscript.SpawnGift(giftType);
                }
                if(GardenCamera.myGameStage==GardenCamera.STAGE.TUTORIAL
                    && GardenCamera.myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LEAF
                    && !GardenCamera.tutorialPlayed) {
                    
                    cameraScript.dismissTutorialNow();
                }
            }
            DestroyBubble(other.gameObject);
            
            GameAudio audioscript= GameAudio.instance;
            audioscript.Play2DSound("Rustle", 0.6f);
            // The delegate is cleared before "fall" starts and set afterwards, so StopFalling runs
            // only when the fall animation completes.
            myPackedScript.SetAnimCompleteDelegate(null);
            myPackedScript.PlayAnim("fall");
            myPackedScript.SetAnimCompleteDelegate(StopFalling);
        }
    }
}
