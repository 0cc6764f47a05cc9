/*
 * Runs one collectible object that lives in one of three modes: a falling in-game pickup, an
 * inventory button, or a short fly-across animation. SpawnGift starts the pickup, which Update
 * drops under gravity, bounces once, lands with a shadow, and then blinks and scrolls until it is
 * removed or clicked. A click adds it to stock through GuiInventory and flies it to the player's
 * basket. initInventGift builds the button, and Update turns clicks into DecrementInventory, which
 * spends the shared counts in GardenCamera.levelData and applies the item's effect.
 * InitAnimatingGift hides the matching button while the gift crosses the screen with a looping
 * sound, and animateFlying restores the button when the flight ends.
 */
using UnityEngine;

public class Gift : BaseMoveObject
{	

	/// <summary>
	/// Update has no branch for NONE, so a gift does nothing until one of the init or spawn methods
	/// sets a mode.
	/// </summary>
	public enum GIFT_MODE {NONE, INGAME, INVENTORY, ANIMATING};

	public GIFT_MODE giftMode;
	/// <summary>
	/// Selects the per-type behaviour and also serves as the PackedSprite animation index passed to
	/// PlayAnim and SetFrame.
	/// </summary>
	public int giftType;
	bool picked;
	/// <summary>
	/// Landing phase: 0 while first falling, 1 while bouncing after the first ground contact, 2
	/// once resting on the ground.
	/// </summary>
	int hitGround;
	/// <summary>
	/// Vertical speed, multiplied by the clock delta each frame to move the gift.
	/// </summary>
	float yspeed;
	/// <summary>
	/// Added to yspeed once per frame without scaling by the delta, and doubled at the first
	/// bounce.
	/// </summary>
	float gravity = -0.3f;				// gravity when falling
	/// <summary>
	/// Value of GardenCamera.gBubbleTime at landing; the elapsed time since then drives
	/// animateBlinking.
	/// </summary>
	float myStartTimeCountDown;	
	Player playerscript;
	GuiInventory invscript;

	public GameObject countText;
	SpriteText countScript; 
	/// <summary>
	/// Set by EnableInvClick and DisableInvClick; in the wave stages Update ignores clicks while it
	/// is true.
	/// </summary>
	private bool isInvDisabled = false; 

	public GameObject background;
	PackedSprite bgScript;
	
	GameObject myShadow;
	public GameObject shadowPrefab;
	public GameObject effectPrefab;
	
	GardenCamera cameraScript;
	
	/// <summary>
	/// Records whether PauseGift stopped a sound, so that ResumeGiftSound restarts only the sounds
	/// that were actually playing.
	/// </summary>
	private bool wasPlayingSpray = false;
	private bool wasPlayingScissor = false;
	
	/// <summary>
	/// Non-null only while a sound is playing; the Play methods start a sound only when the handle
	/// is null, so repeated calls do not stack sounds.
	/// </summary>
	private GameAudio.AUDIODEF scissorSound;
	private GameAudio.AUDIODEF spraySound;
	
	/// <summary>
	/// Whether the sprite was animating when the gift was paused, so it is unpaused only in that
	/// case.
	/// </summary>
	bool prev_animating = false;
	
	/// <summary>
	/// When false, a landed gift stays on the ground instead of blinking away; it is cleared for
	/// the type 12 spawn and during the leaf tutorial.
	/// </summary>
	bool autoRemove = true;

	// Use this for initialization
	void Awake () 
	{
		// The Player, MainCamera and Inventory tags must each exist in the scene; otherwise
		// FindWithTag returns null and the GetComponent call that follows throws.
		GameObject playerobj = GameObject.FindWithTag("Player");
		playerscript = playerobj.GetComponent<Player>();
		
		wasPlayingSpray = false;
		wasPlayingScissor = false;
		hitGround = 0;
		picked = false;
		// The fall starts already moving down at 4 units per clock second, and it speeds up by 0.3
		// each frame.
		yspeed = -4.0f;
		gravity = -0.3f;	
		myPackedScript = GetComponent<PackedSprite>();

		// Default scale; SpawnGift and InitAnimatingGift overwrite it for their own modes.
		this.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		
		GameObject camobj = GameObject.FindWithTag("MainCamera");
		cameraScript = camobj.GetComponent<GardenCamera>() as GardenCamera;
			
		GameObject invobj = GameObject.FindWithTag("Inventory");
		invscript = invobj.GetComponent<GuiInventory>();
		
		if(background)
		{
			bgScript = background.GetComponent<PackedSprite>();	
		}
	}
	
