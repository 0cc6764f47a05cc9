using System.Reflection;
using UnityEngine;
using static Scenes;

// Level Bubble: the fruit garden day (GardenCamera, the cart, the calendar, the stores).
// Holds only what the code looks up or reads, with blank placeholder art.
//
// The view: the camera sits at y 1 with orthographic size 5 (about 13.3 x 10 units, x -6.7..6.7, y -4..6):
// the garden the code lays out between GLOBAL_ENUM.SCN_LEFT/RIGHT (-7.35..7.2, things come in from just past
// the edges) and SCN_BOTTOM/TOP (-4.6..6.7): ground at y -2.44, the cart at y -0.3 stopping at x -1, flowers
// between y 2.7 and 4.35, leaves up to 5.2, the progress bar at y -3.75 (GardenCamera's own positions).
// Depth: a smaller z is in front. Garden objects live between z 3.4 (far trees) and -1 (HUD); the tutorial
// panel comes to z -4 (-9 over the stores), the calendar (IntroPanel) is at z -5, the pause menu -7,
// the store -8, the reward pop-ups -9.
// The level starts on its calendar: GardenCamera (initialised in OnLevelWasLoaded) brings the IntroPanel
// in its first Update, which is why that panel is not hidden at the start (its stars and buttons get their
// Start first). Calendar, tutorial and store-exit buttons are sprites polled by their scripts (introButton,
// panelContinueButton, storeExitButton); the pause menu, the store items and the reward pop-ups are EZ GUI
// buttons whose methodToInvoke goes to GuiControl.
public static class BubbleScene {

	// Assets (prefabs) of the level: kept across builds, made again after a host reset.
	static GameObject effectPrefab, shadowPrefab, countTextPrefab, labelPrefab;
	static GameObject bubblePrefab, fruitPrefab, leafPrefab, giftPrefab, freeGiftPrefab, dropItemPrefab;
	static GameObject beePrefab, spiderPrefab, rockPrefab, rockBeePrefab, rocketPrefab, powerupPrefab, dustPrefab;
	static GameObject spiderMistPrefab, basketFruitPrefab, progressPrefab, progressBgPrefab, questCharmPrefab;
	static GameObject bgFarPrefab, bushLongPrefab, treeTopPrefab, grassPrefab, pebblePrefab;
	static GameObject treeMidPrefab, trunkPrefab, trunkBigPrefab, bgRockPrefab, pineappleBushPrefab;
	static GameObject sushiTabPrefab, juiceTabPrefab, bubbleTabPrefab, creatureTabPrefab;

	/// <summary>
	/// The camera's view in world units. Orthographic size 5 gives 10 high, and 13.4 is about 4:3
	/// of that (10 x 1.34). The store backdrop is sized to it, and the tearing calendar page takes
	/// its screen edges from it.
	/// </summary>
	const float ViewW = 13.4f, ViewH = 10f;

	// Animation names by index, as the code plays them
	static readonly string[] fruitAnims = {		// FruitSimple: FLOWER + 2 * FRUIT_TYPE, MATURE + 2 * FRUIT_TYPE
		"apple flower", "apple", "strawberry flower", "strawberry", "orange flower", "orange", "grape flower", "grape" };
	/// <summary>
	/// Index i is ANIM_GIFT value i, and Gift.IncrementInventory matches these names as strings, so
	/// neither the order nor the spelling can change alone.
	/// </summary>
	static readonly string[] giftAnims = {		// ANIM_GIFT (Gift.IncrementInventory compares these names)
		"coin", "goldcoin", "bucket", "egg", "pine", "lollipop", "milk", "rattle", "spiderSpray", "webScissor", "rocket", "bomb", "chest" };
	/// <summary>
	/// The same order as the first five animations of the bubble prefab, so one power type index
	/// names both.
	/// </summary>
	static readonly string[] powerAnims = { "orange", "strawberry", "apple", "grape", "bomb" };	// Powerup.POWERTYPE
	static readonly string[] dropAnims = { "apple", "strawberry", "orange", "grape", "honey" };	// EnemyType
	static readonly string[] groundAnims = { "water", "rocket", "spiderSpray", "webScissor", "pineapple" };	// GroundItem

