using System.Collections.Generic;
using UnityEngine;
using static Scenes;

// Levels Sushi and Juice: the restaurant day (one script set; SushiInfo.JuiceGameActive tells them apart).
// Holds only what the code looks up or reads, with blank placeholder art.
//
// The view: the restaurant code works in units about 20 times those of the town map (SushiInfo's chairs,
// counters and plates lie between x -130 and 130, y -95 and 55; CalendarAnim.ResetCalendar(20)), so the
// camera's orthographic size is 100: a 4:3 view of about 267 x 200 units around the origin.
// The store (StoreData) is laid out in town-map units under a root scaled 20 times, which is what
// storeExitButton (factor 20.2 on its local scale) assumes.
// Depth: a smaller z is in front for EZ GUI input; the restaurant lies at z 15..120 (SushiInfo), the
// calendar, prep board, training panels, rewards and store in front of it at negative z.
//
// Creation order is Awake order: the singletons the others register with (SushiManager, SushiMovement,
// SushiInfo, GlobalData, SushiPrepObject before SushiPrep) come first; the move nodes come before SushiInit,
// so their Start has registered them when SushiInit.Start makes the chefs (ChefInit reads the idle node).
public static class SushiScene {

	/// <summary>
	/// Orthographic size 100 gives a height of 200 and, at 4:3, a width of 266.7, rounded to 267;
	/// the backdrop and the calendar's screen edges use these.
	/// </summary>
	const float ViewW = 267f, ViewH = 200f;

	public static void BuildSushi() {
		Build(false);
	}

	public static void BuildJuice() {
		Build(true);
	}

	static void Build(bool juice) {
		Camera camera = Scenes.MainCamera();
		camera.orthographicSize = 100f;
		camera.gameObject.AddComponent<SushiCamera>();

		GuiControl gui = Obj("GuiControl", null, 0f, 0f, 0f).AddComponent<GuiControl>();

		// ---- singletons the others register with or read in their Awake ----
		GameObject restaurant = Obj("Restaurant", null, 0f, 0f, 0f);
		restaurant.AddComponent<GlobalData>();
		// Unity runs Awake inside AddComponent, so SushiInfo's own Awake sees JuiceGameActive at
		// its default; only the components added after this line see the day's kind from their
		// Awake.
		restaurant.AddComponent<SushiInfo>().JuiceGameActive = juice;
		restaurant.AddComponent<SushiLevelDef>();
		SushiManager manager = restaurant.AddComponent<SushiManager>();
		restaurant.AddComponent<SushiMovement>();
		restaurant.AddComponent<SushiControls>();
		restaurant.AddComponent<SushiStore>();
		restaurant.AddComponent<SushiFood>().FoodPrefab = FoodItemPrefab();
		SushiCounter counter = restaurant.AddComponent<SushiCounter>();
		counter.SushiItemPrefab = CounterItemPrefab();
		// Both fields get the same object, because Asset caches one prefab under the key
		// SushiCounterItem.
		counter.JuiceItemPrefab = CounterItemPrefab();
		restaurant.AddComponent<SushiTrash>().TrashPrefab = TrashPrefab();
		restaurant.AddComponent<SushiTraining>();

		// These fields are set after SushiManager's Awake has run, so they are there from Start
		// on, not in Awake.
		manager.CustomerPrefab = CustomerPrefab(juice);
		manager.CustomerBubblePrefab = BubblePrefab();
		manager.MenuPrefab = MenuPrefab();
		manager.ChairPrefab = ChairPrefab();
		manager.CheckMarkObject = CheckMarkPrefab();
		manager.BonusTextPrefab = ComboPrefab();
		manager.JuiceProcessPrefab = ProcessorPrefab();
		// Each chef is cached under its own name; the last argument is the prefix of the limb
		// names SushiChef.Awake looks for, as in ChefLeftArm or JuiceTeppanRightLeg.
		manager.SushiChefPrefab = ChefPrefab("SushiChef", SushiChef.ChefType.Sushi, "Chef");
		manager.TeppanChefPrefab = ChefPrefab("TeppanChef", SushiChef.ChefType.Teppan, "Teppan");
		manager.SushiWaiterPrefab = ChefPrefab("SushiWaiter", SushiChef.ChefType.Waiter, "Waiter");
		manager.JuiceSushiChefPrefab = ChefPrefab("JuiceSushiChef", SushiChef.ChefType.Sushi, "JuiceOther");
		manager.JuiceTeppanChefPrefab = ChefPrefab("JuiceTeppanChef", SushiChef.ChefType.Teppan, "JuiceTeppan");
		manager.StopwatchPrefab = StopwatchPrefab();
		manager.BrokenHeartPrefab = Asset("BrokenHeart", () => {
			GameObject p = Host.Prefab("BrokenHeart");
			Sprite<PackedSprite>(p, 10f, 10f);
			p.AddComponent<SushiBrokenHeart>();
			return p;
		});
		manager.questRewardPrefab = Asset("QuestCharmFly", () => {
			GameObject p = Host.Prefab("QuestCharmFly");
			Sprite<PackedSprite>(p, 0.6f, 0.6f);
			p.AddComponent<QuestItemAnim>();
			return p;
		});
		// GameGlobals.instance must already exist when the level is built; the charm prefab is set
		// on it on every build.
		GameGlobals.instance.questItemPrefab = QuestItemPrefab();

		// ---- the restaurant floor: move nodes, backdrop ----
		BuildMoveNodes(juice);
		BuildBackdrop(juice);

		// ---- HUD: clock, charm, earnings ----
		GameObject clock = Obj("SushiClock", null, -118f, 86f, -5f);
		Sprite<PackedSprite>(clock, 20f, 20f);
		clock.AddComponent<SushiClock>();
		// The minute hand sits at z -0.2, in front of the hour hand at -0.1, which is in front of
		// the clock face.
		Sprite<PackedSprite>(Obj("SushiTimerHour", clock, 0f, 0f, -0.1f), 2f, 7f);
		Sprite<PackedSprite>(Obj("SushiTimerMin", clock, 0f, 0f, -0.2f), 1.5f, 9f);
		GameObject charm = Obj("CharmDisplay", null, -95f, 86f, -5f);
		Sprite<PackedSprite>(charm, 14f, 14f).SetAnimations("Blue", "Green", "Red", "Yellow");
		charm.AddComponent<CharmDisplay>();
		Text("SushiTipTotal", null, 92f, 88f, -5f, "").gameObject.AddComponent<SushiTipTotal>();

		// ---- dish preparation board (SushiPrepObject before SushiPrep: its Awake hides the board) ----
		GameObject prep = Obj("SushiPrep", null, 0f, 0f, -40f);
		// Added before the fields below are set, so its Awake runs on an object that has no
		// children yet.
		SushiPrepObject prepObject = prep.AddComponent<SushiPrepObject>();
		prepObject.PrepFood = Sprite<PackedSprite>(Obj("PrepFood", prep, 0f, 10f, -0.2f), 30f, 24f).gameObject;
		prepObject.PrepHint = Sprite<PackedSprite>(Obj("PrepHint", prep, 0f, 40f, -0.2f), 20f, 20f).gameObject;
		prepObject.PrepHint.AddComponent<SushiSceneLook>().kind = "anim";
		prepObject.PrepName = Text("PrepName", prep, 0f, -12f, -0.2f, "").gameObject;
		prepObject.PrepResult = Sprite<PackedSprite>(Obj("PrepResult", prep, 0f, 10f, -0.4f), 24f, 24f).gameObject;
		prepObject.PrepResult.AddComponent<SushiSceneLook>().kind = "anim";
		// The page and select buttons get a null target here because SushiPrep does not exist yet;
		// the loop below sets it once SushiPrep is added after SushiPrepObject.
		prepObject.PrepLeft = Button("PrepLeft", prep, -45f, -30f, -0.3f, 24f, 14f, null, "PrepPageLeft").gameObject;
		prepObject.PrepRight = Button("PrepRight", prep, 45f, -30f, -0.3f, 24f, 14f, null, "PrepPageRight").gameObject;
		prepObject.PrepChop = Button("PrepChop", prep, 0f, -30f, -0.3f, 24f, 14f, null, "PrepSelect").gameObject;
		SushiPrep sushiPrep = prep.AddComponent<SushiPrep>();
		foreach (string b in new[] { "PrepLeft", "PrepRight", "PrepChop" }) {
			// FindChild looks only at direct children and by exact name, so these names must match
			// the buttons above; a renamed button makes this line throw on the null.
			prep.transform.FindChild(b).gameObject.GetComponent<UIButton>().scriptWithMethodToInvoke = sushiPrep;
		}

		// ---- end-of-day pop-ups: bonus chair gift, story line award, quest award ----
		GameObject gift = Obj("SushiGift", null, 0f, 24f, -93f);
		Sprite<PackedSprite>(gift, 40f, 40f).SetAnimations("Chair");
		gift.AddComponent<SushiGift>();
		Text("GiftText", gift, 0f, -28f, -0.2f, "");
		Sprite<PackedSprite>(Obj("GiftBackground", gift, 0f, 0f, 0.2f), 90f, 80f);

		GameObject story = Obj("StoryLineReward", null, 0f, 10f, -95f);
		Sprite<PackedSprite>(story, 50f, 50f);
		story.AddComponent<StoryLineReward>();
		Sprite<PackedSprite>(Obj("GiftBackground", story, 0f, 0f, 0.2f), 120f, 100f);
		GameObject wood = Obj("GiftWood", story, 0f, -24f, 0.1f);
		Sprite<PackedSprite>(wood, 100f, 30f);
		Sprite<PackedSprite>(Obj("paper", wood, 0f, 0f, -0.05f), 92f, 26f);
		Sprite<PackedSprite>(Obj("shadow", wood, 2f, -2f, 0.05f), 100f, 30f);
		Text("GiftText", story, 0f, -24f, -0.2f, "");
		AcceptButton(story, 0f, -44f);

		// QuestReward takes the same place and depth as StoryLineReward, with the same child names
		// (GiftBackground, GiftText, GiftButton).
		GameObject quest = Obj("QuestReward", null, 0f, 10f, -95f);
		Sprite<PackedSprite>(quest, 40f, 40f);
		quest.AddComponent<QuestReward>();
		Sprite<PackedSprite>(Obj("GiftBackground", quest, 0f, -10f, 0.2f), 110f, 90f);
		Text("GiftText", quest, 0f, -18f, -0.1f, "");
		AcceptButton(quest, 0f, -42f);

		GameObject useQuest = Obj("UseQuestItemPanel", null, 0f, 0f, -60f);
		useQuest.AddComponent<UIPanelManager>();
		useQuest.AddComponent<UseQuestItemPanel>();

		// ---- the calendar, the day's HUD panel, the training panels, the store ----
		BuildGameMenu();
		BuildTrainingMenus(juice);
		BuildStore(gui);

		// Runs the day from its Start (after every Awake above, and after the move nodes' Start)
		Obj("SushiInit", null, 0f, 0f, 0f).AddComponent<SushiInit>();
	}

