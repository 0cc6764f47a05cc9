using UnityEngine;
using static Scenes;

// Level Shop: the general store (StoreData's Sushi, Juice, Bubble and Creature tabs).
// Holds only what the code looks up or reads, with blank placeholder art.
//
// ShopInit opens the store (StoreData.ActivatePanel(General)) on its first Update; StoreData finds its
// parts by name under its own object (StoreData.Awake) and shows and hides them itself; the tabs are
// clones of the four tab prefabs that StoreData puts into ShopTabs/Mover and gives input delegates
// (StoreData.cs:82-85); the item panels' ItemBuyBtn get theirs when an item can be bought.
// SushiLevelDef is here because the Sushi tab's availability checks ask it (StoreData.cs:1144-1195).
//
// The view: orthographic size 5 (about 13.3 x 10 units around the origin); a smaller z is in front.
// Scale: storeExitButton (btnType 0) measures its hit area as sprite size x its localScale x 20
// (storeExitButton.cs:46-50, :170-171), so the store's object is scaled 20 and each of its parts 0.05:
// the parts are laid out in world units below, and the Continue button is hit where it is drawn.
public static class ShopScene {

	// Assets (prefabs) of the level: kept across builds, made again after a host reset.
	static GameObject sushiTabPrefab, juiceTabPrefab, bubbleTabPrefab, creatureTabPrefab;

	/// <summary>
	/// A 4:3 view at orthographic size 5 is 10 high and 10 x 4/3 = 13.33 wide, rounded up to 13.4
	/// so the backdrop covers the width.
	/// </summary>
	const float ViewW = 13.4f, ViewH = 10f;
	const float StoreScale = 20f;

	public static void Build() {
		Scenes.MainCamera();

		// GuiControl first: its Awake sets the screen fade's depth for the Shop; it is the EZ target of the buttons
		GuiControl gui = Obj("GuiControl", null, 0f, 0f, 0f).AddComponent<GuiControl>();

		// The restaurant days, asked by the Sushi tab (dessert chair upgrades)
		Obj("SushiLevelDef", null, 0f, 0f, 0f).AddComponent<SushiLevelDef>();

		// ---- StoreData with its UIPanelManager and background ----
		GameObject store = Obj("StoreData", null, 0f, 0f, 0f);
		store.transform.localScale = new Vector3(StoreScale, StoreScale, StoreScale);
		StoreData storeData = store.AddComponent<StoreData>();
		store.AddComponent<UIPanelManager>();
		// Sized in the store's local units, 13.4 / 20 = 0.67 by 10 / 20 = 0.5, so it is drawn 13.4
		// by 10 once the store's scale of 20 applies.
		Sprite<SimpleSprite>(store, ViewW / StoreScale, ViewH / StoreScale);
		// The tab prefabs are kept in statics, so a rebuild of the level reuses them rather than
		// making new ones.
		storeData.shop_sushi_tab = TabPrefab(ref sushiTabPrefab, "SushiTab");
		storeData.shop_juice_tab = TabPrefab(ref juiceTabPrefab, "JuiceTab");
		storeData.shop_bubble_tab = TabPrefab(ref bubbleTabPrefab, "BubbleTab");
		storeData.shop_creature_tab = TabPrefab(ref creatureTabPrefab, "CreatureTab");

		Sprite<PackedSprite>(Part("menuBackground", store, 0f, -0.4f, 0.5f), 12.8f, 7.2f);
		Sprite<PackedSprite>(Part("Cabinet", store, 0f, -0.4f, 0.4f), 12.2f, 6.6f);
		Text(Part("ScreenEarnings", store, 4.6f, 4.4f, -1f));

		// The tab list: StoreData creates the tabs under Mover and places them at x -3.5, -1.25, 1.25, 3.5
		GameObject tabs = Part("ShopTabs", store, 0f, 3.6f, -1f);
		tabs.AddComponent<UIScrollList>().itemSpacing = 0.15f;
		Obj("Mover", tabs, 0f, 0f, 0f);

		// Screen1: six item panels (3 x 2). StoreData shows their parts with Hide(), never brings the
		// screen in, so its panel manager must leave it active at the start.
		GameObject screen = Part("Screen1", store, 0f, -0.4f, -1f);
		screen.AddComponent<UIPanel>().hideAtStart = false;
		for (int i = 0; i < 6; i++) {
			// Columns at x -3.8, 0 and 3.8 (i % 3), rows at y 1.5 for Panel1-3 and -1.5 for
			// Panel4-6; the names count from 1.
			ItemPanel(screen, "Panel" + (i + 1), -3.8f + 3.8f * (i % 3), i < 3 ? 1.5f : -1.5f);
		}

		Button(Part("ScreenLeftArrow", store, -6.15f, -0.4f, -1f), 0.8f, 1.2f, gui, "gameStorePrevPage");
		Button(Part("ScreenRightArrow", store, 6.15f, -0.4f, -1f), 0.8f, 1.2f, gui, "gameStoreNextPage");

		// Leaves the shop for the town map (storeExitButton btnType 0: saves, LoadNextLevel(Main))
		GameObject cont = Part("ContinueButton", store, 5.3f, -4.3f, -1f);
		Sprite<PackedSprite>(cont, 2.2f, 0.7f).SetAnimations("Normal", "Over", "Disabled");
		cont.AddComponent<storeExitButton>().btnType = 0;
		cont.AddComponent<StoreExitLook>();

		// The buy confirmation, brought in by a tap on an item's ItemBuyBtn (in front of the items)
		GameObject confirm = Part("ConfirmPanel", store, 0f, 0f, -3f);
		confirm.AddComponent<UIPanel>();
		Button(Obj("BtnConfirm", confirm, -1.3f, -0.8f, -0.2f), 2f, 0.7f, gui, "gameStoreBuy");
		Button(Obj("BtnNo", confirm, 1.3f, -0.8f, -0.2f), 2f, 0.7f, gui, "gameStoreCancel");

		// Opens the general store and fades the picture in
		Obj("ShopInit", null, 0f, 0f, 0f).AddComponent<ShopInit>();
	}

