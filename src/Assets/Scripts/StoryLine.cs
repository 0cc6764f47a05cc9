/*
 * Tracks story progress through the save data's curTaskId and answers what the player may do at
 * each step. Tasks 0 to 6 each have one target game and level, which SetupStoryLine sets along
 * with a message and an animation name. AdvanceStoryLine bumps the task when that target is
 * finished. From task 7 the town is open, fixed milestone levels in each game bump the task, and
 * the text and animation are rebuilt on each call. The other methods read the task to gate games,
 * force a return to the town map and detect the end.
 */
using UnityEngine;

public class StoryLine {
	/// <summary>
	/// Task-id thresholds compared against curTaskId. SUSHI_SEMIEXIT and the LASTLEVEL values are
	/// level numbers instead, and GAMEUNLOCK_EGGHOUSE shares the value 5 with SUSHI_SEMIEXIT.
	/// </summary>
	private int SUSHI_SEMIEXIT = 5;
	private int GAMEUNLOCK_FOUNTAIN = 1;
	private int GAMEUNLOCK_SUSHI_FOUNTAIN = 2;
	private int GAMEUNLOCK_GARDEN = 3;
	private int GAMEUNLOCK_EGGHOUSE = 5;
	private int GAMEUNLOCK_JUICE = 6;
	private int GAMEUNLOCK_ALL = 7;
	private int GAMEUNLOCK_STORYEND = 26;	//starts at 7

	private int LASTLEVEL_SUSHI = 9;
	private int LASTLEVEL_GARDEN = 7;
	private int LASTLEVEL_JUICE = 3;

	
	
	/// <summary>
	/// Target game of the current early task, filled by SetupStoryLine. _congrats and _storyanim
	/// hold the matching message and animation name.
	/// </summary>
	private GAMETYPE _game;
	private int _levelnum;
	private string _congrats;
	private string _storyanim;
	
	/// <summary>
	/// True only when the stored target game is the egg house and the given task is 5.
	/// </summary>
	public bool isEgghouseStoryMode(int taskId) {
		if (_game == GAMETYPE.EGGHOUSE && taskId == GAMEUNLOCK_EGGHOUSE)
			return true;
		
		return false;
	}
	
	public bool isFountainStoryMode(int taskId) {
		if (_game == GAMETYPE.FOUNTAIN && taskId == GAMEUNLOCK_FOUNTAIN) {
			return true;
		}
		
		return false;
	}
	
