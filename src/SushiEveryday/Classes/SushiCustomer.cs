/*
 * Runs one restaurant customer from arrival to departure: waiting in line, sitting, reading the
 * menu, taking an order, eating, maybe changing tables, then paying or leaving angry.
 * InitCustomerData must run first. It builds the menu and bubble, fills the shopping list, picks
 * mColor and sex, creates the hearts and sets patience, and every color-keyed lookup later depends
 * on mColor. Each frame onEnterFrame reads clock ticks from GlobalData, drains a patience counter
 * and a separate lock timer, and moves mAction between states. The front of shopping_list drives
 * ordering: "Sushi" or "Teppan" entries send the customer to a table, and any other entry is a
 * dish to serve. SushiInfo.JuiceGameActive switches timings, offsets, order shape and tip rules
 * throughout.
 */
using System.Collections.Generic;
using UnityEngine;

public class SushiCustomer : MonoBehaviour
{
	/// <summary>
	/// States held in mAction, also passed to GlobalData's last-action record. This class assigns
	/// inline, order, takeorder, eat, pay and leave itself, and compares against getmenu and
	/// waitfood.
	/// </summary>
	public enum CustomerAction
	{
		none,
		inline,
		drag,
		getmenu,
		order,
		takeorder,
		waitfood,
		eat,
		orderextra,
		waitextra,
		pay,
		leave
	}

	public enum SideType
	{
		none
	}

	public enum FoodType
	{
		salmon
	}

	public enum DrinkType
	{
		none,
		miso,
		sake
	}

	public enum CustomerAnimation
	{
		Stand,
		Sit,
		Eat
	}

	public enum LeaveType
	{
		inline,
		onseat
	}

    /// <summary>
    /// One shopping-list entry. basedish is either a dish name or the table marker
    /// "Sushi"/"Teppan". In juice mode process must equal the chef item's processed value and
    /// topping must match the chef's extra; string.Empty means no topping. side is set true only
    /// for sushi-side picks in generateShoppingList.
    /// </summary>
    public class SHOPPINGDEF
    {
        public string basedish;
        public uint process;
        public string topping;
        public bool side;

        /// <summary>
        /// Stores the four values unchanged; callers such as generateShoppingList may overwrite
        /// basedish, process and topping after construction.
        /// </summary>
        public SHOPPINGDEF(string p_basedish, uint p_process, string p_topping, bool p_side)
        {
            this.basedish = p_basedish;
            this.process = p_process;
            this.topping = p_topping;
            this.side = p_side;
        }
    }

    /// <summary>
    /// When true, getNextShoppingItem puts the customer into the line queue; onEnterFrame sets it
    /// false before a mid-meal table change, so StandCustomerByChair moves them to a wait position
    /// instead. SitCustomerOnChair only mirrors a teppan customer while it is true.
    /// </summary>
    public bool bInlineMove = true;
    /// <summary>
    /// While true, onEnterFrame pauses all animations and returns before any timer or state
    /// changes.
    /// </summary>
    public bool noUpdates = true;
    /// <summary>
    /// Dish currently ordered or being eaten, looked up by name in getNextShoppingItem; StartEat
    /// and MenuObjectsActive read its name and side flag.
    /// </summary>
    public SushiManager.FOODDEF mFood;
    public string mTopping;
    public uint mProcess;
    public SushiChef mChef;
    
    public GameObject HeartPrefab;
    /// <summary>
    /// Current local scale, kept in step each time the customer is mirrored so the next mirror
    /// flips it back.
    /// </summary>
    public Vector3 orig_scale;
    private PackedSprite mBodySprite;
    private PackedSprite mLeftArmSprite;
    private PackedSprite mRightArmSprite;
    private PackedSprite mLegsSprite;
    private PackedSprite mFlowerSprite;
    private PackedSprite mHatSprite;
    private PackedSprite mHeadSprite;

    /// <summary>
    /// New customers start in the line state; onEnterFrame treats a heart break in this state as
    /// leaving from the line.
    /// </summary>
    private CustomerAction mAction = CustomerAction.inline;
    /// <summary>
    /// Chair taken in SitCustomerOnChair; null while only in line. PlayWaveAnim uses it to choose
    /// front-facing art, and MenuObjectsActive reads its chair_id through the menu owner.
    /// </summary>
    private SushiChair mSeatId;

    //Child objects
    public SushiMenu mMenu;
    public SushiBubble mBubble;
    public SushiRequest mRequest;
    /// <summary>
    /// Assigned nowhere in this class.
    /// </summary>
    public int mResponse;
    /// <summary>
    /// True when the current table is the dessert (teppan) counter; chooses dessert offsets,
    /// dessert order queues and dessert menu nodes.
    /// </summary>
    public bool mTeppan;

    /// <summary>
    /// Key into every color table below, so it must be one of their seven keys or the Dictionary
    /// indexer throws KeyNotFoundException.
    /// </summary>
    private string mColor;
    private string mSex;

    /// <summary>
    /// Ticks spent eating a main sushi-mode dish, used as the lock timer in StartEat. A Purple
    /// customer eats for 130 ticks, an Orange one for 70.
    /// </summary>
    private Dictionary<string, int> customer_eat_times = new Dictionary<string, int>()
	{
		{ "Red" , 100 },
		{ "Blue" , 100 },
		{ "Green" , 100 },
		{ "Yellow" , 100 },
        { "Purple" , 130 },
        { "Orange" , 70 },
        { "Normal" , 100 }
	};

    /// <summary>
    /// Sushi-mode eating time for Rice and Salad.
    /// </summary>
    private Dictionary<string, int> customer_eat_side_times = new Dictionary<string, int>()
	{
		{ "Red" , 60 },
		{ "Blue" , 60 },
		{ "Green" , 60 },
		{ "Yellow" , 60 },
        { "Purple" , 80 },
        { "Orange" , 40 },
        { "Normal" , 60 }
	};

    /// <summary>
    /// Sushi-mode eating time for Pie, Sake and Ice Cream.
    /// </summary>
    private Dictionary<string, int> customer_eat_dessert_times = new Dictionary<string, int>()
	{
		{ "Red" , 80 },
		{ "Blue" , 80 },
		{ "Green" , 80 },
		{ "Yellow" , 80 },
        { "Purple" , 100 },
        { "Orange" , 60 },
        { "Normal" , 80 }
	};

    /// <summary>
    /// Sushi-mode ticks spent reading the menu after sitting, before the request is shown.
    /// </summary>
    private Dictionary<string, int> customer_order_times = new Dictionary<string, int>()
	{
		{ "Red" , 50 },
		{ "Blue" , 50 },
		{ "Green" , 50 },
		{ "Yellow" , 50 },
        { "Purple" , 70 },
		{ "Orange" , 30 },
        { "Normal" , 50 }
	};

    /// <summary>
    /// Juice-mode ticks spent reading the menu after sitting.
    /// </summary>
    private Dictionary<string, int> juice_customer_order_times = new Dictionary<string, int>()
	{
		{ "Red" , 30 },
		{ "Blue" , 30 },
		{ "Green" , 30 },
		{ "Yellow" , 30 },
        { "Purple" , 50 },
		{ "Orange" , 15 },
        { "Normal" , 30 }
	};

    /// <summary>
    /// Juice-mode drinking time for the five fruit juices.
    /// </summary>
    private Dictionary<string, int> juice_customer_drink_times = new Dictionary<string, int>()
	{
		{ "Red" , 70 },
		{ "Blue" , 70 },
		{ "Green" , 70 },
		{ "Yellow" , 70 },
        { "Purple" , 100 },
		{ "Orange" , 50 },
        { "Normal" , 70 }
	};

    /// <summary>
    /// Juice-mode eating time for Candy and Donuts.
    /// </summary>
    private Dictionary<string, int> juice_customer_eat_times = new Dictionary<string, int>()
	{
		{ "Red" , 50 },
		{ "Blue" , 50 },
		{ "Green" , 50 },
		{ "Yellow" , 50 },
        { "Purple" , 80 },
		{ "Orange" , 30 },
        { "Normal" , 50 }
	};

    /// <summary>
    /// Full sushi-mode patience in ticks, restored by ResetPatience after sitting and after each
    /// dish.
    /// </summary>
    private Dictionary<string, int> customer_patience = new Dictionary<string, int>()
	{
		{ "Red" , 420 },
		{ "Blue" , 420 },
		{ "Green" , 420 },
		{ "Yellow" , 420 },
        { "Purple" , 520 },
        { "Orange" , 320 },
        { "Normal" , 420 }
	};

    /// <summary>
    /// Full juice-mode patience, chosen in ResetPatience when the juice game is active.
    /// </summary>
    private Dictionary<string, int> juice_customer_patience = new Dictionary<string, int>()
	{
		{ "Red" , 600 },
		{ "Blue" , 600 },
		{ "Green" , 600 },
		{ "Yellow" , 600 },
        { "Purple" , 500 },
        { "Orange" , 340 },
        { "Normal" , 600 }
	};

    /// <summary>
    /// Multiplier applied to patience_tip in AwardTip; with every entry at 1.0 the tip starts as
    /// patience_tip unchanged.
    /// </summary>
    private Dictionary<string, float> tip_scale = new Dictionary<string, float>()
	{
		{ "Red" , 1.0f },
		{ "Blue" , 1.0f },
		{ "Green" , 1.0f },
		{ "Yellow" , 1.0f },
        { "Purple" , 1.0f },
        { "Orange" , 1.0f },
        { "Normal" , 1.0f }
	};

