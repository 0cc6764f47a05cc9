/*
 * Drives the fruit garden level end to end through console commands given to Play, then checks
 * what `look` shows and what the saved profile holds. EnterGarden saves a prepared profile,
 * restarts, and clicks from the title through the map into the garden, so every test begins at the
 * day's calendar. Sprites parses the "WHAT at X,Y" entries of `look` into screen positions. Shoot,
 * ClickAt and LetGoOff turn those positions into mouse, down, run and up commands, and PlayGarden
 * and PlayUntil repeat them in fixed batches of frames. Some tests skip play by writing
 * GardenCamera's static money and bonus counters directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The fruit garden (level Bubble), entered from the town map's Garden button: a garden day, its stores,
// the first day's tutorial, and the rules they rest on. The player reads `look` (bubbles, fruit and
// calendar buttons show where they are in screen pixels) and plays with the mouse.
public class BubbleTests
{
	// A profile whose story has opened the garden (curTaskId 3, town tour done), then Main -> map -> Garden.
	static void EnterGarden(Play play, Action<SaveData> setup = null)
	{
		play.NewProfile("Ann");
		GameGlobals gg = GameGlobals.instance;
		gg.save_data.curTaskId = 3;
		gg.save_data.town_training = true;
		// The setup runs before SaveGameData, so its changes are in the profile that the restarted
		// game starts from.
		if (setup != null) setup(gg.save_data);
		gg.SaveGameData();
		play.Restart();
		// The run counts between clicks give each screen frames to appear before the next button
		// is looked up; a click on a path that is not found or is off screen only prints a
		// message.
		play.Do("run 1000", "click btnLoading", "run 30", "click btnAdventure", "run 60", "click btnGarden", "run 150");
	}

	/// <summary>
	/// path is the first word of a `look` line, what is the bracket text before " at ", and x, y
	/// are screen pixels.
	/// </summary>
	struct Seen { public string path, what; public float x, y; }

	// The sprites `look` shows with their place: "Fruit(Clone) [apple flower at 677,645]"
	static List<Seen> Sprites(string look)
	{
		List<Seen> list = new List<Seen>();
		foreach (string line in look.Split('\n'))
		{
			// The path must have no spaces and the bracket must end in "at X,Y", so texts and
			// plain buttons are skipped. For example, "Fruit(Clone) [apple flower at 677,645]"
			// gives path Fruit(Clone), what "apple flower", x 677 and y 645.
			Match m = Regex.Match(line, @"^(\S+) \[(.+) at (-?\d+),(-?\d+)\]$");
			if (m.Success)
				list.Add(new Seen { path = m.Groups[1].Value, what = m.Groups[2].Value, x = float.Parse(m.Groups[3].Value), y = float.Parse(m.Groups[4].Value) });
		}
		return list;
	}

	static string At(float x, float y)
	{
		// Uses the invariant culture because the console parses mouse coordinates with it; another
		// culture could write a decimal comma.
		return "mouse " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
	}

	// Presses on a bubble, pulls back from the target and lets go: the bubble flies at the target.
	static void Shoot(Play play, Seen bubble, Seen target)
	{
		// Finds the unit direction from the target to the bubble and scales it to a 90 pixel pull.
		// Bubble (500,100) and target (500,400) give dx 0, dy -300 and len 300, so dy becomes -90
		// and the mouse ends at (500,10).
		float dx = bubble.x - target.x, dy = bubble.y - target.y, len = Mathf.Sqrt(dx * dx + dy * dy);
		dx = dx / len * 90f;
		dy = dy / len * 90f;
		// down and up each run one frame, and the two half-way moves each get a frame, so a shot
		// takes four frames.
		play.Do(At(bubble.x, bubble.y), "down", At(bubble.x + dx / 2, bubble.y + dy / 2), "run 1", At(bubble.x + dx, bubble.y + dy), "run 1", "up");
	}

	// Presses on a button, moves off it, lets go there and comes back over it without pressing: no click.
	static void LetGoOff(Play play, string button)
	{
		// The release happens 200 pixels below the button, and the 200 frames after coming back
		// leave time for any late click to show.
		Vector3 at = Host.ScreenPointOf(Host.FindPath(button));
		play.Do(At(at.x, at.y), "down", At(at.x, at.y - 200), "run 2", "up", At(at.x, at.y), "run 200");
	}

	static void ClickAt(Play play, Seen thing)
	{
		// mouse only moves the pointer; the press and the release each run one frame.
		play.Do(At(thing.x, thing.y), "down", "up");
	}

	// Picks a ripe apple if there is one, else shoots the lowest bubble at the leftmost flower above it.
	static void PlayGarden(Play play, int frames)
	{
		// Each round adds 10 frames to f but also runs the frames of a click (two) or a shot
		// (four), so more frames than asked may pass.
		for (int f = 0; f < frames; f += 10)
		{
			Seen? ripe = null, flower = null, bubble = null;
			foreach (Seen s in Sprites(play.Look()))
			{
				// Keeps the first apple in `look` order, the leftmost flower right of x 150, and
				// the bubble with the lowest screen y.
				if (s.path == "Fruit(Clone)" && s.what == "apple" && ripe == null) ripe = s;
				if (s.path == "Fruit(Clone)" && s.what.EndsWith("flower") && s.x > 150 && (flower == null || s.x < flower.Value.x)) flower = s;
				if (s.path == "Bubble(Clone)" && (bubble == null || s.y < bubble.Value.y)) bubble = s;
			}
			if (ripe != null) ClickAt(play, ripe.Value);
			else if (bubble != null && flower != null && flower.Value.y > bubble.Value.y + 50) Shoot(play, bubble.Value, flower.Value);
			play.Do("run 10");
		}
	}

	static void PlayUntil(Play play, string shown, bool playing)
	{
		// At most 80 rounds: 100 frames each when idle, at least 100 when playing. If the text
		// never shows, the Assert fails with the last `look`.
		for (int i = 0; i < 80 && !play.Look().Contains(shown); i++)
		{
			if (playing) PlayGarden(play, 100);
			else play.Do("run 100");
		}
		Assert.Contains(shown, play.Look());
	}

	// Day 1: the tutorial waits with one bubble; shot at the nearest flower it ripens it, picking it ends the tutorial.
	static void ShootTheTutorialFlower(Play play)
	{
		List<Seen> seen = Sprites(play.Look());
		Seen bubble = seen.Find(s => s.path == "Bubble(Clone)");
		List<Seen> flowers = seen.FindAll(s => s.what == "apple flower");
		// Orders the flowers by horizontal distance from the bubble. With the bubble at x 500 and
		// flowers at 420 and 610, the distances are 80 and 110, so the flower at 420 is shot.
		flowers.Sort((a, b) => Mathf.Abs(a.x - bubble.x).CompareTo(Mathf.Abs(b.x - bubble.x)));
		Seen flower = flowers[0];
		Shoot(play, bubble, flower);
		play.Do("run 60");
	}

	static void PickARipeApple(Play play)
	{
		// Looks only at paths containing "Fruit" and clicks the first entry whose sprite is a
		// plain "apple".
		ClickAt(play, Sprites(play.Look("Fruit")).Find(s => s.what == "apple"));
		play.Do("run 60");
	}

	static void CalendarShows(Play play, params string[] shown)
	{
		string look = play.Look("CalendarIntro");
		foreach (string s in shown) Assert.Contains(s, look);
	}

	static int Earned(string outro)
	{
		// Takes the digits after "Earned $", so "Earned $120" gives 120. If the outro lacks that
		// line, the group is empty and int.Parse throws.
		return int.Parse(Regex.Match(outro, @"CalendarOutro/TaskText ""Earned \$(\d+)""").Groups[1].Value);
	}

	[Fact]
	public void AGardenDayPlayedToItsGoalsIsSavedAndExitLeadsBackToTheMap()
	{
		using (Play play = new Play())
		{
			EnterGarden(play);
			string calendar = play.Look("CalendarIntro");
			// The title text has two spaces between "Day" and the number, and every assertion on
			// it keeps both.
			Assert.Contains("CalendarIntro/TitleText \"Day  1\"", calendar);
			Assert.Contains("TaskText \"Goal: Earn $90\"", calendar);
			Assert.Contains("Task2Text \"Goal: Collect 3 Apples.\\n\"", calendar);

			play.Do("click CalendarIntro/BtnContinue", "run 180");
			// Plays the day until the outro's continue button shows.
			PlayUntil(play, "IntroPanel/outroContinue [button]", true);
			string outro = play.Look("CalendarOutro");
			Assert.Contains("CalendarOutro/Message \"Well done, at the end of your day\"", outro);
			Assert.Contains("CalendarOutro/TaskGraphics [done]", outro);
			Assert.Contains("CalendarOutro/Task2Graphics [done]", outro);
			Assert.Contains("CalendarOutro/Stamp [day complete]", outro);
			int earned = Earned(outro);
			// The money goal of day 1 is $90, so a passed day has earned at least that.
			Assert.True(earned >= 90);

			play.Do("click outroContinue", "run 120");
			Assert.Contains("CalendarIntro/TitleText \"Day  2\"", play.Look("CalendarIntro"));
			string profile = play.Profile("Ann");
			// Passing day 1 raises bubbleLevel from 0 to 1 and saves exactly the money the outro
			// showed.
			Assert.Contains("<bubbleLevel>1</bubbleLevel>", profile);
			Assert.Contains("<money>" + earned + "</money>", profile);
			Assert.Contains("<cartHealth>5</cartHealth>", profile);
			Assert.Contains("<numBuckets>0</numBuckets>", profile);

			play.Do("click BtnExit", "run 200");
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Contains("Map Panel/btnGarden [button]", play.Look("Map Panel"));
		}
	}

	[Fact]
	public void TheStoreAndTheCartStoreSellForTheMoneyAndLeadBackToTheCalendar()
	{
		using (Play play = new Play())
		{
			EnterGarden(play, d => { d.bubbleLevel = 4; d.money = 500; d.cartHealth = 3; d.introBubbleStore = true; d.introCartStore = true; });
			// With cartHealth 3, the fourth cart star is shown empty.
			Assert.Contains("CarStar_4 [star empty]", play.Look("CalendarIntro"));

			play.Do("click BtnStore", "run 150");
			string store = play.Look("StoreData");
			Assert.Contains("StoreData/ScreenEarnings \"500\"", store);
			Assert.Contains("Panel1/ItemHeading \"1 bucket of water\"", store);
			Assert.Contains("Panel1/ItemCost \"BUY $120\"", store);
			play.Do("click ItemBuyBtn0", "run 30");
			Assert.Contains("ConfirmPanel/BtnConfirm [button]", play.Look("ConfirmPanel"));
			play.Do("click BtnConfirm", "run 60");
			// Buying the $120 bucket of water takes $500 down to $380.
			Assert.Contains("StoreData/ScreenEarnings \"380\"", play.Look("StoreData"));
			Assert.Empty(play.Look("ConfirmPanel"));
			// Releasing off the continue button must not close the store or change the money.
			LetGoOff(play, "StoreData/ContinueButton");
			Assert.Contains("StoreData/ScreenEarnings \"380\"", play.Look("StoreData"));

			play.Do("click StoreData/ContinueButton", "run 200");
			Assert.Empty(play.Look("StoreData"));
			Assert.Contains("CalendarIntro/BtnContinue [button]", play.Look("CalendarIntro"));
			Assert.Contains("<numBuckets>1</numBuckets>", play.Profile("Ann"));
			Assert.Contains("<money>380</money>", play.Profile("Ann"));
			// The same check on BtnStore: a press that is let go elsewhere does not open the store
			// again.
			LetGoOff(play, "BtnStore");
			Assert.Empty(play.Look("StoreData"));

			play.Do("click BtnCartStore", "run 150");
			store = play.Look("Screen1/Panel1");
			Assert.Contains("ItemHeading \"Fix Cart\"", store);
			Assert.Contains("ItemCost \"BUY $60\"", store);
			play.Do("click ItemBuyBtn0", "run 30", "click BtnConfirm", "run 60");
			// Fixing the cart costs $60, which takes $380 down to $320, and cartHealth goes from 3
			// to 4, filling star 4.
			Assert.Contains("StoreData/ScreenEarnings \"320\"", play.Look("StoreData"));
			play.Do("click StoreData/ContinueButton", "run 200");
			CalendarShows(play, "CarStar_4 [star full]", "CarStar_5 [star empty]", "CalendarIntro/BtnContinue [button]");
			Assert.Contains("<cartHealth>4</cartHealth>", play.Profile("Ann"));
			Assert.Contains("<money>320</money>", play.Profile("Ann"));
		}
	}

	[Fact]
	public void TheFirstDaysTutorialGoesOnAsThePlayerShootsAndPicks()
	{
		using (Play play = new Play())
		{
			EnterGarden(play);
			play.Do("click CalendarIntro/BtnContinue", "run 180");
			string look = play.Look();
			Assert.Contains("TutorialPanel/Title \"Aim & Shoot\"", look);
			Assert.Contains("TutorialPanel/Desc \"Click the bubble and drag the line to aim and shoot at the flower.\"", look);
			Assert.Contains("TutorialArrow [arrow at", look);
			// While the first tutorial step is up there is exactly one bubble and no menu button.
			Assert.Single(Sprites(look).FindAll(s => s.path == "Bubble(Clone)"));
			Assert.DoesNotContain("MenuButton", look);

			// A missed shot (straight up) leaves the tutorial up and brings a new bubble
			Seen missed = Sprites(look).Find(s => s.path == "Bubble(Clone)");
			// The target is straight above the bubble, so the pull goes straight down and the shot
			// flies straight up, missing every flower.
			Shoot(play, missed, new Seen { x = missed.x, y = missed.y + 200 });
			play.Do("run 20");
			// Twenty frames later the first bubble `look` lists is more than 200 pixels above
			// where the shot started.
			Assert.True(Sprites(play.Look()).Find(s => s.path == "Bubble(Clone)").y > missed.y + 200);
			play.Do("run 100");
			look = play.Look();
			Assert.Single(Sprites(look).FindAll(s => s.path == "Bubble(Clone)"));
			Assert.Contains("TutorialPanel/Title \"Aim & Shoot\"", look);

			ShootTheTutorialFlower(play);
			look = play.Look();
			Assert.Contains("[apple at", look);
			Assert.Contains("TutorialPanel/Title \"Pick Fruit\"", look);
			// The ripe apple is not counted until it is picked: the money still shows 0.
			Assert.Contains("moneyAmount \"0\"", look);

			PickARipeApple(play);
			look = play.Look();
			Assert.DoesNotContain("TutorialPanel/", look);
			Assert.DoesNotContain("TutorialArrow", look);
			// Picking the one apple brings $30 and ends the tutorial, which shows the menu button
			// and the cart.
			Assert.Contains("moneyAmount \"30\"", look);
			Assert.Contains("MenuPanel1/MenuButton [button]", look);
			Assert.Contains("Player [cart drive at", look);
		}
	}

	[Fact]
	public void PauseHoldsTheDayCancelGoesOnAndExitLeavesWithoutSaving()
	{
		using (Play play = new Play())
		{
			EnterGarden(play);
			play.Do("click CalendarIntro/BtnContinue", "run 180");
			ShootTheTutorialFlower(play);
			PickARipeApple(play);

			play.Do("click MenuButton", "run 30");
			string menu = play.Look("MenuPanel");
			Assert.Contains("MenuPanel2/CancelButton [button]", menu);
			Assert.Contains("MenuPanel2/ExitButton [button]", menu);
			Assert.DoesNotContain("MenuButton", menu);
			// The fruit sprites are captured while the menu is open; identical output 120 frames
			// later shows the day is held.
			string held = play.Look("Fruit");
			play.Do("run 120");
			Assert.Equal(held, play.Look("Fruit"));

			play.Do("click CancelButton", "run 60");
			Assert.Contains("MenuPanel1/MenuButton [button]", play.Look("MenuPanel"));
			// After Cancel the same fruit output changes, so the day runs again.
			Assert.NotEqual(held, play.Look("Fruit"));

			play.Do("click MenuButton", "run 30", "click ExitButton", "run 200");
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Contains("Map Panel/btnGarden [button]", play.Look("Map Panel"));
			// Exiting mid-day keeps the profile's level and money at 0 even though $30 was earned.
			Assert.Contains("<bubbleLevel>0</bubbleLevel>", play.Profile("Ann"));
			Assert.Contains("<money>0</money>", play.Profile("Ann"));
		}
	}

	[Fact]
	public void ADayShortOfItsGoalsIsNotSavedAndIsOfferedAgain()
	{
		using (Play play = new Play())
		{
			// An empty tank: after the tutorial's own bubble the cart pumps none, so the day ends with one apple
			EnterGarden(play, d => d.tankCapacity = 0);
			play.Do("click CalendarIntro/BtnContinue", "run 180");
			ShootTheTutorialFlower(play);
			PickARipeApple(play);

			PlayUntil(play, "IntroPanel/outroContinue [button]", false);
			string outro = play.Look("CalendarOutro");
			Assert.Contains("CalendarOutro/Message \"Try again, at the end of your day\"", outro);
			// Only the tutorial's apple was picked, so the outro shows $30, which is short of the
			// $90 goal.
			Assert.Equal(30, Earned(outro));
			Assert.Contains("CalendarOutro/TaskGraphics [fail]", outro);
			Assert.DoesNotContain("Stamp", outro);

			play.Do("click outroContinue", "run 120");
			CalendarShows(play, "CalendarIntro/TitleText \"Day  1\"", "CalendarIntro/BtnReplay [button]");
			Assert.DoesNotContain("BtnContinue", play.Look("CalendarIntro"));
			Assert.Contains("<bubbleLevel>0</bubbleLevel>", play.Profile("Ann"));
			Assert.Contains("<money>0</money>", play.Profile("Ann"));

			// The day played again starts from $0
			play.Do("click BtnReplay", "run 180");
			// The replayed day's money counter starts again from 0.
			Assert.Contains("moneyAmount \"0\"", play.Look("moneyAmount"));
		}
	}

	[Fact]
	public void TheGardensLastDayTakesOwnedBucketsAndPassedBringsTheCongratulationsOnTheMap()
	{
		using (Play play = new Play())
		{
			EnterGarden(play, d => { d.bubbleLevel = 29; d.numBuckets = 3; });
			// bubbleLevel 29 shows the thirtieth day.
			CalendarShows(play, "CalendarIntro/TitleText \"Day  30\"");
			// A day without a tutorial: the buckets the player owns refill the tank once it is not full
			play.Do("click CalendarIntro/BtnContinue", "run 120");
			Seen bucket = Sprites(play.Look("Gift")).Find(s => s.what == "bucket");
			Assert.DoesNotContain("Bubble(Clone)", play.Look("Bubble"));
			ClickAt(play, bucket);
			// The first click leaves the three buckets untouched.
			Assert.Contains("GiftCount(Clone) \"3\"", play.Look("GiftCount"));
			play.Do("run 60");
			int water = Player.Water;
			ClickAt(play, bucket);
			Assert.Contains("GiftCount(Clone) \"2\"", play.Look("GiftCount"));
			// After 60 frames the second click uses one bucket and raises Player.Water.
			Assert.True(Player.Water > water);
			// The day's goals met as a strong player would meet them: earn $1400, frighten 5 rock bees
			GardenCamera.myLevelMoneyMade = 1400;
			GardenCamera.myCurLevelDef.bBubbleBonus[0].made_amount = 5;
			play.Do("run 8000");
			// The story sends the player back to the town: the outro's only way on is Exit
			PlayUntil(play, "CalendarOutro/Stamp [day complete]", false);
			// Exit is clicked after the stamp shows, and 400 frames let the Main level load with
			// the congratulations panel.
			play.Do("run 120", "click BtnExit", "run 400");
			Assert.Contains("<bubbleLevel>30</bubbleLevel>", play.Profile("Ann"));
			string look = play.Look("CongratsPanel");
			Assert.Contains("CongratsPanel/Title \"Last Day!!\"", look);
			Assert.Contains("You have completed your adventure in the Fruit Garden.", look);
			Assert.True(GameObject.Find("CFX_Firework_Red").activeSelf);
			// While the congratulations show, the garden button is listed as disabled; after
			// Continue it is enabled again and the flag reads 0.
			Assert.Contains("Map Panel/btnGarden [button, disabled]", play.Look("Map Panel"));

			play.Do("click CongratsPanel/BtnContinue", "run 120");
			Assert.Empty(play.Look("CongratsPanel"));
			Assert.Contains("Map Panel/btnGarden [button]", play.Look("Map Panel"));
			Assert.Equal(0, GameGlobals.instance.getCompleteCongratsFlag());
		}
	}

	[Fact]
	public void TheWebTutorialsScissorsCutEveryWeb()
	{
		using (Play play = new Play())
		{
			EnterGarden(play, d => { d.bubbleLevel = 23; d.bubble_training = true; d.introBubbleStore = true; d.introCartStore = true; });
			// bubbleLevel 23 opens the day whose calendar message is "Cobweb Wave".
			CalendarShows(play, "CalendarIntro/Message \"Cobweb Wave\"");
			play.Do("click CalendarIntro/BtnContinue", "run 180");
			PlayUntil(play, "TutorialPanel/Title \"Cobweb Wave\"", false);
			// The cobweb tutorial starts with three webs and hides the menu button.
			Assert.Equal(3, Sprites(play.Look("Web")).Count);
			Assert.DoesNotContain("MenuButton", play.Look("MenuPanel"));

			ClickAt(play, Sprites(play.Look("Gift")).Find(s => s.what == "webScissor"));
			play.Do("run 120");
			// One click on the scissors gift clears every web, and 120 frames later the tutorial
			// panel is gone and the menu is back.
			Assert.Empty(play.Look("Web"));
			Assert.DoesNotContain("TutorialPanel/", play.Look());
			Assert.Contains("MenuPanel1/MenuButton [button]", play.Look("MenuPanel"));
		}
	}

	[Fact]
	public void ADayIsPassedOnlyWithBothItsGoals()
	{
		using (Play play = new Play())
		{
			EnterGarden(play);
			GardenCamera garden = Camera.main.GetComponent<GardenCamera>();
			levelBonus apples = GardenCamera.myCurLevelDef.bBubbleBonus[0];	// day 1: earn $90, collect 3 apples
			bool money = false, bonus = false;

			GardenCamera.myLevelMoneyMade = 90;
			apples.made_amount = 2;
			// $90 meets the money goal, so money is set true, but 2 of 3 apples leaves bonus false
			// and the day is not passed.
			Assert.False(garden.isLevelPassed(ref money, ref bonus));
			Assert.True(money);
			Assert.False(bonus);

			GardenCamera.myLevelMoneyMade = 89;
			apples.made_amount = 3;
			// 3 apples with $89 still fails, because $89 is one short of the $90 goal.
			Assert.False(garden.isLevelPassed(ref money, ref bonus));

			GardenCamera.myLevelMoneyMade = 90;
			// $90 together with 3 apples passes the day.
			Assert.True(garden.isLevelPassed(ref money, ref bonus));
		}
	}

	[Fact]
	public void ABuyWithTooLittleMoneyIsRefused()
	{
		using (Play play = new Play())
		{
			EnterGarden(play, d => { d.bubbleLevel = 4; d.money = 100; d.introBubbleStore = true; });
			play.Do("click BtnStore", "run 150");
			string store = play.Look("StoreData");
			// With $100 the $120 item reads COST instead of BUY, and its buy button is disabled.
			Assert.Contains("Panel1/ItemCost \"COST $120\"", store);
			Assert.Contains("Panel1/ItemBuyBtn0 [button, disabled]", store);

			play.Do("click ItemBuyBtn0", "run 30");
			// Clicking the disabled button opens no confirm panel, and the money stays at $100.
			Assert.Empty(play.Look("ConfirmPanel"));
			Assert.Contains("StoreData/ScreenEarnings \"100\"", play.Look("StoreData"));

			play.Do("click StoreData/ContinueButton", "run 200");
			Assert.Contains("<numBuckets>0</numBuckets>", play.Profile("Ann"));
			Assert.Contains("<money>100</money>", play.Profile("Ann"));
		}
	}
}
