/*
 * Keeps scene-wide lists of chefs, customers, chairs, menus, plates, trash bins, check marks,
 * juice processors and backdrops, plus one work schedule for each of the three roles. At level
 * start, GenerateChairs, GenerateFoodProcessors, GenerateCustomers and GenerateChef build prefabs
 * from the level's GENINFODEF. GenerateCustomers also fills per-level pools: change-table flags,
 * dessert flags, sweets, toppings, oven and blender use, sushi orders, colours and sides. The Get
 * and Choose methods later draw one entry at a time from these pools, at random and without
 * putting it back. During play, customers pass through the inline, sit-on-seat and ordered lists
 * as other components call the add and delete methods. updateInlines repacks the queue,
 * UpdateCheckMarks renumbers check marks to match the schedules, and addToCompletedTasks detects
 * combos.
 */
using UnityEngine;
using System.Collections.Generic;

public class SushiManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake. If more than one manager wakes, the last one to run Awake is the one that
	/// every reader of SushiManager.instance sees.
	/// </summary>
	public static SushiManager instance = null;

#region unity references
	public GameObject CustomerPrefab;

	public GameObject CustomerBubblePrefab;
	public GameObject MenuPrefab;
	public GameObject ChairPrefab;
	public GameObject SushiWaiterObject;
	public GameObject CheckMarkObject;
	public GameObject FoodPrefab;
	
	public GameObject BonusTextPrefab;
	public GameObject JuiceProcessPrefab;

	public GameObject TimerPrefab;

	public GameObject SushiChefPrefab;
	public GameObject SushiWaiterPrefab;
	public GameObject TeppanChefPrefab;
	
	public GameObject JuiceSushiChefPrefab;
	public GameObject JuiceTeppanChefPrefab;
	
	public GameObject StopwatchPrefab;
	public GameObject BrokenHeartPrefab;