    /// <summary>
    /// Number of hearts drawn for the customer and the multiplier in AddPatienceToTip, so more
    /// hearts pay more for the same remaining fraction.
    /// </summary>
    private Dictionary<string, int> patience_heart_count = new Dictionary<string, int>()
	{
		{ "Red" , 3 },
		{ "Blue" , 3 },
		{ "Green" , 3 },
		{ "Yellow" , 3 },
        { "Purple" , 4 },
        { "Orange" , 2 },
        { "Normal" , 3 }
	};

    /// <summary>
    /// Remaining and full patience. mPatience drains by ticks times patience_scale and can end
    /// slightly below zero.
    /// </summary>
    private float mPatience;
    private float mOrigPatience;
    /// <summary>
    /// When true, UpdatePatience leaves patience alone and head and wave animations are not
    /// changed; set while ordering and eating.
    /// </summary>
    private bool mPatienceNoUpdate;
    /// <summary>
    /// Lock timer counting down the ordering or eating phase, with its starting value kept for
    /// percentage display.
    /// </summary>
    private int mLockTimer;
    private int mOrigLockTimer;
    /// <summary>
    /// Lets the lock timer run even in tutorial mode.
    /// </summary>
    private bool mForceLockTimer;

    /// <summary>
    /// Queue of what the customer still wants; index 0 is the current item.
    /// </summary>
    private List<SHOPPINGDEF> shopping_list = new List<SHOPPINGDEF>();

    /// <summary>
    /// Seat offsets per chair upgrade level, indexed by GetSushiAvailable; three entries, so the
    /// level must be 0 to 2.
    /// </summary>
    private Vector3[] chair_offset = {
		new Vector3(-2, 21, 0),
		new Vector3(-2, 21, 0),
		new Vector3(-2, 22, 0)
	};

    private Vector3[] teppan_chair_offset = {
		new Vector3(2, 21, 0),
		new Vector3(2, 21, 0),
		new Vector3(2, 22, 0)
	};

    /// <summary>
    /// Juice-mode seat offsets, indexed by the same sushi chair upgrade level.
    /// </summary>
    private Vector3[] juice_chair_offset = {
		new Vector3(0, 16, 0),
		new Vector3(0, 16, 0),
		new Vector3(0, 16, 0)
	};

    /// <summary>
    /// Local positions of food, topping and side sprites in juice mode, applied by
    /// MenuObjectsActive.
    /// </summary>
    private Vector3 juice_base_offset = new Vector3(0, 0, -1);
	private Vector3 juice_topping_offset = new Vector3(0, 8, -1);
	private Vector3 juice_side_offset = new Vector3(0, 3, -1);
    /// <summary>
    /// Earnings added when a customer sits in a chair of their own color.
    /// </summary>
    private uint match_bonus = 20;
    /// <summary>
    /// Tip for every dish started in StartEat; topping_bonus and process_bonus are added only in
    /// juice mode when the dish has them.
    /// </summary>
    private int deliver_bonus = 50;
    private int topping_bonus = 10;
    private int process_bonus = 25;
	/// <summary>
	/// Tip per heart's worth of remaining patience in AddPatienceToTip.
	/// </summary>
	private int patience_bonus = 5;
    /// <summary>
    /// Accumulated tip, converted to earnings only in AwardTip.
    /// </summary>
    private int patience_tip = 0;
    /// <summary>
    /// Mood level 0 sad, 1 normal, 2 happy, recomputed in UpdatePatienceDisplay and read by head
    /// and wave animations.
    /// </summary>
    private int patience_smile = 2;
    /// <summary>
    /// Set once the customer has stood up to move to another table; SitCustomerOnChair then records
    /// a table change and frees the wait position.
    /// </summary>
    private bool changing_table = false;
    private int customer_id;

    /// <summary>
    /// Extra tip per restaurant upgrade level in sushi mode; level 2 adds 8.
    /// </summary>
    private uint[] restaurant_tip = { 0, 5, 8 };

    /// <summary>
    /// Upgrade level of the current seat or restaurant. It picks the patience drain rate and shifts
    /// heart animation frames by two per level.
    /// </summary>
    private int patience_index = 0;
    private float patience_scale = 1.0f;

    /// <summary>
    /// Drain per tick by upgrade level; at level 2 a 420-patience customer loses 0.85 per tick.
    /// </summary>
    private float[] chair_patience_scale = { 1.0f, 0.92f, 0.85f};
    private float[] restaurant_patience_scale = { 1.0f, 0.92f, 0.85f};

    private List<SushiHeart> patience_hearts = new List<SushiHeart>();

    /// <summary>
    /// Base position of the lowest heart, per mode; each further heart is raised by heart_step.
    /// </summary>
    private Vector3 sushi_heart_offset = new Vector3(-22, -4, -32);
    private Vector3 juice_heart_offset = new Vector3(-22, -4, -2);
    private Vector3 heart_step = new Vector3(0, 6, 0);
    private Vector3 heart_scale = new Vector3(0.5F, 0.5F, 0.5F);
    private int heart_count = 3;
	/// <summary>
	/// Frames per heart, frame 0 being empty; each heart therefore covers heart_frame_count - 1
	/// fill steps.
	/// </summary>
	private int heart_frame_count = 3;
    /// <summary>
    /// Position in heart_scale_tweak; advances once per heart per update, so the pulse drifts
    /// across hearts.
    /// </summary>
    private int heart_tweak_val = 0;

    /// <summary>
    /// Twenty-four step pulse multiplier applied on top of heart_scale outside tutorial mode.
    /// </summary>
    private Vector3[] heart_scale_tweak = {
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.2F, 1.2F, 1.2F), 
        new Vector3(1.2F, 1.2F, 1.2F), 
        new Vector3(1.15F, 1.15F, 1.15F), 
        new Vector3(1.15F, 1.15F, 1.15F), 
        new Vector3(1.1F, 1.1F, 1.1F), 
        new Vector3(1.1F, 1.1F, 1.1F), 
        new Vector3(1.05F, 1.05F, 1.05F), 
        new Vector3(1.05F, 1.05F, 1.05F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(1.0F, 1.0F, 1.0F), 
        new Vector3(0.8F, 0.8F, 0.8F), 
        new Vector3(0.8F, 0.8F, 0.8F), 
        new Vector3(0.85F, 0.85F, 0.85F), 
        new Vector3(0.85F, 0.85F, 0.85F), 
        new Vector3(0.9F, 0.9F, 0.9F), 
        new Vector3(0.9F, 0.9F, 0.9F), 
        new Vector3(0.95F, 0.95F, 0.95F), 
        new Vector3(0.95F, 0.95F, 0.95F)
    };
    /// <summary>
    /// Countdown for the wave cycle: wave_mode 0 waits 80 ticks before gesturing, wave_mode 1 holds
    /// the gesture for 20 ticks.
    /// </summary>
    private int wave_ticks = 80;
	private int wave_mode = 0;
	/// <summary>
	/// Whether sprites are currently paused, so PauseAnimation only calls into the sprites when the
	/// state changes.
	/// </summary>
	private bool bAnimPause = false;
	
	/// <summary>
	/// Caches the seven sprite parts from children with these exact names; a missing child makes
	/// the .gameObject access throw. In sushi mode, head, hat, flower and right arm get fixed local
	/// z values of -30 and -31.
	/// </summary>
	void Awake()
    {
        mBodySprite = this.GetComponent<PackedSprite>();
        mLeftArmSprite = this.mBodySprite.transform.FindChild("SushiCustomerLeftArm").gameObject.GetComponent<PackedSprite>();
        mRightArmSprite = this.mBodySprite.transform.FindChild("SushiCustomerRightArm").gameObject.GetComponent<PackedSprite>();
        mLegsSprite = this.mBodySprite.transform.FindChild("SushiCustomerLegs").gameObject.GetComponent<PackedSprite>();
        mFlowerSprite = this.mBodySprite.transform.FindChild("SushiCustomerFlower").gameObject.GetComponent<PackedSprite>();
        mHatSprite = this.mBodySprite.transform.FindChild("SushiCustomerHat").gameObject.GetComponent<PackedSprite>();
        mHeadSprite = this.mBodySprite.transform.FindChild("SushiCustomerHead").gameObject.GetComponent<PackedSprite>();
		SushiInfo sushiInfo = SushiInfo.instance;

		if(!sushiInfo.JuiceGameActive)
		{
			this.mHeadSprite.transform.localPosition = new Vector3(0, 0, -30);
			this.mHatSprite.transform.localPosition = new Vector3(0, 0, -31);
			this.mFlowerSprite.transform.localPosition = new Vector3(0, 0, -31);
			this.mRightArmSprite.transform.localPosition = new Vector3(0, 0, -31);
		}
    }
	
	/// <summary>
	/// Unity calls this every frame; all logic is in onEnterFrame.
	/// </summary>
	void Update ()
    {
        this.onEnterFrame();
    }

    /// <summary>
    /// Hit-tests against a box of the body sprite's width and height centred on the transform.
    /// Edges are excluded because the comparisons are strict. For a 40 by 60 sprite at (100, 50), x
    /// must lie in (80, 120) and y in (20, 80); a mouse at (110, 60) gives distance 100 + 100 =
    /// 200.
    /// </summary>
    public bool isMouseInObject(Vector3 mousePosition, out float distance)
    {
        bool flag = false;
        distance = 0;

        float width_offset = mBodySprite.width / 2;
        float height_offset = mBodySprite.height / 2;

        float left_bounds = (this.transform.position.x - width_offset);
        float right_bounds = (this.transform.position.x + width_offset);
        float top_bounds = (this.transform.position.y + height_offset);
        float bottom_bounds = (this.transform.position.y - height_offset);

        // see if the mouse is within X bounds
        if (mousePosition.x > left_bounds && mousePosition.x < right_bounds)
        {
            // see if the mouse is within Y bounds
            if (mousePosition.y < top_bounds && mousePosition.y > bottom_bounds)
            {
                //calc how far away mouse is to center
                float my_x = (this.transform.position.x - mousePosition.x);
                float my_y = (this.transform.position.y - mousePosition.y);
                // squared distance is enough since only used for comparing
                distance =  Mathf.Abs((my_x * my_x) + (my_y * my_y));
                flag = true;
            }
        }

        return flag;
    }

