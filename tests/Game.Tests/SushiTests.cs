using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Levels Sushi and Juice: a restaurant day from the town map's buttons, through the console's host calls.
public class SushiTests
{
	// A new profile past the town's guided tour (and as setup leaves it), saved; the game started again on
	// it, from the title to the town map and its restaurant button.
	static Play Restaurant(string mapButton, Action<SaveData> setup = null)
	{
		// The Play is not disposed here; the caller's using block disposes it.
		Play play = new Play();
		play.NewProfile("Ann");
		SaveData data = GameGlobals.instance.save_data;
		data.town_training = true;
		// setup runs before the save, so its changes are in the file the restart loads.
		if (setup != null) setup(data);
		GameGlobals.instance.SaveGameData();
		play.Restart();
		play.Do("run 1000", "click btnLoading", "run 60", "click btnAdventure", "run 200", "click " + mapButton, "run 200");
		return play;
	}

	// Runs the game 10 frames at a time until what `look PART` shows contains TEXT.
	static string Until(Play play, string part, string text, int frames)
	{
		// With frames = 600 it looks 61 times, at 0, 10, … 600 frames, before failing.
		for (int i = 0; i <= frames; i += 10)
		{
			string seen = play.Look(part);
			if (seen.Contains(text)) return seen;
			play.Do("run 10");
		}
		// The failure message carries the whole screen's look, to show where the game stopped.
		Assert.Fail("no \"" + text + "\" in look " + part + " after " + frames + " frames; look:\n" + play.Look(""));
		// Assert.Fail throws; this return only satisfies the method's string type.
		return null;
	}

	static void UntilGone(Play play, string part, int frames)
	{
		// An empty look means the part is gone.
		for (int i = 0; i <= frames && play.Look(part) != ""; i += 10) play.Do("run 10");
		Assert.Equal("", play.Look(part));
	}

	// Seats the customer, has the chef make, plate and deliver what the menu orders, collects the tip.
	// With training panels (seat, order, plate, deliver, tip), each step waits for its panel to show.
	static void ServeSushi(Play play, string customer, string chair, params string[] panels)
	{
		Until(play, customer, "inline sushi", 3000);
		Panel(play, panels, 0);
		play.Do("drag " + customer + " " + chair);
		// The dish is read from the menu's text. "[menu Order Lobster]" gives Lobster, and the
		// counter to click is then CounterLobster.
		string dish = Regex.Match(Until(play, "Menu_" + customer, "[menu Order ", 900), @"\[menu Order ([A-Za-z]+)\]").Groups[1].Value;
		Panel(play, panels, 1);
		play.Do("click Counter" + dish);
		Until(play, "Plate1", "[plate " + dish + "]", 900);
		Panel(play, panels, 2);
		play.Do("click Plate1");
		Until(play, "SushiChef(Clone)", ": " + dish, 600);
		Panel(play, panels, 3);
		play.Do("click Menu_" + customer);
		Until(play, customer, "eat " + dish, 600);
		Until(play, "Menu_" + customer, "[menu Pay]", 900);
		Panel(play, panels, 4);
		play.Do("click Menu_" + customer);
		UntilGone(play, customer, 600);
	}

	// Waits for the training panel of a step to show its text (its step's controls are on from then)
	static void Panel(Play play, string[] panels, int step)
	{
		// With fewer panels than steps the wait is skipped, so ServeSushi without panels never
		// waits. A quote in the look means the panel's text is showing.
		if (panels.Length > step) Until(play, panels[step] + "/TextBackground/OtherText", "\"", 600);
	}

	static void PressTrainingButton(Play play, string panel)
	{
		// Only an enabled button reads exactly "[button]"; a disabled one reads "[button,
		// disabled]".
		Until(play, panel + "/Button", "[button]", 1200);
		play.Do("click " + panel + "/Button");
		UntilGone(play, panel + "/Button", 60);
	}

	static int Money(Play play)
	{
		// Read from the saved file, so this shows what was saved rather than what is in memory.
		return int.Parse(Regex.Match(play.Profile("Ann"), @"<money>(\d+)</money>").Groups[1].Value);
	}

