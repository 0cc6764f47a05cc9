using UnityEngine;
using System.Collections.Generic;

//============================================================================
// The definition of one fruit garden day (GardenCamera.myCurLevelDef).
// SetupLevel(level) copies the day's row of DAY_LIST into the fields that GardenCamera,
// BubbleGameMenu and the garden objects read. Row n is the day with bubbleLevel n (shown as "Day n+1"),
// its theme is LEVELS value n; days after the last row replay the last row (EXPERT_LEVEL).
// Lengths are seconds of game time (GardenCamera adds them to Time.time values).
//============================================================================
public class GameLevelDef
{
	//---------------------------------------------------------------------------
	// One row of the day table

	public class DAYDEF
	{
		public LEVELS theme;
		public string title;					// TextRef key of the calendar message
		public int moneyGoal;					// first goal: earn this much in the day
		public BONUS_TYPE bonus;				// second goal: bonus type and its amount
		public int bonusAmount;
		public spawnWave.WAVE_TYPE[] waves;		// waves of the day, in order (none = one long session)
		public TUTORIAL_TYPE tutorial;
		public ANIM_REWARD reward;				// item given before the day starts
		public float sessionLength;				// fruit session between waves (seconds)
		public float fruitInterval;				// seconds between two flowers
		public int[] fruits;					// minimum flowers of apple, strawberry, orange, grape
		public int[] gifts;						// pairs: ANIM_GIFT type, minimum in the leaves
		public int[] powerups;					// pairs: Powerup.POWERTYPE, minimum
		public int spiderNormal;				// most spiders in a normal period
		public int spiderWave;					// most spiders in a flower wave

		public DAYDEF( LEVELS th, string ti, int money, BONUS_TYPE b, int bamount, spawnWave.WAVE_TYPE[] w,
			TUTORIAL_TYPE tut, ANIM_REWARD rew, float session, float interval, int[] f, int[] g, int[] p, int spn, int spw )
		{
			theme			= th;
			title			= ti;
			moneyGoal		= money;
			bonus			= b;
			bonusAmount		= bamount;
			waves			= w;
			tutorial		= tut;
			reward			= rew;
			sessionLength	= session;
			fruitInterval	= interval;
			fruits			= f;
			gifts			= g;
			powerups		= p;
			spiderNormal	= spn;
			spiderWave		= spw;
		}
	}

	//---------------------------------------------------------------------------
	// Shorthands for the table

	private const spawnWave.WAVE_TYPE FL = spawnWave.WAVE_TYPE.FLOWER;
	private const spawnWave.WAVE_TYPE RB = spawnWave.WAVE_TYPE.ROCKBEE;
	private const spawnWave.WAVE_TYPE WB = spawnWave.WAVE_TYPE.WEB;
	private const spawnWave.WAVE_TYPE SP = spawnWave.WAVE_TYPE.SPIDER;

	private static spawnWave.WAVE_TYPE[] W( params spawnWave.WAVE_TYPE[] w ) { return w; }
	private static int[] I( params int[] v ) { return v; }

	private const float CLEAR_LENGTH = 5.0f;	// from the wave sign to the wave
	private const float WAVE_LENGTH = 15.0f;	// the wave itself

	//---------------------------------------------------------------------------
	// The days: one row per LEVELS theme