    /// <summary>
    /// Must run before the first update. customer_id is set first because generateShoppingList
    /// passes it to GetToppingType, and mColor is picked before GeneratePatienceDisplay and
    /// ResetPatience, which index color tables with it.
    /// </summary>
    public void InitCustomerData(int id)
    {
        SushiManager manager = SushiManager.instance;

        customer_id = id;

        // Names the object after its id, for example "customer_3".
        this.name = "customer_" + id;

        manager.generateMenu(this);
        manager.generateRequestBubble(this);

        // Customer id 0 counts as the level's first customer, which changes juice ordering in
        // generateShoppingList.
        bool first_customer = false;
        if (id == 0)
        {
            first_customer = true;
        }

        generateShoppingList(first_customer);

        mColor = manager.ChooseCustomerColor();

        mSex = manager.ChooseSex();

        // Girls wear the flower and boys the hat, so the other accessory's renderer is turned off.
        if (mSex == "Girl")
        {
            mHatSprite.renderer.enabled = false;
        }
        else
        {
            mFlowerSprite.renderer.enabled = false;
        }

        GeneratePatienceDisplay();

        ResetPatience();
    }

    /// <summary>
    /// Refills patience to the full value for the mode and redraws hearts. Passing 0 ticks means
    /// the wave countdown does not move.
    /// </summary>
    void ResetPatience()
    {
        SushiInfo sushiInfo = SushiInfo.instance;

        if(sushiInfo.JuiceGameActive)
        {
            SetPatience(juice_customer_patience[mColor]);
        }
        else
        {
            SetPatience(customer_patience[mColor]);
        }

        UpdatePatienceDisplay(0);
    }

    /// <summary>
    /// Called when a dish is handed over. It switches to eating, sets which plate parts are
    /// visible, removes the customer from the waiting-order queue, freezes patience, sets the
    /// eating duration, records the dish, and banks tip. StartEat does not remove the dish from the
    /// shopping list.
    /// </summary>
    public void StartEat()
    {
        SushiManager manager = SushiManager.instance;
        SushiInfo sushiInfo = SushiInfo.instance;
        GameGlobals gGlobal = GameGlobals.instance;
        
        mAction = CustomerAction.eat;
        PlayCustomerAnim(CustomerAnimation.Eat);
        
        // Fruit juices and cake decorations only change visibility. Eatable desserts and sides
        // play a "<name>Eat" clip on a serving tray or small plate. Any other name is treated as
        // sushi and starts the plate at 100 percent.
        switch(mFood.name)
        {
            case "Orange":
            case "Strawberry":
            case "Apple":
            case "Grape":
            case "Pineapple":
                mMenu.mFood.SetItemVisibile(false, true, true, true);
                break;
			case "Chocolate":
			case "Cream":
			case "Decoration":
				mMenu.mFood.SetItemVisibile(false, true, true, false);
            	break;
            case "Salad":
            case "Rice":
			case "Pie":
			case "Ice Cream":
			case "Sake":
                mMenu.mFood.mFoodSprite.PlayAnim(mFood.name + "Eat");
                mMenu.mFood.animating = true;
                mMenu.mFood.mPlateSprite.SetFrame("ServingTray", 0);
                mMenu.mFood.SetItemVisibile(true, true, true, false);
                break;
			case "Tea":
                mMenu.mFood.mPlateSprite.SetFrame("ServingTray", 0);
                mMenu.mFood.SetItemVisibile(true, true, true, false);
                break;
			case "Candy":
				mMenu.mFood.mPlateSprite.SetFrame("SmallPlate", 0);
                mMenu.mFood.SetItemVisibile(true, true, true, false);
                break;
			case "Donuts":
                mMenu.mFood.mFoodSprite.PlayAnim(mFood.name + "Eat");
                mMenu.mFood.animating = true;
				mMenu.mFood.mPlateSprite.SetFrame("SmallPlate", 0);
                mMenu.mFood.SetItemVisibile(true, true, true, false);
                break;
            default:
                mMenu.mFood.UpdateSushiOnPlate(100);
                mMenu.mFood.SetItemVisibile(true, true, false, false);
                break;
        }

        // Juice mode keeps whatever food and topping sprites are already active; sushi mode shows
        // only the food.
        if(sushiInfo.JuiceGameActive)
        {
            bool food_flag = false;
            bool topping_flag = false;
			GetMenuObjectActive(ref food_flag, ref topping_flag);
            MenuObjectsActive(false, food_flag, topping_flag);
        }
        else
        {
            MenuObjectsActive(false, true, false);
        }

		HideChildObjects(false);
        
        // Removes the customer from the order queue for the counter they sit at.
        if(mTeppan)
		{
            manager.deleteFromOrderedTeppan(this);
		}
		else
		{
			manager.deleteFromOrdered(this);
		}

        // Patience is frozen for the meal; the lock timer now measures eating time. Juice-mode
        // dishes other than the five juices, Candy and Donuts leave the lock timer unchanged.
        SetPatienceNoUpdate(true);

        if (sushiInfo.JuiceGameActive)
        {
			switch(mFood.name)
			{
				case "Orange":
				case "Strawberry":
				case "Apple":
				case "Grape":
				case "Pineapple":
					SetPatienceDelay(juice_customer_drink_times[mColor]);
					break;
				case "Candy":
				case "Donuts":
					SetPatienceDelay(juice_customer_eat_times[mColor]);
					break;
				default:
					break;
			}
		}
		else
		{
			if(mFood.name == "Rice" || mFood.name == "Salad")
			{
				SetPatienceDelay(customer_eat_side_times[mColor]);
			}
			else if(mFood.name == "Pie" || mFood.name == "Sake" || mFood.name == "Ice Cream")
			{
				SetPatienceDelay(customer_eat_dessert_times[mColor]);
			}
			else
			{
				SetPatienceDelay(customer_eat_times[mColor]);
			}
		}

        // Juices are tracked as "Juice" plus the fruit name, and the front shopping item's topping
        // is tracked too when it is not empty.
        switch(mFood.name)
        {
            case "Orange":
            case "Strawberry":
            case "Apple":
            case "Grape":
            case "Pineapple":
                gGlobal.AddToTrackedItem("Juice" + mFood.name, 1);
                if(shopping_list[0].topping != string.Empty)
                {
					gGlobal.AddToTrackedItem(shopping_list[0].topping , 1);
                }
                break;
            default:
                gGlobal.AddToTrackedItem(mFood.name , 1);
                break;
        }

        // Patience must become tip before ResetPatience refills it; in the other order every dish
        // would pay the full heart bonus.
        AddPatienceToTip();
        ResetPatience();
        AddToTip(deliver_bonus);

        if(sushiInfo.JuiceGameActive)
        {
            if(mTopping != string.Empty)
            {
                AddToTip(topping_bonus);
            }

            if(mProcess != 0)
            {
                AddToTip(process_bonus);
            }
        }
    }

    /// <summary>
    /// Adds directly to the pending tip; nothing is paid until AwardTip.
    /// </summary>
    public void AddToTip(int val)
    {
        this.patience_tip += val;
    }

    /// <summary>
    /// Pays patience_bonus per heart's worth of remaining patience, rounded up. For a Red customer
    /// with 200 of 420 patience: ceil(200 × 3 / 420) = ceil(1.43) = 2, so 10 is added. At zero
    /// patience nothing is added.
    /// </summary>
    public void AddPatienceToTip()
    {   
        int bonus = Mathf.CeilToInt((mPatience * patience_heart_count[mColor]) / mOrigPatience) * patience_bonus;
        this.patience_tip += bonus;        
    }

    /// <summary>
    /// Returns 50 when the customer's color is the active charm, and also shows the charm award,
    /// tells CharmDisplay and plays a beep; otherwise returns 0 with no effects.
    /// </summary>
    uint CharmBonus()
    {
        GameGlobals gGlobal = GameGlobals.instance;
        SushiManager manager = SushiManager.instance;
        TextRef textRef = TextRef.instance;
        uint bonus = 0;

        if(mColor == gGlobal.GetActiveCharm())
        {
            bonus = 50;
            manager.AwardBonus("Charm" ,new Vector3(0, 0, 20));
            CharmDisplay.instance.CharmUsed();
            GameAudio.instance.Play2DSound("Beep4", 1.0f);
        }

        return bonus;
    }

    /// <summary>
    /// Turns the pending tip into earnings. Example in sushi mode: patience_tip 65 × 1.0 = 65,
    /// restaurant level 2 adds 8, and a charm match adds 50, giving 123. In juice mode the three
    /// carpets can add up to 10 instead of the restaurant bonus.
    /// </summary>
    public void AwardTip()
    {
        SushiInit sushiInit = SushiInit.instance;
		SushiLevelDef sLevelDef = SushiLevelDef.instance;
		GameGlobals gGlobal = GameGlobals.instance;
		SushiInfo sushiInfo = SushiInfo.instance;
        // Floors after scaling, so fractional tip is dropped before the flat bonuses are added.
        uint tip_val = (uint)Mathf.FloorToInt(this.patience_tip * tip_scale[mColor]);
        
        if(sushiInfo.JuiceGameActive)
        {
            if(gGlobal.GetJuiceAvailable("StrawberryCarpet") > 0)
            {
                tip_val += 2;
            }

            if(gGlobal.GetJuiceAvailable("AppleCarpet") > 0)
            {
                tip_val += 3;
            }

            if(gGlobal.GetJuiceAvailable("OrangeCarpet") > 0)
            {
                tip_val += 5;
            }
        }
        else
        {
            // based on restaurant upgrade
            tip_val += restaurant_tip[gGlobal.GetSushiAvailable("Restaurant")];
        }

		tip_val += CharmBonus();
        
        // The amount goes into the level's Earnings status; mMenu.AwardMoney handles the menu
        // side.
        sLevelDef.UpdateStatus(sushiInit.GetCurrentLevel(), "Earnings", tip_val);
        mMenu.AwardMoney();
    }