	static void StoreStepsDone(SaveData data, int steps)
	{
		// Marks steps 0 to steps - 1 done, in order.
		for (int i = 0; i < steps; i++) data.sushi_training[i] = true;
	}

	// The first day, with its training: two customers seated, served and paid; the outro shows the
	// earnings against the goal; leaving for the town keeps the next day and the money in the profile.
	[Fact]
	public void ASushiDayServesCustomersAndTheProfileKeepsTheNextDayAndTheEarnings()
	{
		using (Play play = Restaurant("btnSushi"))
		{
			Assert.Equal("Sushi", Application.loadedLevelName);
			Until(play, "CalendarIntro", "Goal: Earn $150", 300);
			Until(play, "BtnContinue", "[button]", 300);
			play.Do("click BtnContinue");
			PressTrainingButton(play, "TrainingPanel1");
			// The five panels come in the order seat, order, plate, deliver, tip.
			ServeSushi(play, "customer_0", "SushiChair3", "TrainingPanel2", "TrainingPanel3", "TrainingPanel4", "TrainingPanel5", "TrainingPanel6");
			PressTrainingButton(play, "TrainingPanel7");
			PressTrainingButton(play, "TrainingPanelTrash");
			// The second customer is served after the training, with no panels.
			ServeSushi(play, "customer_1", "SushiChair1");

			string outro = Until(play, "CalendarOutro", "PASSED", 9000);
			int earned = int.Parse(Regex.Match(outro, @"Earned \$(\d+)").Groups[1].Value);
			Assert.True(earned >= 150, outro);
			Until(play, "outroContinue", "[button]", 600);
			play.Do("click outroContinue");
			// "Day  2" has two spaces, as the calendar writes it.
			Until(play, "CalendarIntro/TitleText", "Day  2", 300);
			Until(play, "BtnExit", "[button]", 300);
			play.Do("click BtnExit", "run 120");

			Assert.Equal("Main", Application.loadedLevelName);
			// The saved number is one less than the calendar's day: after Day 1 it is 1, for Day
			// 2.
			Assert.Contains("<sushi_level_number>1</sushi_level_number>", play.Profile("Ann"));
			// The money equals the day's earnings, so the new profile started with none.
			Assert.Equal(earned, Money(play));
		}
	}

	// A juice day with iced drinks: the juice is made, put in the blender and taken out cold,
	// delivered, drunk and paid; the day counts the iced drink for its goal.
	[Fact]
	public void AJuiceDayServesAnIcedDrinkThroughTheBlender()
	{
		using (Play play = Restaurant("btnJuice", d => {
			d.curTaskId = 7;
			d.juice_level_number = 16;
			for (int i = 0; i < 4; i++) d.juice_training[i] = true;	// the store's training
		}))
		{
			Assert.Equal("Juice", Application.loadedLevelName);
			Until(play, "CalendarIntro", "Goal: Serve 2 Iced Drinks", 300);
			play.Do("click BtnContinue");
			string fruit = Regex.Match(Until(play, "Menu_customer_0", "(processed)", 900), @"Order ([A-Za-z]+)").Groups[1].Value;
			string[] panels = { "TrainingPanelBlender1", "TrainingPanelBlender2", "TrainingPanelBlender3", "TrainingPanelBlender4", "TrainingPanelBlender5" };
			Panel(play, panels, 0);
			play.Do("click Counter" + fruit);
			Until(play, "Plate1", "[plate " + fruit + "]", 900);
			Panel(play, panels, 1);
			play.Do("click Plate1");
			Until(play, "JuiceTeppanChef", ": " + fruit, 600);
			Panel(play, panels, 2);
			play.Do("click Blender1");
			Until(play, "Blender1", "[blender busy]", 600);
			Until(play, "Blender1", "[blender done]", 600);
			Panel(play, panels, 3);
			play.Do("click Blender1");
			Until(play, "Blender1", "[blender]", 600);
			Panel(play, panels, 4);
			play.Do("click Menu_customer_0");
			Until(play, "customer_0", "eat " + fruit, 600);
			Until(play, "Menu_customer_0", "[menu Pay]", 900);
			play.Do("click Menu_customer_0");
			UntilGone(play, "customer_0", 600);

			Assert.NotEqual("SushiTipTotal \"0\"", play.Look("SushiTipTotal"));
			// Day 16 counts one iced drink toward its goal of 2.
			Assert.Equal(1u, SushiLevelDef.instance.GetItemValue(16, "Goal_Status", "Blender"));
		}
	}

