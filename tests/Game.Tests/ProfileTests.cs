/*
 * Calls GameGlobals directly inside a booted Play rather than through clicks. Profile data is
 * written to the Play's save folder and read back after a Restart. Fountain pieces are set one
 * index at a time, each as one bit of the placed mask. AdvanceQuest's return value shows when a
 * quest opens or ends.
 */
using System.IO;
using Xunit;

// GameGlobals: the saved profiles and the rules the jobs rest on.
public class ProfileTests
{
	[Fact]
	public void AProfileChangedAndSavedComesBackAfterARestart()
	{
		using (Play play = new Play())
		{
			GameGlobals gg = GameGlobals.instance;
			gg.CreateGameData("Ann");
			string[] files = null;
			// Fills the array by ref with profile file paths; a fresh folder plus Ann gives
			// exactly one.
			gg.GetAvailableProfiles(ref files);
			Assert.Single(files);
			gg.SetCurrentProfile(files[0]);
			gg.SetDefaultProfile();
			gg.LoadGameData();
			gg.SetEarnings(321);
			// Only fuzzball slot 2 is filled; untouched slot 3 must still read state -1 after the
			// reload.
			gg.save_data.fuzzballs[2] = new petAttr(Fuzzball.STAGE.EGG, 1);
			gg.save_data.townQuests[1].goal = 12;
			gg.SetFountainPiecesPlaced(4);
			gg.SaveGameData();

			play.Restart();
			gg = GameGlobals.instance;
			Assert.Equal("Ann", gg.save_data.profile_name);
			Assert.Equal(321, gg.GetEarnings());
			Assert.Equal(1, gg.save_data.fuzzballs[2].type);
			Assert.Equal(-1, gg.save_data.fuzzballs[3].state);
			Assert.Equal(12, gg.save_data.townQuests[1].goal);
			// Placing piece 4 sets bit 4: 1u << 4 = 16.
			Assert.Equal(1u << 4, gg.GetFountainPiecesPlaced());

			gg.DeleteGameData(files[0]);
			Assert.False(File.Exists(files[0]));
		}
	}

	[Fact]
	public void TheFountainIsCompleteOnlyWithAll21PiecesPlaced()
	{
		using (Play play = new Play())
		{
			GameGlobals gg = GameGlobals.instance;
			// Pieces 0 to 19 are 20 of the 21, so the fountain stays incomplete until piece 20 is
			// set.
			for (int piece = 0; piece < 20; piece++) gg.SetFountainPiecesPlaced(piece);
			Assert.False(gg.isFountainPieceAllPlaced());
			gg.SetFountainPiecesPlaced(20);
			Assert.True(gg.isFountainPieceAllPlaced());
		}
	}

	[Fact]
	public void TheChestQuestOpensTheItemQuestsAndAnItemQuestEndsAtItsGoal()
	{
		using (Play play = new Play())
		{
			GameGlobals gg = GameGlobals.instance;
			// Sushi's item quest and Garden with the last flag false do not advance; Garden with
			// both flags true does, which opens the item quests.
			Assert.False(gg.AdvanceQuest(GAMETYPE.SUSHI, 0, 1, true, true));
			Assert.False(gg.AdvanceQuest(GAMETYPE.GARDEN, 0, 1, true, false));
			Assert.True(gg.AdvanceQuest(GAMETYPE.GARDEN, 0, 1, true, true));

			int goal = gg.save_data.townQuests[(int)GAMETYPE.SUSHI].goal;
			// One short of the goal returns false; reaching the goal ends the quest, moving its id
			// to 2.
			Assert.False(gg.AdvanceQuest(GAMETYPE.SUSHI, goal - 1, 2, true, true));
			int charms = gg.save_data.numSpecials[gg.save_data.townQuests[(int)GAMETYPE.SUSHI].reward];
			Assert.True(gg.AdvanceQuest(GAMETYPE.SUSHI, goal, 2, true, true));
			Assert.Equal(2, gg.save_data.townQuests[(int)GAMETYPE.SUSHI].id);
			// The reward was read before as numSpecials at the quest's reward index; it must be
			// index 0 that gains one.
			Assert.Equal(charms + 1, gg.save_data.numSpecials[0]);
		}
	}
}
