/*
 * Sorts the shared food catalogue into six lists by chef type and by whether an item is a side,
 * and sets each item's servings from the stock of whichever mini-game is running. initStore builds
 * these lists and, for the sushi game, a pool of sushi names that GetAvailableSushi draws from
 * without replacement. The count, item and find methods then read the lists by index or by name,
 * so initStore must run before them, since the lists start empty.
 */
using UnityEngine;
using static SushiManager;
using System.Collections.Generic;

public class SushiStore : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts reach the store through this field.
	/// </summary>
	public static SushiStore instance;
	public int cooker = 0;
	public int teapot = 0;

	private List<FOODDEF> sushi = new List<FOODDEF>();
	private List<FOODDEF> sushi_side = new List<FOODDEF>();
	private List<FOODDEF> teppan = new List<FOODDEF>();
	private List<FOODDEF> teppan_side = new List<FOODDEF>();
	private List<FOODDEF> waiter = new List<FOODDEF>();
	private List<FOODDEF> waiter_side = new List<FOODDEF>();

	private List<string> available_sushi_list = new List<string>();

	void Awake()
	{
		instance = this;
	}

	public void updateTextDisplay(FOODDEF food)
	{
	}

	/// <summary>
	/// Asks GameGlobals for the stock of the named item, from the juice table when the juice game
	/// is active and from the sushi table otherwise.
	/// </summary>
	public int GetStoreItem(string name)
	{
		SushiInfo infoInit  = SushiInfo.instance;
		GameGlobals gameInit = GameGlobals.instance;
		int item = -1;
		// Juice game is running, use Juice store info
		if (infoInit.JuiceGameActive)
		{
			item = gameInit.GetJuiceAvailable(name);
		}
		// Sushi Game is running, use Sushi Store Info
		else
		{
			item = gameInit.GetSushiAvailable(name);
		}
		return item;
	}

	/// <summary>
	/// Clearing first makes each call rebuild the lists instead of appending to the previous
	/// round's.
	/// </summary>
	public void initStore(GENINFODEF info)
	{
		SushiInfo infoInit  = SushiInfo.instance;
		// Sushi Info
		sushi.Clear();
		sushi_side.Clear();
		// Teppan Info
		teppan.Clear();
		teppan_side.Clear();
		// Waiter Info
		waiter.Clear();
		waiter_side.Clear();
		// Available Info
		available_sushi_list.Clear();

		// Each catalogue entry gets amount 1 and its servings before being filed; the lists hold
		// those same entries, so later changes made through either side are shared. An entry whose
		// chef type matches none of the three cases is filed nowhere.
		for (int i = infoInit.FoodInfoCount(), j = 0; j < i; ++j)
		{
			infoInit.FoodInfoItem(j).amount = 1;
			// Get Orders for Servings based on mini-game
			infoInit.FoodInfoItem(j).servings = GetStoreItem(infoInit.FoodInfoItem(j).name);
			if (infoInit.FoodInfoItem(j).side)
			{
				switch (infoInit.FoodInfoItem(j).cheftype)
				{
					case SushiChef.ChefType.Sushi:
						sushi_side.Add(infoInit.FoodInfoItem(j));
						break;
					case SushiChef.ChefType.Teppan:
						teppan_side.Add(infoInit.FoodInfoItem(j));
						break;
					case SushiChef.ChefType.Waiter:
						waiter_side.Add(infoInit.FoodInfoItem(j));
						break;
				}	
			}
			else
			{
				switch (infoInit.FoodInfoItem(j).cheftype)
				{
					case SushiChef.ChefType.Sushi:
						sushi.Add(infoInit.FoodInfoItem(j));
						break;
					case SushiChef.ChefType.Teppan:
						teppan.Add(infoInit.FoodInfoItem(j));
						break;
					case SushiChef.ChefType.Waiter:
						waiter.Add(infoInit.FoodInfoItem(j));
						break;
				}
			}
		}

		// if mini-game count is 0, that indicate Sushi Game
		// Add items to available list
		if (info.mini_game_count == 0)
		{
			// Only main sushi items feed the pool, each adding servings minus one copies of its
			// name: 3 servings add two entries, while 1 or fewer add none.
			for (int i = getSushiCount(), j = 0; j < i; ++j)
			{
				for (int k = getSushiItem(j).servings - 1, a = 0; a < k; ++a)
				{
					available_sushi_list.Add(getSushiItem(j).name);
				}
			}
		}
	}

	/// <summary>
	/// Picks a random pool index and removes that entry, so each pooled name is handed out once per
	/// initStore.
	/// </summary>
	public string GetAvailableSushi()
	{
		RandomGen randomInit = RandomGen.instance;
		int rand = (int) randomInit.GetRandom(0, (uint)(available_sushi_list.Count - 1));
		string str = available_sushi_list[rand];
		available_sushi_list.RemoveAt(rand);
		return str;
	}

	// SushiStore Info
	public int getSushiCount()
	{
		return sushi.Count;
	}

	/// <summary>
	/// Indexes the list directly, as every item getter here does; an index outside 0 to count minus
	/// one throws ArgumentOutOfRangeException.
	/// </summary>
	public SushiManager.FOODDEF getSushiItem(int item)
	{
		return sushi[item];
	}

	// SushiSide Info
	public int getSushiSideCount()
	{
		return sushi_side.Count;
	}

	public SushiManager.FOODDEF getSushiSideItem(int item)
	{
		return sushi_side[item];
	}

	/// <summary>
	/// Linear search by exact name that returns the first match, or null if no side item has that
	/// name; the teppan and waiter versions below work the same way.
	/// </summary>
	public SushiManager.FOODDEF findSushiSideItem(string name)
	{
		FOODDEF food;
		FOODDEF ref_food = null;
		for (int i = getSushiSideCount(), j = 0; j < i; j++)
		{
			food = getSushiSideItem(j);
			if (food.name == name)
			{
				ref_food = food;
				break;
			}
		}
		return ref_food;
	}

	// Teppan Info
	public int getTeppanCount()
	{
		return teppan.Count;
	}

	public SushiManager.FOODDEF getTeppanItem(int item)
	{
		return teppan[item];
	}

	public int getTeppanSideCount()
	{
		return teppan_side.Count;
	}

	public SushiManager.FOODDEF getTeppanSideItem(int item)
	{
		return teppan_side[item];
	}

	public SushiManager.FOODDEF findTeppanSideItem(string name)
	{
		FOODDEF food;
		FOODDEF ref_food = null;
		for (int i = getTeppanSideCount(), j = 0; j < i; j++)
		{
			food = getTeppanSideItem(j);
			if (food.name == name)
			{
				ref_food = food;
				break;
			}
		}
		return ref_food;
	}

	// Waiter Info
	public int getWaiterCount()
	{
		return waiter.Count;
	}

	public SushiManager.FOODDEF getWaiterItem(int item)
	{
		return waiter[item];
	}

	public int getWaiterSideCount()
	{
		return waiter_side.Count;
	}

	public SushiManager.FOODDEF getWaiterSideItem(int item)
	{
		return waiter_side[item];
	}
	
	public SushiManager.FOODDEF findWaiterSideItem(string name)
	{
		FOODDEF food;
		FOODDEF ref_food = null;
		for (int i = getWaiterSideCount(), j = 0; j < i; j++)
		{
			food = getWaiterSideItem(j);
			if (food.name == name)
			{
				ref_food = food;
				break;
			}
		}
		return ref_food;
	}
}