	// A dish runs out; the chef prepares more on the board: a wrong dish fails and leaves it empty,
	// the right one fills it again.
	[Fact]
	public void PreparingTheWrongDishFailsAndTheRightOneRefillsIt()
	{
		using (Play play = Restaurant("btnSushi", d => {
			d.sushi_level_number = 12;
			d.sushi_lobster = 1;				// one serving: the first one empties it
			d.sushi_prep_training = true;
			StoreStepsDone(d, 8);				// store and preparation training
		}))
		{
			play.Do("click BtnContinue", "run 30", "click CounterLobster");
			// The single lobster has been used, so the counter shows 0.
			Until(play, "CounterLobster", "[counter Lobster 0]", 600);
			// The chef must be idle before the board can be opened to prepare.
			Until(play, "SushiChef(Clone)", "idle", 600);

			play.Do("click CounterLobster");
			Until(play, "SushiPrep/PrepName", "\"", 600);
			// If the board opens on Lobster, one move right makes the chop a wrong dish.
			if (play.Look("SushiPrep/PrepName").Contains("Lobster")) play.Do("click PrepRight", "run 5");
			play.Do("click PrepChop");
			Until(play, "SushiPrep/PrepResult", "[Incorrect]", 60);
			UntilGone(play, "SushiPrep/PrepChop", 200);
			Assert.Contains("[counter Lobster 0]", play.Look("CounterLobster"));

			play.Do("click CounterLobster");
			Until(play, "SushiPrep/PrepName", "\"", 600);
			// At most five moves right to reach Lobster.
			for (int i = 0; i < 5 && !play.Look("SushiPrep/PrepName").Contains("Lobster"); i++) play.Do("click PrepRight", "run 5");
			// The second chop lands while the result is showing.
			play.Do("click PrepChop", "run 2", "click PrepChop");
			Until(play, "SushiPrep/PrepResult", "[Correct]", 60);
			UntilGone(play, "SushiPrep/PrepChop", 200);
			Until(play, "CounterLobster", "[counter Lobster 1]", 60);
			play.Do("run 60");
			Assert.Empty(Host.Errors);	// the second press while the result showed was not taken
		}
	}

	// The calendar's store sells an upgrade for the money; leaving it loads the day again, which
	// now offers what was bought.
	[Fact]
	public void AnUpgradeBoughtInTheStoreIsPaidAndOfferedTheNextDay()
	{
		using (Play play = Restaurant("btnSushi", d => {
			d.sushi_level_number = 3;
			d.money = 2000;
			StoreStepsDone(d, 4);
		}))
		{
			Until(play, "CounterRice", "[counter Rice 2]", 300);
			Until(play, "BtnStore", "[button]", 300);
			play.Do("click BtnStore");
			Until(play, "ScreenEarnings", "2000", 300);
			play.Do("click ScreenRightArrow");
			// The rice upgrade costs $1500, so 2000 - 1500 = 500 is left.
			Until(play, "Panel1/ItemDescription", "Make 3 bowls of rice", 120);
			Until(play, "ItemBuyBtn0", "[button]", 60);
			play.Do("click ItemBuyBtn0");
			Until(play, "BtnConfirm", "[button]", 60);
			play.Do("click BtnConfirm");
			Until(play, "ScreenEarnings", "500", 60);
			play.Do("click ContinueButton");

			// Leaving the store reloads the day, whose rice counter now shows 3.
			Until(play, "CounterRice", "[counter Rice 3]", 600);
			Until(play, "BtnContinue", "[button]", 300);
			Assert.Equal(500, Money(play));
			Assert.Contains("<sushi_rice>3</sushi_rice>", play.Profile("Ann"));
		}
	}

