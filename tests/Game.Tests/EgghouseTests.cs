using System;
using UnityEngine;
using Xunit;

// The egg house (jobs 17 and 18), entered from the town map's btnCenter, and the growth rules of petAttr.
public class EgghouseTests
{
	// A profile whose story has reached TASK (7: every place unlocked; 5: the egg house's story visit),
	// changed by SETUP, saved and loaded again; then from the title to the map and into the egg house.
	static void EnterEgghouse(Play play, int task, Action<SaveData> setup)
	{
		// NewProfile starts from the title with a fresh profile; every field the egg house reads
		// is set below, before the save is written.
		play.NewProfile("Eve");
		SaveData data = GameGlobals.instance.save_data;
		// Marks the town training as done. Without it, btnAdventure first tells the opening story
		// instead of opening the map.
		data.town_training = true;
		data.curTaskId = task;
		setup(data);
		// Saved and restarted so the egg house reads these values back from the profile's XML, not
		// from the object changed here.
		GameGlobals.instance.SaveGameData();
		play.Restart();
		// as in a program just started: the egg house's static clock, which the pets read when they are
		// put on their pillows, still holds the time of an earlier test's egg house
		EgghouseGame.gEggGameTimePassed = 0f;
		// 1000 frames covers the splashes: at 300 frames btnLoading is still disabled.
		play.Do("run 1000", "click btnLoading", "run 60", "click btnAdventure", "run 60", "click btnCenter", "run 240");
		Assert.Equal("Egghouse", Application.loadedLevelName);
	}

	/// <summary>
	/// Sets the step directly, so a pet can start mid-growth without being walked through
	/// isLevelUp.
	/// </summary>
	static petAttr Pet(int step, int type)
	{
		petAttr pet = new petAttr(Fuzzball.STAGE.EGG, type);
		pet.state = step;
		return pet;
	}

	// Runs frames until `look PART` shows TEXT.
	static void RunUntil(Play play, string part, string text, int maxFrames = 3000)
	{
		// Polls every 10 frames, so the default gives up after 300 looks. The assert after the
		// loop then fails with the last text seen.
		for (int f = 0; f < maxFrames && !play.Look(part).Contains(text); f += 10) play.Do("run 10");
		Assert.Contains(text, play.Look(part));
	}

	[Fact]
	public void AnEggOnAPillowHatchesOnRattlesDropsCoinsAndIsSavedOnExit()
	{
		using (Play play = new Play())
		{
			// Three rattles are exactly enough to hatch: steps 1 to 3 are rattle orders, and step
			// 3 is the baby.
			EnterEgghouse(play, 7, d => { d.numEggs = 1; d.numRattle = 3; d.money = 100; });
			play.Do("drag Egg Pillow0", "run 10");
			Assert.Contains("EggCount \"0\"", play.Look("EggCount"));
			for (int rattle = 0; rattle < 3; rattle++)
			{
				// A rattle is dragged only once the pet asks for one; an item given unasked is not
				// taken.
				RunUntil(play, "(Clone)", "wants rattle");
				play.Do("drag Rattle Pillow0", "run 60");
			}
			Assert.Contains("[pet: baby]", play.Look("(Clone)"));
			Assert.Contains("RattleCount \"0\"", play.Look("RattleCount"));

			// The $10 coin is what takes the money from 100 to 110.
			RunUntil(play, "EggReward", "[$10 coin]");
			play.Do("run 120", "click EggReward(Clone)", "run 10");
			Assert.Contains("MoneyAmount \"110\"", play.Look("MoneyAmount"));

			// Leaving through the menu is what writes the profile checked below.
			play.Do("click MenuButton", "run 30", "click BtnExit", "run 120");
			Assert.Equal("Main", Application.loadedLevelName);
			string profile = play.Profile("Eve");
			Assert.Contains("<money>110</money>", profile);
			Assert.Contains("<numEggs>0</numEggs>", profile);
			Assert.Contains("<numRattle>0</numRattle>", profile);

			// the pet comes back from the profile's XML as it was saved
			petAttr saved = GameGlobals.instance.save_data.fuzzballs[0];
			play.Restart();
			petAttr loaded = GameGlobals.instance.save_data.fuzzballs[0];
			Assert.Equal(3, loaded.state);
			Assert.Equal(saved.type, loaded.type);
			// -1 is the empty-pillow step, the same value reset() leaves.
			Assert.Equal(-1, GameGlobals.instance.save_data.fuzzballs[1].state);
		}
	}