    /// <summary>
    /// Destroys child objects when the customer goes away. The menu is kept while award_active is
    /// nonzero, so a money award still showing is not cut off.
    /// </summary>
    public void deleteExtras()
    {
        SushiManager manager = SushiManager.instance;

        if(mMenu != null)
        {
            if(mMenu.award_active == 0)
            {
                manager.deleteFromMenus(mMenu);
                GameObject.Destroy(mMenu.gameObject);
            }
        }
        
        if(mBubble != null)
        {
            GameObject.Destroy(mBubble.gameObject);
        }

        if(mRequest != null)
        {
            GameObject.Destroy(mRequest.gameObject);
        }
    }

    /// <summary>
    /// Per-frame driver. It stops on pause, prep or noUpdates, returns if no clock ticks passed,
    /// then updates hearts. It advances the order and eat states through the lock timer, and
    /// finally drains patience and handles leaving.
    /// </summary>
    void onEnterFrame()
    {
        SushiInit sushiInit = SushiInit.instance;
		GlobalData gData = GlobalData.instance;
        SushiManager manager = SushiManager.instance;
        SushiLevelDef sLevelDef = SushiLevelDef.instance;

        // Food animations are paused with the customer, but only if the food sprite is marked as
        // animating.
        if (gData.getGamePause() || gData.getPrepActive() || noUpdates)
        {
            PauseAnimation(true);
            if(mMenu.mFood.animating)
		    {
                mMenu.mFood.mFoodSprite.PauseAnim();
            }
            return;
        }
        
        //Unpause animations
        PauseAnimation(false);
        
        if(mMenu.mFood.animating)
        {
            mMenu.mFood.mFoodSprite.UnpauseAnim();
        }

        int ticks = gData.getClockTicks();

        // Without elapsed ticks nothing can change, so hearts, timers and states are left as they
        // are.
        if (ticks == 0)
        {
            return;
        }

        UpdatePatienceDisplay(ticks);

        // Menu reading is over once the lock timer has been at or below zero for one ticking
        // frame. Patience then resumes and the front item is shown as the request without being
        // removed.
        if(mAction == CustomerAction.order)
        {
            if(UpdatePatienceDelay(ticks))
            {
                SetPatienceNoUpdate(false);
                this.getNextShoppingItem(false);
                mAction = CustomerAction.takeorder;
                GameAudio.instance.PlayOrderSound();
            }
        } else if (mAction == CustomerAction.eat)
        {
            // UpdatePatienceDelay becomes true only after the eating time has run out, so the end
            // of the meal is handled here.
            if(UpdatePatienceDelay(ticks))
            {
                //look on the next in the shopping list
                //if it's sushi or teppan, change table
                //if it's something else, ask
                //if they want it
                bool check_more = true;
                while (check_more)
                {
                    // The front item decides what happens next. 1 is a table marker, so the
                    // customer stands and moves to another table. 2 is another dish at this table,
                    // so the customer reads the menu again. 0 means the list is empty, so the
                    // customer pays.
                    int sl_ret = CheckShoppingList();
                    if (sl_ret > 0)
                    {
                        if (sl_ret == 1)
                        {
                            bInlineMove = false;
                            // getNextShoppingItem returns true only when no wait position was
                            // free. In that case it clears the list, so the loop runs again and
                            // takes the pay branch.
                            check_more = getNextShoppingItem(true);
                            if(check_more == false)
                            {
                                mMenu.mFood.SetItemVisibile(false, false, false, false);
                                MenuObjectsActive(false, false, false);
                                // The meal display is cleared and the move is flagged, so the next
                                // SitCustomerOnChair counts a table change.
                                changing_table = true;
                            }
                        }
                        else
                        {
                            mMenu.mFood.SetItemVisibile(false, false, false, false);
                            MenuObjectsActive(true, false, false);
                            mAction = CustomerAction.order;
                            check_more = false;
                        }
                    }
                    else
                    {
                        // With nothing left to want, patience drains again while the customer
                        // waits to pay. The menu plays "Pay" plus the charm color when the
                        // customer matches the active charm.
                        GameGlobals gGlobal = GameGlobals.instance;
                        mAction = CustomerAction.pay;
                        SetPatienceNoUpdate(false);
                        MenuObjectsActive(true, false, false);
                        string active_charm = gGlobal.GetActiveCharm();
                        if(active_charm == mColor)
                        {
                            mMenu.mSprite.PlayAnim("Pay"+active_charm);
                        }
                        else
                        {
                            mMenu.mSprite.PlayAnim("Pay");
                        }
                        PlayCustomerAnim(CustomerAnimation.Sit);
                        mMenu.mFood.SetItemVisibile(false, false, false, false);
                        check_more = false;
                    }
                }
            }
            else
            {
				// While a non-side dish is being eaten, the plate shows the lock timer's remaining
				// percentage; 65 of 130 ticks left shows 50.
				if(!mFood.side)
				{
            		mMenu.mFood.UpdateSushiOnPlate(this.GetPatienceDelay());
				}
            }
        }

        // True only when patience was already at or below zero and draining was allowed this
        // frame.
        bool broken_heart = UpdatePatience(ticks);

        if (broken_heart)
        {
            sLevelDef.UpdateStatus(sushiInit.GetCurrentLevel(), "Leave", 1);
            // The customer is mad
			CustomerAction last_action = mAction;
			mAction = CustomerAction.leave;
			
			// A customer still in line leaves from the queue. A seated customer waiting for food
			// is also removed from the order queue for their counter. A customer with neither the
			// inline state nor a chair is marked leave but not removed here.
			if(last_action == CustomerAction.inline)
			{
				leaveGame(LeaveType.inline, true);
			}
			else
			{
	            if (last_action != CustomerAction.inline)
	            {
	                if (mSeatId != null)
	                {
	                    if (last_action == CustomerAction.waitfood)
	                    {
							if(mTeppan)
							{
	                        	manager.deleteFromOrderedTeppan(this);
							}
							else
							{
								manager.deleteFromOrdered(this);
							}
	                    }
	                    leaveGame(LeaveType.onseat, true);
	                }
	            }
			}
        }
    }

    /// <summary>
    /// Removes the customer from the game. A broken-heart effect is spawned at the customer's
    /// position when asked for; seated customers are also dropped from the seat list. The spawn
    /// delay for the next customer is then set to 25.
    /// </summary>
    public void leaveGame(LeaveType pos, bool brokenheart)
    {
        SushiManager manager = SushiManager.instance;
        SushiControls controls = SushiControls.instance;
        SushiInit sushiInit = SushiInit.instance;

        if (brokenheart)
        {
            GameObject brokenHeart = (GameObject)Instantiate(manager.BrokenHeartPrefab, this.transform.position, Quaternion.identity);
        }

        if (pos == LeaveType.onseat)
        {
            manager.deleteFromSitOnSeat(this);
        }
        
		controls.DeactivateChairHighlight();
        manager.deleteCustomer(this);
        sushiInit.SetCustomerDelay(25);
    }

