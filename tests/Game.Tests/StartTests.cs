/*
 * Checks what Program.Boot leaves running: level Main loaded and the persistent instances alive. A
 * Main reload through GameHub must replace the level's objects and keep GameGlobals. GameClock,
 * RandomGen and ScreenFade are each called directly in a fresh Play.
 */
using UnityEngine;
using Xunit;

// The start: Program's persistent objects, Main loaded, level changes through GameHub.
public class StartTests
{
	[Fact]
	public void BootLoadsMainWithThePersistentObjects()
	{
		using (Play play = new Play())
		{
			Assert.Equal("Main", Application.loadedLevelName);
			// These && chains use UnityEngine.Object's bool conversion, false for a missing or
			// destroyed object.
			Assert.True(GameGlobals.instance && GameHub.instance && ScreenFade.instance && GameClock.instance && RandomGen.instance);
			Assert.True(GameAudio.instance && TextRef.instance && TownMapMenu.instance);
			play.Do("run 1");
			Assert.Contains("[panel] Loading Panel", play.Output.ToString());
		}
	}

	[Fact]
	public void LevelChangeDestroysTheLevelAndKeepsThePersistentObjects()
	{
		using (Play play = new Play())
		{
			play.Do("run 2");
			TownMapMenu oldMenu = TownMapMenu.instance;
			GameGlobals globals = GameGlobals.instance;
			// Reloading Main destroys the old TownMapMenu (its reference then compares equal to
			// null) and makes a new one, while GameGlobals stays the same object.
			GameHub.instance.LoadNextLevel(GameHub.LevelType.Main);
			Assert.True(oldMenu == null);
			Assert.True(TownMapMenu.instance && TownMapMenu.instance != oldMenu);
			Assert.True(globals && GameGlobals.instance == globals);
			Assert.Equal(GameHub.LevelType.Main, GameGlobals.instance.GetCurrentGameType());
		}
	}

	[Fact]
	public void GameClockStopsWhileTheGameIsPaused()
	{
		using (Play play = new Play())
		{
			Assert.True(GameClock.instance.getClockDelta() > 0f);
			// Time.timeScale is static, so it is set back to 1 before later tests run on the same
			// host.
			Time.timeScale = 0f;
			Assert.Equal(0f, GameClock.instance.getClockDelta());
			Time.timeScale = 1f;
		}
	}

	[Fact]
	public void RandomGenRepeatsAfterTheSameSeedAndKeepsToItsRange()
	{
		using (Play play = new Play())
		{
			RandomGen rgen = RandomGen.instance;
			rgen.SetSeed(7);
			// The same seed must give the same three draws; 200 more draws of (3, 5) stay within 3
			// to 5 inclusive.
			uint[] first = { rgen.GetRandom(0, 9), rgen.GetRandom(0, 9), rgen.GetRandom(3, 5) };
			rgen.SetSeed(7);
			Assert.Equal(first, new uint[] { rgen.GetRandom(0, 9), rgen.GetRandom(0, 9), rgen.GetRandom(3, 5) });
			for (int i = 0; i < 200; i++)
			{
				uint r = rgen.GetRandom(3, 5);
				Assert.InRange(r, 3u, 5u);
			}
			// At 0 the bias draw returns false, and at 100 it returns true.
			Assert.False(rgen.GetBiasRandom(0));
			Assert.True(rgen.GetBiasRandom(100));
		}
	}

	[Fact]
	public void ScreenFadeRunsOverItsDurationAfterItsDelay()
	{
		using (Play play = new Play())
		{
			ScreenFade fade = ScreenFade.instance;
			// A 0.5 delay plus a 0.5 duration: the fade is still active at frames 20 and 50 and
			// over by frame 65.
			fade.FadeOut(0.5f, 0.5f);
			play.Do("run 20");
			Assert.True(fade.IsFadeActive());
			play.Do("run 30");
			Assert.True(fade.IsFadeActive());
			play.Do("run 15");
			Assert.False(fade.IsFadeActive());
		}
	}
}
