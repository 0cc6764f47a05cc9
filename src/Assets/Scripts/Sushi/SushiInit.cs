using UnityEngine;
using System.Collections;

/*==============================================================
	SushiInit

	- Runs a day of the Sushi or the Juice restaurant (one script
	  set, SushiInfo.JuiceGameActive tells which):
	  set up the day -> intro calendar -> the day on GlobalData's
	  clock -> outro (bonus gift, story line award, outro calendar,
	  quest award) -> next day, replay, store or town.
	- A new day (next day, replay, back from the store) loads the
	  level again, so every object of the day is made afresh.
	- The day's results are kept when the player leaves the outro
	  (next day, replay, store, exit): the level number (sushi_ or
	  juice_level_number, free play counter) and the profile save.
	  The day's earnings go to the wallet as soon as the day is
	  passed, so the store of the calendar can spend them.
==============================================================*/
public class SushiInit : MonoBehaviour
{
	public static SushiInit instance = null;

	// The end of the day, step by step
	public enum OUTROSEQ
	{
		OUTRO_NONE = 0,
		OUTRO_GIFT,			// the bonus chair gift is shown (SushiGift)
		OUTRO_BONUS,		// the gift is over (set by SushiGift): the story line award next
		OUTRO_STORYLINE,	// story line award shown, waiting for its accept button
		OUTRO_PANEL,		// bring in the outro calendar
		OUTRO_CALENDAR,		// outro calendar shown: the player's buttons, or the quest chest
		OUTRO_QUEST,		// the quest chest opened (set by SushiGameMenu): show the quest award
		OUTRO_QUESTAWARD,	// quest award shown, waiting for its accept button
		OUTRO_DONE			// the calendar's buttons decide what comes next
	}

	private enum DAYSTATE
	{
		SETUP,		// the level was just built
		INTRO,		// intro calendar, waiting for Continue
		PLAYING,	// the day runs
		OUTRO,		// the day is over
		LEAVING		// loading a level
	}

	private const int MAX_INLINE = 5;						// places in the line (SushiInfo inline positions)
	private const string NEXTDAY_MARKER = "SushiInitNextDay";	// kept over the level load: start the day straight away
	private const float AWARD_Y = 10f;
	private const float AWARD_Z = -95f;

	private GameHub.LevelType load_type = GameHub.LevelType.Sushi;
	private bool load_type_set = false;
	private int current_level = 0;
	private SushiManager.GENINFODEF level_info = null;
	private DAYSTATE day_state = DAYSTATE.SETUP;
	private OUTROSEQ outro_step = OUTROSEQ.OUTRO_NONE;
	private int customer_delay = 0;
	private bool day_passed = false;
	private bool storyline_finished = false;
	private bool result_pending = false;
	private string story_anim = string.Empty;
	private string story_congrats = string.Empty;
	private int[] charms_before = new int[4];

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		SushiInfo sushi_info = SushiInfo.instance;
		GameHub hub = GameHub.instance;

		// Sushi or Juice: the level GameHub loaded, else the scene's SushiInfo
		if (!load_type_set)
		{
			if (hub != null && (hub.currentLevel == GameHub.LevelType.Sushi || hub.currentLevel == GameHub.LevelType.Juice))
			{
				load_type = hub.currentLevel;
			}
			else
			{
				load_type = sushi_info.JuiceGameActive ? GameHub.LevelType.Juice : GameHub.LevelType.Sushi;
			}
		}
		sushi_info.JuiceGameActive = (load_type == GameHub.LevelType.Juice);

		current_level = ReadCurrentLevel();
		GameAudio.instance.PlayMusic(IsJuice() ? "JuiceMusic" : "SushiMusic", 1.0f);

		SetupDay();
		StartCoroutine("FinishSetup");
	}