    /// <summary>
    /// Seats the customer after being dropped on a chair. It sets the order state, refills patience
    /// and freezes it for menu reading, picks the drain rate from the upgrade level, moves onto the
    /// seat, and pays the color-match bonus in sushi mode.
    /// </summary>
    public void SitCustomerOnChair(SushiChair chair)
    {
        GlobalData gData = GlobalData.instance;
        SushiManager manager = SushiManager.instance;
        GameAudio gAudio = GameAudio.instance;
        SushiInfo sushiInfo = SushiInfo.instance;
        SushiLevelDef sLevelDef = SushiLevelDef.instance;
        SushiInit sushiInit = SushiInit.instance;
        TextRef textRef = TextRef.instance;
        GameGlobals gGlobal = GameGlobals.instance;

        mSeatId = chair;

        // The last action becomes drag with its counter reset, unless the last recorded action was
        // getmenu.
        if(gData.getLastAction() != CustomerAction.getmenu)
        {
            gData.setLastActionCounter(0);
            gData.setLastAction(CustomerAction.drag);
        }

        mAction = CustomerAction.order;

        // In sushi mode the patience left over from waiting in line is banked as tip before
        // ResetPatience refills it.
        if(!sushiInfo.JuiceGameActive)
        {
            AddPatienceToTip();
        }

        ResetPatience();
        SetPatienceNoUpdate(true);

        // Juice mode scales the drain by restaurant upgrade; sushi mode uses the dessert or sushi
        // chair upgrade of the chair taken. At level 1 the drain becomes 0.92 per tick.
        if(sushiInfo.JuiceGameActive)
        {
            SetPatienceDelay(juice_customer_order_times[mColor]);
            patience_index = gGlobal.GetJuiceAvailable("Restaurant");
            patience_scale = restaurant_patience_scale[patience_index];
        }
        else
        {
            SetPatienceDelay(customer_order_times[mColor]);
            if(chair.teppan == true)
            {
                patience_index = gGlobal.GetSushiAvailable("DessertChairUpgrade");
                patience_scale = chair_patience_scale[patience_index];
            }
            else
            {
                patience_index = gGlobal.GetSushiAvailable("SushiChairUpgrade");
                patience_scale = chair_patience_scale[patience_index];
            }
        }

        int customer_count = sushiInit.GetCurrentLevel();

        // Only a customer coming from another table records ChangeTables and releases the wait
        // spot picked by StandCustomerByChair.
        if (changing_table)
        {
            sLevelDef.UpdateStatus(customer_count, "ChangeTables", 1);
            manager.FreeUpWaitPosition(customer_id);
        }

        // In sushi mode a teppan customer arriving from the line is mirrored horizontally, with
        // their menu, and orig_scale is updated so a later mirror restores the facing.
        if (bInlineMove)
        {
            if(!sushiInfo.JuiceGameActive && mTeppan)
            {
				Vector3 scale = orig_scale;
				scale.Scale(new Vector3(-1, 1, 1));
				this.transform.localScale = scale;
				orig_scale = this.transform.localScale;

				scale = mMenu.orig_scale;
				scale.Scale(new Vector3(-1, 1, 1));
				mMenu.transform.localScale = scale;
				mMenu.orig_scale = mMenu.transform.localScale;
            }
        }

        // Moves from the drop point to the seat position for the chair's upgrade level; teppan
        // uses the dessert chair level.
        if(mTeppan)
		{
	        this.transform.position = this.transform.position + teppan_chair_offset[gGlobal.GetSushiAvailable("DessertChairUpgrade")];
		}
		else if(sushiInfo.JuiceGameActive)
		{
			this.transform.position = this.transform.position + juice_chair_offset[gGlobal.GetSushiAvailable("SushiChairUpgrade")];
		}
		else
        {
	        this.transform.position = this.transform.position + chair_offset[gGlobal.GetSushiAvailable("SushiChairUpgrade")];
		}
        
        manager.addToSitOnSeat(this);
        
        // Only sushi mode keeps a line queue here, so the customer leaves it and the remaining
        // line is re-laid out.
        if(!sushiInfo.JuiceGameActive)
        {
            manager.deleteFromInlines(this);
            manager.updateInlines();
        }
        PlayCustomerAnim(CustomerAnimation.Sit);
        HideChildObjects(false);
        MenuObjectsActive(true, false, false);
        mMenu.mSprite.PlayAnim("ReadMenu");
        
        // A match needs the chair color to equal the customer color and excludes "Normal". It
        // records dessert or sushi match stats, the match_bonus earnings and per-color seat
        // counts.
        if(!sushiInfo.JuiceGameActive && chair.color == mColor && mColor != "Normal")
        {
            manager.AwardBonus("Match" , chair.transform.position);

			if(chair.teppan)
			{
				sLevelDef.UpdateStatus(customer_count, "DessertMatch", 1);
			}
			else
			{
				sLevelDef.UpdateStatus(customer_count, "SushiMatch", 1);
			}
			
			sLevelDef.UpdateStatus(customer_count, "Earnings", match_bonus);

			if(chair.teppan)
			{
				sLevelDef.UpdateStatus(customer_count, "DessertSeat" + mColor, 1);
				sLevelDef.UpdateStatus(customer_count, "CombinedSeat" + mColor, 1);
			}
			else
			{
				sLevelDef.UpdateStatus(customer_count, "Seat" + mColor, 1);
				sLevelDef.UpdateStatus(customer_count, "CombinedSeat" + mColor, 1);
			}

            gAudio.Play2DSound("Bonus", 1.0f);
        }
    }

    /// <summary>
    /// Moves a seated customer to a free wait spot so they can change tables. Patience resumes even
    /// if no spot is found. On success the customer and menu are mirrored and the customer goes
    /// from the seat list to the line list. Returns whether a spot was found.
    /// </summary>
    public bool StandCustomerByChair()
    {
        SushiManager manager = SushiManager.instance;
        SetPatienceNoUpdate(false);
        Vector3 pos = new Vector3(0, 0, 0);
        bool ret = manager.ChooseWaitPosition(customer_id, ref pos );
        if(ret)
        {
            this.transform.position = pos;
            Vector3 scale = orig_scale;
            scale.Scale(new Vector3(-1, 1, 1));
            this.transform.localScale = scale;
            orig_scale = this.transform.localScale;

            scale = mMenu.orig_scale;
            scale.Scale(new Vector3(-1, 1, 1));
            mMenu.transform.localScale = scale;
            mMenu.orig_scale = mMenu.transform.localScale;
            PlayCustomerAnim(CustomerAnimation.Stand);
            manager.deleteFromSitOnSeat(this);
            manager.addToInlines(this);
        }

        return ret;
    }