	[Fact]
	public void SellingAPetAsksFirstCancelKeepsItConfirmPaysForIt()
	{
		using (Play play = new Play())
		{
			// an adult that asks for a shower: it is sold once it has had it (not while it asks)
			EnterEgghouse(play, 7, d => { d.money = 100; d.hasShower = true; d.fuzzballs[4] = Pet(12, 1); });
			RunUntil(play, "(Clone)", "wants shower");
			play.Do("drag Sell Pillow4", "run 30");
			// While the pet asks for something, Sell opens no confirmation at all.
			Assert.Equal("", play.Look("ConfirmPanel"));
			play.Do("drag Shower Pillow4", "run 60", "drag Sell Pillow4", "run 30");
			Assert.Contains("sell it for $400", play.Look("ConfirmPanel/Text"));
			play.Do("click BtnKeep", "run 30");
			Assert.Contains("[pet: adult", play.Look("(Clone)"));
			Assert.Contains("MoneyAmount \"100\"", play.Look("MoneyAmount"));

			play.Do("drag Sell Pillow4", "run 30", "click BtnSell", "run 30");
			Assert.DoesNotContain("[pet: ", play.Look("(Clone)"));
			Assert.Contains("MoneyAmount \"500\"", play.Look("MoneyAmount"));
			Assert.Equal(-1, GameGlobals.instance.save_data.fuzzballs[4].state);
			Assert.Contains("<money>500</money>", play.Profile("Eve"));
		}
	}

	[Fact]
	public void Job17_APetAtItsLastStepGraduatesWithItsReward()
	{
		using (Play play = new Play())
		{
			// Step 25 is the last before graduation at 26, and its order is the book. $50 plus the
			// $10000 award makes 10050.
			EnterEgghouse(play, 7, d => { d.money = 50; d.hasBook = true; d.fuzzballs[0] = Pet(25, 0); });
			RunUntil(play, "(Clone)", "wants book");
			play.Do("drag Book Pillow0");
			RunUntil(play, "GraduationReward", "GiftButton [button]");
			Assert.Contains("awarded $10000", play.Look("GraduationReward/GiftText"));
			play.Do("click GraduationReward/GiftButton", "run 120");
			Assert.Contains("MoneyAmount \"10050\"", play.Look("MoneyAmount"));
			Assert.DoesNotContain("[pet: ", play.Look("(Clone)"));
			Assert.Contains("<money>10050</money>", play.Profile("Eve"));
			// A graduated pet frees its pillow.
			Assert.Equal(-1, GameGlobals.instance.save_data.fuzzballs[0].state);
		}
	}