#region level and type
	public int GetCurrentLevel()
	{
		return current_level;
	}

	/*==============================================================
		SetLoadType
		- Sushi or Juice (SushiInfo.JuiceGameActive follows)
		- Once the level runs (the restaurant store closed), loads
		  the level again so the new purchases are there, with the
		  intro calendar
	==============================================================*/
	public void SetLoadType(GameHub.LevelType type)
	{
		load_type = type;
		load_type_set = true;

		SushiInfo sushi_info = SushiInfo.instance;
		if (sushi_info != null)
		{
			sushi_info.JuiceGameActive = (type == GameHub.LevelType.Juice);
		}

		if (day_state == DAYSTATE.INTRO || day_state == DAYSTATE.OUTRO)
		{
			ReloadLevel(false);
		}
	}

	private bool IsJuice()
	{
		return load_type == GameHub.LevelType.Juice;
	}

	private GAMETYPE GameType()
	{
		return IsJuice() ? GAMETYPE.JUICE : GAMETYPE.SUSHI;
	}

	// The day to play: the profile's level, free play goes round the last days
	private int ReadCurrentLevel()
	{
		GameGlobals global_game = GameGlobals.instance;
		int level;

		if (global_game.GetRandomLevel())
		{
			int played = IsJuice() ? global_game.GetCurrentFreeplayJuiceLevel() : global_game.GetCurrentFreeplaySushiLevel();
			int days = SushiLevelDef.DAY_COUNT - SushiLevelDef.FREEPLAY_FIRST_DAY;
			return SushiLevelDef.FREEPLAY_FIRST_DAY + played % days;
		}

		level = IsJuice() ? global_game.save_data.juice_level_number : global_game.save_data.sushi_level_number;
		if (level >= SushiLevelDef.DAY_COUNT)
		{
			level = SushiLevelDef.DAY_COUNT - 1;	// all done: the last day again
		}
		if (level < 0)
		{
			level = 0;
		}
		return level;
	}
#endregion

#region day setup
	/*==============================================================
		SetupDay
		- Builds the day from its GENINFODEF, in the order the
		  parts need each other:
		  clock (GenerateCustomers spreads customers over its
		  length) -> manager lists -> store (servings, the dish
		  lists that counters and customers' orders use) ->
		  chairs (their colours) -> plates -> counter items ->
		  trash -> food processors -> chefs (sushi first: training
		  asks for chef 0) -> customers (last: their orders read
		  the store, colours, sides and the level)
	==============================================================*/
	private void SetupDay()
	{
		SushiLevelDef levels = SushiLevelDef.instance;
		SushiManager manager = SushiManager.instance;
		GlobalData global_data = GlobalData.instance;
		RandomGen randomizer = RandomGen.instance;

		level_info = levels.GetLevelInfo(current_level);
		levels.ResetLevelStatus(current_level);

		// the same day plays out the same way
		randomizer.EnableRandom(true);
		randomizer.SetSeed((ulong)current_level);

		// The day clock: day_length in ticks, counting down to 0
		global_data.setGamePause(true);
		global_data.setPrepActive(false);
		global_data.setFracTime(0.0f);
		global_data.setClockTicks(0);
		global_data.setDayStart(level_info.day_start * 3600);	// clock seconds at the opening
		global_data.setDayAdjust(level_info.day_length * 3600);	// clock seconds of a whole day
		global_data.setDayLength(level_info.game_day_length);
		global_data.setDayTime(level_info.game_day_length);
		global_data.setLastAction(SushiCustomer.CustomerAction.none);
		global_data.setLastActionCounter(0);
		customer_delay = 0;

		manager.resetManager();
		SushiStore.instance.initStore(level_info);
		manager.GenerateChairs(level_info);
		SushiFood.instance.GenerateFoodItems(level_info);
		SushiCounter.instance.InitCounterItems(level_info);
		SushiTrash.instance.GenerateTrash();
		manager.GenerateFoodProcessors(level_info);

		manager.GenerateChef(SushiChef.ChefType.Sushi);
		if (IsJuice() || level_info.dessert_available > 0)
		{
			manager.GenerateChef(SushiChef.ChefType.Teppan);
		}
		if (!IsJuice() && level_info.waiter_available)
		{
			manager.GenerateChef(SushiChef.ChefType.Waiter);
		}

		manager.GenerateCustomers(level_info);
	}

	// The move nodes and backdrops register in their Start: after that, the route data and the backdrop
	private IEnumerator FinishSetup()
	{
		yield return null;

		SushiManager manager = SushiManager.instance;

		SushiMovement.instance.CreateNodeData();
		for (int i = 0; i < manager.getBackdropCount(); i++)
		{
			manager.getBackdrop(i).InitialiseBackdrop(level_info);
		}
		UpdateClock();

		ScreenFade fader = ScreenFade.instance;
		fader.FadeIn(0.8f, 0.3f, true, false);

		GameObject marker = GameObject.Find(NEXTDAY_MARKER);
		if (marker != null)
		{
			Destroy(marker);
			BeginDay();
		}
		else
		{
			day_state = DAYSTATE.INTRO;
			SushiGameMenu.instance.BringIntroPanel();
		}
	}
