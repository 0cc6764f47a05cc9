using UnityEngine;
using static Scenes;

// Level Main: the town map with its title, profile, option, credits, story and fountain panels.
// Holds only what the code looks up or reads, with blank placeholder art.
//
// The view: the camera's orthographic size is 5 (a 4:3 view of about 13.3 x 10 units around the origin),
// the size the code's own positions assume: the fountain pieces' tray at y -4.7 (Fountain start_position
// under the FountainPanel raised by 1), the exit box parked at y 12, the fireworks out to x -8.
// Depth: a smaller z is in front (EZ GUI input goes to the front control); the persistent screen fade
// sits at z -9 to -9.6, so the story, credits and lightning are in front of it.
public static class MainScene {

	// Assets (prefabs) of the level: kept across builds, made again after a host reset.
	static GameObject fountainPartPrefab;

	const float ViewW = 13.4f, ViewH = 10f;

	// The fountain: the 21 places of Fountain.fountain_sprites, as rows of a fountain (top to bottom).
	// 'C' centred; 'L' / 'R' to the left / right of the fountain's axis (x = 0).
	static readonly string[][] fountainRows = {
		new[] { "C", "FountainEmeraldSphere" },
		new[] { "LR", "FountainBlueGemSphere", "FountainRubySphere" },
		new[] { "C", "FountainEmerald" },
		new[] { "C", "FountainColumnTop" },
		new[] { "LR", "FountainStatueSeaHorseHead", "FountainStatueSealHead" },
		new[] { "LR", "FountainStatueSeaHorseBody", "FountainStatueSealBody" },
		new[] { "LR", "FountainStatueSeaHorseTail", "FountainStatueSealTail" },
		new[] { "C", "FountainColumnUpper" },
		new[] { "LR", "FountainStatueFishHead", "FountainStatueDolphinFlippers" },
		new[] { "LR", "FountainStatueFishBody", "FountainStatueDolphinBody" },
		new[] { "LR", "FountainBlueGem", "FountainRuby" },
		new[] { "LR", "FountainStatueFishTail", "FountainStatueDolphinTail" },
		new[] { "C", "FountainColumnLower" },
	};

	// Animation names of a fountain part (PlayAnim(FOUNTAIN_ID)): the place it belongs to, in the
	// order of Fountain.fountain_sprites (piece N = "fountain_N" = index N-1).
	static readonly string[] fountainPieceNames = {
		"FountainBlueGem", "FountainBlueGemSphere", "FountainColumnLower", "FountainColumnTop", "FountainColumnUpper",
		"FountainEmerald", "FountainEmeraldSphere", "FountainRuby", "FountainRubySphere",
		"FountainStatueDolphinBody", "FountainStatueDolphinFlippers", "FountainStatueDolphinTail",
		"FountainStatueFishBody", "FountainStatueFishHead", "FountainStatueFishTail",
		"FountainStatueSeaHorseBody", "FountainStatueSeaHorseHead", "FountainStatueSeaHorseTail",
		"FountainStatueSealBody", "FountainStatueSealHead", "FountainStatueSealTail",
	};