#endregion

	private	float inlineXpos;
	private	float inlineYpos;
	private	float inlineYadjust;

	/// <summary>
	/// updateInlines puts queue slot n at z = base_z_position - 5n, so with the default 50 the
	/// third slot (n = 2) sits at z 40.
	/// </summary>
	public float base_z_position = 50f;	// place to start in the array at -40
	/// <summary>
	/// These lists change only through their add and delete methods. The matching get methods index
	/// them directly, so an id outside 0 to Count-1 throws.
	/// </summary>
	private List<SushiChef> chefs = new List<SushiChef>();
	private List<SushiCustomer> customers = new List<SushiCustomer>();
	/// <summary>
	/// The order of this list is the queue order: updateInlines gives each moving customer the next
	/// slot in list order.
	/// </summary>
	private List<SushiCustomer> inlines = new List<SushiCustomer>();
	private List<SushiCustomer> sitonseat = new List<SushiCustomer>();
	private List<SushiCustomer> ordered = new List<SushiCustomer>();
	private List<SushiCustomer> orderedTeppan = new List<SushiCustomer>();
	private List<SushiChair> chairs = new List<SushiChair>();
	private List<SushiMenu> menus = new List<SushiMenu>();
	private List<SushiCounterItem> counter_item = new List<SushiCounterItem>();
	private List<SushiFoodItem> food_item = new List<SushiFoodItem>();
	private List<SushiTrashBin> trash_bins = new List<SushiTrashBin>();
	private List<SushiCheckMark> check_marks = new List<SushiCheckMark>();
	private List<JuiceProcess> processor_list = new List<JuiceProcess>();
	private List<SushiBackdrop> level_backdrops = new List<SushiBackdrop>();

	/// <summary>
	/// bubble_offset is used twice: as the spawn position of a new bubble, and as its local
	/// position once it is parented under the customer. bubble_scale becomes the bubble's local
	/// scale there.
	/// </summary>
	private Vector3 bubble_offset = new Vector3(32.0f,30.0f,-2.0f);
	private Vector3 bubble_scale = new Vector3(1.5f,1.5f,1.5f);
	
	/// <summary>
	/// Used as the type of schedule entries and completed tasks. Only deliverfood and pickuptip can
	/// earn a combo in addToCompletedTasks.
	/// </summary>
	public enum ScheduleType
	{
		makefood = 0,
		pickupfood,
		deliverfood,
		trashfood,
		delivertea,
		processfood,
		pickuptip,
		undefined
	}
	/// <summary>
	/// Bundles the references a single job may need. The constructor leaves checkmark null;
	/// CreateSushiCheckMark, CreateTeppanCheckMark or CreateWaiterCheckMark fills it for the newest
	/// entry of their own schedule.
	/// </summary>
	public class SCHEDULEDEF
	{
		public ScheduleType type;
		public SushiCounterItem counter;
		public SushiFoodItem food;
		public SushiCustomer customer;
		public SushiTrashBin trash;
		public JuiceProcess processor;
		public SushiCheckMark checkmark;

		public SCHEDULEDEF(ScheduleType p_type,SushiCounterItem p_counter,SushiFoodItem p_food,SushiCustomer p_customer,
						   SushiTrashBin p_trash,JuiceProcess p_processor)
		{
			type = p_type;
			counter = p_counter;
			food = p_food;
			customer = p_customer;
			trash = p_trash;
			processor = p_processor;
			checkmark = null;
		}
	};

	/// <summary>
	/// One schedule per role. UpdateCheckMarks searches all three to decide whether a check mark is
	/// still tied to a job.
	/// </summary>
	private List<SCHEDULEDEF> chef_schedule_sushi = new List<SCHEDULEDEF>();
	private List<SCHEDULEDEF> chef_schedule_teppan = new List<SCHEDULEDEF>();
	private List<SCHEDULEDEF> chef_schedule_waiter = new List<SCHEDULEDEF>();
	
	/// <summary>
	/// Scratch record built only inside UpdateCheckMarks. There is one per parent GameObject, and
	/// count is how many marks on that parent came before the current one, starting at 0.
	/// </summary>
	public class MARKERDEF
	{
		public GameObject parent;
		public int count;
		
		public MARKERDEF(GameObject p_parent, int p_count)
		{
			parent = p_parent;
			count = p_count;
		}
	}
	
	/// <summary>
	/// servings changes at run time: PickupFood lowers it for sides that can run out, and
	/// RefillFood resets it to the store's amount.
	/// </summary>
	public class FOODDEF
	{
		public string name;
		public SushiChef.ChefType cheftype;
		public bool seasonal;
		public bool side;
		public bool topping;
		public bool minigame;
		public int node_path;
		public string node_name;
		public bool needs_cup;
		public bool can_process;
		public bool can_add_topping;
		public bool can_run_out;
		public int amount;
		public int servings;

		public FOODDEF(string p_name,SushiChef.ChefType p_cheftype,bool p_seasonal,
					   bool p_side,bool p_topping,bool p_minigame,
					   int p_node_path,string p_node_name,bool p_needs_cup,
					   bool p_can_process,bool p_can_add_topping,bool p_can_run_out,
					   int p_amount,int p_servings)
		{
			name = p_name;
			cheftype = p_cheftype;
			seasonal = p_seasonal;
			side = p_side;
			topping = p_topping;
			minigame = p_minigame;
			node_path = p_node_path;
			node_name = p_node_name;
			needs_cup = p_needs_cup;
			can_process = p_can_process;
			can_add_topping = p_can_add_topping;
			can_run_out = p_can_run_out;
			amount = p_amount;
			servings = p_servings;
		}
	};
	
	/// <summary>
	/// time is not set by the constructor; addToCompletedTasks stamps it from the day clock when
	/// combos are active.
	/// </summary>
	public class COMPLETEDDEF
	{
		public ScheduleType type;
		public int time;

		public COMPLETEDDEF(ScheduleType p_type)
		{
			type = p_type;
		}
	}
	/// <summary>
	/// Three lists, selected by the int type argument of the completed-task methods, so any index
	/// outside 0 to 2 throws. Between calls each list holds at most one entry, because
	/// addToCompletedTasks only adds to an empty list, replaces the single entry, or clears the
	/// list.
	/// </summary>
	private List<COMPLETEDDEF>[] completed_tasks =
	{
		new List<COMPLETEDDEF>(),
		new List<COMPLETEDDEF>(),
		new List<COMPLETEDDEF>()
	};

	public class GENITEMDEF
	{
		public string name;
		public uint bonus;
		public uint val;

		public GENITEMDEF(string p_name, uint p_bonus, uint p_val)
		{
			name = p_name;
			bonus = p_bonus;
			val = p_val;
		}
	}
	
	/// <summary>
	/// count is the number of customers in the level, and the first dessert_available of them are
	/// flagged for dessert. The colour counts are used up in a fixed order before random filling
	/// starts. For sushi_sides_available and mini_game_count, a negative value switches to random
	/// picks. goal_status and bonus_status are left null by the constructor.
	/// </summary>
	public class GENINFODEF
	{
		public int day_start;
		public int day_length;
		public int game_day_length;
		public int dessert_available;
		public bool tea_available;
		public bool waiter_available;
		public int sushi_sides_available;
		public int sushi_change_table;
		public int dessert_change_table;
		public bool upgrades_usable;
		public int mini_game_count;
		public bool reduce_food;
		public int chocolate_available;
		public int cream_available;
		public int decoration_available;
		public int candy_available;
		public int donuts_available;
		public int oven_available;
		public int blender_available;
		public bool seat_color_change;
		public bool combos_active;
		public int count;
		public uint red;
		public uint green;
		public uint blue;
		public uint yellow;
		public uint purple;
		public uint orange;
		public uint sushi_count;
		public uint sushi_red;
		public uint sushi_green;
		public uint sushi_blue;
		public uint sushi_yellow;
		public uint dessert_count;
		public uint dessert_red;
		public uint dessert_green;
		public uint dessert_blue;
		public uint dessert_yellow;
		public GENITEMDEF[] goal;
		public GENITEMDEF[] bonus;
		public GENITEMDEF[] goal_status;
		public GENITEMDEF[] bonus_status;

		public GENINFODEF(int p_day_start, int p_day_length, int p_game_day_length, int p_dessert_available, bool p_tea_available,
						  bool p_waiter_available, int p_sushi_sides_available, int p_sushi_change_table, int p_dessert_change_table,
						  bool p_upgrades_usable, int p_mini_game_count, bool p_reduce_food, int p_chocolate_available,
						  int p_cream_available, int p_decoration_available, int p_candy_available, int p_donuts_available,
						  int p_oven_available, int p_blender_available, bool p_seat_color_change, bool p_combos_active,
						  int p_count, uint p_red, uint p_green, uint p_blue, uint p_yellow, uint p_purple, uint p_orange,
						  uint p_sushi_count, uint p_sushi_red, uint p_sushi_green, uint p_sushi_blue, uint p_sushi_yellow,
						  uint p_dessert_count, uint p_dessert_red, uint p_dessert_green, uint p_dessert_blue, uint p_dessert_yellow,
						  GENITEMDEF[] p_goal, GENITEMDEF[] p_bonus)
		{
			day_start = p_day_start;
			day_length = p_day_length;
			game_day_length = p_game_day_length;
			dessert_available = p_dessert_available;
			tea_available = p_tea_available;
			waiter_available = p_waiter_available;
			sushi_sides_available = p_sushi_sides_available;
			sushi_change_table = p_sushi_change_table;
			dessert_change_table = p_dessert_change_table;
			upgrades_usable = p_upgrades_usable;
			mini_game_count = p_mini_game_count;
			reduce_food = p_reduce_food;
			chocolate_available = p_chocolate_available;
			cream_available = p_cream_available;
			decoration_available = p_decoration_available;
			candy_available = p_candy_available; 
			donuts_available = p_donuts_available;
			oven_available = p_oven_available;
			blender_available = p_blender_available;
			seat_color_change = p_seat_color_change;
			combos_active = p_combos_active;
			count = p_count;
			red = p_red;
			green = p_green;
			blue = p_blue;
			yellow = p_yellow;
			purple = p_purple;
			orange = p_orange;
			sushi_count = p_sushi_count;
			sushi_red = p_sushi_red;
			sushi_green = p_sushi_green;
			sushi_blue = p_sushi_blue;
			sushi_yellow = p_sushi_yellow;
			dessert_count = p_dessert_count;
			dessert_red = p_dessert_red;
			dessert_green = p_dessert_green;
			dessert_blue = p_dessert_blue;
			dessert_yellow = p_dessert_yellow;
			goal = p_goal;
			bonus = p_bonus;
		}
	}
	
	/// <summary>
	/// time is the day-time point at which this customer is due, as computed in GenerateCustomers.
	/// triggered starts false and is not changed in this class.
	/// </summary>
	public class GENCUSTOMERDEF
	{
		public bool triggered;
		public SushiCustomer customer;
		public float time;

		public GENCUSTOMERDEF(SushiCustomer p_customer, float p_time)
		{
			triggered = false;
			customer = p_customer;
			time = p_time;
		}
	}
	
	private string[] available_sex = {"Boy", "Girl"};
	/// <summary>
	/// The random colour fills pass 3 as the upper bound, so they only reach the first entries of
	/// this array. Purple and Orange appear only through the fixed counts in GENINFODEF.
	/// </summary>
	private string[] customer_colors = {"Blue", "Green", "Red", "Yellow", "Purple", "Orange"};
	private List<string> available_colors = new List<string>();
	private List<string> available_sushi_colors = new List<string>();
	private List<string> available_dessert_colors = new List<string>();
	private List<bool> available_sides = new List<bool>();
	private List<GENCUSTOMERDEF> generated_customers = new List<GENCUSTOMERDEF>();
	/// <summary>
	/// Added to the level's Earnings status each time addToCompletedTasks awards a combo.
	/// </summary>
	private uint combo_bonus = 5u;
	
	private class WAITPOSDEF
	{
		public Vector3 pos;
		public int id;	// -1 for not assigned
		
		public WAITPOSDEF(Vector3 p_pos, int p_id)
		{
			pos = p_pos;
			id = p_id;
		}
	};
	/// <summary>
	/// Five fixed spots where customers wait for food. id holds the customer id using the spot, or
	/// -1 when it is free.
	/// </summary>
	private WAITPOSDEF[] wait_pos_info = {
		new WAITPOSDEF(new Vector3(-24f, -40f , 70f), -1)
		,new WAITPOSDEF(new Vector3(-14.25f, 1.25f, 70f), -1)
		,new WAITPOSDEF(new Vector3(-20.75f, -26.25f , 70f), -1)
		,new WAITPOSDEF(new Vector3(-11f, 15f , 70f), -1)
		,new WAITPOSDEF(new Vector3(-17.5f, -12.5f , 70f), -1)
	};
	/// <summary>
	/// GenerateCustomers appends to these pools without clearing them first, so entries left from
	/// an earlier call stay in them. Each getter removes the entry it returns.
	/// </summary>
	private List<int> sushi_change_table_list = new List<int>();
	private List<int> dessert_change_table_list = new List<int>();
	private List<int> eat_dessert_list = new List<int>();
	private List<string> eat_sweet_list = new List<string>();
	private List<string> use_topping_list = new List<string>();
	private List<uint> use_oven_list = new List<uint>();
	private List<uint> use_blender_list = new List<uint>();
	private List<string> sushi_order_list = new List<string>();
	
	private void Awake()
	{
		// Runs before Start, so other components can use SushiManager.instance from their own
		// Start.
		instance = this;
	}

	// Update is called once per frame
	private void Update()
	{
		// Walks backwards so that removing a menu from the list does not shift an unvisited menu
		// into the current index.
		for (int i = getMenuCount()-1; i >= 0; i--)
		{
			SushiMenu menu = getMenu(i);
			if (menu.delete_me)
			{
				deleteFromMenus(menu);
				Destroy(menu.gameObject);
			}
		}
	}
	
	/*==============================================================
		Resets the info

		ARGS:
		- none
		RETURN:
		- void
	==============================================================*/
	public void resetManager()
	{
		// Clears only the lists that track where customers are in the service flow. Chairs,
		// plates, schedules, check marks and the generation pools are kept.
		inlines.Clear();
		sitonseat.Clear();
		ordered.Clear();
		orderedTeppan.Clear();
	}
	
	/*==============================================================
		GenerateChairs

		- Gets the level chairs from the store based on
		  what colors are available.
		
		ARGS:
		- info : GENINFODEF   : level information
		RETURN:
		- void
	==============================================================*/
	public void GenerateChairs(GENINFODEF info)
	{
		// Chairs from the chair info are split into sushi chairs and teppan (dessert) chairs. Each
		// group has its own availability bitmask, and bit k of the mask decides whether the k-th
		// chair of that group is built.
		SushiInfo sushi_info = SushiInfo.instance;
		GameGlobals global_game = GameGlobals.instance;
		
		// Set Colors
		InitChairColors(info);
		
		int chair_count = sushi_info.ChairInfoCount();
		
		// Generate chairs from the Sushi Chair Info
		int sushi_availability = 0;
		int dessert_availability = 0;
		// In the juice game only dessert availability is read, so sushi_availability stays 0 and
		// no sushi chair is created.
		if (sushi_info.JuiceGameActive)
		{
			dessert_availability = global_game.GetJuiceAvailable("DessertChairs");
		}
		else
		{
			sushi_availability = global_game.GetSushiAvailable("SushiChairs");
			dessert_availability = global_game.GetSushiAvailable("DessertChairs");
		}
		int sushi_count = 0;
		// Each mask starts at bit 0 and shifts left once per chair of its group. For example, a
		// sushi mask of 5 (binary 101) builds the first and third sushi chairs and skips the
		// second.
		int shift_value01 = 1;
		int shift_value02 = 1;
		for (int chair_id=0; chair_id<chair_count; chair_id++)
		{
			SushiChair.CHAIRDEF chair = sushi_info.ChairInfoItem(chair_id);
			
			if (!chair.teppan)
			{
				if ((sushi_availability & shift_value01) != 0)
				{
					Instantiate(ChairPrefab,Vector3.zero,Quaternion.identity);
					
					// Depends on the new chair registering itself through addToChairs during
					// Instantiate, and on the chair list being empty when this method starts. Only
					// then is index sushi_count the chair just made.
					SushiChair created_chair = getChair(sushi_count);
					created_chair.InitChairInfo(chair_id,chair);		// Pass in the game info

					sushi_count++;
				}
				
				shift_value01 = shift_value01 << 1;
			}
			else if (info.dessert_available > 0)
			{
				// Teppan chairs are only counted, and their bit only advanced, when the level has
				// dessert customers. Otherwise every teppan chair is skipped.
				if ((dessert_availability & shift_value02) != 0)
				{
					Instantiate(ChairPrefab,Vector3.zero,Quaternion.identity);
					
					SushiChair created_chair = getChair(sushi_count);
					created_chair.InitChairInfo(chair_id,chair);		// Pass in the game info

					sushi_count++;
				}
				
				shift_value02 = shift_value02 << 1;
			}
		}
	}

	/*==============================================================
		GenerateFoodProcessors

		- Gets the level food processors from the store based on
		  what types are available.
		
		ARGS:
		- info : GENINFODEF   : level information
		RETURN:
		- void
	==============================================================*/
	public void GenerateFoodProcessors(GENINFODEF info)
	{
		// Processors are built only in the juice game. Outside it num_oven, num_blender and both
		// counters stay 0, so every processor info entry hits the continue below.
		string	upgrade_type;
		int		num_oven = 0;
		int		num_blender = 0;
		int		oven_count = 0;
		int		blender_count = 0;
		SushiInfo			sushi_info = SushiInfo.instance;
		GameGlobals			global_game = GameGlobals.instance;
		
		// See if any are used
		if (info.oven_available == 0 && info.blender_available == 0)
		{
			return;
		}
		
		// Get the available processor levels
		if (sushi_info.JuiceGameActive)
		{
			// num_oven and num_blender hold the upgrade level to match. oven_count and
			// blender_count are how many of each may still be built.
			num_oven = oven_count = global_game.GetJuiceAvailable("Oven");
			num_blender = blender_count = global_game.GetJuiceAvailable("Blender");
		}
		int count = sushi_info.ProcessorInfoCount();
		for (int i=0; i<count; i++)
		{
			JuiceProcess.PROCESSDEF proc_info = sushi_info.GetProcessorInfo(i);
			// Use the lesser of available levels and found levels in the info
			if (proc_info.toaster && (info.oven_available == 0 || oven_count == 0 || proc_info.count != num_oven) ||
				!proc_info.toaster && (info.blender_available == 0 || blender_count == 0 || proc_info.count != num_blender))
			{
				// An entry is used only when its count equals the available level and that kind
				// still has budget left. For example, with Oven level 2, only toaster entries
				// whose count is 2 are built, and at most 2 of them.
				continue;
			}

			Instantiate(JuiceProcessPrefab,Vector3.zero,Quaternion.identity);
			
			// Assumes the new processor appended itself to processor_list during Instantiate, so
			// the last index is the one just created.
			JuiceProcess proc = getProcessor(getProcessorCount()-1);		// Last one at the most
			proc.transform.position = proc_info.pos;
			// orig_scale is saved after placement so later effects can restore the prefab's own
			// scale.
			proc.orig_scale = proc.transform.localScale;
			proc.toaster = proc_info.toaster;
			
			if (proc.toaster)
			{
				upgrade_type = "Oven";
				oven_count--;
			}
			else
			{
				// A blender level above 1 plays the upgraded idle animation; ovens always use the
				// plain one.
				if (num_blender > 1)
				{
					upgrade_type = "BlenderUpgrade";
				}
				else
				{
					upgrade_type = "Blender";
				}
				blender_count--;
			}
			// Set the sprite Idle Animation
			proc.mSprite.PlayAnim(upgrade_type);
		}
	}

	/*==============================================================
		GenerateCustomer
		
		- Create customer object and move them off screen
		  for later placement
		- Bigger prefabs should have a specific script attached
		  to point upon.
		
		ARGS:
		- none
		RETURN:
		- void
	==============================================================*/
	public SushiCustomer GenerateCustomer()
	{
		SushiInfo sushi_info = SushiInfo.instance;
		
		// Spawned off screen at x = -200 and left there until the customer is placed.
		Vector3 position = new Vector3(-200, 0, 0);
		GameObject customer_object = (GameObject)Instantiate(CustomerPrefab, position, Quaternion.identity);
		SushiCustomer customer_ref = customer_object.GetComponent<SushiCustomer>();
		// normally is 1.0
		if (sushi_info.JuiceGameActive)
		{
			customer_ref.transform.localScale = new Vector3(0.4f,0.4f,0.4f);	// Scale the customers down a tad
		}
		// Recorded after the juice-game shrink, so orig_scale is 0.4 in the juice game and the
		// prefab scale otherwise.
		customer_ref.orig_scale = customer_ref.transform.localScale;
		return customer_ref;
	}

	/*==============================================================
		GetSushiChangeTableState
		
		- Assume there are only 2 states. Select from the available
		  ones
		
		ARGS:
		- none
		RETURN:
		- int
	==============================================================*/
	public int GetSushiChangeTableState(GENINFODEF info)
	{
		RandomGen randomizer = RandomGen.instance;
		int		type = 0;
		
		// Draws one entry from the pool and removes it, so over a level each pre-built flag is
		// handed out once. An empty pool returns 0.
		int count = sushi_change_table_list.Count;
		if (count > 0)
		{
			int id = 0;
			if (count > 1)
			{
				id = (int)randomizer.GetRandom(0,(uint)(count-1));
			}
			
			type = sushi_change_table_list[id];
			sushi_change_table_list.RemoveAt(id);
		}
		
		return type;
	}
	
	/// <summary>
	/// Same draw-and-remove as the sushi version, but from the pool sized for dessert customers. An
	/// empty pool returns 0.
	/// </summary>
	public int GetDessertChangeTableState(GENINFODEF info)
	{
		RandomGen randomizer = RandomGen.instance;
		int		type = 0;
		
		int count = dessert_change_table_list.Count;
		if (count > 0)
		{
			int id = 0;
			if (count > 1)
			{
				id = (int)randomizer.GetRandom(0,(uint)(count-1));
			}
			
			type = dessert_change_table_list[id];
			dessert_change_table_list.RemoveAt(id);
		}
		
		return type;
	}
	
	/// <summary>
	/// Returns 1 for a dessert customer and 0 otherwise, taking one of the flags built per customer
	/// in GenerateCustomers. An empty pool returns 0.
	/// </summary>
	public int GetEatFoodType(GENINFODEF info)
	{
		RandomGen randomizer = RandomGen.instance;
		int		type = 0;
		
		int count = eat_dessert_list.Count;
		if (count > 0)
		{
			int id = 0;
			if (count > 1)
			{
				id = (int)randomizer.GetRandom(0,(uint)(count-1));
			}
			
			type = eat_dessert_list[id];
			eat_dessert_list.RemoveAt(id);
		}
		
		return type;
	}
	
	/// <summary>
	/// Unlike the change-table getters there is no empty check, so the pool must still hold an
	/// entry. Indexing an empty list throws.
	/// </summary>
	public string GetEatSweetType()
	{
		RandomGen randomizer = RandomGen.instance;
		string type;

		int count = eat_sweet_list.Count;
		int id = 0;
		if (count > 1)
		{
			id = (int)randomizer.GetRandom(0,(uint)(count-1));
		}
		
		type = eat_sweet_list[id];
		eat_sweet_list.RemoveAt(id);
		
		return type;
	}
	
	/// <summary>
	/// Topping entries were appended Chocolate first, then Cream, Decoration and the empty fillers,
	/// and removal keeps that order. Taking index 0 therefore returns the earliest kind still left.
	/// </summary>
	public string GetToppingType(int id)
	{
		RandomGen randomizer = RandomGen.instance;
		SushiTraining training = SushiTraining.instance;
		SushiInit init = SushiInit.instance;
		SushiInfo sushi_info = SushiInfo.instance;
		string type;
		
		int count = use_topping_list.Count;
		int id2 = 0;

		// Force some items to be the first in the list by passing in a 0
		SushiTraining.TRAINDEF def = null;
		if (sushi_info.JuiceGameActive)
		{
			def = training.FindJuiceTrainingData("TrainingPanelToppings1");
		}
		
		// Index 0 is forced only in the juice game when the topping training entry exists, its
		// level is the current level, and the caller passes 0. Every other call picks at random.
		// The list must not be empty.
		if (def == null || init.GetCurrentLevel() != def.level || id != 0)
		{
			if (count > 1)
			{
				id2 = (int)randomizer.GetRandom(0,(uint)(count-1));
			}
		}
		
		type = use_topping_list[id2];
		use_topping_list.RemoveAt(id2);
		
		return type;
	}
	
	/// <summary>
	/// Takes the end of the pool, where the empty-string fillers were appended, so it returns a
	/// no-topping entry while any filler remains.
	/// </summary>
	public string GetLastToppingType()
	{
		string type;
		int id = use_topping_list.Count-1;
		
		type = use_topping_list[id];
		use_topping_list.RemoveAt(id);
		
		return type;
	}
	
	/// <summary>
	/// Returns 1 for an oven customer and 0 otherwise. The pool was sized by donuts_available
	/// rather than by customer count, so it must not be drawn more often than that.
	/// </summary>
	public uint GetUseOven()
	{
		RandomGen randomizer = RandomGen.instance;
		uint type;
		
		int count = use_oven_list.Count;
		int id = 0;
		if (count > 1)
		{
			id = (int)randomizer.GetRandom(0,(uint)(count-1));
		}
		
		type = use_oven_list[id];
		use_oven_list.RemoveAt(id);
		
		return type;
	}
	
	/// <summary>
	/// With force_item set, index 0 is taken. All 1 entries were added before the 0 entries, so
	/// that is a 1 while any remain. The pool must not be empty.
	/// </summary>
	public uint GetUseBlender(bool force_item)
	{
		RandomGen randomizer = RandomGen.instance;
		uint type;
		
		int count = use_blender_list.Count;
		int id = 0;
		if (!force_item && count > 1)
		{
			id = (int)randomizer.GetRandom(0,(uint)(count-1));
		}
		
		type = use_blender_list[id];
		use_blender_list.RemoveAt(id);
		
		return type;
	}
	
	/// <summary>
	/// Returns the next sushi dish name from the list built in GenerateCustomers; the list must not
	/// be empty.
	/// </summary>
	public string GetSushiOrder()
	{
		RandomGen randomizer = RandomGen.instance;
		string order;
		
		int count = sushi_order_list.Count;
		int id = 0;
		if (count > 1)
		{
			id = (int)randomizer.GetRandom(0,(uint)(count-1));
		}
		
		order = sushi_order_list[id];
		sushi_order_list.RemoveAt(id);
		
		return order;
	}
	
	/*==============================================================
		GenerateCustomers
		
		- Store generated customers in a list to be used
		  later
		
		ARGS:
		- info : GENINFODEF   : level information
		RETURN:
		- void
	==============================================================*/
	public void GenerateCustomers(GENINFODEF info)
	{
		// Also builds every draw pool used later by the Get methods and creates all customers up
		// front, each with a due time.
		GlobalData global_data = GlobalData.instance;
		RandomGen randomizer = RandomGen.instance;
		SushiInit init = SushiInit.instance;
		SushiInfo sushi_info = SushiInfo.instance;
		SushiStore sushi_store = SushiStore.instance;
		
		int	day_length = global_data.getDayLength();
		// info.count must not be 0. For example, a day length of 600 and 10 customers give a
		// period of 60, a jitter range of 15 and a centring offset of 7.
		uint time_period = (uint)(day_length/info.count);
		uint step_amount = time_period/4;
		uint step_pos = time_period/8;
		uint customer_time = 0;
		
		// Levels other than 0 delay the first customer by 20.
		if (init.GetCurrentLevel() != 0)
		{
			customer_time = 20;
		}
		
		// Get the sex and color combinations
		InitCustomerColors(info);
		InitSideSelection(info);
		
		// Builds one flag per non-dessert customer, setting the first sushi_change_table of them
		// to 1. For example, 10 customers, 3 of them dessert, with sushi_change_table 2 give
		// [1,1,0,0,0,0,0].
		int count = info.sushi_change_table;
		for (int i=0; i<info.count-info.dessert_available; i++)
		{
			int type = 0;
			if (count>0)
			{
				type = 1;
				count--;
			}
			sushi_change_table_list.Add(type);
		}
		// Same scheme for dessert customers, with dessert_change_table entries set to 1.
		count = info.dessert_change_table;
		for (int i=0; i<info.dessert_available; i++)
		{
			int type = 0;
			if (count>0)
			{
				type = 1;
				count--;
			}
			dessert_change_table_list.Add(type);
		}
		
		// One flag per customer: 1 for the first dessert_available of them and 0 for the rest.
		// GetEatFoodType then shuffles them out at random.
		for (int i=0; i<info.count; i++)
		{
			if (i < info.dessert_available)
			{
				eat_dessert_list.Add(1);
			}
			else
			{
				eat_dessert_list.Add(0);
			}
		}
		
		// Toppings
		if (sushi_info.JuiceGameActive)
		{
			// The sweets pool gets info.count entries in total, with empty strings for customers
			// who want no sweet. If candy plus donuts exceed count, no fillers are added.
			for (int i=0; i<info.candy_available; i++)
			{
				eat_sweet_list.Add("Candy");
			}
			for (int i=0; i<info.donuts_available; i++)
			{
				eat_sweet_list.Add("Donuts");
			}
			for (int i=0; i<info.count-(info.candy_available+info.donuts_available); i++)
			{
				eat_sweet_list.Add(string.Empty);
			}
			
			
			
			for (int i=0; i<info.chocolate_available; i++)
			{
				use_topping_list.Add("Chocolate");
			}
			for (int i=0; i<info.cream_available; i++)
			{
				use_topping_list.Add("Cream");
			}
			for (int i=0; i<info.decoration_available; i++)
			{
				use_topping_list.Add("Decoration");
			}
			for (int i=0; i<info.count-(info.chocolate_available+info.cream_available+info.decoration_available); i++)
			{
				use_topping_list.Add(string.Empty);
			}
			
			
			
			for (int i=0; i<info.oven_available; i++)
			{
				use_oven_list.Add(1);
			}
			// The oven pool holds donuts_available entries, with 1 for each oven use, and is not
			// tied to the customer count.
			for (int i=0; i<info.donuts_available-info.oven_available; i++)
			{
				use_oven_list.Add(0);
			}
			
			// The blender pool holds info.count entries, with blender_available of them set to 1.
			for (int i=0; i<info.blender_available; i++)
			{
				use_blender_list.Add(1);
			}
			for (int i=0; i<info.count-info.blender_available; i++)
			{
				use_blender_list.Add(0);
			}
		}
		else
		{
			List<int> used_items = new List<int>();
			List<int> random_items = new List<int>();
			// Dessert customers who use the change table still get a sushi dish, so they are added
			// back to the number of dishes to plan.
			int dish_count = info.count-info.dessert_available+info.dessert_change_table;
			int order = 0;
			int store_count = sushi_store.getSushiCount();
			int mini_game_count = info.mini_game_count;
			
			// Fill the each item by the count
			for (int z=0; z<store_count; z++)
			{
				used_items.Add(z);
			}
			// random_items holds each store index servings-1 times. For example, a dish with 3
			// servings adds its index twice, and drawing from this list without putting entries
			// back limits how often each dish can be ordered.
			for (int z=0; z<store_count; z++)
			{
				int count2 = sushi_store.getSushiItem(z).servings-1;
				for (int y=0; y<count2; y++)
				{
					random_items.Add(z);
				}
			}
			for (int y=0; y<dish_count; y++)
			{
				// mini_game_count below zero chooses any store dish each time, and the same dish
				// may repeat.
				if (mini_game_count < 0)
				{
					order = (int)randomizer.GetRandom(0,(uint)(store_count-1));
				}
				else if (mini_game_count > 0)
				{
					// A positive mini_game_count plans a whole dish's servings in one go.
					// servings-1 copies are added here and one more after the branch, and y skips
					// ahead so that all of them count toward dish_count. For example, with 3
					// servings, 2 copies plus 1 use up 3 iterations.
					order = (int)randomizer.GetRandom(0,(uint)(used_items.Count-1));
					int count2 = sushi_store.getSushiItem(order).servings-1;
					for (int z=0; z<count2; z++)
					{
						sushi_order_list.Add(sushi_store.getSushiItem(order).name);
					}
					mini_game_count--;
					y = y + count2;
				}
				else
				{
					// With mini_game_count at 0, draws without putting back from random_items, so
					// random_items must still have entries.
					int val = (int)randomizer.GetRandom(0,(uint)(random_items.Count-1));
					order = random_items[val];
					random_items.RemoveAt(val);
				}
				sushi_order_list.Add(sushi_store.getSushiItem(order).name);
			}
		}
		
		for(int i=0; i<info.count; i++)
		{
			SushiCustomer customer = GenerateCustomer();
			customer.InitCustomerData(i);
			// Child objects are hidden whenever the level has any dessert customers.
			if (info.dessert_available == 0)
			{
				customer.HideChildObjects(false);
			}
			else
			{
				customer.HideChildObjects(true);
			}
			// The first customer comes exactly at the start time; the others get random jitter.
			if (i==0)
			{
				GENCUSTOMERDEF generated_customer = new GENCUSTOMERDEF(customer,(customer_time));
				generated_customers.Add(generated_customer);
			}
			else
			{
				// The draw and the offset are unsigned, so a draw below step_pos wraps around.
				// Adding customer_time wraps it back, so the result is customer_time plus draw
				// minus step_pos. For example, 80 + 3 - 7 gives 76.
				GENCUSTOMERDEF generated_customer = new GENCUSTOMERDEF(customer,(customer_time+(randomizer.GetRandom(0,step_amount)-step_pos)));
				generated_customers.Add(generated_customer);
			}
			// Due times step by one period, so customers are spread across the day in the order
			// they were generated.
			customer_time += time_period;
		}
	}
	
	/*==============================================================
		GetWaitingCustomerCount
		
		- Return the count of generated waiting customer
		
		RETURN: int		: count
	==============================================================*/
	public int GetWaitingCustomerCount()
	{
		// Counts the generated customers still waiting to be released, including any whose
		// triggered flag is set.
		return generated_customers.Count;
	}
	
	/*==============================================================
		GetWaitingCustomer
		
		- Return the first of generated_customers
		
		ARGS:
		- none
		RETURN: GENCUSTOMERDEF : the first info, else null
	==============================================================*/
	public GENCUSTOMERDEF GetWaitingCustomer()
	{
		// Only looks at the head entry without removing it; RemoveWaitingCustomer takes it out. An
		// empty list gives null.
		GENCUSTOMERDEF result;

		if (generated_customers.Count > 0)
		{
			result = generated_customers[0];
		}
		else
		{
			result = null;
		}
		
		return result;
	}
	
	/*==============================================================
		RemoveWaitingCustomer
		
		- Remove the customer when all is done
		
		ARGS:
		- info : GENCUSTOMERDEF   : info for customer generation
		RETURN:
		- void
	==============================================================*/
	public void RemoveWaitingCustomer(GENCUSTOMERDEF info)
	{
		// Removes by reference; an entry that is not in the list leaves the list unchanged.
		generated_customers.Remove(info);
	}

	/*==============================================================
		ClearCustomers
		
		- Get rid of all the generated customers that have not
		  yet been used
		
		ARGS:
		- info : GENINFODEF   : level information
		RETURN:
		- void
	==============================================================*/
	public void ClearCustomers(GENINFODEF info)
	{
		// Always takes index 0, and repeats once for each entry counted at the start, so the list
		// ends empty.
		int count = generated_customers.Count;
		for (int i=0; i<count; i++)
		{
			GENCUSTOMERDEF generated_customer = generated_customers[0];
			Destroy(generated_customer.customer);
			generated_customers.Remove(generated_customer);
		}
	}