#endregion

#region calendar buttons
	/*==============================================================
		StartDay
		- Continue of the intro calendar when it need not load
		  the level (introButton.noReloadGame): closes the
		  calendar and opens the restaurant
		- After the outro it is StartNextDay
	==============================================================*/
	public void StartDay()
	{
		if (day_state == DAYSTATE.INTRO)
		{
			BeginDay();
		}
		else if (day_state == DAYSTATE.OUTRO)
		{
			ReloadLevel(true);
		}
	}

	/*==============================================================
		StartNextDay
		- Continue after the outro: keeps the day's results and
		  loads the level with the next day, which starts at once
	==============================================================*/
	public void StartNextDay()
	{
		StartDay();
	}

	/*==============================================================
		ReplayDay
		- Replay after a failed day: the same day again (the level
		  number only moves on a passed day)
	==============================================================*/
	public void ReplayDay()
	{
		StartDay();
	}

	/*==============================================================
		ExitToTown
		- Exit of the calendar: keeps the day's results, back to
		  the town map
	==============================================================*/
	public void ExitToTown()
	{
		if (!LeaveLevel())
		{
			return;
		}

		GameAudio game_audio = GameAudio.instance;
		game_audio.StopAllSounds();
		game_audio.Play2DSound("Beep7", 1.0f);

		GameGlobals global_game = GameGlobals.instance;
		global_game.SetTownMapLoadingFlag(true);
		global_game.SetActiveCharm(string.Empty);

		ScreenFade fader = ScreenFade.instance;
		fader.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
		fader.FadeOut(0.8f, 0.0f, false, true, false);

		GameHub.instance.LoadNextLevel(GameHub.LevelType.Main);
	}

	/*==============================================================
		PauseDay
		- For a pause menu: stops or goes on with the day
	==============================================================*/
	public void PauseDay(bool pause)
	{
		if (day_state != DAYSTATE.PLAYING)
		{
			return;
		}
		GlobalData global_data = GlobalData.instance;
		global_data.setGamePause(pause);
		global_data.setClockTicks(0);
		if (pause)
		{
			SushiControls.instance.StopDraggingCustomer();
		}
	}

	// Load the level again; start_day: begin the day without the intro calendar
	private void ReloadLevel(bool start_day)
	{
		if (!LeaveLevel())
		{
			return;
		}

		if (start_day)
		{
			GameObject marker = new GameObject(NEXTDAY_MARKER);
			DontDestroyOnLoad(marker);

			ScreenFade fader = ScreenFade.instance;
			fader.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
			fader.FadeOut(0.5f, 0.0f, false, true, false);
		}

		GameHub.instance.LoadNextLevel(load_type);
	}

	private bool LeaveLevel()
	{
		if (day_state == DAYSTATE.LEAVING)
		{
			return false;
		}
		day_state = DAYSTATE.LEAVING;

		GlobalData global_data = GlobalData.instance;
		global_data.setGamePause(true);
		global_data.setClockTicks(0);

		SaveDayResults();

		SushiMovement.instance.ClearMoveNodes();
		SushiGameMenu menu = SushiGameMenu.instance;
		menu.StopQuestDisplay();
		menu.DisableAllButtons();
		return true;
	}
#endregion