    /// <summary>
    /// true activates the bubble and request objects and false deactivates them; either may be
    /// absent.
    /// </summary>
    public void HideChildObjects(bool flag)
    {
        if (mBubble != null)
        {
            mBubble.gameObject.SetActive(flag);
        }
        if (mRequest != null)
        {
            mRequest.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// Builds the customer's whole order for the visit. Item index pools are filled first: every
    /// sushi item, and sushi and teppan sides that are in stock. The loop then runs teppan_count +
    /// 1 rounds, each adding a base item, an optional table marker first in sushi mode, and an
    /// optional side or sweet.
    /// </summary>
    private void generateShoppingList(bool first_customer)
    {
        SushiStore sStore = SushiStore.instance;
        SushiInfo sushiInfo = SushiInfo.instance;
        RandomGen randGen = RandomGen.instance;
        SushiLevelDef sLevelDef = SushiLevelDef.instance;
        SushiManager manager = SushiManager.instance;
        SushiInit sushiInit = SushiInit.instance;
        GameGlobals gGlobal = GameGlobals.instance;
		SHOPPINGDEF new_order = null;
		SHOPPINGDEF new_side_order = null;
		int sushi_or_teppan = 0;

        int customer_count = sushiInit.GetCurrentLevel();
        SushiManager.GENINFODEF levelInfo = sLevelDef.GetLevelInfo(customer_count);

        // The value from GetEatFoodType chooses between the sushi and dessert table-change counts,
        // and in sushi mode it can choose the first table.
        int eat_array_length = manager.GetEatFoodType(levelInfo);

        int teppan_count = 0;
        if(eat_array_length == 0)
        {
            teppan_count = manager.GetSushiChangeTableState(levelInfo);
        }
        else
        {
            teppan_count = manager.GetDessertChangeTableState(levelInfo);
        }

        bool side_selection = manager.GetSideSelection();

        string sweet_type = string.Empty;

        if(sushiInfo.JuiceGameActive)
        {
             sweet_type = manager.GetEatSweetType();           
        }

        // Index pools; picked entries are removed, so one customer gets no repeated base or side
        // from the same pool.
        List<int> type_list = new List<int>();
        List<int> side_list = new List<int>();
        List<int> teppan_list = new List<int>();
        List<int> teppan_side_list = new List<int>();

        int ar_length = sStore.getSushiCount();
        for(int i = 0; i < ar_length; i++)
        {
            type_list.Add(i);
        }
        
        ar_length = sStore.getSushiSideCount();
        for(int i = 0; i < ar_length; i++)
        {
            int item_exists = gGlobal.GetItemAvailable(sushiInfo.JuiceGameActive, sStore.getSushiSideItem(i).name);
            if(item_exists > 0)
            {
                side_list.Add(i);
            }
        }

        ar_length = sStore.getTeppanCount();
        for(int i = 0; i < ar_length; i++)
        {
            teppan_list.Add(i);
        }
        
        ar_length = sStore.getTeppanSideCount();
		// remove one so that we don't have to update all levels in the sushi store sheet
        if(sushiInfo.JuiceGameActive)
		{
			ar_length--;
		}
		
        for(int i = 0; i < ar_length; i++)
        {
            int item_exists = gGlobal.GetItemAvailable(sushiInfo.JuiceGameActive, sStore.getTeppanSideItem(i).name);
            if(item_exists > 0)
            {
                teppan_side_list.Add(i);
            }
        }

        // this for loop adds the plate of food,
        // and stacking each item on top of each other
        for (int j = 0; j <= teppan_count; j++)
        {
            //this is a bandaid,
            // but basically if there are sushi and dessert orders
            // go between them
            // if not , just use whatever the level def says
            if(!sushiInfo.JuiceGameActive)
            {
				if(j > 0)
				{
					sushi_or_teppan = sushi_or_teppan ^ 1;
				}
				else if(levelInfo.dessert_available > 0)
				{
					sushi_or_teppan = eat_array_length;
				}
				else
				{
					sushi_or_teppan = 0;
				}

                if(sushi_or_teppan == 0)
                {
                    new_order = new SHOPPINGDEF("Sushi" , 0, string.Empty, false);
                }
                else
                {
                    new_order = new SHOPPINGDEF("Teppan" , 0, string.Empty, false);
                }
                
                shopping_list.Add(new_order);
            }

            if(sushiInfo.JuiceGameActive)
            {
                new_side_order = new SHOPPINGDEF(string.Empty, 0, string.Empty, false);
                // Picks a random remaining juice base and removes it from the pool.
                int list_index = (int)randGen.GetRandom(0, (uint)(type_list.Count-1));
				SushiManager.FOODDEF temp = sStore.getSushiItem(type_list[list_index]);
                new_side_order.basedish = temp.name;
                type_list.RemoveAt(list_index);
				
				// The first customer on level 16 gets GetUseBlender(true) and the last topping
				// type; everyone else gets GetUseBlender(false) and a topping chosen by customer
				// id.
				if(first_customer && customer_count == 16)
				{
					new_side_order.process = manager.GetUseBlender(true);
					new_side_order.topping = manager.GetLastToppingType();
				}
				else
				{
					new_side_order.process = manager.GetUseBlender(false);
					new_side_order.topping = manager.GetToppingType(customer_id);
				}
            }
            else
            {
                new_side_order = new SHOPPINGDEF(string.Empty,0,string.Empty, false);

                if(new_order.basedish == "Sushi")
                {
                    new_side_order.basedish = manager.GetSushiOrder();
                }
                else
                {
                    // Draws over a range fifty times the pool size and divides by 50 to get an
                    // index. With three entries and a draw up to 149, 0 to 49 maps to 0, 50 to 99
                    // to 1 and 100 to 149 to 2.
                    int list_index = (int)(randGen.GetRandom(0, (uint)(teppan_side_list.Count*50)-1)/50);
                    new_side_order.basedish = sStore.getTeppanSideItem(teppan_side_list[list_index]).name;
                    teppan_side_list.RemoveAt(list_index);
                }
            }
            shopping_list.Add(new_side_order);

			// this generates the side for the item on the back
            if(sushiInfo.JuiceGameActive)
            {
                // A non-empty sweet type adds a separate entry after the juice; Donuts also get an
                // oven process value.
                if(sweet_type != string.Empty)
                {
                    new_side_order = new SHOPPINGDEF(sweet_type, 0, string.Empty, false);
                    if(sweet_type == "Donuts")
                    {
                        new_side_order.process = manager.GetUseOven();
                    }
                    shopping_list.Add(new_side_order);
                }
            }
            else
            {
                // In sushi mode, when the manager allows sides, sushi rounds get a sushi side
                // marked side = true. Dessert rounds get an unmarked dessert side only when the
                // level has desserts.
                new_side_order = null;
                if(side_selection)
                {
                    if(new_order.basedish == "Sushi")
                    {
                        int list_index = (int)randGen.GetRandom(0, (uint)(side_list.Count-1));
                        new_side_order = new SHOPPINGDEF(sStore.getSushiSideItem(side_list[list_index]).name , 0 , string.Empty, true);
                        side_list.RemoveAt(list_index);
                    }
                    else if(levelInfo.dessert_available > 0)
                    {
                            int list_index = (int)(randGen.GetRandom(0, (uint)(teppan_side_list.Count*50)-1)/50);
                            new_side_order = new SHOPPINGDEF(sStore.getTeppanSideItem(teppan_side_list[list_index]).name,0, string.Empty, false);
                            teppan_side_list.RemoveAt(list_index);
                    }
                }

                if(new_side_order != null)
                {
                    shopping_list.Add(new_side_order);
                }
            }
        }
    }

    /// <summary>
    /// 0 for an empty list, 1 when the front is a table marker, 2 for any dish name.
    /// </summary>
    int CheckShoppingList()
    {
        int ret_val = 0;

        if(shopping_list.Count != 0)
        {
            switch(shopping_list[0].basedish)
            {
                case "Teppan":
                case "Sushi":
                    ret_val = 1;
                    break;
                default:
                    ret_val = 2;
                    break;
            }
        }

        return ret_val;
    }

    /// <summary>
    /// Only outside juice mode, a processed item records Oven for Donuts and Blender for anything
    /// else.
    /// </summary>
    void UpdateLevelBonus(SHOPPINGDEF def)
    {
        SushiInfo sushiInfo = SushiInfo.instance;
        SushiLevelDef sLevelDef = SushiLevelDef.instance;
        SushiInit sushiInit = SushiInit.instance;
        
        if(!sushiInfo.JuiceGameActive)
        {
            if(def.process != 0)
            {
                if(def.basedish == "Donuts")
                {
                    sLevelDef.UpdateStatus(sushiInit.GetCurrentLevel(), "Oven", 1);
                }
                else
                {
                    sLevelDef.UpdateStatus(sushiInit.GetCurrentLevel(), "Blender", 1);
                }
            }
        }
    }

    /// <summary>
    /// Checks whether the chef holds the front item, left hand first and the right hand only if the
    /// left fails. Sushi mode needs only a name match. Juice mode also needs the processed value
    /// and the topping to match. A match empties that hand and returns true; the shopping list
    /// itself is not changed.
    /// </summary>
    public bool AcceptFoodItem(SushiChef chef)
    {
        SushiInfo sushiInfo = SushiInfo.instance;
        bool flag = false;

        if(shopping_list.Count > 0)
        {
            bool item_required = false;
            bool process_satisfied = false;
            bool topping_satisfied = false;

            if (chef.left_hand != null && shopping_list[0].basedish == chef.left_hand.name)
            {
                item_required = true;

                if(sushiInfo.JuiceGameActive)
                {
                    if(chef.left_hand_item.processed == shopping_list[0].process)
                    {
                        process_satisfied = true;
                    }
                }
                else
                {
                    process_satisfied = true;
                }

                if(sushiInfo.JuiceGameActive)
                {
                    // An empty topping requires an empty extra slot, and any other topping
                    // requires an extra with exactly that name.
                    if(((chef.left_hand_extra == null && shopping_list[0].topping == string.Empty) || (chef.left_hand_extra != null && ((chef.left_hand_extra.name == shopping_list[0].topping)))))
                    {
                        topping_satisfied = true;
                    }
                }
                else
                {
                    topping_satisfied = true;
                }

		if(item_required == true && process_satisfied == true && topping_satisfied == true)
                {
                    chef.EmptyHands("Left");
                    flag = true;
                }
            }

            if (!flag && chef.right_hand != null && shopping_list[0].basedish == chef.right_hand.name)
            {
                item_required = true;
                process_satisfied = false;
                topping_satisfied = false;

                if(sushiInfo.JuiceGameActive)
                {
                    if(chef.right_hand_item.processed == shopping_list[0].process)
                    {
                        process_satisfied = true;
                    }
                }
                else
                {
                    process_satisfied = true;
                }

                if(sushiInfo.JuiceGameActive)
                {
                    if(((chef.right_hand_extra == null && shopping_list[0].topping == string.Empty) || (chef.right_hand_extra != null && ((chef.right_hand_extra.name == shopping_list[0].topping)))))
                    {
                        topping_satisfied = true;
                    }
                }
                else
                {
                    topping_satisfied = true;
                }

		if(item_required == true && process_satisfied == true && topping_satisfied == true)
                {
                    chef.EmptyHands("Right");
                    flag = true;
                }
            }
        }

        // Bonus stats use the front item that was just matched.
        if(flag)
        {
            UpdateLevelBonus(shopping_list[0]);
        }

        return flag;
    }

	//this function will take on the next item on the shopping_list
	// and update the Bubble and request sprites
	// returns true if the customer could not be moved to a wait position
    public bool getNextShoppingItem(bool bRemove)
    {
        SushiManager manager = SushiManager.instance;
	    SushiInfo sushiInfo = SushiInfo.instance;
		SushiInit sushiInit = SushiInit.instance;
		SushiLevelDef sLevelDef = SushiLevelDef.instance;
		bool ret = false;

		int customer_count = sushiInit.GetCurrentLevel();
		SushiManager.GENINFODEF levelInfo = sLevelDef.GetLevelInfo(customer_count);

        string local_new_order = shopping_list[0].basedish;
        string local_topping = shopping_list[0].topping;
        uint local_process = shopping_list[0].process;

        if (bRemove)
        {
            shopping_list.RemoveAt(0);
        }

        switch (local_new_order)
        {
            // Table markers put the customer back in line or at a wait spot, set the counter type
            // and the inline state, and show the bubble and request only on levels with desserts.
            case "Teppan":
                if(bInlineMove)
                {
                    manager.addToInlines(this);
                }
                else
                {
                    if(StandCustomerByChair() == false)
                    {
                        shopping_list.Clear();
						ret = true;
						break;
                    }
                }
                mTeppan = true;
                mAction = CustomerAction.inline;

                if(levelInfo.dessert_available == 0)
                {
                    HideChildObjects(false);
                }
                else
                {
                    HideChildObjects(true);
                }
                
                mBubble.mSprite.PlayAnim(local_new_order);
                mRequest.mSprite.PlayAnim(local_new_order);
                break;
            case "Sushi":
                if(bInlineMove)
                {
                    manager.addToInlines(this);
                }
                else
                {
                    if(StandCustomerByChair() == false)
                    {
                        //this means no chairs are available
                        //should never be true
                        shopping_list.Clear();
						ret = true;
						break;
                    }
                }
                mTeppan = false;
                mAction = CustomerAction.inline;

                if(levelInfo.dessert_available == 0)
                {
                    HideChildObjects(false);
                }
                else
                {
                    HideChildObjects(true);
                }
                mBubble.mSprite.PlayAnim(local_new_order);
                mRequest.mSprite.PlayAnim(local_new_order);
                break;
            // Any other entry is a dish. If no FoodInfo item has that name, mFood, mTopping and
            // mProcess keep their old values.
            default:
                //update the anim frame
                int ar_length = sushiInfo.FoodInfoCount();

                for (int i = 0; i < ar_length; i++)
                {
                    if (sushiInfo.FoodInfoItem(i).name == local_new_order)
                    {
                        this.mFood = sushiInfo.FoodInfoItem(i);
                        this.mTopping = local_topping;
						this.mProcess = local_process;
                        break;
                    }
                }

				bool show_food = (local_new_order != string.Empty);
				bool show_topping = (local_topping != string.Empty);

                mMenu.mFood.SetItemVisibile(false, true, true, false);
                MenuObjectsActive(true, show_food, show_topping);

                if(sushiInfo.JuiceGameActive)
                {
                    // Menu frame 1 is shown in juice mode and frame 0 in sushi mode.
                    mMenu.mSprite.PlayAnim("Order", 1);
                }
                else
                {
                    mMenu.mSprite.PlayAnim("Order", 0);
                }

                if(show_food)
                {
                    // Cup drinks show the frame matching the process value; other processed food
                    // shows frame 4; unprocessed food plays the default clip.
                    if(sushiInfo.JuiceGameActive && this.mFood.needs_cup)
                    {
                        mMenu.mFood.mFoodSprite.PlayAnim(local_new_order + "Cup", (int)local_process);
                        mMenu.mFood.animating = false;
                    }
                    else if(local_process != 0)
                    {
                        mMenu.mFood.mFoodSprite.PlayAnim(local_new_order, 4);
                        mMenu.mFood.animating = false;
                    }
                    else
                    {
                        mMenu.mFood.mFoodSprite.PlayAnim(local_new_order);
                        mMenu.mFood.animating = false;
                    }
                }

                if(show_topping)
                {
                    mMenu.mFood.mToppingSprite.PlayAnim(local_topping + "Topping");
                }

                PlayCustomerAnim(CustomerAnimation.Sit);

                break;
        }
        return ret;
    }

    /// <summary>
    /// Drops the front item; throws if the list is empty.
    /// </summary>
    public void RemoveShoppingItem()
    {
        shopping_list.RemoveAt(0);
    }

    public int GetShoppingListLength()
    {
        return shopping_list.Count;
    }

    /// <summary>
    /// Returns the entry itself, so callers can change it in place.
    /// </summary>
    public SHOPPINGDEF GetShoppingItem(int index)
    {
        return shopping_list[index];
    }

    /// <summary>
    /// Reports whether the food and topping sprites are active, so StartEat can keep the same
    /// visibility.
    /// </summary>
    public void GetMenuObjectActive(ref bool food_flag, ref bool topping_flag)
    {
        food_flag = mMenu.mFood.mFoodSprite.gameObject.activeSelf;
        topping_flag = mMenu.mFood.mToppingSprite.gameObject.activeSelf;
    }

    /// <summary>
    /// Shows or hides the menu, activates food and topping sprites, and places them. A visible menu
    /// needs mSeatId because it moves to the chair's node. The dessert node number is chair_id - 5,
    /// so chair 7 uses "LOC_DessertFood2".
    /// </summary>
    public void MenuObjectsActive(bool menu_flag, bool food_flag, bool topping_flag)
    {
        SushiInfo sushiInfo = SushiInfo.instance;
        SushiMovement sMovement = SushiMovement.instance;
        
        if(menu_flag)
        {
            mMenu.mSprite.Hide(false);
        }
        else
        {
            mMenu.mSprite.Hide(true);
        }

        mMenu.mFood.mFoodSprite.gameObject.SetActive(food_flag);
        mMenu.mFood.mToppingSprite.gameObject.SetActive(topping_flag);

        if(menu_flag)
        {
            if(sushiInfo.JuiceGameActive)
            {
                string target_name = "LOC_Food" + mMenu.owner.mSeatId.chair_id;
                Vector3 temp = sMovement.GetMoveNode(target_name);
                mMenu.transform.position = temp;
            }
            else if(mTeppan == true)
            {
                string target_name = "LOC_DessertFood" + (mMenu.owner.mSeatId.chair_id - 5);
                Vector3 temp = sMovement.GetMoveNode(target_name);
                mMenu.transform.position = temp;
            }
            else
            {
                string target_name = "LOC_Food" + mMenu.owner.mSeatId.chair_id;
                Vector3 temp = sMovement.GetMoveNode(target_name);
                mMenu.transform.position = temp;
            }
        }

        // Food with a topping uses juice offsets, with a glass offset while the menu is open.
        // Without a topping the offset depends on whether a plate is shown, the mode, and
        // mFood.side, so mFood must already be set here.
        if(food_flag)
        {
            if(topping_flag)
            {
                if(!menu_flag)
                {
                    this.mMenu.mFood.mFoodSprite.transform.localPosition = juice_base_offset;
                    this.mMenu.mFood.mToppingSprite.transform.localPosition = juice_topping_offset;
                }
                else
                {
                    this.mMenu.mFood.mFoodSprite.transform.localPosition = mMenu.mFood.GetGlassOffset();
                    this.mMenu.mFood.mToppingSprite.transform.localPosition = juice_topping_offset;
                }
            }
            else // no topping items
            {
                //this for sure plate items
                if(this.mMenu.mFood.mPlateSprite.renderer.enabled)
                {
                    if(this.mFood.side)
                    this.mMenu.mFood.mFoodSprite.transform.localPosition = mMenu.mFood.GetDessertOffset();
                    else
                    this.mMenu.mFood.mFoodSprite.transform.localPosition = mMenu.mFood.GetFishOffset();
                }
                else if(sushiInfo.JuiceGameActive)
                {
                    if(this.mFood.side)
                        this.mMenu.mFood.mFoodSprite.transform.localPosition = juice_side_offset;
                    else
                        this.mMenu.mFood.mFoodSprite.transform.localPosition = mMenu.mFood.GetGlassOffset();

                }
                else if(this.mFood.side && !menu_flag)
                {
                    this.mMenu.mFood.mFoodSprite.transform.localPosition = mMenu.mFood.GetSideOffset();
                }
                else
                {
                    this.mMenu.mFood.mFoodSprite.transform.localPosition = mMenu.mFood.GetSushiOffset();
                }
            }
        }
    }

    /// <summary>
    /// Fraction of patience left: 1 is full, and it can dip slightly below 0.
    /// </summary>
    public float GetPatienceRating()
    {
        return mPatience / mOrigPatience;
    }

    /// <summary>
    /// Creates one heart per heart count for the color, parented to the customer and stacked upward
    /// by 6 units; the third heart in sushi mode sits at (-22, 8, -32).
    /// </summary>
    public void GeneratePatienceDisplay()
    {
        SushiManager manager = SushiManager.instance;
        SushiInfo sushiInfo = SushiInfo.instance;

        int num_hearts = patience_heart_count[mColor];

        for(int i = 0; i < num_hearts; i++)
        {
            GameObject new_object = (GameObject)(GameObject.Instantiate(HeartPrefab, Vector3.zero, Quaternion.identity));
            SushiHeart heart = new_object.GetComponent<SushiHeart>();
            patience_hearts.Add(heart);
            if(sushiInfo.JuiceGameActive)
            {
                manager.ConnectObjectToParent(heart.transform, this.transform, juice_heart_offset + heart_step * i, Quaternion.identity, heart_scale);
            }
            else
            {
                manager.ConnectObjectToParent(heart.transform, this.transform, sushi_heart_offset + heart_step * i, Quaternion.identity, heart_scale);
            }
        }
    }
    
    /// <summary>
    /// Spreads remaining patience over the hearts in fill steps and sets each heart's frame. It
    /// also sets the mood and runs the wave cycle. Skipped while mOrigPatience is 0, which avoids
    /// dividing by zero.
    /// </summary>
    void UpdatePatienceDisplay(int ticks)
    {
        SushiTraining training = SushiTraining.instance;

		if(mOrigPatience != 0)
		{
			// Example: 3 hearts, 200 of 420 patience. There are 6 steps, and ratio = 200 × 6 / 420
			// = 2.86, rounded up to 3. The first heart is full (frame 2) with 1 step left, the
			// second gets frame 1, and the third gets frame 0.
			int heart_total_frames = (heart_frame_count - 1);
			float original_animated_hearts = patience_hearts.Count * heart_total_frames;
			float ratio = (mPatience * original_animated_hearts) / mOrigPatience;

			int frame_range = Mathf.CeilToInt(ratio);

	        //for increasing the emoticon
	        float rating = (mPatience * 3) / mOrigPatience;

			if(rating >= 2)
			{
				patience_smile = 2;
			}
			else if(rating >= 1)
			{
				patience_smile = 1;
			}
			else
			{
				patience_smile = 0;
			}

	        PlayWaveAnim(ticks);

			int num_hearts = patience_hearts.Count;
			//update anims
	        for(int i = 0; i < num_hearts; i++)
			{
				// Non-empty frames are shifted by two per upgrade level; the empty frame 0 is
				// never shifted.
				if(frame_range >= heart_frame_count)
				{
					if(heart_total_frames == 0)
					{
						patience_hearts[i].SetHeartAnim(heart_total_frames);
					}
					else
					{
						patience_hearts[i].SetHeartAnim(heart_total_frames + patience_index *2);
					}
					frame_range -= heart_total_frames;
				}
				else
				{
					if (frame_range == 0)
					{
						patience_hearts[i].SetHeartAnim(frame_range);
					}
					else
					{
						patience_hearts[i].SetHeartAnim(frame_range + patience_index*2);
					}
					frame_range = 0;
				}

                // The pulse scale is applied only outside tutorial mode.
                if(!training.getTutorialMode())
                {
                    Vector3 scale = heart_scale;
                    scale.Scale(heart_scale_tweak[heart_tweak_val]);
                    patience_hearts[i].transform.localScale = scale;
                    heart_tweak_val = (heart_tweak_val + 1) % heart_scale_tweak.Length;
                }
			}
		}
    }

    /// <summary>
    /// Sets both values, so the customer starts full and ratios begin at 1.
    /// </summary>
    public void SetPatience(float time)
    {
        this.mOrigPatience = this.mPatience = time;
    }

    /// <summary>
    /// Drains only outside tutorial mode, when not frozen, and when SushiControls does not report
    /// this customer as the active one. Returns true only on a call after patience has already
    /// reached zero. From 1 patience at 2 ticks and 0.85 drain, it drops to -0.7 and then reports.
    /// </summary>
    public bool UpdatePatience(int ticks)
    {
        SushiControls sushiControls = SushiControls.instance;
        SushiTraining training = SushiTraining.instance;
        bool ret = false;
        
        if(!training.getTutorialMode() && !GetPatienceNoUpdate() && (sushiControls.GetActiveCustomer() != this))
        {
            if(mPatience > 0)
            {
                mPatience -= ticks * patience_scale;
            }
            else
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Adds a percentage of full patience, capped at full. With full patience 420 and 100 left, a
    /// 50 percent boost gives 310.
    /// </summary>
    public void BoostPatience(float percent)
    {
        float value = mPatience + percent * mOrigPatience / 100;
        if(value < mOrigPatience)
        {
            mPatience = value;
        }
        else
        {
            mPatience = mOrigPatience;
        }
    }

    public void SetPatienceNoUpdate(bool flag)
    {
        mPatienceNoUpdate = flag;
    }

    public bool GetPatienceNoUpdate()
    {
        return mPatienceNoUpdate;
    }

    /// <summary>
    /// Starts an ordering or eating countdown; the starting value is kept for GetPatienceDelay.
    /// </summary>
    void SetPatienceDelay(int time)
    {
        this.mOrigLockTimer = this.mLockTimer = time;
    }

    /// <summary>
    /// Integer percent of the countdown remaining: 65 of 130 gives 50. After an overshoot it can be
    /// negative.
    /// </summary>
    int GetPatienceDelay()
    {
        return (100 * mLockTimer) / mOrigLockTimer;
    }

    public void ForcePatienceDelay(bool flag)
    {
        mForceLockTimer = flag;
    }

    /// <summary>
    /// Counts down outside tutorial mode, or inside it when forced, and returns true only on a call
    /// after the timer has reached zero.
    /// </summary>
    bool UpdatePatienceDelay(int ticks)
    {
        SushiTraining training = SushiTraining.instance;

        bool ret = false;

        if (mForceLockTimer || !training.getTutorialMode())
        {
            if (mLockTimer > 0)
            {
                mLockTimer -= ticks;
            }
            else
            {
                ret = true;
            }
        }
        return ret;
    }

    public CustomerAction Get_mAction()
    {
        return mAction;
    }

    public SushiChair Get_mSeatId()
    {
        return mSeatId;
    }

    public string Get_mColor()
    {
        return mColor;
    }

    /// <summary>
    /// Sets the head from the mood, for example "Girl_Happy"; skipped while patience is frozen, so
    /// eating and ordering heads stay.
    /// </summary>
    void PlayHeadAnim()
    {
        string side = mSex + "_";

        if (!GetPatienceNoUpdate())
        {
            if (patience_smile > 1)
            {
                mHeadSprite.DoAnim(side + "Happy");
            }
            else if (patience_smile > 0)
            {
                mHeadSprite.DoAnim(side + "Normal");
            }
            else
            {
                mHeadSprite.DoAnim(side + "Sad");
            }
        }
    }

    /// <summary>
    /// Orange customers use the Normal art. After the 80-tick wait, outside tutorial mode the
    /// customer waves when happy or normal, or shows a fist when sad. Seated customers face front.
    /// A complaint sound plays and the gesture holds for 20 ticks before resting. In tutorial mode
    /// the countdown stays expired and no gesture starts.
    /// </summary>
    void PlayWaveAnim(int ticks)
    {
        SushiTraining training = SushiTraining.instance;
        string side = mSex + "_";
        string item = mColor;

        if (item == "Orange")
        {
            item = "Normal";
        }
        
        if (!GetPatienceNoUpdate())
        {
            this.wave_ticks -= ticks;
            if (wave_ticks <= 0)
            {
                if (wave_mode == 0)
                {

                    if(!training.getTutorialMode())
                    {
                        if (patience_smile > 1)
                        {
                            if(mSeatId != null)
                            {
                                mHeadSprite.DoAnim(side + "Happy_Front");
                                if (mSex == "Girl")
                                {
                                    mFlowerSprite.PlayAnim(item + "_Front");
                                }
                                else
                                {
                                    mHatSprite.PlayAnim(item + "_Front");
                                }
                            }
                            else
                            {
                                mHeadSprite.DoAnim(side + "Happy");
                            }
                            mRightArmSprite.DoAnim(side + "Wave");
                        }
                        else if (patience_smile > 0)
                        {
                            if(mSeatId != null)
                            {
                                mHeadSprite.DoAnim(side + "Normal_Front");
                                if (mSex == "Girl")
                                {
                                    mFlowerSprite.PlayAnim(item + "_Front");
                                }
                                else
                                {
                                    mHatSprite.PlayAnim(item + "_Front");
                                }
                            }
                            else
                            {
                                mHeadSprite.DoAnim(side + "Normal");
                            }
                            mRightArmSprite.DoAnim(side + "Wave");
                        }
                        else
                        {
                            if(mSeatId != null)
                            {
                                mHeadSprite.DoAnim(side + "Sad_Front");
                                if (mSex == "Girl")
                                {
                                    mFlowerSprite.PlayAnim(item + "_Front");
                                }
                                else
                                {
                                    mHatSprite.PlayAnim(item + "_Front");
                                }
                            }
                            else
                            {
                                mHeadSprite.DoAnim(side + "Sad");
                            }
                            mRightArmSprite.DoAnim(side + "Fist");
                        }
                        this.wave_ticks = 20;
                        wave_mode = 1;
                        GameAudio.instance.PlayComplainSound();
                    }
                }
                else
                {
                    if(mSeatId != null)
                    {
                        if (patience_smile > 1)
                        {
                            mHeadSprite.DoAnim(side + "Happy");
                        }
                        else if (patience_smile > 0)
                        {
                            mHeadSprite.DoAnim(side + "Normal");
                        }
                        else
                        {
                            mHeadSprite.DoAnim(side + "Sad");
                        }

                        if (mSex == "Girl")
                        {
                            mFlowerSprite.PlayAnim(item);
                        }
                        else
                        {
                            mHatSprite.PlayAnim(item);
                        }
                        mRightArmSprite.PlayAnim(side + "Rest");
                    }
                    else
                    {
                        mRightArmSprite.PlayAnim(side + "Down");
                    }
                    
                    this.wave_ticks = 80;
                    wave_mode = 0;
                }
            }
        }
    }

    /// <summary>
    /// Clip names are the sex prefix plus pose and color, for example "Boy_Stand_Red". Sit uses the
    /// "Eat_" body clip with sitting legs, and Eat also switches head, arm and accessory to eating
    /// clips.
    /// </summary>
    public void PlayCustomerAnim(CustomerAnimation anim)
    {
        string side = mSex + "_";
        string item = mColor;

        if (item == "Orange")
        {
            item = "Normal";
        }
        
        switch (anim)
        {
            case CustomerAnimation.Stand:
                this.PlayHeadAnim();
                mBodySprite.PlayAnim(side + "Stand_" + item);
                mLegsSprite.PlayAnim(side + "Stand_" + item);
                mLeftArmSprite.PlayAnim(side + "Down");
                mRightArmSprite.PlayAnim(side + "Down");
                if (mSex == "Girl")
                {
                    mFlowerSprite.PlayAnim(item);
                }
                else
                {
                    mHatSprite.PlayAnim(item);
                }
                break;
            case CustomerAnimation.Sit:
                this.PlayHeadAnim();
                mBodySprite.PlayAnim(side + "Eat_" + item);
                mLegsSprite.PlayAnim(side + "Sit_" + item);
                mLeftArmSprite.PlayAnim(side + "Down");
                mRightArmSprite.PlayAnim(side + "Rest");
                if (mSex == "Girl")
                {
                    mFlowerSprite.PlayAnim(item);
                }
                else
                {
                    mHatSprite.PlayAnim(item);
                }
                break;
            case CustomerAnimation.Eat:
                mHeadSprite.PlayAnim(side + "Eat");
                mBodySprite.PlayAnim(side + "Eat_" + item);
                mLegsSprite.PlayAnim(side + "Sit_" + item);
                mLeftArmSprite.PlayAnim(side + "Down");
                mRightArmSprite.PlayAnim(side + "Eat");
                if (mSex == "Girl")
                {
                    mFlowerSprite.PlayAnim(item + "_Eat");
                }
                else
                {
                    mHatSprite.PlayAnim(item + "_Eat");
                }
                break;
        }
    }

    /// <summary>
    /// Pauses or resumes all seven sprite parts together, only when the requested state differs
    /// from the current one.
    /// </summary>
    void PauseAnimation(bool flag)
    {
        if(bAnimPause != flag)
        {
            if(flag == true)
            {
                mHeadSprite.PauseAnim();
                mBodySprite.PauseAnim();
                mLegsSprite.PauseAnim();
                mLeftArmSprite.PauseAnim();
                mRightArmSprite.PauseAnim();
                mFlowerSprite.PauseAnim();
                mHatSprite.PauseAnim();
            }
            else
            {
                mHeadSprite.UnpauseAnim();
                mBodySprite.UnpauseAnim();
                mLegsSprite.UnpauseAnim();
                mLeftArmSprite.UnpauseAnim();
                mRightArmSprite.UnpauseAnim();
                mFlowerSprite.UnpauseAnim();
                mHatSprite.UnpauseAnim();
            }
            bAnimPause = flag;
        }
    }

    /// <summary>
    /// Matches only while the customer is taking an order. The base dish must always match. A
    /// process of -1 skips the process check, and an empty topping skips the topping check. For a
    /// front item ("Apple", 1, "Cream"), ("Apple", -1, "Cream") and ("Apple", 1, "") both match.
    /// </summary>
    public bool CompareFoodRequest(string basedish, int process, string topping)
    {
        bool compare = false;
        if(mAction == CustomerAction.takeorder)
        {
            if(process == -1 && shopping_list[0].basedish == basedish && shopping_list[0].topping == topping)
            {
                compare = true;
            }
            else if(topping == string.Empty && shopping_list[0].basedish == basedish && shopping_list[0].process == process)
            {
                compare = true;
            }
            else if(shopping_list[0].basedish == basedish && shopping_list[0].process == process && shopping_list[0].topping == topping)
            {
                compare = true;
            }
        }

        return compare;
    }
}