	public static DAYDEF[] DAY_LIST = new DAYDEF[] {
		//          theme                          title                        money  bonus                          waves            tutorial                             reward                           session interval  fruits a,s,o,g     gifts (type,min)  powerups (type,min)  spiders
		new DAYDEF( LEVELS.APPLE_LEVEL,            "TXID_TITLE_FRUIT",          90,  BONUS_TYPE.APPLE,           3, W(),             TUTORIAL_TYPE.TUTORIAL_FRUIT,       ANIM_REWARD.NOREWARD,          40f, 3.0f, I(0,0,0,0), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.LEAF_LEVEL,             "TXID_TITLE_LEAF",          120,  BONUS_TYPE.LEAF,            2, W(),             TUTORIAL_TYPE.TUTORIAL_LEAF,        ANIM_REWARD.NOREWARD,          40f, 3.0f, I(3,2,0,0), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.WATERBUCKET_LEVEL,      "TXID_TITLE_USEWATER",      180,  BONUS_TYPE.STRAWBERRY,      4, W(),             TUTORIAL_TYPE.TUTORIAL_USEWATER,    ANIM_REWARD.REWARD_USEBUCKET,  40f, 3.0f, I(2,6,2,0), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.EMERGENCY_LEVEL,        "TXID_TITLE_EMERGENCY",     210,  BONUS_TYPE.ORANGE,          4, W(),             TUTORIAL_TYPE.TUTORIAL_EMERGENCY,   ANIM_REWARD.REWARD_EMPTYTANK,  40f, 3.0f, I(2,2,6,2), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.FUZZBALL_LEVEL,         "TXID_TITLE_PET",           270,  BONUS_TYPE.GRAPE,           5, W(),             TUTORIAL_TYPE.TUTORIAL_FUZZBALL,    ANIM_REWARD.NOREWARD,          40f, 3.0f, I(2,2,2,7), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.CHEST_LEVEL,            "TXID_QUEST",               300,  BONUS_TYPE.LEAF,            3, W(),             TUTORIAL_TYPE.TUTORIAL_LOLLIPOP,    ANIM_REWARD.REWARD_LOLLIPOP,   40f, 3.0f, I(2,2,2,2), I(12,1),      I(),      0, 0 ),
		new DAYDEF( LEVELS.BEE_LEVEL,              "TXID_TITLE_BEE",           330,  BONUS_TYPE.KILLBEE,         2, W(),             TUTORIAL_TYPE.TUTORIAL_BEE,         ANIM_REWARD.NOREWARD,          40f, 3.0f, I(3,3,3,3), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.EGG_LEVEL,              "TXID_EGG",                 360,  BONUS_TYPE.EGG,             1, W(),             TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          40f, 3.0f, I(3,3,3,3), I(3,1),       I(),      0, 0 ),
		new DAYDEF( LEVELS.RAREFRUITS_LEVEL,       "TXID_RAREFRUIT",           420,  BONUS_TYPE.RAREFRUIT,       2, W(),             TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          40f, 3.0f, I(3,3,3,3), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.COMBOCHAIN_LEVEL,       "TXID_TITLE_BRUSH",         450,  BONUS_TYPE.CHAIN,           2, W(),             TUTORIAL_TYPE.TUTORIAL_BRUSH,       ANIM_REWARD.NOREWARD,          40f, 3.0f, I(4,4,4,4), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.FLOWRWAVE_LEVEL,        "TXID_STRAWBERRIES",        450,  BONUS_TYPE.STRAWBERRY,      8, W(FL),           TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(3,6,3,3), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.FRUITS_ADV_LEVEL,       "TXID_GRAPE",               500,  BONUS_TYPE.GRAPE,          10, W(FL,FL),        TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(3,3,3,6), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.ORANGEPOWER_LEVEL,      "TXID_TITLE_POWERUP",       550,  BONUS_TYPE.POWER_ORANGE,    1, W(FL),           TUTORIAL_TYPE.TUTORIAL_POWERUP,     ANIM_REWARD.NOREWARD,          28f, 2.8f, I(3,3,6,3), I(),          I(0,2),   0, 0 ),
		new DAYDEF( LEVELS.MIXPOWER_LEVEL,         "TXID_TITLE_POWERUP_BUBBLE",600,  BONUS_TYPE.POWER_GRAPE,     1, W(FL,FL),        TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(3,3,3,6), I(),          I(3,2),   0, 0 ),
		new DAYDEF( LEVELS.BEE_ADV_LEVEL,          "TXID_BEE",                 650,  BONUS_TYPE.KILLBEE,         2, W(FL,FL),        TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.COMBOCHAIN_ADV_LEVEL,   "TXID_COMBO",               700,  BONUS_TYPE.CHAIN,           4, W(FL,FL),        TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(),          I(),      0, 0 ),
		new DAYDEF( LEVELS.SPIDER_LEVEL,           "TXID_TITLE_SPIDER",        700,  BONUS_TYPE.KILLSPIDER,      3, W(FL,SP),        TUTORIAL_TYPE.TUTORIAL_SPIDER,      ANIM_REWARD.REWARD_SPIDERSPRAY,28f, 2.8f, I(4,4,4,4), I(8,1),       I(),      2, 1 ),
		new DAYDEF( LEVELS.SPIDER_ADV_LEVEL,       "TXID_SPIDER",              750,  BONUS_TYPE.KILLSPIDER,      5, W(SP,FL),        TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(),          I(),      3, 2 ),
		new DAYDEF( LEVELS.SPIDER_SUPER_LEVEL,     "TXID_TITLE_SPIDERSPRAY",   800,  BONUS_TYPE.KILLSPIDER,      8, W(SP,FL,SP),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(8,1),       I(),      4, 3 ),
		new DAYDEF( LEVELS.ROCKBEE_LEVEL,          "TXID_TITLE_ROCKBEE",       800,  BONUS_TYPE.KILLROCKBEE,     3, W(FL,RB),        TUTORIAL_TYPE.TUTORIAL_CANON,       ANIM_REWARD.REWARD_ROCKET,     28f, 2.8f, I(4,4,4,4), I(),          I(),      2, 1 ),
		new DAYDEF( LEVELS.ROCKBEE_ADV_LEVEL,      "TXID_ROCKBEE",             850,  BONUS_TYPE.KILLROCKBEE,     6, W(RB,FL,RB),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(10,1),      I(),      2, 1 ),
		new DAYDEF( LEVELS.BOMB_LEVEL,             "TXID_BOMB",                900,  BONUS_TYPE.POWER_BOMB,      1, W(FL,SP),        TUTORIAL_TYPE.TUTORIAL_BOMB,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(11,1),      I(),      2, 1 ),
		new DAYDEF( LEVELS.BOMB_ADV_LEVEL,         "TXID_BOMB",                950,  BONUS_TYPE.POWER_BOMB,      2, W(SP,FL,RB),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(11,2),      I(),       3, 2 ),
		new DAYDEF( LEVELS.WEB_LEVEL,              "TXID_TITLE_WEB",           950,  BONUS_TYPE.WEBSPRAY,        1, W(FL,WB),        TUTORIAL_TYPE.TUTORIAL_WEB,         ANIM_REWARD.REWARD_WEBSPRAY,   28f, 2.8f, I(4,4,4,4), I(),          I(),      2, 1 ),
		new DAYDEF( LEVELS.WEB_ADV_LEVEL,          "TXID_TITLE_WEBSPRAY",     1000,  BONUS_TYPE.WEBSPRAY,        2, W(WB,FL,WB),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(9,1),       I(),      3, 2 ),
		new DAYDEF( LEVELS.MASTER_1_LEVEL,         "TXID_GOLDCOIN",           1100,  BONUS_TYPE.GOLDCOIN,        3, W(FL,RB,SP),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(),          I(),      3, 2 ),
		new DAYDEF( LEVELS.MASTER_2_LEVEL,         "TXID_COIN",               1150,  BONUS_TYPE.COIN,            6, W(SP,WB,FL),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(),          I(),      3, 2 ),
		new DAYDEF( LEVELS.MASTER_3_LEVEL,         "TXID_RAREFRUIT",          1200,  BONUS_TYPE.RAREFRUIT,       3, W(RB,FL,WB),     TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(4,4,4,4), I(),          I(),      3, 2 ),
		new DAYDEF( LEVELS.MASTER_4_LEVEL,         "TXID_COMBO",              1300,  BONUS_TYPE.CHAIN,           6, W(FL,SP,RB,WB),  TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(5,5,5,5), I(),          I(),      4, 3 ),
		new DAYDEF( LEVELS.MASTER_5_LEVEL,         "TXID_LASTDAY",            1400,  BONUS_TYPE.KILLROCKBEE,     5, W(WB,RB,FL,SP),  TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(5,5,5,5), I(),          I(),      4, 3 ),
		new DAYDEF( LEVELS.EXPERT_LEVEL,           "TXID_TITLE_EXCELLENT",    1500,  BONUS_TYPE.GOLDCOIN,        4, W(FL,RB,WB,SP),  TUTORIAL_TYPE.TUTORIAL_NONE,        ANIM_REWARD.NOREWARD,          28f, 2.8f, I(5,5,5,5), I(),          I(),      4, 3 ),
	};