	public void DestroyInventory()
	{
		// The counter is a separate, unparented instance, so its renderer is hidden before the
		// gift is destroyed.
		if(giftMode == GIFT_MODE.INVENTORY)
		{
			countScript.renderer.enabled = false;
			Destroy(this.gameObject);	
		}
	}
	
	public void SpawnGift(int type)
	{
		giftMode = GIFT_MODE.INGAME;
		giftType = type;
		
		// Type 9 shows a still first frame, while every other type plays its looping animation.
		if(giftType == 9) // WebScissors (for TUTORIAL)
		{
			myPackedScript.SetFrame(giftType, 0);	
		}
		else
		{
			myPackedScript.PlayAnim(giftType);
		}
		// The button background is only shown in inventory mode.
		bgScript.renderer.enabled = false; 
		
		// bomb
		if(type == 12)
		{
			autoRemove = false;
			this.transform.localScale = new Vector3(0.7f, 0.7f, 1f);	
		}
		else
		{
			autoRemove = true;
			this.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		}
	}

	/// <summary>
	/// Recomputes whether the button is usable from the stock counts and the current stage, then
	/// refreshes the counter text. Types with no branch, and spider spray during WAVE_WEB or
	/// WAVE_ROCKBEE, keep their current enabled state.
	/// </summary>
	public void updateInventoryStatus()
	{
		// BUCKET
		if(giftType == 2)
		{
			if(GardenCamera.levelData.numBuckets >= 1)
			{
                // Even with buckets in stock, the button stays disabled while a water or emergency
                // tutorial has not been played yet.
                if ((GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_USEWATER && GardenCamera.tutorialPlayed == false) || ( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_EMERGENCY && GardenCamera.tutorialPlayed == false))
				{
					DisableInvClick();
				}	
				else
				{
					EnableInvClick();	
				}
			}
			else
			{
				DisableInvClick();	
			}
			
		}
		// LOLLIPOP
		else if(giftType == 5)
		{
			if(GardenCamera.levelData.numLollipop > 0)
			{
				GameObject playerobj = GameObject.FindWithTag("Player");
				Player playerscript = playerobj.GetComponent<Player>();
				Pet petscript = playerscript.myPet.GetComponent<Pet>();
				// A lollipop can only be used while the pet is asleep.
				if(!petscript.isPetAwake())
				{
					EnableInvClick();	
				}
				else
				{
					DisableInvClick();
				}
			}
			else
			{
				DisableInvClick();
			}
			
		}
		// SPIDERSPRAY
		else if(giftType == 8)		// SPIDERSPRAY 
		{
			if( !(GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB || GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_ROCKBEE) )
			{
				if(GardenCamera.levelData.numSpiderSpray > 0)
				{
					EnableInvClick();	
				}
				else
				{
					DisableInvClick();	
				}	
			}
			
		}
		// WEBSPRAY
		else if(giftType == 9)
		{
			// Web spray is only usable during the web wave.
			if(GardenCamera.levelData.numWebSpray > 0 && GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB)
			{
				EnableInvClick();	
			}
			else
			{
				DisableInvClick();	
			}
		}
		// BOMB
		else if(giftType == 11)
		{
			if(GardenCamera.levelData.numBombs > 0)
			{
				EnableInvClick();	
			}
			else
			{
				DisableInvClick();	
			}
			
		}
		// ROCKET
		else if(giftType == 10)
		{
			DisableInvClick();	
		}
		
		PrintCounter();
	}
	
