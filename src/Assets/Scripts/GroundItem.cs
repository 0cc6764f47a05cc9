/*
 * A clickable ground item that flies to the player's basket and then grants a reward chosen by its
 * sprite's current animation index. Start puts it on the ground and attaches a shadow. Update does
 * nothing while paused, while ClampObject returns true, or when the game stage's integer value
 * exceeds 9. Picking it removes the shadow and starts the flight; the reward code runs once
 * animateFlying returns false.
 */
using UnityEngine;

public class GroundItem : BaseMoveObject
{
	private enum STAGE {
		ONGROUND = 0,
		PICKED,
	};
	/// <summary>
	/// Starts as ONGROUND and becomes PICKED on click; nothing here sets it back.
	/// </summary>
	private STAGE myStage;
	public bool myIsWater;
	private GameObject myShadow;
	public GameObject shadowPrefab;
	// Use this for initialization
	public void Start () {
		
		myStage = STAGE.ONGROUND;
		// Only looks up the sprite component when none is already assigned.
		if( !myPackedScript ) {
			myPackedScript = GetComponent<PackedSprite>();
		}
		// spawn a shadow
		myShadow = (GameObject)Instantiate(shadowPrefab, new Vector3(transform.position.x - 0.1f,
		                                                         BUBBLE_GLOBAL.GROUND_LEVEL-BUBBLE_GLOBAL.SHADOW_OFFSET,
		                                                         transform.position.z + 0.1f), Quaternion.identity);       
		// Parenting makes the shadow follow the item; it is placed slightly left of and behind the
		// item, at ground level minus the shadow offset.
		myShadow.transform.parent = transform;
	
		myShadow.transform.localScale = new Vector3(0.25f,0.4f,1f);

	}
	
	public void HideShadow() {
		// If the shadow is already gone, nothing happens.
		if( myShadow ) {
			Destroy(myShadow.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GardenCamera.myGamePaused) {
				return;
		}

		if( ClampObject() ){
			return;
		}
		if( (int)GardenCamera.myGameStage > 9) { return; }  // these are stages not levels...

		if(myStage == STAGE.ONGROUND) {
			ScrollAlongX();

			if( isMouseSingleClicked(0.9f) ) {
				
				// A water item clicked during the small-bottle tutorial, before the intro free
				// bottle is granted, ends tutorial mode.
				if( myIsWater &&
					GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL &&
					GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SMALLBOTTLE &&
					!GardenCamera.levelData.introFreeBottle
					) {
					
					GameObject camObj = GameObject.FindWithTag( "MainCamera" );
					GardenCamera myGarden = (GardenCamera)camObj.GetComponent<GardenCamera>();
					myGarden.FinishTutorialMode(false);
				}
				
				myStage = STAGE.PICKED;
				GameAudio.instance.Play2DSound("Collecting", 0.8f);
				HideShadow();
				GameObject pObj = GameObject.FindWithTag( "Player" );
				Player pScript = (Player)pObj.GetComponent<Player>();
				setupFlying(pScript.GetBasketPos(), 3f);
				return;
			}

		}
		else if(myStage == STAGE.PICKED) {
			if(animateFlying()) {
				return;
			}
			// Index 0 adds 3 water, capped at tank capacity: with 9 water and capacity 10 the
			// result is 10, not 12.
			if( myPackedScript.GetCurAnim().index == 0 ) {
				GameAudio gameAudio = GameAudio.instance;
				gameAudio.Play2DSound("Ahh", 1);
				Player.Water += 3;
                Player.Water = Mathf.Min(GardenCamera.levelData.tankCapacity, Player.Water);
				GameObject pObj = GameObject.FindWithTag( "Player" );
				Player pScript = (Player)pObj.GetComponent<Player>();
                pScript.DisplayWaterLevel();
                pScript.ResumePlayerAnim();

                // The bomb is shown in the inventory only while bombs remain.
                if (GardenCamera.levelData.numBombs > 0)
                {
                    GameObject inventObj = GameObject.FindWithTag("Inventory");
                    GuiInventory inventScript = (GuiInventory)inventObj.GetComponent<GuiInventory>();
                    inventScript.ToggleInventory(ANIM_GIFT.BOMB, true);
                }
			}
			else if( myPackedScript.GetCurAnim().index == 1 ) {
				GardenCamera.levelData.numRockets++;
				// Cannon aim is enabled only during the WAVE_ROCKBEE stage.
				if( GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_ROCKBEE ) {
					GameObject pObj = GameObject.FindWithTag( "Player" );
					Player pScript = (Player)pObj.GetComponent<Player>();
					CanonAim cScript = (CanonAim)pScript.myCanonAim.GetComponent<CanonAim>();
					cScript.EnableCanonAim();	
				}
			}
			else if( myPackedScript.GetCurAnim().index == 2 ) {
				GardenCamera.levelData.numSpiderSpray++;
			}
			else if( myPackedScript.GetCurAnim().index == 3 ) {
				GardenCamera.levelData.numWebSpray++;
			}
			else if( myPackedScript.GetCurAnim().index == 4 ) {
                // The rare fruit also adds a bonus, counts a tracked item, spawns 4 fruits in the
                // basket and adds 200 money.
                GardenCamera.levelData.numRareFruit++;
                
                GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.RAREFRUIT, 1);

                GameGlobals gameGlobals = GameGlobals.instance;
                gameGlobals.AddToTrackedItem("Pineapple", 1);

				GameObject camObj = GameObject.FindWithTag( "MainCamera" );
				GardenCamera myGarden = (GardenCamera)camObj.GetComponent<GardenCamera>();
				myGarden.spawnFruitsInBasket( 4 );
				myGarden.UpdateMoney( 200 );
			}
		}
	}
}