	/// <summary>
	/// Prefabs come first because everything below copies the static prefab fields into scripts,
	/// and a field still null here would be linked as null.
	/// </summary>
	public static void Build() {
		MakePrefabs();

		Camera camera = Scenes.MainCamera();
		// y 1 with size 5 makes the view span y -4 to 6, the garden's height.
		camera.transform.position = new Vector3(0f, 1f, -10f);

		// Made before any button, since the EZ GUI buttons below are pointed at this GuiControl.
		GuiControl gui = Obj("GuiControl", null, 0f, 0f, 0f).AddComponent<GuiControl>();

		// ---- the garden HUD and signs GardenCamera reads ----
		GameObject money = Obj("moneyAmount", null, -5.6f, 5.5f, -1f);
		money.AddComponent<SpriteText>().text = "0";
		GameObject comboBar = Obj("ComboBar", null, 0f, -3.1f, -1f);
		Sprite<PackedSprite>(comboBar, 2f, 0.6f).SetAnimations("combo2", "combo3");
		GameObject chainRainbow = Obj("ChainRainbow", null, 0f, 2f, -1.1f);
		Sprite<PackedSprite>(chainRainbow, 5f, 1.5f);
		GameObject chainText = Obj("ChainText", null, 0f, 2f, -1.2f);
		Sprite<PackedSprite>(chainText, 3f, 0.7f);
		GameObject chainMore = Obj("ChainMore", null, 2.2f, 2f, -1.2f);
		Sprite<PackedSprite>(chainMore, 1.2f, 0.6f).SetAnimations("more1", "more2", "more3");
		// x 9 is past SCN_RIGHT (7.2), so the sign starts out of view.
		GameObject waveSign = Obj("waveSign", null, 9f, -2.3f, 2f);
		Sprite<PackedSprite>(waveSign, 1f, 1.5f);
		// x -9.75 is outside the view's left edge (x -6.7), so the warning starts out of sight.
		GameObject warning = Obj("levelWarningText", null, -9.75f, -2.85f, -3f);
		Sprite<PackedSprite>(warning, 4f, 0.8f).SetAnimations("clear", "waveEnd", "waveStart");
		GameObject progressHand = Obj("progressHand", null, -6.4f, -3.7f, -1.05f);
		Sprite<PackedSprite>(progressHand, 0.3f, 0.5f);
		GameObject progressStart = Obj("progressStart", null, -6.6f, -3.65f, -0.95f);
		Sprite<PackedSprite>(progressStart, 0.3f, 0.6f);
		GameObject progressEnd = Obj("progressEnd", null, -3f, -3.65f, -0.95f);
		Sprite<PackedSprite>(progressEnd, 0.3f, 0.6f);

		// The day's reward pop-up (DisplayLevelReward)
		GameObject levelReward = Obj("levelReward", null, 0f, 1f, -6f);
		Sprite<PackedSprite>(levelReward, 3f, 2f);
		GameObject levelRewardItem = Obj("levelRewardItem", null, 0f, 1.3f, -6.1f);
		Sprite<PackedSprite>(levelRewardItem, 1.2f, 1.2f).SetAnimations("rocket", "spiderspray", "webScissor", "bucket", "emptyTank", "lollipop");
		SpriteText levelRewardContent = Text("levelRewardContent", null, 0f, -0.3f, -6.2f, "");

		// Scenery that nothing moves: the cliff of the rock bee wave, the webs of the web wave, sun rays
		GameObject cliff = Obj("Cliff", null, 8f, -1.1f, 2.4f);
		Sprite<PackedSprite>(cliff, 4f, 3f);
		cliff.AddComponent<Cliff>();
		// Each web is tagged "Web" here, and GardenCamera.webs is filled at the end of Build by
		// that tag. A web must therefore be made, and be active, before that search, and anything
		// else tagged "Web" would be picked up too.
		float[] webX = { -3.5f, 0f, 3.5f };
		for (int i = 0; i < webX.Length; i++) {
			// The heights alternate: Web1 and Web3 at y 2.5, Web2 at 2.7.
			GameObject web = Obj("Web" + (i + 1), null, webX[i], 2.5f + (i % 2) * 0.2f, -0.3f);
			web.tag = "Web";
			Sprite<PackedSprite>(web, 1.8f, 1.8f).SetAnimations("damaged", "wornOut");
			Trigger(web, 0.5f);
			Web webScript = web.AddComponent<Web>();
			webScript.linkHitBubbleEffect = effectPrefab;
			webScript.linkExplosionEffect = effectPrefab;
			Look(web, "web", false, true);
		}
		for (int i = 0; i < 2; i++) {
			GameObject ray = Obj("SunRay" + (i + 1), null, -4f + 8f * i, 4f, 2.6f);
			Sprite<PackedSprite>(ray, 2f, 6f);
			ray.AddComponent<Ray>();
		}

		// The tutorial arrow (SushiArrow; GardenCamera scales it to 0.06 and points it at things)
		GameObject arrow = Obj("TutorialArrow", null, 0f, 0f, -6f);
		// At 0.06 the 13 x 8 sprite covers about 0.78 x 0.48 units.
		arrow.transform.localScale = new Vector3(0.06f, 0.06f, 0.06f);
		// It starts with its renderer off, and BubbleLook reports nothing while it stays so.
		Sprite<PackedSprite>(arrow, 13f, 8f).renderer.enabled = false;
		arrow.AddComponent<SushiArrow>();
		Look(arrow, "arrow", false, true);

		// ---- the cart, its canon and the pet ----
		// The aim sits on the canon of the cart at its spot (x -1): CanonAim takes its start there for its drag limits
		GameObject canonAim = Obj("CanonAim", null, -1.2f, 0.4f, -1.88f);
		Sprite<PackedSprite>(canonAim, 0.6f, 0.6f).SetAnimations("released", "pressed", "disabled");
		canonAim.AddComponent<CanonAim>();
		Look(canonAim, "canon aim", true, true);

		// x -10.35 is past SCN_LEFT (-7.35), so the cart comes in from the left.
		GameObject player = Obj("Player", null, -10.35f, BUBBLE_GLOBAL.CAR_POSY, 0.2f);
		player.tag = "Player";
		Sprite<PackedSprite>(player, 3f, 1.6f);
		Obj("fruitBasket", player, -0.8f, 0.5f, -0.1f);
		Obj("petSeat", player, 0.9f, 0.95f, -0.15f);
		GameObject tank = Obj("waterTank", player, 0.2f, 0.5f, -0.05f);
		Sprite<PackedSprite>(tank, 0.6f, 0.8f).SetAnimations("empty", "water1", "water2", "water3", "water4", "water5");
		GameObject canon = Obj("canon", player, -0.2f, 0.7f, -0.08f);
		Sprite<PackedSprite>(canon, 0.3f, 0.9f);
		Player playerScript = player.AddComponent<Player>();
		playerScript.myCanon = canon;
		playerScript.myCanonAim = canonAim;
		playerScript.myWaterTank = tank;
		playerScript.linkBubblePrefab = bubblePrefab;
		Look(player, "cart", true, true);

		// The pet starts on the cart's petSeat: -10.35 + 0.9 = -9.45 and -0.3 + 0.95 = 0.65. It is
		// not a child of the cart, so these numbers must follow the cart's start.
		GameObject pet = Obj("Pet", null, -9.45f, 0.65f, 0.05f);
		pet.tag = "Pet";
		Sprite<PackedSprite>(pet, 0.8f, 0.8f);
		GameObject net = Obj("net", pet, 0f, 0.4f, -0.05f);
		Sprite<PackedSprite>(net, 0.6f, 0.6f);
		Pet petScript = pet.AddComponent<Pet>();
		petScript.myPlayer = player;
		petScript.myNet = net;
		Look(pet, "pet", true, false);
		// Linked only once the pet exists; the Player script was added before it.
		playerScript.myPet = pet;

		// The inventory row (GuiInventory places its gifts from x -1 at its own height)
		GameObject inventory = Obj("GuiInventory", null, 0f, -3.3f, -0.4f);
		inventory.tag = "Inventory";
		inventory.AddComponent<GuiInventory>().linkGiftPrefab = giftPrefab;

		// ---- the tutorial message: grows from nothing when GardenCamera slides it in ----
		GameObject tutorial = Obj("TutorialPanel", null, 3.75f, -1.9f, 11f);
		tutorial.tag = "TutorialPanel";
		tutorial.transform.localScale = Vector3.zero;
		Sprite<PackedSprite>(tutorial, 5.6f, 3.8f);
		TutorialPanel tutorialScript = tutorial.AddComponent<TutorialPanel>();
		tutorialScript.type = TutorialPanel.PANEL_TYPE.NONE;
		tutorialScript.Title = Text("Title", tutorial, -0.2f, 1.32f, -1f, "").gameObject;
		tutorialScript.Desc = Text("Desc", tutorial, -0.2f, 0.67f, -1f, "").gameObject;
		GameObject tutorialContinue = Obj("BtnContinue", tutorial, -0.05f, -1.52f, -1f);
		Sprite<PackedSprite>(tutorialContinue, 1.6f, 0.6f).SetAnimations("Normal", "Over");
		// Starts hidden. While the panel is at scale zero, this button's lossy scale is zero too,
		// so BubbleLook reports nothing for it either way.
		tutorialContinue.renderer.enabled = false;
		tutorialContinue.AddComponent<panelContinueButton>().btnType = 0;
		Look(tutorialContinue, "button", false, false);
		tutorialScript.BtnContinue = tutorialContinue;

		// ---- the calendar and the pause menu ----
		BuildGameMenu(gui);

		// ---- the store (Bubble and Cart stores) ----
		BuildStore(gui);

		// ---- reward pop-ups (they scale themselves up from nothing) ----
		GameObject quest = Obj("QuestReward", null, 0f, 1.5f, -9f);
		Sprite<PackedSprite>(quest, 3f, 3f).SetAnimations("open", "close");
		quest.AddComponent<QuestReward>();
		Sprite<PackedSprite>(Obj("GiftBackground", quest, 0f, 0f, 0.2f), 6f, 5f);
		Text("GiftText", quest, 0f, -0.72f, -0.1f, "");
		Button("GiftButton", quest, 0f, -1.8f, -0.1f, 2f, 0.7f, gui, "AcceptQuestGarden");

		GameObject story = Obj("StoryLineReward", null, 0f, 2.6f, -9f);
		Sprite<PackedSprite>(story, 3f, 3f);
		story.AddComponent<StoryLineReward>();
		Sprite<PackedSprite>(Obj("GiftBackground", story, 0f, 0f, 0.2f), 6f, 5f);
		GameObject wood = Obj("GiftWood", story, 0f, -1.2f, 0.1f);
		Sprite<PackedSprite>(wood, 5f, 1.6f);
		Sprite<PackedSprite>(Obj("paper", wood, 0f, 0f, -0.05f), 4.6f, 1.3f);
		Sprite<PackedSprite>(Obj("shadow", wood, 0.1f, -0.1f, 0.05f), 5f, 1.6f);
		Text("GiftText", story, 0f, -1.2f, -0.2f, "");
		Button("GiftButton", story, 0f, -2.2f, -0.3f, 2f, 0.7f, gui, "AcceptStoryRewardGarden");

		// The custom cursor (drawn in OnGUI once something hides the system cursor)
		Cursor cursor = Obj("Cursor", null, 0f, 0f, 0f).AddComponent<Cursor>();
		cursor.myBrushCursor = new Texture2D(32, 32);
		cursor.myScissorCursor = new Texture2D(32, 32);
		cursor.myStarCursor = new Texture2D(32, 32);

		// ---- GardenCamera on the camera, with its prefabs and scene objects ----
		GardenCamera garden = camera.gameObject.AddComponent<GardenCamera>();
		garden.matSky = new Material();
		garden.linkBgFarPrefab = bgFarPrefab;
		garden.linkPebblePrefab = pebblePrefab;
		garden.linkTreeTopPrefab = treeTopPrefab;
		garden.linkGrassPrefab = grassPrefab;
		garden.linkTreeMidPrefab = treeMidPrefab;
		garden.linkTreetrunkPrefab = trunkPrefab;
		garden.linkTreetrunkBigPrefab = trunkBigPrefab;
		garden.linkBushLongPrefab = bushLongPrefab;
		garden.linkBgRockPrefab = bgRockPrefab;
		garden.linkBasketfruitPrefab = basketFruitPrefab;
		garden.linkPineappleBushPrefab = pineappleBushPrefab;
		garden.linkDustPrefab = dustPrefab;
		garden.linkDropItemPrefab = dropItemPrefab;
		garden.linkQuestCharmPrefab = questCharmPrefab;
		garden.linkFruitPrefab = fruitPrefab;
		garden.linkPowerupPrefab = powerupPrefab;
		garden.linkBeePrefab = beePrefab;
		garden.GuiLabelAnim = labelPrefab;
		garden.linkSpiderMistPrefab = spiderMistPrefab;
		garden.linkLeafPrefab = leafPrefab;
		garden.linkRockBeePrefab = rockBeePrefab;
		garden.linkRocketPrefab = rocketPrefab;
		garden.linkGiftPrefab = giftPrefab;
		garden.linkProgressPrefab = progressPrefab;
		garden.linkProgressBgPrefab = progressBgPrefab;
		garden.linkFreeGiftPrefab = freeGiftPrefab;
		garden.questRewardPrefab = effectPrefab;
		garden.linkChainRainBow = chainRainbow;
		garden.linkChainText = chainText;
		garden.linkChainMore = chainMore;
		garden.progressHand = progressHand;
		garden.progressStart = progressStart;
		garden.progressEnd = progressEnd;
		garden.cliff = cliff;
		garden.moneyAmount = money;
		garden.levelReward = levelReward;
		garden.levelRewardItem = levelRewardItem;
		garden.levelRewardContent = levelRewardContent.gameObject;
		// Must stay after the loop that makes and tags the webs.
		garden.webs = GameObject.FindGameObjectsWithTag("Web");
		garden.waveSign = waveSign;
		garden.levelWarningText = warning;
		garden.tutorialArrow = arrow;
		garden.tutorialTextPanel = tutorial;
	}