#region the day
	private void BeginDay()
	{
		SushiGameMenu menu = SushiGameMenu.instance;
		GlobalData global_data = GlobalData.instance;
		GameGlobals global_game = GameGlobals.instance;

		day_state = DAYSTATE.PLAYING;

		menu.StopQuestDisplay();
		menu.DisableAllButtons();
		menu.BringInPanel("MenuPanel1");
		menu.EnableMenuButton(true);

		CharmDisplay charm = CharmDisplay.instance;
		if (charm != null && global_game.GetActiveCharm() != string.Empty)
		{
			charm.DisplayCharm();
		}

		customer_delay = 0;
		global_data.setFracTime(0.0f);
		global_data.setClockTicks(0);
		global_data.setGamePause(false);
	}

	private void Update()
	{
		if (outro_step == OUTROSEQ.OUTRO_QUEST)
		{
			ShowQuestAward();
		}

		switch (day_state)
		{
		case DAYSTATE.PLAYING:
			UpdateDay();
			break;
		case DAYSTATE.OUTRO:
			UpdateOutro();
			break;
		}
	}

	/*==============================================================
		UpdateDay
		- GlobalData's clock: frame time -> ticks for everyone
		- The day clock and the customers wait while a training
		  panel or the preparation mini game is up
		- The day is over when no customer is left to come or in
		  the restaurant; at closing time those still to come go
	==============================================================*/
	private void UpdateDay()
	{
		GlobalData global_data = GlobalData.instance;
		SushiManager manager = SushiManager.instance;
		SushiTraining training = SushiTraining.instance;

		if (global_data.getGamePause())
		{
			global_data.setClockTicks(0);
			return;
		}

		global_data.adjustFracTime(GameClock.instance.getClockDelta());
		int ticks = global_data.CalculateTicks();

		bool held = global_data.getPrepActive() || (training != null && training.getTutorialMode());
		if (!held && ticks > 0)
		{
			if (customer_delay > 0)
			{
				customer_delay = Mathf.Max(0, customer_delay - ticks);
			}
			if (global_data.getDayTime() > 0)
			{
				global_data.adjustDayTime(-ticks);
				if (global_data.getDayTime() == 0)
				{
					CloseRestaurant();
				}
			}
			ReleaseCustomer();
		}
		UpdateClock();

		if (manager.GetWaitingCustomerCount() == 0 && manager.getCustomerCount() == 0)
		{
			EndDay();
		}
	}

	// The clock: opening hour plus the part of the day gone
	private void UpdateClock()
	{
		SushiClock clock = SushiClock.instance;
		GlobalData global_data = GlobalData.instance;

		if (clock == null)
		{
			return;
		}
		int length = global_data.getDayLength();
		float gone = (length > 0) ? (float)(length - global_data.getDayTime()) / length : 0.0f;
		clock.UpdateDisplay(global_data.getDayStart() + (int)(gone * global_data.getDayAdjust()));
	}

	/*==============================================================
		SetCustomerDelay
		- No new customer for delay ticks (one just left)
	==============================================================*/
	public void SetCustomerDelay(int delay)
	{
		if (delay > customer_delay)
		{
			customer_delay = delay;
		}
	}

	/*==============================================================
		ReleaseCustomer
		- The next generated customer comes in when their time
		  has come and there is room: Sushi, a place in the line
		  (the player drags them to a chair); Juice, a free chair
		  (they sit down by themselves)
	==============================================================*/
	private void ReleaseCustomer()
	{
		SushiManager manager = SushiManager.instance;
		GlobalData global_data = GlobalData.instance;

		if (customer_delay > 0)
		{
			return;
		}

		SushiManager.GENCUSTOMERDEF next = manager.GetWaitingCustomer();
		if (next == null)
		{
			return;
		}

		int time_gone = global_data.getDayLength() - global_data.getDayTime();
		if (time_gone < next.time)
		{
			return;
		}

		SushiChair chair = null;
		if (IsJuice())
		{
			chair = FindFreeChair();
			if (chair == null)
			{
				return;
			}
		}
		else
		{
			manager.updateInlines();		// drops those who left the line
			if (manager.getFirstTimeInlineCount() >= MAX_INLINE)
			{
				return;
			}
		}

		manager.RemoveWaitingCustomer(next);
		next.triggered = true;

		SushiCustomer customer = next.customer;
		manager.addCustomer(customer);
		customer.noUpdates = false;

		if (IsJuice())
		{
			customer.transform.position = new Vector3(chair.transform.position.x, chair.transform.position.y, chair.transform.position.z - 1.0f);
			customer.SitCustomerOnChair(chair);
		}
		else
		{
			customer.PlayCustomerAnim(SushiCustomer.CustomerAnimation.Stand);
			customer.getNextShoppingItem(true);		// "Sushi" or "Teppan": into the line
			manager.updateInlines();
		}

		GameAudio.instance.Play2DSound("OpenDoor", 1.0f);
	}

	private SushiChair FindFreeChair()
	{
		SushiManager manager = SushiManager.instance;

		int count = manager.getChairCount();
		for (int i = 0; i < count; i++)
		{
			SushiChair chair = manager.getChair(i);
			if (!manager.SeatOccupied(ref chair))
			{
				return chair;
			}
		}
		return null;
	}

	// Closing time: the customers still to come stay away
	private void CloseRestaurant()
	{
		SushiManager manager = SushiManager.instance;

		int count = manager.GetWaitingCustomerCount();
		for (int i = 0; i < count; i++)
		{
			SushiManager.GENCUSTOMERDEF waiting = manager.GetWaitingCustomer();
			waiting.customer.deleteExtras();
			Destroy(waiting.customer.gameObject);
			manager.RemoveWaitingCustomer(waiting);
		}
		manager.ClearCustomers(level_info);
	}

	/*==============================================================
		EndDay
		- Goals, story line, wallet, bonus chair; then the outro
	==============================================================*/
	private void EndDay()
	{
		GlobalData global_data = GlobalData.instance;
		GameGlobals global_game = GameGlobals.instance;
		SushiLevelDef levels = SushiLevelDef.instance;
		SushiManager manager = SushiManager.instance;

		day_state = DAYSTATE.OUTRO;
		global_data.setGamePause(true);
		global_data.setClockTicks(0);
		SushiControls.instance.StopDraggingCustomer();
		SushiGameMenu.instance.EnableMenuButton(false);

		bool freeplay = global_game.GetRandomLevel();
		day_passed = freeplay || levels.CheckAllGoalsComplete();

		// story line: congratulation texts of the day first, then the next task
		storyline_finished = false;
		StoryLine story = global_game.currentStoryLine;
		if (day_passed && !freeplay && !story.isGameComplete())
		{
			story_congrats = story.getStoryCongratText(GameType(), current_level);
			story_anim = story.getStoryCongratAnim(GameType(), current_level);
			storyline_finished = story.AdvanceStoryLine(GameType(), current_level, true);
			if (storyline_finished)
			{
				story.SetupStoryLine(global_game.save_data.curTaskId);
			}
		}

		if (day_passed)
		{
			uint earned = levels.GetItemValue(current_level, "Goal_Status", "Earnings");
			global_game.SetEarnings(global_game.GetEarnings() + (int)earned);
		}
		result_pending = true;

		if (day_passed && levels.BonusRewardEarned(SushiLevelDef.BONUS_CHAIR) && GiveBonusChair())
		{
			manager.DisplayGift("Chair", "TXID_BONUSCHAIR");
			outro_step = OUTROSEQ.OUTRO_GIFT;		// SushiGift sets OUTRO_BONUS when done
		}
		else
		{
			outro_step = OUTROSEQ.OUTRO_BONUS;
		}
	}

	// One more chair of the restaurant's (the first one not there yet); false when all are there
	private bool GiveBonusChair()
	{
		GameGlobals global_game = GameGlobals.instance;
		string item = IsJuice() ? "DessertChairs" : "SushiChairs";

		int available = global_game.GetItemAvailable(IsJuice(), item);
		if (available == global_game.GetMaxItemAvailable(IsJuice(), item))
		{
			return false;
		}

		for (int i = 0; i < 5; i++)
		{
			int bit = 1 << i;
			if ((available & bit) == 0)
			{
				available |= bit;
				break;
			}
		}

		if (IsJuice())
		{
			global_game.SetJuiceAvailable(item, available);
		}
		else
		{
			global_game.SetSushiAvailable(item, available);
		}
		return true;
	}

	// The level number moves on with a passed day (the last one sets the town map's congratulations: 2 Sushi, 3 Juice); then the profile is saved
	private void SaveDayResults()
	{
		GameGlobals global_game = GameGlobals.instance;

		if (result_pending)
		{
			result_pending = false;
			if (day_passed)
			{
				SaveData data = global_game.save_data;
				if (global_game.GetRandomLevel())
				{
					if (IsJuice())
					{
						data.freeplay_juice_level++;
					}
					else
					{
						data.freeplay_sushi_level++;
					}
				}
				else if (IsJuice())
				{
					if (data.juice_level_number < SushiLevelDef.DAY_COUNT)
					{
						data.juice_level_number++;
						if (data.juice_level_number == SushiLevelDef.DAY_COUNT)
						{
							global_game.setCompleteCongratsFlag(3);		// the town map's "last day" congratulations
						}
					}
				}
				else
				{
					if (data.sushi_level_number < SushiLevelDef.DAY_COUNT)
					{
						data.sushi_level_number++;
						if (data.sushi_level_number == SushiLevelDef.DAY_COUNT)
						{
							global_game.setCompleteCongratsFlag(2);
						}
					}
				}
			}
		}

		SushiTraining training = SushiTraining.instance;
		if (training != null)
		{
			training.UpdateTrainingFlags();
		}
		global_game.SaveGameData();
	}