	public void initInventGift(int type)
	{
		giftMode = GIFT_MODE.INVENTORY;		
		giftType = type;
		
		bgScript.renderer.enabled = true;

		// counter for inventory gift
		if(countText)
		{
			// The counter is placed at an offset of +0.33 in x and -0.34 in y from the button.
			GameObject counter = (GameObject)Instantiate(countText, new Vector3(this.transform.position.x + 0.33f, this.transform.position.y-0.34f, this.transform.position.z-0.5f), Quaternion.identity);
			counter.transform.localScale = new Vector3(0.12f, 0.12f, 1f);
			countScript = counter.GetComponent<SpriteText>();
			countScript.renderer.enabled = true;
		}
		
		if(type == 9)
		{
			myPackedScript.SetFrame(giftType, 0);
		}
		else
		{
			myPackedScript.PlayAnim(giftType);
		}
		
		// This runs last because Enable/DisableInvClick colour countScript and need the counter
		// created above.
		updateInventoryStatus();
		
	}
	
	void PlayScissorSound()
	{
		if ( scissorSound == null )
		{
    		scissorSound = GameAudio.instance.Play2DSound( "Scissors", 1f );		
		}
	}
	
	bool StopScissorSound()
	{
		if ( scissorSound != null )
		{
    		GameAudio.instance.StopSound( scissorSound );
			scissorSound = null;
			return true;
		}
		return false;
	}
	
	void PlaySpraySound()
	{
		if ( spraySound == null )
		{
    		spraySound = GameAudio.instance.Play2DSound( "Spray1", 1f );		
		}
	}	
	
	bool StopSpraySound()
	{
		if ( spraySound != null )
		{
    		GameAudio.instance.StopSound( spraySound );
			spraySound = null;
			return true;
		}
		return false;
	}
		
	/// <summary>
	/// Only types 8 and 9 animate; any other type leaves the gift untouched.
	/// </summary>
	public void InitAnimatingGift(int type)
	{
		if(type == 8 || type == 9)
		{
			giftMode = GIFT_MODE.ANIMATING;		
			giftType = type;
			
			prev_animating = true;
			myPackedScript.PlayAnim(type);
			
			bgScript.renderer.enabled = false;
			this.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			
			// The gift crosses from two units inside the left screen edge to one unit inside the
			// right edge, at a slightly rising height, with 1.3 passed to setupFlying.
			myFlyFrom = new Vector3(GLOBAL_ENUM.SCN_LEFT+2.0f, 2.5f, -3.2f);
			myFlyTo = new Vector3(GLOBAL_ENUM.SCN_RIGHT-1f, 2.7f, -3.2f);
			this.transform.position = myFlyFrom; 
			setupFlying(myFlyTo, 1.3f);
			
			if(giftType == 9)
			{
				GameObject invobj2 = GameObject.FindWithTag("Inventory");
				GuiInventory invscript2 = invobj2.GetComponent<GuiInventory>();
				// The matching inventory button is hidden for the length of the flight;
				// animateFlying shows it again when the flight ends.
				invscript2.ToggleInventory(ANIM_GIFT.WEBSPRAY, false);
				
				PlayScissorSound();
			}
			else if(giftType == 8)
			{
				GameObject invobj2 = GameObject.FindWithTag("Inventory");
				GuiInventory invscript2 = invobj2.GetComponent<GuiInventory>();
				invscript2.ToggleInventory(ANIM_GIFT.SPIDERSPRAY, false);
				
				PlaySpraySound();
			}
		}
	}