	// An item panel (UIButton; StoreData keeps it hidden) with its picture, texts, price and buy button.
	static void ItemPanel(GameObject screen, string name, float x, float y) {
		GameObject panel = Obj(name, screen, x, y, -0.1f);
		Sprite<UIButton>(panel, 3.6f, 2.8f);
		Sprite<PackedSprite>(Obj("ItemGraphics", panel, -1.1f, 0.3f, -0.1f), 1.1f, 1.1f);
		Text(Obj("ItemHeading", panel, 0.6f, 0.9f, -0.1f));
		Text(Obj("ItemDescription", panel, 0.6f, 0.3f, -0.1f));
		Sprite<UIButton>(Obj("ItemBuyBtn", panel, -0.8f, -0.95f, -0.1f), 1.6f, 0.55f);
		Text(Obj("ItemCost", panel, 0.9f, -0.95f, -0.1f));
	}

	// A store tab (UIListItem), cloned into ShopTabs/Mover by StoreData; named as StoreData looks for it.
	static GameObject TabPrefab(ref GameObject prefab, string name) {
		// Unity's == also reports a destroyed object as null, so a prefab lost in a host reset is
		// made again here.
		if (prefab == null) {
			prefab = Host.Prefab(name);
			Sprite<UIListItem>(prefab, 2.1f, 0.7f);
		}
		return prefab;
	}

	// ---- building blocks ----
	// A part of the store: placed in world units, its scale undoing the store's.
	static GameObject Part(string name, GameObject store, float x, float y, float z) {
		// Dividing the position by 20 and scaling by 0.05 cancel the store's 20: x 6.15 becomes
		// 0.3075 locally and lands at 6.15 in the world, and a sprite sized 2.2 draws 2.2 wide.
		GameObject go = Obj(name, store, x / StoreScale, y / StoreScale, z / StoreScale);
		float s = 1f / StoreScale;
		go.transform.localScale = new Vector3(s, s, s);
		return go;
	}

	static UIButton Button(GameObject go, float w, float h, MonoBehaviour target, string method) {
		UIButton b = Sprite<UIButton>(go, w, h);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	static SpriteText Text(GameObject go) {
		SpriteText t = go.AddComponent<SpriteText>();
		t.text = "";
		return t;
	}
}

// Console aid (not part of the game): shows the store's Continue button (a hand-rolled storeExitButton
// sprite, not an EZ control) to the console's `look` while it is shown and clickable.
public class StoreExitLook : MonoBehaviour, IHostLook {
	public string HostLook() {
		storeExitButton button = GetComponent<storeExitButton>();
		// Returning null keeps the button out of the console's look while the component is
		// missing, nothing is drawn, or the object is inactive.
		if (button == null || renderer == null || !renderer.enabled || !gameObject.activeInHierarchy) return null;
		return button.isEnabled ? "[button]" : "[button, disabled]";
	}

	public Vector3 HostCenter() { return transform.position; }
}