	// ---- the floor: where the chefs walk (SushiMovement) ----

	// LOC_* nodes are named places; TrackK_NN nodes are the paths of route K (SushiMovement.cs:51-87: K at
	// char 5, NN at chars 7-8). Places follow SushiInfo's chairs (chair_id = index + 1), counters and plates:
	// LOC_CustomerN where a chef serves chair N (and, for sushi, picks the dish of SushiInfo.foodinfo),
	// LOC_FoodN / LOC_DessertFoodN where the menu of chair N (dessert chair N+5) lies.
	static readonly object[] sushiNodes = {
		"LOC_Sushi", 48f, 45f, "LOC_SushiMake", 48f, 0f, "LOC_SushiPrep", 48f, 60f, "LOC_SushiTrash", 112f, -20f,
		"LOC_SushiSides", 104f, -62f,
		"LOC_Customer1", 48f, 19f, "LOC_Customer2", 48f, -6f, "LOC_Customer3", 48f, -31f, "LOC_Customer4", 48f, -56f,
		"LOC_Customer5", 48f, -61f,
		"LOC_Food1", 38f, 17f, "LOC_Food2", 37.5f, -8f, "LOC_Food3", 37f, -33f, "LOC_Food4", 36.5f, -58f, "LOC_Food5", 36f, -63f,
		"LOC_Teppan", -30f, 15f,
		"LOC_DessertFood1", -63f, -42f, "LOC_DessertFood2", -53f, -29f, "LOC_DessertFood3", -43f, -16f, "LOC_DessertFood4", -33f, -3f,
		"LOC_Waiter", 0f, -75f, "LOC_WaiterIdle1", 0f, -75f, "LOC_WaiterIdle2", -5f, 45f,
		// dessert chef: serving spots of dessert chairs 6..9, the dessert sides, the dessert trash
		"Track5_00", -50f, -60f, "Track5_01", -40f, -47f, "Track5_02", -30f, -34f, "Track5_03", -20f, -21f,
		"Track5_04", -40f, 28f, "Track5_05", -62f, 28f,
		// waiter: dessert customers (00..04), sushi customers (05..09), the way round, tea and sides (12)
		"Track4_00", -35f, -29f, "Track4_01", -25f, -16f, "Track4_02", -15f, -3f, "Track4_03", -5f, 10f, "Track4_04", -5f, 30f,
		"Track4_05", 2f, 26f, "Track4_06", 2f, 1f, "Track4_07", 2f, -24f, "Track4_08", 2f, -49f, "Track4_09", 2f, -54f,
		"Track4_10", 20f, -85f, "Track4_11", 45f, -85f, "Track4_12", 62f, -70f,
	};

