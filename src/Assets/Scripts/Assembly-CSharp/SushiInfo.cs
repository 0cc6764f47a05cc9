/*
 * Holds two fixed sets of layout and item tables, one for the sushi game and one for the juice
 * game, and returns entries from whichever set the JuiceGameActive flag selects. Awake publishes
 * the component through the static instance field, so other code reaches the tables through
 * SushiInfo.instance once Awake has run. Each Count method and its matching item getter read the
 * flag again on every call, so a loop over a table gives consistent results only if the flag stays
 * the same for the whole loop. The tables are built by field initializers and read by plain array
 * indexing.
 */
using UnityEngine;

public class SushiInfo : MonoBehaviour
{
	/// <summary>
	/// Overwrites the static instance with this component every time Awake runs, so if more than
	/// one SushiInfo wakes, instance points to the one that woke last.
	/// </summary>
	private void Awake()
	{
		SushiInfo.instance = this;
	}

	/// <summary>
	/// Returns the length of the food table the flag selects. Both food tables hold eleven entries,
	/// so the result is 11 in either mode.
	/// </summary>
	public int FoodInfoCount()
	{
		return (!this.JuiceGameActive) ? this.foodinfo.Length : this.juiceinfo.Length;
	}

	/// <summary>
	/// Indexes the same table that FoodInfoCount measures. An index outside 0 to Count-1, including
	/// a negative one, makes the array access throw IndexOutOfRangeException instead of returning a
	/// default entry.
	/// </summary>
	public SushiManager.FOODDEF FoodInfoItem(int index)
	{
		return (!this.JuiceGameActive) ? this.foodinfo[index] : this.juiceinfo[index];
	}

	/// <summary>
	/// The two make tables differ in size: four entries in sushi mode and five in juice mode. If a
	/// count of 5 is taken in juice mode and the flag is then turned off, index 4 passed to
	/// MakeFoodInfoItem throws.
	/// </summary>
	public int MakeFoodInfoCount()
	{
		return (!this.JuiceGameActive) ? this.makefoodinfo.Length : this.makejuiceinfo.Length;
	}

	/// <summary>
	/// In juice mode, index 4 is the only entry flagged true, and it carries the name Tea and
	/// ChefType.Teppan. Indices 0 to 3 in both modes carry an empty string and ChefType.Sushi.
	/// </summary>
	public SushiFood.MAKEFOODDEF MakeFoodInfoItem(int index)
	{
		return (!this.JuiceGameActive) ? this.makefoodinfo[index] : this.makejuiceinfo[index];
	}

	/// <summary>
	/// Both counter tables hold eleven entries, and their names match the names in the food table
	/// of the same mode.
	/// </summary>
	public int CounterInfoCount()
	{
		return (!this.JuiceGameActive) ? this.sushicounterinfo.Length : this.juicecounterinfo.Length;
	}

	/// <summary>
	/// The counter tables list their names in a different order from the food tables. For example,
	/// index 0 is Lobster here but Clam in the sushi food table, so the same index in FoodInfoItem
	/// and CounterInfoItem need not name the same item.
	/// </summary>
	public SushiCounter.COUNTERDEF CounterInfoItem(int index)
	{
		return (!this.JuiceGameActive) ? this.sushicounterinfo[index] : this.juicecounterinfo[index];
	}

	/// <summary>
	/// Returns 9 in sushi mode and 5 in juice mode.
	/// </summary>
	public int ChairInfoCount()
	{
		return (!this.JuiceGameActive) ? this.sushichairinfo.Length : this.juicechairinfo.Length;
	}

	/// <summary>
	/// In sushi mode, indices 0 to 4 carry false and indices 5 to 8 carry true. Every juice chair
	/// carries true.
	/// </summary>
	public SushiChair.CHAIRDEF ChairInfoItem(int index)
	{
		return (!this.JuiceGameActive) ? this.sushichairinfo[index] : this.juicechairinfo[index];
	}