	public static void Build() {
		Scenes.MainCamera().gameObject.AddComponent<SushiCamera>();

		GuiControl gui = Obj("GuiControl", null, 0f, 0f, 0f).AddComponent<GuiControl>();

		// ---- TownMapMenu and its panels ----
		GameObject town = Obj("TownMapMenu", null, 0f, 0f, 0f);
		TownMapMenu townMenu = town.AddComponent<TownMapMenu>();
		UIPanelManager townMgr = town.AddComponent<UIPanelManager>();

		BuildLoadingPanel(town, townMgr, gui);
		GameObject titlePanel = BuildTitlePanel(town, gui);
		GameObject mapPanel = BuildMapPanel(town, townMgr, townMenu, gui);
		BuildFountainPanel(town, gui);

		// Town quest panel (QuestPanel): slides in from the left, starts hidden off screen
		GameObject questPanel = Obj("QuestPanel", null, -9.2f, -2f, -8f);
		Sprite<PackedSprite>(questPanel, 5f, 2.5f).renderer.enabled = false;
		QuestPanel quest = questPanel.AddComponent<QuestPanel>();
		quest.Desc = Text("Desc", questPanel, 0f, 0.3f, -0.1f, "").gameObject;
		quest.Desc.renderer.enabled = false;
		quest.BtnDone = Button("BtnDone", questPanel, 1.6f, -0.8f, -0.2f, 1.4f, 0.6f, townMenu, "ShowQuest").gameObject;
		quest.BtnDone.renderer.enabled = false;

		// "Last day" congratulations (TutorialPanel tagged CongratsPanel), closed by panelContinueButton btnType 1;
		// it grows from nothing when TownMapMenu slides it in
		GameObject congrats = Obj("CongratsPanel", null, 0f, 1f, -7.5f);
		congrats.tag = "CongratsPanel";
		congrats.transform.localScale = Vector3.zero;
		Sprite<PackedSprite>(congrats, 6f, 4f).renderer.enabled = false;
		TutorialPanel congratsPanel = congrats.AddComponent<TutorialPanel>();
		congratsPanel.type = TutorialPanel.PANEL_TYPE.NONE;
		congratsPanel.Title = Text("Title", congrats, 0f, 1.67f, -1f, "").gameObject;
		congratsPanel.Desc = Text("Desc", congrats, 0f, 1.1f, -1f, "").gameObject;
		GameObject cont = Obj("BtnContinue", congrats, -0.05f, -1.52f, -1f);
		Sprite<PackedSprite>(cont, 1.6f, 0.6f).SetAnimations("Normal", "Over");
		cont.renderer.enabled = false;
		cont.AddComponent<panelContinueButton>().btnType = 1;
		congratsPanel.BtnContinue = cont;

		// Fireworks of the "last day" congratulations (switched off by TownMapMenu.Awake)
		townMenu.linkCFX_Firework_Red = Obj("CFX_Firework_Red", null, 0f, 0f, -3.5f);
		townMenu.linkCFX_Firework_Green = Obj("CFX_Firework_Green", null, 0f, 0f, -3.5f);
		townMenu.linkCFX_Firework_Orange = Obj("CFX_Firework_Orange", null, 0f, 0f, -3.5f);
		townMenu.linkCFX_Firework_Purple = Obj("CFX_Firework_Purple", null, 0f, 0f, -3.5f);
		townMenu.linkCFX_Firework_Blue = Obj("CFX_Firework_Blue", null, 0f, 0f, -3.5f);

		townMenu.taskPanel = questPanel;
		townMenu.congratsPanel = congrats;
		townMenu.townChest = mapPanel.transform.FindChild("QuestChest").gameObject;

		// ---- Lightning of the story (StoryThree) ----
		GameObject lightning = Obj("LightningControl", null, 0f, 0f, 0f);
		LightningControl lightningControl = lightning.AddComponent<LightningControl>();
		lightningControl.lighting_0 = LightningBolt("Lightning0", -3f);
		lightningControl.lighting_1 = LightningBolt("Lightning1", 3f);

		// ---- The menus with their own panel managers ----
		BuildOptionsMenu(gui);
		BuildProfileMenu(gui);
		BuildCreditsScreen(gui);
		BuildStoryMenu(gui);

		// Story reward pop-up (StoryLineReward scales it up from nothing)
		GameObject reward = Obj("StoryLineReward", null, 0f, 0f, -9f);
		Sprite<PackedSprite>(reward, 3f, 3f);
		reward.AddComponent<StoryLineReward>();
		Sprite<PackedSprite>(Obj("GiftBackground", reward, 0f, 0f, 0.2f), 6f, 5f);
		GameObject wood = Obj("GiftWood", reward, 0f, -1.2f, 0.1f);
		Sprite<PackedSprite>(wood, 5f, 1.6f);
		Sprite<PackedSprite>(Obj("paper", wood, 0f, 0f, -0.05f), 4.6f, 1.3f);
		Sprite<PackedSprite>(Obj("shadow", wood, 0.1f, -0.1f, 0.05f), 5f, 1.6f);
		Text("GiftText", reward, 0f, -1.2f, -0.2f, "");
		Button("GiftButton", reward, 0f, -2.2f, -0.3f, 2f, 0.7f, gui, "AcceptStoryRewardFountain");

		// ---- GuiControl's fields ----
		Transform title = titlePanel.transform;
		gui.taskPanel = questPanel;
		gui.loadingButton = town.transform.FindChild("Loading Panel/btnLoading").gameObject;
		gui.adventureButton = title.FindChild("btnAdventure").gameObject;
		gui.freeplayButton = title.FindChild("btnFreePlay").gameObject;
		gui.exitButton = title.FindChild("btnExit").gameObject;
		gui.optionButton = title.FindChild("btnOption").gameObject;
		gui.profileButton = title.FindChild("btnProfile").gameObject;
		gui.creditsButton = title.FindChild("btnCredits").gameObject;
		gui.townBee = title.FindChild("townBee").gameObject;
		gui.townBee2 = title.FindChild("townBee2").gameObject;
		gui.lightningControl = lightning;
	}