	/// <summary>
	/// Flat triples of name, x and y, read three at a time by BuildMoveNodes; the coordinates must
	/// stay float literals, because an int would fail the unboxing cast to float.
	/// </summary>
	static readonly object[] juiceNodes = {
		"LOC_Sushi", 70f, 45f, "LOC_Teppan", 0f, 0f, "LOC_JuicePickup", 45f, 15f, "LOC_TeppanTrash", 24f, 5f,
		"LOC_Toppings", 20f, -32f, "LOC_Candy", -30f, 8f, "LOC_Donuts", 73f, -52f, "LOC_Tea", 88f, -66f,
		"LOC_Toaster", 42f, -62f, "LOC_IceMachine", 4f, 25f,
		"LOC_Customer1", -49f, -30f, "LOC_Customer2", -42f, -57f, "LOC_Customer3", -24f, -77f, "LOC_Customer4", 8f, -90f,
		"LOC_Customer5", -47f, -5f,
		"LOC_Food1", -61f, -18f, "LOC_Food2", -54f, -45f, "LOC_Food3", -36f, -65f, "LOC_Food4", -4f, -78f, "LOC_Food5", -59f, 7f,
		// juice chef: juice machine (00) to the fruit counters (02)
		"Track2_00", 60f, 42f, "Track2_01", 85f, 25f, "Track2_02", 95f, -10f,
	};

	static void BuildMoveNodes(bool juice) {
		object[] nodes = juice ? juiceNodes : sushiNodes;
		GameObject root = Obj("MoveNodes", null, 0f, 0f, 0f);
		for (int i = 0; i < nodes.Length; i += 3) {
			// Every node lies at z 60, inside the restaurant's depth range of 15 to 120.
			GameObject node = Obj((string)nodes[i], root, (float)nodes[i + 1], (float)nodes[i + 2], 60f);
			node.AddComponent<Renderer>();
			node.AddComponent<SushiMoveNode>();
		}
	}

	// SushiBackdrop: the parts that SushiBackdrop.InitialiseBackdrop hides or changes for the day
	static void BuildBackdrop(bool juice) {
		// z 120 is the back of the restaurant; the parts below use negative local z so they lie in
		// front of it.
		GameObject back = Obj("SushiBackdrop", null, 0f, 0f, 120f);
		// Covers the whole 267 x 200 view.
		Sprite<SimpleSprite>(back, ViewW, ViewH);
		back.AddComponent<SushiBackdrop>();
		// Only the parts for the day's kind are made.
		if (juice) {
			Sprite<SimpleSprite>(Obj("JuiceTable", back, 21f, -16f, -1f), 50f, 16f);
			Sprite<SimpleSprite>(Obj("JuiceCover", back, 4f, 37f, -1.5f), 30f, 12f);
			Sprite<SimpleSprite>(Obj("JuiceFire", back, 42f, -80f, -1f), 30f, 10f);
			Sprite<SimpleSprite>(Obj("JuiceCarpet", back, -60f, -40f, -0.5f), 40f, 30f);
			Sprite<SimpleSprite>(Obj("JuiceCarpet2", back, -30f, -70f, -0.5f), 40f, 30f);
			Sprite<SimpleSprite>(Obj("JuiceCarpet3", back, -80f, 0f, -0.5f), 30f, 30f);
			GameObject wall = Obj("JuiceWall", back, 60f, 60f, -0.5f);
			Sprite<SimpleSprite>(wall, 140f, 40f);
			Sprite<PackedSprite>(Obj("JuiceMachine", wall, -5f, -10f, -0.1f), 24f, 20f);
			Sprite<PackedSprite>(Obj("IceMachine", wall, -56f, -10f, -0.1f), 20f, 20f);
		} else {
			Sprite<SimpleSprite>(Obj("DessertTable", back, -60f, -25f, -1f), 50f, 60f);
			Sprite<PackedSprite>(Obj("GreenBarrel", back, -53f, 35f, -1.5f), 10f, 10f);
			Sprite<PackedSprite>(Obj("PurpleBarrel", back, -40f, 50f, -1.5f), 10f, 10f);
			Sprite<PackedSprite>(Obj("RedBarrel", back, -29f, 38f, -1.5f), 10f, 10f);
			Sprite<SimpleSprite>(Obj("TeaTable", back, 61f, -50f, -1f), 20f, 14f);
			Sprite<SimpleSprite>(Obj("SideBarrels", back, 104f, -76f, -1f), 50f, 14f);
			Sprite<PackedSprite>(Obj("Carpet", back, -20f, -30f, -0.5f), 60f, 50f);
		}
	}

	// ---- SushiGameMenu: the day calendar (IntroPanel) and the day's HUD panel (MenuPanel1) ----