	// BubbleGameMenu with its UIPanelManager: "IntroPanel" (the day calendar: CalendarIntro for the day to
	// come, CalendarOutro for the day just played, which tears off; the quest chest; Exit, Store, Cart store),
	// "MenuPanel1" (the pause button during the day) and "MenuPanel2" (the pause menu).
	static void BuildGameMenu(GuiControl gui) {
		GameObject menuObj = Obj("BubbleGameMenu", null, 0f, 0f, 0f);
		BubbleGameMenu menu = menuObj.AddComponent<BubbleGameMenu>();
		menu.effectPrefab = effectPrefab;
		UIPanelManager mgr = menuObj.AddComponent<UIPanelManager>();

		GameObject intro = Obj("IntroPanel", menuObj, 0f, 1f, -5f);
		// Shown at the start: GardenCamera opens the level on this calendar in its first Update,
		// and its stars and buttons need their Start first.
		intro.AddComponent<UIPanel>().hideAtStart = false;

		GameObject calIntro = Obj("CalendarIntro", intro, 0f, 0.07f, 0f);
		Sprite<PackedSprite>(calIntro, 7.4f, 6.2f);
		CalendarTexts(calIntro);
		Sprite<PackedSprite>(Obj("CarSymbol", calIntro, -2.6f, -1.1f, -0.1f), 0.8f, 0.5f);
		// Five stars 0.55 apart, from x -1.8 to 0.4 (-1.8 + 4 x 0.55), right of the CarSymbol at
		// -2.6.
		for (int i = 0; i < 5; i++) {
			GameObject star = Obj("CarStar_" + (i + 1), calIntro, -1.8f + 0.55f * i, -1.1f, -0.1f);
			Sprite<PackedSprite>(star, 0.45f, 0.45f).SetAnimations("full", "empty", "emptyOver");
			star.AddComponent<starButton>();
			Look(star, "star", true, false);
		}
		CalendarButton("BtnContinue", calIntro, 1.8f, -2.3f, -0.2f);
		CalendarButton("BtnReplay", calIntro, -1.8f, -2.3f, -0.2f);

		// z -0.7 puts the outro page in front of the intro page (z 0), which it covers.
		GameObject calOutro = Obj("CalendarOutro", intro, 0f, 0.07f, -0.7f);
		Sprite<PackedSprite>(calOutro, 7.4f, 6.2f);
		CalendarAnim tear = calOutro.AddComponent<CalendarAnim>();
		// Screen edges in world units for the tear: -13.4 / 2 = -6.7, and with the camera at y 1,
		// 1 - 10 / 2 = -4. Moving or resizing the camera means changing these.
		tear.screenleft = -ViewW * 0.5f;
		tear.screenbottom = 1f - ViewH * 0.5f;
		Sprite<PackedSprite>(Obj("CalendarPaper", calOutro, 0f, 0f, -0.05f), 7.2f, 6f);
		CalendarTexts(calOutro);
		// Must come after CalendarTexts, which makes these children; before it FindChild finds
		// nothing. An empty "what" with anim shows only the animation name, such as done or fail.
		Look(calOutro.transform.FindChild("TaskGraphics").gameObject, "", true, false);		// done / fail
		Look(calOutro.transform.FindChild("Task2Graphics").gameObject, "", true, false);
		GameObject stamp = Obj("Stamp", calOutro, 1.8f, -1.3f, -0.3f);
		Sprite<PackedSprite>(stamp, 1.6f, 1f);
		Look(stamp, "day complete", false, false);

		// A child of the panel, not of the outro page, placed at y -3.6 below the pages.
		CalendarButton("outroContinue", intro, 0f, -3.6f, -1f);
		GameObject questSymbol = Obj("QuestSymbol", intro, 5f, 2.6f, -0.35f);
		Sprite<PackedSprite>(questSymbol, 1.2f, 1f).SetAnimations("idle", "open", "close");
		GameObject questBg = Obj("QuestBg", intro, 5f, 1f, -0.5f);
		Sprite<PackedSprite>(questBg, 2.6f, 1.6f);
		Sprite<PackedSprite>(Obj("QuestStamp", questBg, 0.7f, -0.4f, -0.2f), 0.8f, 0.6f);
		Text("QuestText", questBg, 0f, 0.3f, -0.1f, "");
		Text("QuestAmount", questBg, 0f, -0.3f, -0.1f, "");
		CalendarButton("BtnExit", intro, -5.3f, -4.2f, -0.3f);
		CalendarButton("BtnStore", intro, 5.3f, -2f, -0.3f);
		CalendarButton("BtnCartStore", intro, 5.3f, -3.2f, -0.3f);

		// The pause button during the day, and the pause menu it brings (GuiControl.ClickBubbleExit);
		// Cancel goes on with the day and brings the pause button back, Exit leaves for the town map
		GameObject menu1 = Obj("MenuPanel1", menuObj, 0f, 1f, -5f);
		menu1.AddComponent<UIPanel>();
		Button("MenuButton", menu1, 5.9f, 4.4f, 0f, 1.2f, 0.6f, gui, "ClickBubbleExit");

		GameObject menu2 = Obj("MenuPanel2", menuObj, 0f, 1f, -7f);
		menu2.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(menu2, 6f, 4f);
		// Goes back to MenuPanel1 through the panel manager and also calls CancelBubbleExit on
		// GuiControl.
		ChangePanelButton("CancelButton", menu2, -1.4f, -0.8f, -0.1f, 2.2f, 0.7f, mgr, "MenuPanel1", gui, "CancelBubbleExit");
		Button("ExitButton", menu2, 1.4f, -0.8f, -0.1f, 2.2f, 0.7f, gui, "gameExit");
	}

