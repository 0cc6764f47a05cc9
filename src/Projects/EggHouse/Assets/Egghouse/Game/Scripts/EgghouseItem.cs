/*
 * Turns a sprite into a counted item. When it is a UI item, the player can press it, drag it onto
 * a Fuzzball, and then watch it fly back to its home position. SetupItem must run after Awake has
 * built the count label: it picks the sprite frame, records the home position and decides whether
 * the count shows. Each frame, Update either moves the fly-back animation on or reads the mouse.
 * The static EgghouseGame.itemPicked flag allows only one item to be held at a time. Dropping an
 * egg asks EgghouseGame for a free pillow. Dropping anything else resumes every Fuzzball and, if
 * one is active, takes one unit from the shared level data and hands the item to it.
 */
using UnityEngine;

public class EgghouseItem : MonoBehaviour {
	// up to object to decide whether need to display number
	bool needNumberDisplay;
	
	// whether this is item on egghouse
	bool isUiItem = false;
	
	// fill in using EgghouseGame.GIVING
	EgghouseGame.GIVING myType;
	
	// used to count items
	PackedSprite myPackedScript;
	/// <summary>
	/// Last count passed to SetUiItemCount. It stays 0 for non-UI items, and for types whose enum
	/// value is below 4 a zero blocks pickup in ProcessMouseEvents.
	/// </summary>
	int myCount;

	public GameObject myCountTextPrefab;
	/// <summary>
	/// Label spawned from the prefab in Awake without a parent, so it stays where it was placed
	/// while the item is dragged or flies.
	/// </summary>
	SpriteText myCountText;
    
    /// <summary>
    /// Fly-back path: myFlyFrom is where the item was released and myFlyTo is the home position
    /// recorded in SetupItem. myFlyFactor scales clock time, and myFlyProgress runs from 0 to 1,
    /// where 1 means not flying.
    /// </summary>
    protected Vector3 myFlyFrom;
    protected Vector3 myFlyTo;
    protected float myFlyFactor;
    protected float myFlyProgress;

    /// <summary>
    /// myPaused stops Update entirely, and isMyMouseDown marks this item as the one currently held.
    /// </summary>
    bool myPaused = false;
    bool isMyMouseDown = false;
    
    // Use this for initialization
    void Awake() {
        myPackedScript = gameObject.GetComponent<PackedSprite>();
        
        // resize item
        transform.localScale = new Vector3(0.55f, 0.55f, 1.0f);
        
        // create count text
        GameObject tmp = Instantiate(myCountTextPrefab,
			new Vector3(transform.position.x + 0.4f,
				transform.position.y - 0.43f,
				transform.position.z - 0.05f),
            Quaternion.identity) as GameObject;
        // The label sits 0.4 right, 0.43 down and 0.05 lower in z from where the item is during
        // Awake, and is shrunk to a tenth of its size.
        tmp.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
        
        myCountText = tmp.GetComponent<SpriteText>();
        isMyMouseDown = false;
        // Starting at 1 makes animateFlyingNoDestroy report "not flying", so Update goes straight
        // to mouse handling.
        myFlyProgress = 1f;
        myPaused = false;
    }

	// set item type according to passed value
	public void SetupItem(EgghouseGame.GIVING t, bool isUI, bool needNumber){		
		needNumberDisplay = needNumber;
		isUiItem = isUI;
		myType = t;
		
		// if not yet initialized when called here
		if(!myPackedScript){
			myPackedScript = gameObject.GetComponent<PackedSprite>();
		}
		
		// assemble random or static item
		myPackedScript.PlayAnim((int)t);
        // The current position becomes the home that every drop flies back to, so place the item
        // before calling this.
        myFlyTo = transform.position;
		
		// if shower, bookstand or sell, don't draw out count
		if(t == EgghouseGame.GIVING.SELL || t == EgghouseGame.GIVING.SHOWER || t == EgghouseGame.GIVING.BOOK){
			needNumberDisplay = false;
		}
		
		// switch on or off the display of items
		if(needNumberDisplay){
			myCountText.renderer.enabled = true;
		}else{
			myCountText.renderer.enabled = false;
		}
	}
	