	// Pineapple bushes (rare fruit) grow from this day on
	public static int RAREFRUIT_FIRST_LEVEL = (int)LEVELS.RAREFRUITS_LEVEL;

	//---------------------------------------------------------------------------
	// What the game reads

	public string title;
	public int levelId;
	public int bMoneyGoal;
	public List<levelBonus> bBubbleBonus = new List<levelBonus>();
	public List<spawnWave> bWavesList = new List<spawnWave>();
	public List<spawnMisc> mustSpawnGifts = new List<spawnMisc>();
	public List<spawnMisc> mustSpawnFruits = new List<spawnMisc>();
	public List<spawnMisc> mustSpawnPoweup = new List<spawnMisc>();
	public TUTORIAL_TYPE bubbleTutorial;
	public ANIM_REWARD bubbleReward;
	public float bubbleSessionLength;
	public float bubbleClearLength;
	public float bubbleWaveLength;
	public float bFruitSpawnInterval;
	public int spiderNormalMax;
	public int spiderFlowerWaveMax;

	//---------------------------------------------------------------------------

	public GameLevelDef()
	{
		SetupLevel( 0 );
	}

	// The row used for a day number
	public static DAYDEF GetDayDef( int level )
	{
		if( level < 0 ) level = 0;
		if( level >= DAY_LIST.Length ) level = DAY_LIST.Length - 1;
		return DAY_LIST[level];
	}

