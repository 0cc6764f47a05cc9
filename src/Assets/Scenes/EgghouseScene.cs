using System.Reflection;
using UnityEngine;
using static Scenes;

// Level Egghouse: the egg house (pet care, selling, graduation, the creature store).
// Holds only what the code looks up or reads (StoreData's hierarchy as in
// ShopScene), with blank placeholder art. EgghouseGame (on the MainCamera) sets the house up in
// OnLevelWasLoaded: it puts the saved pets on their pillows (clones of the four pet prefabs) and the
// shelf of eight items (clones of StoreItemPrefab, each over a StoreBgPrefab clone).
//
// The view: EgghouseGame lays the shelf out from GLOBAL_ENUM.SCN_LEFT/SCN_TOP (x -7.35 .. 7.2,
// y -4.6 .. 6.7: the shelf sits at y 5.4) and the 14 pillows between y 2.16 and -2.7, so the camera
// looks at the middle of that area with an orthographic size of 5.65 (its 11.3 units high).
// Depth: a smaller z is in front; pets near z 0.1, the shelf at -1.2, the menus -2 .. -5, the creature
// store -6 .. -7.8, the persistent screen fade -9, the reward pop-ups -9.5.
public static class EgghouseScene {

	// Assets (prefabs) of the level: kept across builds, made again after a host reset.
	static GameObject sushiCatPrefab, sushiMousePrefab, juiceMousePrefab, gardenPetPrefab;
	static GameObject storeItemPrefab, talkItemPrefab, countTextPrefab, storeBgPrefab;
	static GameObject shadowPrefab, emotionPrefab, talkingPrefab, itemAnimPrefab, rewardPrefab;
	static GameObject sushiTabPrefab, juiceTabPrefab, bubbleTabPrefab, creatureTabPrefab;

	/// <summary>
	/// The centre and size of the garden area: x (-7.35 + 7.2) / 2 = -0.075, y (-4.6 + 6.7) / 2 =
	/// 1.05, height 6.7 + 4.6 = 11.3, and width 11.3 x 1.34, about 15.1.
	/// </summary>
	const float ViewX = -0.075f, ViewY = 1.05f, ViewW = 15.1f, ViewH = 11.3f;

	// The pillows: EgghouseGame.location, where the pets sit.
	static readonly float[,] pillows = {
		{ -1.37f, 2.16f }, { 1.15f, 2.16f },
		{ -2.55f, 0.55f }, { -0.08f, 0.55f }, { 2.52f, 0.55f },
		{ -4.0f, -1.1f }, { -1.3f, -1.1f }, { 1.36f, -1.1f }, { 3.9f, -1.1f },
		{ -5.0f, -2.7f }, { -2.52f, -2.7f }, { -0.05f, -2.7f }, { 2.55f, -2.7f }, { 5.1f, -2.7f },
	};

	// Animation names by index: the items (EgghouseGame.GIVING), the pets (Fuzzball's animIndex),
	// the coins (EggReward's drop type: 0 pays $30, 1 pays $10).
	static readonly string[] itemAnims = { "milk", "honey", "food", "rattle", "shower", "book", "sell", "egg" };
	/// <summary>
	/// The index is Fuzzball's animIndex, so the order cannot change alone.
	/// </summary>
	static readonly string[] petAnims = { "baby", "baby crying", "baby asleep", "adult", "adult crying", "adult asleep",
		"egg", "egg cracking", "cracked egg" };