	/// <summary>
	/// Writes the x and y of queue slot id through the out parameters, reading from whichever
	/// five-entry table the flag picks, so id must be 0 to 4. For id 2, sushi mode gives (-80, -80)
	/// and juice mode gives (-120, 80). Sushi slots step x by -20 and alternate y between -80 and
	/// -74, while juice slots keep x at -120 and step y by 10.
	/// </summary>
	public void SetCustomerInlineInfo(out float xpos, out float ypos, int id)
	{
		if (this.JuiceGameActive)
		{
			xpos = this.juice_inline_pos[id].x;
			ypos = this.juice_inline_pos[id].y;
		}
		else
		{
			xpos = this.sushi_inline_pos[id].x;
			ypos = this.sushi_inline_pos[id].y;
		}
	}

	/// <summary>
	/// This getter has no matching count method. Each chef table holds three entries, so index must
	/// be 0 to 2. Each CHEFDEF is built from ten CHEFITEMDEF values.
	/// </summary>
	public SushiChef.CHEFDEF GetChefInfo(int index)
	{
		return (!this.JuiceGameActive) ? this.sushi_chefinfo[index] : this.juice_chefinfo[index];
	}

	/// <summary>
	/// Returns 3 in sushi mode, one entry for each of Sushi, Teppan and Waiter, and 1 in juice
	/// mode.
	/// </summary>
	public int TrashInfoCount()
	{
		return (!this.JuiceGameActive) ? this.sushi_trashinfo.Length : this.juice_trashinfo.Length;
	}

	/// <summary>
	/// In juice mode only index 0 is valid, so indices 1 and 2, which work in sushi mode, throw.
	/// </summary>
	public SushiTrash.TRASHDEF GetTrashInfo(int index)
	{
		return (!this.JuiceGameActive) ? this.sushi_trashinfo[index] : this.juice_trashinfo[index];
	}

	/// <summary>
	/// Returns 0 in sushi mode because sushi_processorinfo is an empty array, and 6 in juice mode.
	/// </summary>
	public int ProcessorInfoCount()
	{
		return (!this.JuiceGameActive) ? this.sushi_processorinfo.Length : this.juice_processorinfo.Length;
	}

	/// <summary>
	/// In sushi mode every index throws, because that table is empty. A loop bounded by
	/// ProcessorInfoCount never calls this getter in that mode.
	/// </summary>
	public JuiceProcess.PROCESSDEF GetProcessorInfo(int index)
	{
		return (!this.JuiceGameActive) ? this.sushi_processorinfo[index] : this.juice_processorinfo[index];
	}

	/// <summary>
	/// Null until some SushiInfo runs Awake. Within this class, Awake is the only place that
	/// assigns it.
	/// </summary>
	public static SushiInfo instance;
	public static class FOODPROCESS { public const uint none = 0; }	// "no process" value of SHOPPINGDEF.process / SushiFoodItem.processed

	/// <summary>
	/// False selects the sushi tables and true selects the juice tables. Because it is a public
	/// field that every accessor rereads, a change takes effect on the very next call.
	/// </summary>
	public bool JuiceGameActive;

