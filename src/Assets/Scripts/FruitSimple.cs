/*
 * A fruit sprite that scrolls along X, grows from bud to flower to mature, and is collected by
 * brushing, clicking, bubble hits or a pet pick, or carried off by a spider. One object cycles
 * through the fruit types in myFruitType, indexed by myRounds. When a fruit is scored it flies to
 * the player's basket, and then SpawnNextFruit hides the sprite, moves it to a new height and
 * starts the next round, or destroys the object. Per-fruit state lives in myFruitStage, while
 * spider counts, combo counts and the last pet-pick time are shared statics on GardenCamera.
 * SetFruitType is meant to run after creation, to fill the types and period and make the first
 * spider attempt.
 */
using UnityEngine;
using System.Collections;

public class FruitSimple : BaseMoveObject {
	/// <summary>
	/// Spider prefab instantiated by TrySpawnSpider; the spawned spider is told to crawl to this
	/// fruit.
	/// </summary>
	public GameObject linkSpiderPrefab;		
	/// <summary>
	/// Effect spawned at the fruit's position when it is scored with effects or picked by the pet.
	/// </summary>
	public GameObject linkExplosionEffect;
	
	/// <summary>
	/// Index into myFruitType for the fruit currently shown; SpawnNextFruit advances it.
	/// </summary>
	private int myRounds;
	/// <summary>
	/// Seconds a bud waits before it flowers, rolled once in Awake between 0.3 and 0.7.
	/// </summary>
	private float INTERVAL_BLOSSOM;

	/// <summary>
	/// The numeric order is relied on: INVISIBLE -2, BUD -1, FLOWER 0, MATURE 1, STOLEN 2, PICKED
	/// 3, FLYING 4, STOLEN_DELAY 5. Range checks such as "&lt;= MATURE" depend on it, and so do
	/// animation IDs (stage + 2 * fruit type), e.g. a fruit type of value 2 plays 4 as FLOWER and 5
	/// as MATURE.
	/// </summary>
	private enum STAGE {
		INVISIBLE = -2,
		BUD,
		FLOWER,
		MATURE,
		STOLEN,
		PICKED,
		FLYING,
		STOLEN_DELAY
	};
	
	/// <summary>
	/// Stage saved by setFruitStolen so that releaseStolenFruit can restore it.
	/// </summary>
	private STAGE myPrevFruitStage;
	private STAGE myFruitStage;	
	private GardenCamera myCameraScript;	
	/// <summary>
	/// Start of the current timed wait (invisible delay or bud delay); reset to
	/// GardenCamera.gBubbleTime whenever a wait begins.
	/// </summary>
	private float myStartTime;
	/// <summary>
	/// Period the fruit was created in; it chooses the respawn height band and whether the fruit
	/// survives a switch into the wave period.
	/// </summary>
	public PERIOD mPeriod;
	private Player playerscript;
	private GameObject mySpider;
	/// <summary>
	/// Six slots; a NONE in the next slot ends the sequence, and SpawnNextFruit then destroys the
	/// object.
	/// </summary>
	private FRUIT_TYPE[] myFruitType = {FRUIT_TYPE.NONE, FRUIT_TYPE.NONE, FRUIT_TYPE.NONE, FRUIT_TYPE.NONE, FRUIT_TYPE.NONE, FRUIT_TYPE.NONE};
	private float FRUIT_SIZE = 0.8f;
	/// <summary>
	/// Delay before an invisible fruit reappears; Update re-rolls it every frame while the fruit is
	/// invisible.
	/// </summary>
	private float WAIT_TIME = 1.0f;

	// Use this for initialization
	void Awake () {
		// The camera is assumed to exist. The player may not, so playerscript can stay null and is
		// looked up again in DoScore and DestroyBubble.
		GameObject MainCamera = GameObject.FindWithTag("MainCamera");
		myCameraScript = (GardenCamera)MainCamera.GetComponent(typeof(GardenCamera));
		
		GameObject playerobj = GameObject.FindWithTag("Player");
		if( playerobj ) playerscript = (Player)playerobj.GetComponent(typeof(Player));
		
		transform.localScale = new Vector3(FRUIT_SIZE, FRUIT_SIZE, 1.0f);

		// The first fruit starts as a visible bud; later rounds start INVISIBLE instead.
		myFruitStage = STAGE.BUD;
		INTERVAL_BLOSSOM = Random.Range(0.3f, 0.7f);
		myStartTime = Time.time;
		myRounds = 0;
		if( mySpider )
		{
			Destroy(mySpider.gameObject);		
		}
		mySpider = null;
		WAIT_TIME = 0.9f;
		
		// Only fetched here if the base class has not already filled it.
		if( !myPackedScript ) {
			myPackedScript = (PackedSprite)GetComponent(typeof(PackedSprite));
		}
	}