	// The texts and goal pictures of a calendar page (BubbleGameMenu places the task lines itself)
	static void CalendarTexts(GameObject page) {
		Text("TitleText", page, 0f, 2.5f, -0.1f, "");
		Text("Message", page, 0f, 2f, -0.1f, "");
		Text("TaskText", page, -2.95f, 1.4f, -0.1f, "");
		Sprite<PackedSprite>(Obj("TaskGraphics", page, -3.28f, 0.94f, -0.1f), 0.5f, 0.5f).SetAnimations("none", "money", "done", "fail");
		Text("Task2Text", page, -2.95f, 0.65f, -0.1f, "");
		Sprite<PackedSprite>(Obj("Task2Graphics", page, -3.28f, 0.19f, -0.1f), 0.5f, 0.5f).SetAnimations("none", "done", "fail");
	}

	// A calendar button: a sprite whose introButton polls the mouse and works out its action from its name
	static void CalendarButton(string name, GameObject parent, float x, float y, float z) {
		GameObject btn = Obj(name, parent, x, y, z);
		Sprite<PackedSprite>(btn, 2f, 0.7f).SetAnimations("Normal", "Over", "Active", "Highlight");
		// Starts hidden, and BubbleLook skips it while its renderer is off.
		btn.renderer.enabled = false;
		btn.AddComponent<introButton>();
		Look(btn, "button", false, false);
	}