	public static void Build() {
		// Made first, since the buttons below are pointed at it.
		GuiControl gui = Obj("GuiControl", null, 0f, 0f, 0f).AddComponent<GuiControl>();

		// ---- the camera with EgghouseGame ----
		Camera camera = Scenes.MainCamera();
		// Half of 11.3, so the size is 5.65.
		camera.orthographicSize = ViewH * 0.5f;
		camera.transform.position = new Vector3(ViewX, ViewY, -10f);
		EgghouseGame game = camera.gameObject.AddComponent<EgghouseGame>();
		// Each pet prefab is made once into its static field and reused on later builds.
		game.SushiCatPrefab = PetPrefab(ref sushiCatPrefab, "SushiCat");
		game.SushiMousePrefab = PetPrefab(ref sushiMousePrefab, "SushiMouse");
		game.JuiceMousePrefab = PetPrefab(ref juiceMousePrefab, "JuiceMouse");
		game.GardenPetPrefab = PetPrefab(ref gardenPetPrefab, "GardenPet");
		game.StoreItemPrefab = StoreItemPrefab();
		game.StoreBgPrefab = StoreBgPrefab();

		// The pillows the pets sit on (EgghouseGame.location): blank art, and where the console drops an
		// item on a pet (`drag Milk Pillow3`)
		for (int i = 0; i < pillows.GetLength(0); i++) {
			// Names start at Pillow0, so Pillow3 is row 3, at (-0.08, 0.55).
			Sprite<PackedSprite>(Obj("Pillow" + i, null, pillows[i, 0], pillows[i, 1], 0.3f), 1.8f, 0.8f);
		}

		game.moneyAmount = Text("MoneyAmount", null, 5.5f, 4.5f, -1f, "").gameObject;

		// Tutorial arrow of the story egg (SushiArrow; EgghouseGame hides it in Awake)
		GameObject arrow = Obj("TutorialArrow", null, 0f, 0f, -3f);
		Sprite<PackedSprite>(arrow, 0.8f, 0.5f);
		arrow.AddComponent<SushiArrow>();
		game.tutorialArrow = arrow;

		// Tutorial messages of the story egg (found by its tag; scaled up from nothing when it slides in)
		GameObject tutorial = Obj("TutorialPanel", null, 3.75f, -1.2f, -8f);
		tutorial.tag = "TutorialPanel";
		tutorial.transform.localScale = Vector3.zero;
		Sprite<PackedSprite>(tutorial, 6f, 4f).renderer.enabled = false;
		TutorialPanel tutorialPanel = tutorial.AddComponent<TutorialPanel>();
		tutorialPanel.type = TutorialPanel.PANEL_TYPE.NONE;
		tutorialPanel.Title = Text("Title", tutorial, -0.2f, 1.32f, -1f, "").gameObject;
		tutorialPanel.Desc = Text("Desc", tutorial, -0.2f, 0.67f, -1f, "").gameObject;
		GameObject cont = Obj("BtnContinue", tutorial, -0.05f, -1.52f, -1f);
		Sprite<PackedSprite>(cont, 1.6f, 0.6f).renderer.enabled = false;
		tutorialPanel.BtnContinue = cont;

		BuildMenu(gui);

		// Graduation pop-up (GraduationReward scales it up from nothing; its animation is the pet's type)
		GameObject graduation = Obj("GraduationReward", null, ViewX, 2.6f, -9.5f);
		Sprite<PackedSprite>(graduation, 3f, 3f).SetAnimations("SushiCat", "SushiMouse", "JuiceMouse", "GardenPet");
		graduation.AddComponent<GraduationReward>();
		RewardChildren(graduation, gui, "AcceptGraduationEgghouse");

		// Story reward pop-up (the story egg hatched: the juice restaurant is unlocked)
		GameObject story = Obj("StoryLineReward", null, ViewX, 2.6f, -9.5f);
		Sprite<PackedSprite>(story, 3f, 3f);
		story.AddComponent<StoryLineReward>();
		// Made before the wood, which goes under the same pop-up.
		RewardChildren(story, gui, "AcceptStoryRewardEgghouse");
		GameObject wood = Obj("GiftWood", story, 0f, -1.2f, 0.1f);
		Sprite<PackedSprite>(wood, 5f, 1.6f);
		Sprite<PackedSprite>(Obj("paper", wood, 0f, 0f, -0.05f), 4.6f, 1.3f);
		Sprite<PackedSprite>(Obj("shadow", wood, 0.1f, -0.1f, 0.05f), 5f, 1.6f);

		BuildStore(gui);
	}