#endregion

#region outro
	/*==============================================================
		SetOutroStep
		- SushiGift: OUTRO_BONUS when the gift is gone
		- SushiGameMenu: OUTRO_QUEST when the quest chest opened
	==============================================================*/
	public void SetOutroStep(OUTROSEQ step)
	{
		outro_step = step;
	}

	private void UpdateOutro()
	{
		SushiManager manager = SushiManager.instance;
		SushiGameMenu menu = SushiGameMenu.instance;

		switch (outro_step)
		{
		case OUTROSEQ.OUTRO_BONUS:
			if (storyline_finished)
			{
				manager.DisplayStoryLineReward(AWARD_Y, AWARD_Z, story_anim, story_congrats);
				outro_step = OUTROSEQ.OUTRO_STORYLINE;
			}
			else
			{
				outro_step = OUTROSEQ.OUTRO_PANEL;
			}
			break;

		case OUTROSEQ.OUTRO_PANEL:
			SushiOutroLevelText level_text = SushiOutroLevelText.instance;
			if (level_text != null)
			{
				level_text.GenerateText(current_level);
			}
			// the outro calendar advances the town quest: see which charm it gives
			int[] charms = GameGlobals.instance.save_data.numSpecials;
			for (int i = 0; i < charms_before.Length && i < charms.Length; i++)
			{
				charms_before[i] = charms[i];
			}
			outro_step = OUTROSEQ.OUTRO_CALENDAR;
			menu.BringOutroPanel(storyline_finished);
			break;
		}
	}

	// The quest is done: its award (the charm it gave)
	private void ShowQuestAward()
	{
		SushiManager manager = SushiManager.instance;
		TextRef text_ref = TextRef.instance;
		int[] charms = GameGlobals.instance.save_data.numSpecials;

		string anim = QUEST_REWARD.CHEST.ToString();
		string text = text_ref.GetTextRef("TXID_QUEST") + " " + text_ref.GetTextRef("TXID_COMPLETED");
		for (int i = 0; i < charms_before.Length && i < charms.Length; i++)
		{
			if (charms[i] > charms_before[i])
			{
				anim = ((QUEST_REWARD)i).ToString();
				text = text + "\n" + text_ref.GetTextRef("TXID_CHARMBONUS");
				charms_before[i] = charms[i];
				break;
			}
		}

		outro_step = OUTROSEQ.OUTRO_QUESTAWARD;
		manager.DisplayQuestAward(new Vector3(0.0f, AWARD_Y, AWARD_Z), new Vector3(0.0f, -18.0f, -0.1f), new Vector3(0.0f, -42.0f, -0.1f), anim, text);
	}

	/*==============================================================
		AcceptGiftButton
		- The accept button of the story line or quest award
		  (acceptButton btnType 0)
	==============================================================*/
	public void AcceptGiftButton()
	{
		SushiManager manager = SushiManager.instance;

		if (outro_step == OUTROSEQ.OUTRO_STORYLINE && manager.StoryLineRewardComplete())
		{
			GameAudio.instance.Play2DSound("Beep4", 1.0f);
			manager.HideStoryLineAward();
			outro_step = OUTROSEQ.OUTRO_PANEL;
		}
		else if (outro_step == OUTROSEQ.OUTRO_QUESTAWARD && manager.QuestAwardComplete())
		{
			GameAudio.instance.Play2DSound("Beep4", 1.0f);
			SushiGameMenu.instance.MakeQuestZFront(false);
			outro_step = OUTROSEQ.OUTRO_DONE;
			manager.HideQuestAward();		// SushiGameMenu.ShowAfterQuestEffects: the charm flies to the chest
			StartCoroutine("QuestAwardDone");
		}
	}

	// After a quest nothing of SushiGameMenu's brings the outro buttons (Continue, Exit): once the charm has flown
	private IEnumerator QuestAwardDone()
	{
		yield return new WaitForSeconds(1.0f);
		SushiGameMenu.instance.StartCoroutine("DelayEnableOutroButton");
	}
#endregion
}
