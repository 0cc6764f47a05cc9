using UnityEngine;

/*==============================================================
	SushiLevelDef

	- The days of the Sushi and the Juice restaurant: one
	  SushiManager.GENINFODEF per day, 30 days each (day 0-29,
	  SushiGameMenu.last_day), in the order they are played.
	- Goals and bonus tasks are GENITEMDEF records whose name is
	  a key of UpdateStatus (Earnings, Servings, Serve<colour>,
	  Seat<colour>, Tea, Trash, Leave, Combos, ...) and whose val
	  is the target; goal_status / bonus_status count the day.
	- Goal[0] is always Earnings (the tip total on the screen),
	  goal[1] the second task of the calendar, if any.
	- "No more than" keys (Leave, Trash, PrepFail) pass when the
	  count stays at or below the target, all others when it
	  reaches it.
	- A bonus task's bonus field is its reward (BONUS_CHAIR: a
	  bonus chair, SushiInit gives it at the end of the day).
	- Needs nothing else of its scene, so the Shop level can hold
	  one as well (StoreData asks GetShopLevelInfo there).
==============================================================*/
public class SushiLevelDef : MonoBehaviour
{
	public static SushiLevelDef instance = null;

	public const int DAY_COUNT = 30;			// days of each restaurant
	public const int FREEPLAY_FIRST_DAY = 20;	// free play goes round the last days
	public const uint BONUS_CHAIR = 1;			// bonus reward: a bonus chair

	private const int DAY_START = 10;			// the clock opens at 10 o'clock
	private const int DAY_HOURS = 8;			// and closes 8 hours later
	private const uint SUSHI_CHAIR_COLORS = 5;	// colours to choose from, one per sushi chair there can be
	private const uint DESSERT_CHAIR_COLORS = 5;	// one per dessert (or juice) chair there can be

	private SushiManager.GENINFODEF[] sushi_days;
	private SushiManager.GENINFODEF[] juice_days;
	private int active_level = 0;

	private void Awake()
	{
		instance = this;
		sushi_days = SushiDays();
		juice_days = JuiceDays();
	}

#region the days
	// Goal or bonus task: key of UpdateStatus and target
	private static SushiManager.GENITEMDEF GOAL(string name, uint val)
	{
		return new SushiManager.GENITEMDEF(name, 0, val);
	}

	private static SushiManager.GENITEMDEF CHAIR(string name, uint val)
	{
		return new SushiManager.GENITEMDEF(name, BONUS_CHAIR, val);
	}

	private static SushiManager.GENITEMDEF[] LIST(params SushiManager.GENITEMDEF[] items)
	{
		return items;
	}

	/*==============================================================
		SUSHIDAY
		- count		: customers of the day
		- length	: length of the day in clock ticks (20 a second)
		- dessert	: customers who want the dessert table first
		- sides		: customers who want a side dish (-1 random)
		- sushi_change/dessert_change : customers who change table
		- chair_*	: colours of the sushi chairs (the rest plain)
		- dessert_*	: colours of the dessert chairs (the rest plain)
		- red..orange : customer colours (the rest random)
	==============================================================*/
	private static SushiManager.GENINFODEF SUSHIDAY(int count, int length, SushiManager.GENITEMDEF[] goal, SushiManager.GENITEMDEF[] bonus = null,
		int dessert = 0, bool tea = false, bool waiter = false, int sides = 0, int sushi_change = 0, int dessert_change = 0,
		bool reduce_food = false, bool color_change = false, bool combos = false,
		uint red = 0, uint green = 0, uint blue = 0, uint yellow = 0, uint purple = 0, uint orange = 0,
		uint chair_red = 0, uint chair_green = 0, uint chair_blue = 0, uint chair_yellow = 0,
		uint dessert_red = 0, uint dessert_green = 0, uint dessert_blue = 0, uint dessert_yellow = 0, bool upgrades = true)
	{
		return new SushiManager.GENINFODEF(DAY_START, DAY_HOURS, length, dessert, tea,
			waiter, sides, sushi_change, dessert_change,
			upgrades, -1, reduce_food, 0,
			0, 0, 0, 0,
			0, 0, color_change, combos,
			count, red, green, blue, yellow, purple, orange,
			SUSHI_CHAIR_COLORS, chair_red, chair_green, chair_blue, chair_yellow,
			DESSERT_CHAIR_COLORS, dessert_red, dessert_green, dessert_blue, dessert_yellow,
			goal, bonus ?? new SushiManager.GENITEMDEF[0]);
	}