	// StoreData on a GameObject with UIPanelManager + SimpleSprite: the earnings, the tabs (the Bubble tab
	// only is enabled here), six item panels of Screen1, the page arrows, the confirmation of a buy and the
	// way out (storeExitButton btnType 2: back to the calendar). StoreData hides it all until a calendar
	// Store / Cart store button opens it.
	static void BuildStore(GuiControl gui) {
		GameObject storeObj = Obj("StoreData", null, 0f, 1f, -8f);
		// Covers the whole view at z -8, in front of the calendar (-5) and the pause menu (-7).
		Sprite<SimpleSprite>(storeObj, ViewW, ViewH);
		storeObj.AddComponent<UIPanelManager>();
		StoreData store = storeObj.AddComponent<StoreData>();
		store.shop_sushi_tab = sushiTabPrefab;
		store.shop_juice_tab = juiceTabPrefab;
		store.shop_bubble_tab = bubbleTabPrefab;
		store.shop_creature_tab = creatureTabPrefab;

		Sprite<PackedSprite>(Obj("menuBackground", storeObj, 0f, 0f, 0.2f), 13f, 9.6f);
		Sprite<PackedSprite>(Obj("Cabinet", storeObj, 0f, -0.3f, 0.1f), 12.4f, 7.4f);
		Text("ScreenEarnings", storeObj, 5.6f, 3.6f, -0.2f, "");
		GameObject tabs = Obj("ShopTabs", storeObj, 0f, 4.3f, -0.2f);
		tabs.AddComponent<UIScrollList>();
		// StoreData looks for the tab clones under a child named "Mover", so the name must stay.
		Obj("Mover", tabs, 0f, 0f, 0f);
		Button("ScreenLeftArrow", storeObj, -6.2f, 0f, -0.3f, 0.6f, 1f, gui, "gameStorePrevPage");
		Button("ScreenRightArrow", storeObj, 6.2f, 0f, -0.3f, 0.6f, 1f, gui, "gameStoreNextPage");

		GameObject exit = Obj("ContinueButton", storeObj, 5.4f, -4.2f, -0.3f);
		Sprite<PackedSprite>(exit, 2f, 0.7f).SetAnimations("Normal", "Over", "Disabled");
		// btnType 2 leads back to the calendar; the egg house's store uses 3.
		exit.AddComponent<storeExitButton>().btnType = 2;
		Look(exit, "button", false, false);

		GameObject screen = Obj("Screen1", storeObj, 0f, 0f, -0.1f);
		// Shown together with the store rather than brought in later.
		screen.AddComponent<UIPanel>().hideAtStart = false;
		for (int i = 0; i < 6; i++) {
			// Three columns at x -4, 0 and 4, and two rows at y 1.6 and -1.9 (i / 3 is integer
			// division).
			GameObject panel = Obj("Panel" + (i + 1), screen, -4f + 4f * (i % 3), 1.6f - 3.5f * (i / 3), 0f);
			Sprite<UIButton>(panel, 3.8f, 3.3f);
			Sprite<PackedSprite>(Obj("ItemGraphics", panel, 0f, 0.3f, -0.1f), 1.2f, 1.2f);
			Text("ItemHeading", panel, 0f, 1.25f, -0.1f, "");
			Text("ItemDescription", panel, 0f, -0.45f, -0.1f, "");
			Text("ItemCost", panel, 0f, -0.95f, -0.1f, "");
			Sprite<UIButton>(Obj("ItemBuyBtn", panel, 0f, -1.35f, -0.2f), 1.8f, 0.5f);
		}

		// At z -1 under the store, the confirmation sits in front of the item panels.
		GameObject confirm = Obj("ConfirmPanel", storeObj, 0f, 0f, -1f);
		confirm.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(Obj("ConfirmBackground", confirm, 0f, -0.3f, 0.05f), 6f, 1.6f);
		Button("BtnConfirm", confirm, -1.3f, -0.3f, -0.1f, 2f, 0.7f, gui, "gameStoreBuy");
		Button("BtnNo", confirm, 1.3f, -0.3f, -0.1f, 2f, 0.7f, gui, "gameStoreCancel");
	}