	// EgghouseMenu: "MenuPanel1" (the pause button and the way to the creature store), "MenuPanel2" (pause:
	// leave for the town map or play on) and "ConfirmPanel" (sell a pet: its Text tells the price).
	static void BuildMenu(GuiControl gui) {
		GameObject menu = Obj("EgghouseMenu", null, 0f, 0f, -2f);
		menu.AddComponent<EgghouseMenu>();
		UIPanelManager mgr = menu.AddComponent<UIPanelManager>();

		GameObject panel1 = Obj("MenuPanel1", menu, 0f, 0f, 0f);
		panel1.AddComponent<UIPanel>();
		Button("ShopButton", panel1, 3.9f, 5.6f, -0.1f, 1.8f, 0.8f, gui, "EgghouseStoreActivate");
		Button("MenuButton", panel1, 6.3f, 5.6f, -0.1f, 1.8f, 0.8f, gui, "ClickEgghouseExit");

		GameObject panel2 = Obj("MenuPanel2", menu, ViewX, ViewY, -1f);
		panel2.AddComponent<UIPanel>();
		Sprite<PackedSprite>(panel2, 6f, 3.5f);
		Button("BtnExit", panel2, -1.3f, -0.9f, -0.1f, 2f, 0.7f, gui, "EgghouseConfirmExit");
		ChangePanelButton("BtnCancel", panel2, 1.3f, -0.9f, -0.1f, 2f, 0.7f, mgr, "MenuPanel1", gui, "CancelEgghouseExit");

		GameObject confirm = Obj("ConfirmPanel", menu, ViewX, ViewY, -1f);
		confirm.AddComponent<UIPanel>();
		Sprite<PackedSprite>(confirm, 6f, 3.5f);
		Text("Text", confirm, 0f, 0.6f, -0.1f, "");
		Button("BtnSell", confirm, -1.3f, -0.9f, -0.1f, 2f, 0.7f, gui, "sellConfirm");
		Button("BtnKeep", confirm, 1.3f, -0.9f, -0.1f, 2f, 0.7f, gui, "sellCancel");
	}

	// GiftText, GiftButton and GiftBackground of a reward pop-up.
	static void RewardChildren(GameObject reward, GuiControl gui, string method) {
		Sprite<PackedSprite>(Obj("GiftBackground", reward, 0f, 0f, 0.2f), 6f, 5f);
		Text("GiftText", reward, 0f, -1.2f, -0.2f, "");
		Button("GiftButton", reward, 0f, -2.2f, -0.3f, 2f, 0.7f, gui, method);
	}

	// The creature store (StoreData, opened on StoreType.Creature): the StoreData hierarchy of ShopScene,
	// left by its ContinueButton (storeExitButton btnType 3, back to the egg house).
	static void BuildStore(GuiControl gui) {
		// Centred on the view and as big as it, at z -6 in front of the menus.
		GameObject store = Obj("StoreData", null, ViewX, ViewY, -6f);
		Sprite<SimpleSprite>(store, ViewW, ViewH);
		store.AddComponent<UIPanelManager>();
		StoreData data = store.AddComponent<StoreData>();
		data.shop_sushi_tab = TabPrefab(ref sushiTabPrefab, "SushiTab");
		data.shop_juice_tab = TabPrefab(ref juiceTabPrefab, "JuiceTab");
		data.shop_bubble_tab = TabPrefab(ref bubbleTabPrefab, "BubbleTab");
		data.shop_creature_tab = TabPrefab(ref creatureTabPrefab, "CreatureTab");

		Sprite<PackedSprite>(Obj("menuBackground", store, 0f, 0f, 0.2f), ViewW, ViewH);
		Sprite<PackedSprite>(Obj("Cabinet", store, 0f, -0.4f, 0.1f), 13.6f, 8f);
		Text("ScreenEarnings", store, 6f, 3.9f, -0.2f, "");

		GameObject tabs = Obj("ShopTabs", store, 0f, 4.6f, -0.2f);
		tabs.AddComponent<UIScrollList>();
		Obj("Mover", tabs, 0f, 0f, 0f);

		// Screen1: six item panels (3 x 2); it is shown with the store, not brought in
		GameObject screen = Obj("Screen1", store, 0f, 0.6f, -0.2f);
		screen.AddComponent<UIPanel>().hideAtStart = false;
		for (int j = 0; j < 6; j++) {
			// Columns at x -4.4, 0 and 4.4, and rows at y 1.7 and -1.7 (j / 3 is integer
			// division).
			UIButton panel = Button("Panel" + (j + 1), screen, -4.4f + 4.4f * (j % 3), 1.7f - 3.4f * (j / 3), 0f, 4f, 3.2f, null, "");
			GameObject p = panel.gameObject;
			Sprite<PackedSprite>(Obj("ItemGraphics", p, 0f, 0.45f, -0.1f), 1.2f, 1.2f);
			Text("ItemHeading", p, 0f, 1.3f, -0.1f, "");
			Text("ItemDescription", p, 0f, -0.35f, -0.1f, "");
			Button("ItemBuyBtn", p, 0f, -1.1f, -0.3f, 2.2f, 0.6f, null, "");
			// Same place as ItemBuyBtn but 0.1 nearer, so the cost shows on the button.
			Text("ItemCost", p, 0f, -1.1f, -0.4f, "");
		}
		Button("ScreenLeftArrow", store, -6.8f, 0.6f, -0.3f, 0.7f, 1.2f, gui, "gameStorePrevPage");
		Button("ScreenRightArrow", store, 6.8f, 0.6f, -0.3f, 0.7f, 1.2f, gui, "gameStoreNextPage");

		GameObject exit = Obj("ContinueButton", store, 5.8f, -4.3f, -0.3f);
		// These animation names are what the console's look shows for this button.
		Sprite<PackedSprite>(exit, 2f, 0.7f).SetAnimations("button", "button, mouse over", "button, disabled");
		// btnType 3 leads back to the egg house.
		exit.AddComponent<storeExitButton>().btnType = 3;
		// No label, so look shows only the animation name.
		exit.AddComponent<EgghouseLook>();

		// Buy or not: brought in by a tap on an item's ItemBuyBtn
		GameObject confirm = Obj("ConfirmPanel", store, 0f, 0.3f, -1.5f);
		confirm.AddComponent<UIPanel>();
		Sprite<PackedSprite>(confirm, 6f, 3.5f);
		Button("BtnConfirm", confirm, -1.3f, -0.9f, -0.2f, 2f, 0.7f, gui, "gameStoreBuy");
		Button("BtnNo", confirm, 1.3f, -0.9f, -0.2f, 2f, 0.7f, gui, "gameStoreCancel");
	}

