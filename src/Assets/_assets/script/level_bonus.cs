/*
 * Holds one level goal: a bonus type, how many the level asks for, and how many the player has
 * made. It also maps the type to an animation name and a flat point value, and renders the goal as
 * a coloured, localized sentence. The constructor fixes type, target and animation name and starts
 * progress at zero. Because made_amount is public, callers raise it during play. GetBonusText then
 * reports either the target (intro) or the progress (outro), and isTargetAchieved compares the two
 * counts.
 */
using UnityEngine;

public class levelBonus {
	
	public BONUS_TYPE type;
	/// <summary>
	/// Count the goal asks for; the intro text shows it and isTargetAchieved measures progress
	/// against it.
	/// </summary>
	public int target_amount;
	/// <summary>
	/// Progress so far; the outro text shows this instead of target_amount.
	/// </summary>
	public int made_amount;
	public string animname; // This is just for the animation.
	public int bonus_amount; // Amount of points given by this.
	/// <summary>
	/// Every instance gets the same 100 points whatever its type or amount; only the animation name
	/// depends on the type.
	/// </summary>
	public levelBonus (BONUS_TYPE t, int a) {
		type = t;
		target_amount = a;
		made_amount = 0;
		
		// Points given by this.
		bonus_amount = 100;

		// If t matches none of these branches, animname is left null.
		if (type == BONUS_TYPE.APPLE) {
			animname = "apple";
		} else if (type == BONUS_TYPE.GRAPE) {
			animname = "grape";
		} else if (type == BONUS_TYPE.ORANGE) {
			animname = "orange";
		} else if (type == BONUS_TYPE.STRAWBERRY) {
			animname = "strawberry";
		} else if (type == BONUS_TYPE.RAREFRUIT) {
			animname = "rare";
		} else if (type == BONUS_TYPE.EGG) {
			animname = "egg";
		} else if (type == BONUS_TYPE.LOLLIPOP) {
			animname = "lollipop";
		} else if (type == BONUS_TYPE.WEBSPRAY) {
			animname = "webScissor";
		} else if (type == BONUS_TYPE.SPIDERSPRAY) {
			animname = "spiderspray";
		} else if (type == BONUS_TYPE.POWER_APPLE) {
			animname = "powerapple";
		} else if (type == BONUS_TYPE.POWER_ORANGE) {
			animname = "powerorange";
		} else if (type == BONUS_TYPE.POWER_STRAWBERRY) {
			animname = "powerstrawberry";
		} else if (type == BONUS_TYPE.POWER_GRAPE) {
			animname = "powergrape";
		} else if (type == BONUS_TYPE.POWER_BOMB) {
			animname = "bomb";
		} else if (type == BONUS_TYPE.LEAF) {
			animname = "leaf";
		} else if (type == BONUS_TYPE.CHAIN) {
			animname = "chain";
		}
		else if (type == BONUS_TYPE.KILLBEE) {
			animname = "bee";
		} else if (type == BONUS_TYPE.KILLSPIDER) {
			animname = "spider";
		} else if (type == BONUS_TYPE.KILLROCKBEE) {
			animname = "rockbee";
		} else if (type == BONUS_TYPE.COIN) {
			animname = "coin";
		} else if (type == BONUS_TYPE.GOLDCOIN) {
			animname = "goldcoin";
		}
	}