	public EgghouseGame.GIVING GetItemType(){
		return myType;
	}
	
	public void SetShowerAvailable(bool v){
		if(myType == EgghouseGame.GIVING.SHOWER){			
			if(v){
				EnableClick();
			}else{
				DisableClick();
			}
		}
	}
	
	public void SetBookAvailable(bool v){
		if(myType == EgghouseGame.GIVING.BOOK){		
			if(v){
				EnableClick();
			}else{
				DisableClick();
			}
		}
	}
	
	public void toggleLockState(bool disabled)
	{
		if(disabled){
			DisableClick();
		}else{
			// Re-enabling restores the white tint only when the item is usable: a type below 4 or
			// EGG with a count above 0, SHOWER or BOOK when the level has one, or SELL. Otherwise
			// the item stays dimmed.
			if((myCount > 0 && (int)myType < 4) ||(myCount > 0 && myType == EgghouseGame.GIVING.EGG) || (myType == EgghouseGame.GIVING.SHOWER && 
				EgghouseGame.eggLevelData.hasShower) || (myType == EgghouseGame.GIVING.BOOK && EgghouseGame.eggLevelData.hasBook) || myType == EgghouseGame.GIVING.SELL){
				EnableClick();
			}
		}
	}
	
	/// <summary>
	/// Ignored for non-UI items. A zero dims the item, and any other value, including a negative
	/// one, brightens it.
	/// </summary>
	public void SetUiItemCount(int c){
		if(!this.isUiItem) return;
		
		myCount = c;
		myCountText.Text = c.ToString();
		
		// if number of item is less than one, disable clicking
		if(myCount == 0){
			DisableClick();
		}else{
			EnableClick();
		}
	}
	
	/// <summary>
	/// EnableClick and DisableClick only change tint; whether a press is accepted is checked
	/// separately at the top of ProcessMouseEvents.
	/// </summary>
	private void EnableClick(){
		if(!this.isUiItem) return;
			
		myPackedScript.SetColor(Color.white);
		myCountText.SetColor(Color.white);
		
	}
	
	private void DisableClick(){
		if(!this.isUiItem) return;
			
		myPackedScript.SetColor(new Color(0.3f, 0.3f, 0.3f, 1.0f));
		myCountText.SetColor(new Color(0.45f, 0.45f, 0.2f, 1.0f));
	}
	
	// Update is called once per frame
	void Update () {
		if(!this.isUiItem) return;

        if (myPaused) return;
        
		// While the item is flying home, mouse input is skipped, so it cannot be grabbed
		// mid-flight.
		if(animateFlyingNoDestroy()){
			return;
		}else{
			ProcessMouseEvents();
		}
	}

    public void Pause() {
        myPaused = true;
    }

    /// <summary>
    /// Availability is reapplied so the shower and book tint matches the level data as it is on
    /// resume.
    /// </summary>
    public void Resume() {
        myPaused = false;
        if (myType == EgghouseGame.GIVING.SHOWER) {
            SetShowerAvailable(EgghouseGame.eggLevelData.hasShower);
        } else
        if (myType == EgghouseGame.GIVING.BOOK) {
            SetBookAvailable(EgghouseGame.eggLevelData.hasBook);
        }
    }
    