	/// <summary>
	/// Keeps at most one spider per fruit. It returns early below level 16, in the unplayed bomb
	/// tutorial on level 21, during rock-bee, web or clean-screen stages, for fruits that cannot be
	/// stolen, and for fruits near the side edges or above y 5.5.
	/// </summary>
	public void TrySpawnSpider () {
		if( mySpider != null) return;

		if( GardenCamera.levelData.bubbleLevel < 16 ) return;
		if( GardenCamera.levelData.bubbleLevel == 21 && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BOMB && !GardenCamera.tutorialPlayed ) return;
		
		if( GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_ROCKBEE 
			|| GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB 
			|| GardenCamera.myGameStage == GardenCamera.STAGE.CLEANSCREEN ) return;
		if( mPeriod == PERIOD.PERIOD_NORMAL && GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_WEB ) return;
		
		if( canBeStolen() == false ) return;
		if( transform.position.x <= GLOBAL_ENUM.SCN_LEFT + 1.7f || transform.position.x >= GLOBAL_ENUM.SCN_RIGHT - 1.1f 
			|| transform.position.y >= 5.5f ) return;
		
		//-- Max total spider in the level
		bool CanSpawnSpider = true;
		// In the unplayed spider tutorial or the spider wave, the per-period caps are ignored.
		if( (!GardenCamera.tutorialPlayed && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER) || GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_SPIDER )
		{
			CanSpawnSpider = true;
		}
		else
		{
			// Otherwise spiders already spawned in the current game period are compared with the
			// level's cap. In any other period both values stay 0, and 0 >= 0 blocks spawning.
			int totalSpiders = 0, totalSpidersperGame = 0;
			if( GardenCamera.myGamePeriod == PERIOD.PERIOD_NORMAL ) 
			{
				totalSpiders = GardenCamera.spiderSpawnedatNORMAL;
				totalSpidersperGame = GardenCamera.myCurLevelDef.spiderNormalMax;
			}
			else if( GardenCamera.myGamePeriod == PERIOD.PERIOD_WAVE ) 
			{
				totalSpiders = GardenCamera.spiderSpawnedatWAVE;
				totalSpidersperGame = GardenCamera.myCurLevelDef.spiderFlowerWaveMax;
			}
			if( totalSpiders >= totalSpidersperGame ) CanSpawnSpider = false;
		}
		
		// In the spider tutorial stage the random roll is skipped, so a spider spawns whenever the
		// cap check passed.
		bool spiderTutorial = GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER;
		
		//-- Random to Spawn
		if( CanSpawnSpider && !spiderTutorial && GardenCamera.myGameStage != GardenCamera.STAGE.WAVE_SPIDER ) {
			RandomGen myGen = RandomGen.instance;

			// GetBiasRandom is called with range 50, or 20 during WAVE_FLOWER; a false result
			// cancels the spawn.
			uint maxrange = 50;
			if( GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_FLOWER ) maxrange = 20;
			if( myGen.GetBiasRandom(maxrange) == false) CanSpawnSpider = false;
		}

		if( CanSpawnSpider == true ) {
			// The spider appears above the fruit, 0.01 to 0.45 units below the top of the screen.
			float shiftting = Random.Range(0.01f, 0.45f);
			mySpider = (GameObject)Instantiate(linkSpiderPrefab, 
				new Vector3(transform.position.x, GLOBAL_ENUM.SCN_TOP - shiftting, BUBBLE_GLOBAL.Z_SPIDER), 
				Quaternion.identity);		
			Spider spiderScript = (Spider) mySpider.GetComponent(typeof(Spider));
			spiderScript.SetCrawlTarget( this );

			//-- Track the number of spiders in each style
			if( GardenCamera.myGamePeriod == PERIOD.PERIOD_NORMAL) {
				GardenCamera.spiderSpawnedatNORMAL++;
			}
			else if( GardenCamera.myGamePeriod == PERIOD.PERIOD_WAVE ) {
				GardenCamera.spiderSpawnedatWAVE++;
			}
		}		
	}
		