	// ---- prefabs ----

	// A pet (Fuzzball on a PackedSprite, a trigger that the dragged items touch) with the prefabs it makes:
	// its shadow, its mood, the talking bubble with the item it asks for, the item it is given, its coins.
	static GameObject PetPrefab(ref GameObject prefab, string name) {
		if (prefab == null) {
			prefab = Host.Prefab(name);
			Sprite<PackedSprite>(prefab, 1.6f, 1.6f).SetAnimations(petAnims);
			SphereCollider trigger = prefab.AddComponent<SphereCollider>();
			// A trigger, which the dragged items' colliders meet.
			trigger.isTrigger = true;
			trigger.radius = 0.6f;
			Fuzzball pet = prefab.AddComponent<Fuzzball>();
			// These prefabs live in static fields, so all four pets link the same shadow, mood,
			// talking bubble, item and coin prefabs.
			pet.shadowPrefab = SpritePrefab(ref shadowPrefab, "Shadow", 1.6f, 0.5f);
			pet.emotionPrefab = SpritePrefab(ref emotionPrefab, "Emotion", 0.6f, 0.6f);
			pet.talkingPrefab = SpritePrefab(ref talkingPrefab, "TalkingBubble", 1.2f, 1.2f);
			pet.talkingItemPrefab = TalkItemPrefab();
			pet.itemAnimPrefab = SpritePrefab(ref itemAnimPrefab, "ItemAnim", 1f, 1f);
			// Item animations in GIVING order, so the given item plays by its index.
			itemAnimPrefab.GetComponent<PackedSprite>().SetAnimations(itemAnims);
			pet.rewardPrefab = RewardPrefab();
			prefab.AddComponent<EgghouseLook>().label = "pet: ";
		}
		return prefab;
	}

	// An item of the shelf (EgghouseItem, tagged EggItem, with a collider the pets' triggers meet);
	// the console aid names each after what it holds.
	static GameObject StoreItemPrefab() {
		if (storeItemPrefab == null) {
			storeItemPrefab = ItemPrefab("StoreItem", itemAnims);
			storeItemPrefab.AddComponent<EgghouseLook>();
			storeItemPrefab.AddComponent<EgghouseShelfName>();
		}
		return storeItemPrefab;
	}

	// The item in a pet's talking bubble (its collider is switched off by Fuzzball).
	static GameObject TalkItemPrefab() {
		if (talkItemPrefab == null) {
			talkItemPrefab = ItemPrefab("TalkItem", itemAnims);
		}
		return talkItemPrefab;
	}

