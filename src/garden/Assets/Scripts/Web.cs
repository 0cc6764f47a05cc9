/*
 * A web that blocks bubbles while visible. Each bubble it touches is removed from the player's
 * list and destroyed, and each hit wears the web down. The hit that finds lifespan at 0 hides the
 * web and starts a timer, and a WEBSPRAY gift breaks it at once. During the WAVE_WEB stage, Update
 * shows the web again at full life once WAIT_TIME of gBubbleTime has passed. PauseWeb and
 * ResumeWeb carry the remaining wait across a pause.
 */
using UnityEngine;

public class Web : MonoBehaviour {
    private int lifespan;//due to 2, damaged, due to 1, worn out
    private Player playerscript;
    PackedSprite myPackedScript;

    public GameObject linkHitBubbleEffect;
    public GameObject linkExplosionEffect;
    private float myStartTime;
    private bool isWaitingForShown;
    
    private float WAIT_TIME= 9.0f;
    
    // Use this for initialization
    void Start () {
        GameObject playerobj= GameObject.FindWithTag("Player");
        playerscript= playerobj.GetComponent<Player>();
        myPackedScript= GetComponent<PackedSprite>();
        lifespan= BUBBLE_GLOBAL.MAX_WEBLIFE;
        myPackedScript.RevertToStatic();

        isWaitingForShown= false;
    }

    public void ShowWeb() {
        renderer.enabled= true;
        lifespan= BUBBLE_GLOBAL.MAX_WEBLIFE;
        myPackedScript.RevertToStatic();
        isWaitingForShown= false;
        // Restores the full wait, because PauseWeb may have shortened WAIT_TIME.
        WAIT_TIME= 9.0f;
        myStartTime= GardenCamera.gBubbleTime;
    }

    public void HideWeb() {
        renderer.enabled= false;
        isWaitingForShown= false;
        lifespan= 0;
    }

    public void PauseWeb() {
        if(isWaitingForShown) {
            // Stores the remaining wait. For example, pausing 4 units into the wait sets WAIT_TIME
            // to 5.
            WAIT_TIME= 9.0f - (GardenCamera.gBubbleTime - myStartTime);
        }
    }

    public void ResumeWeb() {
        if(isWaitingForShown) {
            // Restarts the timer so the stored remainder is counted from the moment of resuming.
            myStartTime= GardenCamera.gBubbleTime;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(GardenCamera.myGamePaused) {
            return;
        }

        // Outside the WAVE_WEB stage the timer is never checked, so a hidden web stays hidden.
        if(GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_WEB) {
            return;
        }

        if(isWaitingForShown) {
            float t= GardenCamera.gBubbleTime - myStartTime;
            if(t>=WAIT_TIME) {
                ShowWeb();
            }
        }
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
        // A hidden web ignores all contacts, so a broken web lets bubbles through.
        if(renderer.enabled) {
            if(other.tag == "Bubble") {
                Bubble bub= other.gameObject.GetComponent<Bubble>();
                // Looks the player up again if the reference from Start is missing.
                if(!playerscript) {
                    GameObject playerobj= GameObject.FindWithTag("Player");
                    playerscript= playerobj.GetComponent<Player>();
                }
                
                if(playerscript) {
                    playerscript.RemoveBubbleFromList(bub.gUniqueIdPerLevel);
                }
                
                DestroyBubble(other.gameObject);
                // The effect is placed 0.1 lower in z than the web.
                Instantiate(linkHitBubbleEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity);

                // A web with no life left breaks on this hit rather than counting down further.
                if(lifespan==0) {
                    isWaitingForShown= true;
                    renderer.enabled= false;
                    myStartTime= GardenCamera.gBubbleTime;
                }
                else {
                    lifespan--;
                }

                // Checked after the decrement. A hit leaving 2 plays animation 0 (damaged), a hit
                // leaving 1 plays animation 1 (worn out), and a broken web stays at 0 and matches
                // neither.
                if(lifespan==2) {
                    myPackedScript.PlayAnim(0);
                }
                else if(lifespan==1) {
                    myPackedScript.PlayAnim(1);
                }

            }
            else if(other.tag == "Gift") {
                Gift giftscript= other.gameObject.GetComponent<Gift>();
                if(giftscript.giftType == (int)ANIM_GIFT.WEBSPRAY) {
                    // Breaks the web at once, whatever life it had left, and starts the same wait
                    // as wearing out.
                    lifespan= 0;//0 is destroyed
                    renderer.enabled= false;
                    isWaitingForShown= true;
                    myStartTime= GardenCamera.gBubbleTime;

                    Instantiate(linkExplosionEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.1f), Quaternion.identity);
                }
            }
        }
    }
}