	// The outro page (CalendarOutro) lies on the intro calendar; CalendarAnim tears it off down to the
	// left. The calendar buttons are introButtons, their action taken from their names.
	static void BuildGameMenu() {
		GameObject menu = Obj("SushiGameMenu", null, 0f, 0f, -20f);
		menu.AddComponent<UIPanelManager>();
		SushiGameMenu gameMenu = menu.AddComponent<SushiGameMenu>();
		gameMenu.effectPrefab = Asset("QuestEffect", () => Host.Prefab("QuestEffect"));

		GameObject intro = Obj("IntroPanel", menu, 0f, 0f, 0f);
		intro.AddComponent<UIPanel>();

		GameObject calendar = Obj("CalendarIntro", intro, 0f, 0f, 0f);
		Sprite<PackedSprite>(calendar, 170f, 150f);
		CalendarTexts(calendar);
		CalendarButton("BtnContinue", calendar, 45f, -58f);
		CalendarButton("BtnReplay", calendar, -45f, -58f);

		// The outro page lies 14 units in front of the intro calendar and 1.4 higher, at the same
		// size, so it covers the calendar until CalendarAnim tears it off.
		GameObject outro = Obj("CalendarOutro", intro, 0f, 1.4f, -14f);
		Sprite<PackedSprite>(outro, 170f, 150f);
		CalendarAnim anim = outro.AddComponent<CalendarAnim>();
		// These are the view's left and bottom edges in restaurant units: -267 / 2 = -133.5 and
		// -200 / 2 = -100.
		anim.screenleft = -ViewW / 2f;
		anim.screenbottom = -ViewH / 2f;
		Sprite<PackedSprite>(Obj("CalendarPaper", outro, 0f, 0f, -0.1f), 160f, 140f);
		CalendarTexts(outro);
		Sprite<PackedSprite>(Obj("Stamp", outro, 50f, -30f, -0.5f), 40f, 30f);
		Text("SushiOutroLevelText", outro, 0f, -48f, -0.3f, "").gameObject.AddComponent<SushiOutroLevelText>();

		// outroContinue hangs on IntroPanel at z -15, in front of the outro page at -14, and not
		// on the page that gets torn away.
		CalendarButton("outroContinue", intro, 0f, -58f, -15f);
		// BtnExit and BtnStore sit in the bottom corners, 112 units either side of the centre.
		CalendarButton("BtnExit", intro, -112f, -82f);
		CalendarButton("BtnStore", intro, 112f, -82f);

		GameObject chest = Obj("QuestSymbol", intro, 108f, 62f, -0.35f);
		Sprite<PackedSprite>(chest, 20f, 16f).SetAnimations("idle", "open", "close");
		GameObject questBg = Obj("QuestBg", intro, 108f, 20f, -0.5f);
		Sprite<PackedSprite>(questBg, 44f, 30f);
		Sprite<PackedSprite>(Obj("QuestStamp", questBg, 10f, -6f, -0.2f), 16f, 12f);
		Text("QuestText", questBg, 0f, 6f, -0.1f, "");
		Text("QuestAmount", questBg, 0f, -6f, -0.1f, "");

		GameObject hud = Obj("MenuPanel1", menu, 0f, 0f, 0f);
		hud.AddComponent<UIPanel>();
		UIBtnChangePanel menuButton = Sprite<UIBtnChangePanel>(Obj("MenuButton", hud, 120f, 88f, -1f), 20f, 12f);
		menuButton.controlIsEnabled = false;
	}

	static void CalendarTexts(GameObject calendar) {
		Text("TitleText", calendar, 0f, 60f, -0.2f, "");
		Text("Message", calendar, -75f, 44f, -0.2f, "");
		Text("TaskText", calendar, -57f, 28.5f, -0.2f, "");
		Sprite<PackedSprite>(Obj("TaskGraphics", calendar, -64.8f, 24.7f, -0.2f), 10f, 10f).SetAnimations("none", "done", "fail");
		Text("Task2Text", calendar, -57f, 14f, -0.2f, "");
		Sprite<PackedSprite>(Obj("Task2Graphics", calendar, -64.8f, 11f, -0.2f), 10f, 10f).SetAnimations("none", "done", "fail");
	}

	// A calendar button (introButton): animations 0 normal, 1 hover, 2 disabled (PACKED_SPRITE_ANIM)
	static void CalendarButton(string name, GameObject parent, float x, float y, float z = -1f) {
		GameObject b = Obj(name, parent, x, y, z);
		Sprite<PackedSprite>(b, 40f, 14f).SetAnimations("Normal", "Over", "Disabled");
		b.AddComponent<introButton>();
		b.AddComponent<SushiSceneLook>().kind = "button";
	}

	// The accept button of an award (StoryLineReward / QuestReward read it as the UIButton "GiftButton";
	// acceptButton btnType 0 sends SushiInit.AcceptGiftButton)
	static void AcceptButton(GameObject reward, float x, float y) {
		GameObject b = Obj("GiftButton", reward, x, y, -0.3f);
		Sprite<UIButton>(b, 36f, 12f);
		Sprite<PackedSprite>(b, 36f, 12f);
		b.AddComponent<acceptButton>().btnType = 0;
	}

	// ---- SushiTrainingMenus: one panel a training step (SushiTraining's display names) ----

	// name, heading text id, text id (TextRef); panels with no text of their own show nothing
	static readonly string[] sushiTraining = {
		"TrainingPanelStore1", "TXID_JUICETRAINSTORE1", "TrainingPanelStore2", "TXID_JUICETRAINSTORE2",
		"TrainingPanelStore3", "TXID_JUICETRAINSTORE3", "TrainingPanelStore4", "TXID_JUICETRAINSTORE4",
		"TrainingPanelPreparation1", "TXID_SUSHITRAINPREPARATION1", "TrainingPanelPreparation2", "TXID_SUSHITRAINPREPARATION2",
		"TrainingPanelPreparation3", "TXID_SUSHITRAINPREPARATION3", "TrainingPanelPreparation4", "TXID_SUSHITRAINPREPARATION4",
		"TrainingPanelSideEmpty", "TXID_SUSHITRAINSIDEEMPTY", "TrainingPanelHandsFull", "TXID_SUSHITRAINHANDSFULL",
		"TrainingPanelPlatesFull", "TXID_SUSHITRAINPLATESFULL", "TrainingPanelFountain1", "TXID_SUSHITRAINFOUNTAIN1",
		"TrainingPanelBubble", "TXID_SUSHITRAINBUBBLE", "TrainingPanel0", "",
		"TrainingPanel1", "TXID_SUSHITRAIN01", "TrainingPanel2", "TXID_SUSHITRAIN02", "TrainingPanel2a", "TXID_SUSHITRAIN02a",
		"TrainingPanel3", "TXID_SUSHITRAIN03", "TrainingPanel4", "TXID_SUSHITRAIN04", "TrainingPanel5", "TXID_SUSHITRAIN05",
		"TrainingPanel6", "TXID_SUSHITRAIN06", "TrainingPanel7", "TXID_SUSHITRAIN07", "TrainingPanelTrash", "TXID_SUSHITRAINTRASH",
		"TrainingPanelSides", "TXID_SUSHITRAINSIDES", "TrainingPanelSides2", "TXID_SUSHITRAIN05",
		"TrainingPanelExtraPlate", "TXID_SUSHITRAINEXTRAPLATE", "TrainingPanelWaiter", "TXID_SUSHITRAINWAITER",
		"TrainingPanelCombos", "TXID_SUSHITRAINCOMBOS", "TrainingPanelTea1", "TXID_SUSHITRAINTEA1",
		"TrainingPanelTea2", "TXID_SUSHITRAINTEA2", "TrainingPanelTea3", "TXID_SUSHITRAINTEA3", "TrainingPanelTea4", "TXID_SUSHITRAINTEA4",
		"TrainingPanelChairs", "TXID_SUSHITRAINCHAIRS", "TrainingPanelDessert", "TXID_SUSHITRAINDESSERT",
		"TrainingPanelChangeTables", "TXID_SUSHITRAINCHANGETABLES", "TrainingPanelColorChange", "TXID_SUSHITRAINCOLORCHANGE",
		"TrainingPanelEndGame", "TXID_SUSHILASTDAY",
	};