	/// <summary>
	/// Not cached here; the callers keep the result in their own fields.
	/// </summary>
	static GameObject ItemPrefab(string name, string[] anims) {
		GameObject prefab = Host.Prefab(name);
		prefab.tag = "EggItem";
		Sprite<PackedSprite>(prefab, 1.6f, 1.6f).SetAnimations(anims);
		prefab.AddComponent<SphereCollider>();
		// Every shelf and talking item shares one count text prefab.
		prefab.AddComponent<EgghouseItem>().myCountTextPrefab = CountTextPrefab();
		return prefab;
	}

	static GameObject CountTextPrefab() {
		if (countTextPrefab == null) {
			countTextPrefab = Host.Prefab("CountText");
			countTextPrefab.AddComponent<SpriteText>();
		}
		return countTextPrefab;
	}

	static GameObject StoreBgPrefab() {
		return SpritePrefab(ref storeBgPrefab, "StoreBg", 1.1f, 0.4f);
	}

	// A coin a happy pet drops (EggReward: click it to earn its money).
	static GameObject RewardPrefab() {
		if (rewardPrefab == null) {
			rewardPrefab = Host.Prefab("EggReward");
			Sprite<PackedSprite>(rewardPrefab, 0.6f, 0.6f).SetAnimations("$30 coin", "$10 coin");
			rewardPrefab.AddComponent<EggReward>();
			rewardPrefab.AddComponent<EgghouseLook>();
		}
		return rewardPrefab;
	}

	static GameObject SpritePrefab(ref GameObject prefab, string name, float w, float h) {
		if (prefab == null) {
			prefab = Host.Prefab(name);
			Sprite<PackedSprite>(prefab, w, h);
		}
		return prefab;
	}

	// A tab of the store's ShopTabs list (StoreData.Awake finds the clone as "<name>(Clone)").
	static GameObject TabPrefab(ref GameObject prefab, string name) {
		if (prefab == null) {
			prefab = Host.Prefab(name);
			Sprite<UIListItem>(prefab, 2f, 0.6f);
		}
		return prefab;
	}
}

// Console aid (not part of the game): shows a hand-drawn sprite of the egg house to the console's `look`
// as the animation it plays, while it is shown: a pet ("[pet: egg, wants rattle]"), a shelf item
// ("[milk]", "[milk, greyed]" when it cannot be used), a coin ("[$10 coin]"), the store's way out.
public class EgghouseLook : MonoBehaviour, IHostLook {
	public string label = "";

	public string HostLook() {
		SpriteBase sprite = GetComponent<SpriteBase>();
		// A missing sprite, a hidden or inactive object, or zero width reports nothing.
		if (sprite == null || renderer == null || !renderer.enabled || !gameObject.activeInHierarchy || transform.lossyScale.x == 0f) return null;
		string shown = label + sprite.GetCurAnim().name;
		Fuzzball pet = GetComponent<Fuzzball>();
		// The wanted item is shown as its GIVING name in lower case.
		if (pet != null && pet.wantWhat() != EgghouseGame.GIVING.NONE) shown += ", wants " + pet.wantWhat().ToString().ToLower();
		// A red channel below 0.9 is taken as greyed out.
		if (sprite.Color.r < 0.9f) shown += ", greyed";
		return "[" + shown + "]";
	}

	public Vector3 HostCenter() { return transform.position; }
}

// Console aid (not part of the game): names a shelf item after what it holds ("Milk", "Egg", "Sell"...)
// and the count text it made (EgghouseItem.myCountText) "<name>Count", so that `drag Milk Pillow3`
// picks the milk and `look MilkCount` shows how many are left. The game finds neither by name.
public class EgghouseShelfName : MonoBehaviour {
	void Start() {
		EgghouseItem item = GetComponent<EgghouseItem>();
		string type = item.GetItemType().ToString();
		// The first letter is kept and the rest lowered: "SELL" gives "Sell".
		name = type.Substring(0, 1) + type.Substring(1).ToLower();
		// Reads the private myCountText by reflection. The field must keep that name and be set by
		// the time this Start runs, or the cast or the rename fails.
		FieldInfo field = typeof(EgghouseItem).GetField("myCountText", BindingFlags.Instance | BindingFlags.NonPublic);
		SpriteText count = (SpriteText)field.GetValue(item);
		count.gameObject.name = name + "Count";
	}
}