	/*==============================================================
		JUICEDAY
		- every juice customer sits at the (dessert type) juice
		  chairs, so dessert_available is the customer count
		- chocolate/cream/decoration : drinks with that topping
		- candy/donuts : customers who also want a sweet
		- oven		: donuts to toast (no more than donuts)
		- blender	: iced drinks
	==============================================================*/
	private static SushiManager.GENINFODEF JUICEDAY(int count, int length, SushiManager.GENITEMDEF[] goal, SushiManager.GENITEMDEF[] bonus = null,
		bool tea = false, bool combos = false, int chocolate = 0, int cream = 0, int decoration = 0,
		int candy = 0, int donuts = 0, int oven = 0, int blender = 0,
		uint red = 0, uint green = 0, uint blue = 0, uint yellow = 0, uint purple = 0, uint orange = 0, bool upgrades = true)
	{
		return new SushiManager.GENINFODEF(DAY_START, DAY_HOURS, length, count, tea,
			false, 0, 0, 0,
			upgrades, -1, false, chocolate,
			cream, decoration, candy, donuts,
			oven, blender, false, combos,
			count, red, green, blue, yellow, purple, orange,
			SUSHI_CHAIR_COLORS, 0, 0, 0, 0,
			DESSERT_CHAIR_COLORS, 0, 0, 0, 0,
			goal, bonus ?? new SushiManager.GENITEMDEF[0]);
	}