	/// <summary>
	/// Pairs of panel name and text id that BuildTrainingMenus reads two at a time, so the length
	/// must stay even; an empty id gives a panel with blank texts.
	/// </summary>
	static readonly string[] juiceTraining = {
		"TrainingPanelStore1", "TXID_JUICETRAINSTORE1", "TrainingPanelStore2", "TXID_JUICETRAINSTORE2",
		"TrainingPanelStore3", "TXID_JUICETRAINSTORE3", "TrainingPanelStore4", "TXID_JUICETRAINSTORE4",
		"TrainingPanelPlatesFull", "TXID_SUSHITRAINPLATESFULL", "TrainingPanelCharm", "TXID_SUSHITRAINCHARM",
		"TrainingPanel0", "", "TrainingPanel1", "TXID_JUICETRAIN01", "TrainingPanel2", "TXID_JUICETRAIN02",
		"TrainingPanel3", "TXID_JUICETRAIN03", "TrainingPanel4", "TXID_JUICETRAIN04", "TrainingPanel5", "TXID_JUICETRAIN05",
		"TrainingPanel6", "TXID_JUICETRAIN06", "TrainingPanelTrash", "TXID_JUICETRAINTRASH",
		"TrainingPanelTea1", "TXID_JUICETRAINTEA1", "TrainingPanelTea2", "TXID_SUSHITRAINTEA2",
		"TrainingPanelTea3", "TXID_SUSHITRAINTEA3", "TrainingPanelTea4", "TXID_SUSHITRAINTEA4",
		"TrainingPanelCombos", "TXID_JUICETRAINCOMBOS",
		"TrainingPanelToppings1", "TXID_JUICETRAINTOPPINGS1", "TrainingPanelToppings2", "TXID_JUICETRAINTOPPINGS2",
		"TrainingPanelToppings3", "TXID_JUICETRAINTOPPINGS3", "TrainingPanelToppings4", "TXID_JUICETRAINTOPPINGS4",
		"TrainingPanelToppings1b", "TXID_JUICETRAINTOPPINGS1B", "TrainingPanelToppings1c", "TXID_JUICETRAINTOPPINGS1C",
		"TrainingPanelDonuts", "TXID_JUICETRAINDONUTS", "TrainingPanelCandy", "TXID_JUICETRAINCANDY",
		"TrainingPanelToaster1", "TXID_JUICETRAINTOASTER1", "TrainingPanelToaster2", "TXID_JUICETRAINTOASTER2",
		"TrainingPanelBlender1", "TXID_JUICETRAINBLENDER1", "TrainingPanelBlender2", "TXID_JUICETRAINBLENDER2",
		"TrainingPanelBlender3", "TXID_JUICETRAINBLENDER3", "TrainingPanelBlender4", "TXID_JUICETRAINBLENDER4",
		"TrainingPanelBlender5", "TXID_JUICETRAINBLENDER5", "TrainingPanelEndGame", "TXID_JUICELASTDAY",
	};

	// Each panel: its text box (TextBackground{HeadingText, OtherText}, read by ChangeSpriteText), its
	// button (TrainingButtonPress; enabled while the step waits for it) and its arrow (SushiArrow, moved
	// by PositionArrow). The box sits at the top of the view, clear of the restaurant's clickable things.
	static void BuildTrainingMenus(bool juice) {
		GameObject root = Obj("SushiTrainingMenus", null, 0f, 0f, 0f);
		root.AddComponent<UIPanelManager>();
		SushiTrainingMenus menus = root.AddComponent<SushiTrainingMenus>();
		// TextRef.instance must be ready when the level is built, because the texts are looked up
		// once here and not for each step.
		TextRef textRef = TextRef.instance;
		string[] panels = juice ? juiceTraining : sushiTraining;
		for (int i = 0; i < panels.Length; i += 2) {
			// Every panel sits at the same place and at z -30, in front of the calendar (-20) and
			// behind the prep board (-40).
			GameObject panel = Obj(panels[i], root, 0f, 0f, -30f);
			panel.AddComponent<UIPanel>();
			string key = panels[i + 1];
			// Heading ids work as follows: an empty key gives no heading, TXID_JUICETRAINTEA1
			// borrows TXID_SUSHITRAINTEA1_H, any key ending in LASTDAY uses TXID_LASTDAY, and the
			// rest add _H, so TXID_JUICETRAIN01 reads TXID_JUICETRAIN01_H.
			string heading = key == "" ? "" : textRef.GetTextRef(key == "TXID_JUICETRAINTEA1" ? "TXID_SUSHITRAINTEA1_H"
				: key.EndsWith("LASTDAY") ? "TXID_LASTDAY" : key + "_H");
			GameObject box = Obj("TextBackground", panel, 0f, 80f, 0f);
			Sprite<PackedSprite>(box, 150f, 34f);
			Text("HeadingText", box, 0f, 10f, -0.1f, heading);
			Text("OtherText", box, 0f, -4f, -0.1f, key == "" ? "" : textRef.GetTextRef(key));
			// The button lies 62 right of and 12 below the box's centre, on its lower right, and
			// calls TrainingButtonPress on SushiTrainingMenus.
			Button("Button", panel, 62f, 68f, -0.5f, 20f, 8f, menus, "TrainingButtonPress");
			GameObject arrow = Obj("Arrow", panel, 0f, 55f, -1f);
			Sprite<PackedSprite>(arrow, 12f, 8f);
			arrow.AddComponent<SushiArrow>();
		}
	}

	// ---- StoreData: the restaurant upgrade store of the calendar's Store button ----