	// ---- prefabs ----
	static void MakePrefabs() {
		// Short-lived effects: they fade and grow, then remove themselves
		if (effectPrefab == null) {
			// Each prefab is made only while its field is null, so a rebuild reuses it. The order
			// matters because a prefab must exist before the ones that link it: effect, shadow and
			// count text first, the drop item before spider, bee and rock bee, spider before
			// fruit, gift before leaf, rock before rock bee.
			effectPrefab = Host.Prefab("Effect");
			Sprite<PackedSprite>(effectPrefab, 1f, 1f);
			effectPrefab.AddComponent<FadeObject>();
		}
		if (shadowPrefab == null) {
			shadowPrefab = Host.Prefab("Shadow");
			Sprite<PackedSprite>(shadowPrefab, 1.6f, 0.6f);
		}
		if (countTextPrefab == null) {
			countTextPrefab = Host.Prefab("GiftCount");
			countTextPrefab.AddComponent<SpriteText>();
		}
		if (labelPrefab == null) {		// "+30" over the basket (GuiLabelAnim)
			labelPrefab = Host.Prefab("LabelAnim");
			labelPrefab.AddComponent<SpriteText>();
			labelPrefab.AddComponent<labelEffect>();
		}

		// What the cart pumps: tag Bubble, a trigger (Bubble.Awake), a line while it is dragged
		if (bubblePrefab == null) {
			bubblePrefab = Host.Prefab("Bubble");
			bubblePrefab.tag = "Bubble";
			// Draws the line while the bubble is dragged.
			bubblePrefab.AddComponent<LineRenderer>();
			// The first five follow powerAnims, with "normal" last.
			Sprite<PackedSprite>(bubblePrefab, 0.7f, 0.7f).SetAnimations("orange", "strawberry", "apple", "grape", "bomb", "normal");
			bubblePrefab.AddComponent<SphereCollider>();
			bubblePrefab.AddComponent<Bubble>();
			Look(bubblePrefab, "bubble", true, true);
		}
		if (dropItemPrefab == null) {	// fruit knocked out of the basket, honey
			dropItemPrefab = Host.Prefab("DropItem");
			Sprite<PackedSprite>(dropItemPrefab, 0.6f, 0.6f).SetAnimations(dropAnims);
			dropItemPrefab.AddComponent<DropItem>().shadowPrefab = shadowPrefab;
			Look(dropItemPrefab, "", true, true);
		}
		// Made here because the fruit prefab below links it.
		if (spiderPrefab == null) {		// crawls down to a fruit (tag Fruit) and steals it
			spiderPrefab = Host.Prefab("Spider");
			Sprite<PackedSprite>(spiderPrefab, 0.7f, 0.7f).SetAnimations("crawl", "hold", "hit", "blink");
			Trigger(spiderPrefab, 0.4f);
			Spider spider = spiderPrefab.AddComponent<Spider>();
			spider.linkElectricPrefab = effectPrefab;
			spider.linkHoneyPrefab = dropItemPrefab;
			Look(spiderPrefab, "spider", false, true);
		}
		if (fruitPrefab == null) {		// a flower that a bubble ripens into a fruit
			fruitPrefab = Host.Prefab("Fruit");
			fruitPrefab.tag = "Fruit";
			Sprite<PackedSprite>(fruitPrefab, 0.9f, 0.9f).SetAnimations(fruitAnims);
			fruitPrefab.AddComponent<SphereCollider>();
			FruitSimple fruit = fruitPrefab.AddComponent<FruitSimple>();
			fruit.linkSpiderPrefab = spiderPrefab;
			fruit.linkExplosionEffect = effectPrefab;
			Look(fruitPrefab, "", true, true);
		}
		if (giftPrefab == null) {		// a gift from a leaf, an inventory tool, a flying spray (tag Gift for the webs)
			giftPrefab = Host.Prefab("Gift");
			giftPrefab.tag = "Gift";
			Sprite<PackedSprite>(giftPrefab, 1.2f, 1.2f).SetAnimations(giftAnims);
			Trigger(giftPrefab, 0.4f);
			GameObject background = Obj("background", giftPrefab, 0f, 0f, 0.05f);
			Sprite<PackedSprite>(background, 1.3f, 1.3f);
			Gift gift = giftPrefab.AddComponent<Gift>();
			gift.countText = countTextPrefab;
			gift.background = background;
			gift.shadowPrefab = shadowPrefab;
			gift.effectPrefab = effectPrefab;
			Look(giftPrefab, "", true, true);
		}
		if (leafPrefab == null) {		// shot with a bubble it drops its gift
			leafPrefab = Host.Prefab("Leaf");
			Sprite<PackedSprite>(leafPrefab, 1.2f, 1f).SetAnimations("idle", "shake", "fall");
			leafPrefab.AddComponent<SphereCollider>();
			leafPrefab.AddComponent<leafGift>().linkGiftPrefab = giftPrefab;
			Look(leafPrefab, "leaf", false, true);
		}
		if (freeGiftPrefab == null) {	// on the ground: water bottle, rocket, sprays, pineapple
			freeGiftPrefab = Host.Prefab("GroundItem");
			Sprite<PackedSprite>(freeGiftPrefab, 0.9f, 0.9f).SetAnimations(groundAnims);
			freeGiftPrefab.AddComponent<GroundItem>().shadowPrefab = shadowPrefab;
			Look(freeGiftPrefab, "", true, true);
		}
		if (beePrefab == null) {		// clicked, it leaves honey
			beePrefab = Host.Prefab("Bee");
			Sprite<PackedSprite>(beePrefab, 0.9f, 0.9f).SetAnimations("fly", "bounce", "flyaway");
			beePrefab.AddComponent<SphereCollider>();
			Enemy bee = beePrefab.AddComponent<Enemy>();
			bee.linkHoneyPrefab = dropItemPrefab;
			bee.linkElectricPrefab = effectPrefab;
			Look(beePrefab, "bee", false, true);
		}
		if (rockPrefab == null) {		// thrown at the cart by a rock bee
			rockPrefab = Host.Prefab("Rock");
			Sprite<PackedSprite>(rockPrefab, 0.5f, 0.5f);
			// A plain collider, not a trigger like the bees'.
			rockPrefab.AddComponent<SphereCollider>().radius = 0.4f;
			rockPrefab.AddComponent<Rock>().linkExplosionEffect = effectPrefab;
			Look(rockPrefab, "rock", false, true);
		}
		if (rockBeePrefab == null) {
			rockBeePrefab = Host.Prefab("RockBee");
			Sprite<PackedSprite>(rockBeePrefab, 1f, 1f);
			Trigger(rockBeePrefab, 0.45f);
			RockBee rockBee = rockBeePrefab.AddComponent<RockBee>();
			rockBee.linkRockPrefab = rockPrefab;
			rockBee.linkHoneyPrefab = dropItemPrefab;
			rockBee.linkElectricPrefab = effectPrefab;
			Look(rockBeePrefab, "rock bee", false, true);
		}
		if (rocketPrefab == null) {		// the canon's rocket (tag Missle)
			rocketPrefab = Host.Prefab("Rocket");
			rocketPrefab.tag = "Missle";
			Sprite<PackedSprite>(rocketPrefab, 0.4f, 0.8f);
			Trigger(rocketPrefab, 0.3f);
			rocketPrefab.AddComponent<Missle>();
			Look(rocketPrefab, "rocket", false, true);
		}
		if (powerupPrefab == null) {	// clicked, the next bubble carries it
			powerupPrefab = Host.Prefab("Powerup");
			Sprite<PackedSprite>(powerupPrefab, 0.9f, 0.9f).SetAnimations(powerAnims);
			powerupPrefab.AddComponent<Powerup>().linkExplosionEffect = effectPrefab;
			Look(powerupPrefab, "powerup", true, true);
		}
		if (dustPrefab == null) {		// the cart hit by a rock
			dustPrefab = Host.Prefab("Dust");
			Sprite<PackedSprite>(dustPrefab, 1f, 1f);
			dustPrefab.AddComponent<ParticleSystem>();
			dustPrefab.AddComponent<Dust>();
		}
		// The helpers return an existing prefab unchanged, so the result is always assigned back
		// to its field.
		spiderMistPrefab = SimplePrefab(spiderMistPrefab, "SpiderMist", 1.4f, 1f, "mist1", "mist2", "mist3");
		basketFruitPrefab = SimplePrefab(basketFruitPrefab, "BasketFruit", 0.3f, 0.3f, "apple", "strawberry", "orange", "grape", "pineapple");
		progressPrefab = SimplePrefab(progressPrefab, "ProgressSign", 0.5f, 0.5f, "flower", "rockbee", "web", "spider");
		progressBgPrefab = SimplePrefab(progressBgPrefab, "ProgressBar", 3.9f, 0.5f, "glass", "yellow", "black");
		questCharmPrefab = SimplePrefab(questCharmPrefab, "QuestCharm", 0.8f, 0.8f, "Blue", "Green", "Red", "Yellow");

		// Scenery: the far trees, bushes, tree tops, grass and pebbles go round (ScrollingObject);
		// trunks, rocks and leaves pass once and are removed past the left edge (MoveObject)
		bgFarPrefab = Scenery(bgFarPrefab, "BgFar", 13.4f, 8f, false);
		bushLongPrefab = Scenery(bushLongPrefab, "BushLong", 6.7f, 1.5f, false);
		treeTopPrefab = Scenery(treeTopPrefab, "TreeTop", 4.5f, 1.5f, false, "top1", "top2");
		grassPrefab = Scenery(grassPrefab, "Grass", 4.4f, 0.8f, false, "grass1", "grass2", "grass3");
		pebblePrefab = Scenery(pebblePrefab, "Pebble", 4.4f, 0.5f, false);
		pineappleBushPrefab = Scenery(pineappleBushPrefab, "PineappleBush", 1.2f, 1f, false);
		treeMidPrefab = Scenery(treeMidPrefab, "TreeLeaves", 4f, 2.6f, true, "leaves1", "leaves2", "leaves3");
		trunkPrefab = Scenery(trunkPrefab, "TreeTrunk", 1.2f, 6f, true, "trunk1", "trunk2", "trunk3", "trunk4");
		trunkBigPrefab = Scenery(trunkBigPrefab, "TreeTrunkBig", 2f, 7f, true, "big1", "big2", "big3", "big4");
		bgRockPrefab = Scenery(bgRockPrefab, "BgRock", 1f, 0.7f, true, "rock1", "rock2", "rock3", "rock4");

		// The store's tabs (StoreData looks for "SushiTab(Clone)" etc. under its ShopTabs' Mover)
		sushiTabPrefab = Tab(sushiTabPrefab, "SushiTab");
		juiceTabPrefab = Tab(juiceTabPrefab, "JuiceTab");
		bubbleTabPrefab = Tab(bubbleTabPrefab, "BubbleTab");
		creatureTabPrefab = Tab(creatureTabPrefab, "CreatureTab");
	}