	// "Loading Panel": publisher splashes and the developer logo fade in and out (TownMapMenu.Update),
	// then btnLoading is enabled; it brings the Title Panel and calls GuiControl.ClickLoadingBtn.
	static void BuildLoadingPanel(GameObject town, UIPanelManager townMgr, GuiControl gui) {
		GameObject panel = Obj("Loading Panel", town, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(panel, ViewW, ViewH);
		Sprite<SimpleSprite>(Obj("Developer", panel, 0f, 0f, -0.2f), ViewW, ViewH);
		Sprite<SimpleSprite>(Obj("Publisher", panel, 0f, 0f, -0.4f), ViewW, ViewH);
		Sprite<SimpleSprite>(Obj("Fade", panel, 0f, 0f, -0.6f), ViewW, ViewH);
		UIBtnChangePanel btn = ChangePanelButton("btnLoading", panel, 0f, -3.6f, -1f, 4f, 1f, townMgr, "Title Panel", gui, "ClickLoadingBtn");
		btn.controlIsEnabled = false;
	}

	// "Title Panel": the title menu (GuiControl's buttons), the freeplay hint (TextBackground, Arrow),
	// the exit confirmation (ExitBox, parked off screen by TownMapMenu.ExitHide) and the two bees.
	static GameObject BuildTitlePanel(GameObject town, GuiControl gui) {
		GameObject panel = Obj("Title Panel", town, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(panel, ViewW, ViewH);

		Button("btnAdventure", panel, -3.2f, 0.2f, -1f, 2.6f, 0.9f, gui, "ClickTitleAdventure");
		Button("btnFreePlay", panel, 0f, 0.2f, -1f, 2.6f, 0.9f, gui, "ClickTitleFreePlay");
		Button("btnChallenge", panel, 3.2f, 0.2f, -1f, 2.6f, 0.9f, gui, "ClickTitleChallenge");
		Button("btnOption", panel, -4.5f, -3.3f, -1f, 2.2f, 0.7f, gui, "ClickTitleOption");
		Button("btnProfile", panel, -1.5f, -3.3f, -1f, 2.2f, 0.7f, gui, "ClickTitleProfile");
		Button("btnCredits", panel, 1.5f, -3.3f, -1f, 2.2f, 0.7f, gui, "ClickTitleCredits");
		Button("btnExit", panel, 4.5f, -3.3f, -1f, 2.2f, 0.7f, gui, "ExitTitle");

		// Freeplay hint (ShowFreeplayInfo / ShowFreeplayTutorial place and show it)
		HintBox(panel);
		Arrow(panel);

		// Exit confirmation
		GameObject box = Obj("ExitBox", panel, -0.05f, 12f, -3f);
		Sprite<SimpleSprite>(box, 6f, 3.5f);
		Text("InputHeading", box, 0f, 1.1f, -0.1f, TextRef.instance.GetTextRef("TXID_EXIT_H"));
		Text("Input", box, 0f, 0.3f, -0.1f, TextRef.instance.GetTextRef("TXID_EXIT_QUESTION"));
		Button("Accept", box, -1.3f, -1f, -0.2f, 2f, 0.7f, gui, "AcceptExit");
		Button("Cancel", box, 1.3f, -1f, -0.2f, 2f, 0.7f, gui, "CancelExit");
		Sprite<SimpleSprite>(Obj("dimmer", box, 0.05f, -1f, 0.5f), ViewW, ViewH);

		// The bees that fly over the title (GuiControl.delayShowingBee shows and moves them)
		Sprite<PackedSprite>(Obj("townBee", panel, 3f, 2.5f, -5.7f), 0.5f, 0.5f).renderer.enabled = false;
		Sprite<PackedSprite>(Obj("townBee2", panel, 2.8f, 2f, -4.7f), 0.5f, 0.5f).renderer.enabled = false;
		return panel;
	}

	// "Map Panel": the town map with its six places (each with a Padlock), the way back to the title,
	// the information box (TextBackground) and Arrow of the guided tour, and the quest chest.
	static GameObject BuildMapPanel(GameObject town, UIPanelManager townMgr, TownMapMenu townMenu, GuiControl gui) {
		GameObject panel = Obj("Map Panel", town, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(panel, ViewW, ViewH);
		Sprite<SimpleSprite>(Obj("mapBg", panel, 0f, 0f, 0.5f), ViewW, ViewH);

		MapButton(panel, "btnGarden", -3.5f, 1f, gui, "ClickGardenFromTown");
		MapButton(panel, "btnShop", 0f, 2.8f, gui, "ClickShopFromTown");
		MapButton(panel, "btnFountain", 0f, 0f, gui, "ClickFountainFromTown");
		MapButton(panel, "btnJuice", 3.5f, 1f, gui, "ClickJuiceFromTown");
		MapButton(panel, "btnSushi", -3f, -2.4f, gui, "ClickSushiFromTown");
		MapButton(panel, "btnCenter", 3f, -2.4f, gui, "ClickEggHouse");
		ChangePanelButton("btnBack", panel, -5.6f, -4.5f, -1f, 1.8f, 0.7f, townMgr, "Title Panel", gui, "ClickbackToMain");

		HintBox(panel);
		Arrow(panel);

		// The quest chest: shown while the profile has found the magic chest; a click lists the town quests
		GameObject chest = Obj("QuestChest", panel, 5.6f, 3.9f, -1f);
		chest.tag = "QuestChest";
		Sprite<PackedSprite>(chest, 1f, 0.9f).SetAnimations("StayClosed", "Disappear");
		UIButton chestButton = chest.AddComponent<UIButton>();
		chestButton.width = 1f;
		chestButton.height = 0.9f;
		chestButton.scriptWithMethodToInvoke = townMenu;
		chestButton.methodToInvoke = "ShowQuest";
		chest.renderer.enabled = false;
		return panel;
	}

	static void MapButton(GameObject panel, string name, float x, float y, GuiControl gui, string method) {
		UIButton b = Button(name, panel, x, y, -1f, 2.4f, 1.6f, gui, method);
		Sprite<PackedSprite>(Obj("Padlock", b.gameObject, 0f, 0f, -0.1f), 0.6f, 0.6f);
	}

	// "FountainPanel" (Fountain): the broken fountain, its 21 places, the parts found below it (clones of
	// FountainPartPrefab, dragged onto their place), the tutorial box and Arrow, and btnBack.
	static void BuildFountainPanel(GameObject town, GuiControl gui) {
		GameObject panel = Obj("FountainPanel", town, 0f, 1f, 0f);
		panel.AddComponent<UIPanel>();
		Fountain fountain = panel.AddComponent<Fountain>();
		fountain.FountainPartPrefab = FountainPartPrefab();

		Sprite<PackedSprite>(Obj("fountainBG", panel, 0f, -1f, 1f), ViewW, ViewH);
		Sprite<SimpleSprite>(Obj("dimmer", panel, 0f, -1f, 0.5f), ViewW, ViewH);
		Sprite<PackedSprite>(Obj("FountainWater", panel, 0f, 0f, 0.2f), 4.5f, 7.6f);

		const float rowTop = 3.4f, rowStep = 0.6f, rowHeight = 0.5f;
		for (int row = 0; row < fountainRows.Length; row++) {
			string[] r = fountainRows[row];
			float y = rowTop - rowStep * row;
			if (r[0] == "C") {
				FountainPlace(panel, r[1], 0f, y, 1.4f, rowHeight);
			} else {
				FountainPlace(panel, r[1], -1.05f, y, 2f, rowHeight);
				FountainPlace(panel, r[2], 1.05f, y, 2f, rowHeight);
			}
		}
		Sprite<PackedSprite>(Obj("FountainBase", panel, 0f, -4.4f, -0.2f), 5f, 0.5f).SetAnimations("Broken", "Fixed");
		Sprite<PackedSprite>(Obj("FountainBaseWater", panel, 0f, -4.4f, -0.25f), 5f, 0.5f);

		HintBox(panel);
		Arrow(panel);
		Button("btnBack", panel, 5.65f, -2f, -1f, 1.8f, 0.7f, gui, "FountainExit");
	}

	static void FountainPlace(GameObject panel, string name, float x, float y, float w, float h) {
		PackedSprite place = Sprite<PackedSprite>(Obj(name, panel, x, y, -0.3f), w, h);
		place.SetAnimations("Empty", "Placed");
	}

	// A fountain part found but not yet placed: it shows the place it belongs to (PlayAnim(FOUNTAIN_ID)).
	static GameObject FountainPartPrefab() {
		if (fountainPartPrefab == null) {
			fountainPartPrefab = Host.Prefab("FountainPart");
			PackedSprite sprite = fountainPartPrefab.AddComponent<PackedSprite>();
			sprite.width = 1.2f;
			sprite.height = 1.2f;
			sprite.SetAnimations(fountainPieceNames);
			fountainPartPrefab.AddComponent<FountainPartLook>();
		}
		return fountainPartPrefab;
	}

	// OptionsMenu: "Option Panel" with the two volume sliders, the full-screen switch and the way back.
	static void BuildOptionsMenu(GuiControl gui) {
		GameObject menu = Obj("OptionsMenu", null, 0f, 0f, -4f);
		menu.AddComponent<OptionsMenu>();
		menu.AddComponent<UIPanelManager>();
		GameObject panel = Obj("Option Panel", menu, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(panel, 8f, 8f);

		Slider("EffectVolume", panel, 0f, 1.2f, gui, "SFXVolumeSlider");
		Slider("MusicVolume", panel, 0f, -0.2f, gui, "MusicVolumeSlider");
		UIButton full = Button("FullScreen", panel, 0f, -1.6f, -0.1f, 3f, 0.7f, gui, "FullScreenSwitch");
		Text("Text", full.gameObject, -0.3f, 0f, -0.1f, TextRef.instance.GetTextRef("TXID_FULLSCREEN"));
		Sprite<PackedSprite>(Obj("CheckBox", full.gameObject, 1.1f, 0f, -0.1f), 0.5f, 0.5f).SetAnimations("off", "on");
		Button("btnBack", panel, 0f, -3.3f, -0.1f, 2.4f, 0.8f, gui, "ExitTitleOptions");
	}

	static void Slider(string name, GameObject panel, float x, float y, GuiControl gui, string method) {
		UISlider slider = Sprite<UISlider>(Obj(name, panel, x, y, -0.1f), 5f, 0.5f);
		slider.scriptWithMethodToInvoke = gui;
		slider.methodToInvoke = method;
		slider.defaultValue = 1f;
	}

	// ProfileMenu: "Profile Panel" with four save slots (each with its delete button), the name input box,
	// the delete confirmation and the continue button. ProfileMenu wires the slot and delete buttons itself.
	static void BuildProfileMenu(GuiControl gui) {
		GameObject menu = Obj("ProfileMenu", null, 0f, 0f, -4f);
		ProfileMenu profile = menu.AddComponent<ProfileMenu>();
		menu.AddComponent<UIPanelManager>();
		GameObject panel = Obj("Profile Panel", menu, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(panel, ViewW, ViewH);

		Text("SelectText", panel, 0f, 3.7f, -0.1f, TextRef.instance.GetTextRef("TXID_PROFILEACTIVE"));
		for (int i = 1; i <= 4; i++) {
			UIButton slot = Button("ProfileButton" + i, panel, -0.4f, 3.6f - 1.2f * i, -0.1f, 4f, 1f, profile, "");
			Text("Text", slot.gameObject, 0f, 0f, -0.1f, "");
			Button("ProfileDelete" + i, slot.gameObject, 2.7f, 0f, -0.1f, 0.8f, 0.8f, profile, "");
		}
		Button("ContinueButton", panel, 0f, -3.8f, -0.1f, 2.4f, 0.8f, gui, "ExitTitleProfile");

		GameObject input = Obj("InputBox", panel, 0f, 0.5f, -1f);
		Sprite<Sprite>(input, 6f, 3.5f);
		Text("InputHeading", input, 0f, 1.1f, -0.1f, TextRef.instance.GetTextRef("TXID_PROFILEINPUT"));
		Text("Input", input, 0f, 0.2f, -0.1f, "");
		Button("Accept", input, -1.3f, -1f, -0.2f, 2f, 0.7f, gui, "AcceptProfileName");
		Button("Cancel", input, 1.3f, -1f, -0.2f, 2f, 0.7f, gui, "CancelProfileName");
		Sprite<SimpleSprite>(Obj("dimmer", input, 0f, -0.5f, 0.5f), ViewW, ViewH);

		GameObject delete = Obj("DeleteBox", panel, 0f, 0.5f, -1.5f);
		Sprite<Sprite>(delete, 6f, 3.5f);
		Text("DeleteHeading", delete, 0f, 0.8f, -0.1f, TextRef.instance.GetTextRef("TXID_PROFILEDELETE"));
		Button("DeleteYes", delete, -1.3f, -1f, -0.2f, 2f, 0.7f, profile, "DeleteFile");
		Button("DeleteNo", delete, 1.3f, -1f, -0.2f, 2f, 0.7f, profile, "DontDeleteFile");
		Sprite<PackedSprite>(Obj("paper", delete, 0f, 0f, -0.05f), 5.6f, 3.1f);
		Sprite<PackedSprite>(Obj("shadow", delete, 0.1f, -0.1f, 0.05f), 6f, 3.5f);
		Sprite<SimpleSprite>(Obj("dimmer", delete, 0f, -0.5f, 0.5f), ViewW, ViewH);
	}

	// CreditsScreen: 24 lines (Text0..Text23) that it scrolls up from below the view; in front of the fade.
	// Its "Credits Panel", up while the credits run, holds btnCreditsExit that leaves them early.
	static void BuildCreditsScreen(GuiControl gui) {
		GameObject credits = Obj("CreditsScreen", null, 0f, 0f, -9.5f);
		credits.AddComponent<CreditsScreen>();
		credits.AddComponent<UIPanelManager>();
		GameObject panel = Obj("Credits Panel", credits, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Button("btnCreditsExit", panel, 0f, -4.4f, -0.1f, 2.2f, 0.6f, gui, "ExitTitleCredits");
		for (int i = 0; i < 24; i++) {
			Text("Text" + i, credits, 0f, -6f, 0f, "").alignment = SpriteText.Alignment_Type.Center;
		}
	}

	// StoryMenu: the opening story (StoryPanel1 -> 2 -> 3, whose button dismisses it and starts the
	// lightning of GuiControl.StoryThree; LightningControl then brings StoryPanel5, which leads to the map)
	// and the ending (StoryPanelEnd1, back to the title). In front of the screen fade.
	static void BuildStoryMenu(GuiControl gui) {
		GameObject menu = Obj("StoryMenu", null, 0f, 0f, -9.5f);
		menu.AddComponent<StoryMenu>();
		UIPanelManager mgr = menu.AddComponent<UIPanelManager>();
		StoryPanel(menu, "StoryPanel1", mgr, "StoryPanel2", UIBtnChangePanel.ChangeType.BringIn, null, "");
		StoryPanel(menu, "StoryPanel2", mgr, "StoryPanel3", UIBtnChangePanel.ChangeType.BringIn, null, "");
		StoryPanel(menu, "StoryPanel3", mgr, "", UIBtnChangePanel.ChangeType.Dismiss, gui, "StoryThree");
		StoryPanel(menu, "StoryPanel5", null, "", UIBtnChangePanel.ChangeType.BringIn, gui, "ExitTitleStory");
		StoryPanel(menu, "StoryPanelEnd1", null, "", UIBtnChangePanel.ChangeType.BringIn, gui, "ExitAdventureEnding");
	}

	static void StoryPanel(GameObject menu, string name, UIPanelManager mgr, string next, UIBtnChangePanel.ChangeType change,
	                       MonoBehaviour target, string method) {
		GameObject panel = Obj(name, menu, 0f, 0f, 0f);
		panel.AddComponent<UIPanel>();
		Sprite<SimpleSprite>(panel, ViewW, ViewH);
		UIBtnChangePanel btn = ChangePanelButton("btnNext", panel, 5.2f, -4.3f, -0.1f, 2f, 0.7f, mgr, next, target, method);
		btn.changeType = change;
	}

	static GameObject LightningBolt(string name, float x) {
		GameObject bolt = Obj(name, null, x, 1f, -9.8f);
		Sprite<PackedSprite>(bolt, 3f, 8f);
		bolt.AddComponent<Lightning>();
		return bolt;
	}

	// The information box of a panel (TownMapMenu / Fountain place, scale and show it): starts hidden.
	static void HintBox(GameObject panel) {
		GameObject box = Obj("TextBackground", panel, -4.2f, 2.7f, -3f);
		box.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		Sprite<PackedSprite>(box, 100f, 70f).renderer.enabled = false;
		Text("HeadingText", box, 0f, 24f, -0.1f, "").renderer.enabled = false;
		Text("OtherText", box, 0f, 5f, -0.1f, "").renderer.enabled = false;
	}

	// A pointing arrow (SushiArrow moves it): starts hidden.
	static void Arrow(GameObject panel) {
		GameObject arrow = Obj("Arrow", panel, 0f, 0f, -6f);
		Sprite<PackedSprite>(arrow, 0.8f, 0.5f).renderer.enabled = false;
		arrow.AddComponent<SushiArrow>();
	}
}

// Console aid (not part of the game): shows a fountain part to the console's `look` as the place it
// belongs to, while the part is shown, so that `drag FountainPart(Clone) <place>` picks a part in the tray.
// Placed parts stay in the scene hidden; they are not shown, so the console does not pick them.
public class FountainPartLook : MonoBehaviour, IHostLook {
	public string HostLook() {
		PackedSprite sprite = GetComponent<PackedSprite>();
		if (sprite == null || renderer == null || !renderer.enabled || !gameObject.activeInHierarchy) return null;
		return "[part of " + sprite.GetCurAnim().name + "]";
	}

	public Vector3 HostCenter() { return transform.position; }
}