	// In town-map units under a root scaled 20 times. StoreData.Awake reads this hierarchy (as in ShopScene);
	// the tab prefabs must be named SushiTab, JuiceTab, BubbleTab and CreatureTab ("SushiTab(Clone)").
	// Screen1 is never brought in, so it is not hidden at the start; ConfirmPanel is brought in per buy.
	static void BuildStore(GuiControl gui) {
		GameObject store = Obj("StoreData", null, 0f, 0f, -50f);
		// Unlike in ShopScene, z is not scaled, so the local z offsets below count as world units
		// and the store's parts lie from z -50 to -52.1.
		store.transform.localScale = new Vector3(20f, 20f, 1f);
		store.AddComponent<UIPanelManager>();
		// 13.4 x 10 local units scale to 268 x 200, a little over the 267 x 200 view.
		Sprite<SimpleSprite>(store, 13.4f, 10f);
		StoreData data = store.AddComponent<StoreData>();
		data.shop_sushi_tab = TabPrefab("SushiTab");
		data.shop_juice_tab = TabPrefab("JuiceTab");
		data.shop_bubble_tab = TabPrefab("BubbleTab");
		data.shop_creature_tab = TabPrefab("CreatureTab");

		Sprite<PackedSprite>(Obj("menuBackground", store, 0f, 0f, -0.1f), 13.4f, 10f);
		Sprite<PackedSprite>(Obj("Cabinet", store, 0f, -0.4f, -0.2f), 13f, 7f);
		Text("ScreenEarnings", store, 4.8f, 4.3f, -0.5f, "");
		GameObject tabs = Obj("ShopTabs", store, 0f, 3.5f, -0.5f);
		tabs.AddComponent<UIScrollList>();
		Obj("Mover", tabs, 0f, 0f, 0f);

		GameObject screen = Obj("Screen1", store, 0f, 0f, -0.5f);
		screen.AddComponent<UIPanel>().hideAtStart = false;
		for (int i = 0; i < 6; i++) {
			// Columns at x -4.2, 0 and 4.2 (i % 3), rows at y 1.3 for Panel1-3 and -1.7 for
			// Panel4-6.
			float x = -4.2f + 4.2f * (i % 3), y = i < 3 ? 1.3f : -1.7f;
			UIButton panel = Button("Panel" + (i + 1), screen, x, y, 0f, 4f, 2.8f, null, "");
			GameObject p = panel.gameObject;
			Sprite<PackedSprite>(Obj("ItemGraphics", p, -1.3f, 0.4f, -0.1f), 1f, 1f);
			Text("ItemHeading", p, 0.4f, 0.9f, -0.1f, "");
			Text("ItemDescription", p, 0.4f, 0.3f, -0.1f, "");
			Text("ItemCost", p, -0.6f, -0.9f, -0.1f, "");
			Button("ItemBuyBtn", p, 1.1f, -0.9f, -0.2f, 1.4f, 0.6f, null, "");
		}
		Button("ScreenLeftArrow", store, -6.2f, -0.2f, -0.5f, 0.7f, 1.2f, gui, "gameStorePrevPage");
		Button("ScreenRightArrow", store, 6.2f, -0.2f, -0.5f, 0.7f, 1.2f, gui, "gameStoreNextPage");

		GameObject cont = Obj("ContinueButton", store, 0f, -4.3f, -0.5f);
		Sprite<PackedSprite>(cont, 2.2f, 0.6f).SetAnimations("Normal", "Over", "Disabled");
		cont.AddComponent<storeExitButton>().btnType = 1;
		cont.AddComponent<SushiSceneLook>().kind = "button";

		GameObject confirm = Obj("ConfirmPanel", store, 0f, 0f, -2f);
		confirm.AddComponent<UIPanel>();
		Sprite<PackedSprite>(confirm, 6f, 3f);
		Button("BtnConfirm", confirm, -1.3f, -0.6f, -0.1f, 2f, 0.7f, gui, "gameStoreBuy");
		Button("BtnNo", confirm, 1.3f, -0.6f, -0.1f, 2f, 0.7f, gui, "gameStoreCancel");
	}

	static GameObject TabPrefab(string name) {
		return Asset(name, () => {
			GameObject p = Host.Prefab(name);
			p.transform.localScale = new Vector3(20f, 20f, 1f);	// the store's scale: UIScrollList keeps a clone's world size
			Sprite<UIListItem>(p, 2f, 0.8f);
			return p;
		});
	}

	// ---- prefabs (assets kept across builds; made again after a host reset) ----

	static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

	static GameObject Asset(string key, System.Func<GameObject> make) {
		GameObject prefab;
		// A key that was made once is reused whatever make would build now; the null test also
		// catches a prefab destroyed by a host reset, since Unity's == treats destroyed objects as
		// null.
		if (!assets.TryGetValue(key, out prefab) || prefab == null) {
			prefab = make();
			assets[key] = prefab;
		}
		return prefab;
	}

	// A customer: body with arms, legs, head, hat (boys) or flower (girls), patience hearts. Juice
	// customers are served and paid by the juice restaurant's second chef (the Teppan schedule).
	static GameObject CustomerPrefab(bool juice) {
		// The two days use separate cache keys because mTeppan is baked into the prefab; both keep
		// the object name SushiCustomer.
		return Asset(juice ? "JuiceCustomer" : "SushiCustomer", () => {
			GameObject p = Host.Prefab("SushiCustomer");
			Sprite<PackedSprite>(p, 16f, 24f);
			foreach (string part in new[] { "SushiCustomerLegs", "SushiCustomerLeftArm", "SushiCustomerRightArm",
			                                "SushiCustomerHead", "SushiCustomerHat", "SushiCustomerFlower" }) {
				Sprite<PackedSprite>(Obj(part, p, 0f, 0f, -0.1f), 8f, 8f);
			}
			SushiCustomer customer = p.AddComponent<SushiCustomer>();
			customer.HeartPrefab = Asset("Heart", () => {
				GameObject h = Host.Prefab("Heart");
				Sprite<PackedSprite>(h, 6f, 6f);
				h.AddComponent<SushiHeart>();
				return h;
			});
			customer.mTeppan = juice;
			p.AddComponent<SushiSceneLook>().kind = "customer";
			return p;
		});
	}

	// The customer's request bubble (Sushi / Teppan) with its CustomerRequest
	static GameObject BubblePrefab() {
		return Asset("CustomerBubble", () => {
			GameObject p = Host.Prefab("CustomerBubble");
			Sprite<PackedSprite>(p, 10f, 10f);
			p.AddComponent<SushiBubble>();
			GameObject request = Obj("CustomerRequest", p, 0f, 0f, -0.1f);
			Sprite<PackedSprite>(request, 8f, 8f);
			request.AddComponent<SushiRequest>();
			return p;
		});
	}