	/// <summary>
	/// Reacts only when this button's current animation index equals animindex, meaning this button
	/// shows the incoming item. It spawns the effect and, where the stock and stage allow,
	/// re-enables the button. The counter text is not changed here.
	/// </summary>
	public void IncrementInventory(int animindex)
	{		
		if (giftMode != GIFT_MODE.INVENTORY)
			return;
		
				
		// If the cached sprite reference is missing, it is looked up once more, and each failure
		// is logged.
		if (myPackedScript == false)
		{
			Debug.Log("Fail to increment inventory");
			myPackedScript = GetComponent<PackedSprite>();
		}
		if (myPackedScript == false)
		{
			Debug.Log("Failed AGAIN to increment inventory");			
		}
		
		if( myPackedScript.GetCurAnim().index == animindex)
		{
			if(myPackedScript.GetCurAnim().name == "bucket")
			{		
				Instantiate(effectPrefab, transform.position, Quaternion.identity);				
				
				// update button after load
				if(GardenCamera.levelData.numBuckets >=1 && GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_ROCKBEE)
				{
					EnableInvClick();	
				}
			}
			else if(myPackedScript.GetCurAnim().name == "lollipop")
			{
				Instantiate(effectPrefab, transform.position, Quaternion.identity);				
				if(GardenCamera.levelData.numLollipop >= 1)
				{
					GameObject playerobj = GameObject.FindWithTag("Player");
					Player playerscript = playerobj.GetComponent<Player>();
					Pet petscript = playerscript.myPet.GetComponent<Pet>();
					if(!petscript.isPetAwake() && GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_ROCKBEE)
					{
						EnableInvClick();	
					}
				}
			}
			else if(myPackedScript.GetCurAnim().name == "spiderSpray")
			{
				Instantiate(effectPrefab, transform.position, Quaternion.identity);				
				if(GardenCamera.levelData.numSpiderSpray >= 1 && GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_ROCKBEE)
				{
					EnableInvClick();
				}
				
			}
			else if(myPackedScript.GetCurAnim().name == "webScissor")
			{
				Instantiate(effectPrefab, transform.position, Quaternion.identity);				
				if(GardenCamera.levelData.numWebSpray >= 1 && GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB)
				{
					EnableInvClick();	
				}
			}
			else if(myPackedScript.GetCurAnim().name == "bomb")
			{
				Instantiate(effectPrefab, transform.position, Quaternion.identity);				
				if(GardenCamera.levelData.numBombs >= 1 && GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_ROCKBEE)
				{
					EnableInvClick();	
				}
			}
			else if(myPackedScript.GetCurAnim().name == "rocket")
			{
				Instantiate(effectPrefab, transform.position, Quaternion.identity);				
			}
		
		}
	}
	
	/// <summary>
	/// Spends one unit of this button's item and applies its effect, disabling the button once the
	/// stock reaches zero. Each branch first checks that stock remains, so a count never drops
	/// below zero here.
	/// </summary>
	void DecrementInventory()
	{
		if (giftMode != GIFT_MODE.INVENTORY)
			return;
		
		// BUCKET
		if(giftType == 2)
		{
			// A bucket is refused when the tank is already full. Water rises by 10 and is capped
			// at capacity, so 25 water with a capacity of 30 ends at 30.
			if(GardenCamera.levelData.numBuckets >= 1 && Player.Water < GardenCamera.levelData.tankCapacity)
			{
				GameAudio.instance.Play2DSound("Ahh", 1f);

				GardenCamera.levelData.numBuckets--;
				Player.Water += 10;
				Player.Water = Mathf.Min(Player.Water, GardenCamera.levelData.tankCapacity);
				playerscript.DisplayWaterLevel();	
				
				playerscript.ResumePlayerAnim();
				
				// disable button for no more bucket available
				if(GardenCamera.levelData.numBuckets == 0)
				{
					DisableInvClick();	
				}
				
				// if is a bomb. incrementInventory and show bomb in available
				if (GardenCamera.levelData.numBombs > 0)
				{
					GameObject invobj = GameObject.FindWithTag("Inventory");
					GuiInventory invscript = invobj.GetComponent<GuiInventory>();
					invscript.ToggleInventory(ANIM_GIFT.BOMB, true);
				}
			}
		}
		// LOLLIPOP
		else if(giftType == 5)
		{
			if(GardenCamera.levelData.numLollipop > 0)
			{
				GameObject petobj = GameObject.FindWithTag("Pet");
				Pet petscript = petobj.GetComponent<Pet>();
				
				// The lollipop is only spent when the pet accepts it.
				if(petscript.AddLollipop())
				{
					GardenCamera.levelData.numLollipop--;
					
					if(GardenCamera.levelData.numLollipop < 1)
					{
						DisableInvClick();	
					}
				}
			}
		}
		// SPIDERSPRAY
		else if(giftType == 8)
		{
			if(GardenCamera.levelData.numSpiderSpray > 0)
			{
				GardenCamera.levelData.numSpiderSpray--;
				cameraScript.blockSpiders();
				
				if(GardenCamera.levelData.numSpiderSpray == 0)
				{
					DisableInvClick();	
				}			
			}
		}
		// WEBSPRAY
		else if(giftType == 9)
		{
			if(GardenCamera.levelData.numWebSpray > 0)
			{
				GardenCamera.levelData.numWebSpray--;
				GameObject camobj = GameObject.FindWithTag("MainCamera");
				GardenCamera cameraScript = camobj.GetComponent<GardenCamera>() as GardenCamera;
				cameraScript.dismissWebs();
				
				if(GardenCamera.levelData.numWebSpray == 0)
				{
					DisableInvClick();	
				}
			}
		}
		// BOMB
		else if(giftType == 11)
		{
			if(GardenCamera.levelData.numBombs > 0)
			{
				// Nothing happens if powerup 4 is already the first applied entry. Otherwise the
				// list is cleared, and powerup 4 is added and a bomb spent only when there is
				// water; with zero water, the list is still cleared but no bomb is used.
				if ( Player.myAppliedPowerup.Count == 0 ||  Player.myAppliedPowerup[0] != 4)
				{
					Player.myAppliedPowerup.Clear();
					if ( Player.Water > 0 )
					{
					 	Player.myAppliedPowerup.Add(4);
				
				        GameObject playerobj = GameObject.FindWithTag("Player");
				        Player playerscript = playerobj.GetComponent<Player>();
				        playerscript.PowerupChangeTankColor();
				
						GardenCamera.levelData.numBombs--;
					}
					if(GardenCamera.levelData.numBombs == 0)
					{
						DisableInvClick();	
					}
				}
			}
		}
	
	}
	