	// The day the store opens its training shows and waits for each step (open the store, buy,
	// confirm, leave); the finished steps are saved and do not show again.
	[Fact]
	public void TheStoreTrainingAdvancesWithThePlayersStepsAndIsSaved()
	{
		// No store steps are done here, so the store training shows.
		using (Play play = Restaurant("btnSushi", d => { d.sushi_level_number = 3; d.money = 1000; }))
		{
			Until(play, "TrainingPanelStore1", "The Shop is now available", 300);
			// Continue stays disabled while the training waits for its step.
			Assert.Contains("BtnContinue [button, disabled]", play.Look("BtnContinue"));
			play.Do("click BtnStore");
			Until(play, "TrainingPanelStore2", "buy a plate", 300);
			Until(play, "ItemBuyBtn0", "[button]", 60);
			play.Do("click ItemBuyBtn0");
			Until(play, "TrainingPanelStore3", "confirm your purchase", 60);
			play.Do("click BtnConfirm");
			Until(play, "TrainingPanelStore4", "Click the Continue button", 60);
			play.Do("click ContinueButton");

			UntilGone(play, "ScreenEarnings", 300);		// the store closes and the day is loaded again
			Until(play, "BtnContinue", "BtnContinue [button]", 600);
			Assert.Equal("", play.Look("TrainingPanelStore"));
			// The first four training flags are true and the next is false, so only the store's
			// four steps were saved.
			Assert.Matches(@"<sushi_training>\s*(<boolean>true</boolean>\s*){4}<boolean>false", play.Profile("Ann"));
			Assert.Contains("<sushi_plates>2</sushi_plates>", play.Profile("Ann"));
		}
	}

	// A customer left waiting runs out of patience and leaves angry; a day that misses its goals is failed:
	// the calendar offers the same day again (Replay, no Continue), and the profile keeps its day.
	[Fact]
	public void CustomersLeftWaitingLeaveAngryAndTheMissedDayIsPlayedAgain()
	{
		// Four steps done skips the store training; the extra-plate training shows instead.
		using (Play play = Restaurant("btnSushi", d => { d.sushi_level_number = 3; StoreStepsDone(d, 4); }))
		{
			Until(play, "BtnContinue", "[button]", 300);
			play.Do("click BtnContinue");
			PressTrainingButton(play, "TrainingPanelExtraPlate");
			Until(play, "customer_0", "inline", 600);
			// Left unserved, the customer waits out its patience, so the wait is long.
			UntilGone(play, "customer_0", 1800);

			string outro = Until(play, "CalendarOutro", "Customers Left", 9000);
			Assert.Contains("Earned $0  ***FAILED***", outro);
			// Nobody is served, so all six customers of the day leave.
			Assert.Contains("6 Customers Left  ***FAILED***", outro);
			Until(play, "outroContinue", "[button]", 600);
			play.Do("click outroContinue");
			Until(play, "BtnReplay", "[button]", 300);
			// A failed day cannot be continued, only replayed.
			Assert.Contains("BtnContinue [button, disabled]", play.Look("BtnContinue"));
			play.Do("click BtnReplay");
			UntilGone(play, "BtnReplay", 300);
			Until(play, "TrainingPanelExtraPlate", "Extra Plate", 600);	// the same day (its training) at once
			// The saved day stays at 3 after a failed day.
			Assert.Contains("<sushi_level_number>3</sushi_level_number>", play.Profile("Ann"));
		}
	}

