using UnityEngine;
using System.Collections;
using System.Xml.XPath;
using System.Collections.Generic;


public class GardenCamera : MonoBehaviour
{

	
	/// <summary>
	/// The numeric order of these stages carries meaning. Update computes gTimePassed only at
	/// BUBBLE or later, WalkProgressBar moves only from BUBBLE up to but not including CLEANSCREEN,
	/// IsGameAboutToEnd returns false at TUTORIAL or below, and ShootRocket treats anything above
	/// TUTORIAL as live play. Inserting or renumbering a stage therefore changes all of these range
	/// checks. Each alias shares its value with a real stage, so comparing against an alias is the
	/// same as comparing against that stage.
	/// </summary>
	public enum STAGE {
		FRESHSTART=0,
		TUTORIAL=1,
		INTRO=2,
		BUBBLE=3,
		WAVE_FLOWER=4,
		WAVE_ROCKBEE=5,
		WAVE_WEB=6,
		WAVE_SPIDER=7,
		CLEANSCREEN=8,
		LAST_DANCE=9,
		DONE=10,
		DISPLAYSTORYLINE=11,
		COMPLETESTORYLINE=12,
		DISPLAYQUEST=13,
		COMPLETEQUEST=14,
		DISPLAYOUTRO=15,
		FINISHALL=16,
		OUTRO=17,
		// older names, set equal to the stage their < > checks (Pet, Gift, Missle, Spider, leafGift, GuiControl) stand for
		STAGE_PAUSE=TUTORIAL, WAVE_BEETDIRECTION=BUBBLE, FIRSTGEM=BUBBLE, WAVE_CATERPILLAR=BUBBLE, PLAYGAME=WAVE_SPIDER, END=CLEANSCREEN, GAMEOVER=CLEANSCREEN, STAGE_GAMEOVER=CLEANSCREEN, FINALE=LAST_DANCE,
	};
	
	
	/// <summary>
	/// Scenery speed shared with other scripts. In BUBBLE it grows by SPEEDUP on each unpaused
	/// frame until it reaches BUBBLE_GLOBAL.MAX_SCROLLINGSPEED. WaveStart, tutorials and the final
	/// dance set it to zero, WaveEnd jumps straight back to the maximum, and the end-of-level
	/// switch sets it to four times the maximum.
	/// </summary>
	public static float myScrollingSpeed;
	public static STAGE myGameStage;
	/// <summary>
	/// Written by WalkProgressBar. On levels with waves it is PERIOD_WAVE while gTimePassed lies
	/// inside a wave window and PERIOD_NORMAL otherwise. StartBubbleGame resets it to normal.
	/// </summary>
	public static PERIOD myGamePeriod;
	/// <summary>
	/// Stage that FinishTutorialMode restores. StartTutorialMode saves the running stage here
	/// before switching to TUTORIAL.
	/// </summary>
	public static STAGE myPreTutorialStage;
	/// <summary>
	/// Set true by FinishTutorialMode(false). While it is true, StartTutorialMode and
	/// DelayEnterTutorialMode do nothing. StartBubbleGame clears it for each new run.
	/// </summary>
	public static bool tutorialPlayed;
	/// <summary>
	/// While true, Update returns right after refreshing gBubbleTime, and the coroutines here spin
	/// on WaitForFixedUpdate before doing their work.
	/// </summary>
	public static bool myGamePaused;
	/// <summary>
	/// gBubbleTime captured by StartBubbleGame. gTimePassed, the end-of-level check and
	/// IsGameAboutToEnd all measure from it, minus myPauseElapsedTime.
	/// </summary>
	public static float myGameStartTime;

	/// <summary>
	/// Seconds spent paused or inside a tutorial. ResumeGame and FinishTutorialMode add to it, and
	/// it is subtracted from wall time so gTimePassed holds still during those spans. Example: a
	/// start at 10 s with one 4 s tutorial gives gTimePassed 16 when Time.time is 30.
	/// </summary>
	private float myPauseElapsedTime;
	/// <summary>
	/// Start of the current pause or tutorial, taken from gBubbleTime.
	/// </summary>
	private float myPauseStartTime;
	
	/// <summary>
	/// Scheduled level length in seconds, from GenGameTotalLength. Once unpaused elapsed time
	/// reaches it, CheckWaterLevelToFinishLevel starts the clean-up stage.
	/// </summary>
	public static float myGameTotalLength;
	
	// Time keepers
	private float myTimeWaveStart;
	/// <summary>
	/// gBubbleTime of the last rock bee spawn. During WAVE_ROCKBEE another rock bee spawns once
	/// mySpawnRockInterval has passed since this time.
	/// </summary>
	private float myTimeRockBee;
	/// <summary>
	/// Wait in seconds read by DelayEnterTutorialMode. It is set just before each start of that
	/// coroutine: 2 s for the powerup and free bottle tutorials, 1.5 s for the bee.
	/// </summary>
	private float myTimeTutorialDelay;
	
	/// <summary>
	/// Time of the last pet pick. Update zeroes gPetFruitCount once 0.5 s pass without a newer
	/// pick. StartBubbleGame sets this to -1000 so the count is cleared on the first frame.
	/// </summary>
	public static float gLastPetPickTime;
	/// <summary>
	/// gComboFruitCount plus gPetFruitCount is the chain size that WinComboChain rewards.
	/// </summary>
	public static int  gComboFruitCount;
	public static int  gPetFruitCount;
	
	/// <summary>
	/// Sprite scripts of the combo rainbow and combo text, fetched once in Start. PauseGame and
	/// ResumeGame use them directly.
	/// </summary>
	PackedSprite   myChainRainbowScript;
	PackedSprite   myChainTextScript;
	
	/// <summary>
	/// Found by name in Start. If no object named ComboBar exists, Start throws on the next line.
	/// </summary>
	public static GameObject ComboBar;
	/// <summary>
	/// Coins earned this run. UpdateMoney keeps it at zero or above, and FinishGame adds it to
	/// levelData.money.
	/// </summary>
	public static int   myLevelMoneyMade;
	
	/// <summary>
	/// Index of the next basket slot that spawnFruitsInBasket fills. StartBubbleGame resets it to
	/// 0.
	/// </summary>
	private int myFruitsInBasket;
	// Content
	private string myQuestLine;
	/// <summary>
	/// Number of fruit GenPredefinedFlowers places on screen at time 0. StartBubbleGame sets it
	/// from the level before generation runs.
	/// </summary>
	private int FRUIT_STARTNUM;//2-3

	// Save Data
	public static SaveData levelData;
	
	/// <summary>
	/// Level definition that every generator reads. NewSpawning overwrites its bubbleTutorial at
	/// level 4 to run the free-bottle tutorial, and StartBubbleGame resets its bonus amounts.
	/// </summary>
	public static GameLevelDef       myCurLevelDef = new GameLevelDef();
	/// <summary>
	/// Object the tutorial arrow points at. During TUTORIAL, Update hides the arrow once this
	/// reference compares equal to null, which is how Unity reports a destroyed object.
	/// </summary>
	public static GameObject         tutorialArrowTarget;
	
	// Graphics
	public Material matSky;
	/// <summary>
	/// Scenery prefabs. CompositeBackground places the first set, and SpawnBackgroundMoveObjects
	/// and SpawnComposedTreeLeaves add more at the right edge during play.
	/// </summary>
	public GameObject linkBgFarPrefab;
	public GameObject linkPebblePrefab;
	public GameObject linkTreeTopPrefab;
	public GameObject linkGrassPrefab;
	public GameObject linkTreeMidPrefab;
	public GameObject linkTreetrunkPrefab;
	public GameObject linkTreetrunkBigPrefab;
	public GameObject linkBushLongPrefab;
	public GameObject linkBgRockPrefab;
	public GameObject linkBasketfruitPrefab;
	public GameObject linkBasketEffectPrefab;
	public GameObject linkPineappleBushPrefab;
	public GameObject linkDustPrefab;
	public GameObject linkDropItemPrefab;
	public GameObject linkQuestCharmPrefab;
	// Time Keepers
	private float mySpawnTreeTrunkInterval;
	/// <summary>
	/// Each interval pairs with the myTime field of the same kind below. NewBackGroundSpawning
	/// spawns a piece when gBubbleTime minus that time reaches the interval; the spawn routine then
	/// resets the time and rolls a new interval.
	/// </summary>
	private float mySpawnTreeTrunkBigInterval;
	private float mySpawnTreeLeavesInterval;
	private float mySpawnBgRockInterval;
	
	private float myTimeTreeLeaves;
	private float myTimeTreeTrunk;
	private float myTimeTreeTrunkBig;
	private float myTimeBgRock;
	
	/// <summary>
	/// Last animation index used for each scenery kind, so the next spawn can step away from a
	/// repeat. StartBubbleGame sets the trunk and leaf values to 10000, far above any index the
	/// random pick returns, so the first pick of a run is kept as drawn.
	/// </summary>
	private int myPrevTrunkId;
	private int myPrevBigTrunkId;
	private int myPrevLeavesId;
	private int myPrevRockId;
	
	// Store content
	private List<int> myDropables = new List<int>();

	/// <summary>
	/// One hidden sprite per basket slot. Start creates them as children of the player's
	/// fruitBasket, and spawnFruitsInBasket shows them one by one.
	/// </summary>
	private GameObject[] basketFruits = new GameObject[BUBBLE_GLOBAL.MAX_BASKETFRUITS];
	
	// Gift and Fruit
	public GameObject linkFruitPrefab;
	public GameObject linkPowerupPrefab;
	public GameObject linkBeePrefab;
	public GameObject GuiLabelAnim;
	public GameObject linkSpiderMistPrefab;	
	public GameObject linkLeafPrefab;
	
	public GameObject linkChainRainBow;
	public GameObject linkChainText;
	public GameObject linkChainMore;
	
	/// <summary>
	/// Ten mist sprites created hidden in Start. blockSpiders shows them, and pause and resume stop
	/// and restart their animations.
	/// </summary>
	private GameObject[] spiderMist;
	
	public GameObject linkRockBeePrefab;
	public GameObject linkRocketPrefab;
	public GameObject linkGiftPrefab;
	public GameObject linkProgressPrefab;
	public GameObject linkProgressBgPrefab;
	
	/// <summary>
	/// Progress bar marker and end caps. Start hides them, ComposeProgressBar shows them, and the
	/// clean-up stage hides them again.
	/// </summary>
	public GameObject progressHand;
	public GameObject progressStart;
	public GameObject progressEnd;
	/// <summary>
	/// Bar layers that ComposeProgressBar makes from one prefab with different animations,
	/// destroyed at clean-up. The black layer grows with progress; the glass and yellow layers span
	/// the whole bar.
	/// </summary>
	private GameObject progressbarGlass;
	private GameObject progressbarYellow;
	private GameObject progressbarBlack;
	
	public GameObject cliff;
	
	public GameObject moneyAmount;
	private SpriteText moneyAmountText;

	public GameObject levelReward;
	public GameObject levelRewardItem;
	public GameObject levelRewardContent;
	private SpriteText levelRewardText;
	
	/// <summary>
	/// Filled in Start and StartBubbleGame from objects tagged Web, so any value assigned in the
	/// inspector is replaced.
	/// </summary>
	public GameObject[] webs;
	
	/// <summary>
	/// Roadside sign shown before a wave. It scrolls left with the scenery until it passes the left
	/// edge.
	/// </summary>
	public GameObject waveSign;
	public GameObject linkFreeGiftPrefab;
	public GameObject levelWarningText;
	
	
	/// <summary>
	/// Arrow sprite. Its SushiArrow script is fetched in Start, and again in EnableTutorialArrow if
	/// still missing.
	/// </summary>
	public GameObject tutorialArrow;
	public GameObject tutorialTextPanel;
	private TutorialPanel tutorialscript;
	private SushiArrow arrow_script;
	
	/// <summary>
	/// Time-ordered spawn queues, built once per run by the Gen methods. NewSpawning only checks
	/// the head of each list, so entries come out in list order; an entry with a later time holds
	/// back the ones behind it.
	/// </summary>
	private List<spawnDef> mySpawning = new List<spawnDef>();
	private List<spawnDef> myFreeItems = new List<spawnDef>();
	private List<spawnDef> myGifts = new List<spawnDef>();
	private List<spawnDef> myPowerups = new List<spawnDef>();
	private List<spawnDef> myBees = new List<spawnDef>();
	/// <summary>
	/// Upcoming waves in order. Update reads the head, and WaveStart removes it.
	/// </summary>
	private List<spawnWave> myWaveSigns = new List<spawnWave>();

	private List<GameObject> progressBars = new List<GameObject>();
	
	private GameObject myPlayer;
	private Player myPlayerScript;
	private GuiInventory myInvscript;
	
	private GameObject myPet;
	private Pet myPetScript;
	
	/// <summary>
	/// Most recent powerup and bee spawned by NewSpawning, used as tutorial arrow targets. The bee
	/// tutorial pauses and resumes the bee's flight through its script.
	/// </summary>
	private GameObject currentPowerup;	
	private GameObject currentBee;
	private Enemy currentBeeScript;
	
	private Spider spiderscript;
	
	/// <summary>
	/// Seconds until the next rock bee, rerolled by every SpawnRockBees call. myRockBeeSpawned
	/// counts those calls.
	/// </summary>
	private float mySpawnRockInterval;
	private int myRockBeeSpawned;
	
	
	// for background scrolling
	private GameObject[] scroll_farTree;
	/// <summary>
	/// Fixed-size scenery arrays filled in CompositeBackground.
	/// </summary>
	private GameObject[] scroll_longBush;
	private GameObject[] scroll_treeTop;
	private GameObject[] scroll_frontgrass;
	private GameObject[] scroll_pebble;
	
	/// <summary>
	/// gBubbleTime when CLEANSCREEN or LAST_DANCE began. Update counts COUNTDOWN_CLEANSCREEN and
	/// COUNTDOWN_DANCE from it.
	/// </summary>
	private float myTimeFinishUp;
	/// <summary>
	/// Spider counters. Both are zeroed at level start and by WaveStart; WaveEnd zeroes only the
	/// wave counter.
	/// </summary>
	public static int spiderSpawnedatNORMAL;
	public static int spiderSpawnedatWAVE;
	/// <summary>
	/// Cleared in Start and by ResetLevelData.
	/// </summary>
	public static int tutorialShop;

	/// <summary>
	/// Added to myScrollingSpeed once per unpaused BUBBLE frame and not scaled by frame time. Going
	/// from zero to a maximum of 0.5 takes ten frames.
	/// </summary>
	private float SPEEDUP=0.05f;
	/// <summary>
	/// Width in world units of the sky plane. CreateBgPlane divides it by 10 because the built-in
	/// Unity plane is 10 units across.
	/// </summary>
	private float WORLD_LIMIT=13.4f;

	/// <summary>
	/// Minimum seconds the CLEANSCREEN stage lasts; the next value is how long the dance lasts
	/// before the cart stops.
	/// </summary>
	private float COUNTDOWN_CLEANSCREEN=3.0f;
	private float COUNTDOWN_DANCE=2.6f;

	/// <summary>
	/// Cooldown for free water bottles. It is set to 800 when one is sent, and the low-water branch
	/// of NewSpawning counts it down by one per call while that branch's conditions hold. At level
	/// 4 that branch never runs, so the 8-second bottle is sent only once.
	/// </summary>
	private int freeWaterCount;
	/// <summary>
	/// Z for the next middle leaf cluster. SpawnComposedTreeLeaves cycles it between 1.9 and 1.95.
	/// </summary>
	private float midLeaveZ;
	/// <summary>
	/// Unpaused seconds since StartBubbleGame, recomputed on each unpaused frame from BUBBLE on.
	/// All spawn queues and wave signs compare against it.
	/// </summary>
	public static float gTimePassed;
	
	// Mouse
	public static bool mouseClickToken = false;
	
	/// <summary>
	/// Copy of Time.time refreshed at the top of Update, paused or not. Scenery timers and wave
	/// lengths compare against it directly, without subtracting myPauseElapsedTime.
	/// </summary>
	public static float gBubbleTime;
	
	// Reading data from dictionary
	public static int stats_goal_fruitcount;
	/// <summary>
	/// Run statistics bumped by WinComboChain and AddMoney. Nothing here resets them.
	/// </summary>
	public static int stats_combochain;
	public static int stats_coin;
	public static int stats_goldcoin;
	
	/// <summary>
	/// Animation name and text for the quest award shown in DISPLAYQUEST. They are assigned outside
	/// these methods.
	/// </summary>
	public static string quest_anim_name;
	public static string quest_congrats_text;	
	
	/// <summary>
	/// The four charm sprites DisplayQuestAward spawns when a chest is found.
	/// AnimateFlyingCharmDelegate flies them into the chest and destroys them.
	/// </summary>
	private GameObject[] charms=new GameObject[4];
	
	public GameObject[] tutorial_list;

	/// <summary>
	/// Copies the global save into levelData, clamping cartHealth to 0..MAX_CARTHEALTH. The
	/// gathered counts (pines, milk, rattle, rare fruit, eggs) are not read, and the numHoney read
	/// here is zeroed again by ResetLevelData. SaveGardenData adds those counts onto the save
	/// rather than copying them.
	/// </summary>
	void ReadFromSaveData()
	{
		GameGlobals gTownInfo = GameGlobals.instance;
		levelData.money = gTownInfo.save_data.money;
		levelData.bubbleLevel = gTownInfo.save_data.bubbleLevel;
		levelData.cartHealth = Mathf.Clamp( gTownInfo.save_data.cartHealth, 0 ,BUBBLE_GLOBAL.MAX_CARTHEALTH);
		levelData.tankCapacity = gTownInfo.save_data.tankCapacity;
		levelData.numBuckets = gTownInfo.save_data.numBuckets;
		levelData.numLollipop = gTownInfo.save_data.numLollipop;
		levelData.numBombs = gTownInfo.save_data.numBombs;
		levelData.numHoney = gTownInfo.save_data.numHoney;
		levelData.numSpiderSpray = gTownInfo.save_data.numSpiderSpray;
		levelData.numRockets = gTownInfo.save_data.numRockets;
		levelData.numWebSpray = gTownInfo.save_data.numWebSpray;
		levelData.introFreeBottle = gTownInfo.save_data.introFreeBottle;
		levelData.introPickfruit = gTownInfo.save_data.introPickfruit;
		levelData.hasChest = gTownInfo.save_data.hasChest;	
		levelData.freeplay_bubble_level = gTownInfo.save_data.freeplay_bubble_level;
	}

	/// <summary>
	/// Zeroes the per-run counts that SaveGardenData adds onto the save with +=. A value left over
	/// from an earlier run would otherwise be added again.
	/// </summary>
	void ResetLevelData(){
		levelData.numPines=0;
		levelData.numMilk=0;
		levelData.numRattle=0;
		levelData.numHoney=0;
		levelData.numRareFruit=0;
		levelData.numEggs=0;
		tutorialShop=0;
	}

	/// <summary>
	/// Plays gift animation 8 and shows the ten mist sprites with staggered animations: i % 3 gives
	/// 0, 1, 2, 0 and so on. Every Spider in the scene is then told to leave. It depends on Start
	/// having created spiderMist.
	/// </summary>
	public void blockSpiders()
	{
		GameObject linkGift = (GameObject)Instantiate( linkGiftPrefab, Vector3.zero, Quaternion.identity );
		Gift giftscript = linkGift.GetComponent<Gift>();
		giftscript.InitAnimatingGift( 8 );
		for( int i=0;i<10;i++ ) {
			spiderMist[i].renderer.enabled=true;
			PackedSprite mistscript = spiderMist[i].GetComponent<PackedSprite>();
			mistscript.PlayAnim(i%3);
		}
		
		Spider[] turnToLeaves = (Spider[])FindObjectsOfType(typeof(Spider));
		foreach( Spider mySpider in turnToLeaves )
		{
			mySpider.ExpellSpider();
		}
	}

	/// <summary>
	/// Unity calls this after a scene loads. It caches the player, pet and inventory found by tag;
	/// Start and later methods use these without null checks, so each tag must exist.
	/// </summary>
	void OnLevelWasLoaded() {		
		myPlayer = GameObject.FindWithTag("Player");
		myPlayerScript = myPlayer.GetComponent<Player>();
		
		myPet = GameObject.FindWithTag("Pet");
		myPetScript = myPet.GetComponent<Pet>();
		
		GameObject myInv= GameObject.FindWithTag("Inventory");
		myInvscript = myInv.GetComponent<GuiInventory>();
		
		//check if level data exist
		if( levelData == null ) levelData = new SaveData();
		// Read data from game globals to level data
		if( levelData != null)
		{
			ReadFromSaveData();
		}
		// A negative saved level is raised to 0 before it is used in level comparisons and as the
		// ulong RandomGen seed.
		if( levelData.bubbleLevel < 0) levelData.bubbleLevel = 0;
		
		// fade in screen for level transition
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.FadeIn( 0.8f, 0.6f, true, false );
	
	}
	
