/*
 * Tests the town's general shop by building a save in which the Shop is open, saving it and
 * restarting so the game loads it. ToTownMap writes the save fields after NewProfile and brings
 * the game to the map; ToShop adds the Shop click and checks level Shop loaded. Each test then
 * clicks tabs, arrows and buy buttons. It checks the screen text through Look, the live save_data
 * and the saved XML.
 */
using System;
using UnityEngine;
using Xunit;

// The general shop (level Shop): from the town map's Shop button, through the console's host calls.
public class ShopTests
{
	// A profile as the story leaves it once every place of the town is open (StoryLine: the Shop
	// opens at task 7), given its money and changes; then from the splash screens to the town map.
	static void ToTownMap(Play play, int money, Action<SaveData> change = null)
	{
		play.NewProfile("Ann");
		GameGlobals gg = GameGlobals.instance;
		SaveData save = gg.save_data;
		// Task 7 is where the Shop opens; the fields below mark the trainings done and set the
		// restaurants' progress.
		save.curTaskId = 7;
		save.sushi_level_number = 10;
		save.bubbleLevel = 8;
		save.juice_level_number = 4;
		save.town_training = true;
		save.fountain_training = true;
		save.fountain_training_complete = true;
		save.bubble_training = true;
		save.center_training = true;
		save.juice_town_training = true;
		save.money = money;
		// change runs last so it can override any of these, as curTaskId 6 does to keep the Shop
		// shut.
		if (change != null) change(save);
		// Saved before Restart so the rebooted game starts from these values.
		gg.SaveGameData();
		play.Restart();
		play.Do("run 1000", "click btnLoading", "run 30", "click btnAdventure", "run 120");
	}

	static void ToShop(Play play, int money, Action<SaveData> change = null)
	{
		ToTownMap(play, money, change);
		play.Do("click Map Panel/btnShop", "run 120");
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void TheShopSellsFromEveryTabAndContinueSavesAndGoesBackToTheTown()
	{
		using (Play play = new Play())
		{
			ToShop(play, 2000);
			Assert.Contains("ScreenEarnings \"2000\"", play.Look("ScreenEarnings"));
			// opens on the Sushi tab, four pages of six
			Assert.Contains("Panel2/ItemHeading \"Sushi Chair Upgrade\"", play.Look("Screen1"));
			// On the first Sushi page there is no left arrow; it appears once the right arrow
			// moves on.
			Assert.DoesNotContain("ScreenLeftArrow", play.Look("Arrow"));
			play.Do("click ScreenRightArrow", "run 60");
			Assert.Contains("Panel1/ItemHeading \"Extra Rice Bowl\"", play.Look("Screen1"));
			Assert.Contains("ScreenLeftArrow", play.Look("Arrow"));

			play.Do("click JuiceTab(Clone)", "run 60");
			Assert.Contains("Panel3/ItemHeading \"Strawberry Carpet\"", play.Look("Screen1"));
			play.Do("click BubbleTab(Clone)", "run 60");
			Assert.Contains("Panel1/ItemHeading \"1 bucket of water\"", play.Look("Screen1"));
			play.Do("click CreatureTab(Clone)", "run 60");
			// On the Creature tab, Panel2's item costs $30.
			Assert.Contains("Panel2/ItemCost \"BUY $30\"", play.Look("Panel2"));

			// a rattle: asks, then takes $30 and adds it
			play.Do("click Panel2/ItemBuyBtn1", "run 30");
			Assert.Contains("ConfirmPanel/BtnConfirm", play.Look("ConfirmPanel"));
			play.Do("click BtnConfirm", "run 30");
			Assert.Equal("", play.Look("ConfirmPanel"));
			// 2000 - 30 = 1970, shown before any save.
			Assert.Contains("ScreenEarnings \"1970\"", play.Look("ScreenEarnings"));

			// ContinueButton returns to Main, and the profile must already hold money 1970 and one
			// rattle.
			play.Do("click ContinueButton", "run 120");
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Contains("Map Panel/btnShop [button]", play.Look("btnShop"));
			string profile = play.Profile("Ann");
			Assert.Contains("<money>1970</money>", profile);
			Assert.Contains("<numRattle>1</numRattle>", profile);
		}
	}

	[Fact]
	public void TheShopIsLockedUntilTheStoryOpensEveryPlace()
	{
		using (Play play = new Play())
		{
			// Task 6 is one below the Shop's 7: its map button is disabled and a click leaves
			// level Main loaded.
			ToTownMap(play, 2000, save => save.curTaskId = 6);
			Assert.Contains("Map Panel/btnShop [button, disabled]", play.Look("btnShop"));
			play.Do("click Map Panel/btnShop", "run 120");
			Assert.Equal("Main", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AnItemDearerThanTheMoneyCannotBeBought()
	{
		using (Play play = new Play())
		{
			ToShop(play, 100);
			play.Do("click CreatureTab(Clone)", "run 60");
			// $300 against $100 of money: the buy button is disabled, a click opens no
			// ConfirmPanel, and money and numEggs stay unchanged.
			Assert.Contains("Panel1/ItemCost \"COST $300\"", play.Look("Panel1"));
			Assert.Contains("ItemBuyBtn0 [button, disabled]", play.Look("Panel1"));
			play.Do("click Panel1/ItemBuyBtn0", "run 30");
			Assert.Equal("", play.Look("ConfirmPanel"));
			Assert.Equal(100, GameGlobals.instance.save_data.money);
			Assert.Equal(0, GameGlobals.instance.save_data.numEggs);
		}
	}

	[Fact]
	public void AnItemAtItsMaximumCannotBeBought()
	{
		using (Play play = new Play())
		{
			// With numRattle at 30 the cost reads Maxed and a click buys nothing.
			ToShop(play, 2000, save => save.numRattle = 30);
			play.Do("click CreatureTab(Clone)", "run 60");
			Assert.Contains("Panel2/ItemCost \"Maxed\"", play.Look("Panel2"));
			play.Do("click Panel2/ItemBuyBtn1", "run 30");
			Assert.Equal("", play.Look("ConfirmPanel"));
			Assert.Equal(2000, GameGlobals.instance.save_data.money);
			Assert.Equal(30, GameGlobals.instance.save_data.numRattle);
		}
	}

	[Fact]
	public void NoOnTheConfirmationBuysNothing()
	{
		using (Play play = new Play())
		{
			ToShop(play, 2000);
			// BtnNo closes the confirmation with money still 2000 and numBuckets 0.
			play.Do("click BubbleTab(Clone)", "run 60", "click Panel1/ItemBuyBtn0", "run 30", "click BtnNo", "run 30");
			Assert.Equal("", play.Look("ConfirmPanel"));
			Assert.Contains("ScreenEarnings \"2000\"", play.Look("ScreenEarnings"));
			Assert.Equal(0, GameGlobals.instance.save_data.numBuckets);
		}
	}
}