	// The last day of the restaurant: the story sends the player back to the town, so the outro's only way on
	// is Exit; the day is saved and the town map congratulates.
	[Fact]
	public void TheRestaurantsLastDayPassedLeavesThroughExitToTheCongratulationsOnTheMap()
	{
		// Day number 29 is the last day, shown as day 30. All 48 steps are marked done, so no
		// training stops the day.
		using (Play play = Restaurant("btnSushi", d => { d.curTaskId = 12; d.sushi_level_number = 29; StoreStepsDone(d, 48); }))
		{
			Until(play, "CalendarIntro/TitleText", "Last Day", 300);
			Until(play, "BtnContinue", "[button]", 300);
			play.Do("click BtnContinue", "run 10");
			// The day played as a strong player plays it: every customer served, $1600 earned
			SushiLevelDef.instance.UpdateStatus(SushiInit.instance.GetCurrentLevel(), "Earnings", 1600);
			// Moving the day's clock to 1 ends the day without playing it out, so the reward and
			// the outro follow.
			GlobalData.instance.setDayTime(1);
			Until(play, "StoryLineReward/GiftText", "all of the Fountain Pieces in the Sushi Restaurant", 900);
			play.Do("run 90", "click StoryLineReward/GiftButton");
			string outro = Until(play, "CalendarOutro", "Customers Left", 9000);
			Assert.Contains("Earned $1600  ***PASSED***", outro);
			Assert.Contains("0 Customers Left  ***PASSED***", outro);
			Until(play, "BtnExit", "[button]", 900);
			// On the last day Continue is disabled and Exit is the only way on.
			Assert.Contains("outroContinue [button, disabled]", play.Look("outroContinue"));
			play.Do("click BtnExit", "run 400");

			Assert.Equal("Main", Application.loadedLevelName);
			// Passing day number 29 saves 30.
			Assert.Contains("<sushi_level_number>30</sushi_level_number>", play.Profile("Ann"));
			string look = play.Look("CongratsPanel");
			Assert.Contains("CongratsPanel/Title \"Last Day!!\"", look);
			Assert.Contains("You have completed your adventure in the Sushi Restaurant.", look);
		}
	}

	// A buy that costs more than the money is refused: its button stays disabled and the money is kept.
	[Fact]
	public void AnUpgradeCostingMoreThanTheMoneyIsRefused()
	{
		using (Play play = Restaurant("btnSushi", d => { d.sushi_level_number = 3; d.money = 100; StoreStepsDone(d, 4); }))
		{
			Until(play, "BtnStore", "[button]", 300);
			play.Do("click BtnStore");
			Until(play, "ScreenEarnings", "100", 300);
			play.Do("click ScreenRightArrow");
			Until(play, "Panel1/ItemDescription", "Make 3 bowls of rice", 120);
			// $1500 is above the $100 held.
			Until(play, "Panel1/ItemCost", "COST $1500", 60);
			Assert.Contains("ItemBuyBtn0 [button, disabled]", play.Look("ItemBuyBtn0"));
			play.Do("click ItemBuyBtn0", "run 30");
			Assert.Equal("", play.Look("BtnConfirm"));
			play.Do("click ContinueButton");
			UntilGone(play, "ScreenEarnings", 300);		// the store closes and the day is loaded again
			Until(play, "BtnContinue", "[button]", 600);
			Assert.Equal(100, Money(play));
			// Nothing was bought, so rice stays at 2.
			Assert.Contains("<sushi_rice>2</sushi_rice>", play.Profile("Ann"));
		}
	}

	// The charms won by quests show on the calendar; the one the player picks is the active charm.
	[Fact]
	public void PickingACharmOnTheCalendarMakesItTheActiveCharm()
	{
		// The chest opens the quest items, and the player holds one charm of each of the four.
		using (Play play = Restaurant("btnSushi", data => { data.hasChest = true; data.numSpecials = new[] { 1, 1, 1, 1 }; }))
		{
			Until(play, "QuestSymbol", "QuestItemCount(Clone) \"1\"", 600);
			// No charm is active until one is picked.
			Assert.Equal("", GameGlobals.instance.GetActiveCharm());
			play.Do("click QuestSymbol/SushiQuestItem(Clone)", "run 30");
			// The test does not fix which charm is clicked, so any of the four is accepted.
			Assert.Contains(GameGlobals.instance.GetActiveCharm(), new[] { "Blue", "Green", "Red", "Yellow" });
		}
	}
}