#region chef lists
	/*==============================================================
		GenerateChef
		
		- Chefs are generated onto the kitchen and stays there
		  unless moving for work requirement
		
		ARGS: ChefType type		: chef types
		RETURN: void
	==============================================================*/
	public void GenerateChef(SushiChef.ChefType type)
	{
		// Chefs are spawned off screen at x = -200. The juice game swaps in its own sushi and
		// teppan prefabs, while the waiter prefab is the same in both modes.
		SushiInfo sushi_info = SushiInfo.instance;
		
		Vector3 position = new Vector3(-200, 0, 0);
		// Generate chefs with specific booleans maybe paths as well
		switch(type)
		{
		case SushiChef.ChefType.Sushi:
			if(sushi_info.JuiceGameActive)
			{
				Instantiate(JuiceSushiChefPrefab,position, Quaternion.identity);
			}
			else
			{
				Instantiate(SushiChefPrefab,position, Quaternion.identity);
			}
			break;
		case SushiChef.ChefType.Teppan:
			if (sushi_info.JuiceGameActive)
			{
				Instantiate(JuiceTeppanChefPrefab,position, Quaternion.identity);
			}
			else
			{
				Instantiate(TeppanChefPrefab,position, Quaternion.identity);
			}
			break;
		case SushiChef.ChefType.Waiter:
			Instantiate(SushiWaiterPrefab,position, Quaternion.identity);
			break;
		}
	}
	
	/*==============================================================
		Getters and Setters
		
		- Keeps track of the generated chefs (sushi and teppan only)
		- Does not keep track of waiter type
	==============================================================*/
	public int getChefCount()
	{
		return chefs.Count;
	}
	
	public SushiChef getChef(int id)
	{
		return chefs[id];
	}
	
	public void addToChefs(SushiChef chef)
	{
		chefs.Add(chef);
	}
	
	public void deleteFromChefs(SushiChef chef)
	{
		chefs.Remove(chef);
	}