	public void EnableInvClick()
	{
		// Both tint methods act only on inventory buttons, so calls made on in-game or animating
		// gifts are ignored.
		if(giftMode == GIFT_MODE.INVENTORY) 
		{
			isInvDisabled = false;
			bgScript.SetColor(Color.white);
			myPackedScript.SetColor(Color.white);			
			countScript.SetColor(Color.yellow);
		}
	}
	
	public void DisableInvClick()
	{
		if(giftMode == GIFT_MODE.INVENTORY)
		{
			isInvDisabled = true;
			// A disabled button is drawn dark grey, with a dimmed counter.
			myPackedScript.SetColor(new Color(0.3f,0.3f, 0.3f, 1f));			
			countScript.SetColor(new Color(0.45f,0.45f, 0.2f, 1f));
			bgScript.SetColor(Color.gray);
		}
	}	
	/// <summary>
	/// Writes the stock count that matches giftType into the counter; types without a count keep
	/// their current text.
	/// </summary>
	public void PrintCounter()
	{
		if(countScript)
		{
						
			if(giftType == 2)
			{
				countScript.Text = GardenCamera.levelData.numBuckets.ToString();
			}
			// LOLLIPOP
			else if(giftType == 5)
			{
				countScript.Text = GardenCamera.levelData.numLollipop.ToString();
			}
			// SPIDERSPRAY
			else if(giftType == 8)		// SPIDERSPRAY 
			{
				countScript.Text = GardenCamera.levelData.numSpiderSpray.ToString();
			}
			// WEBSPRAY
			else if(giftType == 9)
			{
				countScript.Text = GardenCamera.levelData.numWebSpray.ToString();
			}
			// ROCKET
			else if(giftType == 10)
			{
				countScript.Text = GardenCamera.levelData.numRockets.ToString();
			}
			// BOMB
			else if(giftType == 11)
			{
				countScript.Text = GardenCamera.levelData.numBombs.ToString();
			}
			
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While the game is paused, every mode freezes, including falling, flights and inventory
		// clicks.
		if(GardenCamera.myGamePaused)
			return;
		
		if(giftMode == GIFT_MODE.INGAME)
		{
			// When ClampObject reports true, the rest of the frame is skipped.
			if( ClampObject())
				return;

			// This relies on the STAGE enum order: stages declared after STAGE_GAMEOVER stop
			// in-game gifts from updating.
			if(GardenCamera.myGameStage > GardenCamera.STAGE.STAGE_GAMEOVER)
				return;

			GameClock clock = GameClock.instance;
			if(picked == false)
			{				
				if(isMouseSingleClicked(0.9f))
				{
					picked = true;
					GameAudio.instance.Play2DSound("Beep16", 0.8f);
	                setupFlying(playerscript.GetBasketPos(), 3.0f);
	
			        // add gift into inventory if game is not paused
			        if(GardenCamera.myGameStage >= GardenCamera.STAGE.STAGE_PAUSE)
						invscript.AddIntoStock(giftType);	

					// Every pickup scores one LEAF bonus, plus a type-specific bonus for coins,
					// gold coins, lollipops and golden eggs.
					GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.LEAF, 1);
					
					if(giftType == 0)	// COIN
					{
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.COIN, 1);
					}
					else if(giftType == 1)	// GOLD COIN
					{
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.GOLDCOIN, 1);
					}
					else if(giftType == 5)		// LOLLIPOP
					{
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.LOLLIPOP, 1);
					}
					else if(giftType == 3)		// GOLDEN EGG
					{
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.EGG, 1);
					}
						
