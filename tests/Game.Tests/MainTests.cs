/*
 * Drives level Main through Play, with each test booting a fresh game on its own save folder.
 * Tests send console commands (run N frames, click, type, drag, mouse) and then check Look's
 * listing, the captured Output, GameGlobals state or the profile XML on disk. Most tests reach the
 * title through NewProfile. Later-story tests go through ProfileAt, which edits save_data, saves
 * it and restarts so the game starts from the file. The run counts between commands give panels,
 * story pages and fades the frames they need before the next click or assertion.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Level Main, as a player plays it from the start: splash, profiles, title, options, credits, story, town map,
// fountain, quests, free play (jobs 1-10 and 21).
public class MainTests
{
	// A profile further on in the story: made through the Profile panel, its save changed, the game restarted
	// and brought to the title.
	static void ProfileAt(Play play, Action<SaveData> story)
	{
		// The profile must exist and be current before story edits GameGlobals' save_data;
		// SaveGameData then writes the edited values to its file so the rebooted game starts from
		// them.
		play.NewProfile("Ann");
		story(GameGlobals.instance.save_data);
		GameGlobals.instance.SaveGameData();
		play.Restart();
		// A profile file now exists, so btnLoading leads to the title instead of the Profile
		// panel; 1000 frames is the wait the boot test shows the button needs (300 still disabled,
		// plus 700).
		play.Do("run 1000", "click btnLoading", "run 60");
	}

	[Fact]
	public void BootShowsTheSplashesThenTheLoadingButtonOpensProfileWhenThereIsNone()
	{
		using (Play play = new Play())
		{
			play.Do("run 300");
			// At 300 frames the splash screens are still running, so the Loading button is listed
			// but disabled.
			Assert.Contains("btnLoading [button, disabled]", play.Look("btnLoading"));
			play.Do("run 700", "click btnLoading", "run 30");
			// The fresh save folder holds no profile, so the click must open the Profile panel
			// with its name InputBox.
			Assert.Contains("[panel] Profile Panel", play.Output.ToString());
			Assert.Contains("InputBox/Accept [button]", play.Look("Profile Panel"));
		}
	}

	[Fact]
	public void ExitAsksFirstCancelStaysAndAcceptQuits()
	{
		using (Play play = new Play())
		{
			play.NewProfile("Ann");
			// Cancel must close ExitBox and leave QuitRequested false; only the later Accept sets
			// it.
			play.Do("click btnExit", "run 60", "click ExitBox/Cancel", "run 60");
			Assert.False(Host.QuitRequested);
			Assert.DoesNotContain("ExitBox", play.Look());
			play.Do("click btnExit", "run 60", "click ExitBox/Accept");
			Assert.True(Host.QuitRequested);
		}
	}

	[Fact]
	public void ProfilesAreCreatedSelectedAndDeletedAsFiles()
	{
		using (Play play = new Play())
		{
			play.NewProfile("Ann");
			// Slot 2 is empty, so clicking it asks for a name; the typed name ended by the newline
			// escape creates Bob.xml and labels the slot.
			play.Do("click btnProfile", "run 60", "click ProfileButton2", "run 30", "type Bob\\n", "run 30");
			Assert.True(File.Exists(Path.Combine(play.SaveDir, "Bob.xml")));
			Assert.Contains("ProfileButton2/Text \"Bob\"", play.Look("Profile Panel"));

			play.Do("click ProfileButton1", "run 30");
			Assert.EndsWith("Ann.xml", GameGlobals.instance.GetCurrentProfile());
			// DeleteNo must keep Bob.xml; only the second round with DeleteYes removes it and
			// resets the label to Empty.
			play.Do("click ProfileDelete2", "run 30", "click DeleteBox/DeleteNo", "run 30");
			Assert.True(File.Exists(Path.Combine(play.SaveDir, "Bob.xml")));
			play.Do("click ProfileDelete2", "run 30", "click DeleteBox/DeleteYes", "run 30");
			Assert.False(File.Exists(Path.Combine(play.SaveDir, "Bob.xml")));
			Assert.Contains("ProfileButton2/Text \"Empty\"", play.Look("Profile Panel"));
		}
	}

	[Fact]
	public void ANameIsAtMostNineLettersBackspaceDeletesAndAnEmptyNameIsRefused()
	{
		using (Play play = new Play())
		{
			// Backspaces on an empty box followed by Enter submit an empty name, which must write
			// no XML file.
			play.Do("run 1000", "click btnLoading", "run 30", "type \\b\\b\\b\\b\\b\\b\\n", "run 30");
			Assert.Empty(Directory.GetFiles(play.SaveDir, "*.xml"));
			// Twelve letters are cut to the first nine, Abcdefghi, and one backspace leaves
			// Abcdefgh, which becomes the file name.
			play.Do("type Abcdefghijkl", "type \\b", "run 5");
			Assert.Contains("Input \"Abcdefgh\"", play.Look("InputBox"));
			play.Do("type \\n", "run 30");
			Assert.True(File.Exists(Path.Combine(play.SaveDir, "Abcdefgh.xml")));
		}
	}

	[Fact]
	public void WhatAJobChangesIsInTheProfileAndBackAfterARestart()
	{
		using (Play play = new Play())
		{
			play.NewProfile("Ann");
			play.Do("click btnAdventure", "run 120", "click StoryPanel1/btnNext", "run 60", "click StoryPanel2/btnNext", "run 60",
				"click StoryPanel3/btnNext", "run 900", "click StoryPanel5/btnNext", "run 1500");
			// The story pages and the final 1500 frames finish the town training, and it is
			// already in Ann.xml before any restart.
			Assert.Contains("<town_training>true</town_training>", play.Profile("Ann"));

			play.Restart();
			play.Do("run 1000", "click btnLoading", "run 60");
			// Only the Output after the last "[level] Main" belongs to the restarted game; the
			// Profile panel must not appear there, since a profile exists.
			Assert.DoesNotContain("[panel] Profile Panel", play.Output.ToString().Substring(play.Output.ToString().LastIndexOf("[level] Main")));
			Assert.True(GameGlobals.instance.GetTownTrainingComplete());
		}
	}

	[Fact]
	public void OptionsSetTheVolumesInGameAudioAndTheProfile()
	{
		using (Play play = new Play())
		{
			play.NewProfile("Ann");
			// The music AudioSource sits on the GeneralMusicPrefab clone; its volume is read
			// before and after the slider drag.
			AudioSource music = GameObject.Find("GeneralMusicPrefab(Clone)").GetComponent<AudioSource>();
			float before = music.volume;
			play.Do("click btnOption", "run 60");
			Vector3 slider = Host.ScreenPointOf(Host.FindPath("Option Panel/MusicVolume"));
			// Presses at the slider's screen point, moves 60 pixels right and releases, with 2
			// frames in between so the drag is taken.
			play.Do("mouse " + (int)slider.x + " " + (int)slider.y, "down", "mouse " + ((int)slider.x + 60) + " " + (int)slider.y, "run 2", "up");
			Assert.NotEqual(before, music.volume);
			play.Do("click Option Panel/FullScreen", "run 10");
			Assert.True(GameGlobals.instance.GetFullScreen());
			play.Do("click Option Panel/btnBack", "run 60");
			// After Back, neither GameGlobals nor the XML may still hold 0.5, so the slider's
			// value reached both.
			Assert.NotEqual(0.5f, GameGlobals.instance.GetMusicVolume());
			Assert.DoesNotContain("<music_volume>0.5</music_volume>", play.Profile("Ann"));

			// After a restart the saved volume is GameAudio's before any slider moves
			float set = music.volume;
			play.Restart();
			play.Do("run 1000", "click btnLoading", "run 60");
			// Compared to 4 decimal places, since the volume passes through the profile file's
			// text before it is applied again.
			Assert.Equal(set, GameObject.Find("GeneralMusicPrefab(Clone)").GetComponent<AudioSource>().volume, 4);
		}
	}

	[Fact]
	public void CreditsCanBeLeftEarlyElseScrollToTheEndAndCloseByThemselves()
	{
		using (Play play = new Play())
		{
			play.NewProfile("Ann");
			// btnCreditsExit exists only while the credits are on screen.
			Assert.DoesNotContain("btnCreditsExit", play.Look());
			play.Do("click btnCredits", "run 60");
			Assert.Contains("CreditsScreen/Credits Panel/btnCreditsExit [button]", play.Look("CreditsScreen"));
			play.Do("click btnCreditsExit", "run 60");
			Assert.Contains("btnAdventure [button]", play.Look("Title Panel"));
			Assert.DoesNotContain("btnCreditsExit", play.Look());

			play.Do("click btnCredits", "run 60");
			Assert.Contains("CreditsScreen/Text", play.Look("CreditsScreen"));
			// With no input for 6000 frames, the credits must close by themselves: Look of
			// CreditsScreen is empty and the title is back.
			play.Do("run 6000");
			Assert.Equal("", play.Look("CreditsScreen"));
			Assert.Contains("btnAdventure [button]", play.Look("Title Panel"));
		}
	}

	[Fact]
	public void TheFirstAdventureTellsTheStoryThenOpensTheMapWithOnlySushiUnlocked()
	{
		using (Play play = new Play())
		{
			play.NewProfile("Ann");
			play.Do("click btnAdventure", "run 120", "click StoryPanel1/btnNext", "run 60", "click StoryPanel2/btnNext", "run 60",
				"click StoryPanel3/btnNext", "run 900");
			Assert.Contains("StoryPanel5/btnNext [button]", play.Look("StoryPanel5"));
			play.Do("click StoryPanel5/btnNext", "run 1500");
			string map = play.Look("Map Panel");
			// Enabled places list as [button], locked ones as [button, disabled].
			Assert.Contains("btnSushi [button]", map);
			Assert.Contains("btnGarden [button, disabled]", map);
			Assert.Contains("btnCenter [button, disabled]", map);

			play.Do("click Map Panel/btnSushi", "run 120");
			Assert.Equal("Sushi", Application.loadedLevelName);
		}
	}

	[Fact]
	public void StoryStepsUnlockTheGames()
	{
		using (Play play = new Play())
		{
			StoryLine story = new StoryLine();
			// curTaskId is set without saving; canLevelPlayed reads it from the live save_data:
			// Sushi at 0, Garden from 3 (still shut at 0), Juice and Egg house by 7 (Juice still
			// shut at 3).
			GameGlobals.instance.save_data.curTaskId = 0;
			Assert.True(story.canLevelPlayed(GAMETYPE.SUSHI));
			Assert.False(story.canLevelPlayed(GAMETYPE.GARDEN));
			GameGlobals.instance.save_data.curTaskId = 3;
			Assert.True(story.canLevelPlayed(GAMETYPE.GARDEN));
			Assert.False(story.canLevelPlayed(GAMETYPE.JUICE));
			GameGlobals.instance.save_data.curTaskId = 7;
			Assert.True(story.canLevelPlayed(GAMETYPE.JUICE) && story.canLevelPlayed(GAMETYPE.EGGHOUSE));
		}
	}

	[Fact]
	public void AFountainPieceIsPlacedOnItsOwnSlotOnlyAndSaved()
	{
		using (Play play = new Play())
		{
			// One piece owned, bit 0; after the drop on FountainBlueGem the placed mask reads 1,
			// the same bit.
			ProfileAt(play, s => { s.curTaskId = 1; s.fountain_pieces_owned = 1; s.town_training = true; });
			play.Do("click btnAdventure", "run 200", "click btnFountain", "run 200");
			// FountainRuby is not this piece's slot, so the mask must stay 0.
			play.Do("drag FountainPart(Clone) \"FountainPanel/FountainRuby\"", "run 60");
			Assert.Equal(0u, GameGlobals.instance.GetFountainPiecesPlaced());
			play.Do("drag FountainPart(Clone) \"FountainPanel/FountainBlueGem\"", "run 120", "click FountainPanel/btnBack", "run 200");
			Assert.Contains("<fountain_pieces_placed>1</fountain_pieces_placed>", play.Profile("Ann"));
			// Placing the piece also moves the story from task 1 to 2, and Back saves both values.
			Assert.Contains("<curTaskId>2</curTaskId>", play.Profile("Ann"));
		}
	}

	[Fact]
	public void TheLastPiecesCompleteTheFountainTheStoryAndOpenFreePlay()
	{
		using (Play play = new Play())
		{
			// Pieces are bits: 0x1FFFFF has bits 0 to 20 set (all 21 owned), and 0x7FFFF has bits
			// 0 to 18 (19 placed); Free Play is still LOCKED.
			ProfileAt(play, s => { s.curTaskId = 26; s.town_training = true; s.fountain_pieces_owned = 0x1FFFFF; s.fountain_pieces_placed = 0x7FFFF; });
			play.Do("click btnFreePlay", "run 100");
			Assert.Contains("\"LOCKED\"", play.Look("Title Panel"));

			play.Do("click btnAdventure", "run 200", "click btnFountain", "run 200",
				"drag FountainPart(Clone) \"FountainPanel/FountainStatueSealHead\"", "run 120",
				"drag FountainPart(Clone) \"FountainPanel/FountainStatueSealTail\"", "run 400");
			// The two seal drops fill the remaining bits 19 and 20, completing the fountain and
			// bringing up the end story.
			Assert.True(GameGlobals.instance.isFountainPieceAllPlaced());
			Assert.Contains("StoryPanelEnd1/btnNext [button]", play.Look("StoryPanelEnd1"));

			// Once the end story has shown, Free Play opens a map with every place's button
			// enabled.
			play.Do("click StoryPanelEnd1/btnNext", "run 300", "click btnFreePlay", "run 300");
			string map = play.Look("Map Panel");
			foreach (string button in new[] { "btnGarden", "btnShop", "btnJuice", "btnSushi", "btnCenter" })
				Assert.Contains(button + " [button]", map);
		}
	}

	[Fact]
	public void TheQuestChestShowsTheTownQuests()
	{
		using (Play play = new Play())
		{
			// hasChest puts a QuestChest in the town; it is found by tag and clicked through its
			// scene path.
			ProfileAt(play, s => { s.curTaskId = 7; s.town_training = true; s.hasChest = true; });
			play.Do("click btnAdventure", "run 200");
			GameObject chest = GameObject.FindWithTag("QuestChest");
			Assert.True(chest != null);
			play.Do("click " + Host.PathOf(chest), "run 120");
			Assert.Contains("QuestPanel/Desc", play.Look("QuestPanel"));
		}
	}
}