#endregion
	
#region customer lists	
	/*==============================================================
		Getters and Setters
		
		- Keeps track of the generated customers
	  	- Destroy Parent and Child objects as needed
	==============================================================*/
	public int getCustomerCount()
	{
		return customers.Count;
	}
	
	public SushiCustomer getCustomer(int id)
	{
		return customers[id];
	}
	
	public void addCustomer(SushiCustomer customer)
	{
		customers.Add(customer);
	}
	
	/// <summary>
	/// deleteExtras runs before the GameObject is destroyed, so the customer can still reach its
	/// own child objects while cleaning up.
	/// </summary>
	public void deleteCustomer(SushiCustomer customer)
	{
		customer.deleteExtras();
		customers.Remove(customer);
		Destroy(customer.gameObject);
	}
#endregion
	
#region inlines list
	/*==============================================================
		Getters and Setters (inline list)
		
		- Keeps track of customers that are inline or being
		  attended to.
		- Always make sure they are deleted eventually
		  Especially trash in bins.
	==============================================================*/
	public int getInlineCount()
	{
		return inlines.Count;
	}
	
	public SushiCustomer getInlineCustomer(int id)
	{
		return inlines[id];
	}
	
	public void addToInlines(SushiCustomer customer)
	{
		inlines.Add(customer);
	}
	
	public void deleteFromInlines(SushiCustomer customer)
	{
		inlines.Remove(customer);
	}