	// Sushi: sides from day 2, store from day 3, waiter day 4, tea and combos day 5, colour chairs day 6,
	// dessert table day 8, sushi running out (preparation mini game) from day 12, table changes day 14,
	// chairs taking the customer's colour day 20 (the days SushiTraining teaches them).
	private static SushiManager.GENINFODEF[] SushiDays()
	{
		return new SushiManager.GENINFODEF[] {
			/* 0 */ SUSHIDAY(4, 1600, LIST(GOAL("Earnings", 150)), upgrades: false),
			/* 1 */ SUSHIDAY(5, 1900, LIST(GOAL("Earnings", 220)), upgrades: false),
			/* 2 */ SUSHIDAY(6, 2200, LIST(GOAL("Earnings", 300)), sides: 3, upgrades: false),
			/* 3 */ SUSHIDAY(6, 2200, LIST(GOAL("Earnings", 330), GOAL("Leave", 1)), LIST(CHAIR("Servings", 6)), sides: 3),
			/* 4 */ SUSHIDAY(7, 2400, LIST(GOAL("Earnings", 400)), sides: 4, waiter: true),
			/* 5 */ SUSHIDAY(7, 2400, LIST(GOAL("Earnings", 420), GOAL("Combos", 2)), sides: 4, waiter: true, tea: true, combos: true),
			/* 6 */ SUSHIDAY(8, 2600, LIST(GOAL("Earnings", 480), GOAL("SushiMatch", 2)), sides: 4, waiter: true, tea: true, combos: true,
							red: 3, blue: 3, chair_red: 2, chair_blue: 2, chair_green: 1),
			/* 7 */ SUSHIDAY(8, 2600, LIST(GOAL("Earnings", 520), GOAL("Tea", 3)), LIST(CHAIR("Servings", 8)), sides: 5, waiter: true, tea: true, combos: true,
							chair_red: 2, chair_blue: 2, chair_green: 1),
			/* 8 */ SUSHIDAY(8, 2700, LIST(GOAL("Earnings", 560)), dessert: 2, sides: 4, waiter: true, tea: true, combos: true,
							chair_red: 2, chair_blue: 2, chair_green: 1),
			/* 9 */ SUSHIDAY(9, 2800, LIST(GOAL("Earnings", 620), GOAL("Leave", 1)), dessert: 2, sides: 5, waiter: true, tea: true, combos: true,
							chair_red: 2, chair_blue: 2, chair_green: 1),
			/* 10 */ SUSHIDAY(9, 2800, LIST(GOAL("Earnings", 660), GOAL("Combos", 3)), dessert: 3, sides: 5, waiter: true, tea: true, combos: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1),
			/* 11 */ SUSHIDAY(10, 3000, LIST(GOAL("Earnings", 720), GOAL("DessertMatch", 1)), LIST(CHAIR("Servings", 10)), dessert: 3, sides: 5, waiter: true, tea: true, combos: true,
							red: 3, green: 3, chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 12 */ SUSHIDAY(10, 3000, LIST(GOAL("Earnings", 760), GOAL("PrepPass", 1)), dessert: 3, sides: 5, waiter: true, tea: true, combos: true, reduce_food: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 13 */ SUSHIDAY(10, 3000, LIST(GOAL("Earnings", 800), GOAL("Trash", 1)), dessert: 3, sides: 5, waiter: true, tea: true, combos: true, reduce_food: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 14 */ SUSHIDAY(11, 3200, LIST(GOAL("Earnings", 860), GOAL("ChangeTables", 2)), dessert: 3, sides: 5, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 2, dessert_change: 1,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 15 */ SUSHIDAY(11, 3200, LIST(GOAL("Earnings", 900), GOAL("ServeOrange", 2)), LIST(CHAIR("Servings", 11)), dessert: 4, sides: 5, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 2, dessert_change: 1, orange: 3,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 16 */ SUSHIDAY(12, 3400, LIST(GOAL("Earnings", 960), GOAL("CombinedTea", 4)), dessert: 4, sides: 6, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 2, dessert_change: 1,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 17 */ SUSHIDAY(12, 3400, LIST(GOAL("Earnings", 1000), GOAL("ServePurple", 2)), dessert: 4, sides: 6, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 2, dessert_change: 1, purple: 3,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 18 */ SUSHIDAY(12, 3400, LIST(GOAL("Earnings", 1040), GOAL("Combos", 4)), dessert: 4, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 1,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 19 */ SUSHIDAY(13, 3600, LIST(GOAL("Earnings", 1100), GOAL("Leave", 1)), LIST(CHAIR("Servings", 12)), dessert: 4, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 1,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_green: 2),
			/* 20 */ SUSHIDAY(13, 3600, LIST(GOAL("Earnings", 1150), GOAL("CombinedSeatBlue", 2)), dessert: 4, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 1, color_change: true, blue: 4,
							chair_red: 1, chair_blue: 2, chair_green: 1, chair_yellow: 1, dessert_blue: 2, dessert_red: 2),
			/* 21 */ SUSHIDAY(13, 3600, LIST(GOAL("Earnings", 1200), GOAL("PrepPass", 2)), dessert: 4, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 1, color_change: true,
							chair_red: 1, chair_blue: 2, chair_green: 1, chair_yellow: 1, dessert_blue: 2, dessert_red: 2),
			/* 22 */ SUSHIDAY(14, 3800, LIST(GOAL("Earnings", 1260), GOAL("SushiMatch", 3)), dessert: 4, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 2, color_change: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_blue: 2, dessert_red: 2),
			/* 23 */ SUSHIDAY(14, 3800, LIST(GOAL("Earnings", 1300), GOAL("Trash", 0)), dessert: 5, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 2, color_change: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_blue: 2, dessert_red: 2),
			/* 24 */ SUSHIDAY(14, 3800, LIST(GOAL("Earnings", 1340), GOAL("DessertMatch", 2)), dessert: 5, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 2, color_change: true, red: 3, yellow: 3,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_yellow: 2),
			/* 25 */ SUSHIDAY(15, 4000, LIST(GOAL("Earnings", 1400), GOAL("ChangeTables", 3)), dessert: 5, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 3, dessert_change: 2, color_change: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_yellow: 2),
			/* 26 */ SUSHIDAY(15, 4000, LIST(GOAL("Earnings", 1450), GOAL("Combos", 5)), dessert: 5, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 4, dessert_change: 2, color_change: true, orange: 2, purple: 2,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_yellow: 2),
			/* 27 */ SUSHIDAY(15, 4000, LIST(GOAL("Earnings", 1500), GOAL("Leave", 0)), dessert: 5, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 4, dessert_change: 2, color_change: true,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_yellow: 2),
			/* 28 */ SUSHIDAY(16, 4200, LIST(GOAL("Earnings", 1560), GOAL("Servings", 15)), dessert: 6, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 4, dessert_change: 2, color_change: true, orange: 2, purple: 2,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_yellow: 2),
			/* 29 */ SUSHIDAY(16, 4200, LIST(GOAL("Earnings", 1600), GOAL("Leave", 1)), dessert: 6, sides: -1, waiter: true, tea: true, combos: true, reduce_food: true,
							sushi_change: 4, dessert_change: 2, color_change: true, orange: 2, purple: 2,
							chair_red: 2, chair_blue: 1, chair_green: 1, chair_yellow: 1, dessert_red: 2, dessert_yellow: 2),
		};
	}

	// Juice: store from day 2, tea day 3, combos day 4, chocolate day 5, cream day 6, decorations day 7,
	// donuts day 9, candy day 10, toasted donuts day 13, iced drinks day 16 (the days SushiTraining teaches them).
	private static SushiManager.GENINFODEF[] JuiceDays()
	{
		return new SushiManager.GENINFODEF[] {
			/* 0 */ JUICEDAY(4, 1600, LIST(GOAL("Earnings", 150)), upgrades: false),
			/* 1 */ JUICEDAY(5, 1900, LIST(GOAL("Earnings", 230)), upgrades: false),
			/* 2 */ JUICEDAY(5, 1900, LIST(GOAL("Earnings", 260)), LIST(CHAIR("Servings", 5))),
			/* 3 */ JUICEDAY(6, 2200, LIST(GOAL("Earnings", 320), GOAL("CombinedTea", 2)), tea: true),
			/* 4 */ JUICEDAY(6, 2200, LIST(GOAL("Earnings", 340), GOAL("Combos", 2)), tea: true, combos: true),
			/* 5 */ JUICEDAY(7, 2400, LIST(GOAL("Earnings", 420), GOAL("Chocolate", 2)), tea: true, combos: true, chocolate: 3),
			/* 6 */ JUICEDAY(7, 2400, LIST(GOAL("Earnings", 450), GOAL("Leave", 1)), LIST(CHAIR("Servings", 7)), tea: true, combos: true, chocolate: 2, cream: 2),
			/* 7 */ JUICEDAY(8, 2600, LIST(GOAL("Earnings", 520), GOAL("CombinedTea", 3)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2),
			/* 8 */ JUICEDAY(8, 2600, LIST(GOAL("Earnings", 550), GOAL("Combos", 3)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2),
			/* 9 */ JUICEDAY(8, 2700, LIST(GOAL("Earnings", 600), GOAL("Leave", 1)), tea: true, combos: true, chocolate: 2, cream: 1, decoration: 1,
							donuts: 3),
			/* 10 */ JUICEDAY(9, 2800, LIST(GOAL("Earnings", 660), GOAL("Combos", 3)), LIST(CHAIR("Servings", 9)), tea: true, combos: true, chocolate: 2, cream: 1, decoration: 1,
							donuts: 2, candy: 2),
			/* 11 */ JUICEDAY(9, 2800, LIST(GOAL("Earnings", 700), GOAL("Trash", 1)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 1,
							donuts: 2, candy: 3),
			/* 12 */ JUICEDAY(10, 3000, LIST(GOAL("Earnings", 760), GOAL("CombinedTea", 4)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 3, candy: 3),
			/* 13 */ JUICEDAY(10, 3000, LIST(GOAL("Earnings", 820), GOAL("Oven", 1)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 3, candy: 2, oven: 2),
			/* 14 */ JUICEDAY(10, 3000, LIST(GOAL("Earnings", 860), GOAL("Leave", 1)), LIST(CHAIR("Servings", 10)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 3, candy: 3, oven: 2),
			/* 15 */ JUICEDAY(11, 3200, LIST(GOAL("Earnings", 920), GOAL("Combos", 4)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 4, candy: 3, oven: 2),
			/* 16 */ JUICEDAY(11, 3200, LIST(GOAL("Earnings", 980), GOAL("Blender", 2)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 3, candy: 3, oven: 2, blender: 3),
			/* 17 */ JUICEDAY(11, 3200, LIST(GOAL("Earnings", 1020), GOAL("ServeOrange", 2)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 3, candy: 3, oven: 2, blender: 3, orange: 3),
			/* 18 */ JUICEDAY(12, 3400, LIST(GOAL("Earnings", 1080), GOAL("Blender", 3)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 4, candy: 3, oven: 2, blender: 4),
			/* 19 */ JUICEDAY(12, 3400, LIST(GOAL("Earnings", 1120), GOAL("ServePurple", 2)), tea: true, combos: true, chocolate: 2, cream: 2, decoration: 2,
							donuts: 4, candy: 3, oven: 2, blender: 4, purple: 3),
			/* 20 */ JUICEDAY(12, 3400, LIST(GOAL("Earnings", 1160), GOAL("Oven", 2)), tea: true, combos: true, chocolate: 3, cream: 2, decoration: 2,
							donuts: 4, candy: 3, oven: 3, blender: 4),
			/* 21 */ JUICEDAY(13, 3600, LIST(GOAL("Earnings", 1220), GOAL("Trash", 0)), tea: true, combos: true, chocolate: 3, cream: 2, decoration: 2,
							donuts: 4, candy: 4, oven: 3, blender: 4),
			/* 22 */ JUICEDAY(13, 3600, LIST(GOAL("Earnings", 1260), GOAL("Combos", 5)), tea: true, combos: true, chocolate: 3, cream: 3, decoration: 2,
							donuts: 4, candy: 4, oven: 3, blender: 5),
			/* 23 */ JUICEDAY(13, 3600, LIST(GOAL("Earnings", 1300), GOAL("Cream", 3)), tea: true, combos: true, chocolate: 2, cream: 4, decoration: 2,
							donuts: 4, candy: 4, oven: 3, blender: 5),
			/* 24 */ JUICEDAY(14, 3800, LIST(GOAL("Earnings", 1360), GOAL("Leave", 1)), tea: true, combos: true, chocolate: 3, cream: 3, decoration: 3,
							donuts: 5, candy: 4, oven: 3, blender: 5, orange: 2, purple: 2),
			/* 25 */ JUICEDAY(14, 3800, LIST(GOAL("Earnings", 1400), GOAL("Blender", 4)), tea: true, combos: true, chocolate: 3, cream: 3, decoration: 3,
							donuts: 5, candy: 4, oven: 3, blender: 6),
			/* 26 */ JUICEDAY(14, 3800, LIST(GOAL("Earnings", 1450), GOAL("CombinedTea", 5)), tea: true, combos: true, chocolate: 3, cream: 3, decoration: 3,
							donuts: 5, candy: 5, oven: 4, blender: 6),
			/* 27 */ JUICEDAY(15, 4000, LIST(GOAL("Earnings", 1500), GOAL("Leave", 0)), tea: true, combos: true, chocolate: 3, cream: 3, decoration: 3,
							donuts: 5, candy: 5, oven: 4, blender: 6, orange: 2, purple: 2),
			/* 28 */ JUICEDAY(15, 4000, LIST(GOAL("Earnings", 1560), GOAL("Servings", 14)), tea: true, combos: true, chocolate: 3, cream: 3, decoration: 4,
							donuts: 5, candy: 5, oven: 4, blender: 7, orange: 2, purple: 2),
			/* 29 */ JUICEDAY(16, 4200, LIST(GOAL("Earnings", 1600), GOAL("Leave", 1)), tea: true, combos: true, chocolate: 4, cream: 4, decoration: 4,
							donuts: 6, candy: 5, oven: 4, blender: 8, orange: 2, purple: 2),
		};
	}
#endregion

#region level lookup
	// The Juice table while the Juice restaurant runs (SushiInfo), else the Sushi one
	private bool JuiceActive()
	{
		SushiInfo sushi_info = SushiInfo.instance;
		if (sushi_info != null)
		{
			return sushi_info.JuiceGameActive;
		}
		GameHub hub = GameHub.instance;
		return hub != null && hub.currentLevel == GameHub.LevelType.Juice;
	}

	// Days past the last one play the last one
	private static int DayIndex(int level)
	{
		if (level < 0)
		{
			return 0;
		}
		if (level >= DAY_COUNT)
		{
			return DAY_COUNT - 1;
		}
		return level;
	}

	private SushiManager.GENINFODEF FindDay(bool juice, int level)
	{
		SushiManager.GENINFODEF info = juice ? juice_days[DayIndex(level)] : sushi_days[DayIndex(level)];
		if (info.goal_status == null || info.bonus_status == null)
		{
			ClearStatus(info);
		}
		return info;
	}

	private static void ClearStatus(SushiManager.GENINFODEF info)
	{
		info.goal_status = new SushiManager.GENITEMDEF[info.goal.Length];
		for (int i = 0; i < info.goal.Length; i++)
		{
			info.goal_status[i] = new SushiManager.GENITEMDEF(info.goal[i].name, info.goal[i].bonus, 0);
		}
		info.bonus_status = new SushiManager.GENITEMDEF[info.bonus.Length];
		for (int i = 0; i < info.bonus.Length; i++)
		{
			info.bonus_status[i] = new SushiManager.GENITEMDEF(info.bonus[i].name, info.bonus[i].bonus, 0);
		}
	}

	// The level being played: SushiInit's, else the last one counted
	private int ActiveLevel()
	{
		SushiInit init = SushiInit.instance;
		if (init != null)
		{
			return init.GetCurrentLevel();
		}
		return active_level;
	}

	/*==============================================================
		GetLevelInfo
		- The day of the running restaurant (Sushi or Juice)
	==============================================================*/
	public SushiManager.GENINFODEF GetLevelInfo(int level)
	{
		return FindDay(JuiceActive(), level);
	}

	/*==============================================================
		GetShopLevelInfo
		- A day of either restaurant, for the shops (no restaurant
		  needs to be running)
	==============================================================*/
	public SushiManager.GENINFODEF GetShopLevelInfo(int level, bool juice)
	{
		return FindDay(juice, level);
	}

	/*==============================================================
		ResetLevelStatus
		- A new day: every count back to 0
	==============================================================*/
	public void ResetLevelStatus(int level)
	{
		active_level = level;
		ClearStatus(GetLevelInfo(level));
	}
#endregion

#region status
	/*==============================================================
		UpdateStatus
		- Count n more of key (Earnings in money) in the day's
		  goal and bonus status; other keys are not counted
	==============================================================*/
	public void UpdateStatus(int level, string key, uint n)
	{
		SushiManager.GENINFODEF info = GetLevelInfo(level);
		active_level = level;

		for (int i = 0; i < info.goal_status.Length; i++)
		{
			if (info.goal_status[i].name == key)
			{
				info.goal_status[i].val += n;
			}
		}
		for (int i = 0; i < info.bonus_status.Length; i++)
		{
			if (info.bonus_status[i].name == key)
			{
				info.bonus_status[i].val += n;
			}
		}
	}

	/*==============================================================
		GetItemValue
		- list : "Goal", "Bonus" (targets), "Goal_Status",
		  "Bonus_Status" (counts); 0 when key is not there
	==============================================================*/
	public uint GetItemValue(int level, string list, string key)
	{
		SushiManager.GENINFODEF info = GetLevelInfo(level);
		SushiManager.GENITEMDEF[] items;

		switch (list)
		{
		case "Goal":
			items = info.goal;
			break;
		case "Bonus":
			items = info.bonus;
			break;
		case "Goal_Status":
			items = info.goal_status;
			break;
		case "Bonus_Status":
			items = info.bonus_status;
			break;
		default:
			return 0;
		}

		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].name == key)
			{
				return items[i].val;
			}
		}
		return 0;
	}

	// Counting bad things: these pass while the count stays at or below the target
	private static bool IsLimit(string key)
	{
		return key == "Leave" || key == "Trash" || key == "PrepFail";
	}

	private static bool ItemPassed(SushiManager.GENITEMDEF target, SushiManager.GENITEMDEF status)
	{
		if (IsLimit(target.name))
		{
			return status.val <= target.val;
		}
		return status.val >= target.val;
	}

	/*==============================================================
		CheckAllGoalsComplete
		- The day being played is passed: every goal is met
	==============================================================*/
	public bool CheckAllGoalsComplete()
	{
		SushiManager.GENINFODEF info = GetLevelInfo(ActiveLevel());

		for (int i = 0; i < info.goal.Length; i++)
		{
			if (!ItemPassed(info.goal[i], info.goal_status[i]))
			{
				return false;
			}
		}
		return true;
	}

	/*==============================================================
		BonusRewardEarned
		- A bonus task with this reward is met on the day played
	==============================================================*/
	public bool BonusRewardEarned(uint reward)
	{
		SushiManager.GENINFODEF info = GetLevelInfo(ActiveLevel());

		for (int i = 0; i < info.bonus.Length; i++)
		{
			if (info.bonus[i].bonus == reward && ItemPassed(info.bonus[i], info.bonus_status[i]))
			{
				return true;
			}
		}
		return false;
	}

	/*==============================================================
		hasSecondTask
		- The day being played has a second goal
	==============================================================*/
	public bool hasSecondTask()
	{
		return GetLevelInfo(ActiveLevel()).goal.Length > 1;
	}
#endregion

#region calendar texts
	private static string Txt(string key)
	{
		return TextRef.instance.GetTextRef(key);
	}

	private static readonly string[] COLORS = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };

	// "ServeRed" -> "Red" for prefix "Serve"
	private static string ColorOf(string key, string prefix)
	{
		if (!key.StartsWith(prefix))
		{
			return null;
		}
		string color = key.Substring(prefix.Length);
		return System.Array.IndexOf(COLORS, color) >= 0 ? color : null;
	}

	private static string ColorText(string color)
	{
		return Txt("TXID_" + color.ToUpper());
	}

	// "Red Customer(s) on Red Chairs", or "Purple Customer(s)" for colours with no chairs
	private static string ColorSeatText(string color)
	{
		if (color == "Purple" || color == "Orange")
		{
			return ColorText(color) + " " + Txt("TXID_CUSTOMERS");
		}
		return Txt("TXID_CUSTOMERSON" + color.ToUpper() + "CHAIRS");
	}

	// What a goal asks for, e.g. "Earn $300", "Serve 2 Tea", "No More Than 1 Customer Leave"
	private static string GoalText(SushiManager.GENITEMDEF goal)
	{
		string key = goal.name;
		uint n = goal.val;
		string color;

		switch (key)
		{
		case "Earnings":
			return Txt("TXID_EARN") + " $" + n;
		case "Servings":
			return Txt("TXID_SERVE") + " " + n + " " + Txt("TXID_CUSTOMERS");
		case "Combos":
			return n + " " + Txt("TXID_COMBOS");
		case "Leave":
			if (n == 0)
			{
				return Txt("TXID_NO") + " " + Txt("TXID_CUSTOMERSLEAVE");
			}
			return Txt("TXID_NOMORETHAN") + " " + n + " " + Txt(n == 1 ? "TXID_CUSTOMERLEAVE" : "TXID_CUSTOMERSLEAVE");
		case "Trash":
			if (n == 0)
			{
				return Txt("TXID_DONOTUSETRASH");
			}
			if (n == 1)
			{
				return Txt("TXID_USETRASH") + " " + Txt("TXID_ONCE");
			}
			if (n == 2)
			{
				return Txt("TXID_USETRASH") + " " + Txt("TXID_TWICE");
			}
			return Txt("TXID_USETRASH") + " " + n + " " + Txt("TXID_TIMES");
		case "Tea":
			return Txt("TXID_SUSHITEA") + " " + Txt("TXID_SERVE") + " " + n + " " + Txt("TXID_TEA");
		case "DessertTea":
			return Txt("TXID_DESSERTTEA") + " " + Txt("TXID_SERVE") + " " + n + " " + Txt("TXID_TEA");
		case "CombinedTea":
			return Txt("TXID_SERVE") + " " + n + " " + Txt("TXID_TEA");
		case "PrepPass":
			return n + " " + Txt("TXID_PREPPASSED");
		case "PrepFail":
			return Txt("TXID_NOMORETHAN") + " " + n + " " + Txt("TXID_PREPFAILED");
		case "ChangeTables":
			return n + " " + Txt("TXID_CHANGETABLES");
		case "SushiMatch":
			return Txt("TXID_SUSHITEA") + " " + n + " " + Txt("TXID_MATCH");
		case "DessertMatch":
			return Txt("TXID_DESSERTTEA") + " " + n + " " + Txt("TXID_MATCH");
		case "Blender":
			return Txt("TXID_SERVE") + " " + n + " " + Txt("TXID_BLENDER");
		case "Oven":
			return Txt("TXID_SERVE") + " " + n + " " + Txt("TXID_OVEN");
		case "Chocolate":
		case "Cream":
		case "Decoration":
			return Txt("TXID_SERVE") + " " + n + " " + key + " " + Txt("TXID_TOPPEDDRINKS");
		}

		if ((color = ColorOf(key, "Serve")) != null)
		{
			if (color == "Orange" || color == "Purple")
			{
				return n + " " + Txt("TXID_" + color.ToUpper() + (n == 1 ? "CUSTOMERSERVED" : "CUSTOMERSSERVED"));
			}
			return Txt("TXID_SERVE") + " " + n + " " + ColorText(color) + " " + Txt("TXID_CUSTOMERS");
		}
		if ((color = ColorOf(key, "DessertSeat")) != null)
		{
			return Txt("TXID_DESSERTSEAT") + " " + n + " " + ColorSeatText(color);
		}
		if ((color = ColorOf(key, "CombinedSeat")) != null)
		{
			return Txt("TXID_COMBINEDSEAT") + " " + n + " " + ColorSeatText(color);
		}
		if ((color = ColorOf(key, "Seat")) != null)
		{
			return Txt("TXID_SEAT") + " " + n + " " + ColorSeatText(color);
		}

		// a dish or a topping by name
		return Txt("TXID_SERVE") + " " + n + " " + key;
	}

	// What the day did for a goal, e.g. "Earned $320", "2 Customers Left", "Serve 2 Tea: 3"
	private static string ResultText(SushiManager.GENITEMDEF goal, SushiManager.GENITEMDEF status)
	{
		uint got = status.val;

		switch (goal.name)
		{
		case "Earnings":
			return Txt("TXID_EARNED") + " $" + got;
		case "Servings":
			return Txt("TXID_SERVED") + " " + got + " " + Txt("TXID_CUSTOMERS");
		case "Leave":
			return got + " " + Txt(got == 1 ? "TXID_CUSTOMERLEFT" : "TXID_CUSTOMERSLEFT");
		case "Trash":
			return Txt("TXID_TRASHUSED") + " " + got + " " + Txt(got == 1 ? "TXID_TIME" : "TXID_TIMES");
		case "ChangeTables":
			return got + " " + Txt("TXID_CHANGEDTABLE");
		}
		return GoalText(goal) + ": " + got;
	}

	/*==============================================================
		generateNewString
		- The calendar's goal texts of a day: primary (goal 0)
		  and secondary (goal 1, empty when the day has none)
	==============================================================*/
	public void generateNewString(SushiManager.GENINFODEF info, ref string primary, ref string secondary)
	{
		primary = string.Empty;
		secondary = string.Empty;

		if (info.goal.Length > 0)
		{
			primary = GoalText(info.goal[0]);
		}
		if (info.goal.Length > 1)
		{
			secondary = GoalText(info.goal[1]);
		}
	}

	/*==============================================================
		generateNewOutroString
		- The outro calendar's result of goal index of the day
		  played; true when it is met (no goal there: empty, true)
	==============================================================*/
	public bool generateNewOutroString(int index, ref string text)
	{
		SushiManager.GENINFODEF info = GetLevelInfo(ActiveLevel());

		if (index < 0 || index >= info.goal.Length)
		{
			text = string.Empty;
			return true;
		}

		bool passed = ItemPassed(info.goal[index], info.goal_status[index]);
		text = ResultText(info.goal[index], info.goal_status[index]) + "  " + Txt(passed ? "TXID_PASSED" : "TXID_FAILED");
		return passed;
	}
#endregion
}