	/// <summary>
	/// Skips growth and makes the fruit mature at once, with the animation taken from slot 0.
	/// </summary>
	public void SetBrushTutorialFruit(int t)
	{
		myFruitType[0] = (FRUIT_TYPE) t;
		mPeriod = PERIOD.PERIOD_NORMAL;
		myRounds = 1;
		myFruitStage = STAGE.MATURE;
		int animID = (int) myFruitStage + 2 * (int) myFruitType[0];
		myPackedScript.PlayAnim( animID );
	}    
	
	/// <summary>
	/// t is copied slot by slot into the six-entry array. A spider is attempted right away, so the
	/// fruit's position should already be set.
	/// </summary>
	public void SetFruitType( int[] t, PERIOD p ) {
		for(int i = 0; i < t.Length; i++) {
			myFruitType[i] = (FRUIT_TYPE) t[i];
		}
		mPeriod = p;
		
		TrySpawnSpider();
	}
	
	/// <summary>
	/// Only a mature fruit counts. The hit box is the scaled sprite size, padded by 0.3 on the left
	/// and right and by 0.45 below. Example: width 1 at scale 0.8 gives a half width of 0.4, so a
	/// fruit at x 0 accepts x between -0.7 and 0.7.
	/// </summary>
	public bool ifBrushedOverDoScore( Vector3 inputpos ) {
		if( myFruitStage != STAGE.MATURE ) return false; 
		
		float leftside = myPackedScript.width * transform.localScale.x / 2.0f;
		float rightside = myPackedScript.height * transform.localScale.y / 2.0f;
		float left = transform.position.x - leftside - 0.3f;
		float right = transform.position.x + leftside + 0.3f;
		float top = transform.position.y + rightside;
		float bottom = transform.position.y - rightside - 0.45f;

		
		if( inputpos.x > left && inputpos.x < right && inputpos.y < top && inputpos.y > bottom ) {
			GameAudio myAudio = GameAudio.instance;
			myAudio.Play2DSound("Collecting", 0.8f);
			DoScore( false );
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts the flight to the basket. A PICKED fruit is ignored because petPickFruit already
	/// counted it.
	/// </summary>
	void DoScore(bool witheffects) {
		if( myFruitStage == STAGE.PICKED ) return;

		myFlyProgress = 0f;
		myFruitStage = STAGE.FLYING;
		if( playerscript == null ) {
			GameObject playerobj = GameObject.FindWithTag("Player");
			playerscript = (Player)playerobj.GetComponent(typeof(Player));
		}

		// With no player the fruit flies toward the origin.
		Vector3 oPos = new Vector3(0,0,0);
		if( playerscript ) {
			oPos = playerscript.GetBasketPos();
		}
		oPos.z = 0;
		setupFlying(oPos, 2.0f);
		if( witheffects ) {
			Instantiate(linkExplosionEffect,
			            transform.position,
			            Quaternion.identity);
		}
		// Reports the current round's type to the camera; the basket copy is spawned when the
		// flight ends in Update.
		myCameraScript.AddIntoDropableList ((int) myFruitType[myRounds]);
	}

	/// <summary>
	/// Works out the sprite's world edges from its anchor: left anchors extend a full width to the
	/// right, centre anchors half a width each way, and right anchors a full width to the left,
	/// with the same pattern vertically. It destroys the object once the sprite is wholly above or
	/// below the screen, or its right edge is left of SCN_LEFT + 0.7. It returns true so that
	/// Update skips the rest of the frame.
	/// </summary>
	protected override bool ClampObject () {
		if( myPackedScript == null ) myPackedScript = (PackedSprite)GetComponent(typeof(PackedSprite));
		if( gameObject ) {
			// Example: width 1 at scale 0.8 gives xwidth 0.4, so a middle-centre sprite at x spans
			// x - 0.4 to x + 0.4.
			float xwidth = myPackedScript.width * Mathf.Abs(transform.localScale.x) / 2;
			float yheight = myPackedScript.height * Mathf.Abs(transform.localScale.y) / 2;
			
			float xLeft = transform.position.x;
			float xRight = transform.position.x;
			if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT) {
				xRight = xRight + xwidth*2;
			}
			else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER) {
				xLeft = xLeft - xwidth;
				xRight = xRight + xwidth;
			}	
			else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ||
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT) {
				xLeft = xLeft - xwidth*2;
			}	
			
			float yTop = transform.position.y;
			float yBottom = transform.position.y;
			if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT) {
				yTop = yTop + yheight*2;
			}
			else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT) {
				yTop = yTop + yheight;
				yBottom = yBottom - yheight;
			}	
			else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT || 
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
				myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
				yBottom = yBottom - yheight*2;
			}	
			if( yBottom > GLOBAL_ENUM.SCN_TOP || 
				yTop < GLOBAL_ENUM.SCN_BOTTOM || 
				xRight < GLOBAL_ENUM.SCN_LEFT + 0.7f ) {
				Destroy(gameObject);
				return true;
			}
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		if( GardenCamera.myGamePaused ) return;

		if( ClampObject() ) {
			// On level 9 and later stages, a fruit leaving the screen resets Player.Chained.
			if( GardenCamera.levelData.bubbleLevel >= 9 && GardenCamera.myGameStage >= GardenCamera.STAGE.WAVE_ROCKBEE) Player.Chained = 0;
			return;
		}
		// Stages ordered after CLEANSCREEN freeze every fruit.
		if( GardenCamera.myGameStage > GardenCamera.STAGE.CLEANSCREEN ) return;
		
		GameClock myClock = GameClock.instance;
		// An invisible fruit keeps scrolling until the wait elapses, then becomes an opaque bud.
		// WAIT_TIME is re-rolled each frame (0.15 to 0.38 in the flower wave, 0.4 to 0.9
		// otherwise), so the real delay varies.
		if( myFruitStage == STAGE.INVISIBLE ) {
			float timediff = GardenCamera.gBubbleTime - myStartTime;
			if( GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_FLOWER ) {
				WAIT_TIME = Random.Range(0.15f, 0.38f);
			}
			else {
				WAIT_TIME = Random.Range(0.4f, 0.9f);
			}
			
			if( timediff >= WAIT_TIME ) {
				myFruitStage = STAGE.BUD;
				myPackedScript.RevertToStatic();
				myPackedScript.SetColor(Color.white);
				myStartTime = GardenCamera.gBubbleTime;
			}
			else {
				ScrollAlongX();
			}
			return;
		}
		
		// The bud becomes a flower after INTERVAL_BLOSSOM and returns without scrolling that
		// frame. A flower only ripens through a bubble hit in OnTriggerEnter.
		if( myFruitStage == STAGE.BUD ) {
			float timediff = GardenCamera.gBubbleTime - myStartTime;
			if( timediff >= INTERVAL_BLOSSOM ) {
				myFruitStage = STAGE.FLOWER;
				int animID = (int) myFruitStage + 2 * (int) myFruitType[myRounds];
				myPackedScript.PlayAnim( animID );
				return;
			}
		}
		
		if( myFruitStage == STAGE.MATURE ) {
			// Below level 9 a click also collects a mature fruit.
			if(GardenCamera.levelData.bubbleLevel < 9 && isMouseSingleClicked(1.0f)) {
				GameAudio myAudio = GameAudio.instance;
				myAudio.Play2DSound("Collecting", 0.8f);
				DoScore(true);
			}
			else {
				ScrollAlongX();
			}
		}
		
		else if( myFruitStage == STAGE.BUD || myFruitStage == STAGE.FLOWER ) {
			ScrollAlongX();
		}
		
		else if( myFruitStage == STAGE.STOLEN ) {
			// A stolen fruit drifts left with the scroll and rises 1 unit per clock second. Within
			// 0.3 of the top it waits in STOLEN_DELAY while the coroutine starts the next round.
			float newXpos = transform.position.x - GardenCamera.myScrollingSpeed * myClock.getClockDelta();
			float newYpos = transform.position.y + 1.0f * myClock.getClockDelta();
			if( newYpos >= GLOBAL_ENUM.SCN_TOP - 0.3f ) {
				myFruitStage = STAGE.STOLEN_DELAY;
				StartCoroutine("DelaySpawnFruit");
			}
			else {
				transform.position = new Vector3(newXpos, newYpos, transform.position.z);
			}
		}
		else if( myFruitStage == STAGE.FLYING ) {			
			// When the flight animation reports it is done, the basket copy is spawned and the
			// next round begins.
			if( animateFlyingNoDestroy() == false ) {
				myCameraScript.spawnFruitsInBasket( (int) myFruitType[myRounds] );
				SpawnNextFruit();
			}
		}
		
		// During the spider wave, fruits at FLOWER or earlier retry a spider every frame; the
		// mySpider check in TrySpawnSpider stops duplicates.
		if( (int) myFruitStage <= (int) STAGE.FLOWER && GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_SPIDER ) {
			TrySpawnSpider();
		}
	}

	/// <summary>
	/// Waits out any pause, then 0.6 seconds, before respawning a stolen fruit.
	/// </summary>
	IEnumerator DelaySpawnFruit() {
		while( GardenCamera.myGamePaused == true ) {
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(0.6f);
		
		SpawnNextFruit();
		StopCoroutine( "DelaySpawnFruit");
	}
	
	/// <summary>
	/// In the spider tutorial the same round replays: the fruit goes invisible at a random height
	/// and a spider is tried again.
	/// </summary>
	public void SpawnNextFruit() {
		if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER ) {
			myFruitStage = STAGE.INVISIBLE;
			myFlyFrom.y = Random.Range(BUBBLE_GLOBAL.LOW_TREE, BUBBLE_GLOBAL.FLOWER_MID_TREE);
			transform.position = myFlyFrom;
			myPackedScript.SetColor(new Color(1.0f, 1.0f, 1.0f, 0f));
			myStartTime = GardenCamera.gBubbleTime;
			TrySpawnSpider();
		}
		else if(myRounds == BUBBLE_GLOBAL.TOTAL_FRUIT_DEPTH - 1 || myFlyFrom.x < GLOBAL_ENUM.SCN_LEFT + 1.5f || myFruitType[myRounds+1] == FRUIT_TYPE.NONE || myCameraScript.IsGameAboutToEnd() ) {
			Destroy(gameObject);
		}
		else {
			// A fruit from a non-wave period is removed once the game is in the wave period.
			if( mPeriod != PERIOD.PERIOD_WAVE && GardenCamera.myGamePeriod == PERIOD.PERIOD_WAVE  ) {
				Destroy(gameObject);
				return;
			}
			// Already invisible means a round was already started, so a second call does not
			// advance twice.
			if( myFruitStage == STAGE.INVISIBLE ) return;
			
			myFruitStage = STAGE.INVISIBLE;
			myRounds++;
		
			// Normal fruits respawn between LOW_TREE and LOW_MID_TREE - 0.1. Wave fruits respawn
			// between LOW_MID_TREE + 0.2 and FLOWER_MID_TREE, leaving a 0.3 gap between the two
			// bands.
			float mid = BUBBLE_GLOBAL.LOW_MID_TREE - 0.1f;
			float newMid = mid + 0.3f;
			if( mPeriod == PERIOD.PERIOD_NORMAL ) {
				myFlyFrom.y = Random.Range(BUBBLE_GLOBAL.LOW_TREE, mid);
			}
			else {
				myFlyFrom.y = Random.Range(newMid, BUBBLE_GLOBAL.FLOWER_MID_TREE);				
			}
			// x is kept from myFlyFrom, and the alpha-0 colour hides the fruit until the INVISIBLE
			// wait in Update ends.
			transform.position = myFlyFrom;
			myPackedScript.SetColor(new Color(1.0f, 1.0f, 1.0f, 0f));
			myStartTime = GardenCamera.gBubbleTime;
			TrySpawnSpider();
		}
	}
	
	/// <summary>
	/// Only bubbles matter, and only for flower or mature fruits at least 0.4 from either side
	/// edge. The bubble's power type picks the branch: a matching fruit power collects every
	/// same-typed flower or mature fruit, another non-bomb power scores this fruit, a bomb scores
	/// every fruit from bud to mature, and a plain bubble ripens or scores this fruit.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if( other.tag == "Bubble" ) {
			if( transform.position.x <= GLOBAL_ENUM.SCN_LEFT + 0.4f || transform.position.x >= GLOBAL_ENUM.SCN_RIGHT - 0.4f ) return;
			if( myFruitStage != STAGE.FLOWER && myFruitStage != STAGE.MATURE ) return;

			Bubble myBubbleScript = (Bubble)other.GetComponent(typeof(Bubble));            
			if( (myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_APPLE && myFruitType[myRounds] == FRUIT_TYPE.APPLE)
				|| (myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_STRAWBERRY && myFruitType[myRounds] == FRUIT_TYPE.STRAWBERRY)
			    || (myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_ORANGE && myFruitType[myRounds] == FRUIT_TYPE.ORANGE)
				|| (myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_GRAPE && myFruitType[myRounds] == FRUIT_TYPE.GRAPE) ) {
				// The pet count survives only if a pet pick happened in the last 0.5 seconds, so a
				// recent pet pick and this hit add up for the combo check below.
				if( (Time.time - GardenCamera.gLastPetPickTime) >= 0.5f ) GardenCamera.gPetFruitCount = 0;
				GardenCamera.gComboFruitCount = 0;

				int fruitcount = 0;				
				FruitSimple[] result = FindObjectsOfType(typeof(FruitSimple)) as FruitSimple[];
				if( result.GetLength(0) > 0 ) {
					GameAudio myAudio = GameAudio.instance;
					myAudio.Play2DSound("Collecting", 0.8f);
				}
				
				foreach(FruitSimple other2 in result) {
					// Each fruit is compared by its own current round's type; this fruit is
					// included.
					if( other2.myFruitType[other2.myRounds] == myFruitType[myRounds] ) {
						if( other2.myFruitStage == STAGE.MATURE || other2.myFruitStage == STAGE.FLOWER ) {
							other2.DoScore(true);
							fruitcount++;
							GardenCamera.gComboFruitCount++;
						}
					}
				}
				// The power-up tutorial is passed when at least three fruits are collected in one
				// hit.
				if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL 
					&& GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_POWERUP 
					&& !GardenCamera.tutorialPlayed && fruitcount >= 3 ) {
					myCameraScript.FinishTutorialMode( false );
				}
				
				// One bonus per hit, however many fruits were collected.
				if( fruitcount >= 1 ) {   
					if( myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_APPLE && myFruitType[myRounds] == FRUIT_TYPE.APPLE) {
						GardenCamera.myCurLevelDef.addBonus( BONUS_TYPE.POWER_APPLE, 1 );
					}
					else if( myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_STRAWBERRY && myFruitType[myRounds] == FRUIT_TYPE.STRAWBERRY ) {
						GardenCamera.myCurLevelDef.addBonus( BONUS_TYPE.POWER_STRAWBERRY, 1 );
					} 
					else if( myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_ORANGE && myFruitType[myRounds] == FRUIT_TYPE.ORANGE ) {
						GardenCamera.myCurLevelDef.addBonus( BONUS_TYPE.POWER_ORANGE, 1 );
					} 
					else if( myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_GRAPE && myFruitType[myRounds] == FRUIT_TYPE.GRAPE ) {
						GardenCamera.myCurLevelDef.addBonus( BONUS_TYPE.POWER_GRAPE, 1 );
					} 
				}

				                         
				// On level 9 and up, a chain of 3 or more wins the combo (anim 1). Exactly two
				// fruits between this hit and a recent pet pick show anim 0 and start a timed
				// turn-off; e.g. a pet pick 0.3 seconds ago plus one fruit collected gives 1 + 1 =
				// 2. Both counters are cleared afterwards.
				if( GardenCamera.levelData.bubbleLevel >= 9 ) {
					if( myCameraScript.GetChainCollectedFruits() >= 3 ) {
						GardenCamera.ComboBar.renderer.enabled = true;
						PackedSprite myComboBar = GardenCamera.ComboBar.GetComponent(typeof(PackedSprite)) as PackedSprite;
						myComboBar.PlayAnim(1);								
						myCameraScript.WinComboChain();
					}
					else if( GardenCamera.gComboFruitCount + GardenCamera.gPetFruitCount == 2 ) {
						GardenCamera.ComboBar.renderer.enabled = true;
						PackedSprite myComboBar = GardenCamera.ComboBar.GetComponent(typeof(PackedSprite)) as PackedSprite;
						myComboBar.PlayAnim(0);					
						myCameraScript.StartCoroutine("TurnOffComboBar");
					}
					else {
						myCameraScript.TurnComboBarOff();
					}
					GardenCamera.gComboFruitCount = 0;
					GardenCamera.gPetFruitCount = 0;
				}
				else {
					myCameraScript.TurnComboBarOff();
				}
				DestroyBubble(other.gameObject);
			}
			else if( myBubbleScript.myPowerType != Powerup.POWERTYPE.NONE && myBubbleScript.myPowerType != Powerup.POWERTYPE.POWER_BOMB ) {
				if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_POWERUP && !GardenCamera.tutorialPlayed ) {
					myCameraScript.FinishTutorialMode( true );
					myCameraScript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_TRYAGAIN", "TXID_INFO_POWERUP_FAIL", true, false, 0, -4);
				}
				else {
					GameAudio myAudio = GameAudio.instance;
					myAudio.Play2DSound("Collecting", 0.8f);					
					DoScore(true);
					DestroyBubble(other.gameObject);
				}
			}
			else if( myBubbleScript.myPowerType == Powerup.POWERTYPE.POWER_BOMB ) {
				if( (Time.time - GardenCamera.gLastPetPickTime) >= 0.5f ) GardenCamera.gPetFruitCount = 0;
				GardenCamera.gComboFruitCount = 0;
				if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL 
					&& GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BOMB 
					&& !GardenCamera.tutorialPlayed ) {
					myCameraScript.FinishTutorialMode( false );
				}
				
				GardenCamera.myCurLevelDef.addBonus( BONUS_TYPE.POWER_BOMB, 1 );
				FruitSimple[] result = FindObjectsOfType(typeof(FruitSimple)) as FruitSimple[];
				int fruitcount = 0;
				if( result.GetLength(0) > 0 ) {
					GameAudio myAudio = GameAudio.instance;
					myAudio.Play2DSound("Collecting", 0.8f);
				}
				
				foreach(FruitSimple other2 in result) {
					// Keeps BUD, FLOWER and MATURE only, skipping invisible, stolen, picked and
					// flying fruits.
					if( other2.myFruitStage < STAGE.BUD || other2.myFruitStage > STAGE.MATURE ) continue;
					fruitcount++;
					GardenCamera.gComboFruitCount++;
					other2.DoScore(true);
				}
				if( GardenCamera.levelData.bubbleLevel >= 9 ) {
					if( myCameraScript.GetChainCollectedFruits() >= 3 ) {
						GardenCamera.ComboBar.renderer.enabled = true;
						PackedSprite myComboBar = GardenCamera.ComboBar.GetComponent(typeof(PackedSprite)) as PackedSprite;
						myComboBar.PlayAnim(1);
						myCameraScript.WinComboChain(  );
						
					}
					else if( GardenCamera.gComboFruitCount + GardenCamera.gPetFruitCount == 2 ) {
						GardenCamera.ComboBar.renderer.enabled = true;
						PackedSprite myComboBar = GardenCamera.ComboBar.GetComponent(typeof(PackedSprite)) as PackedSprite;
						myComboBar.PlayAnim(0);					
						myCameraScript.StartCoroutine("TurnOffComboBar");
					}					
					else {
						myCameraScript.TurnComboBarOff();
					}
					GardenCamera.gComboFruitCount = 0;
					GardenCamera.gPetFruitCount = 0;
				}
				else {
					myCameraScript.TurnComboBarOff();
				}				
				DestroyBubble(other.gameObject);
			}
			else {
				
				// A plain bubble ripens a flower into a mature fruit; hitting a mature fruit
				// scores it.
				if( myFruitStage == STAGE.FLOWER ) {
					myFruitStage = STAGE.MATURE;
					int animID = (int) myFruitStage + 2 * (int) myFruitType[myRounds];
					myPackedScript.PlayAnim( animID );					
				}
				else if( myFruitStage == STAGE.MATURE ) {
					GameAudio myAudio = GameAudio.instance;
					myAudio.Play2DSound("Collecting", 0.8f);
					DoScore(true);
				}
				DestroyBubble(other.gameObject);				
			}
			
			// These tutorial steps run after any of the branches above. The pick-fruit tutorial
			// points at this fruit and pauses spawning. The leaf tutorial resumes spawning unless
			// the open panel is the pick-gift one.
			if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) {
				if( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_PICKFRUIT ) {
					myCameraScript.EnableTutorialArrow(gameObject, Vector3.zero);
					myCameraScript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_PICKFRUIT", "TXID_TUT_PICKFRUIT", false, false, 0, -4);
					playerscript.PauseSpawn();
				}
				else if( GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_LEAF ) {
					GameObject tutorialPanelObj = GameObject.FindGameObjectWithTag("TutorialPanel");
					if( tutorialPanelObj ) {
						TutorialPanel myscript = (TutorialPanel) tutorialPanelObj.GetComponent(typeof(TutorialPanel));
						if(myscript && myscript.type != TutorialPanel.PANEL_TYPE.PICKGIFT) {
							playerscript.ResumeSpawn( true );
						}
					}
				}
			}			
		}	
	} // END function

	/// <summary>
	/// The bubble is removed from the player's list by its per-level id before the object is
	/// destroyed.
	/// </summary>
	void DestroyBubble(GameObject bubble) {
		Bubble myBubbleScript = (Bubble) bubble.GetComponent(typeof(Bubble));

		if( playerscript == null ) {
			GameObject playerobj = GameObject.FindWithTag("Player");
			playerscript = (Player)playerobj.GetComponent(typeof(Player));
		}
		if( playerscript ) playerscript.RemoveBubbleFromList(myBubbleScript.gUniqueIdPerLevel);
		
		Destroy(bubble);		
	}

	/// <summary>
	/// With checkrange set, mature fruits within 2.5 units of either side edge are excluded.
	/// </summary>
	public bool isMaturedFruit(bool checkrange) {
		if( myFruitStage != STAGE.MATURE ) return false; 
		
		if( checkrange ) {
			if( transform.position.x <= GLOBAL_ENUM.SCN_LEFT + 2.5f || transform.position.x >= GLOBAL_ENUM.SCN_RIGHT - 2.5f ) return false;
		}

		return true;
	}
	
	public bool isFlying() {
		if( myFruitStage != STAGE.FLYING ) return false; 
		return true;
	}
	
	/// <summary>
	/// The previous stage and position are kept so that releaseStolenFruit can restore the fruit.
	/// </summary>
	public void setFruitStolen() {
		myPrevFruitStage = myFruitStage;
		myFruitStage = STAGE.STOLEN;
		myFlyFrom = transform.position;
	}
	
	/// <summary>
	/// Skips the flight: the fruit is counted into the drop list and basket at once, marked PICKED
	/// so DoScore ignores it, and the next round starts immediately. The pick time and count of 1
	/// feed the 0.5-second window in OnTriggerEnter.
	/// </summary>
	public void petPickFruit() {
		if( myFruitStage == STAGE.FLYING ) return;

		myFlyFrom = transform.position;
		myFruitStage = STAGE.PICKED;

		GameAudio myAudio = GameAudio.instance;
		myAudio.Play2DSound("SwishNet", 1.0f);
		myCameraScript.AddIntoDropableList ((int) myFruitType[myRounds]);
		myCameraScript.spawnFruitsInBasket( (int) myFruitType[myRounds] );
		
		GardenCamera.gLastPetPickTime = Time.time;
		GardenCamera.gPetFruitCount = 1;
		// On level 9 and up, a chain of exactly 2 shows anim 0 with a timed turn-off. A longer
		// chain cancels that turn-off, wins the combo and clears both counters.
		if( GardenCamera.levelData.bubbleLevel >= 9 && myCameraScript.GetChainCollectedFruits() >= 2) {
			GardenCamera.ComboBar.renderer.enabled = true;
			PackedSprite myComboBar = GardenCamera.ComboBar.GetComponent(typeof(PackedSprite)) as PackedSprite;
			if( myCameraScript.GetChainCollectedFruits() == 2 ) {
				myComboBar.PlayAnim(0);					
				myCameraScript.StartCoroutine("TurnOffComboBar");
			}
			else {
				myCameraScript.StopCoroutine("TurnOffComboBar");
				myComboBar.PlayAnim(1);								
				myCameraScript.WinComboChain();
			
				GardenCamera.gComboFruitCount = 0;
				GardenCamera.gPetFruitCount = 0;
			}
		}
		
		Instantiate(linkExplosionEffect,
		            transform.position,
		             Quaternion.identity);
		SpawnNextFruit();
	}
	
	/// <summary>
	/// A fruit that was mature when stolen is scored on release; a bud or flower goes back to
	/// growing.
	/// </summary>
	public void releaseStolenFruit() {
		if( myPrevFruitStage == STAGE.MATURE ) {
			myFruitStage = myPrevFruitStage;

			GameAudio myAudio = GameAudio.instance;
			myAudio.Play2DSound("Collecting", 0.8f);
			DoScore(true);
		}
		else if( myPrevFruitStage == STAGE.BUD || myPrevFruitStage == STAGE.FLOWER ) {
			myFruitStage = myPrevFruitStage;
		}
	}	
	
	/// <summary>
	/// True for INVISIBLE, BUD, FLOWER and MATURE, using the enum order.
	/// </summary>
	public bool canBeStolen() {
		if( gameObject && myFruitStage <= STAGE.MATURE ) return true;
		return false;
	}
}