	public void SetupLevel( int level )
	{
		DAYDEF day = GetDayDef( level );

		levelId				= level;
		title				= day.title;
		bMoneyGoal			= day.moneyGoal;
		bubbleTutorial		= day.tutorial;
		bubbleReward		= day.reward;
		bubbleSessionLength	= day.sessionLength;
		bFruitSpawnInterval	= day.fruitInterval;
		spiderNormalMax		= day.spiderNormal;
		spiderFlowerWaveMax	= day.spiderWave;

		bBubbleBonus.Clear();
		bBubbleBonus.Add( new levelBonus( day.bonus, day.bonusAmount ) );

		bWavesList.Clear();
		for( int i = 0; i < day.waves.Length; i++ ) {
			bWavesList.Add( new spawnWave( day.waves[i] ) );
		}
		if( bWavesList.Count > 0 ) {
			bubbleClearLength	= CLEAR_LENGTH;
			bubbleWaveLength	= WAVE_LENGTH;
		} else {
			bubbleClearLength	= 0.0f;
			bubbleWaveLength	= 0.0f;
		}

		// One entry per fruit type, in FRUIT_TYPE order (GardenCamera indexes it by fruit)
		mustSpawnFruits.Clear();
		for( int i = 0; i < (int)FRUIT_TYPE.TOTAL; i++ ) {
			mustSpawnFruits.Add( new spawnMisc( i, day.fruits[i] ) );
		}

		mustSpawnGifts.Clear();
		for( int i = 0; i + 1 < day.gifts.Length; i += 2 ) {
			mustSpawnGifts.Add( new spawnMisc( day.gifts[i], day.gifts[i+1] ) );
		}

		mustSpawnPoweup.Clear();
		for( int i = 0; i + 1 < day.powerups.Length; i += 2 ) {
			mustSpawnPoweup.Add( new spawnMisc( day.powerups[i], day.powerups[i+1] ) );
		}
	}

	//---------------------------------------------------------------------------
	// Bonus goal bookkeeping

	public void addBonus( BONUS_TYPE type, int amount )
	{
		for( int i = 0; i < bBubbleBonus.Count; i++ ) {
			if( bBubbleBonus[i].type == type ) {
				bBubbleBonus[i].made_amount += amount;
			}
		}
	}

	public void resetBonusAmount()
	{
		for( int i = 0; i < bBubbleBonus.Count; i++ ) {
			bBubbleBonus[i].made_amount = 0;
		}
	}

	// The target amount of the day's bonus of that type, 0 when the day has none
	public int hasBonusDefined( BONUS_TYPE type )
	{
		int total = 0;
		for( int i = 0; i < bBubbleBonus.Count; i++ ) {
			if( bBubbleBonus[i].type == type ) {
				total += bBubbleBonus[i].target_amount;
			}
		}
		return total;
	}

	public bool levelHasRareFruit( int level )
	{
		return level >= RAREFRUIT_FIRST_LEVEL;
	}
}