					if(myShadow)
						GameObject.Destroy(myShadow.gameObject);
					
					Player.GiftNum++;
					
					if(GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LEAF)
					{
						cameraScript.FinishTutorialMode(false);
					}
					
					// add money whem item is picked up
					if(giftType == 0 || giftType == 1)
					{
				    	// Coin and gold coin pickups start the money animation from this fixed
				    	// world point.
				    	Vector3 worldCoinPos = new Vector3(-1.6f, -3.0f, -3.5f);	//Leaf Move 2D to 3D
				    	cameraScript.AddMoney(worldCoinPos, (ANIM_GIFT)giftType);	
					}
				}
				else
				{
					// Bounce trace: after first contact, yspeed becomes +4.5 and gravity -0.6, so
					// the speed runs 4.5, 3.9, 3.3, and so on. It turns negative on the eighth
					// frame, and the gift comes back down to land in phase 1.
					if(hitGround == 0)
					{
						// if reached ground, start to shake, else continue going down
						if(transform.position.y < BUBBLE_GLOBAL.GROUND_LEVEL)
						{
							hitGround++;
							
							// set back position to ground if distance to ground is less than 0 
							transform.position = new Vector3(transform.position.x, BUBBLE_GLOBAL.GROUND_LEVEL, transform.position.z);
							yspeed = 4.5f;
	                    	gravity *= 2.0f;
						}
						// continue going down while applying gravity
						else
						{
							float ychange = yspeed * clock.getClockDelta();
						    transform.position = new Vector3(transform.position.x, transform.position.y+ychange, transform.position.z);												
						    yspeed += gravity;
						}
                	}
					else if(hitGround == 1)
					{
						float ychange = yspeed * clock.getClockDelta();
						float newYPos = transform.position.y+ychange;
						if(newYPos < BUBBLE_GLOBAL.GROUND_LEVEL)
						{
							hitGround++;
							
							// set back position to ground if distance to ground is less than 0 
							transform.position = new Vector3(transform.position.x, BUBBLE_GLOBAL.GROUND_LEVEL, transform.position.z);
							yspeed = 0.0f;
							// Stamps the landing time for the blink countdown in phase 2.
							myStartTimeCountDown = GardenCamera.gBubbleTime;
							
							// if is tutorial mode
							if(GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL)
							{
								// In the unplayed leaf tutorial, spawning pauses and the gift
								// stays in place, with an arrow pointing at it until it is picked.
								if (GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LEAF && GardenCamera.tutorialPlayed == false)
								{
									playerscript.PauseSpawn();
									autoRemove = false;
									cameraScript.EnableTutorialArrow(this.gameObject, new Vector3(-0.5f,0f,0f));
                                    cameraScript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.PICKGIFT, "TXID_TITLE_PICKGIFT", "TXID_TUT_PICKGIFT", false, false, 2, -4.0f, false);
								}
							}
							
						    // The shadow sits just below ground level, slightly behind the gift,
						    // and is parented to it so that it scrolls with it.
						    myShadow = (GameObject)Instantiate(shadowPrefab, new Vector3(transform.position.x, BUBBLE_GLOBAL.GROUND_LEVEL-BUBBLE_GLOBAL.SHADOW_OFFSET, transform.position.z+0.1f), Quaternion.identity);
							myShadow.transform.parent = this.transform;
                            myShadow.transform.localScale = new Vector3(0.25f, 0.4f, 1f);
						}
						else
						{
							transform.position = new Vector3(transform.position.x, newYPos, transform.position.z);
							yspeed += gravity;
						}
                	}
					else if(hitGround == 2)
					{
						// When animateBlinking returns false for the elapsed time, the gift and
						// its shadow are destroyed; a gift with autoRemove off never expires.
						if(autoRemove && animateBlinking(GardenCamera.gBubbleTime - myStartTimeCountDown) == false)
						{
							GameObject.Destroy(this.gameObject);
							GameObject.Destroy(myShadow.gameObject);
							return;
						}
						ScrollAlongX();
                	}
				}
			}
	        else
			{
				animateFlying();
			}
		}
		else if(giftMode == GIFT_MODE.INVENTORY)
		{
			bool feedme = false;

			// A click counts for this frame only; the branches below decide whether it spends
			// anything.
			if(isMouseSingleClicked(1.0f))
			{
				feedme = true;
			}
			
			// for tutorial mode
			if(GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER && giftType == 8)		// SPIDERSPRAY
			{
				// In the spider tutorial, the click counts only while the tutorial arrow points at
				// the spider spray button.
				if(feedme && GardenCamera.tutorialArrowTarget == invscript.GetInventoryGameObject(ANIM_GIFT.SPIDERSPRAY))
				{
					cameraScript.blockSpiders();
					DecrementInventory();
					cameraScript.FinishTutorialMode(false);
				}
			}
			else
			{
			    if(GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && (GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_USEWATER || GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_EMERGENCY) && giftType == 2)	// BUCKET
				{
					if(feedme && GardenCamera.tutorialArrowTarget == invscript.GetInventoryGameObject(ANIM_GIFT.BUCKET))
					{
						DecrementInventory();
						cameraScript.DisableTutorialArrow();
						cameraScript.FinishTutorialMode(false);
					}
				}
				else if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LOLLIPOP && giftType == 5)		// LOLLIPOP
				{
					if(feedme)
					{
					    DecrementInventory();
					    cameraScript.FinishTutorialMode(false);
					}
				}
				else if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BOMB && giftType == 11)		// BOMB
				{
					// The bomb tutorial applies powerup 4 and resumes spawning directly, without
					// touching the bomb count.
					if(feedme)
					{
						GameObject camobj = GameObject.FindWithTag("MainCamera");
						GardenCamera cameraScript = camobj.GetComponent<GardenCamera>() as GardenCamera;
						
						cameraScript.DisableTutorialArrow();
						Player.myAppliedPowerup.Add(4);
						playerscript.ResumeSpawn(true);
						playerscript.PowerupChangeTankColor();
					}
				}
				else if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_WEB && giftType == 9)
				{
					if(feedme)
					{
						cameraScript.dismissWebs();
						DecrementInventory();
					}
				}
				
				// only manual fed from these stage
				else if(GardenCamera.myGameStage >= GardenCamera.STAGE.WAVE_CATERPILLAR && GardenCamera.myGameStage <= GardenCamera.STAGE.WAVE_ROCKBEE)
				{
					if(feedme)
					{
					    // Clicks on disabled buttons or on the rocket button are ignored.
					    if(!isInvDisabled && giftType != 10)
						{
							if(GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_WEB && giftType == 9)
							{
								// remove webs
								if(GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB)
								{
									DecrementInventory();
								}
								// pop up msg
								else
								{
								    cameraScript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_WEBSPRAY", "TXID_INFO_WEBSPRAY", true, false, 1, -4.0f);
								}
							}
							else if( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_USEWATER && giftType == 2 && GardenCamera.tutorialPlayed == false)
							{
								return;
							}
							else if( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_EMERGENCY && giftType == 2 && GardenCamera.tutorialPlayed == false)
							{
								return;
							}
							else if( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER && giftType == 8)		// SPIDERSPRAY
							{
								// check if a spider is still in screen
								Spider[] list = FindObjectsOfType(typeof(Spider)) as Spider[];
								if(list.GetLength(0) == 0)
								{
									cameraScript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_SPIDERSPRAY", "TXID_INFO_SPIDERSPRAY", true, false, 1, -4.0f);
								}
								else
								{
									DecrementInventory();
								}
							}
							// disable feeding if leaf is full
							else
							{
								// Buckets are not spent while the tank is exactly at capacity.
								if(giftType == 2 && Player.Water == GardenCamera.levelData.tankCapacity)
								{
									return;
								}
								DecrementInventory();
							}
						}
	                }
					// The counter is refreshed on every frame in these stages, but the early
					// returns above skip it.
					PrintCounter();
				}
			}
		}
		else if(giftMode == GIFT_MODE.ANIMATING)
		{
			animateFlying();
		}  
	}
	
    /// <summary>
    /// Steps the flight and returns its result. Once animateFlyingNoDestroy returns false, it
    /// restores the hidden button (web spray only in WAVE_WEB, spider spray outside WAVE_WEB and
    /// WAVE_ROCKBEE), stops the looping sound and destroys the gift. A progress of exactly 1
    /// returns false without doing anything.
    /// </summary>
    bool animateFlying()
	{
		if(myFlyProgress == 1)
			return false;
		
		bool retVal = animateFlyingNoDestroy();
		
        if(retVal == false)
		{
			if(giftType == 9)
			{
				GameObject invobj2 = GameObject.FindWithTag("Inventory");
				GuiInventory invscript2 = invobj2.GetComponent<GuiInventory>();
				if(GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB)
				{
					invscript2.ToggleInventory(ANIM_GIFT.WEBSPRAY, true);		// SCISSOR BTN
				}
				
				StopScissorSound();
			}
			else if(giftType == 8)
			{
				GameObject invobj2 = GameObject.FindWithTag("Inventory");
				GuiInventory invscript2 = invobj2.GetComponent<GuiInventory>();
				if(GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_ROCKBEE && GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_WEB)
				{
					invscript2.ToggleInventory(ANIM_GIFT.SPIDERSPRAY, true);		// SPIDERSPPRAY BTN
				}
				
				StopSpraySound();
			}
			Destroy(this.gameObject);
		}
		return retVal;
	}		
	
	/// <summary>
	/// Passing true calls Hide(false) on the sprite, background and counter, so true makes the gift
	/// visible.
	/// </summary>
	public void DisplayGift(bool hidden)
	{
		// toggle render
		myPackedScript.Hide(!hidden);
		bgScript.Hide(!hidden);
		countScript.Hide(!hidden);
	}
	
	/// <summary>
	/// Inventory buttons are ignored. For web spray, a repeated pause while a stop is already
	/// recorded does nothing; otherwise it stops the scissor sound and pauses a running animation.
	/// Spider spray only records whether its sound was stopped.
	/// </summary>
	public void PauseGift()
	{
		if ( giftMode == GIFT_MODE.INVENTORY ) return;
		
		if(giftType == 9 && !wasPlayingScissor )
		{			
			wasPlayingScissor = StopScissorSound();
			
			prev_animating = myPackedScript.IsAnimating();
			
			if ( prev_animating )
			{
				myPackedScript.PauseAnim();
			}
		}
		else if(giftType == 8 )
		{
			wasPlayingSpray = StopSpraySound();
		}
	}
		
	/// <summary>
	/// Restarts only the sounds that PauseGift stopped, then clears the flag. A web spray that is
	/// not an animating gift with a stopped sound is reset to its still first frame instead. Spider
	/// spray is unpaused only when prev_animating is set, which InitAnimatingGift turns on.
	/// </summary>
	public void ResumeGiftSound()
	{
		if(giftType == 9)
		{			
			if ( giftMode == GIFT_MODE.ANIMATING && wasPlayingScissor )
			{
				PlayScissorSound();
			
				wasPlayingScissor = false;
			}
			else
			{
				myPackedScript.SetFrame(giftType, 0);
			}
		}
		else if(giftType == 8)
		{			
			if ( wasPlayingSpray )
			{
				PlaySpraySound();
			
				wasPlayingSpray = false;
				
				if ( prev_animating )
				{
					myPackedScript.UnpauseAnim();
				}
			}
		}
	}
}