#endregion

	/// <summary>
	/// Counts only queue members with bInlineMove set; updateInlines positions only these.
	/// </summary>
	public int getFirstTimeInlineCount()
	{
		int count = 0;

		for (int i=0; i<inlines.Count; i++)
		{
			SushiCustomer customer = getInlineCustomer(i);
			if (customer.bInlineMove)
			{
				count++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Removes customers who have moved on to getting a menu or leaving, and packs the remaining
	/// moving customers into consecutive slots. Each slot gets its x and y from the inline info and
	/// z = base_z_position - 5 × slot.
	/// </summary>
	public void updateInlines()
	{
		SushiInfo sushi_info = SushiInfo.instance;
		SushiControls controls = SushiControls.instance;
		int		move_count = 0;
		int		count = getInlineCount();
		// i only advances when the current customer stays. After a removal, count drops and the
		// next customer slides into index i.
		for (int i=0; i<count; )
		{
			SushiCustomer customer =  getInlineCustomer(i);
			if (customer.Get_mAction() == SushiCustomer.CustomerAction.getmenu ||
				customer.Get_mAction() == SushiCustomer.CustomerAction.leave)
			{
				// When a moving customer leaves, every later moving customer is moved up at once,
				// starting from the first free slot.
				if (customer.bInlineMove)
				{
					int new_count = move_count;
					for (int j = i+1; j < count; j++)
					{
						SushiCustomer customer2 = getInlineCustomer(j);
						if (customer2.bInlineMove)
						{
							// set pos
							float	xpos;
							float	ypos;
							float	ympos = -5.0f;
							// The out values give the slot's x and y. For example, slot 1 with a
							// base of 50 lands at z 45.
							sushi_info.SetCustomerInlineInfo(out xpos,out ypos,new_count);
							Vector3 pos = new Vector3(xpos,ypos,base_z_position+(ympos*new_count));
							
							// The customer the controls currently treat as active is moved through
							// the controls, not by setting its transform directly.
							if (customer2 == controls.GetActiveCustomer())	// this is the customer
							{
								controls.SetActiveCustomerPosition(pos);
							}
							else
							{
								customer2.transform.position = pos;
							}
							new_count++;
						}
					}
				}
				// Removal happens after the repacking above, so the later customers' indexes are
				// still valid during that loop.
				deleteFromInlines(customer);
				count--;
			}
			else
			{
				// Customers without bInlineMove stay in the queue but are neither moved nor given
				// a slot number.
				if (customer.bInlineMove)
				{
					// set pos
					float	xpos;
					float	ypos;
					float	ympos = -5.0f;
					sushi_info.SetCustomerInlineInfo(out xpos,out ypos,move_count);
					Vector3 pos = new Vector3(xpos,ypos,base_z_position+(ympos*move_count));

					if (customer == controls.GetActiveCustomer())	// this is the customer
					{
						controls.SetActiveCustomerPosition(pos);
					}
					else
					{
						customer.transform.position = pos;
					}
					move_count++;
				}
				i++;
			}
		}
	}

#region sit on seat list
	/*==============================================================
		Getters and Setters (sit on seat list)
		
		- Keeps track of customers that are at a seat
		  and are up to order food.
	==============================================================*/
	public int getSitOnSeatCount()
	{
		return sitonseat.Count;
	}
	
	public SushiCustomer getSitOnSeatCustomer(int id)
	{
		return sitonseat[id];
	}
	
	public void addToSitOnSeat(SushiCustomer customer)
	{
		sitonseat.Add(customer);
	}
	
	/// <summary>
	/// Returns true when any seated customer's seat id matches this chair.
	/// </summary>
	public bool SeatOccupied(ref SushiChair seat)
	{
		bool found_seat = false;
		
		// Make sure the seat is empty
		int count = getSitOnSeatCount();
		for(int i=0; i<count; i++)
		{
			SushiCustomer customer = getSitOnSeatCustomer(i);
			// Stops at the first match, so finding a duplicate seat does not change the answer.
			if (customer.Get_mSeatId() == seat)
			{
				found_seat = true;
				break;
			}
		}
		
		return found_seat;
	}
	
	public void deleteFromSitOnSeat(SushiCustomer customer)
	{
		sitonseat.Remove(customer);
	}
#endregion

#region ordered lists
	/*==============================================================
		Getters and Setters (ordered list)
		
		- Keeps track of the dishes they are ordering 
		  while the chef hasn't finished theirs
	==============================================================*/
	public int getOrderedCount()
	{
		return ordered.Count;
	}
	
	public SushiCustomer getOrderedCustomer(int id)
	{
		return ordered[id];
	}
	
	public void addToOrdered(SushiCustomer customer)
	{
		ordered.Add(customer);
	}
	
	public void deleteFromOrdered(SushiCustomer customer)
	{
		ordered.Remove(customer);
	}

	/*==============================================================
		Getters and Setters (orderedTeppan list)
		
		- Keeps track of the dishes they are ordering 
		  while the chef hasn't finished theirs
	==============================================================*/
	public int getOrderedTeppanCount()
	{
		return orderedTeppan.Count;
	}
	
	public SushiCustomer getOrderedTeppanCustomer(int id)
	{
		return orderedTeppan[id];
	}
	
	public void addToOrderedTeppan(SushiCustomer customer)
	{
		orderedTeppan.Add(customer);
	}
	
	public void deleteFromOrderedTeppan(SushiCustomer customer)
	{
		orderedTeppan.Remove(customer);
	}
#endregion
	
#region chair lists
	/*==============================================================
		Getters and Setters (chairs)
		
		- Keeps track of the generated chairs
	==============================================================*/
	public int getChairCount()
	{
		return chairs.Count;
	}
	
	public SushiChair getChair(int id)
	{
		return chairs[id];
	}
	
	public void addToChairs(SushiChair chair)
	{
		chairs.Add(chair);
	}
	
	public void deleteFromChairs(SushiChair chair)
	{
		chairs.Remove(chair);
	}
#endregion

#region level backdrop management
	public int getBackdropCount()
	{
		return level_backdrops.Count;
	}
	
	public SushiBackdrop getBackdrop(int id)
	{
		return level_backdrops[id];
	}
	
	public void addToBackdrops(SushiBackdrop backdrop)
	{
		level_backdrops.Add(backdrop);
	}
	
	public void deleteFromBackdrops(SushiBackdrop backdrop)
	{
		level_backdrops.Remove(backdrop);
	}
#endregion
	
	/*==============================================================
		Getters and Setters (menus)
		
		- Keeps track of the generated customer menus
	==============================================================*/
	public int getMenuCount()
	{
		return menus.Count;
	}
	
	public SushiMenu getMenu(int id)
	{
		return menus[id];
	}
	
	public void addToMenus(SushiMenu menu)
	{
		menus.Add(menu);
	}
	
	public void deleteFromMenus(SushiMenu menu)
	{
		menus.Remove(menu);
	}
	
	private void storeAdjustServingCustomerMenu(string done)
	{
		if (getCustomerCount() == 0)
		{
			return;
		}
		switch (done)
		{
		case "food":
			{
			}
			break;
		case "side":
			{
			}
			break;
		case "alldone":
			{
			}
			break;
		}
	}

#region counter list
	/*==============================================================
		Getters and Setters (counter item)
		
		- Keeps track of the generated counter
	==============================================================*/
	public int getCounterItemCount()
	{
		return counter_item.Count;
	}
	
	public SushiCounterItem getCounterItem(int id)
	{
		return counter_item[id];
	}
	
	public void addToCounterItems(SushiCounterItem item)
	{
		counter_item.Add(item);
	}
	
	public void deleteFromCounterItems(SushiCounterItem item)
	{
		counter_item.Remove(item);
	}
#endregion

#region food item list
	/*==============================================================
		Getters and Setters (food items)
		
		- Keeps track of the generated food items
	==============================================================*/
	public int getFoodItemCount()
	{
		return food_item.Count;
	}
	
	public SushiFoodItem getFoodItem(int id)
	{
		return food_item[id];
	}
	
	public void addToFoodItems(SushiFoodItem item)
	{
		food_item.Add(item);
	}
	
	public void deleteFromFoodItems(SushiFoodItem item)
	{
		food_item.Remove(item);
	}
	
	/// <summary>
	/// A plate is free when its mFood is null. An empty plate list returns false.
	/// </summary>
	public bool AnyRoomForFood()
	{
		SushiFoodItem item;
		bool room_found = false;
		
		int count = getFoodItemCount();
		for (int i=0; i<count; i++)
		{
			item = getFoodItem(i);
			if (item.mFood == null)
			{
				room_found = true;
				break;
			}
		}

		return room_found;
	}

	/*==============================================================
		FlagFoodAsReady

		Find an empty plate that has space
		
		ARGS:
		- FOODDEF food		: the food type setup
		RETURN:
		- void
	==============================================================*/
	public void FlagFoodAsReady(FOODDEF food)
	{
		SushiInfo sushi_info = SushiInfo.instance;
		SushiFoodItem item;
		
		// Fills only the first free plate. If every plate holds food, nothing changes;
		// AnyRoomForFood reports beforehand whether a plate is free.
		int count = getFoodItemCount();
		for (int i=0; i<count; i++)
		{
			item = getFoodItem(i);
			if (item.mFood == null)
			{
				item.mFood = food;
				// The juice game shows the food as a glass without the first visible part and uses
				// the glass offset. Sushi updates the plate image and uses the fish offset.
				if (sushi_info.JuiceGameActive)
				{
					item.SetItemVisibile(false, true, false, false);		// FlagFood
					item.ShowPlateMarker(false);
					item.mFoodSprite.transform.localPosition = item.GetGlassOffset();
				}
				else
				{
					item.UpdateSushiOnPlate(100);	// this will update the texture with the new add
					item.SetItemVisibile(true, true, false, false);		// FlagFood
					item.ShowPlateMarker(false);
					item.mFoodSprite.transform.localPosition = item.GetFishOffset();
				}
				item.clickable = true;			// make the plate something they can pick up
				item.SetItemType(food.name);	// this will show the food on the plate
				break;
			}
		}
	}
	
	/*==============================================================
		PickupFood

		- Take the food off of the plate and recycle it back into
		  the pool to be used again later
		- Dynamically assign food items. They are not there all the
		  time
		- Except for sides. This can theoretically run out as well
		  if the level specifies it.

		ARGS:
		- FOODDEF food		: the food type setup
		RETURN:
		- void
	==============================================================*/
	public void PickupFood(FOODDEF food,SushiFoodItem selection)
	{
		// Sides never take a plate. Only their serving count drops, and only when the side can run
		// out.
		if (food.side)
		{
			if (food.can_run_out)
			{
				food.servings--;
			}
		}
		else
		{
			SushiFoodItem item;
			
			int count = getFoodItemCount();
			for (int i=0; i<count; i++)
			{
				item = getFoodItem(i);
				// Matches by reference. The plate is emptied and its marker shown again, so
				// FlagFoodAsReady can reuse it.
				if (item == selection)
				{
					item.mFood = null;
					item.SetItemVisibile(false, false, false, false);		// PickupFood
					item.ShowPlateMarker(true);
					break;
				}
			}
		}
	}
	
	/*==============================================================
		RefillFood

		- If there is room in the store, the food volume shall
		  be refreshed
		
		ARGS:
		- FOODDEF food		: the food type setup
		RETURN:
		- void
	==============================================================*/
	public void RefillFood(FOODDEF food)
	{
		SushiStore		sushi_store = SushiStore.instance;
		
		// Overwrites servings with the store's current amount for this food name rather than
		// adding to it.
		food.servings = sushi_store.GetStoreItem(food.name);
	}
#endregion

#region trash bin list
	/*==============================================================
		Getters and Setters (trash bins)
		
		- Keeps track of the generated trash bins
	==============================================================*/
	public int getTrashBinCount()
	{
		return trash_bins.Count;
	}
	
	public SushiTrashBin getTrashBin(int id)
	{
		return trash_bins[id];
	}
	
	public void addToTrashBins(SushiTrashBin item)
	{
		trash_bins.Add(item);
	}
	
	public void deleteFromTrashBins(SushiTrashBin item)
	{
		trash_bins.Remove(item);
	}
#endregion

#region check mark list
	/*==============================================================
		Getters and Setters (check marks)
		
		- Keeps track of the generated check marks
	==============================================================*/
	public int getCheckMarkCount()
	{
		return check_marks.Count;
	}
	
	public SushiCheckMark getCheckMark(int id)
	{
		return check_marks[id];
	}
	
	public void addToCheckMarks(SushiCheckMark item)
	{
		check_marks.Add(item);
	}
	
	public void deleteFromCheckMarks(SushiCheckMark item)
	{
		check_marks.Remove(item);
	}
#endregion
	
#region process_list
	public int getProcessorCount()
	{
		return processor_list.Count;
	}
	
	public JuiceProcess getProcessor(int id)
	{
		return processor_list[id];
	}
	
	public void addToProcessors(JuiceProcess item)
	{
		processor_list.Add(item);
	}
	
	public void deleteFromProcessors(JuiceProcess item)
	{
		processor_list.Remove(item);
	}
#endregion
	
#region customer menu generate
	/*==============================================================
		generateMenu
		
		- Every customer gets one
		- Must be childed to the Customer object
		- Menu prefab should be set up, so this and the bubble
		  should never change.
		- Set Specific links to use later
		
		ARGS:
		- customer : SushiCustomer  : parent
		RETURN:
		- void
	==============================================================*/
	public void generateMenu(SushiCustomer customer)
	{
		// Create the menu under the customer
		GameObject menu_object = (GameObject)Instantiate(MenuPrefab, customer.transform.position, Quaternion.identity);
		SushiMenu menu = menu_object.GetComponent<SushiMenu>();
		
		// The menu and customer are linked both ways, so the menu can reach its owner and the
		// customer its menu.
		menu.owner = customer;
		customer.mMenu = menu;
		
		// Make sure they are off and invisible
		customer.MenuObjectsActive(false,false,false);

		// Add to the system
		addToMenus(menu);
	}
	
	/*==============================================================
		generateRequestBubble

		- Every customer gets one
		- Must be childed to the Customer object
		- Bubble prefab should be set up, so this and the menu
		  should never change.
		- Set Specific links to use later

		ARGS:
		- customer : SushiCustomer  : parent
		RETURN:
		- void
	==============================================================*/
	public void generateRequestBubble(SushiCustomer customer)
	{
		// Create the bubble under the customer
		GameObject bubble_object = (GameObject)Instantiate(CustomerBubblePrefab, bubble_offset, Quaternion.identity);
		// The bubble is created at bubble_offset in world space and then moved under the customer
		// below, where the same offset becomes local.
		customer.mBubble = bubble_object.GetComponent<SushiBubble>();
		// The bubble prefab needs a child named CustomerRequest carrying a SushiRequest; without
		// it this line throws.
		customer.mRequest = ((Transform)customer.mBubble.transform.FindChild("CustomerRequest")).gameObject.GetComponent<SushiRequest>();
		// Renamed after the customer so that each bubble has its own name in the hierarchy.
		bubble_object.name = customer.name+"_bubble";
		
		// Make it show up on the right layer when put onto the customer
		customer.mRequest.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		// Parent the bubble to the customer
		ConnectObjectToParent(customer.mBubble.transform,customer.transform,bubble_offset,Quaternion.identity,bubble_scale);
	}
#endregion
	
	// this find the info in the Sushi Info database
	public FOODDEF FindFoodInfo(string selection)
	{
		// Returns the first food info whose name matches exactly, or null when none does.
		SushiInfo sushi_info = SushiInfo.instance;
		FOODDEF		info = null;

		int count = sushi_info.FoodInfoCount();
		for(int i=0; i<count; i++)
		{
			if (sushi_info.FoodInfoItem(i).name == selection)
			{
				info = sushi_info.FoodInfoItem(i);
				break;
			}
		}

		return info;
	}

#region sushi chef work schedule list
	public int getSushiScheduleCount()
	{
		return chef_schedule_sushi.Count;
	}
	
	public SCHEDULEDEF getSushiSchedule(int id)
	{
		return chef_schedule_sushi[id];
	}
	
	public void addToSushiSchedule(SCHEDULEDEF item)
	{
		chef_schedule_sushi.Add(item);
	}
	
	public void deleteFromSushiSchedule(SCHEDULEDEF item)
	{
		chef_schedule_sushi.Remove(item);
	}
#endregion

#region teppan chef work schedule list
	public int getTeppanScheduleCount()
	{
		return chef_schedule_teppan.Count;
	}
	
	public SCHEDULEDEF getTeppanSchedule(int id)
	{
		return chef_schedule_teppan[id];
	}
	
	public void addToTeppanSchedule(SCHEDULEDEF item)
	{
		chef_schedule_teppan.Add(item);
	}
	
	public void deleteFromTeppanSchedule(SCHEDULEDEF item)
	{
		chef_schedule_teppan.Remove(item);
	}
#endregion

#region waiter work schedule list
	public int getWaiterScheduleCount()
	{
		return chef_schedule_waiter.Count;
	}
	
	public SCHEDULEDEF getWaiterSchedule(int id)
	{
		return chef_schedule_waiter[id];
	}
	
	public void addToWaiterSchedule(SCHEDULEDEF item)
	{
		chef_schedule_waiter.Add(item);
	}
	
	public void deleteFromWaiterSchedule(SCHEDULEDEF item)
	{
		chef_schedule_waiter.Remove(item);
	}
#endregion
	
	// Use this to connect game objects to their appropriate vertex
	public void ConnectObjectToParent(Transform child, Transform parent, Vector3 offset, Quaternion rotation, Vector3 scale)
	{
		// The parent is set first, so the offset and scale that follow are local to the new
		// parent. The rotation is set in world space.
		child.parent = parent;
		child.localPosition = offset;
		child.rotation = rotation;
		child.localScale = scale;
	}
	
	/// <summary>
	/// Attaches a mark to the newest sushi schedule entry, so it must be called after that entry is
	/// added and while the schedule is not empty.
	/// </summary>
	public void CreateSushiCheckMark(GameObject game_object, Vector3 offset)
	{
		// Index of the newest entry; an empty schedule gives -1, which throws below.
		int list_count = getSushiScheduleCount()-1;
		GameObject markerClone = (GameObject)Instantiate(CheckMarkObject, Vector3.zero, Quaternion.identity);
		chef_schedule_sushi[list_count].checkmark = markerClone.GetComponent<SushiCheckMark>();
		PackedSprite sprite = markerClone.GetComponent<PackedSprite>();
		sprite.PlayAnim("Chef");

		// set the initial position to the transformation matrix using parenting
		markerClone.transform.localPosition = game_object.transform.position + offset;
		// The mark points back to its job, which lets UpdateCheckMarks find marks whose job has
		// been removed.
		chef_schedule_sushi[list_count].checkmark.schedule = chef_schedule_sushi[list_count];
		// xpos and zpos keep the unshifted spot. UpdateCheckMarks adds its offsets to them, so
		// repeated updates do not pile up.
		chef_schedule_sushi[list_count].checkmark.xpos = markerClone.transform.localPosition.x;
		chef_schedule_sushi[list_count].checkmark.zpos = markerClone.transform.localPosition.z;
		chef_schedule_sushi[list_count].checkmark.mObject = markerClone;
		chef_schedule_sushi[list_count].checkmark.mParent = game_object;
		addToCheckMarks(chef_schedule_sushi[list_count].checkmark);

		// Update the position and label indexes
		UpdateCheckMarks(true);
	}
	
	/// <summary>
	/// Same as the sushi version for the teppan schedule; the teppan flag makes UpdateCheckMarks
	/// number this mark in the teppan sequence.
	/// </summary>
	public void CreateTeppanCheckMark(GameObject game_object, Vector3 offset)
	{
		int list_count = getTeppanScheduleCount()-1;
		GameObject markerClone = (GameObject)Instantiate(CheckMarkObject, Vector3.zero, Quaternion.identity);
		chef_schedule_teppan[list_count].checkmark = markerClone.GetComponent<SushiCheckMark>();
		PackedSprite sprite = markerClone.GetComponent<PackedSprite>();
		sprite.PlayAnim("Dessert");

		// set the initial position to the transformation matrix using parenting
		markerClone.transform.localPosition = game_object.transform.position + offset;
		chef_schedule_teppan[list_count].checkmark.schedule = chef_schedule_teppan[list_count];
		chef_schedule_teppan[list_count].checkmark.teppan = true;
		chef_schedule_teppan[list_count].checkmark.xpos = markerClone.transform.localPosition.x;
		chef_schedule_teppan[list_count].checkmark.zpos = markerClone.transform.localPosition.z;
		chef_schedule_teppan[list_count].checkmark.mObject = markerClone;
		chef_schedule_teppan[list_count].checkmark.mParent = game_object;
		addToCheckMarks(chef_schedule_teppan[list_count].checkmark);

		// Update the position and label indexes
		UpdateCheckMarks(true);
	}
	
	/// <summary>
	/// Same as the sushi version for the waiter schedule; the waiter flag makes UpdateCheckMarks
	/// number this mark in the waiter sequence.
	/// </summary>
	public void CreateWaiterCheckMark(GameObject game_object, Vector3 offset)
	{
		int list_count = getWaiterScheduleCount()-1;
		GameObject markerClone = (GameObject)Instantiate(CheckMarkObject, Vector3.zero, Quaternion.identity);
		chef_schedule_waiter[list_count].checkmark = markerClone.GetComponent<SushiCheckMark>();
		PackedSprite sprite = markerClone.GetComponent<PackedSprite>();
		sprite.PlayAnim("Waiter");
		
		// set the initial position to the transformation matrix using parenting
		markerClone.transform.localPosition = game_object.transform.position + offset;
		chef_schedule_waiter[list_count].checkmark.schedule = chef_schedule_waiter[list_count];
		chef_schedule_waiter[list_count].checkmark.waiter = true;
		chef_schedule_waiter[list_count].checkmark.xpos = markerClone.transform.localPosition.x;
		chef_schedule_waiter[list_count].checkmark.zpos = markerClone.transform.localPosition.z;
		chef_schedule_waiter[list_count].checkmark.mObject = markerClone;
		chef_schedule_waiter[list_count].checkmark.mParent = game_object;
		addToCheckMarks(chef_schedule_waiter[list_count].checkmark);
		
		// Update the position and label indexes
		UpdateCheckMarks(true);
	}
	
	/// <summary>
	/// When skip_delete is false, first destroys marks not held by any entry in the three
	/// schedules. It then relabels every remaining mark and spreads marks that share a parent so
	/// they do not overlap.
	/// </summary>
	public void UpdateCheckMarks(bool skip_delete)
	{
		int count;
		
		// Blow up any invalid checkmarks - from removal of schedules maybe
		if (!skip_delete)
		{
			count = getCheckMarkCount();
			// Walks backwards so that removing a mark does not skip the next one.
			for (int i=count-1; i >= 0; i--)
			{
				bool found = false;
				SushiCheckMark marker = getCheckMark(i);
				int count2 = getSushiScheduleCount();
				for (int j=0; j<count2; j++)
				{
					SCHEDULEDEF sched = getSushiSchedule(j);
					SushiCheckMark marker2 = sched.checkmark;
					if (marker2 != null && marker2 == marker)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					int count3 = getTeppanScheduleCount();
					for (int j=0; j<count3; j++)
					{
						SCHEDULEDEF sched = getTeppanSchedule(j);
						SushiCheckMark marker2 = sched.checkmark;
						if (marker2 != null && marker2 == marker)
						{
							found = true;
							break;
						}
					}
				}
				if (!found)
				{
					int count3 = getWaiterScheduleCount();
					for (int j=0; j<count3; j++)
					{
						SCHEDULEDEF sched = getWaiterSchedule(j);
						SushiCheckMark marker2 = sched.checkmark;
						if (marker2 != null && marker2 == marker)
						{
							found = true;
							break;
						}
					}
				}
				if (!found)
				{
					deleteFromCheckMarks(marker);
					Destroy(marker.gameObject);
				}
			}
		}
		
		// Find all to update if any
		List<MARKERDEF> markers = new List<MARKERDEF>();
		// Each role numbers its marks 1, 2, 3 and so on, in the order they appear in check_marks.
		int sushi_counting = 1;
		int teppan_counting = 1;
		int waiter_counting = 1;
		count = getCheckMarkCount();
		for (int i=0; i<count; i++)
		{
			SushiCheckMark marker = getCheckMark(i);
			MARKERDEF info = null;
			bool found = false;
			// Finds the record for this mark's parent, or starts one at 0. Each mark on the same
			// parent then shifts 3 units further along x.
			for (int j=0; j<markers.Count; j++)
			{
				if (markers[j].parent == marker.mParent)
				{
					info = markers[j];
					info.count++;
					found = true;
				}
			}
			if (!found)
			{
				info = new MARKERDEF(marker.mParent,0);
				markers.Add(info);
			}
			
			if (marker.waiter)
			{
				marker.mText.Text = ""+waiter_counting;

				Vector3 pos = marker.mObject.transform.localPosition;
				// For example, the third sushi mark that is also the second on its parent shows 3,
				// sits at xpos + 3 and at zpos + 0.6.
				pos.x = marker.xpos + (3*info.count);
				pos.z = marker.zpos + (0.2f * waiter_counting);
				marker.mObject.transform.localPosition = pos;

				waiter_counting++;
			}
			else if (marker.teppan)
			{
				marker.mText.Text = ""+teppan_counting;

				Vector3 pos = marker.mObject.transform.localPosition;
				pos.x = marker.xpos + (3*info.count);
				pos.z = marker.zpos + (0.2f * teppan_counting);
				marker.mObject.transform.localPosition = pos;

				teppan_counting++;
			}
			else
			{
				marker.mText.Text = ""+sushi_counting;

				Vector3 pos = marker.mObject.transform.localPosition;
				pos.x = marker.xpos + (3*info.count);
				pos.z = marker.zpos + (0.2f * sushi_counting);
				marker.mObject.transform.localPosition = pos;

				sushi_counting++;
			}
		}
	}
	
	public int getCompletedTaskCount(int type)
	{
		return completed_tasks[type].Count;
	}
	
	public COMPLETEDDEF getCompletedTask(int type,int id)
	{
		return completed_tasks[type][id];
	}
	
	/// <summary>
	/// Does nothing unless the current level has combos active. Otherwise it keeps at most one
	/// earlier task per list and compares the new task with it.
	/// </summary>
	public void addToCompletedTasks(int type,COMPLETEDDEF item)
	{
		SushiLevelDef lvl_def = SushiLevelDef.instance;
		SushiInit init = SushiInit.instance;
		GameAudio game_audio = GameAudio.instance;
		GlobalData global_data = GlobalData.instance;
		TextRef txt_ref = TextRef.instance;
		
		SushiManager.GENINFODEF level_info = lvl_def.GetLevelInfo(init.GetCurrentLevel());
		
		if (level_info.combos_active)
		{
			item.time = global_data.getDayTime();
			// An empty list just stores the task, which becomes the first half of a possible
			// combo.
			if (getCompletedTaskCount(type) == 0)
			{
				completed_tasks[type].Add(item);
			}
			else if (item.type != completed_tasks[type][0].type)
			{
				// A task of a different ScheduleType replaces the stored one and starts a new
				// chain.
				completed_tasks[type].RemoveAt(0);
				completed_tasks[type].Add(item);
			}
			else
			{
				// Two tasks in a row of the same type can earn a combo, but only when that type is
				// deliverfood or pickuptip.
				if (item.type == ScheduleType.deliverfood || item.type == ScheduleType.pickuptip)	// combo between these 2
				{
					// diff is the stored task's time minus the new task's time; a combo is awarded
					// when it is 40 or less. For example, 300 and then 270 give 30.
					int diff = -(item.time-completed_tasks[type][0].time);

					if (diff <= 40)
					{
						int level_num = init.GetCurrentLevel();
						
						// award the combo
						AwardBonus("Combo", new Vector3(0,0,20));
						lvl_def.UpdateStatus(level_num,"Earnings",combo_bonus);
						lvl_def.UpdateStatus(level_num,"Combos",1);		// number of combos used
						game_audio.Play2DSound("Bonus",1.0f);
					}
				}
				
				// After a same-type pair, the list is emptied whether or not a combo was paid, so
				// the next task starts a new chain.
				completed_tasks[type].Clear();
			}
		}
	}
	
	public void AwardBonus(string text, Vector3 position)
	{
		// z is always forced to 20, whatever z the caller passed.
		position.z = 20;
		GameObject textClone = (GameObject)Instantiate(BonusTextPrefab,position, Quaternion.identity);
		PackedSprite sprite = textClone.GetComponent<PackedSprite>();
		sprite.PlayAnim(text);
	}
	
	private StoryLineReward mStoryLineReward = null;
	/// <summary>
	/// Looks up the reward object on first use and keeps it, then plays a fanfare before showing
	/// the award.
	/// </summary>
	public void DisplayStoryLineReward(float y, float z, string anim, string text)
	{
		if (mStoryLineReward == null)
		{
			mStoryLineReward = StoryLineReward.instance;
		}
		GameAudio game_audio = GameAudio.instance;
		game_audio.Play2DSound("Fanfare",1.0f);
		
		mStoryLineReward.DisplayStoryLineAward(y,z,anim,text);
	}

	/// <summary>
	/// Uses the cached reward, so DisplayStoryLineReward must have run first; before that the field
	/// is null.
	/// </summary>
	public void HideStoryLineAward()
	{
		mStoryLineReward.HideStoryLineAward();
	}

	/// <summary>
	/// Reports finished when no story-line reward has been shown yet.
	/// </summary>
	public bool StoryLineRewardComplete()
	{
		bool finished = true;
		if (mStoryLineReward != null)
		{
			finished = mStoryLineReward.PresentStoryLineComplete();
		}
		return finished;
	}
	
	private Vector3		questaward_position;
	
	public void SetQuestAwardPosition(Vector3 pos)
	{
		questaward_position = pos;
	}

	private QuestReward			mQuestAward = null;
	/// <summary>
	/// Caches QuestReward.instance on first use, like the story-line reward.
	/// </summary>
	public void DisplayQuestAward(Vector3 questPos,Vector3 textPos,Vector3 btnPos,string anim,string print)
	{
		// Quest Award
		if (mQuestAward == null)
		{
			mQuestAward = QuestReward.instance;
		}
		Debug.Log("DisplayQuestAward " + anim);
		GameAudio game_audio = GameAudio.instance;
		game_audio.Play2DSound("Fanfare",1.0f);
		
		mQuestAward.DisplayQuestAward(questPos,textPos,btnPos,anim,print);
	}

	public GameObject	questRewardPrefab;
	/// <summary>
	/// Needs DisplayQuestAward to have run first. It lowers the award by 40 in y, sets the fade
	/// depth, spawns the quest reward prefab near the camera plane and starts the menu's
	/// after-quest effects.
	/// </summary>
	public void HideQuestAward()
	{
		mQuestAward.HideQuestAward(new Vector3(mQuestAward.transform.position.x, mQuestAward.transform.position.y-40, mQuestAward.transform.position.z), 10.0f, 20.0f);
		// play the fade
		ScreenFade fader = ScreenFade.instance;
		fader.SetScreenDepth(new Vector3(0,0,1));
		Instantiate(questRewardPrefab, new Vector3(0,1,-2), Quaternion.identity);
		
		// Convert items at the appropriate time in SushiGameMenu ShowAfterQuestEffects
		SushiGameMenu menu_system = SushiGameMenu.instance;
		menu_system.ShowAfterQuestEffects();
	}
	
	/// <summary>
	/// Reports finished when no quest award has been shown.
	/// </summary>
	public bool QuestAwardComplete()
	{
		bool finished = true;
		if (mQuestAward != null)
		{
			finished = mQuestAward.PresentQuestComplete();
		}
		return finished;
	}

	private Vector3		gift_position;
	public void SetGiftPosition(Vector3 pos)
	{
		gift_position = pos;
	}
	
	SushiGift mSushiGift = null;
	/// <summary>
	/// The gift's position is set only once, on first lookup; later calls reuse whatever position
	/// it has.
	/// </summary>
	public void DisplayGift(string name,string text)
	{
		if (mSushiGift == null)
		{
			mSushiGift = SushiGift.instance;
			mSushiGift.transform.localPosition = new Vector3(0,24,-93);
		}
		mSushiGift.NewDisplayGift(name,text);	// will display off any player data gift decision
	}

	// Queue up the customers and assign them to the available level queue
	private void InitCustomerColors(GENINFODEF info)
	{
		// Fills one colour per customer: all reds first, then blue, green, yellow, purple and
		// orange. Any remaining customers get a random colour. For example, red 2 and blue 1 with
		// 5 customers give Red, Red, Blue and two random picks.
		string type;
		int count;
		RandomGen randomizer = RandomGen.instance;
		available_colors.Clear();
		
		// Grab the colors and number
		uint red = info.red;
		uint blue = info.blue;
		uint green = info.green;
		uint yellow = info.yellow;
		uint purple = info.purple;
		uint orange = info.orange;
		
		count = info.count;
		for (int i=0; i<count; i++)
		{
			if (red>0)
			{
				type = "Red";
				red--;
			}
			else if (blue>0)
			{
				type = "Blue";
				blue--;
			}
			else if (green>0)
			{
				type = "Green";
				green--;
			}
			else if (yellow>0)
			{
				type = "Yellow";
				yellow--;
			}
			else if (purple>0)
			{
				type = "Purple";
				purple--;
			}
			else if (orange>0)
			{
				type = "Orange";
				orange--;
			}
			else
			{
				SushiInfo sushi_info = SushiInfo.instance;
				if (sushi_info.JuiceGameActive)
				{
					type = customer_colors[randomizer.GetRandom(0,3)];
				}
				else
				{
					type = customer_colors[randomizer.GetRandom(0,3)];
				}
			}
			available_colors.Add(type);
		}
	}
	
	/// <summary>
	/// Picks a random remaining entry and removes it, so over a level each colour is used once.
	/// Calls must not exceed the number of entries built.
	/// </summary>
	public string ChooseCustomerColor()
	{
		RandomGen randomizer = RandomGen.instance;
		int choose = (int)randomizer.GetRandom(0,(uint)(available_colors.Count-1));
		string type = available_colors[choose];
		available_colors.RemoveAt(choose);
		
		return type;
	}
	
	/// <summary>
	/// Picks from the two entries each time and removes nothing, so there is no limit on calls.
	/// </summary>
	public string ChooseSex()
	{
		RandomGen randomizer = RandomGen.instance;
		uint choose = randomizer.GetRandom(0,(uint)(available_sex.Length-1));

		return available_sex[choose];
	}
	
	// change table colors, 0 is standard
	private void InitChairColors(GENINFODEF info)
	{
		// Builds two pools: sushi_count sushi chair colours and dessert_count dessert chair
		// colours. Both use the fixed red, blue, green, yellow order first.
		GameGlobals global_game = GameGlobals.instance;
		int count;
		string type;
		RandomGen randomizer = RandomGen.instance;
		available_sushi_colors.Clear();

		// Grab the colors and number
		uint red = info.sushi_red;
		uint blue = info.sushi_blue;
		uint green = info.sushi_green;
		uint yellow = info.sushi_yellow;
		
		count = (int)info.sushi_count;
		for (int i=0; i<count; i++)
		{
			if (red>0)
			{
				type = "Red";
				red--;
			}
			else if (blue>0)
			{
				type = "Blue";
				blue--;
			}
			else if (green>0)
			{
				type = "Green";
				green--;
			}
			else if (yellow>0)
			{
				type = "Yellow";
				yellow--;
			}
			else
			{
				// Without the chair upgrade, extra sushi chairs get Normal; with it they get a
				// random colour.
				if (global_game.GetSushiAvailable("SushiChairUpgrade") == 0)
				{
					type = "Normal";
				}
				else
				{
					type = customer_colors[randomizer.GetRandom(0,3)];
				}
			}
			available_sushi_colors.Add(type);
		}
		
		// Extra dessert chairs always get Normal, with no upgrade check.
		available_dessert_colors.Clear();

		// Grab the colors and number
		red = info.dessert_red;
		blue = info.dessert_blue;
		green = info.dessert_green;
		yellow = info.dessert_yellow;
		
		count = (int)info.dessert_count;
		for (int i=0; i<count; i++)
		{
			if (red>0)
			{
				type = "Red";
				red--;
			}
			else if (blue>0)
			{
				type = "Blue";
				blue--;
			}
			else if (green>0)
			{
				type = "Green";
				green--;
			}
			else if (yellow>0)
			{
				type = "Yellow";
				yellow--;
			}
			else
			{
				type = "Normal";
			}
			available_dessert_colors.Add(type);
		}
	}
	
	/// <summary>
	/// Draws from the dessert pool for teppan chairs and the sushi pool otherwise, removing the
	/// colour it returns. The chosen pool must not be empty.
	/// </summary>
	public string ChooseChairColor(bool teppan)
	{
		int choose;
		string type;
		RandomGen randomizer = RandomGen.instance;
		
		if (teppan)
		{
			choose = (int)randomizer.GetRandom(0,(uint)(available_dessert_colors.Count-1));
			type = available_dessert_colors[choose];
			available_dessert_colors.RemoveAt(choose);
		}
		else
		{
			choose = (int)randomizer.GetRandom(0,(uint)(available_sushi_colors.Count-1));
			type = available_sushi_colors[choose];
			available_sushi_colors.RemoveAt(choose);
		}
		
		return type;
	}

	/// <summary>
	/// Builds one side flag per customer. A positive sushi_sides_available gives exactly that many
	/// true, zero gives none, and a negative value decides each customer at random.
	/// </summary>
	private void InitSideSelection(GENINFODEF info)
	{
		bool side;
		RandomGen randomizer = RandomGen.instance;
		available_sides.Clear();
		
		int count = info.sushi_sides_available;
		for (int i=0; i<info.count; i++)
		{
			if (count > 0)
			{
				side = true;
				count--;
			}
			else if (count < 0)
			{
				// Dividing by 50 scales the draw to about 0 to 99, and 66 or below means a side,
				// roughly two chances in three.
				uint rand1 = randomizer.GetRandom(0,4999) / 50;
				if (rand1 <= 66)
				{
					side = true;
				}
				else
				{
					side = false;
				}
			}
			else
			{
				side = false;
			}
			
			available_sides.Add(side);
		}
	}
	
	/// <summary>
	/// Draws and removes one flag at random. Calls must not exceed the number of customers in the
	/// level.
	/// </summary>
	public bool GetSideSelection()
	{
		RandomGen randomizer = RandomGen.instance;
		int choose = (int)randomizer.GetRandom(0,(uint)(available_sides.Count-1));
		bool type = available_sides[choose];
		available_sides.RemoveAt(choose);
		
		return type;
	}
	
	/// <summary>
	/// True as soon as any seated customer's request matches the base dish, process and topping;
	/// with no one seated it is false.
	/// </summary>
	public bool CheckFoodCombination(string basedish, int process, string topping)
	{
		bool result = false;
		
		// Test for food item
		int count = getSitOnSeatCount();
		for (int i=0; i<count; i++)
		{
			SushiCustomer customer = getSitOnSeatCustomer(i);
			if (customer.CompareFoodRequest(basedish,process,topping))
			{
				result = true;
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// A toaster processes only Donuts, and a blender only the five listed fruits; anything else
	/// returns false.
	/// </summary>
	public bool CheckProccessing(JuiceProcess process, FOODDEF food)
	{
		bool found = false;
		if ((process.toaster && food.name == "Donuts") ||
			(!process.toaster && (food.name == "Orange" || food.name == "Strawberry" || food.name == "Apple" || food.name == "Grape" || food.name == "Pineapple")))
		{
			found = true;
		}
		return found;
	}

	/*==============================================================
		AnyoneWaiting
		
		- See if any waiting positions are in use

		ARGS:
		- none
		RETURN: bool		: waiting people
	==============================================================*/
	public bool AnyoneWaiting()
	{
		// True while at least one wait spot has a customer id.
		bool want_food = false;
		
		// Look for a position info that is assigned to someone
		for (int i=0; i<wait_pos_info.Length; i++)
		{
			if (wait_pos_info[i].id != -1)
			{
				want_food = true;
				break;
			}
		}
		
		return want_food;
	}

	/*==============================================================
		ChooseWaitPosition
		
		- Find an empty slot to place a customer waiting for food
		- positions are assigned according to the customer
		
		ARGS:
		- id : int  		: customers id
		- vec : Vector3  	: prefab position to change
		RETURN: (bool)		: found position matching criteria
	==============================================================*/
	public bool ChooseWaitPosition(int id,ref Vector3 vec)
	{
		// Takes the first free spot in array order and writes its position into vec. When every
		// spot is taken it returns false and leaves vec unchanged. The id is not checked for an
		// existing spot, so one id can hold two spots.
		bool found = false;
		
		// Look for a position info that is not assigned to anyone
		for (int i=0; i<wait_pos_info.Length; i++)
		{
			if (wait_pos_info[i].id == -1)
			{
				vec = wait_pos_info[i].pos;
				wait_pos_info[i].id = id;
				found = true;
				break;
			}
		}
		
		return found;
	}
	
	/*==============================================================
		FreeUpWaitPosition
		
		- Find the position by the id and free it up so the
		  system can allow someone to move there
		- This is a fixed position and the system is generic
		  so we can pull out the customer list in the future
		
		ARGS:
		- id : int  		: customer assigned id
		RETURN: void
	==============================================================*/
	public void FreeUpWaitPosition(int id)
	{
		// Frees only the first spot holding this id; an id that holds no spot changes nothing.
		for (int i=0; i<wait_pos_info.Length; i++)
		{
			if (wait_pos_info[i].id == id)
			{
				wait_pos_info[i].id = -1;
				break;
			}
		}
	}

	/*==============================================================
		ChefsHandsFull
		
		- Determines if the chef currently has something in
		  each hand
		
		ARGS:
		- ChefType type	: chef in question
		RETURN: int		: 0, 1 or 2 for both hands
	==============================================================*/
	public int ChefsHandsFull(SushiChef.ChefType type)
	{
		// Counts the filled hands of the first chef of this type: 0, 1 or 2. It returns 0 when no
		// chef of that type is listed.
		int result = 0;
		int count = getChefCount();
		for(int i=0; i<count; i++)
		{
			SushiChef chef = getChef(i);
			if (chef.mChefType == type)
			{
				if (chef.left_hand != null)
				{
					result++;
				}
				if (chef.right_hand != null)
				{
					result++;
				}
				// Later chefs of the same type are never checked.
				break;	// no need to look around for more, only one each type
			}
		}
		
		return result;
	}
}