	[Fact]
	public void TheCreatureStoreSellsFromTheMoneyRefusesWhatItCannotPayAndLetsPlayOn()
	{
		using (Play play = new Play())
		{
			// $2100 buys the $2000 item and leaves $100, less than the $120 rattles. The egg lets
			// play go on after the store.
			EnterEgghouse(play, 7, d => { d.money = 2100; d.numEggs = 1; });
			play.Do("click ShopButton", "run 150");
			Assert.Contains("\"2100\"", play.Look("ScreenEarnings"));
			play.Do("click ScreenRightArrow", "run 90");
			Assert.Contains("\"BUY $2000\"", play.Look("Panel4/ItemCost"));
			play.Do("click Panel4/ItemBuyBtn3", "run 30", "click StoreData/ConfirmPanel/BtnConfirm", "run 60");
			Assert.Contains("\"100\"", play.Look("ScreenEarnings"));

			// $120 for five rattles is more than is left: the buy button is off and nothing is sold
			Assert.Contains("\"COST $120\"", play.Look("Panel1/ItemCost"));
			play.Do("click Panel1/ItemBuyBtn0", "run 30");
			Assert.Equal("", play.Look("StoreData/ConfirmPanel"));
			Assert.Equal(0, GameGlobals.instance.save_data.numRattle);

			// Leaving the store writes the purchase to the profile at once; the item bought shows
			// as one honey.
			play.Do("click ContinueButton", "run 200");
			Assert.Contains("HoneyCount \"1\"", play.Look("HoneyCount"));
			Assert.Contains("MoneyAmount \"100\"", play.Look("MoneyAmount"));
			Assert.Contains("<numHoney>1</numHoney>", play.Profile("Eve"));
			play.Do("drag Egg Pillow0", "run 10");
			Assert.Contains("[pet: egg]", play.Look("(Clone)"));
		}
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void APetsStageFollowsTheOrdersItWasGivenInEgghouseGame()
	{
		using (Play play = new Play())
		{
			EnterEgghouse(play, 7, d => { });
			// One order per step, 0 to 26: the first is a rattle, the last is graduation.
			Assert.Equal(27, EgghouseGame.AllOrders.Count);
			Assert.Equal(EGG_MOOD.CRY_RATTLE, EgghouseGame.AllOrders[0]);
			Assert.Equal(EGG_MOOD.CRY_GRADUATION, EgghouseGame.AllOrders[26]);

			// steps 0 egg, 1-2 cracked egg, 3-9 baby, 10-17 adult, 18-25 studying adult, 26 graduation
			petAttr pet = new petAttr(Fuzzball.STAGE.EGG, 0);
			Assert.Equal(EGG_STATE.NONE, pet.getPetGameState());
			Assert.True(pet.isNotYetBaby());
			int[] stageStarts = { 1, 3, 10, 18, 26 };
			EGG_STATE[] stages = { EGG_STATE.EGG_CRACKED, EGG_STATE.BABY, EGG_STATE.ADULT, EGG_STATE.ADULT_STUDY, EGG_STATE.GRADUATION };
			// isLevelUp adds one step on every call and returns true only on a stage's first step.
			// AFTER is written either way: with the new stage there, with the unchanged stage
			// otherwise.
			for (int step = 1; step <= 26; step++)
			{
				EGG_STATE before = pet.getPetGameState(), after = EGG_STATE.NONE;
				int stage = Array.IndexOf(stageStarts, step);
				Assert.Equal(stage >= 0, pet.isLevelUp(ref after));
				Assert.Equal(step, pet.state);
				Assert.Equal(stage >= 0 ? stages[stage] : before, after);
			}
			// The edges of the ranges: 9 is still a baby, 17 is still an adult, and 18 already
			// studies.
			Assert.Equal(EGG_STATE.BABY, Pet(9, 0).getPetGameState());
			Assert.True(Pet(9, 0).isStateBaby() && Pet(17, 0).isStateAdult() && !Pet(18, 0).isStateAdult());

			// the story egg (type 2) is the story's pet while it has had only rattles; it leaves once hatched
			Assert.True(Pet(2, 2).isStoryLinePet() && !Pet(2, 2).isStoryLineExitPet());
			Assert.True(Pet(3, 2).isStoryLineExitPet());
			Assert.False(Pet(4, 2).isStoryLinePet() || Pet(3, 1).isStoryLinePet());
			pet.reset();
			Assert.Equal(-1, pet.state);
		}
	}

	[Fact]
	public void APetTakesOnlyWhatItAsksForAndABabyGrowsUpAtItsLastOrder()
	{
		using (Play play = new Play())
		{
			// a baby at its last honey; milk is not taken, neither while it asks for honey nor once it has had it
			EnterEgghouse(play, 7, d => { d.numHoney = 1; d.numMilk = 1; d.hasShower = true; d.fuzzballs[2] = Pet(8, 0); });
			RunUntil(play, "(Clone)", "[pet: baby crying, wants honey]");
			play.Do("drag Milk Pillow2", "run 60");
			Assert.Contains("[pet: baby crying, wants honey]", play.Look("(Clone)"));
			play.Do("drag Honey Pillow2", "run 60");
			Assert.Contains("HoneyCount \"0\"", play.Look("HoneyCount"));
			Assert.Contains("[pet: baby]", play.Look("(Clone)"));
			play.Do("drag Milk Pillow2", "run 60");
			Assert.Contains("MilkCount \"1\"", play.Look("MilkCount"));
			// save_data follows each order at once, without leaving the egg house.
			Assert.Equal(9, GameGlobals.instance.save_data.fuzzballs[2].state);

			RunUntil(play, "(Clone)", "wants shower");
			play.Do("drag Shower Pillow2", "run 60");
			Assert.Contains("[pet: adult]", play.Look("(Clone)"));
			Assert.Equal(10, GameGlobals.instance.save_data.fuzzballs[2].state);
			// The new step is already in the profile file while the player is still in the egg
			// house.
			Assert.Contains("<state>10</state>", play.Profile("Eve"));
		}
	}

	[Fact]
	public void TheStoryEggHatchesOnRattlesAndSendsThePlayerBackWithTheStoryAdvanced()
	{
		using (Play play = new Play())
		{
			// the map gives the first egg; the house gives rattles and hides the shop
			EnterEgghouse(play, 5, d => { });
			Assert.Contains("EggCount \"1\"", play.Look("EggCount"));
			Assert.Contains("RattleCount \"5\"", play.Look("RattleCount"));
			Assert.DoesNotContain("ShopButton", play.Look("MenuPanel1"));
			play.Do("drag Egg Pillow0");
			for (int rattle = 0; rattle < 3; rattle++)
			{
				RunUntil(play, "(Clone)", "wants rattle");
				play.Do("drag Rattle Pillow0", "run 60");
			}
			RunUntil(play, "StoryLineReward", "GiftButton [button]");
			Assert.Contains("Juice Restaurant", play.Look("StoryLineReward/GiftText"));
			play.Do("click StoryLineReward/GiftButton", "run 120");
			Assert.Equal("Main", Application.loadedLevelName);
			// The reward moves the story from 5 to 6 and returns to Main.
			Assert.Equal(6, GameGlobals.instance.save_data.curTaskId);
			Assert.Contains("<curTaskId>6</curTaskId>", play.Profile("Eve"));
		}
	}

	[Fact]
	public void AStoryEggSavedHatchedEndsTheStoryVisitOnTheNextEntry()
	{
		using (Play play = new Play())
		{
			EnterEgghouse(play, 5, d => { d.numRattle = 2; d.fuzzballs[0] = Pet(3, 2); });
			// five rattles for the story, less the three the egg has had
			Assert.Contains("RattleCount \"2\"", play.Look("RattleCount"));
			// No rattle is given here: a type 2 pet already at step 3 brings the reward on entry.
			RunUntil(play, "StoryLineReward", "GiftButton [button]");
			play.Do("click StoryLineReward/GiftButton", "run 120");
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Equal(6, GameGlobals.instance.save_data.curTaskId);
		}
	}
}