	// The customer's menu on the counter: ReadMenu, Order (with the dish), Pay...
	static GameObject MenuPrefab() {
		return Asset("SushiMenu", () => {
			GameObject p = Host.Prefab("SushiMenu");
			Sprite<PackedSprite>(p, 10f, 10f);
			// This is the same cached plate prefab that SushiFood receives.
			p.AddComponent<SushiMenu>().FoodPrefab = FoodItemPrefab();
			p.AddComponent<SushiSceneLook>().kind = "menu";
			return p;
		});
	}

	// A chair; SushiChair.isMouseInObject takes 14 x 12 units from its top left corner
	static GameObject ChairPrefab() {
		return Asset("SushiChair", () => {
			GameObject p = Host.Prefab("SushiChair");
			Sprite<PackedSprite>(p, 14f, 12f);
			p.AddComponent<SushiChair>();
			p.AddComponent<SushiSceneLook>().kind = "chair";
			return p;
		});
	}

	static GameObject CheckMarkPrefab() {
		return Asset("CheckMark", () => {
			GameObject p = Host.Prefab("CheckMark");
			Sprite<PackedSprite>(p, 5f, 5f);
			p.AddComponent<SushiCheckMark>();
			Text("ScheduleText", p, 0f, 0f, -0.1f, "");
			return p;
		});
	}

	// A plate (SushiFoodItem): the plate sprite, and its food, topping and straw sprites made in its Awake
	static GameObject FoodItemPrefab() {
		return Asset("SushiFoodItem", () => {
			GameObject p = Host.Prefab("SushiFoodItem");
			Sprite<PackedSprite>(p, 12f, 12f);
			SushiFoodItem item = p.AddComponent<SushiFoodItem>();
			item.FoodPrefab = Asset("FoodSprite", () => {
				GameObject f = Host.Prefab("FoodSprite");
				Sprite<PackedSprite>(f, 8f, 6f);
				return f;
			});
			item.StrawPrefab = Asset("Straw", () => {
				GameObject s = Host.Prefab("Straw");
				Sprite<PackedSprite>(s, 2f, 8f);
				return s;
			});
			p.AddComponent<SushiSceneLook>().kind = "plate";
			return p;
		});
	}

	// A counter item (a dish, side, topping or tea the player clicks), with its "empty" sign
	static GameObject CounterItemPrefab() {
		return Asset("SushiCounterItem", () => {
			GameObject p = Host.Prefab("SushiCounterItem");
			Sprite<PackedSprite>(p, 12f, 12f);
			p.AddComponent<SushiCounterItem>().EmptyPrefab = Asset("FoodEmpty", () => {
				GameObject e = Host.Prefab("FoodEmpty");
				Sprite<PackedSprite>(e, 8f, 8f);
				e.AddComponent<SushiFoodEmpty>();
				return e;
			});
			p.AddComponent<SushiSceneLook>().kind = "counter";
			return p;
		});
	}

	static GameObject TrashPrefab() {
		return Asset("SushiTrashBin", () => {
			GameObject p = Host.Prefab("SushiTrashBin");
			Sprite<PackedSprite>(p, 12f, 12f);
			p.AddComponent<SushiTrashBin>();
			p.AddComponent<SushiSceneLook>().kind = "trash";
			return p;
		});
	}

	// A chef: body with <parts>LeftArm, RightArm, LeftLeg, RightLeg (SushiChef.Awake reads them by name)
	static GameObject ChefPrefab(string name, SushiChef.ChefType type, string parts) {
		return Asset(name, () => {
			GameObject p = Host.Prefab(name);
			Sprite<PackedSprite>(p, 18f, 30f);
			Sprite<PackedSprite>(Obj(parts + "LeftArm", p, -7f, 2f, -0.1f), 5f, 12f);
			Sprite<PackedSprite>(Obj(parts + "RightArm", p, 7f, 2f, -0.1f), 5f, 12f);
			Sprite<PackedSprite>(Obj(parts + "LeftLeg", p, -3f, -14f, -0.1f), 5f, 10f);
			Sprite<PackedSprite>(Obj(parts + "RightLeg", p, 3f, -14f, -0.1f), 5f, 10f);
			p.AddComponent<SushiChef>().mChefType = type;
			p.AddComponent<SushiSceneLook>().kind = "chef";
			return p;
		});
	}

	// Oven (toaster) or blender of the juice restaurant; JuiceProcess.isMouseInObject takes twice its size
	static GameObject ProcessorPrefab() {
		return Asset("JuiceProcess", () => {
			GameObject p = Host.Prefab("JuiceProcess");
			// At 5 x 5 units, the hit area comes to 10 x 10.
			Sprite<PackedSprite>(p, 5f, 5f);
			p.AddComponent<JuiceProcess>();
			p.AddComponent<SushiSceneLook>().kind = "processor";
			return p;
		});
	}

	// The stopwatch of timed counter items and processors (SushiTimer with its TimerBar)
	static GameObject StopwatchPrefab() {
		return Asset("Stopwatch", () => {
			GameObject p = Host.Prefab("Stopwatch");
			Sprite<PackedSprite>(p, 12f, 3f);
			p.AddComponent<SushiTimer>();
			Sprite<PackedSprite>(Obj("TimerBar", p, 0f, 0f, -0.1f), 12f, 3f);
			return p;
		});
	}

	// The bonus sign of SushiManager.AwardBonus (Combo, Match, Charm)
	static GameObject ComboPrefab() {
		return Asset("BonusText", () => {
			GameObject p = Host.Prefab("BonusText");
			Sprite<PackedSprite>(p, 30f, 10f);
			p.AddComponent<SushiCombo>();
			return p;
		});
	}

	// A charm of GameGlobals.DisplayAllQuestItem (QuestItem: count text, background, four decor pieces)
	static GameObject QuestItemPrefab() {
		return Asset("SushiQuestItem", () => {
			GameObject p = Host.Prefab("SushiQuestItem");
			Sprite<PackedSprite>(p, 12f, 12f);
			QuestItem item = p.AddComponent<QuestItem>();
			item.myCountTextPrefab = Asset("QuestItemCount", () => {
				GameObject t = Host.Prefab("QuestItemCount");
				t.AddComponent<SpriteText>();
				return t;
			});
			item.myBgPrefab = Asset("QuestItemBg", () => {
				GameObject b = Host.Prefab("QuestItemBg");
				Sprite<PackedSprite>(b, 12f, 12f);
				return b;
			});
			item.myDecorPrefab = Asset("QuestItemDecor", () => {
				GameObject d = Host.Prefab("QuestItemDecor");
				Sprite<PackedSprite>(d, 12f, 2f);
				return d;
			});
			return p;
		});
	}