	//called at the end of the day
	public bool AdvanceStoryLine(GAMETYPE whatgame, int gameLevel, bool dayFinished) {
		Debug.Log("AdvanceStoryLine " + whatgame);
		GameGlobals gg = GameGlobals.instance;
		// Past task 26 the story is over, so the task no longer moves.
		if (gg.save_data.curTaskId > GAMEUNLOCK_STORYEND) {
			return false;
		}
		
		if (dayFinished) {
			if (gg.save_data.curTaskId < GAMEUNLOCK_ALL) {		//first 7 levels
				// Early tasks advance only on the exact game and level stored by SetupStoryLine.
				// For example, storyline 0 needs sushi level 5 and moves the task from 0 to 1.
				if (whatgame == _game && gameLevel == _levelnum) {
					gg.save_data.curTaskId+=1;
					return true;
				}
			}else {		//all levels unlocked
				// These milestone levels match the ones in getStoryCongratText, and a finished day
				// on any of them adds one task.
				if (whatgame == GAMETYPE.SUSHI) {
					if (gameLevel == 10 || gameLevel == 14 || gameLevel == 18 || gameLevel == 21 
					    || gameLevel == 25 || gameLevel == 29) {
						gg.save_data.curTaskId+=1;		//after play the exit (sushi fountain) level, taskid+=1				
						return true;
					}
				}
				
				if (whatgame == GAMETYPE.GARDEN) {
					if (gameLevel == 8 || gameLevel == 12 || gameLevel == 16 || gameLevel == 21 || gameLevel == 25 || gameLevel == 29) {
						gg.save_data.curTaskId+=1;
						return true;		//bubble level start from 0
					}
				}
			
				if (whatgame == GAMETYPE.JUICE) {
					if (gameLevel == 4 || gameLevel == 9 || gameLevel == 13 || gameLevel == 17 || gameLevel == 21 || gameLevel == 25 || gameLevel == 29) {
						gg.save_data.curTaskId+=1;
						return true;
					}
				}
				
				if (whatgame == GAMETYPE.FOUNTAIN && gameLevel == 1) {
					gg.save_data.curTaskId+=1;
					return true;
				}
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Ignores the game argument and checks only for task 1 together with level 5.
	/// </summary>
	public bool isFirstFountainQuest(GAMETYPE game, int levelnum) {
		GameGlobals gg = GameGlobals.instance;
		
		bool ret = false;
		
		if (gg.save_data.curTaskId == GAMEUNLOCK_FOUNTAIN && levelnum == SUSHI_SEMIEXIT) {
			ret = true;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Also ignores the game and checks only for task 3 together with level 9.
	/// </summary>
	public bool isBubbleGameQuest(GAMETYPE game, int levelnum) {
		GameGlobals gg = GameGlobals.instance;
		
		bool ret = false;
		
		if (gg.save_data.curTaskId == GAMEUNLOCK_GARDEN && levelnum == LASTLEVEL_SUSHI) {
			ret = true;
		}
		
		return ret;		
	}
	
	//after the last level of the current_game, after saving, returns to townmap
	public bool isForceBackToTown(GAMETYPE game, int levelnum) {
		GameGlobals gg = GameGlobals.instance;
		
		// The sushi and garden checks match the task one past each early target. Storyline 2
		// targets sushi level 9, finishing it sets task 3, and task 3 with level 9 returns true.
		// Level 29 in sushi, garden or juice forces the return regardless of the task.
		if (game == GAMETYPE.SUSHI) {
			if (gg.save_data.curTaskId == GAMEUNLOCK_FOUNTAIN && levelnum == SUSHI_SEMIEXIT) {
				return true;
			}
			
			if (gg.save_data.curTaskId == GAMEUNLOCK_GARDEN && levelnum == LASTLEVEL_SUSHI) {
				return true;
			}
			
			if (levelnum == 29) {
				return true;
			}
		}else if (game == GAMETYPE.GARDEN) {
			if (gg.save_data.curTaskId == GAMEUNLOCK_EGGHOUSE && levelnum == LASTLEVEL_GARDEN) {
				return true;
			}
			
			// if level 30 quest, after it, return to townmap
			if (levelnum == 29) {
				return true;
			}
		}else if (game == GAMETYPE.EGGHOUSE) {
			if (gg.save_data.curTaskId == GAMEUNLOCK_EGGHOUSE) {
				return true;
			}		
		}else if (game == GAMETYPE.JUICE) {
			if (levelnum == 29) {
				return true;
			}
		}else if (game == GAMETYPE.FOUNTAIN) {
			if (gg.save_data.curTaskId == GAMEUNLOCK_FOUNTAIN) {
				return true;
			}
		}
		
		return false;
	}
	
	public bool isGameComplete() {
		GameGlobals gg = GameGlobals.instance;
		bool ret = false;
		
		// Needs the task to be exactly 26 and at least 30 levels done in each of the three
		// restaurants.
		if (gg.save_data.curTaskId == GAMEUNLOCK_STORYEND && gg.save_data.sushi_level_number >= 30 && 
		    gg.save_data.bubbleLevel >= 30 && gg.save_data.juice_level_number >= 30) {
			ret = true;
		}
		
		return ret;
	}
		
	public bool canLevelPlayed(GAMETYPE whatgame) {
		GameGlobals gg = GameGlobals.instance;
		bool ret = false;

		//RandomShopping is always true
		if (gg.GetRandomLevel()) {
			return true;
		}

		if (gg.save_data.curTaskId > GAMEUNLOCK_STORYEND) {
			ret = true;
		}else if (gg.save_data.curTaskId >= GAMEUNLOCK_ALL && gg.save_data.curTaskId <= GAMEUNLOCK_STORYEND) {
			if (whatgame == GAMETYPE.SUSHI) {
				if (gg.save_data.sushi_level_number >= 30 &&
				    gg.save_data.curTaskId <= GAMEUNLOCK_STORYEND) {
					ret = false;
				}else {
					ret = true;
				}
			}else if (whatgame == GAMETYPE.GARDEN) {
				if (gg.save_data.bubbleLevel >= 30 &&
				    gg.save_data.curTaskId <= GAMEUNLOCK_STORYEND) {
					ret = false;
				}else {
					ret = true;
				}
			}else if (whatgame == GAMETYPE.JUICE) {
				if (gg.save_data.juice_level_number >= 30 &&
				    gg.save_data.curTaskId <= GAMEUNLOCK_STORYEND) {
					ret = false;
				}else {
					ret = true;
				}
			}else {
				ret = true;
			}
		}else {
			// Before task 7 each game opens only at listed tasks: sushi at 0 and 2, garden at 3
			// and 4, egg house at 5, juice from 6, and fountain at 1 and 4. Any other game stays
			// closed.
			if (whatgame == GAMETYPE.SUSHI) {
				if (gg.save_data.curTaskId == 0) {
					ret = true;
				}else if (gg.save_data.curTaskId == GAMEUNLOCK_FOUNTAIN) {
					ret = false;
				}else if (gg.save_data.curTaskId == GAMEUNLOCK_SUSHI_FOUNTAIN) {
					ret = true;
				}else {
					ret = false;
				}
			}else if (whatgame == GAMETYPE.GARDEN) {
				if (gg.save_data.curTaskId == GAMEUNLOCK_GARDEN) {			//general unlock
					ret = true;
				}else if (gg.save_data.curTaskId == GAMEUNLOCK_GARDEN+1) {	//after first garden fountain part
					ret = true;
				}else if (gg.save_data.curTaskId == GAMEUNLOCK_EGGHOUSE-1) {	//after the last seed
					ret = true;
				}else {
					ret = false;
				}
			}else if (whatgame == GAMETYPE.EGGHOUSE) {
				if (gg.save_data.curTaskId == GAMEUNLOCK_EGGHOUSE && 
				    gg.save_data.curTaskId < GAMEUNLOCK_JUICE) {
					ret = true;
					// Entering the egg house with no eggs gives one egg and saves immediately.
					if (gg.save_data.numEggs == 0) {
						gg.save_data.numEggs = 1;
						gg.SaveGameData();
					}
				}else {
					ret = false;
				}
			}else if (whatgame == GAMETYPE.JUICE) {
				if (gg.save_data.curTaskId >= GAMEUNLOCK_JUICE) {
					ret = true;
				}else {
					ret = false;
				}
			}else if (whatgame == GAMETYPE.FOUNTAIN) {	//check also in townmapmenu.cs
				if (gg.save_data.curTaskId == GAMEUNLOCK_FOUNTAIN) {	//first fountain part
					ret = true;
				}else if (gg.save_data.curTaskId == GAMEUNLOCK_GARDEN+1) {
					ret = true;
				}else {
					ret = false;
				}
			}else if (whatgame == GAMETYPE.SHOP) {
				if (gg.save_data.curTaskId >= GAMEUNLOCK_ALL) {
					ret = true;
				}else {
					ret = false;
				}
			}
		}
		
		return ret;
	}
	
	
	//have congregation at story on the first 6 tasks, also before first sushi level, there are 
	//congreg on debuting fountain (before the start of 2nd session); after task 6 not here
	public string getStoryCongratText(GAMETYPE game, int gameLevel) {
		GameGlobals gg = GameGlobals.instance;

		// Early tasks reuse the message stored by SetupStoryLine.
		if (gg.save_data.curTaskId < GAMEUNLOCK_ALL) {
			return _congrats;
		}

		// Later tasks start from an empty string, so a non-milestone level yields empty text.
		_congrats = string.Empty;
		
		if (game == GAMETYPE.SUSHI) {
			if (gameLevel == 10 || gameLevel == 14 || gameLevel == 18 || gameLevel == 21 || gameLevel == 25) {
				_congrats = "You have found another Fountain Piece";
			}else if (gameLevel == 29) {
				_congrats = "You have found all of the Fountain Pieces in the Sushi Restaurant";
			}			
		}else if (game == GAMETYPE.GARDEN) {
			if (gameLevel == 8 || gameLevel == 12 || gameLevel == 16 || gameLevel == 21 || gameLevel == 25) {
				_congrats = "You have found another Fountain Piece";
			}else if (gameLevel == 29) {
				_congrats = "You found all of the Fountain Pieces in the Fruit Garden";
			}
		}
		
		if (game == GAMETYPE.JUICE) {
			if (gameLevel == 4 || gameLevel == 9 || gameLevel == 13 || gameLevel == 17 || gameLevel == 21 || gameLevel == 25) {
				_congrats = "You have found another Fountain Piece";
			}else if (gameLevel == 29) {
				_congrats = "You have found all of the Fountain Pieces in the Juice Restaurant";
			}			
		}
		
		return _congrats;
	}
	
	public string getStoryCongratAnim(GAMETYPE game, int gameLevel) {
		GameGlobals gg = GameGlobals.instance;
		
		if (gg.save_data.curTaskId >= GAMEUNLOCK_ALL && gg.save_data.curTaskId <= GAMEUNLOCK_STORYEND) {
			// Maps the task to a piece index two above its offset from 7: task 7 asks
			// GetFountainPiece for 2, and task 8 asks for 3. Outside tasks 7 to 26, the last
			// stored name is returned unchanged.
			_storyanim = "fountain_" + gg.GetFountainPiece(gg.save_data.curTaskId - GAMEUNLOCK_ALL + 2);
		}
		
		return _storyanim;
	}

	/// <summary>
	/// Ids outside 0 to 6 leave the previous target, message and animation in place.
	/// </summary>
	public void SetupStoryLine(int storyLineId) {
		if (storyLineId == 0) {
			_game = GAMETYPE.SUSHI;
			_levelnum = SUSHI_SEMIEXIT;
			_congrats = "You have collected your first Fountain Piece. Go to the Fountain to start rebuilding it";
			_storyanim = "fountain_1";
		}else if (storyLineId == 1) {
			_game = GAMETYPE.FOUNTAIN;
			// The fountain and egg-house targets use level 0. Their checks in isForceBackToTown
			// and canLevelPlayed look at the task only.
			_levelnum = 0;
			_congrats = "Now continue working in the Sushi Restaurant";
			_storyanim = "allunlocked";
		}else if (storyLineId == 2) {
			_game = GAMETYPE.SUSHI;
			_levelnum = LASTLEVEL_SUSHI;
			_congrats = "You have unlocked the Fruit Garden. Go to the Garden to collect some fruit";
			_storyanim = "gardencart";
		}else if (storyLineId == 3) {
			_game = GAMETYPE.GARDEN;
			_levelnum = 4;
			_congrats = "You have found another fountain piece";
			_storyanim = "fountain_2";
		}else if (storyLineId == 4) {
			_game = GAMETYPE.GARDEN;
			_levelnum = LASTLEVEL_GARDEN;
			_congrats = "You have unlocked the Egg House. Go there and raise some little Fuzzballs";
			_storyanim = "egg";
		}else if (storyLineId == 5) {
			_game = GAMETYPE.EGGHOUSE;
			_levelnum = 0;
			_congrats = "You have unlocked the Juice Restaurant. Go to the Tree House to make some fruit juice";
			_storyanim = "juicechef";
		}else if (storyLineId == 6) {
			_game = GAMETYPE.JUICE;
			_levelnum = LASTLEVEL_JUICE-1;
			_congrats = "The town is now completely unlocked. Feel free to go anywhere you like.";
			_storyanim = "allunlocked";
		}
	}
}
