/// <summary>
/// Stores the player's progress and settings as public fields with no logic of their own: town
/// quests, inventory counts, intro and tutorial flags, sushi and juice restaurant state, fountain
/// pieces, freeplay levels, tracked info and audio volumes. Every array is created at a fixed
/// length when the object is built. The constructor's only work is zeroing numSpecials.
/// </summary>
public class SaveData
{
	
	public int curTaskId;
	/// <summary>
	/// Three quest slots, each null until a questData is assigned.
	/// </summary>
	public questData[] townQuests = new questData[3];
	public bool hasChest;
	public int tankCapacity;
	public int bubbleLevel;
	public int money;
	public int numBuckets;
	public int[] numSpecials = new int[4];
	/// <summary>
	/// Its length is fixed by GLOBAL_ENUM.FUZZBALL_TOTAL when the object is built.
	/// </summary>
	public petAttr[] fuzzballs = new petAttr[GLOBAL_ENUM.FUZZBALL_TOTAL];
	public int numLollipop;
	public int numBombs;
	
	public int cartHealth;
	public int numHoney;
	public int numRareFruit;
	public int numEggs;
	public int numPines;
	public int numMilk;
	public int numRattle;
	public int numSpiderSpray;
	public int numRockets;
	public int numWebSpray;
	public bool introFreeBottle;
	public bool introPickfruit;
	public bool introBubbleStore;
	public bool introCartStore;
	public bool eggTutorial;
	public bool hasShower;
	public bool hasBook;
	
	
	public int sushi_level_number;
	public int sushi_lobster;
	public int sushi_crab;
	public int sushi_shrimp;
	public int sushi_clam;
	public int sushi_fish;
	public int sushi_rice;
	public int sushi_salad;
	public int sushi_sake;
	public int sushi_pie;
	public int sushi_ice_cream;
	public int sushi_tea;
	public int sushi_plates;
	public int sushi_inline;
	public int sushi_sushi_chairs;
	public int sushi_dessert_chairs;
	public int sushi_restaurant;
	public int sushi_chef;
	/// <summary>
	/// 48 training flags, all false until set.
	/// </summary>
	public bool[] sushi_training = new bool[48];
	public bool sushi_prep_training;
	public bool sushi_prep_hands_training;
	public int sushi_sushi_chair_upgrade;
	public int sushi_dessert_chair_upgrade;
	public int sushi_combos;
	
	public int juice_level_number;
	public int juice_orange;
	public int juice_strawberry;
	public int juice_apple;
	public int juice_grape;
	public int juice_pineapple;
	public int juice_chocolate;
	public int juice_cream;
	public int juice_decoration;
	public int juice_candy;
	public int juice_donuts;
	public int juice_tea;
	public int juice_plates;
	public int juice_oven;
	public int juice_blender;
	public int juice_restaurant;
	public int juice_dessert_chairs;
	/// <summary>
	/// Same length as sushi_training, 48 flags starting false.
	/// </summary>
	public bool[] juice_training = new bool[48];
	
	public int juice_dessert_chair_upgrade;
	
	public int juice_strawberry_carpet;
	public int juice_apple_carpet;
	public int juice_orange_carpet;
	
	public int juice_combos;
	
	public uint fountain_pieces_owned;
	public uint fountain_pieces_placed;
	/// <summary>
	/// 21 entries, all zero until set.
	/// </summary>
	public int[] fountain_piece_list = new int[21];
	
	
	public bool town_training;
	public bool fountain_training;
	public bool fountain_training_complete;
	public bool bubble_training;
	public bool center_training;
	public bool juice_town_training;
	public string profile_name;
	
	public int freeplay_juice_level;
	public int freeplay_sushi_level;
	public int freeplay_bubble_level;
	
	/// <summary>
	/// Both tracked arrays have 27 slots; strings start null and numbers start at 0.
	/// </summary>
	public string[] tracked_info_string = new string[27];
	public uint[] tracked_info_number = new uint[27];
	
	/// <summary>
	/// Both volumes start at 0.5 until a stored value replaces them.
	/// </summary>
	public float sfx_volume = 0.5f;
	public float music_volume = 0.5f;
	
	public SaveData ()
	{
		//initialize the array of numSpecials to 0
		int i = 0;
		// The bound 4 matches the length numSpecials is created with, so changing one needs the
		// other changed too.
		for (i = 0; i < 4; i++) {
			numSpecials [i] = 0;	
		}
	}
}