	static GameObject SimplePrefab(GameObject prefab, string name, float w, float h, params string[] anims) {
		// An existing prefab is returned as it is; only a null field gets a new one.
		if (prefab != null) return prefab;
		prefab = Host.Prefab(name);
		Sprite<PackedSprite>(prefab, w, h).SetAnimations(anims);
		return prefab;
	}

	static GameObject Scenery(GameObject prefab, string name, float w, float h, bool passOnce, params string[] anims) {
		if (prefab != null) return prefab;
		prefab = Host.Prefab(name);
		Sprite<PackedSprite>(prefab, w, h).SetAnimations(anims);
		if (passOnce) prefab.AddComponent<MoveObject>();
		else prefab.AddComponent<ScrollingObject>();
		return prefab;
	}

	static GameObject Tab(GameObject prefab, string name) {
		if (prefab != null) return prefab;
		prefab = Host.Prefab(name);
		// A UIListItem, so it can sit in the ShopTabs UIScrollList.
		Sprite<UIListItem>(prefab, 2f, 0.7f);
		return prefab;
	}

	// ---- building blocks (the others are in Scenes) ----
	static void Trigger(GameObject go, float radius) {
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = true;
	}

	/// <summary>
	/// what is the name shown, anim adds the current animation, and where adds the screen position.
	/// </summary>
	static void Look(GameObject go, string what, bool anim, bool where) {
		BubbleLook look = go.AddComponent<BubbleLook>();
		look.what = what;
		look.anim = anim;
		look.where = where;
	}
}