	/// <summary>
	/// Sets the run to FRESHSTART, so Update asks the menu for the intro panel; play itself only
	/// begins when goToGame runs. It builds the static scenery and mist, hides every HUD element
	/// and creates the basket slots, which needs myPlayer and myPlayerScript from OnLevelWasLoaded.
	/// </summary>
	void Start () {
		GameGlobals.instance.SetBubbleTraining(true);
		// Play music
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.PlayMusic( "BubbleMusic", 1.0f);
		
		gBubbleTime = Time.time;
		
		tutorialShop=0;
		myGamePaused=false;
		// Restores normal speed. PauseGame saves whatever scale is current, and ResumeGame
		// restores it.
		Time.timeScale=1.0f;
		myGameStage=STAGE.FRESHSTART;

		DisableTutorialArrow();
		if( tutorialArrow!=null) {
			arrow_script = tutorialArrow.GetComponent<SushiArrow>();
			arrow_script.SetScaledMovement();
		}
		
		ComboBar = GameObject.Find( "ComboBar" );
		ComboBar.renderer.enabled = false;
				
		// Set level sign offscreen
		levelWarningText.transform.position=new Vector3( -9.75f, -2.85f, -3.0f );
			
		CompositeBackground();
		
		// mist from beginning
		spiderMist = new GameObject[10];
		// Mist i sits at x SCN_LEFT + 1.3(i+1). Its height steps 0.3, 0.6 or 0.9 below SCN_TOP -
		// 1.3 in a repeating pattern, with scale 1.0, 1.1 or 1.2. Mist 4 is at SCN_LEFT + 6.5, 0.6
		// below that line, at scale 1.1.
		for( int i=0;i<10;i++)
		{
			spiderMist[i] = (GameObject)Instantiate( linkSpiderMistPrefab, new Vector3(GLOBAL_ENUM.SCN_LEFT + (i+1)*1.3f, GLOBAL_ENUM.SCN_TOP - 1.3f - (i%3+1) *0.3f,-0.5f), Quaternion.identity );
			spiderMist[i].renderer.enabled = false;
			float mistscal = (i%3)/10.0f+1.0f;
			spiderMist[i].transform.localScale = new Vector3(mistscal, mistscal, mistscal);
		}
		
		myChainRainbowScript = linkChainRainBow.GetComponent<PackedSprite>();
		myChainRainbowScript.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.8f));
		myChainTextScript = linkChainText.GetComponent<PackedSprite>();
		linkChainRainBow.renderer.enabled = false;
		linkChainText.renderer.enabled = false;
		linkChainMore.renderer.enabled = false;
		
		// Creates slots only where the array entry is empty, so existing entries are reused.
		for( int i=0;i<BUBBLE_GLOBAL.MAX_BASKETFRUITS;i++ ) {
			if( basketFruits[i]==null )
			{
				basketFruits[i] = (GameObject)Instantiate( linkBasketfruitPrefab, myPlayerScript.GetBasketFruitsPos(i), Quaternion.identity );
				basketFruits[i].transform.parent=myPlayer.transform.FindChild("fruitBasket").gameObject.transform;
				basketFruits[i].renderer.enabled=false;
			}
		}

		// Load content
		RandomGen rgen=RandomGen.instance;
		rgen.EnableRandom(true);

		
		if( tutorialTextPanel) tutorialscript = tutorialTextPanel.GetComponent<TutorialPanel>();
		
		progressHand.renderer.enabled=false;
		progressStart.renderer.enabled=false;
		progressEnd.renderer.enabled=false;
		ComboBar.renderer.enabled=false;
		
		webs = GameObject.FindGameObjectsWithTag("Web");
		foreach( GameObject myWeb in webs ) myWeb.renderer.enabled=false;
		
		levelReward.renderer.enabled=false;
		levelRewardItem.renderer.enabled=false;
		if(levelRewardContent)
		{
			levelRewardText = levelRewardContent.GetComponent<SpriteText>();
			levelRewardText.renderer.enabled=false;
			levelRewardText.Text = string.Empty;
		}
		// Also caches moneyAmountText, which UpdateMoney writes to.
		ResetLevelMoneyAmount();
		
	}

	/// <summary>
	/// Freezes gameplay by setting myGamePaused and calling the pause method of the player and of
	/// every live object of nine gameplay types. It does not change Time.timeScale; it stores it so
	/// ResumeGame can restore it. For each visible HUD sprite it records whether it was animating,
	/// so ResumeGame unpauses only those.
	/// </summary>
	public void PauseGame()
	{
		myGamePaused = true;
		savedTimescale = Time.timeScale;
		// Pause Audio
		myPauseStartTime=gBubbleTime;
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.PauseAllSounds();
		
		myPlayerScript.PausePlayer();
		
		Bubble[] myBubbles = (Bubble[])FindObjectsOfType(typeof(Bubble));
		foreach( Bubble mybubble in myBubbles ) mybubble.PauseBubble();
		
		Enemy[] myBees = (Enemy[])FindObjectsOfType(typeof(Enemy));
		foreach( Enemy mybee in myBees ) mybee.PauseBee();
		
		Gift[] myGifts = (Gift[])FindObjectsOfType(typeof(Gift));
		foreach( Gift mygift in myGifts ) mygift.PauseGift();
		
		RockBee[] rockbees = (RockBee[])FindObjectsOfType(typeof(RockBee));
		foreach( RockBee rockbee in rockbees ) rockbee.PauseRockbee();
		
		Rock[] rocks = (Rock[])FindObjectsOfType(typeof(Rock));
		foreach( Rock rock in rocks ) rock.PauseRock();
		
		Web[] webs = (Web[])FindObjectsOfType(typeof(Web));
		foreach( Web web in webs ) web.PauseWeb();
		
		Spider[] spider = (Spider[])FindObjectsOfType(typeof(Spider));
		foreach( Spider bugger in spider ) bugger.PauseSpider();
		
		leafGift[] leaves = (leafGift[])FindObjectsOfType(typeof(leafGift));
		foreach( leafGift leafy in leaves ) leafy.PauseLeafGift();
		
		Powerup[] all_powerups = (Powerup[])FindObjectsOfType(typeof(Powerup));
		foreach( Powerup agift in all_powerups ) agift.PausePowerup();
		
		if( ComboBar && ComboBar.renderer.enabled)
		{
			PackedSprite comboanim = ComboBar.GetComponent<PackedSprite>();
			prev_comboanimating = comboanim.IsAnimating();
			if( prev_comboanimating ) comboanim.PauseAnim();
		}
		
		if( tutorialArrowTarget && tutorialArrowTarget.renderer.enabled ) {
			PackedSprite arrowscript = tutorialArrowTarget.GetComponent<PackedSprite>();
			arrowscript.PauseAnim();
		}
		
		if( linkChainRainBow && linkChainRainBow.renderer.enabled ) 
		{
			prev_rainbowanimating = myChainRainbowScript.IsAnimating();
			if( prev_rainbowanimating ) myChainRainbowScript.PauseAnim();
		}
		
		if( linkChainText && linkChainText.renderer.enabled ) {
			prev_chainTextAnimating = myChainTextScript.IsAnimating();
			if( prev_chainTextAnimating ) myChainTextScript.PauseAnim();
		}
		
		if( linkChainMore  && linkChainMore.renderer.enabled ) {
			PackedSprite chainmore = linkChainMore.GetComponent<PackedSprite>();
			prev_chainmoreAnimating = chainmore.IsAnimating();
			if( prev_chainmoreAnimating ) chainmore.PauseAnim();
		}
		
		for( int i=0; i<10;i++ )
		{
			if( spiderMist[i] && spiderMist[i].renderer.enabled ) {
				PackedSprite mistSprite = spiderMist[i].GetComponent<PackedSprite>();
				prev_mistAnimating[i] = mistSprite.IsAnimating();
				if( prev_mistAnimating[i] ) {
					mistSprite.PauseAnim();
					Debug.Log( "Pause mist " + i );
				}
			}
		}
		

	}

	private float savedTimescale=1.0f;
	private bool[] prev_mistAnimating = new bool[10];
	private bool prev_comboanimating;
	private bool prev_rainbowanimating;
	private bool prev_chainTextAnimating;
	private bool prev_chainmoreAnimating;

	/// <summary>
	/// Reverses PauseGame. Gifts get ResumeGiftSound instead of a general resume call. The pause
	/// span is added to myPauseElapsedTime, so gTimePassed continues from where it stopped.
	/// </summary>
	public void ResumeGame()
	{
		myGamePaused = false;
		Time.timeScale= savedTimescale;
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.UnPauseAllSounds();

		myPauseElapsedTime+=Time.time - myPauseStartTime;
		myPlayerScript.ResumePlayer();
		
		if( ComboBar && ComboBar.renderer.enabled && prev_comboanimating ) {
			PackedSprite comboanim = ComboBar.GetComponent<PackedSprite>();
			comboanim.UnpauseAnim();
		}
		
		if( linkChainRainBow && linkChainRainBow.renderer.enabled && prev_rainbowanimating ) {
			myChainRainbowScript.UnpauseAnim();
		}
		
		if( linkChainText && linkChainText.renderer.enabled && prev_chainTextAnimating ) {
			myChainTextScript.UnpauseAnim();
		}
		
		if( linkChainMore && linkChainMore.renderer.enabled && prev_chainmoreAnimating ){
			PackedSprite chainmore = linkChainMore.GetComponent<PackedSprite>();
			chainmore.UnpauseAnim();
		}
		
		if( tutorialArrowTarget && tutorialArrowTarget.renderer.enabled ) {
			PackedSprite arrowscript = tutorialArrowTarget.GetComponent<PackedSprite>();
			arrowscript.UnpauseAnim();
		}

		Spider[] spider = (Spider[])FindObjectsOfType(typeof(Spider));
		foreach( Spider bugger in spider ) bugger.ResumeSpider();
		
		Bubble[] myBubbles = (Bubble[])FindObjectsOfType(typeof(Bubble));
		foreach( Bubble mybubble in myBubbles ) mybubble.ResumeBubble();
		
		Gift[] myGifts = (Gift[])FindObjectsOfType(typeof(Gift));
		foreach( Gift mygift in myGifts ) mygift.ResumeGiftSound();
		
		RockBee[] rockbees = (RockBee[])FindObjectsOfType(typeof(RockBee));
		foreach( RockBee rockbee in rockbees ) rockbee.ResumeRockbee();
		
		Rock[] rocks = (Rock[])FindObjectsOfType(typeof(Rock));
		foreach( Rock rock in rocks ) rock.ResumeRock();
		
		Enemy[] myBees = (Enemy[])FindObjectsOfType(typeof(Enemy));
		foreach( Enemy mybee in myBees ) mybee.ResumeBee();
		
		leafGift[] leaves = (leafGift[])FindObjectsOfType(typeof(leafGift));
		foreach( leafGift leafy in leaves ) leafy.ResumeLeafGift();
		
		Powerup[] all_powerups = (Powerup[])FindObjectsOfType(typeof(Powerup));
		foreach( Powerup agift in all_powerups ) agift.ResumePowerup();
		
		Web[] webs = (Web[])FindObjectsOfType(typeof(Web));
		foreach( Web web in webs ) web.ResumeWeb();
		
		for( int i=0; i<10;i++ )
		{
			if( spiderMist[i] && spiderMist[i].renderer.enabled && prev_mistAnimating[i]) {
				PackedSprite mistSprite = spiderMist[i].GetComponent<PackedSprite>();
				mistSprite.UnpauseAnim();
			}
		}
		
	}
	
	// Play tutorial message
	//===========================================================================
	// bring TutorialMsg
	public void bringNextTutorialMsg(TutorialPanel.PANEL_TYPE type, string titleKey, string key, bool autoDismiss, bool contBtn, int y_high, float z, bool isBig = false ) { 
		// Shows a localised tutorial message on the panel tagged TutorialPanel, and does nothing
		// if no such panel exists. With autoDismiss it slides the panel to centre and schedules
		// DismissTutorialMsg. Otherwise it slides the panel in if it is off screen, or swaps the
		// text through SlideToOffscreenNextMsg if it is already showing; that path takes no panel
		// type or size flag.
		TextRef translator = TextRef.instance;
		
		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if( tutorialPanel ) {
			TutorialPanel tutorialscript = tutorialPanel.GetComponent<TutorialPanel>();
			if( autoDismiss==true )
			{
				tutorialscript.SlideToCenter(type, translator.GetTextRef(titleKey), translator.GetTextRef(key), contBtn, y_high, z, isBig );
				                            
				StartCoroutine( "DismissTutorialMsg" );
			}
			else {
				if( tutorialscript.ifOffScreen()==true ) {
					tutorialscript.SlideToCenter(type, translator.GetTextRef(titleKey), translator.GetTextRef(key), contBtn, y_high, z, isBig );
				} 
				else 
				{
					tutorialscript.SlideToOffscreenNextMsg( translator.GetTextRef(titleKey), translator.GetTextRef(key), contBtn, y_high, z );
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the slide-out at once, skipping the five-second wait.
	/// </summary>
	public void dismissTutorialNow() {
		StartCoroutine( "DismissTutorialWait" );
	}
		
	/// <summary>
	/// Waits out any pause, then five seconds, then hands over to DismissTutorialWait. Coroutines
	/// here are started by name so StopCoroutine and StopAllCoroutines can cancel them.
	/// </summary>
	IEnumerator DismissTutorialMsg() {
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		
		yield return new WaitForSeconds( 5.0f );
		
		StopCoroutine( "DismissTutorialMsg" );
		StartCoroutine( "DismissTutorialWait" );
	}
	
	/// <summary>
	/// Enters tutorial mode for myCurLevelDef.bubbleTutorial. It returns at once if a tutorial has
	/// already been completed or one is running. It saves the stage, switches to TUTORIAL, stops
	/// scrolling and records myPauseStartTime so the tutorial's length is later excluded from
	/// gTimePassed. The branches then point the arrow, pause spawning and show a message as each
	/// type needs; condition matters only for the bee tutorial.
	/// </summary>
	public void StartTutorialMode( int condition ) {
		

		if( tutorialPlayed==true ) return; 
		if( myGameStage== STAGE.TUTORIAL ) return;

		BubbleGameMenu gGameMenu = BubbleGameMenu.instance;
		// Disables the exit button for the tutorial; FinishTutorialMode re-enables it.
		gGameMenu.EnableGameExitButton(false);
		
		myPreTutorialStage = myGameStage;
		myGameStage = STAGE.TUTORIAL;
		gBubbleTime=Time.time;
		myPauseStartTime=gBubbleTime;		
		
		TextRef translator = TextRef.instance;
		myScrollingSpeed=0.0f;
		myPlayerScript.StopPlayerAnim();

		
		if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_FRUIT)
		{
			myPlayerScript.PlayTutorial();
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_FRUIT"),
				translator.GetTextRef("TXID_TUT_FRUIT"), 
				false, 0, -4.0f, false);
 		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LEAF)
		{
			myPlayerScript.PlayTutorial();
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_LEAF"),
				translator.GetTextRef("TXID_TUT_LEAF"), 
				false, 0, -4.0f, false);
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_FUZZBALL)
		{
			// The arrow sits 0.5 further left than the usual placement beside the pet.
			EnableTutorialArrow(myPlayerScript.myPet , new Vector3(-0.5f,0f,0f));
			myPlayerScript.PlayTutorial();
			
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_PET"),
				translator.GetTextRef("TXID_TUT_PET"), 
				true, 3, -4.0f, false);
		}		
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_BRUSH) 
		{
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();	
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_BRUSH"),
				translator.GetTextRef("TXID_TUT_BRUSH"), 
				false, 1, -4.0f, false);
		}		
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_USEWATER)	{
			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,true);	
			EnableTutorialArrow(myInvscript.GetInventoryGameObject(ANIM_GIFT.BUCKET), Vector3.zero);	
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();	
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_USEWATER"),
				translator.GetTextRef("TXID_TUT_USEWATER"), 
				false, 1, -4.0f, false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_POWERUP)	{
			// DelayEnableTutorialArrow sets the powerup arrow 0.6 s later, after checking the
			// powerup still exists. Spawning pauses only when the player has no applied powerup
			// yet.
			if( currentPowerup!=null )
			{
				StartCoroutine( "DelayEnableTutorialArrow" );
			}
			myPlayerScript.PlayTutorial();
			if( Player.myAppliedPowerup.Count==0 ) myPlayerScript.PauseSpawn();			

			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_POWERUP"),
				translator.GetTextRef("TXID_TUT_POWERUP"), 
				false, 0, -4.0f, false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_BOMB) {
			// Gives one bomb when the stock is empty, so the bomb slot can be used; it is the only
			// one of the four toggled slots left on.
			if( levelData.numBombs==0 ) {
				levelData.numBombs=1;
				myInvscript.UpdateAllInventoryStatus();
			}
			myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,false);
			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,false);
			myInvscript.ToggleInventory(ANIM_GIFT.BOMB,true);
			myInvscript.ToggleInventory(ANIM_GIFT.LOLLIPOP,false);
			
			EnableTutorialArrow(myInvscript.GetInventoryGameObject(ANIM_GIFT.BOMB), Vector3.zero);
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();	
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_BOMB"),
				translator.GetTextRef("TXID_TUT_BOMB"), 
				false, 0, -4.0f, false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_BEE)	{
			// Freezes the bee in flight until FinishTutorialMode resumes it. Condition 0 shows the
			// tutorial text; any other value shows the info text with the continue flag set.
			if( currentBeeScript!=null ) currentBeeScript.PauseFlying();
			
			if( currentBee!=null ) EnableTutorialArrow(currentBee, Vector3.zero);
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();
			if( condition==0 ) {
				tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.BEE,
						translator.GetTextRef("TXID_TITLE_BEE"),
						translator.GetTextRef("TXID_TUT_BEE"), false, 0, -4.0f, false);
			} else {
				tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.BEE,
						translator.GetTextRef("TXID_TITLE_BEE"),
						translator.GetTextRef("TXID_INFO_BEE"), true, 0, -4.0f, false);				
			}

			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_SPIDER)	{
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();
			
			// Asks every fruit on screen to try spawning a spider, giving the spider tutorial
			// something to act on.
			FruitSimple[] myFruits = (FruitSimple[])FindObjectsOfType(typeof(FruitSimple));
			foreach( FruitSimple mybee in myFruits )
			{
				mybee.TrySpawnSpider();
			}
			
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_SPIDER"),
				translator.GetTextRef("TXID_TUT_SPIDER"), false, 1, -4.0f, false);
				
			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,false);
			myInvscript.ToggleInventory(ANIM_GIFT.LOLLIPOP,false);
			
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_CANON)	{

				// Unlike most branches, this does not call PlayTutorial or PauseSpawn. It readies
				// the cart for rock bees, points at the player and turns on the rocket slot.
				myTimeRockBee = gBubbleTime;
				myPlayerScript.ReadyForRockBee();
				EnableTutorialArrow(myPlayer, new Vector3(-0.5f, -1.0f,0f));
				tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
					translator.GetTextRef("TXID_TITLE_ROCKBEE"),
					translator.GetTextRef("TXID_TUT_ROCKBEE"), 
					false, 0, -4.0f, false);
				myInvscript.ToggleInventory(ANIM_GIFT.ROCKET,true);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_WEB)	{
			EnableTutorialArrow(myInvscript.GetInventoryGameObject(ANIM_GIFT.WEBSPRAY), Vector3.zero);
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();	
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_WEB"),
				translator.GetTextRef("TXID_TUT_WEB"), 
				false, 1, -4.0f, false);
			
			
			myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY, false);
			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,false);
			myInvscript.ToggleInventory(ANIM_GIFT.BOMB,false);
			myInvscript.ToggleInventory(ANIM_GIFT.LOLLIPOP, false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_LOLLIPOP)	{
			EnableTutorialArrow(myInvscript.GetInventoryGameObject(ANIM_GIFT.LOLLIPOP), Vector3.zero);
			myPlayerScript.PlayTutorial();
			myPlayerScript.PauseSpawn();	
			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,false);
			tutorialscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE,
				translator.GetTextRef("TXID_TITLE_LOLLIPOP"),
				translator.GetTextRef("TXID_TUT_LOLLIPOP"), 
				false, 3, -4.0f, false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_EMERGENCY)	{
			
			// Uses bringNextTutorialMsg, which reuses the panel if it is already visible. It also
			// grants one bucket when the stock is empty.
			bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE,
				"TXID_TITLE_EMERGENCY", 
				"TXID_INFO_EMERGENCY", 
				false, false, 0, -4.0f, false);
			
			if( levelData.numBuckets==0 ) {
				levelData.numBuckets=1;
				myInvscript.UpdateAllInventoryStatus();
			}
			
			myInvscript.ToggleInventory(ANIM_GIFT.BUCKET, true);
			EnableTutorialArrow(myInvscript.GetInventoryGameObject(ANIM_GIFT.BUCKET), Vector3.zero);
		}				
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_SMALLBOTTLE && !levelData.introFreeBottle) {
			// Points at the first water GroundItem found. If there is none, a short message is
			// shown and FinishTutorialMode(false) runs at once, which marks the tutorial as played
			// and sets introFreeBottle.
			GameObject freeWater=null;
			
			GroundItem[] myGifts = (GroundItem[])FindObjectsOfType(typeof(GroundItem));
			for( int i=0;i<myGifts.GetLength(0);i++) {
				if( myGifts[i].myIsWater == true ) {
					freeWater= myGifts[i].gameObject;
					break;
				}
			}
			if( freeWater!=null) {
				myPlayerScript.PlayTutorial();
				myPlayerScript.PauseSpawn();	
				bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE,
					"TXID_TITLE_FREEBOTTLE", 
					"TXID_INFO_FREEBOTTLE", 
					false, false, 3, -4.0f, false);
				
				EnableTutorialArrow(freeWater, Vector3.zero);
			}
			else {
				bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE,
                       	"TXID_TITLE_GOODJOB", 
						"TXID_INFO_GET_FREEBOTTLE", 
                       	true, false, 3, -4.0f, false);		
						
				FinishTutorialMode(false);
			}
		}
	}
	
	
	
	/// <summary>
	/// Waits 0.6 s, then points the arrow at the powerup only if it still exists.
	/// </summary>
	IEnumerator DelayEnableTutorialArrow() {
		yield return new WaitForSeconds( 0.6f );
		if( currentPowerup!=null ) {
			EnableTutorialArrow(currentPowerup, Vector3.zero);
		}
		StopCoroutine( "DelayEnableTutorialArrow" );
	}
	
	/// <summary>
	/// Waits out a pause, then slides the tutorial panel off screen and yields until the slide
	/// ends. When the panel is already off screen, the single yield only delays one frame;
	/// SlideToOffscreen is still called.
	/// </summary>
	IEnumerator DismissTutorialWait() {
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		
		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if( tutorialPanel ) {
			TutorialPanel tutorialscript = tutorialPanel.GetComponent<TutorialPanel>();
			
			if( tutorialscript.ifOffScreen()==true ) yield return null;
			tutorialscript.SlideToOffscreen();
			while( tutorialscript.IfDoneSliding()==false) yield return null;
		}
		StopCoroutine( "DismissTutorialWait" );
	}
	
	/// <summary>
	/// Leaves tutorial mode. needTryAgain false marks the tutorial as played even when called
	/// outside TUTORIAL; everything after the stage check runs only in TUTORIAL. StopAllCoroutines
	/// cancels every coroutine on this component, including pending tutorial delays and the
	/// combo-bar timer. The stage and pause bookkeeping are then restored, and each branch restarts
	/// play in the way its tutorial stopped it.
	/// </summary>
	public void FinishTutorialMode( bool needTryAgain ) {
		if( needTryAgain==false ) tutorialPlayed=true;
		
		if( myGameStage!=STAGE.TUTORIAL ) return;
		BubbleGameMenu gGameMenu = BubbleGameMenu.instance;
		gGameMenu.EnableGameExitButton(true);

		StopAllCoroutines();
		myGameStage = myPreTutorialStage;
		// Adds the tutorial's duration to the paused total, matching the myPauseStartTime set on
		// entry.
		myPauseElapsedTime+=Time.time - myPauseStartTime;
		DisableTutorialArrow();		
		myPlayerScript.ForceUnlockPlayerMouse();
		
		if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_FRUIT ||
			myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LEAF ||
			myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LOLLIPOP ||
			myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_FUZZBALL)
		{
			
			if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LEAF) {
				Bubble[] myBubbles = (Bubble[])FindObjectsOfType(typeof(Bubble));
				foreach( Bubble mybubble in myBubbles ) mybubble.ClearTutorialFlag();
			}
			
			myInvscript.UpdateAllInventoryStatus();
			myPlayerScript.StartGamePlay(false);
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_BRUSH)
		{
			// Removes the three practice fruit StartBubbleGame placed.
			FruitSimple[] myFruits = (FruitSimple[])FindObjectsOfType(typeof(FruitSimple));
			foreach( FruitSimple fruit in myFruits ) Destroy(fruit.gameObject);
			
			myInvscript.UpdateAllInventoryStatus();
			myPlayerScript.StartGamePlay(true);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_BEE)	{
			Debug.Log( "Finish Bee tutorial");
			if( currentBeeScript!=null ) currentBeeScript.ResumeFlying();
			myInvscript.UpdateAllInventoryStatus();
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_CANON)
		{
			// Decided by the stage restored above. If the tutorial came from BUBBLE, play restarts
			// normally; otherwise, as when coming from WAVE_ROCKBEE, a rock bee spawns with the
			// longer 3.8 to 4.8 s interval.
			if( myGameStage == STAGE.BUBBLE ) {
				myPlayerScript.StartGamePlay(false);
			}
			else {
				SpawnRockBees(true);
			}
			myInvscript.ToggleInventory(ANIM_GIFT.ROCKET,false);
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_SPIDER)
		{
			Spider[] spiders = (Spider[])FindObjectsOfType(typeof(Spider));
			foreach( Spider sps in spiders ) sps.ExpellSpider();
			myPlayerScript.StartGamePlay(true);
			myInvscript.UpdateAllInventoryStatus();
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_WEB)
		{
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
			myInvscript.UpdateAllInventoryStatus();
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_USEWATER)
		{
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_EMERGENCY)
		{
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
		}
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_SMALLBOTTLE) {
			levelData.introFreeBottle = true;
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
		} 
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_POWERUP ) {
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
		} 
		else if( myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_BOMB ) {
			myInvscript.UpdateAllInventoryStatus();
			myPlayerScript.StartGamePlay(false);
			myPlayerScript.ResumeSpawn(false);
		}
		
		// Started after StopAllCoroutines, so this slide-out is not cancelled.
		StartCoroutine( "DismissTutorialWait" );
	}
	
	/// <summary>
	/// Awards one web-spray bonus, plays gift animation 9 and closes the web tutorial if it is the
	/// one running.
	/// </summary>
	public void dismissWebs() {
		myCurLevelDef.addBonus(BONUS_TYPE.WEBSPRAY, 1);
		GameObject linkGift = (GameObject)Instantiate( linkGiftPrefab, Vector3.zero, Quaternion.identity );
		Gift giftscript = linkGift.GetComponent<Gift>();
		giftscript.InitAnimatingGift( 9 );
		if( myGameStage == STAGE.TUTORIAL && myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_WEB ) FinishTutorialMode(false);
	}
	
		
	/// <summary>
	/// Points the arrow at obj. A target left of x -5.5 gets a mirrored arrow 1.1 units to its
	/// right; any other target gets one 1.1 units to its left, at z -5 plus offset. Example: a
	/// target at (-6, 2) with a zero offset gives a mirrored arrow at (-4.9, 2, -5). A null obj
	/// only clears tutorialArrowTarget and leaves the arrow as it was.
	/// </summary>
	public void EnableTutorialArrow(GameObject obj, Vector3 offset) {
		
		tutorialArrowTarget = obj;
		if( tutorialArrowTarget ) {
			if( arrow_script ==null ) arrow_script = tutorialArrow.GetComponent<SushiArrow>();
			if( tutorialArrowTarget.transform.position.x < -5.5f ) {
				tutorialArrow.transform.localScale = new Vector3(-0.06f, 0.06f, 0.06f);
				arrow_script.SetPosition(new Vector3(obj.transform.position.x + 1.1f + offset.x, obj.transform.position.y + offset.y, -5f + offset.z ) );
			}
			else {
				tutorialArrow.transform.localScale = new Vector3(0.06f, 0.06f, 0.06f);
				arrow_script.SetPosition(new Vector3(obj.transform.position.x - 1.1f + offset.x, obj.transform.position.y + offset.y, -5f+ offset.z) );
			}
			tutorialArrow.renderer.enabled=true;
		}
	}
	
	/// <summary>
	/// Hides the arrow and forgets its target; does nothing if no arrow was assigned.
	/// </summary>
	public void DisableTutorialArrow() {
		if( tutorialArrow!=null) {
			tutorialArrow.renderer.enabled = false;
			tutorialArrowTarget=null;	
		}
	}
	
	/// <summary>
	/// Builds the opening scenery. The sky plane's vertex colours blend from a deeper blue at uv.y
	/// 0 to a paler blue at uv.y 1. Far trees are two copies 13.38 apart, long bushes sit at -6.69,
	/// 0, 6.69 and 13.38, and tree tops, grass and pebbles are six each, about 4.5 or 4.4 apart.
	/// Trunks, leaves and rocks go through the spawn routines used during play, which also set
	/// their timers and repeat-avoidance state.
	/// </summary>
	private void CompositeBackground() {
		
		int i;
		
		// 0 Sky
		GameObject mySky = CreateBgPlane( 0, 1, 10, 0.8f, matSky, false );
		Mesh skymesh = mySky.GetComponent<MeshFilter>().mesh;
		Color[] vertexcolor = new Color[skymesh.uv.Length];
		for( var j=0; j < skymesh.uv.Length; j++ ) {
			vertexcolor[j] = Color.Lerp(new Color(0.227f, 0.592f, 0.875f), new Color(0.738f, 0.855f, 0.970f), skymesh.uv[j].y );	
		}
		skymesh.colors = vertexcolor;
		

		
		scroll_farTree = new GameObject[2];
		scroll_treeTop = new GameObject[6];
		scroll_frontgrass = new GameObject[6];
		scroll_pebble = new GameObject[6];
		scroll_longBush = new GameObject[4];
		
		// far trees and long bushes
		for( i=0;i<2;i++ )
		{
			scroll_farTree[i] = (GameObject)Instantiate( linkBgFarPrefab, new Vector3(i*13.38f, 0, 3.4f), Quaternion.identity );	
			ScrollingObject scalescript = scroll_farTree[i].GetComponent<ScrollingObject>();
			scalescript.SetScrollingAttr( -0.2f, true);
			scroll_longBush[i] = (GameObject)Instantiate( linkBushLongPrefab, new Vector3(i*13.38f - 6.69f, -1.1f,2.1f), Quaternion.identity ); 
			scroll_longBush[i+1] = (GameObject)Instantiate( linkBushLongPrefab, new Vector3(i*13.38f, -1.1f,2.1f), Quaternion.identity );
		}
		
		
		// tree tops, grass and pebbles
		for( i=0;i<6;i++ ) {
			scroll_treeTop[i] = (GameObject)Instantiate( linkTreeTopPrefab, new Vector3(-5.5f + i*4.5f, 6.2f + (i%2)*0.2f, 2f + i*0.05f), Quaternion.identity );	
			PackedSprite treeToPOffset = scroll_treeTop[i].GetComponent<PackedSprite>();
			treeToPOffset.PlayAnim( i%2 );
			scroll_frontgrass[i] = (GameObject)Instantiate( linkGrassPrefab, new Vector3(-5.5f + i*4.4f, BUBBLE_GLOBAL.GROUND_LEVEL-0.6f,1.1f + i*0.05f), Quaternion.identity );
			PackedSprite grassoffset = scroll_frontgrass[i].GetComponent<PackedSprite>();
			grassoffset.PlayAnim( i%3 );
			//animate
			scroll_pebble[i] = (GameObject)Instantiate( linkPebblePrefab, new Vector3(-5.5f + i*4.4f, -2.6f,2.19f - i*0.01f), Quaternion.identity );
		}
				
		// trunks
		SpawnBackgroundMoveObjects(0, Random.Range(GLOBAL_ENUM.SCN_LEFT + 1.5f, -2.0f ));
		SpawnBackgroundMoveObjects(0, Random.Range( 1.0f, GLOBAL_ENUM.SCN_RIGHT - 4.0f ));
		// big trunks 
		SpawnBackgroundMoveObjects(2, Random.Range(GLOBAL_ENUM.SCN_LEFT + 0.2f, -4.5f ));
		SpawnBackgroundMoveObjects(2, Random.Range(-2.0f, 2.0f) );
		SpawnBackgroundMoveObjects(2, Random.Range( 3.2f, GLOBAL_ENUM.SCN_RIGHT - 0.6f ));
		
		
		// The first leaf cluster is placed at 1.95, after which the value wraps to 1.9 for the
		// next.
		midLeaveZ = 1.95f;
		// leaves
		float startx;
		// Three leaf clusters from left to right: one near -3.6, then 4.2 to 4.5 further, then 5.1
		// to 5.3 further, for example -3.6, 0.75 and 5.95.
		startx = Random.Range( -3.8f, -3.5f );
		SpawnComposedTreeLeaves(startx);
		startx = startx + Random.Range( 4.2f, 4.5f );
		SpawnComposedTreeLeaves(startx );
		startx = startx + Random.Range( 5.1f, 5.3f );
		SpawnComposedTreeLeaves(startx);
		
		startx = Random.Range( GLOBAL_ENUM.SCN_LEFT + 0, GLOBAL_ENUM.SCN_LEFT + 1 );
		// Spawn rock must be more then 2 seconds apart when spawned consecutively
		// This is to avoid player intercepting at the same time
		while( startx < (GLOBAL_ENUM.SCN_RIGHT - 1.0f) ) {
			SpawnBackgroundMoveObjects( 1, startx );
			startx = startx + Random.Range( 2.5f,  4.5f );
		}

	}
	
	/// Progress BarBegin /////////////////////////////////////////////////////
	
	void ComposeProgressBar() {
		// Lays out the progress bar from the left of the screen; it must run after
		// GenGameTotalLength. A level without waves gets one segment scaled by
		// myGameTotalLength*2/bubbleSessionLength, so 46 s over a 30 s session gives about 3.07
		// times BAR_NOWAVE_LENGTH. With waves the bar is one no-wave segment, then for each wave a
		// sign sprite and another no-wave segment; two waves give three no-wave lengths plus two
		// wave lengths.
		progressBars.Clear();

		float xx = GLOBAL_ENUM.SCN_LEFT + BUBBLE_GLOBAL.BAR_LEFT;
		float yy = GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP;
		
		progressHand.renderer.enabled=true;
		progressStart.renderer.enabled=true;
		progressEnd.renderer.enabled=true;
		
		progressStart.transform.localScale = new Vector3( progressbar_height, progressbar_height, 1f );
		progressEnd.transform.localScale = new Vector3( progressbar_height, progressbar_height, 1f );
		progressHand.transform.position = new Vector3( xx, GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP + 0.05f, BUBBLE_GLOBAL.Z_UI-0.05f );
		
		float y_offset=0.1f;	
		float y_offset_sign = y_offset;
		progress_bar_length=0;
		//no wave
		if( myCurLevelDef.bWavesList.Count==0 ) {
			progress_bar_length = BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH* myGameTotalLength*2 / myCurLevelDef.bubbleSessionLength;
			xx += progress_bar_length;
		}
		else {
			progress_bar_length += BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH;
			xx += progress_bar_length;

			for( int i=0;i<myCurLevelDef.bWavesList.Count;i++ ) {
				GameObject progresssign = (GameObject)Instantiate( linkProgressPrefab, new Vector3(xx,yy, BUBBLE_GLOBAL.Z_UI), Quaternion.identity );
				progresssign.transform.localScale = new Vector3( progressbar_height, progressbar_height, 1f );
				PackedSprite waveone = progresssign.GetComponent<PackedSprite>();
				// Overwrites the global BAR_WAVE_LENGTH with the sign's scaled width.
				// WalkProgressBar reads the same value, so this must run first.
				BUBBLE_GLOBAL.BAR_WAVE_LENGTH = waveone.width * progressbar_height;
				// The sign animation follows the wave type: flower 0, rock bee 1, web 2, spider 3.
				if( myCurLevelDef.bWavesList[i]._wavetype==spawnWave.WAVE_TYPE.FLOWER ) {
					waveone.PlayAnim(0);
				} else if ( myCurLevelDef.bWavesList[i]._wavetype== spawnWave.WAVE_TYPE.ROCKBEE ) {
					waveone.PlayAnim(1);
				} else if ( myCurLevelDef.bWavesList[i]._wavetype==spawnWave.WAVE_TYPE.WEB ) {
					waveone.PlayAnim(2);
				} else if ( myCurLevelDef.bWavesList[i]._wavetype==spawnWave.WAVE_TYPE.SPIDER ) {
					waveone.PlayAnim(3);
				}		
				progressBars.Add( progresssign );
				progress_bar_length = progress_bar_length + BUBBLE_GLOBAL.BAR_WAVE_LENGTH + BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH;
				xx = xx + BUBBLE_GLOBAL.BAR_WAVE_LENGTH + BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH;
			}
		}
		
		PackedSprite beginBar = progressStart.GetComponent<PackedSprite>();
		float startwidth = beginBar.width * progressStart.transform.localScale.x;
		// Places the start cap so its right edge meets the start of the bar, with a 0.01 overlap.
		progressStart.transform.position = new Vector3( GLOBAL_ENUM.SCN_LEFT + BUBBLE_GLOBAL.BAR_LEFT - startwidth + 0.01f, GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP+y_offset_sign, BUBBLE_GLOBAL.Z_UI+0.05f );
		progressEnd.transform.position = new Vector3( xx-0.02f, GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP+y_offset_sign, BUBBLE_GLOBAL.Z_UI+0.05f );
		
		progressbarGlass = (GameObject)Instantiate( linkProgressBgPrefab, new Vector3( GLOBAL_ENUM.SCN_LEFT + BUBBLE_GLOBAL.BAR_LEFT, GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP+y_offset, BUBBLE_GLOBAL.Z_UI+0.3f), Quaternion.identity );
		PackedSprite glassbar = progressbarGlass.GetComponent<PackedSprite>();
		// The glass and yellow layers are stretched to the full bar length. The black layer starts
		// at zero width and WalkProgressBar widens it.
		float glassbarscale=progress_bar_length / glassbar.width;
		progressbarGlass.transform.localScale= new Vector3( glassbarscale, progressbar_height, 1f );
		glassbar.PlayAnim(0);
		progressbarBlack = (GameObject)Instantiate( linkProgressBgPrefab, new Vector3( GLOBAL_ENUM.SCN_LEFT + BUBBLE_GLOBAL.BAR_LEFT, GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP+y_offset, BUBBLE_GLOBAL.Z_UI+0.2f), Quaternion.identity );
		progressbarBlack.transform.localScale = new Vector3(0,progressbar_height,1f);
		PackedSprite blackbar = progressbarBlack.GetComponent<PackedSprite>();
		blackbar_width = blackbar.width;
		// Fallback so WalkProgressBar never divides by zero when the sprite reports no width.
		if( blackbar_width == 0 ) blackbar_width=3.9f;

		blackbar.PlayAnim(2);
		
		progressbarYellow = (GameObject)Instantiate( linkProgressBgPrefab, new Vector3( GLOBAL_ENUM.SCN_LEFT + BUBBLE_GLOBAL.BAR_LEFT, GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP+y_offset, BUBBLE_GLOBAL.Z_UI+0.1f), Quaternion.identity );
		progressbarYellow.transform.localScale= new Vector3( glassbarscale, progressbar_height, 1f );
		PackedSprite yellowbar = progressbarYellow.GetComponent<PackedSprite>();
		yellowbar.PlayAnim(1);
	}
	
	/// <summary>
	/// Fraction of the level played. This is float division, so it yields NaN or infinity until
	/// GenGameTotalLength has set a nonzero length.
	/// </summary>
	public float GetLevelProgress() {
		return gTimePassed / myGameTotalLength;
	}
	
	
	float progress_bar_length=0;
	float progress=0;
	/// <summary>
	/// Scale used for the bar's height, also applied to both axes of the signs and caps.
	/// </summary>
	float progressbar_height=0.6f;
	float blackbar_width=1.0f;

	/// <summary>
	/// Moves the progress marker and black fill each frame, from BUBBLE through WAVE_SPIDER.
	/// Without waves the marker moves linearly. With waves, time splits into cycles of session +
	/// clear + wave seconds: the marker crosses a no-wave segment during session plus clear, parks
	/// past the sign during the wave, and crosses the last segment during the final session.
	/// myGamePeriod is also set here.
	/// </summary>
	void WalkProgressBar() {

		float xx = GLOBAL_ENUM.SCN_LEFT + BUBBLE_GLOBAL.BAR_LEFT;
		float yy = GLOBAL_ENUM.SCN_TOP - BUBBLE_GLOBAL.BAR_TOP + 0.05f;
		float z_offset = BUBBLE_GLOBAL.Z_UI - 0.05f;
		if( myGameStage >= STAGE.BUBBLE && myGameStage < STAGE.CLEANSCREEN ) {
			if( myCurLevelDef.bWavesList.Count==0 ) {
				progress = gTimePassed * progress_bar_length / myGameTotalLength;
				progressHand.transform.position = new Vector3(xx+progress, yy, z_offset );
				
				float blackbar = progress/blackbar_width; 
				progressbarBlack.transform.localScale = new Vector3( blackbar, progressbar_height, 1f );						
			}
			else {
				float nonwave_length = myCurLevelDef.bubbleSessionLength+myCurLevelDef.bubbleClearLength;
				float wave_length = nonwave_length+ myCurLevelDef.bubbleWaveLength;
				// Example: session 30, clear 5 and wave 15 give 50 s cycles. At gTimePassed 60,
				// curwave is 1, time_base 50, flowerstart 85 and flowerend 100. Since 60 is before
				// 85, ratio is 10/35, and the marker sits 0.29 of a no-wave segment into the
				// second cycle.
				int curwave = Mathf.FloorToInt(gTimePassed/wave_length );
				float x_offset = ( BUBBLE_GLOBAL.BAR_WAVE_LENGTH + BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH )*curwave;
				xx = xx + x_offset;
				
				float time_base = wave_length * curwave;
				float flowerstart = nonwave_length * (curwave+1)  + myCurLevelDef.bubbleWaveLength*curwave;
				float flowerend = wave_length*(curwave+1);
				// The last session, from myGameTotalLength minus bubbleSessionLength onward, has
				// no wave after it, so it is timed against the session length alone.
				if( gTimePassed < (myGameTotalLength - myCurLevelDef.bubbleSessionLength) ) {
					if( gTimePassed < flowerstart ) {
						float ratio = (gTimePassed-time_base) / ((nonwave_length)*1.0f);
							
						float xoffset = ratio*BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH;
						progressHand.transform.position = new Vector3(xx+xoffset, yy, z_offset );
						float blackbar = (xx + xoffset -GLOBAL_ENUM.SCN_LEFT - BUBBLE_GLOBAL.BAR_LEFT )/blackbar_width;
						progressbarBlack.transform.localScale = new Vector3( blackbar, progressbar_height, 1f );
						myGamePeriod=PERIOD.PERIOD_NORMAL;
					}
					else if( gTimePassed>= flowerstart && gTimePassed < flowerend ) {
						// During the wave the black fill stays where the session ended.
						progressHand.transform.position = new Vector3(xx+BUBBLE_GLOBAL.BAR_WAVE_LENGTH + BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH*0.5f, yy, z_offset );
						myGamePeriod=PERIOD.PERIOD_WAVE;
					}
				}
				else {
					float ratio = (gTimePassed- time_base)/ ((myCurLevelDef.bubbleSessionLength*1.0f));
					float xoffset = ratio*BUBBLE_GLOBAL.BAR_NOWAVE_LENGTH;
					progressHand.transform.position = new Vector3(xx+xoffset, yy, z_offset );
					myGamePeriod=PERIOD.PERIOD_NORMAL;
					float blackbar = (xx + xoffset -GLOBAL_ENUM.SCN_LEFT - BUBBLE_GLOBAL.BAR_LEFT )/blackbar_width;
					progressbarBlack.transform.localScale = new Vector3( blackbar, progressbar_height, 1f );
				}
			}
		}		
		
	}
	/// Progress BarEnd /////////////////////////////////////////////////////
	
	public void goToGame() {
		// Starts the run only when CalCartHealthAnim returns a positive value; otherwise only the
		// exit button and the pause flag change. The unplayed brush tutorial skips the drive-in
		// because StartBubbleGame puts the cart at its own start position.
		BubbleGameMenu gGameMenu = BubbleGameMenu.instance;
		gGameMenu.EnableGameExitButton(true);
		float healthSpeed = myPlayerScript.CalCartHealthAnim();
		myGamePaused = false;
		
		if( healthSpeed>0 ) {
			myPlayerScript.myState = Player.STATE.START;
			
			if( myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BRUSH && tutorialPlayed==false) {
				// do nothing
			}
			else
			{
				myPlayerScript.SpeedDriveToStart();
			}
			StartBubbleGame();
		}
	}
	
	/// <summary>
	/// Resets everything for a new run and builds all schedules, in a required order.
	/// FRUIT_STARTNUM and the RandomGen seed are set before generation, and GenGameTotalLength runs
	/// before the generators that divide by the total. GenPredefinedPowerups runs before
	/// GenPredefinedFlowers because fruit near each powerup take its colour, and ComposeProgressBar
	/// needs the final length. Tutorial-specific setup comes last.
	/// </summary>
	void StartBubbleGame()
	{		
		gBubbleTime = Time.time;
		myGameStartTime = gBubbleTime;
		gTimePassed = 0;
		
		ResetLevelData();
		
		
		// The pet stays hidden below level 4.
		if( levelData.bubbleLevel <4) {
			myPetScript.HidePetAll();
		}
		else {
			myPetScript.ShowPetAll();
		}
		
		// Cleared here, so every tutorialPlayed check later in this method sees false.
		tutorialPlayed = false;
		
		// Set prev number so that platforms don't repeat themselves
		myPrevTrunkId=10000;
		myPrevBigTrunkId=10000;
		myPrevLeavesId=10000;
		
		myFruitsInBasket=0;
		
		myGameStage = STAGE.BUBBLE;
		myPreTutorialStage = myGameStage;
		
		// reset time keepers
		myTimeTreeTrunk = gBubbleTime;
		myTimeTreeTrunkBig = gBubbleTime;
		myTimeTreeLeaves = gBubbleTime;
		myTimeBgRock = gBubbleTime;
		
		// First scenery intervals. Later intervals come from the spawn routines, for example 8 to
		// 12 s for trunks.
		mySpawnTreeTrunkInterval = Random.Range(4.0f, 5.0f);
		mySpawnTreeTrunkBigInterval = Random.Range(6.0f, 8.0f ) + 1.5f;
		mySpawnTreeLeavesInterval = Random.Range(8.0f, 9.5f );
		mySpawnBgRockInterval = Random.Range(1.0f, 3.2f);
		
		myPauseElapsedTime =0;
		
		myDropables.Clear();
		
		myScrollingSpeed=0;
		myRockBeeSpawned=0;
		waveSign.renderer.enabled=false;

		levelWarningText.transform.position=new Vector3( -9.75f, -2.78f, -3.0f );
		
		spiderSpawnedatNORMAL =0;
		spiderSpawnedatWAVE =0;
		
		myCurLevelDef.resetBonusAmount();
		freeWaterCount=0;
		gComboFruitCount=0;
		gLastPetPickTime=-1000;
		
		
		// The emergency tutorial starts with 3 water; every other run starts with a full tank from
		// levelData.tankCapacity.
		if( myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_EMERGENCY  && tutorialPlayed==false )
		{
			Player.Water = 3;
		}
		else
		{
			Player.Water = levelData.tankCapacity;		
		}
		
		myPlayerScript.ResetPlayerValue(false);
		myPetScript.ResetPet();
		
		webs = GameObject.FindGameObjectsWithTag("Web");
		foreach( GameObject myWeb in webs ) myWeb.renderer.enabled=false;		
		
		myGamePeriod=PERIOD.PERIOD_NORMAL;

		for( int i=0;i<BUBBLE_GLOBAL.MAX_BASKETFRUITS;i++ ) basketFruits[i].renderer.enabled=false;

		// Two starting fruit below level 16, three from level 16 on.
		if( levelData.bubbleLevel <16) FRUIT_STARTNUM=2;
		else FRUIT_STARTNUM=3;
		
		
		if( !myInvscript ) {
			GameObject myInv= GameObject.FindWithTag("Inventory");
			myInvscript = myInv.GetComponent<GuiInventory>();
		}
		myInvscript.InitInventory();
		myInvscript.DisplayAllInventory( true );
		

		RandomGen rgen = RandomGen.instance;
		// Seeds the shared generator with the level number before any schedule is drawn from it.
		rgen.SetSeed(  (ulong)levelData.bubbleLevel );
		GenGameTotalLength();
		
		GenPredefinedPowerups( 22.0f, 25.0f );
		GenPredefinedFlowers();
		GenPredefinedGifts( 10.0f, 14.0f );
		GenPredefinedBees( 30.0f, 40.0f );
		ComposeProgressBar();
		
		if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LEAF ) {
			// The leaf tutorial places one leaf gift and the arrow, but does not enter tutorial
			// mode here.
			GameObject leafGiftOne = (GameObject)Instantiate( linkLeafPrefab, new Vector3( -2.0f, 3.7f, -0.5f ), Quaternion.identity );
			leafGift leaffscript = leafGiftOne.GetComponent<leafGift>();
			leaffscript.SetGiftType( 0 );
			EnableTutorialArrow( leafGiftOne, new Vector3( -0.8f, 0.5f, 0f) );
		}
		else if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_SPIDER && tutorialPlayed==false ) {
			StartCoroutine( "checkLeftmostSpiderTarget" );
		}
		else if(  myCurLevelDef.bubbleTutorial== TUTORIAL_TYPE.TUTORIAL_BRUSH && tutorialPlayed==false ) {
			// Brush tutorial: the cart moves off to the left, and three practice fruit are placed,
			// the first at x 3.9 and each next about 3 units further left. Tutorial mode then
			// starts at once.
			myPlayer.transform.position=new Vector3(-10.5f, BUBBLE_GLOBAL.CAR_POSY, 0.0f);
			float StartX=3.9f;
			for( var i=0;i<3;i++ ) {
				float fruitPosY = rgen.GetRandomFloat(BUBBLE_GLOBAL.LOW_MID_TREE, BUBBLE_GLOBAL.FLOWER_MID_TREE);
				GameObject myFruit = (GameObject)Instantiate( linkFruitPrefab, new Vector3( StartX, fruitPosY, BUBBLE_GLOBAL.Z_ELEMENT), Quaternion.identity );
				FruitSimple FruitControlScript =  myFruit.GetComponent<FruitSimple>();
				FruitControlScript.SetBrushTutorialFruit( 0+i);
				float nextOffsetX = rgen.GetRandomFloat(3.0f, 3.2f );
				StartX = StartX - nextOffsetX;
			}
			StartTutorialMode(0);
		}
	}
	
	/// <summary>
	/// Waits out pauses and then one more second before starting the spider tutorial.
	/// </summary>
	IEnumerator checkLeftmostSpiderTarget() {
		
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		
		yield return new WaitForSeconds(1.0f);
		
		StartTutorialMode(0);
		
		if( tutorialArrowTarget == null) {
			Spider[] storySpider = (Spider[])FindObjectsOfType(typeof(Spider));
			float xx = 10f;
			GameObject targetMovingLeft=null; 
			foreach( Spider sps in storySpider ) {
				if( sps.gameObject.transform.position.x < xx) {
					xx = sps.gameObject.transform.position.x;
					targetMovingLeft = sps.gameObject;
				}
			}
	
		}
	
	
	
		StopCoroutine( "checkLeftmostSpiderTarget" );
	}
	
	/// <summary>
	/// Plays a dust puff at pos. With multiple set, two more puffs are added left of it, with start
	/// delays of 0.1 and 0.15 s.
	/// </summary>
	public void PlayDamageCarAnim( Vector3 pos, bool multiple ) {
		GameObject DamageAnim = (GameObject)Instantiate( linkDustPrefab, pos, Quaternion.identity );
		DamageAnim.transform.localScale = new Vector3( 1.23f, 1.21f, 1.0f);
		if( multiple ){
			GameObject DamageAnim2 = (GameObject)Instantiate( linkDustPrefab, new Vector3( pos.x-1.1f, pos.y-0.1f, pos.z ), Quaternion.identity );
			DamageAnim2.transform.localScale = new Vector3( 1.2f, 1.18f, 1.0f );
			DamageAnim2.particleSystem.startDelay = 0.1f;
			
			GameObject DamageAnim3 = (GameObject)Instantiate( linkDustPrefab, new Vector3( pos.x-0.6f, pos.y+0.2f, pos.z ), Quaternion.identity );
			DamageAnim3.transform.localScale = new Vector3( 1.25f, 1.22f, 1.0f );
			DamageAnim3.particleSystem.startDelay = 0.15f;
		}
	}
	
	/// Background CreationBEGIN ////////////////////////////////////////////////////////////
	
	GameObject CreateBgPlane(float startx, float starty, float depth, float height, Material mat, bool transparent)
	{
		// Builds an upright background plane. Unity's primitive plane is 10 units square, so
		// scaling by WORLD_LIMIT/10 makes it WORLD_LIMIT wide. The z scale times height sets its
		// height after the -90 degree turn about x; the sky uses 0.8, giving 13.4 by 10.72.
		GameObject myBgplane = GameObject.CreatePrimitive(PrimitiveType.Plane);
		myBgplane.transform.position = new Vector3(startx, starty, depth);
		myBgplane.transform.localScale = new Vector3( WORLD_LIMIT/10.0f , WORLD_LIMIT/10.0f , (WORLD_LIMIT/10.0f) * height);
		myBgplane.transform.rotation= Quaternion.Euler( -90.0f, 0.0f, 0.0f );
		
		myBgplane.renderer.material = mat;
		return( myBgplane );
	}
	
	/// <summary>
	/// Spawns one moving scenery piece at x: type 0 is a trunk, 1 a rock, 2 a big trunk, and other
	/// values spawn nothing. It resets that kind's timer, picks an animation different from the
	/// previous one and rolls the next spawn interval.
	/// </summary>
	private void SpawnBackgroundMoveObjects(int type, float x){

		GameObject myMovingObj=null;
		PackedSprite movingObj=null;
		
		if( type == 0 ) // trunks
		{
			myTimeTreeTrunk = gBubbleTime;
			myMovingObj = (GameObject)Instantiate( linkTreetrunkPrefab, new Vector3(x, 0.6f, 2.5f), Quaternion.identity );
			myMovingObj.transform.localScale= new Vector3( Random.Range(1f, 1.2f), 1, 1 );
		}
		else if( type == 1) // rocks			
		{
			myTimeBgRock = gBubbleTime;
			myMovingObj = (GameObject)Instantiate( linkBgRockPrefab, new Vector3(x,-2.4f,1.78f), Quaternion.identity );
			float scalef= Random.Range(0.6f, 0.8f);
			myMovingObj.transform.localScale= new Vector3( scalef, scalef, scalef );
		}
		else if( type == 2) // big trunks			
		{
			myTimeTreeTrunkBig = gBubbleTime;
			myMovingObj = (GameObject)Instantiate( linkTreetrunkBigPrefab, new Vector3(x, 0.6f, 3f), Quaternion.identity );
			myMovingObj.transform.localScale= new Vector3( Random.Range(0.8f, 1f), 1, 1 );
		}
		
		if( myMovingObj!=null )
		{
			movingObj = myMovingObj.GetComponent<PackedSprite>();
			// Integer Random.Range excludes its upper bound, so with five animations maxRockAnim
			// is 4 and the pick is 0 to 3.
			int maxRockAnim = movingObj.animations.GetLength(0)-1;
			int nextRockGifId = Random.Range(0, maxRockAnim);
			
			
			if( type == 0) // trunks
			{
				//make sure we don't get the same one
				if( nextRockGifId == myPrevTrunkId ) {
					// A repeat is replaced: if it equals maxRockAnim/2 it moves up by one,
					// otherwise it mirrors to maxRockAnim minus the previous index. With
					// maxRockAnim 4, a repeat of 2 becomes 3, a repeat of 1 becomes 3 and a repeat
					// of 0 becomes 4.
					if( nextRockGifId == maxRockAnim/2 ) nextRockGifId++;
					else nextRockGifId = maxRockAnim - myPrevTrunkId;
				}
				myPrevTrunkId = nextRockGifId;
				mySpawnTreeTrunkInterval = Random.Range(8f, 12f);
				// Trunks come twice as often during CLEANSCREEN.
				if( myGameStage == STAGE.CLEANSCREEN ) mySpawnTreeTrunkInterval/=2;
			}
			else if( type == 1) // rocks
			{
				//make sure we don't get the same one
				if( nextRockGifId == myPrevRockId ) {
					if( nextRockGifId == maxRockAnim/2 ) nextRockGifId++;
					else nextRockGifId = maxRockAnim - myPrevRockId;
				}
				myPrevRockId = nextRockGifId;
				if( myGameStage == STAGE.CLEANSCREEN ) {
					// Integer Random.Range(1,2) is always 1 and Random.Range(1,3) is 1 or 2. Rocks
					// therefore come every 1.0 to 1.8 s during CLEANSCREEN and every 2.2 to 9.0 s
					// otherwise.
					mySpawnBgRockInterval = Random.Range(1.0f, 1.8f) * Random.Range(1,2);
				} else {
					mySpawnBgRockInterval = Random.Range(2.2f, 4.5f) * Random.Range(1,3);
				}
			}
			else if( type == 2) // big trunks
			{
				//make sure we don't get the same one
				if( nextRockGifId == myPrevBigTrunkId ) {
					if( nextRockGifId == maxRockAnim/2 ) nextRockGifId++;
					else nextRockGifId = maxRockAnim - myPrevBigTrunkId;
				}
				myPrevBigTrunkId = nextRockGifId;
				// Big trunks come every 8.5 to 10.5 s.
				mySpawnTreeTrunkBigInterval = Random.Range(7f, 9f ) + 1.5f;
			}
			
			if( type < 3 ) movingObj.PlayAnim(nextRockGifId);
			
		}
		
	}
	
	
	
	/// <summary>
	/// Places a middle leaf cluster at x with a random height and scale, avoids the previous
	/// animation and rolls the next interval.
	/// </summary>
	private void SpawnComposedTreeLeaves(float x){
		
		myTimeTreeLeaves = gBubbleTime;
		
		float mid_y = Random.Range( GLOBAL_ENUM.SCN_TOP-1.8f, GLOBAL_ENUM.SCN_TOP-3.2f );
		float mid_scale= Random.Range( 1.0f, 1.15f );
		GameObject myMiddleLeaves = (GameObject)Instantiate( linkTreeMidPrefab, new Vector3(x, mid_y, midLeaveZ), Quaternion.identity );
		myMiddleLeaves.transform.localScale= new Vector3( mid_scale, mid_scale, 1 );
		
		if( myMiddleLeaves!=null )
		{
			// Integer Random.Range(0,2) returns 0 or 1. A repeat moves 0 to 1 and 1 to 2, so
			// animation 2 appears only as a replacement.
			int nextLeavesAnim = Random.Range(0, 2);
			PackedSprite Leaves = myMiddleLeaves.GetComponent<PackedSprite>();
			//make sure they are not the same
			if( nextLeavesAnim == myPrevLeavesId ) {
				if( nextLeavesAnim == 1 ) {	//1
					nextLeavesAnim=2;
				}
				else if( nextLeavesAnim == 0 ) { //0
					nextLeavesAnim=1;
				}
				else if(nextLeavesAnim == 2) { //2
					nextLeavesAnim=0;
				}
			}
			Leaves.PlayAnim(nextLeavesAnim);
			myPrevLeavesId = nextLeavesAnim;
		}
			
		mySpawnTreeLeavesInterval = Random.Range(10.0f, 10.5f);
		// Leaves come four times as often during CLEANSCREEN.
		if( myGameStage == STAGE.CLEANSCREEN ) mySpawnTreeLeavesInterval/=4.0f;
		
		// Make sure the other leaves doesn't go behind the middle leaves
		if( midLeaveZ < 1.95f ) {
			midLeaveZ+=0.01f;
		}
		else {
			midLeaveZ=1.9f;
		}
	}

	/// <summary>
	/// Called on each BUBBLE and CLEANSCREEN frame; spawns at most one piece of each scenery kind
	/// per call, just past the right edge. The timers compare against gBubbleTime, so the flower
	/// and spider wave end resets them to avoid a burst of overdue spawns.
	/// </summary>
	private void NewBackGroundSpawning()
	{
		
		// trunks
		if( (gBubbleTime - myTimeTreeTrunk ) >= mySpawnTreeTrunkInterval) {
			SpawnBackgroundMoveObjects( 0, GLOBAL_ENUM.SCN_RIGHT + 0.5f ); }
		// rocks
		if( (gBubbleTime - myTimeBgRock) >= mySpawnBgRockInterval) {
			SpawnBackgroundMoveObjects( 1, GLOBAL_ENUM.SCN_RIGHT + 0.5f ); }
		// big trunks
		if( (gBubbleTime - myTimeTreeTrunkBig )>= mySpawnTreeTrunkBigInterval) {
			SpawnBackgroundMoveObjects( 2, GLOBAL_ENUM.SCN_RIGHT + 0.5f ); }
		// leaves
		
		if( (gBubbleTime - myTimeTreeLeaves) >= mySpawnTreeLeavesInterval) {
			SpawnComposedTreeLeaves( GLOBAL_ENUM.SCN_RIGHT + 2.0f ); }
	}
	
	
	
	
	
	/// <summary>
	/// Releases scheduled items whose time has come. All due fruit spawn in one call, while gifts,
	/// free items, powerups and bees release at most one each per call. It also handles the level-4
	/// free bottle and the low-water rescue bottle.
	/// </summary>
	private void NewSpawning() {
	
		if( mySpawning.Count>0 ) {
			while(true){
				if( mySpawning.Count>0 && gTimePassed >= mySpawning[0]._time ) {
					GameObject myfruit = (GameObject)Instantiate( linkFruitPrefab, mySpawning[0]._pos, Quaternion.identity );
					FruitSimple fruit = myfruit.GetComponent<FruitSimple>();
					
					// Passes the fruit's type slots and period from the schedule.
					fruit.SetFruitType( mySpawning[0]._type, mySpawning[0]._period );
					mySpawning.RemoveAt(0);
				} else { break; }
			}
		}
		
		if( myGifts.Count>0 && gTimePassed >= myGifts[0]._time ) {
			GameObject myleaf = (GameObject)Instantiate( linkLeafPrefab, myGifts[0]._pos, Quaternion.identity );
			leafGift leaf = myleaf.GetComponent<leafGift>();
			int type = myGifts[0]._type[0];
			// A gift type of -1 is resolved at spawn time from rgen.
			if( type == -1 ) {
				RandomGen rgen = RandomGen.instance;
				type = (int)rgen.GetRandom(0,1 );
			}
			
			leaf.SetGiftType( type );
			
			myGifts.RemoveAt(0);
		}
		
		
		if( myFreeItems.Count > 0 && gTimePassed >= myFreeItems[0]._time ) {
			GameObject myleaf = (GameObject)Instantiate( linkFreeGiftPrefab, myFreeItems[0]._pos, Quaternion.identity );
			PackedSprite spsleaf = myleaf.GetComponent<PackedSprite>();
			GroundItem myItem = myleaf.GetComponent<GroundItem>();
			
			// A free item type above 0 plays that animation with no shadow; type 4 is scaled to
			// 0.75 with a pineapple bush placed just below and behind it. Type 0 or below is a
			// water bottle at 0.625 scale flagged myIsWater, which the tutorial and rescue code
			// look for.
			if( myFreeItems[0]._type[0] > 0 ) {
				spsleaf.PlayAnim( myFreeItems[0]._type[0]);
				myItem.HideShadow();
				if( myFreeItems[0]._type[0] == 4 ) {
					// make it smaller
					myleaf.transform.localScale = new Vector3( 0.75f, 0.75f, 1.0f );
					// Spawn the pineapple bush behind it
					GameObject pineapplebush = (GameObject)Instantiate( linkPineappleBushPrefab, new Vector3(myFreeItems[0]._pos.x-0.1f, myFreeItems[0]._pos.y - 0.62f, myFreeItems[0]._pos.z - 0.04f), Quaternion.identity );
					pineapplebush.transform.localScale = new Vector3( 1.2f, 1.2f, 1.0f);
					ScrollingObject scalescript = pineapplebush.GetComponent<ScrollingObject>();
					scalescript.SetScrollingAttr( 0f, false);
				}
			} else {
				myleaf.transform.localScale = new Vector3( 0.625f, 0.625f, 1.0f );
				myItem.myIsWater = true;
				spsleaf.PlayAnim( 0 );
			}
			
			myFreeItems.RemoveAt( 0 );
		}
	
	
		// Free gift stuff at 8 seconds
		if( levelData.bubbleLevel == 4 && gTimePassed >= 8f && freeWaterCount == 0 ) {
			
			// At level 4, 8 s in, a water bottle is sent once. The free-bottle tutorial is
			// scheduled 2 s later only when it has not been seen and no tutorial is running.
			if( myGameStage!=STAGE.TUTORIAL && !levelData.introFreeBottle ) {
				Debug.Log( "IntroFreeBottle Tutorial" );
				myCurLevelDef.bubbleTutorial=TUTORIAL_TYPE.TUTORIAL_SMALLBOTTLE;
				myTimeTutorialDelay=2.0f;
				StartCoroutine("DelayEnterTutorialMode");
			}
			
			GameObject myleaf = (GameObject)Instantiate( linkFreeGiftPrefab, new Vector3(GLOBAL_ENUM.SCN_RIGHT, BUBBLE_GLOBAL.GROUND_LEVEL, -0.5f), Quaternion.identity );
			PackedSprite spsleaf = myleaf.GetComponent<PackedSprite>();
			GroundItem myItem = myleaf.GetComponent<GroundItem>();
			myItem.myIsWater = true;
			spsleaf.PlayAnim( 0 );
			freeWaterCount = 800;
		}
		
		
		// If water is low and no bucket is on its way, send one
		if( levelData.bubbleLevel > 5 && myGameStage == STAGE.BUBBLE  && Player.Water < 3 && levelData.numBuckets < 1 ) {
			// Sends a rescue bottle above level 5 in plain BUBBLE play when water is below 3 and
			// no buckets are held. It is held back while a water item is on the ground, a gift of
			// type 2 is in play, or a scheduled water item is due within 3.5 s either side of now.
			bool cansendone=true;
			
			GroundItem[] myGifts = (GroundItem[])FindObjectsOfType(typeof(GroundItem));
			for( int i=0;i<myGifts.GetLength(0);i++) {
				if( myGifts[i].myIsWater == true ) {
					cansendone=false;
					break;
				}
			}
			
			Gift[] allgiftsInGame = (Gift[])FindObjectsOfType(typeof(Gift));
			for( int i=0;i<allgiftsInGame.GetLength(0);i++) {
				if( allgiftsInGame[i].giftType==2 && allgiftsInGame[i].giftMode == Gift.GIFT_MODE.INGAME ) {
					cansendone=false;
					break;
				}
			}
			
			// Check next bucket in 3.5f		
			for( int i=0; i<myFreeItems.Count; i++ ) {
				if( myFreeItems[i]._type[0] == 0 ) {
					if( Mathf.Abs(gTimePassed - myFreeItems[i]._time ) < 3.5f ) {
						cansendone=false;
						break;
					}
				}
			}
			
			if( cansendone && freeWaterCount==0) {	
				GameObject myleaf = (GameObject)Instantiate( linkFreeGiftPrefab, new Vector3(GLOBAL_ENUM.SCN_RIGHT, BUBBLE_GLOBAL.GROUND_LEVEL, -0.5f), Quaternion.identity );
				PackedSprite spsleaf = myleaf.GetComponent<PackedSprite>();
				GroundItem myItem = myleaf.GetComponent<GroundItem>();
				myItem.myIsWater = true;
				spsleaf.PlayAnim( 0 );
				freeWaterCount = 800;
			}
			// Counts down only on calls where the conditions above hold. After a send, 800 such
			// calls must pass before another, about 13 s at 60 frames per second.
			if( freeWaterCount > 0 ) freeWaterCount--;
		}
		
		if( myPowerups.Count > 0 && gTimePassed >= myPowerups[0]._time ) {
			currentPowerup = (GameObject)Instantiate( linkPowerupPrefab, myPowerups[0]._pos, Quaternion.identity );
			Powerup bubble = currentPowerup.GetComponent<Powerup>();
			bubble.SpawnPowerup( myPowerups[0]._type[0] );
			myPowerups.RemoveAt( 0 );
			
			// The powerup tutorial is scheduled 2 s after a powerup appears, and the bee tutorial
			// 1.5 s after a bee appears, in each case only until that tutorial has been played.
			if( myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_POWERUP  && tutorialPlayed==false ) {
				myTimeTutorialDelay=2.0f;
				StartCoroutine("DelayEnterTutorialMode");
			}
		}
		
		if( myBees.Count > 0 && gTimePassed >= myBees[0]._time ) {
			currentBee = (GameObject)Instantiate( linkBeePrefab, myBees[0]._pos, Quaternion.identity );
			currentBeeScript = currentBee.GetComponent<Enemy>();
			myBees.RemoveAt( 0 );
			
			if( myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BEE  && tutorialPlayed==false) {
				myTimeTutorialDelay=1.5f;
				StartCoroutine("DelayEnterTutorialMode");
			}
		}
	}
	
	/// <summary>
	/// Waits out pauses and then myTimeTutorialDelay, then enters tutorial mode unless one has been
	/// completed. StartTutorialMode also ignores the call if a tutorial is already running.
	/// </summary>
	IEnumerator DelayEnterTutorialMode() {
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		
		yield return new WaitForSeconds( myTimeTutorialDelay );
		
		if( tutorialPlayed==false ) StartTutorialMode(0);
		StopCoroutine( "DelayEnterTutorialMode" );
	}
	
	
	/// <summary>
	/// Spawns one rock bee at the origin and restarts its timer. A normal spawn picks a long 2.8 to
	/// 4.0 s gap when GetRandom(0,2) is nonzero and a short 1.0 to 2.0 s gap otherwise; the spawn
	/// after the canon tutorial uses 3.8 to 4.8 s.
	/// </summary>
	public void SpawnRockBees(bool normalspawn)	{
		RandomGen rgen = RandomGen.instance;
		
		if( normalspawn ) {
			uint dual = rgen.GetRandom(0,2);
			if( dual!=0 ) mySpawnRockInterval = rgen.GetRandomFloat(2.8f, 4.0f );
			else mySpawnRockInterval = rgen.GetRandomFloat(1.0f, 2.0f );
		}
		else {
			mySpawnRockInterval= rgen.GetRandomFloat(3.8f, 4.8f );
		}
		Instantiate( linkRockBeePrefab, new Vector3( 0f, 0f, 0f ), Quaternion.identity );
		myTimeRockBee = gBubbleTime;
		myRockBeeSpawned++;
	}
	
	/// <summary>
	/// Hides the combo bar half a second later if it is showing.
	/// </summary>
	public void TurnComboBarOff() {
		if( ComboBar.renderer.enabled == true ) {
			StartCoroutine( "TurnOffComboBar" );
		}
	}
	
	/// <summary>
	/// The half-second wait starts only after any pause ends.
	/// </summary>
	IEnumerator TurnOffComboBar() {
		
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		yield return new WaitForSeconds( 0.5f );
		
		ComboBar.renderer.enabled = false;
		StopCoroutine( "TurnOffComboBar" );
	}
	
	/// <summary>
	/// Despite its name this checks time, not water. Once unpaused elapsed time reaches
	/// myGameTotalLength, it switches to CLEANSCREEN and returns true. The scenery speeds to four
	/// times the maximum and spawns faster, bubbles are pushed left, and the combo bar is hidden.
	/// Ground items, leaves, drops and powerups are destroyed, and rock bees and spiders are sent
	/// away. It runs on every BUBBLE frame and after each dropable is added.
	/// </summary>
	public bool CheckWaterLevelToFinishLevel() {
		if( (gBubbleTime - myGameStartTime - myPauseElapsedTime) >= myGameTotalLength )
		{
			myGameStage = STAGE.CLEANSCREEN;
			myTimeFinishUp=gBubbleTime;
			myScrollingSpeed = BUBBLE_GLOBAL.MAX_SCROLLINGSPEED * 4;
			myPlayerScript.SpeedDriveToHarvest();
			
			mySpawnTreeLeavesInterval/=4.0f;
			mySpawnTreeTrunkInterval /= 2;
			mySpawnBgRockInterval /= 3;
			
			Bubble[] moving = (Bubble[])FindObjectsOfType(typeof(Bubble));
			foreach( Bubble bb in moving ) bb.AddXSpeed(myScrollingSpeed*-1);
			
			StopCoroutine( "TurnOffComboBar" );

			ComboBar.renderer.enabled = false;
			
			GroundItem[] clearAll = (GroundItem[])FindObjectsOfType(typeof(GroundItem));
			foreach( GroundItem g_item in clearAll ) Destroy( g_item.gameObject );
			
			leafGift[] leaves = (leafGift[])FindObjectsOfType(typeof(leafGift));
			foreach( leafGift leafy in leaves ) Destroy( leafy.gameObject );
			
	
			DropItem[] clearDrops = (DropItem[])FindObjectsOfType(typeof(DropItem));
			foreach( DropItem dd in clearDrops ) Destroy( dd.gameObject );

			
			Powerup[] clearAllPowerups = (Powerup[])FindObjectsOfType(typeof(Powerup));
			foreach( Powerup powerbubble in clearAllPowerups ) Destroy( powerbubble.gameObject );
			
			RockBee[] rbees = (RockBee[])FindObjectsOfType(typeof(RockBee));
			foreach( RockBee clearrockbee in rbees ) clearrockbee.RockBeeFlyAway();
			
			Spider[] spiders = (Spider[])FindObjectsOfType(typeof(Spider));
			foreach( Spider sps in spiders ) sps.ExpellSpider();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Checks in order: an unplayed spider tutorial or the spider wave allows spiders; below level
	/// 16 there are none; the rock bee, web and clean-up stages have none. Otherwise
	/// rgen.GetBiasRandom(50) decides.
	/// </summary>
	public bool CanGameSpawnSpider() {
	
		if( (!tutorialPlayed && myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_SPIDER) ||  myGameStage== STAGE.WAVE_SPIDER ) {
			return true;
		}
		else if( levelData.bubbleLevel <16 ) {
			return false;
		}
		else if( myGameStage == STAGE.WAVE_ROCKBEE || myGameStage == STAGE.WAVE_WEB || myGameStage==STAGE.CLEANSCREEN) {
			return false;
		} 
		RandomGen rgen = RandomGen.instance;
		return rgen.GetBiasRandom(50);
    }

	/// <summary>
	/// Per-frame driver. gBubbleTime is updated before the pause check, so PauseGame and ResumeGame
	/// see a current time. The stage chain runs one branch per frame; a branch that moves to the
	/// next stage leaves that stage to run on the following frame. The progress bar and the
	/// pet-chain reset run after the chain on each unpaused frame.
	/// </summary>
	private void Update()
	{
		
		gBubbleTime = Time.time;
		GameClock gameTimer = GameClock.instance;
		
		if (myGamePaused == true) return;
		
		// The click token lasts for one unpaused frame.
		if( mouseClickToken == true )			mouseClickToken = false;
		
		if( myGameStage >= STAGE.BUBBLE )
		{
			// Not updated in FRESHSTART, TUTORIAL or INTRO. gTimePassed therefore holds still
			// during a tutorial and continues without a jump, because the tutorial's length joins
			// myPauseElapsedTime.
			gTimePassed = gBubbleTime - myGameStartTime - myPauseElapsedTime;
		}		
		
		BubbleGameMenu gGameMenu = BubbleGameMenu.instance;

		if( myGameStage == STAGE.FRESHSTART ) {
			// Repeats each frame until the menu's noPanel flag is set.
			if( gGameMenu.noPanel==false ) gGameMenu.BringIntroPanel(); 
		} else if( myGameStage == STAGE.TUTORIAL) {
			if( tutorialArrowTarget == null && tutorialArrow.renderer.enabled == true ) DisableTutorialArrow();
		} else if ( myGameStage == STAGE.INTRO ) {
			myScrollingSpeed = 0f;
		} else if( myGameStage == STAGE.BUBBLE ) {
			if( CheckWaterLevelToFinishLevel() == false )
			{
				// The sign moves with the scenery using the game clock's delta, and is hidden once
				// it is 0.5 past the left edge.
				if( waveSign.renderer.enabled == true ) {
					// move the wave sign with the scenery
					waveSign.transform.Translate(Vector3.left * myScrollingSpeed * gameTimer.getClockDelta());
					// hide it once it leaves the screen
					if( waveSign.transform.position.x < (GLOBAL_ENUM.SCN_LEFT - 0.5f) ) {
						waveSign.renderer.enabled=false;
					}
				}
				
				// Some of the background moving object regeneration
				NewBackGroundSpawning();
				
				NewSpawning();
				
				// Speed up to max speed in stages
				if( myScrollingSpeed < BUBBLE_GLOBAL.MAX_SCROLLINGSPEED) {
					myScrollingSpeed += SPEEDUP;
				}
				else {
					myScrollingSpeed = BUBBLE_GLOBAL.MAX_SCROLLINGSPEED;
				}
				//Spawn the waves
				if( myWaveSigns.Count > 0)
				{
					// Lead time before a wave at which the sign appears: 4 s at a maximum speed of
					// 0.5, 2 s at 0.55, and none otherwise. The rock-bee wave end raises the
					// maximum to 0.55 or 0.6, which shortens the lead for every later wave.
					float howmanysecondBefore=3.5f;
					if( BUBBLE_GLOBAL.MAX_SCROLLINGSPEED == 0.5f ) howmanysecondBefore= 4.0f;
					else if( BUBBLE_GLOBAL.MAX_SCROLLINGSPEED == 0.55f ) howmanysecondBefore=2.0f;
					else howmanysecondBefore=0.0f;
					
					// Each wave type follows three steps. Nothing happens before _startat minus
					// the lead, then the sign is shown once, then the wave starts at _startat plus
					// bubbleClearLength. Example: _startat 30, clear 5 and a maximum speed of 0.5
					// show the sign at 26 s and start the wave at 35 s.
					if( myWaveSigns[0]._wavetype== spawnWave.WAVE_TYPE.FLOWER) {
						if( gTimePassed < myWaveSigns[0]._startat - howmanysecondBefore ) {
						} else if( gTimePassed >= myWaveSigns[0]._startat - howmanysecondBefore && waveSign.renderer.enabled==false) {
							
							waveSign.transform.position = new Vector3( GLOBAL_ENUM.SCN_RIGHT + 0.25f, -2.3f, 2.0f );
							waveSign.renderer.enabled=true;
						} else if(gTimePassed >= (myWaveSigns[0]._startat + myCurLevelDef.bubbleClearLength) ) {
							WaveStart( STAGE.WAVE_FLOWER );
							myPlayerScript.PumpFastWaterInFlowerWave();
						}
					} else if( myWaveSigns[0]._wavetype== spawnWave.WAVE_TYPE.ROCKBEE ) {
						if( gTimePassed < myWaveSigns[0]._startat - howmanysecondBefore ) {
						} else if( gTimePassed >= myWaveSigns[0]._startat - howmanysecondBefore && waveSign.renderer.enabled==false) {
							
							waveSign.transform.position = new Vector3( GLOBAL_ENUM.SCN_RIGHT + 0.25f, -2.3f, 1.75f );
							waveSign.renderer.enabled=true;
							// The cliff starts moving when the rock-bee sign appears and stops
							// when the wave begins; MoveIn runs at the wave's end.
							Cliff cliffscript = cliff.GetComponent<Cliff>();
							cliffscript.StartMoving();
						} else if(gTimePassed >= (myWaveSigns[0]._startat + myCurLevelDef.bubbleClearLength) ) {
							WaveStart( STAGE.WAVE_ROCKBEE );
							
							myTimeRockBee = gBubbleTime;
							RandomGen rgen = RandomGen.instance;
							mySpawnRockInterval = rgen.GetRandomFloat(0.5f, 1.0f );
							// Spawns a rock bee as the wave opens; SpawnRockBees rolls the
							// interval to the next one.
							SpawnRockBees(true);
							
							// only rockets and water is movable elements
							myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,false);
							myInvscript.ToggleInventory(ANIM_GIFT.WEBSPRAY,false);
							myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,false);
							myInvscript.ToggleInventory(ANIM_GIFT.LOLLIPOP,false);
							myInvscript.ToggleInventory(ANIM_GIFT.BOMB,false);
							// put cliff up
							Cliff cliffscript = cliff.GetComponent<Cliff>();
							cliffscript.StopMoving();
							
							// The canon tutorial takes over if it has not been played; otherwise
							// the cart is readied for rock bees directly.
							if( myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_CANON && tutorialPlayed==false ) {
								StartTutorialMode(0);
							} else {
								myPlayerScript.ReadyForRockBee();
							}
						}
					} else if( myWaveSigns[0]._wavetype== spawnWave.WAVE_TYPE.WEB ) {
						if( gTimePassed < myWaveSigns[0]._startat - howmanysecondBefore ) {
						} else if( gTimePassed >= myWaveSigns[0]._startat - howmanysecondBefore && waveSign.renderer.enabled==false) {
							
							waveSign.transform.position = new Vector3( GLOBAL_ENUM.SCN_RIGHT + 0.25f, -2.3f, 2.0f );
							waveSign.renderer.enabled=true;
						} else if(gTimePassed >= ( myWaveSigns[0]._startat + myCurLevelDef.bubbleClearLength ) ) {
							WaveStart( STAGE.WAVE_WEB );
							
							myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,false);
							myInvscript.ToggleInventory(ANIM_GIFT.WEBSPRAY,true);
							foreach( GameObject myWeb in webs ) {
								Web spinwebscript = myWeb.GetComponent<Web>();
								spinwebscript.ShowWeb();
							}
							
							// StartTutorialMode ignores this call once the tutorial has been
							// played.
							if( myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_WEB ) StartTutorialMode(0);
						}
					} else if( myWaveSigns[0]._wavetype== spawnWave.WAVE_TYPE.SPIDER ) {
						if( gTimePassed < myWaveSigns[0]._startat - howmanysecondBefore ) {
						} else if( gTimePassed >= myWaveSigns[0]._startat - howmanysecondBefore && waveSign.renderer.enabled==false) {
							
							waveSign.transform.position = new Vector3( GLOBAL_ENUM.SCN_RIGHT + 0.25f, -2.3f, 2.0f );
							waveSign.renderer.enabled=true;
						} else if(gTimePassed >= ( myWaveSigns[0]._startat + myCurLevelDef.bubbleClearLength ) ) {
							WaveStart( STAGE.WAVE_SPIDER );
							myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,true);
						}
					}
				}
			}
		} else if( myGameStage == STAGE.WAVE_FLOWER || myGameStage== STAGE.WAVE_SPIDER) {
			
			// Wave length is measured from myTimeWaveStart in gBubbleTime.
			if( (gBubbleTime - myTimeWaveStart ) > myCurLevelDef.bubbleWaveLength ) {
				WaveEnd();
				if( myGameStage== STAGE.WAVE_SPIDER) {
					myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,false);
				}

				myPlayerScript.PlayNormalDriveAnim( true );

				// Reset background time
				myTimeTreeTrunk = gBubbleTime;
				myTimeBgRock = gBubbleTime;
				myTimeTreeTrunkBig = gBubbleTime;
				myTimeTreeLeaves = gBubbleTime;
			}
			NewSpawning();
		} else if( myGameStage == STAGE.WAVE_ROCKBEE ) {
			
			
			
			if( (gBubbleTime - myTimeWaveStart) > myCurLevelDef.bubbleWaveLength ) {
				if( levelData.bubbleLevel < 25 ) BUBBLE_GLOBAL.MAX_SCROLLINGSPEED = 0.55f; //.... was a bug, but now a feature
				else BUBBLE_GLOBAL.MAX_SCROLLINGSPEED=0.6F;
				
				WaveEnd();
				// turn all tools back on
				myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,true);
				myInvscript.ToggleInventory(ANIM_GIFT.WEBSPRAY,true);
				myInvscript.ToggleInventory(ANIM_GIFT.BUCKET,true);
				myInvscript.ToggleInventory(ANIM_GIFT.LOLLIPOP,true);
				myInvscript.ToggleInventory(ANIM_GIFT.BOMB,true);
				
				// The single reusable rocket is destroyed if one exists.
				myPlayerScript.DoneRockBee();
				// Destroy any rocket if it was fired
				if( myRocket != null ) {
					Destroy( myRocket.gameObject );
					myRocket = null;
				}
				
				Cliff cliffscript = cliff.GetComponent<Cliff>();
				cliffscript.MoveIn();
			} else if( (gBubbleTime - myTimeRockBee)  >= mySpawnRockInterval) {
				//Spawn a rockbee
				SpawnRockBees(true);
			}
			NewSpawning();
		} else if( myGameStage == STAGE.WAVE_WEB ) {
			
			if( (gBubbleTime - myTimeWaveStart) > myCurLevelDef.bubbleWaveLength ) {
				WaveEnd();
				
				// Destroy all the web
				myInvscript.ToggleInventory(ANIM_GIFT.SPIDERSPRAY,true);
				myInvscript.ToggleInventory(ANIM_GIFT.WEBSPRAY,false);
				foreach( GameObject myWeb in webs ) {
					Web spinwebscript = myWeb.GetComponent<Web>();
					spinwebscript.HideWeb();
				}
			}
			NewSpawning();
		} else if( myGameStage==STAGE.CLEANSCREEN ) {
			float timePass = gBubbleTime - myTimeFinishUp;

			// Needs both conditions: every gameplay object gone, and at least 3 s since the
			// clean-up began. The progress bar is then torn down and the dance starts.
			if( WaitForAllItemsCleared() == true && timePass>= COUNTDOWN_CLEANSCREEN ) {
				
				
				for( int i=0;i<progressBars.Count; i++) Destroy( progressBars[i] );
				progressBars.Clear();
				progressHand.renderer.enabled=false;
				progressStart.renderer.enabled=false;
				progressEnd.renderer.enabled=false;
				ComboBar.renderer.enabled=false;
				Destroy(progressbarGlass);
				Destroy(progressbarBlack);
				Destroy(progressbarYellow);
				
				myGameStage = STAGE.LAST_DANCE;
				myScrollingSpeed = 0;
				myInvscript.RemoveAllInventory();
				myTimeFinishUp= gBubbleTime;
				myPlayerScript.CrazyDance();
				
				// Cancel the menu button here
				gGameMenu.EnableGameExitButton(false);
			}
			NewBackGroundSpawning();
		} else if( myGameStage == STAGE.LAST_DANCE ) {
			
			float timePass = gBubbleTime - myTimeFinishUp;
			// After 2.6 s of dancing the cart stops, and DriveOff sets it moving 2 s later.
			if( timePass>= COUNTDOWN_DANCE ) {
				myScrollingSpeed = 0;
				myPlayerScript.StopPlayerAnim();
				myGameStage = STAGE.DONE;
				StartCoroutine( "DriveOff" );
			}
		} else if( myGameStage == STAGE.DONE ) {
			// Once the cart is past the right edge, the rocket is removed and FinishGame decides
			// which result screen follows.
			if( myPlayer.transform.position.x >= GLOBAL_ENUM.SCN_RIGHT + 0.3f ) {
				myGameStage = STAGE.FINISHALL;
				if( myRocket != null ) {
					Destroy( myRocket.gameObject );
					myRocket=null;
				}
				StartCoroutine( "FinishGame" );
			}
		} else if( myGameStage == STAGE.DISPLAYSTORYLINE ) {
			// Story award handshake: wait until StoryLineReward reports done, show the award, then
			// wait for SetStoryLineAcceptButton from outside before moving to the outro.
			if( StoryLineAwardComplete() == true ) {
				DisplayStoryLineAward( 2.6f, -9.0f, curStoryAnim, curStoryCongrats );
				ResetStoryLineAcceptButton();
				myGameStage = STAGE.COMPLETESTORYLINE;
			}
		} else if( myGameStage == STAGE.COMPLETESTORYLINE ) {
			if( GetStoryLineAcceptButton() == true ) {
				HideStoryLineAward();
				myGameStage = STAGE.DISPLAYOUTRO;
			}
		} else if( myGameStage == STAGE.DISPLAYOUTRO ) {
			// DISPLAYOUTRO lasts one frame: it brings the outro panel and moves to FINISHALL,
			// which no stage branch handles.
			myGameStage = STAGE.FINISHALL;
			gGameMenu.BringOutroPanel();
		} else if( myGameStage == STAGE.DISPLAYQUEST ) {
			if( QuestAwardComplete() == true ) {
				GameGlobals gTownInfo = GameGlobals.instance;
				// At level 5, a chest found for the first time replaces the quest text with a
				// chest message, a lower button and the four charms.
				if( levelData.bubbleLevel==5 && levelData.hasChest && !gTownInfo.save_data.hasChest ) {
					DisplayQuestAward( new Vector3( 0f, 1.5f, -9.0f),
						new Vector3( 0.0f, -0.72f, -0.1f),
						new Vector3( 0.0f, -3.78f, -0.1f),
						quest_anim_name, "Congratulations! You found a Magic Chest with 4 charms inside. Now you can play Town Quests. You will be rewarded with more charms once you complete a quest. Charm power can be activated in both Sushi and Juice Games.", true );
				} else {
					DisplayQuestAward( new Vector3( 0f, 1.5f, -9.0f),
						new Vector3( 0.0f, -0.72f, -0.1f),
						new Vector3( 0.0f, -1.8f, -0.1f),
						quest_anim_name, quest_congrats_text, false );
				}
				
				ResetQuestAcceptButton();
				myGameStage= STAGE.COMPLETEQUEST;
			
			}
		} else if( myGameStage == STAGE.COMPLETEQUEST ) {
			// Waits for SetQuestAcceptButton before hiding the award.
			if( GetQuestAcceptButton() == true ) {
				myGameStage = STAGE.FINISHALL;
				
				gGameMenu.MakeQuestZFront(false);
				HideQuestAward();
			}
		} 
		WalkProgressBar();
		
		// The pet chain count clears 0.5 s after the last pick.
		if( gBubbleTime - gLastPetPickTime >= 0.5f ) {
			gPetFruitCount = 0;
		}
		
	}
	
	/// <summary>
	/// Shows the quest award button again after one second.
	/// </summary>
	IEnumerator ShowButtonAgain() {
		yield return new WaitForSeconds( 1f );
		mQuestAward.ShowQuestAwardButton(true);
		StopCoroutine( "ShowButtonAgain" );
	}
	
	/// <summary>
	/// True only when no instance of any of the nine gameplay types remains. FindObjectsOfType
	/// returns active objects only.
	/// </summary>
	private bool WaitForAllItemsCleared() {
		// Check all the fruits flying around to land before destroying them
		Bubble[] bubblesRemain = (Bubble[])FindObjectsOfType(typeof(Bubble));
		FruitSimple[] fruitsRemain = (FruitSimple[])FindObjectsOfType(typeof(FruitSimple));
		leafGift[] leaves = (leafGift[])FindObjectsOfType(typeof(leafGift));
		Powerup[] remainPowerups = (Powerup[])FindObjectsOfType(typeof(Powerup));
		DropItem[] clearDrops = (DropItem[])FindObjectsOfType(typeof(DropItem));
		RockBee[] beesremain = (RockBee[])FindObjectsOfType(typeof(RockBee));
		Rock[] rocksremain = (Rock[])FindObjectsOfType(typeof(Rock));
		Spider[] spiders = (Spider[])FindObjectsOfType(typeof(Spider));
		Enemy[] enemies = (Enemy[])FindObjectsOfType(typeof(Enemy));

		if( bubblesRemain.GetLength(0)==0 && rocksremain.GetLength(0)==0 && fruitsRemain.GetLength(0)==0 && leaves.GetLength(0)==0 && remainPowerups.GetLength(0)==0 && clearDrops.GetLength(0)==0 && beesremain.GetLength(0)==0 && spiders.GetLength(0)==0 && enemies.GetLength(0)==0 && rocksremain.GetLength(0)==0 ) {
			return true;
		}
		return false;
	}
	
	public int GetChainCollectedFruits() {
		return (gComboFruitCount + gPetFruitCount);
	}

	/// <summary>
	/// Registered by WinComboChain for chains of three or more. It hides the extra sprite when the
	/// rainbow finishes and unregisters itself, so later rainbows leave that sprite alone.
	/// </summary>
	void RainbowCompleteDelegate( SpriteBase sprite){
		linkChainMore.renderer.enabled = false;		
		myChainRainbowScript.SetAnimCompleteDelegate(null);
	}
	
	/// <summary>
	/// Rewards a fruit chain from level 9 on. Chains of 3 or more show the extra sprite with
	/// animation collected minus 3, capped at 2. EXTRA_ROUND sets stats and money: 2 fruit give +1
	/// stat and 10 coins, 4 give +2 and 20, and 5 or more give +3 and 30. The combo-bar timer
	/// restarts, so the bar hides 0.5 s after the latest win.
	/// </summary>
	public void WinComboChain() {
		if( levelData.bubbleLevel<9) return;

		int collectednum = GetChainCollectedFruits();		
		GameAudio gSound = GameAudio.instance;
		gSound.Play2DSound( "BigWin", 1.0f );
		
		if( ComboBar.renderer.enabled == true ) StopCoroutine( "TurnOffComboBar" );
		StartCoroutine( "TurnOffComboBar" );

		myCurLevelDef.addBonus(BONUS_TYPE.CHAIN, 1);
		
		linkChainRainBow.renderer.enabled = true;
		linkChainText.renderer.enabled = true;

		
		myChainRainbowScript.PlayAnim(0);
		myChainTextScript.PlayAnim(0);
		
		int EXTRA_ROUND = 0;		
		
		if( collectednum >= 3 ) {	
			
			linkChainMore.renderer.enabled = true;

			PackedSprite chainmore = linkChainMore.GetComponent<PackedSprite>();
			EXTRA_ROUND = collectednum - 3;
			if( EXTRA_ROUND >=0 ) {
				if( EXTRA_ROUND >2 ) EXTRA_ROUND = 2;
				chainmore.PlayAnim(EXTRA_ROUND);
			}
				
			myChainRainbowScript.SetAnimCompleteDelegate(RainbowCompleteDelegate);
			
		} else {
			linkChainMore.renderer.enabled = false;
		}
		stats_combochain += EXTRA_ROUND+1;
		
		UpdateMoney( 10*(EXTRA_ROUND+1) );
	}
	
	/// <summary>
	/// Adds amount (negative values allowed), floors the total at zero and refreshes the label.
	/// ResetLevelMoneyAmount must have cached the label first.
	/// </summary>
	public void UpdateMoney(int amount)
	{
		myLevelMoneyMade+=amount;
		if( myLevelMoneyMade<0 ) myLevelMoneyMade=0;
		moneyAmountText.Text = myLevelMoneyMade.ToString();
	}
	
	/// <summary>
	/// Plain coins give 10 and gold coins 30, each with a floating label; other types are ignored.
	/// </summary>
	public void AddMoney(Vector3 pos, ANIM_GIFT type)
	{
		if( type == ANIM_GIFT.COIN ) {
			stats_coin++;
			AnimateLabel( pos, 10 );
			UpdateMoney(10);
		}
		else if( type == ANIM_GIFT.GOLDCOIN ) {
			stats_goldcoin++;
			AnimateLabel( pos, 30 );
			UpdateMoney(30);
		}
	}
	
	//==========================================================
	
	// Progress Bar Sign
	
	private void WaveStart( STAGE wavestage ) {
		// Enters a wave stage and consumes the head of myWaveSigns, so it must be called only for
		// the head wave. Scrolling stops, the spider counters reset and the warning sign slides in
		// with animation 2; DismissLevelSign slides it back out when that move finishes.
		myGameStage = wavestage;
		myTimeWaveStart = gBubbleTime;
		myScrollingSpeed = 0;
		spiderSpawnedatNORMAL = 0;
		spiderSpawnedatWAVE =0;
		myWaveSigns.RemoveAt( 0 );
		
		PackedSprite script = levelWarningText.GetComponent<PackedSprite>();
		script.PlayAnim(2);
		AnimatePosition.Do(levelWarningText.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3( -9.75f, -2.85f, -3.5f), new Vector3( -4.6f, -2.85f, -3.5f ), EZAnimation.linear, 0.4f, 0.0f, null, DismissLevelSign);

	}
	
	/// <summary>
	/// Returns to BUBBLE at full speed and slides in the warning sign with animation 1.
	/// </summary>
	private void WaveEnd() {
		myGameStage = STAGE.BUBBLE;
		spiderSpawnedatWAVE =0;
		myScrollingSpeed = BUBBLE_GLOBAL.MAX_SCROLLINGSPEED;
		
		PackedSprite script = levelWarningText.GetComponent<PackedSprite>();
		script.PlayAnim(1);
		AnimatePosition.Do(levelWarningText.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3( -9.75f, -2.85f, -3.5f), new Vector3( -4.6f, -2.85f, -3.5f ), EZAnimation.linear, 0.4f, 0.0f, null, DismissLevelSign);
	}
	
	/// <summary>
	/// The same slide with animation 0; its dismiss callback also tears down the progress bar.
	/// </summary>
	private void LevelClear() {
		PackedSprite script = levelWarningText.GetComponent<PackedSprite>();
		script.PlayAnim(0);
		AnimatePosition.Do(levelWarningText.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3( -9.75f, -2.85f, -3.5f), new Vector3( -4.6f, -2.85f, -3.5f ), EZAnimation.linear, 0.4f, 0.0f, null, DismissLevelClearSign);
	}
	
	/// <summary>
	/// Slides the sign back off screen, passing 1 as the delay argument.
	/// </summary>
	private void DismissLevelSign(EZAnimation anim) {
		AnimatePosition.Do(levelWarningText.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3( -4.6f, -2.85f, -3.5f ), new Vector3( -9.75f, -2.85f, -3.5f), EZAnimation.linear, 0.4f, 1f, null, null);
	}
	
	private void DismissLevelClearSign(EZAnimation anim) {
		for( int i=0;i<progressBars.Count;i++) Destroy( progressBars[i] );
		progressBars.Clear();
		progressHand.renderer.enabled=false;
		progressStart.renderer.enabled=false;
		progressEnd.renderer.enabled=false;
		ComboBar.renderer.enabled=false;
		Destroy(progressbarGlass);
		Destroy(progressbarBlack);
		Destroy(progressbarYellow);
		
		AnimatePosition.Do(levelWarningText.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3( -4.6f, -2.85f, -3.5f ), new Vector3( -9.75f, -2.85f, -3.5f), EZAnimation.linear, 0.4f, 1f, null, null);
	}
	// Inventory business here
	
	
	// Add into Basket List
	public void AddIntoDropableList( int type ){
		
		// Records a collected item type in the queue GetNextDropable reads; nothing is recorded
		// during the unplayed brush tutorial. Types 0 to 3 are fruit (0 apple, 1 strawberry, 2
		// orange, 3 grape). Each pays 30 coins while the label shows +1, bumps that fruit's bonus
		// and tracked item, and ends the fruit tutorial. From BUBBLE on, the end-of-level check
		// runs after every add.
		if( myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_BRUSH && tutorialPlayed==false  && myGameStage == STAGE.TUTORIAL ) return;
		
		myDropables.Add( type );
		
		if( type < 4 ) {
			if( myGameStage == STAGE.TUTORIAL && myCurLevelDef.bubbleTutorial ==TUTORIAL_TYPE.TUTORIAL_FRUIT) FinishTutorialMode(false);
			
			Vector3 basketPos = myPlayerScript.GetBasketPos();
			AnimateLabel( new Vector3( basketPos.x, basketPos.y + 0.3f, -3.0f), 1 );
			
			UpdateMoney(30);
			GameGlobals gGameData =  GameGlobals.instance;
			
			if( type==0) {
				myCurLevelDef.addBonus(BONUS_TYPE.APPLE, 1);
				gGameData.AddToTrackedItem("Apple", 1);
			}
			else if( type==1) {
				myCurLevelDef.addBonus(BONUS_TYPE.STRAWBERRY, 1);
				gGameData.AddToTrackedItem("Strawberry", 1);
			}
			else if( type==3) {
				myCurLevelDef.addBonus(BONUS_TYPE.GRAPE, 1);
				gGameData.AddToTrackedItem("Grape", 1);
			}
			else if( type==2) {
				myCurLevelDef.addBonus(BONUS_TYPE.ORANGE, 1);
				gGameData.AddToTrackedItem("Orange", 1);
			}
		}
		
		if( myGameStage >= STAGE.BUBBLE) {
			CheckWaterLevelToFinishLevel();
		}
	}
	
	// Get Top Item
	public int GetNextDropable() {
		// Returns items first in, first out, and -1 when the queue is empty.
		if( myDropables.Count == 0 ) return -1;
		
		int thistype = myDropables[0];
		myDropables.RemoveAt( 0 );
		return thistype;
	}
	
	// Get List for final
	public int GetDroppableFruitsTotal() {
		return myDropables.Count;
	}
	
	/// <summary>
	/// Shows the next basket slot with animation anim; once all MAX_BASKETFRUITS slots are in use,
	/// further calls are ignored. A missing slot is created at the player's basket position.
	/// </summary>
	public void spawnFruitsInBasket(int anim) {
		if( myFruitsInBasket < BUBBLE_GLOBAL.MAX_BASKETFRUITS) {
			if( basketFruits[myFruitsInBasket]==null)
			{
				basketFruits[myFruitsInBasket] = (GameObject)Instantiate( linkBasketfruitPrefab, myPlayerScript.GetBasketFruitsPos(myFruitsInBasket), Quaternion.identity );
			}			
			basketFruits[myFruitsInBasket].renderer.enabled=true;
			PackedSprite stats = basketFruits[myFruitsInBasket].GetComponent<PackedSprite>();
			stats.PlayAnim( anim );
			myFruitsInBasket++;
		}
	}
	
	/// <summary>
	/// Zeroes the money and caches the label only when moneyAmount is assigned.
	/// </summary>
	public void ResetLevelMoneyAmount()
	{
		if( moneyAmount) {
			myLevelMoneyMade =0;
			moneyAmountText= moneyAmount.GetComponent<SpriteText>();
			moneyAmountText.Text = "0";
		}
	}
	
	/// <summary>
	/// Shows the level's reward before play and returns whether it did. Rockets top up to 10, web
	/// spray to 3 and spider spray to 1, and these rewards show only when stock was below; 4
	/// rockets give a reward of 6 and set 10. Bucket, empty-tank and lollipop rewards always show.
	/// When shown, the exit button and intro panel are held back and the animation chain ends in
	/// goToGame; when false, nothing here starts the game.
	/// </summary>
	public bool DisplayLevelReward() {
		
		bool madeout=false;
		TextRef translator = TextRef.instance; 

		PackedSprite itemsprs= levelRewardItem.GetComponent<PackedSprite>();
		
		int total_compare=0;
		if( myCurLevelDef.bubbleReward == ANIM_REWARD.REWARD_ROCKET) {
			total_compare = 10;
			if( levelData.numRockets < total_compare ) {
				madeout = true;
				int newReward = (total_compare - levelData.numRockets);
				levelData.numRockets = total_compare;
				itemsprs.PlayAnim( (int)myCurLevelDef.bubbleReward );
				levelRewardText.Text = translator.GetTextRef("TXID_REWARDED")+translator.GetTextRef("TXID_REWARD_CANON") + newReward + translator.GetTextRef("TXID_REWARD_ROCKET");
			}
		}
		else if( myCurLevelDef.bubbleReward == ANIM_REWARD.REWARD_WEBSPRAY) {
			total_compare= 3;
			if( levelData.numWebSpray < total_compare ) {
				madeout = true;
				int newReward = (total_compare - levelData.numWebSpray);
				levelData.numWebSpray = total_compare;
				itemsprs.PlayAnim( (int)myCurLevelDef.bubbleReward );
				levelRewardText.Text = translator.GetTextRef("TXID_REWARDED")+ newReward + translator.GetTextRef("TXID_REWARD_WEBSPRAY");
			}
		}
		else if( myCurLevelDef.bubbleReward == ANIM_REWARD.REWARD_SPIDERSPRAY) {
			total_compare= 1;
			if( levelData.numSpiderSpray < total_compare ) {
				madeout = true;
				int newReward = (total_compare - levelData.numSpiderSpray);
				levelData.numSpiderSpray = total_compare;
				itemsprs.PlayAnim( (int)myCurLevelDef.bubbleReward );
				levelRewardText.Text = translator.GetTextRef("TXID_REWARDED") + newReward+ translator.GetTextRef("TXID_REWARD_SPIDERSPRAY");
			}
		}
		else if( myCurLevelDef.bubbleReward == ANIM_REWARD.REWARD_USEBUCKET) {
			madeout = true;
			if( levelData.numBuckets <1 ) {
				levelData.numBuckets = 1;
				levelRewardText.Text = translator.GetTextRef("TXID_REWARDED") + translator.GetTextRef("TXID_REWARD_USEBUCKET");
			} else {
				levelRewardText.Text = translator.GetTextRef("TXID_REWARD_USE_NOBUCKET");
			}
			itemsprs.PlayAnim( (int)myCurLevelDef.bubbleReward );
		}
		else if( myCurLevelDef.bubbleReward == ANIM_REWARD.REWARD_EMPTYTANK) {
			madeout = true;
			if( levelData.numBuckets <1 ) {
				levelData.numBuckets = 1;
				levelRewardText.Text = translator.GetTextRef("TXID_REWARDED") + translator.GetTextRef("TXID_REWARD_EMPTYTANK");
			} else {
				levelRewardText.Text = translator.GetTextRef("TXID_REWARD_USE_NOBUCKET");
			}
			itemsprs.PlayAnim( (int)myCurLevelDef.bubbleReward );
		}
		else if( myCurLevelDef.bubbleReward == ANIM_REWARD.REWARD_LOLLIPOP) {
			madeout = true;
			if( levelData.numLollipop <1 ) {
				levelData.numLollipop=1;
			}
			levelRewardText.Text = translator.GetTextRef("TXID_REWARDED") + translator.GetTextRef("TXID_REWARD_LOLLIPOP");
			itemsprs.PlayAnim( (int)myCurLevelDef.bubbleReward );
		}
		
		BubbleGameMenu gGameMenu = BubbleGameMenu.instance;
		
		if( madeout==true ) {
			BubbleGameMenu script_bubblegame = BubbleGameMenu.instance;
			script_bubblegame.EnableGameExitButton(false);
			gGameMenu.noPanel=true;
			levelReward.renderer.enabled=true;
			levelRewardItem.renderer.enabled=true;
			levelRewardText.renderer.enabled=true;
			
			SpriteText clearcolor = levelRewardText.GetComponent<SpriteText>();
			clearcolor.SetColor(Color.black);
			PackedSprite solidcolor= levelReward.GetComponent<PackedSprite>();
			solidcolor.SetColor(Color.white);
			
			// Chain: the background grows, levelRewardFadingCallback then fades every part, and
			// the background's fade calls levelRewardToIntroCallback.
			AnimateScale.Do(levelReward, EZAnimation.ANIM_MODE.FromTo, Vector3.one, new Vector3( 2.4f, 2.4f, 1 ), EZAnimation.linear, 3.5f, 0.0f, null, levelRewardFadingCallback);
			
			AnimateScale.Do(levelRewardItem, EZAnimation.ANIM_MODE.FromTo, new Vector3( 0.5f, 0.5f, 1 ), new Vector3( 0.7f,0.7f,1 ), EZAnimation.linear, 3f, 0.0f, null, null );
			
			FadeSprite.Do(itemsprs, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.white, EZAnimation.linear, 2f, 0.0f, null, null );
		}
		
		return madeout;
	}
	

	/// <summary>
	/// Fades the background, item and text to clear; only the background fade continues the chain.
	/// </summary>
	void levelRewardFadingCallback( EZAnimation anim ) {
		SpriteText messagefading = levelRewardText.GetComponent<SpriteText>();
		PackedSprite levelrewardBG = levelReward.GetComponent<PackedSprite>();
		PackedSprite rewarditemsprs= levelRewardItem.GetComponent<PackedSprite>();
		FadeSprite.Do(levelrewardBG, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 1.5f, 2.5f, null, levelRewardToIntroCallback);
		FadeSprite.Do(rewarditemsprs, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 1.9f, 3.0f, null, null );
		FadeText.Do(messagefading, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 1.4f, 2.5f, null, null);
		
	}
	
	/// <summary>
	/// Hides the reward, re-enables the exit button and starts the game.
	/// </summary>
	void levelRewardToIntroCallback( EZAnimation anim ) {
		levelReward.renderer.enabled=false;
		levelRewardItem.renderer.enabled=false;
		levelRewardText.renderer.enabled=false;
		BubbleGameMenu script_bubblegame = BubbleGameMenu.instance;
		script_bubblegame.EnableGameExitButton(true);
		goToGame();
	}
	
	/// <summary>
	/// Goal one is money earned of at least bMoneyGoal. Goal two is having the chest at level 5,
	/// and otherwise the first bonus reaching its target. Both must hold, and the ref parameters
	/// report each goal. Outside level 5, bBubbleBonus must have an element 0.
	/// </summary>
	public bool isLevelPassed( ref bool goalOne, ref bool goalTwo) {
		goalOne = false;
		goalTwo = false;
		
		if( myCurLevelDef.bMoneyGoal <= myLevelMoneyMade ) goalOne=true;
		
		if( levelData.bubbleLevel==5 ) {
			goalTwo = levelData.hasChest;
		}
		else if (myCurLevelDef.bBubbleBonus[0].target_amount <= myCurLevelDef.bBubbleBonus[0].made_amount ) goalTwo=true;

		if( goalOne==true) if( goalTwo==true ) return true;

		return false;
	}
	
	// Exit
	private System.Collections.IEnumerator DriveOff() {
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		
		// Waits 2 s after the dance before the cart leaves.
		yield return new WaitForSeconds(2.0f);
		myPlayerScript.SpeedDriveOffscreen();
		StopCoroutine( "DriveOff" );
	}
	
	// Exit
	private System.Collections.IEnumerator FinishGame() {
		while( myGamePaused==true ) yield return new WaitForFixedUpdate();
		
		yield return new WaitForSeconds(0.4f);
		
		// Adds the run's money to levelData, which SaveGardenData later saves, and picks the next
		// stage. The story text is read before the story line advances. A pass on an unfinished
		// story advances it; completing that step plays the fanfare, gives an egg at level 7 and
		// leads to DISPLAYSTORYLINE. Every other outcome leads to DISPLAYOUTRO, and the screen
		// fades out only on a pass.
		GameGlobals gTownInfo = GameGlobals.instance;
		levelData.money+= myLevelMoneyMade;	
		
		if( !gTownInfo.currentStoryLine.isGameComplete() ) {
			curStoryCongrats = gTownInfo.currentStoryLine.getStoryCongratText( GAMETYPE.GARDEN, levelData.bubbleLevel );
			curStoryAnim = gTownInfo.currentStoryLine.getStoryCongratAnim( GAMETYPE.GARDEN, levelData.bubbleLevel );
		}
		
		bool goalOne=false, goalTwo=false;
		bool alldone = isLevelPassed( ref goalOne, ref goalTwo );
		bool storyLineFinished = false;
		if( alldone ) {
			if( !gTownInfo.currentStoryLine.isGameComplete() ) {
				storyLineFinished = gTownInfo.currentStoryLine.AdvanceStoryLine( GAMETYPE.GARDEN, levelData.bubbleLevel, true );	// mark game level as completed
				if( storyLineFinished ) {
					if( levelData.bubbleLevel ==7 )	levelData.numEggs++;	// Story progress brings eggs
					GameAudio gGameAudio = GameAudio.instance;
					gGameAudio.Play2DSound("Fanfare", 1.0f);				// Play sound - Caution: check at the same time-stamp in QuestReward and Levelup
					myGameStage = STAGE.DISPLAYSTORYLINE;
					BubbleGameMenu gGameMenu = BubbleGameMenu.instance;
					gGameMenu.EnableGameExitButton(false);
				} else {
					myGameStage = STAGE.DISPLAYOUTRO;
				}
			} 
			else {
				myGameStage = STAGE.DISPLAYOUTRO;
			}
			ScreenFade gScreenFade = ScreenFade.instance;
			gScreenFade.FadeOut( 1.0f, 0.8f, false, false, false );
			if( !gTownInfo.currentStoryLine.isGameComplete() && storyLineFinished) gTownInfo.currentStoryLine.SetupStoryLine(gTownInfo.save_data.curTaskId );
		}
		else {
			myGameStage = STAGE.DISPLAYOUTRO;
		}
		StopCoroutine( "FinishGame" );
	}
	
	// Save game
	public void SaveGardenData(bool passedLevel)
	{
		// Writes the run into the global save and saves it. A pass below level 30, or any result
		// from 30 on, raises the level and copies the loadout; gathered counts are added, not
		// copied. Passing level 29 gives 30 and sets the completion flag. A fail below 30 rolls
		// levelData back to the save, undoing items used this run. Intro flags are saved either
		// way, and the charms are copied only when the chest is first found.
		GameGlobals gTownInfo = GameGlobals.instance;
		
		if( (passedLevel == true && levelData.bubbleLevel < 30 ) || levelData.bubbleLevel >= 30 ) {
			levelData.bubbleLevel++;
			if( passedLevel == true && levelData.bubbleLevel == 30 ) gTownInfo.setCompleteCongratsFlag( 1 );	// the town map's "last day" congratulations
			gTownInfo.save_data.bubbleLevel = levelData.bubbleLevel;
			gTownInfo.save_data.money = levelData.money;
			gTownInfo.save_data.cartHealth = Mathf.Clamp( levelData.cartHealth, 0, BUBBLE_GLOBAL.MAX_CARTHEALTH );
			gTownInfo.save_data.numLollipop = levelData.numLollipop;
			gTownInfo.save_data.numBuckets = levelData.numBuckets;
			gTownInfo.save_data.numBombs = levelData.numBombs;
			gTownInfo.save_data.numSpiderSpray = levelData.numSpiderSpray;
			gTownInfo.save_data.numRockets = levelData.numRockets;
			gTownInfo.save_data.numWebSpray = levelData.numWebSpray;
			gTownInfo.save_data.numPines += levelData.numPines;
			gTownInfo.save_data.numMilk += levelData.numMilk;
			gTownInfo.save_data.numRattle += levelData.numRattle;
			gTownInfo.save_data.numHoney += levelData.numHoney;
			gTownInfo.save_data.numRareFruit += levelData.numRareFruit;
			
			gTownInfo.save_data.numEggs += levelData.numEggs;
			
			gTownInfo.save_data.fountain_pieces_owned = gTownInfo.GetFountainPiecesOwned();
			gTownInfo.save_data.fountain_pieces_placed = gTownInfo.GetFountainPiecesPlaced();
			gTownInfo.save_data.freeplay_bubble_level = levelData.freeplay_bubble_level;

		} else {
			levelData.money = gTownInfo.save_data.money;
			levelData.cartHealth = gTownInfo.save_data.cartHealth;
			levelData.numLollipop = gTownInfo.save_data.numLollipop;
			levelData.numBuckets = gTownInfo.save_data.numBuckets;
			levelData.numBombs = gTownInfo.save_data.numBombs;
			levelData.numSpiderSpray = gTownInfo.save_data.numSpiderSpray;
			levelData.numRockets = gTownInfo.save_data.numRockets;
			levelData.numWebSpray = gTownInfo.save_data.numWebSpray;
		}
		
		gTownInfo.save_data.introFreeBottle = levelData.introFreeBottle;
		gTownInfo.save_data.introPickfruit = levelData.introPickfruit;
		
		// Check Chest open
		if( gTownInfo.save_data.hasChest==false && levelData.hasChest ) {
			gTownInfo.save_data.hasChest=levelData.hasChest;
			for( int i=0;i<4;i++) {
				gTownInfo.save_data.numSpecials[i]=levelData.numSpecials[i];
			}
		}
		
		gTownInfo.SaveGameData();
	}
	
	public bool IsGameAboutToEnd() {
		// False before play. True within the last second of the scheduled length.
		if( myGameStage <= STAGE.TUTORIAL ) return false;
		if( (gBubbleTime - myGameStartTime - myPauseElapsedTime) > myGameTotalLength-1 ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Single rocket reused across shots. It is destroyed when a rock-bee wave ends and when the
	/// cart leaves.
	/// </summary>
	GameObject myRocket;
	
	/// <summary>
	/// After TUTORIAL it fires only while rockets remain and spends one; at zero it resets the
	/// canon angle and hides the aim. At TUTORIAL or earlier only the canon tutorial fires,
	/// creating a new rocket for each shot without spending stock.
	/// </summary>
	public void ShootRocket( Vector3 pos, Vector3 dir, float canonangle ) {
		
		if( myGameStage > STAGE.TUTORIAL ) {
			if( myRocket == null ) {
				myRocket = (GameObject)Instantiate( linkRocketPrefab, new Vector3( -1f, -1.56f, 0.2f ), Quaternion.identity );
				myRocket.transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f);
			}
		
			if( levelData.numRockets > 0) {
				Missle rok = myRocket.GetComponent<Missle>();
				rok.setupMissleStartSpeed( pos, dir, canonangle );
				
				levelData.numRockets--;
				// hide the canon aim if there is no more rocket
				if(levelData.numRockets == 0) {
					CanonAim canonaimscript = myPlayerScript.myCanonAim.GetComponent<CanonAim>();
					myPlayerScript.myCanon.transform.localEulerAngles = new Vector3(0.0f, 0f, 0f);
					canonaimscript.DisableCanonAim();
				}
			}
		} else if(myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_CANON ) {
			myRocket= (GameObject)Instantiate( linkRocketPrefab, new Vector3( -1f, -1.56f, 0.2f), Quaternion.identity );
			Missle rok = myRocket.GetComponent<Missle>();
			rok.setupMissleStartSpeed( pos, dir, canonangle );
		}
	}
	
	/// <summary>
	/// Spawns a floating "+v" label at pos.
	/// </summary>
	void AnimateLabel( Vector3 pos, int v) 
	{
		GameObject thislabel = (GameObject)Instantiate( GuiLabelAnim, pos, Quaternion.identity );
		SpriteText mytext = thislabel.GetComponent<SpriteText>();
		mytext.Text = "+"+v;
	}
	
	// all predefined
	private void GenGameTotalLength() {
		// Total seconds. Without waves it is the session plus 8 per level, so session 40 at level
		// 5 gives 80. With waves it is one session plus clear, wave and session for each wave, so
		// 30, 5 and 15 with two waves give 130.
		myGameTotalLength = 0;		
		if( myCurLevelDef.bWavesList.Count==0 ) {
			myGameTotalLength = myCurLevelDef.bubbleSessionLength + 8*levelData.bubbleLevel;
		}
		else {
			myGameTotalLength += myCurLevelDef.bubbleSessionLength;
			for( int i=0;i<myCurLevelDef.bWavesList.Count;i++ ) {
				myGameTotalLength += myCurLevelDef.bubbleClearLength;
				myGameTotalLength += myCurLevelDef.bubbleWaveLength;
				myGameTotalLength += myCurLevelDef.bubbleSessionLength;
			}
		}
	}
	
	/// <summary>
	/// No powerups below level 12. The count is ceil(total/lowerBound) without waves (130/22 gives
	/// 6) and two per cycle with waves. The pool starts with each must-spawn type's minimum, is
	/// padded with type 0 at level 12 or random types from 13 on, and is shuffled. Schedule entries
	/// take types from it in order, wrapping around.
	/// </summary>
	private void GenPredefinedPowerups( float lowerBound, float upperBound ) {
		
		myPowerups.Clear();
		if( levelData.bubbleLevel < 12 ) return;
		
		RandomGen rgen = RandomGen.instance;
		int numOfPowerup = 1;
		if( myCurLevelDef.bWavesList.Count==0 ) {
			numOfPowerup=Mathf.CeilToInt(myGameTotalLength / lowerBound);
		} else {
			numOfPowerup = (myCurLevelDef.bWavesList.Count+1)*2;
		}
		
		List< int > powerUpArray = new List<int>();
		
		int i=0;
		for( i=0;i<myCurLevelDef.mustSpawnPoweup.Count; i++ ) {
			for( int j=0; j< myCurLevelDef.mustSpawnPoweup[i].minimum; j++ ) {
				powerUpArray.Add(myCurLevelDef.mustSpawnPoweup[i].type);
			}
		}
		
		i = numOfPowerup - powerUpArray.Count;
		for( ; i>0; i-- ) {
			if( levelData.bubbleLevel == 12 ) {
				powerUpArray.Add( 0 );
			} else if( levelData.bubbleLevel >= 13) {
				powerUpArray.Add((int)rgen.GetRandom( 0, 3 ));
			}
		}
		
		FisherYatesShuffle( powerUpArray );
		
		// Without waves the first powerup comes at lowerBound/2, and later ones lowerBound to
		// upperBound apart, up to 4 s before the end. A total of 80 gives 11, about 34.5 and about
		// 58.
		float time=0f;
		if( myCurLevelDef.bWavesList.Count==0 ) {
			while(true) {
				float nextInterval = lowerBound/2.0f;
				if( myPowerups.Count >0 ) nextInterval = rgen.GetRandomFloat(lowerBound, upperBound );
				time = time + nextInterval;
				if( time <= myGameTotalLength - 4f ) {
					myPowerups.Add( new spawnDef( time, new Vector3( GLOBAL_ENUM.SCN_RIGHT, 1.2f, -0.5f ), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
					myPowerups[myPowerups.Count-1]._type[0] = powerUpArray[(myPowerups.Count-1)%powerUpArray.Count];
				}
				else {
					break;
				}
			}
		} else {
			float lowrand, highrand;
			// With waves, each cycle including the final session gets one powerup 4 to 8 s in (3
			// to 6 s in the last) and one 17 to 22 s in.
			for( int i1=0;i1<=myCurLevelDef.bWavesList.Count;i1++ ) {
				lowrand = 0.0f; highrand=0.0f;
				if( i1 == myCurLevelDef.bWavesList.Count ) { lowrand = 3.0f; highrand=6.0f; }
				else { lowrand = 4.0f; highrand=8.0f; }
				myPowerups.Add( new spawnDef( time + rgen.GetRandomFloat(lowrand, highrand), new Vector3( GLOBAL_ENUM.SCN_RIGHT, 1.2f, -0.5f ), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				myPowerups[myPowerups.Count-1]._type[0] = powerUpArray[(myPowerups.Count-1)%powerUpArray.Count];
				
				lowrand=17.0f; highrand=22.0f;
				myPowerups.Add( new spawnDef( time + rgen.GetRandomFloat(lowrand, highrand), new Vector3( GLOBAL_ENUM.SCN_RIGHT, 1.2f, -0.5f ), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				myPowerups[myPowerups.Count-1]._type[0] = powerUpArray[(myPowerups.Count-1)%powerUpArray.Count];
				time = time + myCurLevelDef.bubbleSessionLength + myCurLevelDef.bubbleClearLength + myCurLevelDef.bubbleWaveLength;
				
			}
		}
		
	}
	
	/// <summary>
	/// Index of the first fruit scheduled strictly after powerupSpawnedAt, or -1 when there is
	/// none.
	/// </summary>
	private int FindPowerupNextFlowerIndex(float powerupSpawnedAt) {
		for( int i=0;i<mySpawning.Count;i++) {
			if( mySpawning[i]._time > powerupSpawnedAt ) return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Builds mySpawning and myWaveSigns. Without waves, FRUIT_STARTNUM fruit are placed on screen
	/// at time 0, then one at the right edge every bFruitSpawnInterval up to the session plus 10 s
	/// per level. With waves, there are starting fruit, low fruit through the first session, then
	/// for each wave a deep fruit group and low fruit through the next session. Fruit kinds are
	/// then assigned: must-spawn minimums first, then colours near powerups, then random fill.
	/// </summary>
	private void GenPredefinedFlowers() {
		
		float predefinedTotalTime=0;	//This is to indicate total time
		int numberOfFruitinMidle = 5;	//Must have 5 fruits in the middle to get water... 3X +2X...

		int start_count=0;
		RandomGen rgen = RandomGen.instance;
		float start_x = rgen.GetRandomFloat( 3.6f, 4.0f );
		
		mySpawning.Clear();
		myWaveSigns.Clear();
		// Note: this is the prespawn
		if( myCurLevelDef.bWavesList.Count ==0 ) {
			predefinedTotalTime = myCurLevelDef.bubbleSessionLength + 10*levelData.bubbleLevel;

			start_count=0;
			for( ;start_count < FRUIT_STARTNUM; start_count++) {
				float yy = rgen.GetRandomFloat( BUBBLE_GLOBAL.LOW_TREE, BUBBLE_GLOBAL.FLOWER_MID_TREE ); // low mid tree
				
				// X is predefined, y is random
				// start at middle of the SCREEN
				float offsetX = rgen.GetRandomFloat( 3.0f, 3.6f );
				float extraOffset=0.0f;
				// Start with more fruits -1 +
				if( levelData.bubbleLevel==0) {
					// At level 0 the prespawned fruit sit 2 units further left and 0.6 further
					// apart.
					extraOffset=2.0f;
					offsetX += 0.6f;
				}
				mySpawning.Add( new spawnDef( 0f, new Vector3( start_x-offsetX*start_count-extraOffset, yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
			}
			
			start_count=0;
			while(true){
				// Example: session 40 at level 2 gives 60 s; with an interval of 4 that is 16
				// fruit, at 0, 4, ... 60.
				if( (start_count * myCurLevelDef.bFruitSpawnInterval) <= predefinedTotalTime ) {
					float yy = rgen.GetRandomFloat( BUBBLE_GLOBAL.LOW_TREE, BUBBLE_GLOBAL.FLOWER_MID_TREE );
					float timeadjust = start_count * myCurLevelDef.bFruitSpawnInterval;
					mySpawning.Add( new spawnDef( timeadjust, new Vector3( GLOBAL_ENUM.SCN_RIGHT, yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
					start_count++;
				}
				else {
					break;
				}
			}
		} else {
			float midyy = BUBBLE_GLOBAL.LOW_MID_TREE-0.1f;
			float midstart= midyy+0.3f;
			
			//PreSpawn
			start_count=0;
			for( ;start_count < FRUIT_STARTNUM; start_count++) {
				float yy = rgen.GetRandomFloat( BUBBLE_GLOBAL.LOW_TREE, BUBBLE_GLOBAL.FLOWER_MID_TREE );
				float offsetX = rgen.GetRandomFloat( 3.0f, 3.6f );
				mySpawning.Add( new spawnDef( 0f, new Vector3( start_x-offsetX*start_count, yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
			}
			
			// Low layer
			start_count=0;
			predefinedTotalTime=0f;
			while(true){
				if( (start_count * myCurLevelDef.bFruitSpawnInterval) <= myCurLevelDef.bubbleSessionLength ) {
					float yy = rgen.GetRandomFloat( BUBBLE_GLOBAL.LOW_TREE, midyy );
					mySpawning.Add( new spawnDef( start_count * myCurLevelDef.bFruitSpawnInterval, new Vector3( GLOBAL_ENUM.SCN_RIGHT, yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
					start_count++;
				}
				else {
					break;
				}
			}
			predefinedTotalTime+=myCurLevelDef.bubbleSessionLength;
			
			// Loop those waves
			for( int i=0;i<myCurLevelDef.bWavesList.Count;i++ ) {

				// Wave i's sign time. The wave itself begins bubbleClearLength later, which is
				// what predefinedTotalTime equals after the next line.
				float mid_portion = myCurLevelDef.bubbleSessionLength + ( myCurLevelDef.bubbleSessionLength+myCurLevelDef.bubbleClearLength+myCurLevelDef.bubbleWaveLength )*i;
				myWaveSigns.Add( new spawnWave( myCurLevelDef.bWavesList[i]._wavetype, mid_portion ) );	
				
				predefinedTotalTime+=myCurLevelDef.bubbleClearLength;
				
				int count_rock_bee_bonus=0;
				start_x = GLOBAL_ENUM.SCN_RIGHT;
				if( myCurLevelDef.bWavesList[i]._wavetype == spawnWave.WAVE_TYPE.ROCKBEE ) {
					for( count_rock_bee_bonus=0; count_rock_bee_bonus<2;count_rock_bee_bonus++ ) {
						float yy;
						if( count_rock_bee_bonus == 0) yy = BUBBLE_GLOBAL.GIFT_MID_TREE;
						else yy = rgen.GetRandomFloat( BUBBLE_GLOBAL.LOW_TREE+0.25f, BUBBLE_GLOBAL.LOW_MID_TREE);
						float xOffset = rgen.GetRandomFloat( 2.85f, 3.1f );
						
						// Rock-bee waves get two deep fruit at the wave's end: one at
						// GIFT_MID_TREE, and one lower and about 3 units further left.
						mySpawning.Add( new spawnDef( predefinedTotalTime+myCurLevelDef.bubbleWaveLength, new Vector3( start_x-xOffset*count_rock_bee_bonus, yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.DEEP, PERIOD.PERIOD_WAVE ) );
					}
				} else {
					start_x = GLOBAL_ENUM.SCN_RIGHT-1.6f;
					// Other waves get five deep fruit at the wave start, stepping 2.6 to 2.85 left
					// from 1.6 inside the right edge. The first and last two sit at GIFT_MID_TREE,
					// and the middle two at random heights from midstart to FLOWER_MID_TREE.
					for( count_rock_bee_bonus=0; count_rock_bee_bonus<numberOfFruitinMidle;count_rock_bee_bonus++ ) {
						float xOffset = rgen.GetRandomFloat( 2.6f, 2.85f );
						float yy;
						// last two at lower spot
						if( count_rock_bee_bonus >= numberOfFruitinMidle-2 || count_rock_bee_bonus == 0 ) yy = BUBBLE_GLOBAL.GIFT_MID_TREE;
						else yy = rgen.GetRandomFloat( midstart, BUBBLE_GLOBAL.FLOWER_MID_TREE );// Use the mid.. once topped		
						mySpawning.Add( new spawnDef( predefinedTotalTime, new Vector3( start_x , yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.DEEP, PERIOD.PERIOD_WAVE ) );
						start_x = start_x-xOffset;
					}
				}
				predefinedTotalTime = predefinedTotalTime+myCurLevelDef.bubbleWaveLength;
				
				//Third Layer
				float top2_current_time = predefinedTotalTime + myCurLevelDef.bFruitSpawnInterval*0.3f;	//avoid collide with the spider wave in the end
				while(true){
					if( top2_current_time < predefinedTotalTime + myCurLevelDef.bubbleSessionLength ) {
						float yy = rgen.GetRandomFloat( BUBBLE_GLOBAL.LOW_TREE, midyy );
						mySpawning.Add( new spawnDef( top2_current_time, new Vector3( GLOBAL_ENUM.SCN_RIGHT, yy, BUBBLE_GLOBAL.Z_ELEMENT), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
						top2_current_time += myCurLevelDef.bFruitSpawnInterval;
					}
					else {
						break;
					}
				}					
				
				predefinedTotalTime = predefinedTotalTime+myCurLevelDef.bubbleSessionLength;

			}
		}
		

		List<int> shuffled_mustSpawnIndex = new List<int>();
		List<int> shuffled_noSpawnIndex = new List<int>();
		
		for( start_count =0; start_count < mySpawning.Count; start_count++) {
			shuffled_mustSpawnIndex.Add(start_count);
			shuffled_noSpawnIndex.Add(start_count);
		}
		
		// Number of fruit kinds in play: 1 at level 0, up to 4 from level 3. mustSpawnFruits must
		// have at least this many entries.
		int usedtotal = Mathf.Min( levelData.bubbleLevel +1, 4);
		int[] mustArray = new int[ usedtotal ];
		
		for( start_count=0;start_count<usedtotal; start_count++ ) {
			mustArray[start_count] = myCurLevelDef.mustSpawnFruits[start_count].minimum;
		}
		
		
				
		if( levelData.bubbleLevel > 0 ) {
			float flower_percentage = 0.6f;
			for( start_count=0;start_count<usedtotal; start_count ++) {
				if( mustArray[start_count] > 0 ) {
					int end_pos=0;
					// For a kind with minimum 5, floor(3.0) gives 3 slots drawn from one index
					// pool and 2 from the other. Each pool removes what it hands out, but the
					// pools are separate, so one fruit can be chosen from both.
					int shuffle_range = Mathf.FloorToInt(mustArray[start_count]*flower_percentage);

					for( end_pos=0;end_pos < shuffle_range; end_pos++ ) {
						
						int pickOne = (int)rgen.GetRandom( 0, (uint)(shuffled_mustSpawnIndex.Count-1) );
						
						mySpawning[shuffled_mustSpawnIndex[pickOne]]._type[0]=start_count;
						shuffled_mustSpawnIndex.RemoveAt( pickOne );
					}
					// now pickup randomly
					int remainder=mustArray[start_count] - shuffle_range;
					for( end_pos=0;end_pos < remainder; end_pos++ ) {
						
						int pickOne = (int)rgen.GetRandom( 0, (uint)(shuffled_noSpawnIndex.Count-1) );
						mySpawning[shuffled_noSpawnIndex[pickOne]]._type[0]=start_count;
						shuffled_noSpawnIndex.RemoveAt( pickOne );
					}
				}
			}
			
			if( levelData.bubbleLevel >= 12 ){
				//go thru the powerups
				for( int i=0;i<myPowerups.Count;i++) {
					
					int correspondingFruit = FindPowerupNextFlowerIndex( myPowerups[i]._time );
					int powerupType = -1;
					// The fruit after each powerup takes its mapped kind in slot 0 (powerup 0
					// gives 2, 1 gives 1, 2 gives 0, 3 gives 3). The next two fruit get it in
					// slots 1-2 and 0-1, and the two before it in slots 1-2 when their index is
					// above 0.
					if( myPowerups[i]._type[0]==0 ) powerupType = 2;
					else if( myPowerups[i]._type[0]==1 ) powerupType = 1;
					else if( myPowerups[i]._type[0]==2 ) powerupType = 0;
					else if( myPowerups[i]._type[0]==3 ) powerupType = 3;
					mySpawning[correspondingFruit]._type[0] = powerupType;
					if( correspondingFruit+1 < mySpawning.Count ) {
						mySpawning[correspondingFruit+1]._type[1] = powerupType;
						mySpawning[correspondingFruit+1]._type[2] = powerupType;
					}
					if( correspondingFruit+2 < mySpawning.Count )
					{
						mySpawning[correspondingFruit+2]._type[0] = powerupType;
						mySpawning[correspondingFruit+2]._type[1] = powerupType;
					}
					if( correspondingFruit-1 >0 )
					{						
						mySpawning[correspondingFruit-1]._type[1] = powerupType;
						mySpawning[correspondingFruit-1]._type[2] = powerupType;
					}
					if( correspondingFruit-2 >0 )
					{						
						mySpawning[correspondingFruit-2]._type[1] = powerupType;
						mySpawning[correspondingFruit-2]._type[2] = powerupType;
					}
				}
			}
		}

		for( start_count =0; start_count < mySpawning.Count; start_count++) {
			
			if( levelData.bubbleLevel > 0 ) {
				// Slots 0 and 1 still at -1 are filled at random, and slots 2 and 3 (plus 4 and 5
				// on deep fruit) are always rerolled. At level 0, slots 0 and 1 are set to kind 0.
				if( mySpawning[start_count]._type[0] == -1 ) mySpawning[start_count]._type[0]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
				if( mySpawning[start_count]._type[1] == -1 ) mySpawning[start_count]._type[1]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
				mySpawning[start_count]._type[2]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
				mySpawning[start_count]._type[3]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
				if( mySpawning[start_count]._depth== spawnDef.DEPTH_TYPE.DEEP ) {
					mySpawning[start_count]._type[4]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
					mySpawning[start_count]._type[5]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
				}
			} else {
				mySpawning[start_count]._type[0]=0;
				mySpawning[start_count]._type[1]=0;
			}

			// repick the last for fruit shortage
			for( int j=0;j<usedtotal;j++) {
				if( mustArray[j] > 0) {
					mySpawning[start_count]._type[2]=j;
					mustArray[j]--;
				}
			}
			
			if( mySpawning[start_count]._depth == spawnDef.DEPTH_TYPE.NORMAL && rgen.GetBiasRandom(60)) {
				mySpawning[start_count]._type[2]=(int)rgen.GetRandom(0, (uint)(usedtotal-1));
			}
		}
	}
	
				
	
	/// <summary>
	/// Builds leaf gifts (myGifts) and free ground items (myFreeItems); there are none below level
	/// 1. Without waves there are level+1 gifts; with waves, 4 per wave plus 1. The gift pool
	/// starts with coin bonuses and must-spawn gifts, fixed types and level-based random types fill
	/// it up, and it is shuffled before scheduling.
	/// </summary>
	private void GenPredefinedGifts( float lowerBound, float upperBound ) {
		
		myGifts.Clear();
		myFreeItems.Clear();

		if( levelData.bubbleLevel < 1 ) return;
		
		RandomGen rgen = RandomGen.instance;
		
		int numOfGifts=0;
		// protect level 1,2 for gifts bonus
		if( myCurLevelDef.bWavesList.Count==0 && levelData.bubbleLevel>0) {
			numOfGifts = levelData.bubbleLevel + 1;
		}
		else {
			numOfGifts = 4 * myCurLevelDef.bWavesList.Count + 1;
		}
		
		List< int > giftArray = new List<int>();
		
		int ii;
		
		// Gold (1) and plain (0) coin bonuses go in first, and must-spawn counts for those two
		// types add only what exceeds them. A must-spawn of type 11 keeps type 11 out of the
		// random fill.
		ii=myCurLevelDef.hasBonusDefined(BONUS_TYPE.GOLDCOIN);
		for( int i=0;i<ii;  i++ ) {
			giftArray.Add(1);
		}
		int hasCoin=myCurLevelDef.hasBonusDefined(BONUS_TYPE.COIN);
		for( int i=0;i<hasCoin;  i++ ) {
			giftArray.Add(0);
		}

		bool noMegnetInLevel=false;	// magnets may also be generated randomly


		for( int i=0; i<myCurLevelDef.mustSpawnGifts.Count; i++ ) {
			int total_to_spawn = myCurLevelDef.mustSpawnGifts[i].minimum;
			
			if( myCurLevelDef.mustSpawnGifts[i].type == 1 ) {	// golden
				if( myCurLevelDef.mustSpawnGifts[i].minimum <= ii ) continue;
				total_to_spawn = myCurLevelDef.mustSpawnGifts[i].minimum - ii;
			}
			if( myCurLevelDef.mustSpawnGifts[i].type == 0 ) {	// silver
				if( myCurLevelDef.mustSpawnGifts[i].minimum <= hasCoin ) continue;
				total_to_spawn = myCurLevelDef.mustSpawnGifts[i].minimum - hasCoin;
			}			
			if( myCurLevelDef.mustSpawnGifts[i].type == 11 && myCurLevelDef.mustSpawnGifts[i].minimum > 0 ) {
				noMegnetInLevel = true;
			}
			
			for( int j=0; j< total_to_spawn; j++ ) {
				giftArray.Add(myCurLevelDef.mustSpawnGifts[i].type);
			}
		}
		
		// One missing gift adds type 2. Two or more add all but one, cycling 6, 7, 4, 2, which
		// leaves at least one for the level-based fill; 4 missing add 6, 7 and 4.
		int adjusted = numOfGifts - giftArray.Count;
		if( adjusted == 1 ) {
			giftArray.Add(2);
		} else if( adjusted >=2 ) {
			for( int i = 0; i < adjusted-1; i++ ) {
				if( i%4 == 0) {
					giftArray.Add(6);
				}
				else if( i%4 == 1) {
					giftArray.Add(7);
				}
				else if( i%4 == 2) {
					giftArray.Add(4);
				}
				else {
					giftArray.Add(2);
				}
			}
		}


		// Level-based fill for the rest. A roll that fails falls through to the coin roll at the
		// end, which uses GetBiasRandom(60) from level 7 and GetBiasRandom(80) below.
		ii = numOfGifts - giftArray.Count;	// Add yellow and golden coins
		for( ;ii>0; ii-- ) {
			if( levelData.bubbleLevel>= 7 && levelData.bubbleLevel < 21 && rgen.GetBiasRandom( 50 ) ) {
				giftArray.Add((int)rgen.GetRandom( 3, 7 ));
				continue;
			} else if( levelData.bubbleLevel > 21 && noMegnetInLevel == false && rgen.GetBiasRandom( 5 ) ) { // Random main item
				// Roll for main item
				giftArray.Add(11);
				continue;
			} else if( levelData.bubbleLevel == 16 || levelData.bubbleLevel == 17 ) {
				if( rgen.GetBiasRandom( 60 ) ) {
					giftArray.Add(8);
					continue;
				}
			} else if( levelData.bubbleLevel == 19 || levelData.bubbleLevel == 20 ) {
				if( rgen.GetBiasRandom( 60 ) ) {
					giftArray.Add(10);
					continue;
				}
			} else if( levelData.bubbleLevel == 23 || levelData.bubbleLevel == 24 ) {
				if( rgen.GetBiasRandom( 60 ) ) {
					giftArray.Add(9);
					continue;
				}
			} else if( levelData.bubbleLevel >= 25 ) {
				if( rgen.GetBiasRandom( 60 ) ) {
					giftArray.Add((int)rgen.GetRandom( 3, 10 ));
					continue;
				}
			}
			// Roll for coins
			if( levelData.bubbleLevel >= 7 ) {
				if( rgen.GetBiasRandom( 60 ) ) {
					giftArray.Add(0);
				}
				else {
					giftArray.Add((int)rgen.GetRandom( 4, 7 ));
				}
			} else {
				if( rgen.GetBiasRandom( 80) ) {
					giftArray.Add(0);
				}
				else {
					giftArray.Add(1);
				}
			}
		}
		//shuffle, but it's hard to make sure bomb in the middle, etc...
		FisherYatesShuffle( giftArray );
		
		ii =0;
		float transit=0f;
		float thistime=0f;
		float giftYpos=0f;
		// Rare fruit count. A RAREFRUIT bonus sets it directly, forced to 2 at level 8. Otherwise
		// levels with rare fruit get 2 at level 8 and a random count elsewhere.
		int rareFruitLimit = myCurLevelDef.hasBonusDefined(BONUS_TYPE.RAREFRUIT);
		if( rareFruitLimit == 0 ) {
			if( myCurLevelDef.levelHasRareFruit(levelData.bubbleLevel) ) {
				if( levelData.bubbleLevel == 8 ) rareFruitLimit=2;
				else if(levelData.bubbleLevel > 8 && levelData.bubbleLevel < 27 )  rareFruitLimit = (int)rgen.GetRandom(1, 2 );
				else rareFruitLimit = (int)rgen.GetRandom( 2,3);
			}
		} else {
			if( levelData.bubbleLevel == 8 ) rareFruitLimit=2;
		}
		
		if( myCurLevelDef.bWavesList.Count==0 ) {
			// Without waves, gifts are spaced around total/(count+1), stopping 2 s before the end;
			// a total of 50 with 4 gifts spaces them 5 to 12 s apart. Rare fruit go at 80 % of
			// each equal slice, so a total of 60 with 2 gives 16 and 36.
			float t_interval = myGameTotalLength/(numOfGifts+1);
			
			while( true ) {
				if( ii >= numOfGifts ) break;
				transit = rgen.GetRandomFloat( t_interval - 5f, t_interval + 2f );
				thistime+=transit;
				
				if( thistime <= myGameTotalLength- 2f ) {	
					giftYpos = rgen.GetRandomFloat( BUBBLE_GLOBAL.GIFT_MID_TREE, BUBBLE_GLOBAL.HIGH_TREE );
					myGifts.Add( new spawnDef( thistime, new Vector3( GLOBAL_ENUM.SCN_RIGHT, giftYpos, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
					myGifts[ii]._type[0]=giftArray[ii%giftArray.Count];
					ii++;
				} else {
					break;
				}
			}
			
			//Free gift here
			float free_gift_interval = myGameTotalLength/(rareFruitLimit+1);
			for( ii = 0; ii < rareFruitLimit; ii++ ) {
				myFreeItems.Add( new spawnDef( free_gift_interval*ii + free_gift_interval*0.8f, new Vector3( GLOBAL_ENUM.SCN_RIGHT+0.2f, -0.25f, 2.05f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ));
				myFreeItems[myFreeItems.Count-1]._type[0]=4;
			}
		}
		else {		// Setup gifts and freeitems per wave
			// Extra buckets after flower waves: the loop below runs totalBucketsInLevel minus 1
			// times, so 2 gives one bucket 4.1 s after the session ends and 1 gives none. Holding
			// more than 5 buckets lowers the value to 1.
			int totalBucketsInLevel = 2;
			if( levelData.numBuckets > 5 ) totalBucketsInLevel = 1;
			else if( levelData.numBuckets > 10 ) totalBucketsInLevel = 0;
			
			for( ii = 0; ii < myCurLevelDef.bWavesList.Count; ii++ ) {
				giftYpos = rgen.GetRandomFloat( BUBBLE_GLOBAL.GIFT_MID_TREE, BUBBLE_GLOBAL.HIGH_TREE );

				// Per cycle: one gift 8 to 18 s in, one at the session end and two at 30 % and 60
				// % of the clear gap. A water item comes at half the session when no bucket is
				// held, and a rare fruit at 45 % while the limit lasts.
				myGifts.Add( new spawnDef(transit + rgen.GetRandomFloat(8.0f, 18f), new Vector3( GLOBAL_ENUM.SCN_RIGHT, giftYpos, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				myGifts[myGifts.Count - 1]._type[0] = giftArray[(myGifts.Count - 1) % giftArray.Count];
				
				giftYpos = rgen.GetRandomFloat( BUBBLE_GLOBAL.GIFT_HIGH_TREE, BUBBLE_GLOBAL.HIGH_TREE );
				thistime = myCurLevelDef.bubbleSessionLength;
				myGifts.Add( new spawnDef( transit + thistime, new Vector3( GLOBAL_ENUM.SCN_RIGHT, giftYpos, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL )  );
				myGifts[myGifts.Count - 1]._type[0]=giftArray[(myGifts.Count - 1) % giftArray.Count];
				
				giftYpos = rgen.GetRandomFloat( BUBBLE_GLOBAL.GIFT_HIGH_TREE, BUBBLE_GLOBAL.HIGH_TREE );
				thistime = myCurLevelDef.bubbleSessionLength + myCurLevelDef.bubbleClearLength * 0.3f;
				myGifts.Add( new spawnDef( transit + thistime, new Vector3( GLOBAL_ENUM.SCN_RIGHT, giftYpos, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL )  );
				myGifts[myGifts.Count - 1]._type[0]=giftArray[(myGifts.Count - 1) % giftArray.Count];
				giftYpos = rgen.GetRandomFloat( BUBBLE_GLOBAL.GIFT_HIGH_TREE, BUBBLE_GLOBAL.HIGH_TREE );
				thistime = myCurLevelDef.bubbleSessionLength + myCurLevelDef.bubbleClearLength * 0.6f;
				myGifts.Add( new spawnDef( transit + thistime, new Vector3( GLOBAL_ENUM.SCN_RIGHT, giftYpos, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL )  );
				myGifts[myGifts.Count - 1]._type[0]=giftArray[(myGifts.Count - 1) % giftArray.Count];
				
				// free item per wave
				if( levelData.numBuckets < 1 ) {
					myFreeItems.Add( new spawnDef( transit + myCurLevelDef.bubbleSessionLength / 2.0f, new Vector3( GLOBAL_ENUM.SCN_RIGHT, BUBBLE_GLOBAL.GROUND_LEVEL, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL )  );
					myFreeItems[myFreeItems.Count - 1]._type[0]=0;
				}
				
				if( rareFruitLimit > 0 ) {
					rareFruitLimit--;
					float offsetTime = transit + myCurLevelDef.bubbleSessionLength * 0.45f;
					myFreeItems.Add( new spawnDef( offsetTime, new Vector3( GLOBAL_ENUM.SCN_RIGHT, -0.25f, 2.05f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ));
					myFreeItems[myFreeItems.Count-1]._type[0]=4;
				}
				
				transit += myCurLevelDef.bubbleSessionLength;
				if( myCurLevelDef.bWavesList[ii]._wavetype == spawnWave.WAVE_TYPE.FLOWER ) {
					for( int free_1=1;free_1<totalBucketsInLevel; free_1++ ) {
						myFreeItems.Add( new spawnDef( transit + (3.5f + free_1*0.6f)*free_1, new Vector3( GLOBAL_ENUM.SCN_RIGHT, BUBBLE_GLOBAL.GROUND_LEVEL, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL )  );
						myFreeItems[myFreeItems.Count - 1]._type[0]=0;
						
					}
				}
				transit+=myCurLevelDef.bubbleClearLength;
				transit+=myCurLevelDef.bubbleWaveLength;
			}
			
			// A last gift comes 6 to 8 s into the final session and, when no bucket is held, water
			// at 70 % of it.
			giftYpos = rgen.GetRandomFloat( BUBBLE_GLOBAL.GIFT_MID_TREE, BUBBLE_GLOBAL.HIGH_TREE );
			myGifts.Add( new spawnDef( transit + rgen.GetRandomFloat(6.0f, 8.0f), new Vector3( GLOBAL_ENUM.SCN_RIGHT, giftYpos, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
			myGifts[myGifts.Count - 1]._type[0] = giftArray[(myGifts.Count - 1) % giftArray.Count];
			
			if( levelData.numBuckets < 1 ) {
				myFreeItems.Add( new spawnDef( transit + myCurLevelDef.bubbleSessionLength * 0.7f, new Vector3( GLOBAL_ENUM.SCN_RIGHT, BUBBLE_GLOBAL.GROUND_LEVEL, -0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL )  );
				myFreeItems[myFreeItems.Count - 1]._type[0]=0;
			}
			
		}
		
	}
	
	/// <summary>
	/// Bees enter from the left from level 6 on. Without waves, level 6 gets two, at total/4 and
	/// 2.5 × total/4; later levels get three at total/6 and 2.5 and 4 times that, so 120 s gives
	/// 20, 50 and 80. With waves, one comes at (lower+upper)/4 (17.5 s for 30 and 40), then one
	/// halfway through the clear gap before each wave.
	/// </summary>
	private void GenPredefinedBees( float lowerBound, float upperBound ) {
		myBees.Clear();
		if( levelData.bubbleLevel < 6 ) return;
		
		if( myCurLevelDef.bWavesList.Count==0 ) {
			int array_bee = 2;
			if( levelData.bubbleLevel > 6 ) array_bee = 3;
			
			if( array_bee == 2 ) {
				float time_interval = myGameTotalLength/4;
				myBees.Add( new spawnDef( time_interval, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				myBees.Add( new spawnDef( time_interval*2.5f, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
			} else {
				float time_interval = myGameTotalLength/6;
				myBees.Add( new spawnDef( time_interval, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				myBees.Add( new spawnDef( time_interval*2.5f, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				myBees.Add( new spawnDef( time_interval*4.0f, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
			}
		}
		else {
			float time_interval = (lowerBound + upperBound)/4;

			myBees.Add( new spawnDef( time_interval, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
			float fruit_time = myCurLevelDef.bubbleSessionLength + myCurLevelDef.bubbleClearLength;	// Each wave section will have one bee, at first session
			for( int k=0;k<myCurLevelDef.bWavesList.Count;k++ ) {
				// Bee spawns at the end of first session
				myBees.Add( new spawnDef( fruit_time - myCurLevelDef.bubbleClearLength*0.5f, new Vector3( GLOBAL_ENUM.SCN_LEFT, BUBBLE_GLOBAL.BEE_Y, 0.5f), spawnDef.DEPTH_TYPE.NORMAL, PERIOD.PERIOD_NORMAL ) );
				fruit_time += myCurLevelDef.bubbleWaveLength +	myCurLevelDef.bubbleSessionLength + myCurLevelDef.bubbleClearLength;
			}
		}
	}
	
	/// <summary>
	/// Shuffles in place from the last index down, swapping each element with an index rgen draws
	/// from 0 up to it.
	/// </summary>
	private void FisherYatesShuffle( List<int> ary ) {
		RandomGen rgen = RandomGen.instance;
		
		for( int iter = ary.Count - 1; iter >= 0; --iter ) {
			// Pick random item within nonshuffled ary
			uint next = rgen.GetRandom( 0, (uint)iter );
			int tmp = ary[iter];
			ary[iter] = ary[ (int)next ];
			ary[(int)next] = tmp;
		}
	}
	
	//==========================================================
	//                    StoryLine
	//==========================================================
	string curStoryCongrats = string.Empty;
	/// <summary>
	/// Set by FinishGame from the story line and shown by Update in DISPLAYSTORYLINE.
	/// </summary>
	string curStoryAnim = string.Empty;
	
	/// <summary>
	/// Fetches the reward singleton on first use, plays the fanfare, shows the award and moves the
	/// screen fade to z -3.
	/// </summary>
	public void DisplayStoryLineAward( float y, float z, string anim, string text ) {
		if( mStoryLineReward == null ) {
			mStoryLineReward = StoryLineReward.instance;
		}
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("Fanfare", 1.0f);
		mStoryLineReward.DisplayStoryLineAward( y, z, anim, text );
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth( new Vector3( 0, 0, -3 ) );
	}
	
	/// <summary>
	/// DisplayStoryLineAward must have run first, since mStoryLineReward is only set there.
	/// </summary>
	public void HideStoryLineAward() {
		mStoryLineReward.HideStoryLineAward();
	}
	
	/// <summary>
	/// True when no reward has been shown yet, so Update moves on at once.
	/// </summary>
	public bool StoryLineAwardComplete() {
		bool returnval = true;
		if( mStoryLineReward != null ) {
			returnval = mStoryLineReward.PresentStoryLineComplete();
		}
		return returnval;
	}
	
	StoryLineReward mStoryLineReward = null;
	/// <summary>
	/// Handshake flag: Update clears it when the award appears, then waits for
	/// SetStoryLineAcceptButton.
	/// </summary>
	bool accept_storyline_button = false;
	
	private void ResetStoryLineAcceptButton() {
		accept_storyline_button = false;
	}
	
	private bool GetStoryLineAcceptButton() {
		return( accept_storyline_button );
	}
	
	public void SetStoryLineAcceptButton() {
		accept_storyline_button = true;
	}
	
	// Quest Reward
	//===========================================================================
	public GameObject questRewardPrefab;
		
	QuestReward mQuestAward=null;
	bool accept_quest_button = false;
	
	/// <summary>
	/// Shows the quest award. With showCharms, four charms are parented to it at x -1.9 + 1.267i,
	/// the outer two at y 1.5 and the inner two at 2.55. Each adds one to levelData.numSpecials,
	/// which SaveGardenData copies only when the chest is newly found.
	/// </summary>
	public void DisplayQuestAward( Vector3 questPos, Vector3 textPos, Vector3 btnPos, string anim, string text, bool showCharms  ) {
		
		if( mQuestAward == null ) {
			mQuestAward = QuestReward.instance;
		}
		
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("Fanfare", 1.0f);			// Play sound - Caution: check at the same time-stamp in QuestReward and Levelup
		
		mQuestAward.DisplayQuestAward( questPos, textPos, btnPos, anim, text );
		
		if( showCharms ) {
			for( int i=0;i<4;i++) {
				float y=2.55f;
				if(i==0 || i==3) {y = 1.5f;}
				charms[i] = (GameObject)Instantiate( linkQuestCharmPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
				charms[i].transform.parent = mQuestAward.transform;
				charms[i].transform.localScale = new Vector3( 0.75f, 0.75f, 1f);
				charms[i].transform.localPosition = new Vector3( -1.9f+i*1.267f, y, -1 );
				PackedSprite charmsprs = charms[i].GetComponent<PackedSprite>();
				charmsprs.PlayAnim( i );
				
				levelData.numSpecials[i]++;
			}
		}
	}
	
	/// <summary>
	/// True when no quest award exists.
	/// </summary>
	public bool QuestAwardComplete() {
		bool returnval = true;
		
		if( mQuestAward != null ) {
			returnval = mQuestAward.PresentQuestComplete();
		}
		return returnval;
	}
	
	private void ResetQuestAcceptButton() {
		accept_quest_button = false;
	}
	
	private bool GetQuestAcceptButton() {
		return( accept_quest_button );
	}
	
	public void SetQuestAcceptButton() {
		accept_quest_button = true;
	}
	
	/// <summary>
	/// Seconds FinishQuestHiding waits: 0.2 s normally, 1.2 s after the charms fly.
	/// </summary>
	float delayHidingTime = 0.1f;
	
	/// <summary>
	/// Tells FinishQuestHiding to play the chest's close animation first.
	/// </summary>
	bool needtoClose=false;
	/// <summary>
	/// On the first chest at level 5, the chest opens, and when that animation ends
	/// AnimateFlyingCharmDelegate flies the charms in. Otherwise hiding starts after 0.2 s.
	/// </summary>
	public void HideQuestAward() {
		GameGlobals gTownInfo = GameGlobals.instance;
		if( levelData.bubbleLevel==5 && levelData.hasChest && !gTownInfo.save_data.hasChest ) {
			PackedSprite csps= mQuestAward.GetComponent<PackedSprite>();
			csps.PlayAnim("open");
			needtoClose = true;
			csps.SetAnimCompleteDelegate(AnimateFlyingCharmDelegate);
		} else {
			needtoClose = false;
			delayHidingTime = 0.2f;
			StartCoroutine( "FinishQuestHiding" );
		}	
		
	}
	
	/// <summary>
	/// Moves each charm to the chest centre and destroys it on arrival. It then clears this
	/// delegate so later animations do not repeat it, and schedules the hide after 1.2 s.
	/// </summary>
	void AnimateFlyingCharmDelegate(SpriteBase sp) {
		for(int i=0; i<4;i++) {
			AnimatePosition.Do( charms[i], EZAnimation.ANIM_MODE.To, new Vector3( mQuestAward.transform.position.x, mQuestAward.transform.position.y, charms[i].transform.position.z), EZAnimation.linear, 1.0f, 0.2f, null, destroyCharmDelegate );
		}
		delayHidingTime = 1.2f;
		sp.SetAnimCompleteDelegate(null);
		StartCoroutine( "FinishQuestHiding" );
	}
	
	void destroyCharmDelegate(EZAnimation anim){
		Destroy( (GameObject)anim.GetSubject() );
	}
	
	/// <summary>
	/// After the delay, closes the chest if needed and waits 0.5 s. It then slides the award 2 left
	/// and 2.5 down, puts the screen fade back at z 1, spawns questRewardPrefab and lets the menu
	/// show its follow-up effects.
	/// </summary>
	IEnumerator FinishQuestHiding() {
		yield return new WaitForSeconds( delayHidingTime );
		
		// Play close here
		PackedSprite basketsprite = mQuestAward.GetComponent<PackedSprite>();
		if( needtoClose ) {
			needtoClose = false;
			basketsprite.PlayAnim("close");
			yield return new WaitForSeconds( 0.5f );
		}
		mQuestAward.HideQuestAward( new Vector3( mQuestAward.transform.position.x - 2f, mQuestAward.transform.position.y-2.5f, mQuestAward.transform.position.z ), 3.0f, 1.0f );
		
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth( new Vector3( 0, 0, 1 ) );
		
		Instantiate( questRewardPrefab, new Vector3( 0f, 1.0f, -2.0f ), Quaternion.identity );
		
		BubbleGameMenu gGameMenu = BubbleGameMenu.instance;
		gGameMenu.ShowAfterQuestEffects();
		StopCoroutine( "FinishQuestHiding" );
	}
	
}