	/// <summary>
	/// Eleven sushi foods. The five seafood entries have their second bool false and fourth bool
	/// true, while Rice, Salad, Sake, Pie, Ice Cream and Tea flip both of those bools. Only the
	/// first seven entries use ChefType.Sushi.
	/// </summary>
	private SushiManager.FOODDEF[] foodinfo = new SushiManager.FOODDEF[]
	{
		new SushiManager.FOODDEF("Clam", SushiChef.ChefType.Sushi, false, false, false, true, 0, "LOC_Customer4", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Fish", SushiChef.ChefType.Sushi, false, false, false, true, 0, "LOC_Customer5", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Shrimp", SushiChef.ChefType.Sushi, false, false, false, true, 0, "LOC_Customer3", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Crab", SushiChef.ChefType.Sushi, false, false, false, true, 0, "LOC_Customer2", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Lobster", SushiChef.ChefType.Sushi, false, false, false, true, 0, "LOC_Customer1", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Rice", SushiChef.ChefType.Sushi, false, true, false, false, 0, "LOC_SushiSides", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Salad", SushiChef.ChefType.Sushi, false, true, false, false, 0, "LOC_SushiSides", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Sake", SushiChef.ChefType.Teppan, false, true, false, false, 0, "Track5_04", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Pie", SushiChef.ChefType.Teppan, false, true, false, false, 0, "Track5_04", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Ice Cream", SushiChef.ChefType.Teppan, false, true, false, false, 0, "Track5_04", false, false, false, true, 0, 0),
		new SushiManager.FOODDEF("Tea", SushiChef.ChefType.Waiter, false, true, false, false, 0, "Track4_12", false, false, false, true, 0, 0)
	};

	/// <summary>
	/// Four sushi make slots at a fixed z of 75. From one slot to the next, x rises by 1 and y
	/// falls by 20.
	/// </summary>
	private SushiFood.MAKEFOODDEF[] makefoodinfo = new SushiFood.MAKEFOODDEF[]
	{
		new SushiFood.MAKEFOODDEF(new Vector3(57.25f, 30f, 75f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(58.25f, 10f, 75f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(59.25f, -10f, 75f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(60.25f, -30f, 75f), false, string.Empty, SushiChef.ChefType.Sushi)
	};

	/// <summary>
	/// In the five seafood counters, the bool after the null is false. In the other six it is true,
	/// and those six split further: Rice and Salad set the bool right after ChefType, Sake, Pie and
	/// Ice Cream set the next one, and Tea sets neither. The Teppan and Waiter counters scale to
	/// 0.8, and the others use Vector3.one.
	/// </summary>
	private SushiCounter.COUNTERDEF[] sushicounterinfo = new SushiCounter.COUNTERDEF[]
	{
		new SushiCounter.COUNTERDEF("Lobster", new Vector3(78f, 3f, 70f), null, false, SushiChef.ChefType.Sushi, false, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Crab", new Vector3(80f, -12f, 70f), null, false, SushiChef.ChefType.Sushi, false, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Shrimp", new Vector3(82f, -27f, 70f), null, false, SushiChef.ChefType.Sushi, false, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Clam", new Vector3(84f, -42f, 70f), null, false, SushiChef.ChefType.Sushi, false, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Fish", new Vector3(86f, -58f, 70f), null, false, SushiChef.ChefType.Sushi, false, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Rice", new Vector3(119.5f, -74f, 45f), null, true, SushiChef.ChefType.Sushi, true, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Salad", new Vector3(89f, -74.5f, 45f), null, true, SushiChef.ChefType.Sushi, true, false, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Sake", new Vector3(-29.5f, 38f, 92f), null, true, SushiChef.ChefType.Teppan, false, true, false, new Vector3(0.8f, 0.8f, 0.8f)),
		new SushiCounter.COUNTERDEF("Pie", new Vector3(-53f, 35f, 92f), null, true, SushiChef.ChefType.Teppan, false, true, false, new Vector3(0.8f, 0.8f, 0.8f)),
		new SushiCounter.COUNTERDEF("Ice Cream", new Vector3(-40.25f, 50f, 94f), null, true, SushiChef.ChefType.Teppan, false, true, false, new Vector3(0.8f, 0.8f, 0.8f)),
		new SushiCounter.COUNTERDEF("Tea", new Vector3(61f, -48f, 40f), null, true, SushiChef.ChefType.Waiter, false, false, false, new Vector3(0.8f, 0.8f, 0.8f))
	};

	/// <summary>
	/// Nine sushi chairs in two groups. Five near x 21 are flagged false and four between x -51 and
	/// -81 are flagged true, and within each group z changes by 2 per chair.
	/// </summary>
	private SushiChair.CHAIRDEF[] sushichairinfo = new SushiChair.CHAIRDEF[]
	{
		new SushiChair.CHAIRDEF(new Vector3(22f, 5f, 98f), false),
		new SushiChair.CHAIRDEF(new Vector3(21.5f, -20f, 96f), false),
		new SushiChair.CHAIRDEF(new Vector3(21f, -45f, 94f), false),
		new SushiChair.CHAIRDEF(new Vector3(20.5f, -70f, 92f), false),
		new SushiChair.CHAIRDEF(new Vector3(20f, -95f, 90f), false),
		new SushiChair.CHAIRDEF(new Vector3(-81f, -50f, 72f), true),
		new SushiChair.CHAIRDEF(new Vector3(-71f, -37f, 74f), true),
		new SushiChair.CHAIRDEF(new Vector3(-61f, -24f, 76f), true),
		new SushiChair.CHAIRDEF(new Vector3(-51f, -11f, 78f), true)
	};

	/// <summary>
	/// Five sushi queue positions, read only through SetCustomerInlineInfo.
	/// </summary>
	private Vector2[] sushi_inline_pos = new Vector2[]
	{
		new Vector2(-40f, -80f),
		new Vector2(-60f, -74f),
		new Vector2(-80f, -80f),
		new Vector2(-100f, -74f),
		new Vector2(-120f, -80f)
	};

	/// <summary>
	/// Public, unlike most tables here, so other code can read or change its entries without going
	/// through GetChefInfo. Empty strings fill most of the ten slots in each entry.
	/// </summary>
	public SushiChef.CHEFDEF[] sushi_chefinfo = new SushiChef.CHEFDEF[]
	{
		new SushiChef.CHEFDEF(new SushiChef.CHEFITEMDEF("LOC_Sushi", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("LOC_SushiPrep", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("LOC_SushiMake", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("LOC_SushiTrash", 0), new SushiChef.CHEFITEMDEF("LOC_SushiMake", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0)),
		new SushiChef.CHEFDEF(new SushiChef.CHEFITEMDEF("LOC_Teppan", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("Track5_05", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0)),
		new SushiChef.CHEFDEF(new SushiChef.CHEFITEMDEF("LOC_Waiter", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("Track4_12", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("Track4_12", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0))
	};

	/// <summary>
	/// Three trash positions, each passing null as its second argument.
	/// </summary>
	private SushiTrash.TRASHDEF[] sushi_trashinfo = new SushiTrash.TRASHDEF[]
	{
		new SushiTrash.TRASHDEF(new Vector3(125f, -20f, 98f), null, SushiChef.ChefType.Sushi),
		new SushiTrash.TRASHDEF(new Vector3(-75f, 35f, 98f), null, SushiChef.ChefType.Teppan),
		new SushiTrash.TRASHDEF(new Vector3(65f, -89f, 50f), null, SushiChef.ChefType.Waiter)
	};

	/// <summary>
	/// An empty array rather than null, so ProcessorInfoCount can return its Length of 0 in sushi
	/// mode without a null check.
	/// </summary>
	private JuiceProcess.PROCESSDEF[] sushi_processorinfo = new JuiceProcess.PROCESSDEF[0];

	/// <summary>
	/// Eleven juice foods. The five fruits use ChefType.Sushi, set their fourth bool and the int to
	/// 2, and share Track2_02. Chocolate, Cream and Decoration set the third bool, while Candy,
	/// Donuts and Tea set the second bool. Tea alone sets the last bool before the two zeros.
	/// </summary>
	private SushiManager.FOODDEF[] juiceinfo = new SushiManager.FOODDEF[]
	{
		new SushiManager.FOODDEF("Orange", SushiChef.ChefType.Sushi, false, false, false, true, 2, "Track2_02", true, true, true, false, 0, 0),
		new SushiManager.FOODDEF("Strawberry", SushiChef.ChefType.Sushi, false, false, false, true, 2, "Track2_02", true, true, true, false, 0, 0),
		new SushiManager.FOODDEF("Apple", SushiChef.ChefType.Sushi, false, false, false, true, 2, "Track2_02", true, true, true, false, 0, 0),
		new SushiManager.FOODDEF("Grape", SushiChef.ChefType.Sushi, false, false, false, true, 2, "Track2_02", true, true, true, false, 0, 0),
		new SushiManager.FOODDEF("Pineapple", SushiChef.ChefType.Sushi, false, false, false, true, 2, "Track2_02", true, true, true, false, 0, 0),
		new SushiManager.FOODDEF("Chocolate", SushiChef.ChefType.Teppan, false, false, true, false, 0, "LOC_Toppings", false, false, false, false, 0, 0),
		new SushiManager.FOODDEF("Cream", SushiChef.ChefType.Teppan, false, false, true, false, 0, "LOC_Toppings", false, false, false, false, 0, 0),
		new SushiManager.FOODDEF("Decoration", SushiChef.ChefType.Teppan, false, false, true, false, 0, "LOC_Toppings", false, false, false, false, 0, 0),
		new SushiManager.FOODDEF("Candy", SushiChef.ChefType.Teppan, false, true, false, false, 0, "LOC_Candy", false, false, false, false, 0, 0),
		new SushiManager.FOODDEF("Donuts", SushiChef.ChefType.Teppan, false, true, false, false, 0, "LOC_Donuts", false, true, false, false, 0, 0),
		new SushiManager.FOODDEF("Tea", SushiChef.ChefType.Teppan, false, true, false, false, 0, "LOC_Tea", false, false, false, true, 0, 0)
	};

	/// <summary>
	/// The four Sushi-type slots sit at z 89, stepping x by 14 and y by about -3.7. The fifth slot
	/// sits apart at (100, -76, 97).
	/// </summary>
	private SushiFood.MAKEFOODDEF[] makejuiceinfo = new SushiFood.MAKEFOODDEF[]
	{
		new SushiFood.MAKEFOODDEF(new Vector3(45f, 33f, 89f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(59f, 29.3f, 89f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(73f, 25.6f, 89f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(87f, 22f, 89f), false, string.Empty, SushiChef.ChefType.Sushi),
		new SushiFood.MAKEFOODDEF(new Vector3(100f, -76f, 97f), true, "Tea", SushiChef.ChefType.Teppan)
	};

	/// <summary>
	/// All juice counters use ChefType.Teppan, but they are not in the same order as juiceinfo:
	/// Apple, Grape and Strawberry take indices 1 to 3 in a different arrangement. Chocolate, Cream
	/// and Decoration set the last bool before the scale, Candy and Donuts set the one before that,
	/// and the fruit counters scale to just under 1.
	/// </summary>
	private SushiCounter.COUNTERDEF[] juicecounterinfo = new SushiCounter.COUNTERDEF[]
	{
		new SushiCounter.COUNTERDEF("Orange", new Vector3(120f, -48f, 82f), null, false, SushiChef.ChefType.Teppan, false, false, false, new Vector3(0.85f, 0.85f, 1f)),
		new SushiCounter.COUNTERDEF("Apple", new Vector3(101f, -3.5f, 83f), null, false, SushiChef.ChefType.Teppan, false, false, false, new Vector3(0.85f, 0.85f, 1f)),
		new SushiCounter.COUNTERDEF("Grape", new Vector3(102f, -34.5f, 82.2f), null, false, SushiChef.ChefType.Teppan, false, false, false, new Vector3(0.88f, 0.88f, 1f)),
		new SushiCounter.COUNTERDEF("Strawberry", new Vector3(93f, -21f, 82.5f), null, false, SushiChef.ChefType.Teppan, false, false, false, new Vector3(0.85f, 0.88f, 1f)),
		new SushiCounter.COUNTERDEF("Pineapple", new Vector3(110f, 6f, 85f), null, false, SushiChef.ChefType.Teppan, false, false, false, new Vector3(0.9f, 0.9f, 0.9f)),
		new SushiCounter.COUNTERDEF("Chocolate", new Vector3(6f, -12.3f, 49f), null, false, SushiChef.ChefType.Teppan, false, false, true, new Vector3(0.8f, 0.8f, 1f)),
		new SushiCounter.COUNTERDEF("Cream", new Vector3(34f, -12.8f, 49f), null, false, SushiChef.ChefType.Teppan, false, false, true, new Vector3(0.8f, 0.8f, 1f)),
		new SushiCounter.COUNTERDEF("Decoration", new Vector3(21f, -20.5f, 48f), null, true, SushiChef.ChefType.Teppan, false, false, true, Vector3.one),
		new SushiCounter.COUNTERDEF("Candy", new Vector3(-30f, 20f, 84f), null, true, SushiChef.ChefType.Teppan, false, true, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Donuts", new Vector3(73f, -64f, 20f), null, true, SushiChef.ChefType.Teppan, false, true, false, Vector3.one),
		new SushiCounter.COUNTERDEF("Tea", new Vector3(102f, -52f, 20f), null, true, SushiChef.ChefType.Teppan, false, false, false, Vector3.one)
	};

	/// <summary>
	/// Five juice chairs, all flagged true, with z between 15.5 and 17.5.
	/// </summary>
	private SushiChair.CHAIRDEF[] juicechairinfo = new SushiChair.CHAIRDEF[]
	{
		new SushiChair.CHAIRDEF(new Vector3(-77f, -30f, 17f), true),
		new SushiChair.CHAIRDEF(new Vector3(-70f, -57f, 16.5f), true),
		new SushiChair.CHAIRDEF(new Vector3(-52f, -77f, 16f), true),
		new SushiChair.CHAIRDEF(new Vector3(-20f, -90f, 15.5f), true),
		new SushiChair.CHAIRDEF(new Vector3(-75f, -5f, 17.5f), true)
	};

	/// <summary>
	/// Five juice queue positions, read only through SetCustomerInlineInfo.
	/// </summary>
	private Vector2[] juice_inline_pos = new Vector2[]
	{
		new Vector2(-120f, 60f),
		new Vector2(-120f, 70f),
		new Vector2(-120f, 80f),
		new Vector2(-120f, 90f),
		new Vector2(-120f, 100f)
	};

	/// <summary>
	/// Public like sushi_chefinfo. The first chef's ninth slot holds the only non-zero int of any
	/// CHEFITEMDEF in either chef table, and the third chef holds only empty strings.
	/// </summary>
	public SushiChef.CHEFDEF[] juice_chefinfo = new SushiChef.CHEFDEF[]
	{
		new SushiChef.CHEFDEF(new SushiChef.CHEFITEMDEF("LOC_Sushi", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("Track2_00", 2), new SushiChef.CHEFITEMDEF(string.Empty, 0)),
		new SushiChef.CHEFDEF(new SushiChef.CHEFITEMDEF("LOC_Teppan", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("LOC_JuicePickup", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF("LOC_TeppanTrash", 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0)),
		new SushiChef.CHEFDEF(new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0), new SushiChef.CHEFITEMDEF(string.Empty, 0))
	};

	/// <summary>
	/// The only juice trash entry, belonging to ChefType.Teppan.
	/// </summary>
	private SushiTrash.TRASHDEF[] juice_trashinfo = new SushiTrash.TRASHDEF[]
	{
		new SushiTrash.TRASHDEF(new Vector3(24f, 18f, 80f), null, SushiChef.ChefType.Teppan)
	};

	/// <summary>
	/// Six processors in two groups of three: one group at y 37 and z 89 flagged false, the other
	/// at y -74 and z 24 flagged true. In each group, the first entry has the middle x and an int
	/// of 1, and the two entries on either side of it have 2.
	/// </summary>
	private JuiceProcess.PROCESSDEF[] juice_processorinfo = new JuiceProcess.PROCESSDEF[]
	{
		new JuiceProcess.PROCESSDEF(new Vector3(5.5f, 37f, 89f), false, 1),
		new JuiceProcess.PROCESSDEF(new Vector3(-3f, 37f, 89f), false, 2),
		new JuiceProcess.PROCESSDEF(new Vector3(11f, 37f, 89f), false, 2),
		new JuiceProcess.PROCESSDEF(new Vector3(42f, -74f, 24f), true, 1),
		new JuiceProcess.PROCESSDEF(new Vector3(35f, -74f, 24f), true, 2),
		new JuiceProcess.PROCESSDEF(new Vector3(50f, -74f, 24f), true, 2)
	};
}
