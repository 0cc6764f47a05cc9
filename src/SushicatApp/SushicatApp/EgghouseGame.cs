/*
 * Runs the egg-house scene, where pets are hatched from eggs, fed store items until they graduate,
 * and can be sold. On scene load it copies counts and money from the global save data into its own
 * SaveData, spawns a pet for every occupied save slot and builds the row of store items. After
 * each change it writes that data back and saves it. Update steps a small stage machine for the
 * story-line and graduation reward panels. Pausing tracks elapsed pause time so that
 * gEggGameTimePassed leaves it out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class EgghouseGame: MonoBehaviour
{
    /// <summary>
    /// Working copy of counts and money for this scene; OnLevelWasLoaded replaces it with a new
    /// SaveData, and SaveAllEgghouseProgress copies it back into the global save data.
    /// </summary>
    public static SaveData eggLevelData;
    public GameObject tutorialArrow;
    private SushiArrow arrow_script = null;

    /// <summary>
    /// Current step of the reward flow that Update drives; only NORMAL lets the menu buttons work
    /// (see canClickEgghouseMenuButton).
    /// </summary>
    public STAGE myEggGameStage;
    public enum STAGE
    {
        NORMAL,
        DISPLAYSTORYLINE,
        COMPLETESTORYLINE,
        DISPLAYGRADUATION,
        COMPLETEGRADUATION,
        DELAYGRADUATION,
        EXITTOWN,
    }

    public GameObject SushiCatPrefab;
    public GameObject SushiMousePrefab;
    public GameObject JuiceMousePrefab;
    public GameObject GardenPetPrefab;

    public GameObject StoreItemPrefab;
    public GameObject StoreBgPrefab;
    /// <summary>
    /// One store item and one background per GIVING value, indexed by the enum's int value; TOTAL
    /// (8) gives the array length.
    /// </summary>
    private GameObject[] storeItems = new GameObject[(int)EgghouseGame.GIVING.TOTAL];
    private GameObject[] storeItemBgs = new GameObject[(int)EgghouseGame.GIVING.TOTAL];
    public static float gEggHouseTime = 0;

    /// <summary>
    /// Play time with paused spans removed, updated each frame in Update.
    /// </summary>
    public static float gEggGameTimePassed = 0.0f;
    private float gEggGameStartTime = 0.0f;
    private float myPauseStartTime = 0.0f;
    /// <summary>
    /// Sum of all completed pause spans; each Resume variant adds (gEggHouseTime -
    /// myPauseStartTime) to it.
    /// </summary>
    private float myPauseElapsedTime = 0.0f;
    public static bool eggHousePaused = false;

    public GameObject moneyAmount;
    private SpriteText moneyAmountText;

    public GameObject GuiLabelAnim;

    /// <summary>
    /// One slot per save-data fuzzball; a null entry means the slot is empty, and the index also
    /// picks the spawn position from location.
    /// </summary>
    private GameObject[] eggPets = new GameObject[(int)GLOBAL_ENUM.FUZZBALL_TOTAL];
    public List<Fuzzball> graduatePets = new List<Fuzzball>();

    float savedTimescale = 1.0f;
    /// <summary>
    /// Spawn positions in rows of 2, 3, 4 and 5 (14 in all); each lower row has a slightly smaller
    /// z.
    /// </summary>
    private Vector3[] location = new Vector3[]{
        new Vector3(-1.37f,2.16f,0.1f),new Vector3(1.15f,2.16f,0.1f),
        new Vector3(-2.55f,0.55f,0.098f),new Vector3(-0.08f,0.55f,0.098f),new Vector3(2.52f,0.55f,0.098f),
        new Vector3(-4.0f,-1.1f,0.096f),new Vector3(-1.3f,-1.1f,0.096f),new Vector3(1.36f,-1.1f,0.096f),new Vector3(3.9f,-1.1f,0.096f),
        new Vector3(-5.0f,-2.7f,0.094f),new Vector3(-2.52f,-2.7f,0.094f),new Vector3(-0.05f,-2.7f,0.094f),new Vector3(2.55f,-2.7f,0.094f),new Vector3(5.1f,-2.7f,0.094f),
    };

    /// <summary>
    /// Store item kinds; the values from MILK to EGG are array indexes, so TOTAL is the item count
    /// and NONE (-1) is outside every array.
    /// </summary>
    public enum GIVING
    {
        NONE = -1,
        MILK,
        HONEY,
        FOOD,
        RATTLE,
        SHOWER,
        BOOK,
        SELL,
        EGG,
        TOTAL
    }

    /// <summary>
    /// Cry sequences per life stage; Awake repeats each one a set number of rounds and joins them,
    /// in order, into AllOrders.
    /// </summary>
    public static EGG_MOOD[] adultStage = new EGG_MOOD[]{
         EGG_MOOD.CRY_FOOD, EGG_MOOD.CRY_RATTLE,
         EGG_MOOD.CRY_SHOWER, EGG_MOOD.CRY_HONEY,
    };

    public static EGG_MOOD[] studyStage = new EGG_MOOD[]{
         EGG_MOOD.CRY_HONEY, EGG_MOOD.CRY_SHOWER,
         EGG_MOOD.CRY_HONEY, EGG_MOOD.CRY_BOOK,
    };

    private EGG_MOOD[] eggStage = new EGG_MOOD[]{
         EGG_MOOD.CRY_RATTLE,
    };

    private EGG_MOOD[] crackedStage = new EGG_MOOD[]{
         EGG_MOOD.CRY_RATTLE,EGG_MOOD.CRY_RATTLE,
    };

    private EGG_MOOD[] babyStage = new EGG_MOOD[]{
         EGG_MOOD.CRY_FOOD,
         EGG_MOOD.CRY_RATTLE,
         EGG_MOOD.CRY_MILK,
         EGG_MOOD.CRY_HONEY,EGG_MOOD.CRY_HONEY, EGG_MOOD.CRY_HONEY,
         EGG_MOOD.CRY_SHOWER,
    };
    
	public static bool itemPicked = false;
	public static bool mouseClicked = false;
    
	public static GameObject curActiveFuzzball = null;
	public static GameObject curSellingFuzzball = null;
	/// <summary>
	/// Full ordered list of cries, rebuilt by Awake: egg (1), cracked egg (2), baby (7), adult (2
	/// rounds of 4 = 8), study (2 rounds of 4 = 8), then CRY_GRADUATION, 27 entries.
	/// </summary>
	public static List<EGG_MOOD> AllOrders = new List<EGG_MOOD>();

	/// <summary>
	/// How many times each stage's cry sequence is repeated in AllOrders.
	/// </summary>
	int ROUNDS_EGG = 1;
	int ROUNDS_CRACKEDEGG = 1;
	int ROUNDS_BABY = 1;
	int ROUNDS_ADULT = 2;
	int ROUNDS_STUDY = 2;

	//wait after load and before cry
    public static float wait_max_1 = 10.0f;
    public static float wait_max_2 = 20.0f;
    public static float wait_max_3 = 20.0f;
    public static float wait_max_4 = 30.0f;

	/// <summary>
	/// Number of AllOrders entries in each stage, counted while Awake fills the list; the static
	/// fields are zeroed first so that a reload does not add onto old totals.
	/// </summary>
	public static int TOTALSTEPS_EGG = 0;
	public static int TOTALSTEPS_CRACKEDEGG = 0;
	public static int TOTALSTEPS_BABY = 0;
	public static int TOTALSTEPS_ADULT = 0;
	public static int TOTALSTEPS_STUDY = 0;

	private int curGraduationType = 0;
	private bool accept_graduation_button = false;
	private GraduationReward mGraduationReward = null;

	private bool accept_storyline_button = false;
	private StoryLineReward mStoryLineReward = null;

	public static bool egghouseHasStoryLine = false;

	void Awake()
	{
        GameGlobals gGlobals = GameGlobals.instance;
        gGlobals.SetCenterTraining(true);
		ScreenFade gScreenFade = ScreenFade.instance;
        gScreenFade.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));

		if (tutorialArrow != null) {
			tutorialArrow.renderer.enabled = false;
			arrow_script = tutorialArrow.GetComponent<SushiArrow> ();
			arrow_script.SetScaledMovement ();
		}

		int r=0;
		int s=0;
		
		// AllOrders and the step totals are static, so they must be cleared here or each load of
		// the scene would append a second copy.
		AllOrders.Clear ();
		TOTALSTEPS_EGG = 0;
		TOTALSTEPS_CRACKEDEGG = 0;
		TOTALSTEPS_BABY = 0;
		TOTALSTEPS_ADULT = 0;
		TOTALSTEPS_STUDY = 0;
		graduatePets.Clear ();

        for (r = 0; r < ROUNDS_EGG; r++)
        {
            for (s = 0; s < eggStage.GetLength(0); s++)
            {
                AllOrders.Add(eggStage[s]);
                TOTALSTEPS_EGG++;
            }
        }

        for (r = 0; r < ROUNDS_CRACKEDEGG; r++)
        {
            for (s = 0; s < crackedStage.GetLength(0); s++)
            {
                AllOrders.Add(crackedStage[s]);
                TOTALSTEPS_CRACKEDEGG++;
            }
        }

		for(r = 0; r <ROUNDS_BABY; r++)
		{	
			for (s = 0; s<babyStage.GetLength(0); s++)
			{
				AllOrders.Add(babyStage[s]);
				TOTALSTEPS_BABY++;
			}
		}

		for(r = 0; r <ROUNDS_ADULT; r++)
		{
			for (s = 0; s<adultStage.GetLength(0); s++)
			{
				AllOrders.Add(adultStage[s]);
				TOTALSTEPS_ADULT++;
			}
		}

		for(r = 0; r <ROUNDS_STUDY; r++)
		{	
			for (s = 0; s<studyStage.GetLength(0); s++)
			{
				AllOrders.Add(studyStage[s]);
				TOTALSTEPS_STUDY++;
			}
		}

		// Graduation is always the final order, after every stage sequence.
		AllOrders.Add(EGG_MOOD.CRY_GRADUATION);
        GameAudio.instance.PlayMusic("EggHouseMusic",1.0f);
	}
	
	private void ReadFromSaveData() {
        // Reset first, so that a story flag left over from an earlier visit does not carry into
        // this one.
        egghouseHasStoryLine = false;

        GameGlobals gGlobals = GameGlobals.instance;
        eggLevelData.money = gGlobals.save_data.money;
        eggLevelData.numMilk = gGlobals.save_data.numMilk;
        eggLevelData.numRattle = gGlobals.save_data.numRattle;
        eggLevelData.numPines = gGlobals.save_data.numPines;
        eggLevelData.numHoney = gGlobals.save_data.numHoney;
        eggLevelData.hasShower = gGlobals.save_data.hasShower;
        eggLevelData.hasBook = gGlobals.save_data.hasBook;
        eggLevelData.numEggs = gGlobals.save_data.numEggs;

        // Story mode shortens every wait to 6 seconds and guarantees at least 5 rattles.
        if (gGlobals.currentStoryLine.isEgghouseStoryMode(gGlobals.save_data.curTaskId))
        {
            egghouseHasStoryLine = true;

            wait_max_1 = 6.0f;
            wait_max_2 = 6.0f;
            wait_max_3 = 6.0f;
            wait_max_4 = 6.0f;

            if (eggLevelData.numRattle < 5)
            {
                eggLevelData.numRattle = 5;
            }
        }
        else
        {
            wait_max_1 = 6.0f;
            wait_max_2 = 30.0f;
            wait_max_3 = 90.0f;
            wait_max_4 = 120.0f;
        }

        bool needSave1 = false;
        bool needSetRattle = false;

        // Finds the first slot holding a story-line pet of type 2 and takes its state off the
        // rattle count. If that pet is also the exit pet, the scene leaves shortly after load.
        if (egghouseHasStoryLine)
        {
            for(int g=0;g<(int)GLOBAL_ENUM.FUZZBALL_TOTAL;g++)
            {
                if ((gGlobals.save_data.fuzzballs[g].state != -1) && (gGlobals.save_data.fuzzballs[g].type == 2))
                {
                    if (gGlobals.save_data.fuzzballs[g].isStoryLinePet())
                    {
                        eggLevelData.numRattle -= gGlobals.save_data.fuzzballs[g].state;
                        if (gGlobals.save_data.fuzzballs[g].isStoryLineExitPet())
                        {
                            needSetRattle = true;
                        }
                        break;
                    }
                }
            }
        }

        // Spawns a pet for every slot whose saved state is not -1. Each known egg type picks its
        // own prefab and any other type uses the garden pet prefab; StartInHouse then gets the
        // slot index and the saved attributes.
        for (int i = 0; i < (int)(GLOBAL_ENUM.FUZZBALL_TOTAL); i++)
        {
            if (gGlobals.save_data.fuzzballs[i].state != -1)
            {
                if (gGlobals.save_data.fuzzballs[i].type == (int)Fuzzball.ANIMAL.EGGSUSHI)
                {
                    eggPets[i] = (GameObject)Instantiate(SushiCatPrefab, location[i], Quaternion.identity);
                }
                else if (gGlobals.save_data.fuzzballs[i].type == (int)Fuzzball.ANIMAL.EGGORANGE)
                {
                    eggPets[i] = (GameObject)Instantiate(SushiMousePrefab, location[i], Quaternion.identity);
                }
                else if (gGlobals.save_data.fuzzballs[i].type == (int)Fuzzball.ANIMAL.EGGSTORY)
                {
                    eggPets[i] = (GameObject)Instantiate(JuiceMousePrefab, location[i], Quaternion.identity);
                }
                else
                {
                    eggPets[i] = (GameObject)Instantiate(GardenPetPrefab, location[i], Quaternion.identity);
                }

                // Verify Fuzzball object
                if (eggPets[i] != null)
                {
                    Fuzzball ef = eggPets[i].GetComponent<Fuzzball>();
                    ef.StartInHouse(i, gGlobals.save_data.fuzzballs[i]);
                }
            }
        }

        if (needSave1)
        {
            SaveAllEgghouseProgress();
        }

        // A story exit pet pauses the scene with sound stopped and, after 2 seconds, calls
        // ForceLeaveAfterStoryLine.
        if (egghouseHasStoryLine)
        {
            if (needSetRattle)
            {
                PauseGame(true);
                StartCoroutine("storyExitNow");
            }
        }
	}

    /// <summary>
    /// Waits 2 seconds, then runs the forced story exit; started by name from ReadFromSaveData.
    /// </summary>
    private IEnumerator storyExitNow()
    {
        yield return new WaitForSeconds(2.0f);
        ForceLeaveAfterStoryLine();
        StopCoroutine("storyExitNow");
    }

    public void ForceUnlockRattle()
    {
        // Needs storeItems filled, so it only works after OnLevelWasLoaded has run.
        EgghouseItem storeItem3 = storeItems[(int)GIVING.RATTLE].GetComponent<EgghouseItem>();
        storeItem3.toggleLockState(false);
    }

	/// <summary>
	/// Unity calls this after the scene loads. The order matters: save data is read and pets are
	/// spawned before the store items, because the lock states below depend on HasEggInHouse and
	/// the story flag.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		myEggGameStage = STAGE.NORMAL;
		eggLevelData = new SaveData ();
		if (eggLevelData != null) {
			ReadFromSaveData ();
		}

		if (moneyAmount != null) {
			moneyAmountText = moneyAmount.GetComponent<SpriteText>();
			moneyAmountText.Text = eggLevelData.money.ToString();
		}

		graduatePets.Clear ();

		// Items sit 1.15 apart from the top-left corner of the screen; for example, item 2 (FOOD)
		// is at SCN_LEFT + 1.2 + 2.3 + 0.16 = SCN_LEFT + 3.66.
		float originStoreItemX = GLOBAL_ENUM.SCN_LEFT + 1.2f;
		float originStoreItemY = GLOBAL_ENUM.SCN_TOP - 1.3f;

		for (int i=0; i<(int)GIVING.TOTAL; i++) 
		{
			storeItems[i] = (GameObject)Instantiate(StoreItemPrefab, new Vector3(originStoreItemX + 1.15f*i + 0.16f, originStoreItemY , -1.2f), Quaternion.identity);
			EgghouseItem storeItem = storeItems[i].GetComponent<EgghouseItem>();

			// SELL and SHOWER are set up with third argument false, the other items with true; in
			// story mode SELL starts locked.
			if(i==(int)GIVING.SELL)
			{
				storeItem.SetupItem((EgghouseGame.GIVING)i, true, false);
                if (egghouseHasStoryLine)
                {
                    storeItem.toggleLockState(true);
                }
			}
			else if(i==(int)GIVING.SHOWER)
			{
				storeItem.SetupItem((EgghouseGame.GIVING)i, true, false);
			}
			else if(i==(int)GIVING.EGG)
			{
				storeItem.SetupItem((EgghouseGame.GIVING)i, true, true);
			}
            else
            {
                storeItem.SetupItem((EgghouseGame.GIVING)i, true, true);
            }

			if(i==(int)GIVING.MILK)
			{
				storeItem.SetUiItemCount(eggLevelData.numMilk);
			}
			else if(i==(int)GIVING.FOOD)
			{
				storeItem.SetUiItemCount(eggLevelData.numPines);
			}
			else if(i==(int)GIVING.RATTLE)
			{
				storeItem.SetUiItemCount(eggLevelData.numRattle);
                if (egghouseHasStoryLine) 
                {
			        storeItem.toggleLockState(!HasEggInHouse());
                }
			}
			else if(i==(int)GIVING.HONEY)
			{
				storeItem.SetUiItemCount(eggLevelData.numHoney);
                storeItem.toggleLockState(egghouseHasStoryLine);
			}
			else if(i==(int)GIVING.SHOWER)
			{
				storeItem.SetShowerAvailable(eggLevelData.hasShower);
			}
			else if(i==(int)GIVING.BOOK)
			{
				storeItem.SetBookAvailable(eggLevelData.hasBook);
			}
			else if(i==(int)GIVING.EGG)
			{
				storeItem.SetUiItemCount(eggLevelData.numEggs);
                if (egghouseHasStoryLine)
                {
			        storeItem.toggleLockState(HasEggInHouse());
                }
			}

			// Each background sits 0.55 below its item at z -1.0, behind the item at -1.2. The EGG
			// background plays animation 2 and the SELL background is hidden.
			storeItemBgs[i] = (GameObject)Instantiate (StoreBgPrefab, new Vector3(originStoreItemX + 1.15f*i + 0.16f, originStoreItemY - 0.55f, -1.0f), Quaternion.identity);
			PackedSprite sp = storeItemBgs[i].GetComponent<PackedSprite>();	
			if(i==(int)GIVING.EGG)
			{
				sp.PlayAnim(2);
			}
			else if(i==(int)GIVING.SELL)
			{
				sp.Hide(true);
			}
		}

        // The scene stays paused during the fade; FadeOutScreen clears the flag one second later.
        eggHousePaused = true;

        // In story mode with an empty house, the tutorial points at the egg item.
        if (egghouseHasStoryLine)
        {
            if (!HasEggInHouse())
            {
                ShowTutorial(EgghouseGame.GIVING.EGG);
            }
        }

		ScreenFade gScreenFade = ScreenFade.instance;
        gScreenFade.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
        gScreenFade.FadeIn(true);
        StartCoroutine("FadeOutScreen");
	
    }

    /// <summary>
    /// Runs one second after load. It restarts the game clock and the pause total, so
    /// gEggGameTimePassed starts from zero once the fade is done, then clears the input flags and
    /// slides in the main menu panel.
    /// </summary>
    IEnumerator FadeOutScreen()
    {
        yield return new WaitForSeconds(1f);
        gEggHouseTime = Time.time;
        gEggGameStartTime = Time.time;
        myPauseElapsedTime = 0.0f;
        itemPicked = false;
        mouseClicked = false;
        eggHousePaused = false;

            EgghouseMenu gEggMenu = EgghouseMenu.instance;
            gEggMenu.BringInPanel("MenuPanel1");

        StopCoroutine("FadeOutScreen");
    }

    /// <summary>
    /// True if any slot holds a pet at any stage, not only an unhatched egg.
    /// </summary>
    public bool HasEggInHouse()
    {
        bool gotEgg = false;
        for (int i = 0; i < (int)GLOBAL_ENUM.FUZZBALL_TOTAL; i++)
        {
            if (eggPets[i] != null)
            {
                gotEgg = true;
                break;
            }
        }
        return gotEgg;
    }

    /// <summary>
    /// Spawns a new egg in slot i and uses up one egg from the stock. It returns false and changes
    /// nothing when the stock is 0, and otherwise true once the pet is made and progress is saved.
    /// </summary>
    public bool DropEggOnPillow(int i)
    {
        if (eggLevelData.numEggs == 0)
        {
            return false;
        }

        // Story mode always uses kind 2; otherwise the random call picks 0, 1 or 2.
        int rnd =2;
        if(!egghouseHasStoryLine)
        {
            RandomGen gRand = RandomGen.instance;
            rnd = (int)(gRand.GetRandom(0, 3));//0-2
        }

        petAttr attr = new petAttr(Fuzzball.STAGE.EGG, rnd);

        if (attr.type == (int)Fuzzball.ANIMAL.EGGSUSHI)
        {
            eggPets[i] = (GameObject)Instantiate(SushiCatPrefab, location[i], Quaternion.identity);
        }
        else if (attr.type == (int)Fuzzball.ANIMAL.EGGORANGE)
        {
            eggPets[i] = (GameObject)Instantiate(SushiMousePrefab, location[i], Quaternion.identity);
        }
        else if (attr.type == (int)Fuzzball.ANIMAL.EGGSTORY)
        {
            eggPets[i] = (GameObject)Instantiate(JuiceMousePrefab, location[i], Quaternion.identity);
        }
        else
        {
            eggPets[i] = (GameObject)Instantiate(GardenPetPrefab, location[i], Quaternion.identity);
        }
        
		// Verify Fuzzball object
		if (eggPets[i] != null)
        {
			if (egghouseHasStoryLine ) {
				HideTutorial (false);
			}
            Fuzzball ef = eggPets[i].GetComponent<Fuzzball>();
            ef.StartInHouse(i, attr);
            // The egg count drops only once the pet object exists, and it is saved right away.
            eggLevelData.numEggs--;
            SaveAllEgghouseProgress();
            return true;
        }
        
		
		return false;
    }
	
	void Update()
	{
		gEggHouseTime = Time.time;
		// For example, a start at 5 s, a current time of 65 s and 10 s spent paused give 50 s.
		gEggGameTimePassed = gEggHouseTime - gEggGameStartTime - myPauseElapsedTime;

	    // Any click flag set in the last frame is cleared, so it lasts one frame at most.
	    if (mouseClicked)
        {
			mouseClicked = false;
        }

        // Story flow: DISPLAYSTORYLINE shows the award once the reward panel reports it is done
        // (or was never fetched); COMPLETESTORYLINE waits for SetStoryLineAcceptButton, then
        // advances the story, saves, fades and loads the town after 0.5 s.
        if (myEggGameStage == STAGE.DISPLAYSTORYLINE)
        {
            if (StoryLineAwardComplete())
            {
                GameGlobals gGlobals = GameGlobals.instance;
                DisplayStoryLineAward(2.6f, -9.5f, gGlobals.currentStoryLine.getStoryCongratAnim(GAMETYPE.EGGHOUSE, 0), gGlobals.currentStoryLine.getStoryCongratText(GAMETYPE.EGGHOUSE, 0));
                ResetStoryLineAcceptButton();
                myEggGameStage = STAGE.COMPLETESTORYLINE;
            }
        }
        else if (myEggGameStage == STAGE.COMPLETESTORYLINE)
        {
            if (GetStoryLineAcceptButton())
            {
                myEggGameStage = STAGE.EXITTOWN;

                GameGlobals gGlobals = GameGlobals.instance;
                gGlobals.SetTownMapLoadingFlag(true);
                gGlobals.currentStoryLine.AdvanceStoryLine(GAMETYPE.EGGHOUSE, 0, true);
                gGlobals.currentStoryLine.SetupStoryLine(gGlobals.save_data.curTaskId);
                SaveAllEgghouseProgress();

                HideStoryLineAward();

                ScreenFade gScreenFade = ScreenFade.instance;
                gScreenFade.FadeIn(true);
                StartCoroutine("DelayQuestBackTown");
            }
        }
		else if(myEggGameStage == STAGE.DISPLAYGRADUATION)
		{
			if(GraduationRewardComplete()){
				DisplayGraduationReward( 2.6f, -9.5f, curGraduationType, "Congratulations!!\nYour fuzzball is ready to work in another town, you are awarded $10000");
				ResetGraduationAcceptButton();
                myEggGameStage = STAGE.COMPLETEGRADUATION;
			}
		}
        else if (myEggGameStage == STAGE.COMPLETEGRADUATION)
        {
			if(GetGraduationAcceptButton() ){		

				eggLevelData.money += 10000;
				moneyAmountText = moneyAmount.GetComponent<SpriteText>();
            	moneyAmountText.Text = eggLevelData.money.ToString();

				SaveAllEgghouseProgress();

				myEggGameStage = STAGE.DELAYGRADUATION;
        		HideGraduationReward();
                ScreenFade gScreenFade = ScreenFade.instance;
                gScreenFade.FadeIn(true);
				StartCoroutine("delayCompleteGraduation");
			}
        }
		else if (graduatePets.Count>0)
		{
			graduatePets[0].GraduateFuzzball();
			graduatePets.RemoveAt (0);
		}
	}

	public void AddtoGraduationList(Fuzzball egg)
	{
		graduatePets.Add (egg);
		Debug.Log ("AddtoGraduationList() " + graduatePets.Count);
	}

	/// <summary>
	/// Resumes the scene after the fade has had 0.9 seconds, then returns the stage to NORMAL so
	/// that queued graduations and menu buttons work again.
	/// </summary>
	private IEnumerator delayCompleteGraduation()
	{
		yield return new WaitForSeconds (0.9f);	
		ResumeGameFromGraduation ();
        myEggGameStage = STAGE.NORMAL;
		StopCoroutine ("delayCompleteGraduation");
	}

	/// <summary>
	/// Pauses without stopping sounds and fades out; Update then shows the reward of the given type
	/// once the panel is ready.
	/// </summary>
	public void DisplayGraduation(int type)
	{
		myEggGameStage = STAGE.DISPLAYGRADUATION;
		PauseGame (false);
		curGraduationType = type;
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.FadeOut(1f,0.8f);
	}

	/// <summary>
	/// Only acts in story mode when the story line asks for a return to town. It clears the story
	/// flag and unpauses, so Update can run the story award flow.
	/// </summary>
	public void ForceLeaveAfterStoryLine()
	{
        if (egghouseHasStoryLine)
        {
            GameGlobals gGlobals = GameGlobals.instance;
            if (gGlobals.currentStoryLine.isForceBackToTown(GAMETYPE.EGGHOUSE, 0))
            {
                myEggGameStage = STAGE.DISPLAYSTORYLINE;
                egghouseHasStoryLine = false;
                eggHousePaused = false;

                ScreenFade gScreenFade = ScreenFade.instance;
                gScreenFade.FadeOut(1f, 0.8f);
            }
        }
	}

    private IEnumerator DelayQuestBackTown()
    {
        yield return new WaitForSeconds(.5f);
        GameHub gGameHub = GameHub.instance;
        gGameHub.LoadNextLevel(GameHub.LevelType.Main);
        StopCoroutine("DelayQuestBackTown");
    }
	
	public bool isGamePaused()
	{
		return eggHousePaused;
	}
	
	/// <summary>
	/// Records the pause start and pauses every Fuzzball and EgghouseItem found in the scene.
	/// Time.timeScale is only saved here, not changed; the Resume variants write it back.
	/// </summary>
	public void PauseGame(bool pausingsound)
	{
		eggHousePaused = true;
        HideTutorial(false);
		savedTimescale = Time.timeScale;
		if(pausingsound)
		{
			GameAudio gAudio = GameAudio.instance;
			gAudio.StopAllSounds();
		}
		myPauseStartTime = gEggHouseTime;
		Fuzzball[] fuzzballs = FindObjectsOfType(typeof(Fuzzball)) as Fuzzball[];
		foreach(Fuzzball efb in fuzzballs)
		{
			efb.PauseFuzzball();
			PackedSprite efs=efb.GetComponent<PackedSprite>();
			efs.PauseAnim();
		}
		
		EgghouseItem[] items = FindObjectsOfType(typeof(EgghouseItem)) as EgghouseItem[];
        foreach (EgghouseItem item in items)
        {
			item.Pause();
		}
	}
	
	/// <summary>
	/// Adds the pause span to myPauseElapsedTime; for example, a pause from 40 s to 52 s adds 12 s.
	/// Only pets in eggPets are resumed.
	/// </summary>
	public void ResumeGame()
	{
	    eggHousePaused = false;
        Time.timeScale = savedTimescale;
        myPauseElapsedTime += (gEggHouseTime - myPauseStartTime);
        for(int i=0;i<(int)GLOBAL_ENUM.FUZZBALL_TOTAL;i++)
        {
            if (eggPets[i] != null)
            {
                Fuzzball efb=eggPets[i].GetComponent<Fuzzball>();
				efb.ResumeFuzzball();
				PackedSprite efs=eggPets[i].GetComponent<PackedSprite>();
				efs.UnpauseAnim();
			}
		}
		
		EgghouseItem[] items = FindObjectsOfType(typeof(EgghouseItem)) as EgghouseItem[];
        foreach (EgghouseItem item in items)
        {
			item.Resume();
		}
	}
	
	/// <summary>
	/// Returning from the store: besides resuming, it unpauses sounds and refreshes money and every
	/// item count, since purchases may have changed them, then saves.
	/// </summary>
	public void ResumeGameFromStore()
	{
        eggHousePaused = false;
        Time.timeScale = savedTimescale;
		GameAudio gAudio = GameAudio.instance;
		gAudio.UnPauseAllSounds();
		moneyAmountText.Text = eggLevelData.money.ToString();
        myPauseElapsedTime += gEggHouseTime - myPauseStartTime;
        for(int i=0;i<(int)GLOBAL_ENUM.FUZZBALL_TOTAL;i++)
        {
            if (eggPets[i] != null)
            {
				Fuzzball efb=eggPets[i].GetComponent<Fuzzball>();
				efb.ResumeFuzzball();
				PackedSprite efs=eggPets[i].GetComponent<PackedSprite>();
				efs.UnpauseAnim();
			}
		}
		
		EgghouseItem[] items = FindObjectsOfType(typeof(EgghouseItem)) as EgghouseItem[];
        foreach (EgghouseItem item in items)
        {
			item.Resume();
		}
		
		for(int i=0; i<(int)GIVING.TOTAL; i++)
		{
			EgghouseItem storeItem = storeItems[i].GetComponent<EgghouseItem>();
			if(i==(int)GIVING.MILK)
			{
				storeItem.SetUiItemCount(eggLevelData.numMilk);
			}
			else if(i==(int)GIVING.FOOD)
			{
				storeItem.SetUiItemCount(eggLevelData.numPines);
			}
			else if(i==(int)GIVING.RATTLE)
			{
				storeItem.SetUiItemCount(eggLevelData.numRattle);
			}
			else if(i==(int)GIVING.HONEY)
			{
				storeItem.SetUiItemCount(eggLevelData.numHoney);
			}
			else if(i==(int)GIVING.EGG)
			{
				storeItem.SetUiItemCount(eggLevelData.numEggs);
			}
			else if(i==(int)GIVING.SHOWER)
			{
				storeItem.SetShowerAvailable(eggLevelData.hasShower);
			}
			else if(i==(int)GIVING.BOOK)
			{
				storeItem.SetBookAvailable(eggLevelData.hasBook);
			}
		}
		
		SaveAllEgghouseProgress();
	}

	/// <summary>
	/// Returns the lowest empty slot index, or -1 when every slot is taken.
	/// </summary>
	public int FindFirstEmptySpot()
	{
		for (int i=0; i<(int)GLOBAL_ENUM.FUZZBALL_TOTAL; i++)
		{
			if(eggPets[i] == null)
			{
				return (int)i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returning from the sell dialog: when needDeleteFuzzball is set, the pet matching
	/// curSellingFuzzball is deleted and paid for by its state, and every other pet resumes.
	/// </summary>
	public void ResumeGameFromSell(bool needDeleteFuzzball)
	{
        eggHousePaused = false;
        Time.timeScale = savedTimescale;
		GameAudio gAudio = GameAudio.instance;
		gAudio.UnPauseAllSounds();
        myPauseElapsedTime += gEggHouseTime - myPauseStartTime;
        for(int i=0;i<(int)GLOBAL_ENUM.FUZZBALL_TOTAL;i++)
        {
            if (eggPets[i] != null)
            {
                if (needDeleteFuzzball && (curSellingFuzzball != null) && (curSellingFuzzball == eggPets[i]))
				{
					Fuzzball f = curSellingFuzzball.GetComponent<Fuzzball>();
					petAttr attr = f.getPetAttr();
					// Price by state: 1 or less pays 120, 2 pays 200, and anything higher pays
					// 400.
					if(attr.state <=1 )
					{
						eggLevelData.money += 120;
					}
					else if(attr.state <= 2)
					{
						eggLevelData.money += 200;
					}
					else
					{
						eggLevelData.money += 400;
					}					
					f.DeleteFuzzball();
					// Both static references are cleared and the slot is freed, so the pet cannot
					// be sold twice and the slot can take a new egg.
					curSellingFuzzball = null;
					curActiveFuzzball = null;
					eggPets[i] = null;
				}
				else
				{
                	Fuzzball efb=eggPets[i].GetComponent<Fuzzball>();
                	efb.ResumeFuzzball();
                	PackedSprite efs=eggPets[i].GetComponent<PackedSprite>();
                	efs.UnpauseAnim();
				}
            }
        }

        EgghouseItem[] items = FindObjectsOfType(typeof(EgghouseItem)) as EgghouseItem[];
        foreach (EgghouseItem item in items)
        {
            item.Resume();
        }
		
		for(int i=0; i<(int)GIVING.TOTAL; i++)
		{
			EgghouseItem storeItem = storeItems[i].GetComponent<EgghouseItem>();
			if(i==(int)GIVING.MILK)
			{
				storeItem.SetUiItemCount(eggLevelData.numMilk);
			}
			else if(i==(int)GIVING.FOOD)
			{
				storeItem.SetUiItemCount(eggLevelData.numPines);
			}
			else if(i==(int)GIVING.RATTLE)
			{
				storeItem.SetUiItemCount(eggLevelData.numRattle);
			}
			else if(i==(int)GIVING.EGG)
			{
				storeItem.SetUiItemCount(eggLevelData.numEggs);
			}
			else if(i==(int)GIVING.HONEY)
			{
				storeItem.SetUiItemCount(eggLevelData.numHoney);
			}
			else if(i==(int)GIVING.SHOWER)
			{
				storeItem.SetShowerAvailable(eggLevelData.hasShower);
			}
			else if(i==(int)GIVING.BOOK)
			{
				storeItem.SetBookAvailable(eggLevelData.hasBook);
			}
		}

		moneyAmountText.Text = eggLevelData.money.ToString ();
		SaveAllEgghouseProgress();

		EgghouseMenu gEggMenu = EgghouseMenu.instance;
		gEggMenu.BringInPanel("MenuPanel1");
	}

	public void ResumeGameFromGraduation()
	{
        eggHousePaused = false;
        Time.timeScale = savedTimescale;
        myPauseElapsedTime += gEggHouseTime - myPauseStartTime;
        for(int i=0;i<(int)GLOBAL_ENUM.FUZZBALL_TOTAL;i++)
        {
            if (eggPets[i] != null)
            {
				Fuzzball efb = eggPets[i].GetComponent<Fuzzball>();
				efb.ResumeFuzzball();
				PackedSprite efs = eggPets[i].GetComponent<PackedSprite>();
				efs.UnpauseAnim();
			}
		}
		
		EgghouseItem[] items = FindObjectsOfType(typeof(EgghouseItem)) as EgghouseItem[];
        foreach (EgghouseItem item in items)
        {
			item.Resume();
		}
		
		for(int i=0; i<(int)GIVING.TOTAL; i++)
		{
			EgghouseItem storeItem = storeItems[i].GetComponent<EgghouseItem>();
			if(i==(int)GIVING.MILK)
			{
				storeItem.SetUiItemCount(eggLevelData.numMilk);
			}
			else if(i==(int)GIVING.FOOD)
			{
				storeItem.SetUiItemCount(eggLevelData.numPines);
			}
			else if(i==(int)GIVING.RATTLE)
			{
				storeItem.SetUiItemCount(eggLevelData.numRattle);
			}
			else if(i==(int)GIVING.EGG)
			{
				storeItem.SetUiItemCount(eggLevelData.numEggs);
			}
			else if(i==(int)GIVING.HONEY)
			{
				storeItem.SetUiItemCount(eggLevelData.numHoney);
			}
			else if(i==(int)GIVING.SHOWER)
			{
				storeItem.SetShowerAvailable(eggLevelData.hasShower);
			}
			else if(i==(int)GIVING.BOOK)
			{
				storeItem.SetBookAvailable(eggLevelData.hasBook);
			}
		}

		moneyAmountText.Text = eggLevelData.money.ToString ();
		SaveAllEgghouseProgress();
	}

	/// <summary>
	/// Locks or unlocks every store item, except that in story mode SELL and HONEY stay locked
	/// whatever disabled says.
	/// </summary>
	public void LockAllItems(bool disabled)
	{
		for(int i=0; i<(int)GIVING.TOTAL; i++)
		{
			EgghouseItem storeItem = storeItems[i].GetComponent<EgghouseItem>();
            if (egghouseHasStoryLine && ((i == (int)GIVING.SELL) || (i == (int)GIVING.HONEY)))
            {
               storeItem.toggleLockState(true);
            }
            else
            {
                storeItem.toggleLockState(disabled);
            }
        }
	}

	/// <summary>
	/// Type 1 adds 10 and type 0 adds 30; any other type adds nothing, but progress is still saved
	/// and the label refreshed.
	/// </summary>
	public void AddMoney (Vector3 pos, int type)
	{
		if (type==1)
		{
			eggLevelData.money +=10;
		}
		else if (type==0)
		{
			eggLevelData.money+=30;
		}

		SaveAllEgghouseProgress();
		moneyAmountText.Text = eggLevelData.money.ToString ();
	}

    public bool canClickEgghouseMenuButton()
    {
        if (myEggGameStage == STAGE.NORMAL)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies counts and money back into the global save data and rewrites every pet slot. Empty
    /// slots get state -1, which ReadFromSaveData treats as empty, and type EGGSUSHI.
    /// </summary>
    public void SaveAllEgghouseProgress()
    {
		GameGlobals gGlobals = GameGlobals.instance;
		gGlobals.save_data.numHoney = eggLevelData.numHoney;
		gGlobals.save_data.numMilk = eggLevelData.numMilk;
		gGlobals.save_data.numPines = eggLevelData.numPines;
		gGlobals.save_data.hasShower = eggLevelData.hasShower;
		gGlobals.save_data.hasBook = eggLevelData.hasBook;
		gGlobals.save_data.numRattle = eggLevelData.numRattle;
		gGlobals.save_data.numEggs = eggLevelData.numEggs;
		gGlobals.save_data.money = eggLevelData.money;
		gGlobals.SetEarnings(eggLevelData.money);
		for(int i=0; i<(int)GLOBAL_ENUM.FUZZBALL_TOTAL; i++)
        {
            if (eggPets[i] != null)
            {
                gGlobals.save_data.fuzzballs[i] = eggPets[i].GetComponent<Fuzzball>().getPetAttr();
            }
            else 
            {
                gGlobals.save_data.fuzzballs[i].state = -1;
                gGlobals.save_data.fuzzballs[i].type = (int)Fuzzball.ANIMAL.EGGSUSHI;
            }
		}
        gGlobals.SaveGameData();
    }

    /// <summary>
    /// Does nothing if no object is tagged TutorialPanel; the title and key are text ids looked up
    /// through TextRef.
    /// </summary>
    private void bringNextTutorialMsg(string title, string key, bool contBtn, int y_high, float z)
    {
        TextRef tr = TextRef.instance;
        GameObject tObj = GameObject.FindGameObjectWithTag("TutorialPanel");
        if (tObj)
        {
            TutorialPanel tPanel = tObj.GetComponent<TutorialPanel>();
            tPanel.SlideToOffscreenNextMsg(tr.GetTextRef(title), tr.GetTextRef(key),contBtn, y_high, z);
        }
    }

    /// <summary>
    /// Places the arrow 1 left of and 0.6 above the item's background. For non-egg types the y
    /// comes from the RATTLE background, which equals every other background's y.
    /// </summary>
    public void ShowTutorial(EgghouseGame.GIVING type)
    {
        tutorialArrow.renderer.enabled = true;
        if (type == EgghouseGame.GIVING.EGG)
        {
            bringNextTutorialMsg("TXID_TITLE_EGGHOUSE_DROPEGG", "TXID_EGGHOUSE_DROPEGG", false, 1, 0f);
            arrow_script.SetPosition(new Vector3(storeItemBgs[(int)EgghouseGame.GIVING.EGG].transform.localPosition.x-1f, storeItemBgs[(int)EgghouseGame.GIVING.EGG].transform.localPosition.y+0.6f, -3f));
        }
        else
        {
            bringNextTutorialMsg("TXID_TITLE_EGGHOUSE_TUTORIAL", "TXID_EGGHOUSE_TUTORIAL", false, 1, 0f);
            arrow_script.SetPosition(new Vector3(storeItemBgs[(int)type].transform.localPosition.x-1f, storeItemBgs[(int)EgghouseGame.GIVING.RATTLE].transform.localPosition.y+0.6f, -3f));
        }
    }

    /// <summary>
    /// Does nothing outside story mode, so PauseGame can call it every time. The tutorial flag is
    /// saved only when setSave is true and a tutorial panel exists.
    /// </summary>
    public void HideTutorial(bool setSave)
    {
		if (!egghouseHasStoryLine) {
			return;
		}
		Debug.Log ("HideTutorial");
        if (tutorialArrow != null)
        {
            tutorialArrow.renderer.enabled = false;
        }

        GameObject tObj = GameObject.FindGameObjectWithTag("TutorialPanel");
        if (tObj)
        {
            TutorialPanel tPanel = tObj.GetComponent<TutorialPanel>();
            if (!tPanel.ifOffScreen())
            {
              tPanel.SlideToOffscreen();
            }

            GameGlobals gGlobals = GameGlobals.instance;
            if (setSave)
            {
                gGlobals.save_data.eggTutorial = true;
            }
        }
    }


    private void AnimateLabel(Vector3 pos, int v)
    {
        GameObject label =(GameObject)Instantiate(GuiLabelAnim,pos,Quaternion.identity);
        SpriteText sp = label.GetComponent<SpriteText>();
        sp.Text = "+" + v.ToString();
    }

    /// <summary>
    /// Fetches the reward singleton on first use and plays a fanfare before showing the award.
    /// </summary>
    private void DisplayStoryLineAward(float y, float z, string anim, string text)
    {
        if (mStoryLineReward == null)
        {
            mStoryLineReward = StoryLineReward.instance;
        }

        GameAudio gAudio = GameAudio.instance;
        GameAudio.AUDIODEF gDef = gAudio.Play2DSound("Fanfare", 1f);
        Debug.Log("Play Fanfare " + gDef);        

        mStoryLineReward.DisplayStoryLineAward(y, z, anim, text);
    }

    private void HideStoryLineAward()
    {
        mStoryLineReward.HideStoryLineAward();
    }

    /// <summary>
    /// True while no reward panel has been fetched, so the first DISPLAYSTORYLINE frame shows the
    /// award right away.
    /// </summary>
    private bool StoryLineAwardComplete()
    {
        bool ret = true;

        if (mStoryLineReward != null)
        {
            ret = mStoryLineReward.PresentStoryLineComplete();
        }

        return ret;
    }

    private void ResetStoryLineAcceptButton()
    {
        accept_storyline_button = false;
    }

    private bool GetStoryLineAcceptButton()
    {
        return accept_storyline_button;
    }

    /// <summary>
    /// Public hook that lets Update leave COMPLETESTORYLINE; it is cleared again each time the
    /// award is shown.
    /// </summary>
    public void SetStoryLineAcceptButton()
    {
        accept_storyline_button = true;
    }

    private void DisplayGraduationReward(float y, float z, int anim, string text)
    {
        if (mGraduationReward == null)
        {
            mGraduationReward = GraduationReward.instance;
        }

        mGraduationReward.DisplayReward(y, z, anim, text);
    }

    private void HideGraduationReward()
    {
        mGraduationReward.HideReward();
    }

    /// <summary>
    /// As with the story award, returns true until the graduation reward instance has been fetched,
    /// after which PresentComplete decides.
    /// </summary>
    private bool GraduationRewardComplete()
    {
        bool ret = true;

        if (mGraduationReward != null)
        {
            ret = mGraduationReward.PresentComplete();
        }

        return ret;
    }

    private void ResetGraduationAcceptButton()
    {
        accept_graduation_button = false;
    }

    private bool GetGraduationAcceptButton()
    {
        return accept_graduation_button;
    }

    /// <summary>
    /// Public hook that lets Update leave COMPLETEGRADUATION and pay out the reward.
    /// </summary>
    public void SetGraduationAcceptButton()
    {
        accept_graduation_button = true;
    }
}