	// ---- building blocks ----
	static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		GameObject go = Scenes.Obj(name, parent, x, y, z);
		go.transform.localScale = Vector3.one;	// as in a scene file: local units under a scaled parent (the store)
		return go;
	}

	static UIButton Button(string name, GameObject parent, float x, float y, float z, float w, float h, MonoBehaviour target, string method) {
		UIButton b = Sprite<UIButton>(Obj(name, parent, x, y, z), w, h);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	static SpriteText Text(string name, GameObject parent, float x, float y, float z, string text) {
		SpriteText t = Obj(name, parent, x, y, z).AddComponent<SpriteText>();
		t.text = text;
		return t;
	}
}

// Console aid (not part of the game): shows the restaurant's polled objects to the console's `look`
// while they are drawn, so that `click` / `drag` can pick them: customers, menus, chairs, counter items,
// plates, trash bins, chefs, ovens and blenders, and the sprite buttons (introButton, storeExitButton).
// Their hit areas are centred on their position, which is where the console clicks.
public class SushiSceneLook : MonoBehaviour, IHostLook {
	public string kind = "";

	// The game gives its clones no names of their own (customers and chairs aside): name them so that a
	// path picks one (CounterLobster, Plate1, Menu_customer_0, TrashSushi, Oven1). No code finds them by name.
	void Start() {
		SushiManager manager = SushiManager.instance;
		switch (kind) {
		case "counter":
			SushiCounterItem item = GetComponent<SushiCounterItem>();
			// Spaces are dropped from the food's name; with no food, the clone keeps its name.
			if (item.mFood != null) name = "Counter" + item.mFood.name.Replace(" ", "");
			break;
		case "plate":
			// Plates are numbered by their index in SushiManager's list plus one, so index 0
			// becomes Plate1.
			for (int i = 0; i < manager.getFoodItemCount(); i++)
				if (manager.getFoodItem(i).gameObject == gameObject) name = "Plate" + (i + 1);
			break;
		case "menu":
			SushiMenu menu = GetComponent<SushiMenu>();
			if (menu.owner != null) name = "Menu_" + menu.owner.name;
			break;
		case "trash":
			name = "Trash" + GetComponent<SushiTrashBin>().mChef;
			break;
		case "processor":
			JuiceProcess p = GetComponent<JuiceProcess>();
			for (int i = 0; i < manager.getProcessorCount(); i++)
				if (manager.getProcessor(i) == p) name = (p.toaster ? "Oven" : "Blender") + (i + 1);
			break;
		}
	}

	public string HostLook() {
		Renderer r = GetComponent<Renderer>();
		// Returning null keeps the object out of look while it is not drawn, inactive, or scaled
		// to zero width.
		if (r == null || !r.enabled || !gameObject.activeInHierarchy || transform.lossyScale.x == 0f) return null;
		switch (kind) {
		case "customer": {
			SushiCustomer c = GetComponent<SushiCustomer>();
			SushiCustomer.CustomerAction action = c.Get_mAction();
			// In the inline action, the customer shows dessert or sushi according to mTeppan;
			// otherwise it shows its food's name, or nothing if it has no food.
			string what = action == SushiCustomer.CustomerAction.inline ? (c.mTeppan ? "dessert" : "sushi")
				: c.mFood != null ? c.mFood.name : "";
			return "[customer " + c.Get_mColor() + " " + action + " " + what + "]";
		}
		case "menu": {
			SushiMenu m = GetComponent<SushiMenu>();
			string anim = m.mSprite.GetCurAnim().name;
			if (anim == "Order" && m.owner != null && m.owner.mFood != null) {
				// Only the first shopping item is shown; with an empty list, the topping and
				// processed notes are left out.
				SushiCustomer.SHOPPINGDEF order = m.owner.GetShoppingListLength() > 0 ? m.owner.GetShoppingItem(0) : null;
				return "[menu Order " + m.owner.mFood.name + (order != null && order.topping != "" ? " + " + order.topping : "")
					+ (order != null && order.process != 0 ? " (processed)" : "") + "]";
			}
			return "[menu " + anim + "]";
		}
		case "chair": {
			SushiChair chair = GetComponent<SushiChair>();
			// SeatOccupied takes the chair by ref, which is why it is read into a local first.
			return "[chair " + chair.color + (SushiManager.instance.SeatOccupied(ref chair) ? ", taken" : "") + "]";
		}
		case "counter": {
			SushiCounterItem item = GetComponent<SushiCounterItem>();
			return item.mFood == null ? null : "[counter " + item.mFood.name + " " + item.mFood.servings + "]";
		}
		case "plate": {
			SushiFoodItem item = GetComponent<SushiFoodItem>();
			if (transform.parent != null) return null;	// on a menu, in a hand or in a processor
			return item.mFood != null && item.clickable ? "[plate " + item.mFood.name + "]" : "[plate]";
		}
		case "trash":
			return "[trash " + GetComponent<SushiTrashBin>().mChef + "]";
		case "chef": {
			SushiChef chef = GetComponent<SushiChef>();
			return "[chef " + chef.mChefType + " " + chef.GetState() + ": " + (chef.left_hand != null ? chef.left_hand.name : "-")
				+ ", " + (chef.right_hand != null ? chef.right_hand.name : "-") + "]";
		}
		case "processor": {
			JuiceProcess p = GetComponent<JuiceProcess>();
			return "[" + (p.toaster ? "oven" : "blender") + (p.ProcessorInUse() ? (p.ProcessorFinished() ? " done" : " busy") : "") + "]";
		}
		case "button": {
			introButton ib = GetComponent<introButton>();
			storeExitButton sb = GetComponent<storeExitButton>();
			// introButton wins when both are present; with neither, the button counts as disabled.
			bool enabled = ib != null ? ib.isEnabled : sb != null && sb.isEnabled;
			return enabled ? "[button]" : "[button, disabled]";
		}
		case "anim":
			// This assumes a PackedSprite on the object, as PrepHint and PrepResult have.
			return "[" + GetComponent<PackedSprite>().GetCurAnim().name + "]";
		}
		return null;
	}

	public Vector3 HostCenter() { return transform.position; }
}