// Console aid (not part of the game): shows a garden sprite that its own script polls the mouse for (the
// calendar, tutorial and store-exit buttons, the bubbles, fruit, leaves, gifts, bees...) to the console's
// `look` while it is shown: what it is, its animation (apple flower, apple...), whether a button is off, and
// where it is in screen pixels, as `mouse X Y` takes them (a bubble is dragged with mouse/down/mouse/up).
public class BubbleLook : MonoBehaviour, IHostLook {
	public string what = "";
	public bool anim;
	public bool where;

	public string HostLook() {
		Renderer r = GetComponent<Renderer>();
		// A sprite that cannot be seen reports nothing: renderer off or missing, or object
		// inactive.
		if (r == null || !r.enabled || !gameObject.activeInHierarchy) return null;
		Vector3 s = transform.lossyScale;
		// A zero scale hides it too, as with the tutorial panel before it grows.
		if (s.x == 0f || s.y == 0f) return null;
		SpriteBase sprite = GetComponent<SpriteBase>();
		// A sprite faded to alpha 0.01 or less counts as hidden.
		if (sprite != null && sprite.Color.a <= 0.01f) return null;

		string text = what;
		// Trim drops the leading space when what is empty: "" + " " + "apple" gives "apple".
		if (anim && sprite != null) text = (text + " " + (IsBud() ? "bud" : sprite.GetCurAnim().name)).Trim();
		if (!ButtonEnabled()) text += ", disabled";
		if (where && Camera.main != null) {
			// Rounded pixels from the screen's bottom-left, the form `mouse X Y` takes.
			Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
			text += " at " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
		}
		return "[" + text + "]";
	}

	// A fruit between two harvests shows its bud: its sprite's static frame, not its last animation
	bool IsBud() {
		FruitSimple fruit = GetComponent<FruitSimple>();
		if (fruit == null) return false;
		// Reads FruitSimple's private myFruitStage by reflection. The instance field must keep
		// that name, or GetField gives null and the call throws. Its value is compared as text
		// with "BUD".
		object stage = typeof(FruitSimple).GetField("myFruitStage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fruit);
		return stage.ToString() == "BUD";
	}

	bool ButtonEnabled() {
		// The first button script found decides; a sprite with none of them counts as enabled.
		introButton calendar = GetComponent<introButton>();
		if (calendar != null) return calendar.isEnabled;
		storeExitButton exit = GetComponent<storeExitButton>();
		if (exit != null) return exit.isEnabled;
		panelContinueButton cont = GetComponent<panelContinueButton>();
		if (cont != null) return cont.isEnabled;
		return true;
	}

	public Vector3 HostCenter() { return transform.position; }
}