	/// <summary>
	/// Builds a rich-text sentence from TextRef.instance strings, using [#rrggbb] colour tags. With
	/// isOutro false it states the goal using target_amount; with true it reports made_amount and
	/// turns the verb past tense by appending a suffix to the localized verb. Example: APPLE with
	/// target 3, made 2 and isOutro true gives the body colour, the TXID_COLLECT text plus "ed",
	/// then a red 2, then the body colour again, the TXID_APPLE text and "s".
	/// </summary>
	public string GetBonusText(bool isOutro) {
		TextRef tr = TextRef.instance;
		// Every sentence starts in the body colour; each branch switches only the number to red
		// (#FF0000).
		string tx = "[#9e5353]";
		// Defaults to the target; each outro branch overwrites it with made_amount before it is
		// printed.
		int ta = target_amount;

	
		if (type == BONUS_TYPE.APPLE) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" [#9e5353]"+tr.GetTextRef("TXID_APPLE");
			
			// The plural "s" is added only when the shown count is above 1, so 0 and 1 keep the
			// singular noun.
			if (ta>1) {
				tx+="s";
			}
		} else if (type == BONUS_TYPE.GRAPE) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_GRAPE");
			
			if (ta>1) {
				tx+="s";
			}
		} else if (type == BONUS_TYPE.ORANGE) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_LOW_ORANGE");
			
			if (ta>1) {
				tx+="s";
			}
		}else if (type == BONUS_TYPE.STRAWBERRY) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}

			// Proper ending
			if (target_amount == 1) {
				tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_STRAWBERRY");
			}
			else {
				tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_STRAWBERRIES");
			}
			
		} else if (type == BONUS_TYPE.RAREFRUIT) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_RAREFRUIT");
			
			if (ta>1) {
				tx+="s";
			}

			// Hidden notification.
			tx+= " [#9e5353]"+tr.GetTextRef("TXID_BUSHES");

		} else if (type == BONUS_TYPE.EGG) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_EGG");
			
			if (ta>1) {
				tx+="s";
			}

			// Hidden notification.
			tx+= " [#9e5353]"+tr.GetTextRef("TXID_HIDINGLEAVES");

		}
		else if (type == BONUS_TYPE.LOLLIPOP) {
			tx+= tr.GetTextRef("TXID_COLLECT");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_LOLLIPOP");
			
			if (ta>1) {
				tx+="s";
			}

			// Hidden notification.
			tx+= " [#9e5353]"+tr.GetTextRef("TXID_HIDINGLEAVES");

		}
		else if (type == BONUS_TYPE.WEBSPRAY) {
			// Unlike the other use branches, the outro here adds no tense suffix to the verb; only
			// the shown count changes.
			if (isOutro == true) {
				ta = made_amount;
			}
			
			tx+= tr.GetTextRef("TXID_USE")+" [#FF0000]"+ta+" "+tr.GetTextRef("TXID_TITLE_WEBSPRAY");
			
			if (ta>1) {
				tx+="s";
			}
		} else if (type == BONUS_TYPE.SPIDERSPRAY) {
			tx+= tr.GetTextRef("TXID_USE");
			if (isOutro == true) {
				tx+="d"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_SPIDERSPRAY");
			
			if (ta>1) {
				tx+="s";
			}
		}
		
		else if (type == BONUS_TYPE.POWER_APPLE) {
			tx+= tr.GetTextRef("TXID_USE");
			if (isOutro == true) {
				tx+="d"; 
				ta = made_amount;
			}
			
			// The order is count, fruit noun, then power-up word, so the plural "s" ends up after
			// the power-up word.
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_APPLE")+" "+tr.GetTextRef("TXID_POWERUP");
			
			if (ta>1) {
				tx+="s";
			}
		} else if (type == BONUS_TYPE.POWER_ORANGE) {
			tx+= tr.GetTextRef("TXID_USE");
			if (isOutro == true) {
				tx+="d"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_LOW_ORANGE")+" "+tr.GetTextRef("TXID_POWERUP");
			
			if (ta>1) {
				tx+="s";
			}
		}else if (type == BONUS_TYPE.POWER_STRAWBERRY) {
			tx+= tr.GetTextRef("TXID_USE");
			if (isOutro == true) {
				tx+="d"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_STRAWBERRY")+" "+tr.GetTextRef("TXID_POWERUP");
			
			if (ta>1) {
				tx+="s";
			}
		}
		else if (type == BONUS_TYPE.POWER_GRAPE) {
			tx+= tr.GetTextRef("TXID_USE");
			if (isOutro == true) {
				tx+="d"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_GRAPE")+" "+tr.GetTextRef("TXID_POWERUP");
			
			if (ta>1) {
				tx+="s";
			}
		}
		else if (type == BONUS_TYPE.POWER_BOMB) {
			tx+= tr.GetTextRef("TXID_USE");
			if (isOutro == true) {
				tx+="d"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_BOMB");
			
			if (ta>1) {
				tx+="s";
			}
		}
		else if (type == BONUS_TYPE.LEAF) {
			// In the outro the verb is the literal "Found" rather than a localized key; the intro
			// uses TXID_FIND.
			if (isOutro == true) {
				tx+="Found";
				ta = made_amount;
			} else {
				tx+= tr.GetTextRef("TXID_FIND");
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_GIFT");
			
			if (ta>1) {
				tx+="s";
			}

			// Hidden notification.
			tx+= " [#9e5353]"+tr.GetTextRef("TXID_HIDINGLEAVES");
		}
		else if (type == BONUS_TYPE.COIN) {
			if (isOutro == true) {
				tx+="Found";
				ta = made_amount;
			} else {
				tx+= tr.GetTextRef("TXID_FIND");
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_COIN");
			
			if (ta>1) {
				tx+="s";
			}

			// Hidden notification.
			tx+= " [#9e5353]"+tr.GetTextRef("TXID_HIDINGLEAVES");
		}
		else if (type == BONUS_TYPE.GOLDCOIN) {
			if (isOutro == true) {
				tx+="Found";
				ta = made_amount;
			} else {
				tx+= tr.GetTextRef("TXID_FIND");
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_GOLDCOIN");
			
			if (ta>1) {
				tx+="s";
			}

			// Hidden notification.
			tx+= " [#9e5353]"+tr.GetTextRef("TXID_HIDINGLEAVES");
		}
		else if (type == BONUS_TYPE.CHAIN) {
			// The outro assigns tx instead of appending, dropping the opening colour tag so the
			// sentence starts with the red count and ends with the TXID_COMPLETED word.
			if (isOutro == true) {
				ta = made_amount;

				tx = "[#FF0000]"+ta+" [#9e5353]"+tr.GetTextRef("TXID_CHAIN");
				
				if (ta>1) {
					tx+="s";
				}
				
				tx+=" "+tr.GetTextRef("TXID_COMPLETED");
			} else {
				// The intro keeps the body-colour prefix and puts the TXID_COMPLETE verb before
				// the count.
				tx+= tr.GetTextRef("TXID_COMPLETE")+" [#FF0000]"+ta+" [#9e5353]"+tr.GetTextRef("TXID_CHAIN");
				if (ta>1) {
					tx+="s";
				}
			}
			
		}
		else if (type == BONUS_TYPE.KILLBEE) {
			tx+= tr.GetTextRef("TXID_KILL");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_BEE");
			
			if (ta>1) {
				tx+="s";
			}
		} else if (type == BONUS_TYPE.KILLSPIDER) {
			tx+= tr.GetTextRef("TXID_KILL");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_SPIDER");
			
			if (ta>1) {
				tx+="s";
			}
		}else if (type == BONUS_TYPE.KILLROCKBEE) {
			tx+= tr.GetTextRef("TXID_KILL");
			if (isOutro == true) {
				tx+="ed"; 
				ta = made_amount;
			}
			
			tx+= " [#FF0000]"+ta+" "+tr.GetTextRef("TXID_ROCKBEE");
			
			if (ta>1) {
				tx+="s";
			}
		}
		
		
		// A type with no branch above returns just the opening colour tag.
		return tx;
	}
	
	/// <summary>
	/// True once progress reaches or passes the target, so a target of 0 counts as met from the
	/// start.
	/// </summary>
	bool isTargetAchieved() {
		if (made_amount>=target_amount) return true;
		return false;
	}
	
}