	void ProcessMouseEvents(){
		// only response to mouse events when there are actual items left
		// or egg			
		if(myCount == 0 && (int)myType < 4){return;}
		if(myType == EgghouseGame.GIVING.SHOWER && !EgghouseGame.eggLevelData.hasShower){return;}
		if(myType == EgghouseGame.GIVING.BOOK && !EgghouseGame.eggLevelData.hasBook){return;}
		// A pickup starts only when no item anywhere is held, because itemPicked is shared.
		// GetMouseButton reports "held", not "just pressed", so a press that begins elsewhere and
		// slides onto the item also picks it up.
		if(!isMyMouseDown && !EgghouseGame.itemPicked){
			if(Input.GetMouseButton(0)){			
				// compare current mouse pos to self position
				Vector3 inputpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				// if mouse is over item
				if(isMouseInRange(inputpos, 1.0f)){
					isMyMouseDown = true;
					EgghouseGame.itemPicked = true;
					
					// While an item other than NONE or EGG is held, Fuzzballs that want this type
					// (or all of them, for SELL) become interactive and the rest are disabled.
					// Every Fuzzball is also paused.
					if(myType != EgghouseGame.GIVING.NONE && myType != EgghouseGame.GIVING.EGG){
						// tell all child fuzzballs that an item is being picked right now
						object[] comps = FindObjectsOfType(typeof(Fuzzball));
						Fuzzball[] childFuzzes = comps as Fuzzball[];
						foreach(Fuzzball f in childFuzzes){
							if(f.wantWhat() == myType && myType != EgghouseGame.GIVING.NONE){
								f.EnableInteraction();
							}else if (myType == EgghouseGame.GIVING.SELL){
								f.EnableInteraction();
							}else{
								f.DisableInteraction();
							}
							
							// pause
							f.PauseFuzzball();
						}
					}
				}
			}
		}else if(isMyMouseDown){
			// if mouse is up at item
			if(!Input.GetMouseButton(0)){	
				// drop at current position
				if(myType != EgghouseGame.GIVING.NONE){
					isMyMouseDown = false;
					EgghouseGame.itemPicked = false;
					
					// Eggs are never dragged (see the last branch), so releasing one anywhere
					// tries the first empty pillow. On success the label is refreshed from
					// numEggs.
					if(myType == EgghouseGame.GIVING.EGG){	
						GameObject eggcamera = GameObject.FindWithTag("MainCamera");
						EgghouseGame eggcontrol = eggcamera.GetComponent<EgghouseGame>();
						
						int empty_index = eggcontrol.FindFirstEmptySpot();
						if(empty_index != -1)
						{
							if(eggcontrol.DropEggOnPillow(empty_index)){
								SetUiItemCount(EgghouseGame.eggLevelData.numEggs);
								if(EgghouseGame.eggLevelData.numEggs > 0){
									myPackedScript.SetColor(Color.white);
									myCountText.SetColor(Color.white);
								}
							}
						}
					}else{	
						// resume all child fuzzballs
						object[] comps = FindObjectsOfType(typeof(Fuzzball));
						Fuzzball[] childFuzzes = comps as Fuzzball[];
						foreach(Fuzzball f in childFuzzes){
							// enable
							f.EnableInteraction();
							f.ResumeFuzzball();
						}
					
						// no item dropped on active fuzzballs
						if(EgghouseGame.curActiveFuzzball == null)
						{
							if(EgghouseGame.curSellingFuzzball != null){
								if(myType == EgghouseGame.GIVING.SELL){
									Fuzzball f = EgghouseGame.curSellingFuzzball.GetComponent<Fuzzball>();
									if(f.wantWhat() == EgghouseGame.GIVING.NONE){
										// summon the sell egg to market ui
										GameObject eggcamera = GameObject.FindWithTag("MainCamera");
										EgghouseGame eggcontrol = eggcamera.GetComponent<EgghouseGame>();
										eggcontrol.PauseGame(true);
										EgghouseMenu ui = EgghouseMenu.instance;
										petAttr pa = f.getPetAttr();
										ui.BringInSellPanel("ConfirmPanel",(EGG_STATE)pa.state);
									}
								}
							}
							
							myPackedScript.SetColor(Color.white);
							myCountText.SetColor(Color.white);
							
							// With factor 3 and a clock delta of 0.016, progress grows by 0.048
							// per frame, so it passes 0.98 and snaps home on the 21st frame.
							setupFlying(3.0f);
						}else{					
							// set image back to normal
							myPackedScript.SetColor(Color.white);
							myCountText.SetColor(Color.white);
							
							setupFlying(3.0f);
								
							// reduce count according to type
							if(myType == EgghouseGame.GIVING.HONEY){
								if(EgghouseGame.eggLevelData.numHoney > 0){
									EgghouseGame.eggLevelData.numHoney = EgghouseGame.eggLevelData.numHoney - 1;
									SetUiItemCount(EgghouseGame.eggLevelData.numHoney);
								}
							}else if(myType == EgghouseGame.GIVING.FOOD)
							{
								if(EgghouseGame.eggLevelData.numPines > 0){
									EgghouseGame.eggLevelData.numPines = EgghouseGame.eggLevelData.numPines - 1;
									SetUiItemCount(EgghouseGame.eggLevelData.numPines);
								}
							}else if(myType == EgghouseGame.GIVING.RATTLE){
								if(EgghouseGame.eggLevelData.numRattle > 0){
									EgghouseGame.eggLevelData.numRattle--;
									SetUiItemCount(EgghouseGame.eggLevelData.numRattle);
								}
							}else if(myType == EgghouseGame.GIVING.MILK){
								if(EgghouseGame.eggLevelData.numMilk > 0){
									EgghouseGame.eggLevelData.numMilk--;
									SetUiItemCount(EgghouseGame.eggLevelData.numMilk);
								}
							}
						
							// pass item given to fuzzball
							Fuzzball curFuzz = EgghouseGame.curActiveFuzzball.GetComponent<Fuzzball>();
							// The item is handed over after the count change, and this happens
							// even when the stock was already zero.
							curFuzz.MakeMeHappy(myType);
						}
					}
				}
			}else if(myType != EgghouseGame.GIVING.EGG){
				// if mouse is still down
				Vector3 inputpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				// A held item follows the cursor in x and y but keeps its own z.
				transform.position = new Vector3(inputpos.x, inputpos.y, transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Builds an axis-aligned box from the sprite size times scale and factor, shifted by the
	/// anchor, and tests whether the point lies strictly inside it. Example: width 2, scale x 0.55
	/// and factor 1 give a half-width of 0.55, so a MIDDLE_CENTER sprite at x 0 spans -0.55 to
	/// 0.55, while a MIDDLE_LEFT one spans 0 to 1.1.
	/// </summary>
	private bool isMouseInRange(Vector3 inputpos, float factor){
		if(!myPackedScript){
			myPackedScript = base.GetComponent<PackedSprite>();
		}
							
		float width = myPackedScript.width * Mathf.Abs(transform.localScale.x * factor) / 2.0f;
		float height = myPackedScript.height * Mathf.Abs(transform.localScale.y * factor) / 2.0f;
		
		// determine pivot; determine center
		float left = transform.position.x;
		float right = transform.position.x;
		if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
		   myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
		   myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT){
		   	right = right + width * 2;
		}else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXT_ALIGN ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER){
		   	left = left - width;
		   	right = right + width;
		}else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT){
			left = left - width * 2;
		}
		
		float up = transform.position.y;
		float down = transform.position.y;
		
		if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
		   myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
		   myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT){
		   	up = up + height * 2;
		}else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXT_ALIGN ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT){
		   	up = up + height;
		   	down = down - height;
		}else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ||
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT){
			down = down - height * 2;
		}
		
		// if mouse are in between
		if(inputpos.x > left && inputpos.x < right && inputpos.y < up && inputpos.y > down){
			return true;
		}
		
		return false;
	}
    
    /// <summary>
    /// The flight starts from the current position. myFlyTo is left untouched, so the item always
    /// returns to the position recorded in SetupItem.
    /// </summary>
    private void setupFlying(float factor) {
        myFlyFrom = transform.position;
        myFlyFactor = factor;
        myFlyProgress = 0.0f;
    }
    
    /// <summary>
    /// Returns true while the item is still flying. Progress uses GameClock's delta, and once it
    /// passes 0.98 it is set to exactly 1 at the home position, which is what the equality check at
    /// the top relies on to stop.
    /// </summary>
    private bool animateFlyingNoDestroy() {
        if (myFlyProgress == 1.0f) {
            return false;
        }
        
        GameClock gc = GameClock.instance;
        
        myFlyProgress += gc.getClockDelta() * myFlyFactor;
        transform.position = Vector3.Lerp(myFlyFrom, myFlyTo, myFlyProgress);
        
        if (myFlyProgress > 0.98f) {
            myFlyProgress = 1.0f;
            transform.position = myFlyTo;
            return false;
        }
        
        return true;
    }
}
