/*
 * Runs an in-game shop screen. It binds its UI widgets once, fills six item slots per page from a
 * static table of item definitions, and hands each purchase to per-item callbacks that read and
 * change counters in GameGlobals. ActivatePanel has to be called to show the shop: it picks the
 * store, filters the table into item_info_list, fills the slots through GeneratePanel and
 * SetPanelData, and starts a grow animation that Update carries out frame by frame. Tab presses,
 * arrows and buy taps change current_sub_store, page_number or cur_buying, and page swaps are
 * deferred through start_page_change so Update can swap slot contents while they are shrunk to
 * zero. A tapped buy button opens a confirm panel: confirmBuy runs the item's callback and charges
 * its price, while noBuy cancels except during the sushi and juice tutorial. DeactivatePanel
 * restores the music and fades out; one second later the game is saved, everything is hidden and,
 * after a sushi or juice visit, the next level type is chosen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StoreData : MonoBehaviour
{
	/// <summary>
	/// Set true at the end of ActivatePanel and false as soon as DeactivatePanel starts, so
	/// StoreActive already reports false during the one-second delay before the shop widgets are
	/// hidden.
	/// </summary>
	private bool store_active = false;
    /// <summary>
    /// Name of the music that was playing when the shop opened. It is read before ShopMusic starts
    /// and played again by DeactivatePanel.
    /// </summary>
    private string prev_music;
	/// <summary>
	/// Slot whose buy button was tapped; BuyingItem reports a pending purchase while this is
	/// non-null. ActivatePanel, NextPanel, ChangeStore and noBuy clear it, and confirmBuy returns
	/// at once when it is null.
	/// </summary>
	private StoreData.PANELINFO cur_buying = null;

	/// <summary>
	/// Tab prefabs, instantiated in Awake in the order sushi, juice, bubble, creature. That order
	/// gives the list indices 0 to 3 that UpdateTabs passes to SetSelectedItem.
	/// </summary>
	public GameObject shop_sushi_tab;
	public GameObject shop_juice_tab;
	public GameObject shop_bubble_tab;
	public GameObject shop_creature_tab;
	private UIPanelManager panel_manager;
	private SimpleSprite shop_background;
	private SpriteText shop_earnings;
	private UIButton buy_button;
	private UIButton no_buy_button;
	private UIButton shop_left_arrow;
	private UIButton shop_right_arrow;
	private storeExitButton continue_button;
	private PackedSprite shop_cabinet;
	private PackedSprite shop_uibg;
	private UIScrollList shop_tabs;
	private UIListItem shop_sushi_button;
	private UIListItem shop_juice_button;
	private UIListItem shop_bubble_button;
	private UIListItem shop_creature_button;
	/// <summary>
	/// A single screen. current_screen is never changed in this class, so every slot access goes
	/// through screen_list[0], which Awake binds to the child named Screen1.
	/// </summary>
	private StoreData.SCREENINFO[] screen_list = new StoreData.SCREENINFO[1];
	/// <summary>
	/// Display-flagged definitions of the current store, in table order, rebuilt by
	/// GenerateItemList; page k shows entries 6k to 6k+5.
	/// </summary>
	private List<StoreData.STOREDEF> item_info_list = new List<StoreData.STOREDEF>();
	/// <summary>
	/// Ceiling of item_info_list.Count divided by the slot count. For example, 21 items give three
	/// full pages plus one page of 3 items, so 4 pages; an empty list gives 0.
	/// </summary>
	private int item_page_count = 0;
	/// <summary>
	/// Page-swap state read by Update. 0 means idle, 1 is set by NextPanel or ChangeStore to
	/// request a swap, and -1 holds while the slots shrink toward zero before they are refilled.
	/// </summary>
	private int start_page_change = 0;
	/// <summary>
	/// Target scale for slot contents: 1 shown, 0 hidden. Update moves current_item_scale toward it
	/// by item_scale_step each frame, so a full shrink or grow takes about 20 frames at 0.05.
	/// </summary>
	private float item_scale = 0;
	private float current_item_scale = 0.0f;
	private float item_scale_step = 0.05f;
    /// <summary>
    /// Per-visit purchase flags, reset in ActivatePanel. The availability callbacks read them so
    /// that buying one tier keeps the next tier of the same line locked until the shop is opened
    /// again. They are static because the callbacks that read and set them are static.
    /// </summary>
    private static bool restaurant_bought = false;
    private static bool rice_bought = false;
    private static bool salad_bought = false;
    private static bool tea_bought = false;
    private static bool plate_bought = false;
    private static bool pie_bought = false;
    private static bool ice_cream_bought = false;
    private static bool sake_bought = false;

	private float continue_btn_width = 0.0f;
	private float continue_btn_height = 0.0f;
    
	/// <summary>
	/// The store the shop was opened as. General means a mixed store whose shown items follow
	/// current_sub_store, chosen with the tabs; any other value shows only that store's items.
	/// </summary>
	private StoreData.StoreType current_store = StoreData.StoreType.General;
	/// <summary>
	/// Tab selection, used only while current_store is General. ActivatePanel sets it to Sushi and
	/// ChangeStore changes it.
	/// </summary>
	private StoreData.StoreType current_sub_store = StoreData.StoreType.General;
	/// <summary>
	/// Static handle to the last StoreData whose Awake ran; other code reaches the shop through it.
	/// </summary>
	public static StoreData instance;

	private int current_screen = 0;
	/// <summary>
	/// Zero-based page of item_info_list now in the slots. NextPanel keeps it within 0 to
	/// item_page_count - 1.
	/// </summary>
	private int page_number = 0;
	/// <summary>
	/// Slots per screen. It also sizes SCREENINFO.itemPanels, whose length GeneratePanel and
	/// GenerateItemList use as the page size.
	/// </summary>
	private static int MAX_PANEL = 6;
	/// <summary>
	/// Caps on bucket and missile counts, checked by the bubble owned callbacks; the other bubble
	/// items use a literal 15.
	/// </summary>
	private static int MAX_BUCKETS = 15;
	private static int MAX_MISSLE = 20;

	/// <summary>
	/// Resolves every widget by child name under the panel manager's transform, so the prefab
	/// hierarchy must contain each named child. A missing child makes FindChild return null, and
	/// the following .gameObject access then throws.
	/// </summary>
	void Awake()
	{
		instance = this;
		panel_manager = gameObject.GetComponent<UIPanelManager>();
        shop_background = gameObject.GetComponent<SimpleSprite>();
		shop_earnings = panel_manager.transform.FindChild("ScreenEarnings").gameObject.GetComponent<SpriteText>();
		// The confirm and cancel buttons live under ConfirmPanel, the panel that ProcessPanelClick
		// brings in and that confirmBuy and noBuy dismiss.
		UIPanel tmp_panel = panel_manager.transform.FindChild("ConfirmPanel").gameObject.GetComponent<UIPanel>();
		buy_button = tmp_panel.transform.FindChild("BtnConfirm").gameObject.GetComponent<UIButton>();
		no_buy_button = tmp_panel.transform.FindChild("BtnNo").gameObject.GetComponent<UIButton>();
		shop_left_arrow = panel_manager.transform.FindChild("ScreenLeftArrow").gameObject.GetComponent<UIButton>();
		shop_right_arrow = panel_manager.transform.FindChild("ScreenRightArrow").gameObject.GetComponent<UIButton>();
		continue_button = panel_manager.transform.FindChild("ContinueButton").gameObject.GetComponent<storeExitButton>();
		shop_tabs = panel_manager.transform.FindChild("ShopTabs").gameObject.GetComponent<UIScrollList>();
		// The order of these CreateItem calls fixes the tab indices: sushi 0, juice 1, bubble 2,
		// creature 3.
		shop_tabs.CreateItem(shop_sushi_tab);
		shop_tabs.CreateItem(shop_juice_tab);
		shop_tabs.CreateItem(shop_bubble_tab);
		shop_tabs.CreateItem(shop_creature_tab);
		// Created items are looked up under the Mover child. Unity names an instantiated copy
		// after its prefab with "(Clone)" appended, so these lookups depend on the prefab names
		// SushiTab, JuiceTab, BubbleTab and CreatureTab.
		GameObject mover = shop_tabs.transform.FindChild("Mover").gameObject;
		shop_sushi_button = mover.transform.FindChild("SushiTab(Clone)").gameObject.GetComponent<UIListItem>();
		shop_juice_button = mover.transform.FindChild("JuiceTab(Clone)").gameObject.GetComponent<UIListItem>();
		shop_bubble_button = mover.transform.FindChild("BubbleTab(Clone)").gameObject.GetComponent<UIListItem>();
		shop_creature_button = mover.transform.FindChild("CreatureTab(Clone)").gameObject.GetComponent<UIListItem>();
		// Each tab handler acts only on PRESS, and only while the shop was opened as General.
		shop_sushi_button.AddInputDelegate(GotoSushi);
		shop_juice_button.AddInputDelegate(GotoJuice);
		shop_bubble_button.AddInputDelegate(GotoBubble);
		shop_creature_button.AddInputDelegate(GotoCreature);
		shop_cabinet = panel_manager.transform.FindChild("Cabinet").gameObject.GetComponent<PackedSprite>();
		shop_uibg = panel_manager.transform.FindChild("menuBackground").gameObject.GetComponent<PackedSprite>();
		// Binds screen i to the child Screen(i+1), and each of its six slots to Panel1 through
		// Panel6 together with their graphic, texts, cost label and buy button.
		for(int i = 0; i < screen_list.Length; ++i)
		{
			string screen_name = "Screen" + (i + 1);
			screen_list[i] = new StoreData.SCREENINFO();
			screen_list[i].screen = panel_manager.transform.FindChild(screen_name).gameObject.GetComponent<UIPanelBase>();
			for(int j = 0; j < StoreData.MAX_PANEL; ++j)
			{
				string panel_name = "Panel" + (j + 1);
				// Slot names are one-based while panel_number is zero-based: slot j = 0 is Panel1,
				// and its buy button is renamed ItemBuyBtn0.
				string panel_number = j.ToString();
				screen_list[i].itemPanels[j] = new StoreData.PANELINFO();
				screen_list[i].itemPanels[j].active_f = false;
				screen_list[i].itemPanels[j].panel = screen_list[i].screen.transform.FindChild(panel_name).gameObject.GetComponent<UIButton>();
				screen_list[i].itemPanels[j].graphic = screen_list[i].itemPanels[j].panel.transform.FindChild("ItemGraphics").gameObject.GetComponent<PackedSprite>();
				screen_list[i].itemPanels[j].heading = screen_list[i].itemPanels[j].panel.transform.FindChild("ItemHeading").gameObject.GetComponent<SpriteText>();
				screen_list[i].itemPanels[j].description = screen_list[i].itemPanels[j].panel.transform.FindChild("ItemDescription").gameObject.GetComponent<SpriteText>();
				screen_list[i].itemPanels[j].buyButton = screen_list[i].itemPanels[j].panel.transform.FindChild("ItemBuyBtn").gameObject.GetComponent<UIButton>();
				// Renaming gives each buy button a name unique to its slot. ProcessPanelClick
				// compares the tapped button's name with "ItemBuyBtn" plus the index to learn
				// which slot was tapped.
				screen_list[i].itemPanels[j].buyButton.name = "ItemBuyBtn" + panel_number;
				screen_list[i].itemPanels[j].cost = screen_list[i].itemPanels[j].panel.transform.FindChild("ItemCost").gameObject.GetComponent<SpriteText>();
			}
		}
		// Must come after the loop, because InitItems indexes into the slots the loop created.
		InitItems();
	}
	
	/// <summary>
	/// Start runs after Awake has bound the widgets and hides the whole shop, so nothing shows
	/// until ActivatePanel.
	/// </summary>
	void Start()
	{
		shop_background.Hide(true);
		shop_earnings.Hide(true);
		buy_button.Hide(true);
		no_buy_button.Hide(true);
		shop_left_arrow.Hide(true);
		shop_right_arrow.Hide(true);
		// The continue button has its own hide method; EnableStoreContinueButton uses the same
		// method to show it.
		continue_button.HideButton(true);
		shop_sushi_button.Hide(true);
		shop_juice_button.Hide(true);
		shop_bubble_button.Hide(true);
		shop_creature_button.Hide(true);
		shop_cabinet.Hide(true);
		shop_uibg.Hide(true);
		for(int i = 0; i < screen_list.Length; ++i)
		{
			for(int j = 0; j < StoreData.MAX_PANEL; ++j)
			{
				screen_list[i].itemPanels[j].panel.Hide(true);
				screen_list[i].itemPanels[j].graphic.Hide(true);
				screen_list[i].itemPanels[j].heading.Hide(true);
				screen_list[i].itemPanels[j].description.Hide(true);
				screen_list[i].itemPanels[j].buyButton.Hide(true);
				screen_list[i].itemPanels[j].cost.Hide(true);
			}
		}
	}
	
	/// <summary>
	/// Drives page swaps and the scale animation each frame. A requested swap shrinks slot contents
	/// to zero, refills them at zero, then grows them back to one.
	/// </summary>
	void Update()
	{
		// Turns a swap request into a shrink by setting the target to 0 and the state to -1, so
		// each request is handled only once.
		if (start_page_change > 0)
		{
			item_scale = 0;
			start_page_change = -1;
		}

		// Handle Panel Scaling
		if (current_item_scale != item_scale)
		{
			// Shrinking: steps down and clamps at the target, so float error never leaves the
			// scale below it.
			if (current_item_scale > item_scale)
			{
				current_item_scale -= item_scale_step;
				// Clamping makes current_item_scale exactly 0 or 1, which the visibility tests
				// below compare with ==.
				if (current_item_scale <= item_scale)
				{
					current_item_scale = item_scale;
					// If Current scale is 0, generate items as needed!
					if (current_item_scale == 0 && start_page_change != 0)
					{
						// Refilling while fully shrunk keeps the content change unseen, and the
						// new page grows in once item_scale is back at 1. A shrink started by
						// DeactivatePanel leaves the state at 0, so nothing is refilled then.
						GeneratePanel();
						UpdateArrows();
						item_scale = 1;
						start_page_change = 0;
					}
				}
			}
			else if (current_item_scale < item_scale)
			{
				// Growing: from 0 in steps of 0.05 the scale reaches about 1 after 20 frames, and
				// any step past 1 is clamped back to exactly 1.
				current_item_scale += item_scale_step;
				if (current_item_scale > item_scale)
					current_item_scale = item_scale;
			}

			// Set Panel scale
			for (int i = 0; i < StoreData.MAX_PANEL; ++i)
			{
				// Applied only to the current screen, and only on frames where the scale differs
				// from its target; once the two match, the slots are left as they are.
				Vector3 cur_scale = new Vector3(current_item_scale, current_item_scale, current_item_scale);
				screen_list[current_screen].itemPanels[i].graphic.transform.localScale = cur_scale;
				screen_list[current_screen].itemPanels[i].heading.transform.localScale = cur_scale;
				screen_list[current_screen].itemPanels[i].description.transform.localScale = cur_scale;
				
				// Contents are hidden for an empty slot or for any slot at scale 0; filled slots
				// show at any scale above 0.
				if (screen_list[current_screen].itemPanels[i].active_f == false ||
				    current_item_scale == 0)
				{
					screen_list[current_screen].itemPanels[i].graphic.Hide(true);
					screen_list[current_screen].itemPanels[i].heading.Hide(true);
					screen_list[current_screen].itemPanels[i].description.Hide(true);
				} else {
					screen_list[current_screen].itemPanels[i].graphic.Hide(false);
					screen_list[current_screen].itemPanels[i].heading.Hide(false);
					screen_list[current_screen].itemPanels[i].description.Hide(false);
				}
				// The buy button and cost appear only for filled slots at exactly full scale, so
				// they cannot be tapped mid-animation.
				if (screen_list[current_screen].itemPanels[i].active_f == true &&
				    current_item_scale == 1)
				{
					screen_list[current_screen].itemPanels[i].buyButton.Hide(false);
					screen_list[current_screen].itemPanels[i].cost.Hide(false);
				} else {
					screen_list[current_screen].itemPanels[i].buyButton.Hide(true);
					screen_list[current_screen].itemPanels[i].cost.Hide(true);
				}
			}
		}
	}

	/// <summary>
	/// True shows and enables the continue button, false hides and disables it. The button's object
	/// is returned to the caller.
	/// </summary>
	public GameObject EnableStoreContinueButton(bool flag)
	{
		continue_button.HideButton(!flag);
		continue_button.EnableClick(flag);
		return (continue_button.gameObject);
	}

	public bool StoreActive()
	{
		return (store_active);
	}

	/// <summary>
	/// True from a buy-button tap until noBuy, a page change, a store change or a new ActivatePanel
	/// clears the choice.
	/// </summary>
	public bool BuyingItem()
	{
		bool res = false;

		if (cur_buying != null)
			res = true;

		return (res);
	}
	#region user_input

	/// <summary>
	/// Tab handlers act only on PRESS and only when the shop was opened as General; in a
	/// single-store visit, tab presses change nothing here.
	/// </summary>
	private void GotoSushi(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS &&
		    GetCurrentStore() == StoreData.StoreType.General)
		{
			ChangeStore(StoreData.StoreType.Sushi);
		}
	}
	
	private void GotoJuice(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS &&
		    GetCurrentStore() == StoreData.StoreType.General)
		{
			ChangeStore(StoreData.StoreType.Juice);
		}
	}

	private void GotoBubble(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS &&
		    GetCurrentStore() == StoreData.StoreType.General)
		{
			ChangeStore(StoreData.StoreType.Bubble);
		}
	}

	private void GotoCreature(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS &&
		    GetCurrentStore() == StoreData.StoreType.General)
		{
			ChangeStore(StoreData.StoreType.Creature);
		}
	}
	#endregion
	#region store_data

	/// <summary>
	/// Sets slot contents to zero scale so they start hidden, matching current_item_scale's initial
	/// 0; the first grow in Update then starts from nothing.
	/// </summary>
	private void InitItems()
    {
		for (int i = 0; i < StoreData.MAX_PANEL; ++i)
		{
			screen_list[current_screen].itemPanels[i].graphic.transform.localScale = Vector3.zero;
			screen_list[current_screen].itemPanels[i].heading.transform.localScale = Vector3.zero;
			screen_list[current_screen].itemPanels[i].description.transform.localScale = Vector3.zero;
		}
    }

	// Grants the first store item with the given name.
	public void GiveStoreItem(string item_name)
	{
		// item_name is compared with each definition's name field, which is a text-lookup key such
		// as TXID_EXTRACHAIR; entries whose display flag is false can match too. Only the purchase
		// callback runs: no price is charged and no slot is refreshed.
		int store_length = store_info.Length;
		for (int i = 0; i < store_length; ++i)
		{
			STOREDEF cur_store = store_info[i];
			if (cur_store.name == item_name)
			{
				cur_store.item_purchase(cur_store);
				break;
			}
		}
	}

	public StoreData.StoreType GetCurrentStore()
	{
		return (current_store);
	}

	/// <summary>
	/// Highlights the tab of the store being shown. For General it uses current_sub_store and
	/// leaves the other tabs alone. For a single store it also sets controlIsEnabled false on the
	/// other three tabs; for example, ActivatePanel(Juice) selects index 1 and disables sushi,
	/// bubble and creature.
	/// </summary>
	public void UpdateTabs(StoreData.StoreType store)
		{
		StoreData.StoreType find_store = store;
		if (find_store == StoreData.StoreType.General)
			find_store = current_sub_store;

		if (find_store == StoreData.StoreType.Sushi)
			{
			shop_tabs.SetSelectedItem(0);
			if (store != StoreData.StoreType.General)
				{
				shop_juice_button.controlIsEnabled = false;
				shop_bubble_button.controlIsEnabled = false;
				shop_creature_button.controlIsEnabled = false;
				}
			}
		else if (find_store == StoreData.StoreType.Juice)
			{
			shop_tabs.SetSelectedItem(1);
			if (store != StoreData.StoreType.General)
				{
				shop_sushi_button.controlIsEnabled = false;
				shop_bubble_button.controlIsEnabled = false;
				shop_creature_button.controlIsEnabled = false;
				}
			}
		else if (find_store == StoreData.StoreType.Bubble)
			{
			shop_tabs.SetSelectedItem(2);
			if (store != StoreData.StoreType.General)
				{
				shop_sushi_button.controlIsEnabled = false;
				shop_juice_button.controlIsEnabled = false;
				shop_creature_button.controlIsEnabled = false;
				}
			}
		else if (find_store == StoreData.StoreType.Creature)
			{
			shop_tabs.SetSelectedItem(3);
			if (store != StoreData.StoreType.General)
				{
				shop_sushi_button.controlIsEnabled = false;
				shop_juice_button.controlIsEnabled = false;
				shop_bubble_button.controlIsEnabled = false;
				}
			}
		}

	/// <summary>
	/// Opens the shop as the given store. Tabs and cash come first, then the filtered list, then
	/// the page, so GeneratePanel fills slots from the new list and UpdateArrows sees the new page
	/// count.
	/// </summary>
	public void ActivatePanel(StoreData.StoreType store)
	{
		SushiInfo gSushiInfo = SushiInfo.instance;
		SushiTraining gSushiTraining = SushiTraining.instance;

		current_store = store;
		// Sushi is the first tab shown for a General store. For other stores this value is read
		// only where current_store is General.
		current_sub_store = StoreData.StoreType.Sushi;

		cur_buying = null;
		shop_background.Hide(false);
		shop_earnings.Hide(false);
		buy_button.Hide(false);
		no_buy_button.Hide(false);
		shop_sushi_button.Hide(false);
		shop_juice_button.Hide(false);
		shop_bubble_button.Hide(false);
		shop_creature_button.Hide(false);
		EnableStoreContinueButton(true);
		// Fixed x positions for the four tabs, spaced 2.25 or 2.5 units apart and symmetric about
		// 0.
		shop_sushi_button.transform.localPosition = new Vector3(-3.5f, 0.0f, 0.0f);
		shop_juice_button.transform.localPosition = new Vector3(-1.25f, 0.0f, 0.0f);
		shop_bubble_button.transform.localPosition = new Vector3(1.25f, 0.0f, 0.0f);
		shop_creature_button.transform.localPosition = new Vector3(3.5f, 0.0f, 0.0f);
		shop_cabinet.Hide(false);
		shop_uibg.Hide(false);
		// A new visit clears the per-visit flags, so each tier line allows one step again.
		restaurant_bought = false;
		salad_bought = false;
		rice_bought = false;
		tea_bought = false;
		plate_bought = false;
		pie_bought = false;
		ice_cream_bought = false;
		sake_bought = false;
		UpdateTabs(store);
		DisplayAvailableCash();
		GenerateItemList();
		page_number = 0;
		// During the training tutorial in the sushi or juice store, the shop opens on page 1 when
		// the juice game is active and on page 3 otherwise. With the current table, the juice
		// store shows 12 items (pages 0 and 1) and the sushi store 21 items (pages 0 to 3).
		if ((current_store == StoreData.StoreType.Juice) ||
		    (current_store == StoreData.StoreType.Sushi))
		{
			if (gSushiTraining.getTutorialMode())	// For Tutorial Only
			{
				if (gSushiInfo.JuiceGameActive)
					page_number = 1;
				else
					page_number = 3;
			}
		}
		// Fills the slots directly rather than through start_page_change; setting item_scale to 1
		// lets Update grow them in from 0.
		GeneratePanel();
		UpdateArrows();
		item_scale = 1;
        // The music is captured before ShopMusic starts, so DeactivatePanel can go back to it.
        prev_music = GameAudio.instance.GetActiveMusic();
        GameAudio.instance.PlayMusic("ShopMusic", 1.0f);
		store_active = true;
	}

	/// <summary>
	/// Starts closing the shop. It dismisses the current menu panel, restores the music, shrinks
	/// the slots and hides the continue button right away, then fades the screen and leaves the
	/// rest to delayHideShop.
	/// </summary>
	public void DeactivatePanel()
	{
		panel_manager.Dismiss();
        GameAudio.instance.PlayMusic(prev_music, 1.0f);
		// With item_scale at 0 and start_page_change at 0, Update shrinks the slots without
		// refilling them.
		item_scale = 0;
		store_active = false;
		EnableStoreContinueButton(false);
		StartCoroutine("delayHideShop");
		ScreenFade sf = ScreenFade.instance;
		// Places the fade in front of the shop, at depth -95, before fading out.
		sf.SetScreenDepth(new Vector3(0.0f, 0.0f, -95.0f));
		sf.FadeOut();
	}
	/// <summary>
	/// Runs one second after DeactivatePanel, giving the fade time before the widgets are hidden
	/// and the game is saved.
	/// </summary>
	private IEnumerator delayHideShop()
	{
		yield return new WaitForSeconds(1.0f);
		GameGlobals gGameGlobals = GameGlobals.instance;
		SushiTraining gSushiTraining = SushiTraining.instance;
		SushiInfo gSushiInfo = SushiInfo.instance;
		SushiInit gSushiInit = SushiInit.instance;

		if ((current_store == StoreData.StoreType.Juice) ||
		    (current_store == StoreData.StoreType.Sushi))
		{
			// Update Training Data for the store just to make sure!
			gSushiTraining.UpdateTrainingFlags();	
		}
		// As elsewhere in the class, a General visit is treated as its selected tab.
		StoreData.StoreType local_store = current_store;
		if (local_store == StoreData.StoreType.General)
			local_store = current_sub_store;
		// These six values cover every member of StoreType, so the game is saved whichever store
		// was shown.
		if (local_store == StoreData.StoreType.Juice ||
		    local_store == StoreData.StoreType.Sushi ||
		    local_store == StoreData.StoreType.Bubble ||
		    local_store == StoreData.StoreType.Creature ||
		    local_store == StoreData.StoreType.General ||
		    local_store == StoreData.StoreType.Cart)
			gGameGlobals.SaveGameData();
		shop_background.Hide(true);
		shop_earnings.Hide(true);
		buy_button.Hide(true);
		no_buy_button.Hide(true);
		shop_left_arrow.Hide(true);
		shop_right_arrow.Hide(true);
		continue_button.HideButton(true);
		shop_sushi_button.Hide(true);
		shop_juice_button.Hide(true);
		shop_bubble_button.Hide(true);
		shop_creature_button.Hide(true);
		shop_cabinet.Hide(true);
		shop_uibg.Hide(true);
		StopCoroutine("delayHideShop");
		// After a sushi or juice visit, marks the next game as started from the town map, and
		// picks the level type from JuiceGameActive.
		if ((local_store == StoreData.StoreType.Juice) ||
		    (local_store == StoreData.StoreType.Sushi))
		{
			gGameGlobals.SetGameFromTownMapFlag(true);
			if (gSushiInfo.JuiceGameActive == true)
			{
				gSushiInit.SetLoadType(GameHub.LevelType.Juice);
			}
			else 
			{
				gSushiInit.SetLoadType(GameHub.LevelType.Sushi);
			}
		}
	}

	/// <summary>
	/// Moves by direction pages if the result lies between 0 and item_page_count - 1; otherwise the
	/// page stays. For example, on page 0 of 2, a direction of -1 gives -1 and is ignored, while +1
	/// gives page 1. Any pending purchase is dropped either way, and Update swaps the slots later
	/// through start_page_change.
	/// </summary>
	public void NextPanel(int direction)
	{
		int new_page = page_number + direction;
		cur_buying = null;
		if (new_page >= 0 && new_page < item_page_count)
		{
			page_number = new_page;
			start_page_change = 1;
		}
	}

	/// <summary>
	/// Switches the General store's tab. Choosing the tab already shown does nothing, so the sushi
	/// tab is ignored right after ActivatePanel. Otherwise the page goes to 0, the list is rebuilt
	/// at once, and Update swaps the visible slots with its animation.
	/// </summary>
	public void ChangeStore(StoreData.StoreType store)
	{
		if (current_sub_store != store)
		{
			current_sub_store = store;
			cur_buying = null;
			page_number = 0;
			// Passes current_store, which is General when reached from a tab, so the other tabs
			// stay enabled.
			UpdateTabs(current_store);
			DisplayAvailableCash();
			GenerateItemList();
			start_page_change = 1;
	   }
    }

	/// <summary>
	/// Completes the pending purchase. The callback changes the saved counters first, so
	/// SetPanelData can mark the slot owned or maxed. Then the price is subtracted; a 120 bucket
	/// bought with 1000 leaves 880. GeneratePanel re-evaluates every slot against the lower balance
	/// before the confirm panel is dismissed. The price is not checked here, because SetPanelData
	/// disables a slot's buy button while earnings are below its price.
	/// </summary>
	public void confirmBuy()
	{
		if (cur_buying == null)
			return;

		// Change Earnings
		cur_buying.item_info.item_purchase(cur_buying.item_info);
		SetPanelData(cur_buying);
		GameGlobals gGameGlobals = GameGlobals.instance;
		int wallet = gGameGlobals.GetEarnings();
		wallet -= cur_buying.item_info.price;
		gGameGlobals.SetEarnings(wallet);
		DisplayAvailableCash();
		GeneratePanel();
		panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
	}

	/// <summary>
	/// Cancels the pending purchase. In the sushi and juice stores during the training tutorial the
	/// call does nothing, so the confirm panel stays up and cur_buying stays set.
	/// </summary>
	public void noBuy()
	{
		SushiTraining gSushiTraining = SushiTraining.instance;
		// Store Tutorial.  Do not dismiss panel if in Tutorial-Mode!
		if ((current_store == StoreData.StoreType.Juice) ||
		    (current_store == StoreData.StoreType.Sushi))
		{
			if (!gSushiTraining.getTutorialMode())
			{
				cur_buying = null;
				panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
			}
		}
		else
		{
			cur_buying = null;
			panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		}	
	}
	#endregion
	#region tutorial_functions
	/// <summary>
	/// Returns the first slot's panel object, Panel1 under Screen1, rather than its buy button, for
	/// tutorial code to point at.
	/// </summary>
	public GameObject GetTutorialButtonObj()
	{
		GameObject buy_screen = panel_manager.transform.FindChild("Screen1").gameObject;
		if (buy_screen)
		{
			GameObject buy_button = buy_screen.transform.FindChild("Panel1").gameObject;
			if (buy_button)
			{
				return (buy_button);
			}
		}
		return (null);
	}
	#endregion
	#region input_delegates
	/// <summary>
	/// Shows the balance capped at 999999; 1234567 is shown as 999999 while the stored earnings
	/// stay unchanged.
	/// </summary>
	private void DisplayAvailableCash()
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		int earnings = gGameGlobals.GetEarnings();
		if (earnings > 999999)
			earnings = 999999;
		shop_earnings.Text = earnings.ToString();
	}

	/// <summary>
	/// Shows the left arrow when an earlier page exists and the right arrow when a later page
	/// exists. With 3 pages the right arrow hides on page 2, and both arrows hide when there are 0
	/// pages. While the training tutorial runs, neither arrow is touched.
	/// </summary>
	private void UpdateArrows()
	{
		SushiTraining gSushiTraining = SushiTraining.instance;
		GameGlobals gGameGlobals = GameGlobals.instance;
		if (gSushiTraining == null ||
		    gSushiTraining.getTutorialMode() == false)	//Tutorial Only
		{
			// Bubble game in the bubble store: on page 0, at bubble level 3, before the
			// bubble-store intro is seen, the right arrow stays hidden whatever the page count,
			// keeping the player on the first page.
			if (gGameGlobals.GetCurrentGameType() == GameHub.LevelType.Bubble &&
			    current_store == StoreData.StoreType.Bubble)
			{
				bool tutorial_f = false;
				if (page_number == 0 &&
				    GardenCamera.levelData.bubbleLevel == 3 &&
				    gGameGlobals.save_data.introBubbleStore == false)
				{
					tutorial_f = true;
					shop_right_arrow.Hide(true);
				}
				else
				{
					shop_right_arrow.Hide(false);
				}
				if (page_number > 0)
					shop_left_arrow.Hide(false);
				else
					shop_left_arrow.Hide(true);
				if (tutorial_f == false)
				{
					if (item_page_count == 0 || page_number == item_page_count - 1)
						shop_right_arrow.Hide(true);
					else
						shop_right_arrow.Hide(false);
				}
			}
			else
			{
				if (page_number == 0)
					shop_left_arrow.Hide(true);
				else
					shop_left_arrow.Hide(false);
				if (item_page_count == 0 || page_number == item_page_count - 1)
					shop_right_arrow.Hide(true);
				else
					shop_right_arrow.Hide(false);
			}
		}
	}

	/// <summary>
	/// Input delegate of the buy buttons that SetPanelData enabled. On TAP it finds the slot whose
	/// button name matches, stores that slot in cur_buying and brings in the confirm panel. Because
	/// targetObj is cast to UIButton, the delegate must be attached only to buttons.
	/// </summary>
	private void ProcessPanelClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			for (int i = 0; i < screen_list[current_screen].itemPanels.Length; ++i)
			{
				StoreData.PANELINFO panel_info = screen_list[current_screen].itemPanels[i];
				string panel_name = "ItemBuyBtn" + i.ToString();
				
				if (panel_name == ((UIButton)ptr.targetObj).name)
				{
					cur_buying = panel_info;
					GameGlobals gGameGlobals = GameGlobals.instance;
					// In the bubble game, two tutorial cases run the same steps: the bubble-store
					// intro with tutorialShop 1, and the cart-store intro with tutorialShop 2. The
					// tutorial arrow moves to the confirm button, the tutorial message advances,
					// and the cancel button is disabled so the player has to confirm. In every
					// other case cancel is re-enabled.
					if (gGameGlobals.GetCurrentGameType() == GameHub.LevelType.Bubble)
					{
						Debug.Log ("Bubble Shop " + GardenCamera.tutorialShop);
						if (gGameGlobals.save_data.introBubbleStore == false &&
						    GardenCamera.tutorialShop == 1)
						{
							//Hide first tutorial
							GameObject main_camera_obj = GameObject.FindWithTag("MainCamera");						
							GardenCamera gardenCamera = main_camera_obj.GetComponent<GardenCamera>();
							gardenCamera.DisableTutorialArrow();
							GameObject tutorial_panel_generic = GameObject.FindGameObjectWithTag("TutorialPanel");
							if (tutorial_panel_generic)
							{
								TextRef gTextRef = TextRef.instance;
								TutorialPanel tutorial_panel = tutorial_panel_generic.GetComponent<TutorialPanel>();
								tutorial_panel.SlideToOffscreenNextMsg(
									gTextRef.GetTextRef("TXID_BUBBLESHOP_TITLE2"),
									gTextRef.GetTextRef("TXID_BUBBLESHOP_MSG2"),
									false,
									3,
									-9.0f
									);
								// buy_button here is the confirm button field bound in Awake, not
								// a slot's buy button.
								if (buy_button)
								{
									gardenCamera.EnableTutorialArrow(
										buy_button.gameObject,
										new Vector3(-1.6f, -1.7f, -4.5f));
								}
								no_buy_button.controlIsEnabled = false;
							}
						}
						else if (gGameGlobals.save_data.introCartStore == false &&
						         GardenCamera.tutorialShop == 2)
						{
							//Hide first tutorial
							GameObject main_camera_obj = GameObject.FindWithTag("MainCamera");						
							GardenCamera gardenCamera = main_camera_obj.GetComponent<GardenCamera>();
							gardenCamera.DisableTutorialArrow();
							GameObject tutorial_panel_generic = GameObject.FindGameObjectWithTag("TutorialPanel");
							if (tutorial_panel_generic)
							{
								TextRef gTextRef = TextRef.instance;
								TutorialPanel tutorial_panel = tutorial_panel_generic.GetComponent<TutorialPanel>();
								tutorial_panel.SlideToOffscreenNextMsg(
									gTextRef.GetTextRef("TXID_BUBBLESHOP_TITLE2"),
									gTextRef.GetTextRef("TXID_BUBBLESHOP_MSG2"),
									false,
									3,
									-9.0f
									);
								if (buy_button)
								{
									gardenCamera.EnableTutorialArrow(
										buy_button.gameObject,
										new Vector3(-1.6f, -1.7f, -4.5f));
								}
								no_buy_button.controlIsEnabled = false;
							}
						}
						else
						{
							no_buy_button.controlIsEnabled = true;
						}
					}
					// Only one slot's name can match, so the loop ends after bringing in the
					// panel.
					panel_manager.BringIn("ConfirmPanel", UIPanelManager.MENU_DIRECTION.Forwards);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Dismisses the panel manager's current panel with the default direction, whereas noBuy and
	/// confirmBuy dismiss Backwards.
	/// </summary>
	public void DismissConfirmPanel()
	{
		panel_manager.Dismiss();
	}

	#endregion
	#region store

	/// <summary>
	/// The numeric values are explicit. General mixes stores through the tabs; Cart has no tab, so
	/// its items show only when the shop is opened as Cart.
	/// </summary>
	public enum StoreType
	{
		General = 0,
		Sushi = 1,
		Juice = 2,
		Bubble = 3,
		Creature = 4,
		Cart = 5,
	}

	/// <summary>
	/// Per-item callbacks: ItemAvailable decides between locked and purchasable, ItemOwned decides
	/// owned or maxed, and ItemPurchase applies a purchase to saved data. Each receives its own
	/// definition, so shared callbacks can branch on def.store.
	/// </summary>
	public delegate bool ItemAvailable(StoreData.STOREDEF def);
	public delegate bool ItemOwned(StoreData.STOREDEF def);
	public delegate void ItemPurchase(StoreData.STOREDEF def);
	/// <summary>
	/// reference serves both as the animation name played on the slot graphic and as the key
	/// SetPanelData uses to choose between MAXED and OWNED. name and desc are text keys, display
	/// false keeps an entry off every page, level_avail is compared with the current sushi level,
	/// and anim_index is passed to PlayAnim with reference.
	/// </summary>
	public class STOREDEF
	{
		public bool display;
		public string reference;
		public string name;
		public string desc;
		public ItemAvailable item_available;
		public ItemOwned item_owned;
		public ItemPurchase item_purchase;
		public int price;
		public StoreData.StoreType store;
		public int level_avail;
		public int anim_index;
		
		public STOREDEF(bool p_display, string p_reference, string p_name, string p_desc, int p_price, StoreData.StoreType p_store, ItemAvailable p_item_available, ItemOwned p_item_owned, ItemPurchase p_item_purchase, int p_level_avail, int p_anim_index)
		{
			display = p_display;
			reference = p_reference;
			name = p_name;
			desc = p_desc;
			price = p_price;
			store = p_store;
			item_available = p_item_available;
			item_owned = p_item_owned;
			item_purchase = p_item_purchase;
			level_avail = p_level_avail;
			anim_index = p_anim_index;
		}
	}

	/// <summary>
	/// Table order is page order within each store. The callbacks are static because an instance
	/// field initializer cannot refer to instance methods. Tiers of one line share a reference and
	/// differ by callbacks; the three Plates entries, for instance, open at counter values below 2,
	/// exactly 2 and exactly 3.
	/// </summary>
	private STOREDEF[] store_info = new STOREDEF[]
		{
		// Sushi Store
		new STOREDEF(false, "SushiChairs", "TXID_EXTRACHAIR", "TXID_EXTRACHAIRDESC", 1000, StoreData.StoreType.Sushi, ExtraChairAvailable, ExtraChairOwned, ExtraChairPurchase, 0, 0),
		new STOREDEF(false, "DessertChairs", "TXID_JUICEEXTRACHAIR", "TXID_JUICEEXTRACHAIRDESC", 1000, StoreData.StoreType.Juice, ExtraChairAvailable, ExtraChairOwned, ExtraChairPurchase, 0, 0),
		new STOREDEF(true, "Restaurant", "TXID_RESTL2UPGRADENAME", "TXID_RESTL2UPGRADEDESC", 6000, StoreData.StoreType.Sushi, RestaurantLevel2UpgradeAvailable, RestaurantLevel2UpgradeOwned, RestaurantLevel2UpgradePurchase, 10, 0),
		new STOREDEF(true, "SushiChairUpgrade", "TXID_CHAIRL2UPGRADENAME", "TXID_CHAIRL2UPGRADEDESC", 5000, StoreData.StoreType.Sushi, ChairLevel2UpgradeAvailable, ChairLevel2UpgradeOwned, ChairLevel2UpgradePurchase, 10, 0),
		new STOREDEF(true, "DessertChairUpgrade", "TXID_DESCHAIRL2UPGRADENAME", "TXID_DESCHAIRL2UPGRADEDESC", 5000, StoreData.StoreType.Sushi, DessertLevel2UpgradeAvailable, DessertLevel2UpgradeOwned, DessertLevel2UpgradePurchase, 10, 0),
		new STOREDEF(true, "Restaurant", "TXID_RESTL3UPGRADENAME", "TXID_RESTL3UPGRADEDESC", 8000, StoreData.StoreType.Sushi, RestaurantLevel3UpgradeAvailable, RestaurantLevel3UpgradeOwned, RestaurantLevel3UpgradePurchase, 20, 1),
		new STOREDEF(true, "SushiChairUpgrade", "TXID_CHAIRL3UPGRADENAME", "TXID_CHAIRL3UPGRADEDESC", 7500, StoreData.StoreType.Sushi, ChairLevel3UpgradeAvailable, ChairLevel3UpgradeOwned, ChairLevel3UpgradePurchase, 20, 1),
		new STOREDEF(true, "DessertChairUpgrade", "TXID_DESCHAIRL3UPGRADENAME", "TXID_DESCHAIRL3UPGRADEDESC", 7500, StoreData.StoreType.Sushi, DessertLevel3UpgradeAvailable, DessertLevel3UpgradeOwned, DessertLevel3UpgradePurchase, 20, 1),
		new STOREDEF(true, "Rice", "TXID_RICEUPGRADE3NAME", "TXID_RICEUPGRADE3DESC", 1500, StoreData.StoreType.Sushi, RiceUpgradeAvailable3, RiceUpgradeOwned3, RiceUpgradePurchase, 3, 0), 
		new STOREDEF(true, "Rice", "TXID_RICEUPGRADE4NAME", "TXID_RICEUPGRADE4DESC", 3000, StoreData.StoreType.Sushi, RiceUpgradeAvailable4, RiceUpgradeOwned4, RiceUpgradePurchase, 3, 1), 
		new STOREDEF(true, "Salad", "TXID_SALADUPGRADE3NAME", "TXID_SALADUPGRADE3DESC", 1500, StoreData.StoreType.Sushi, SaladUpgradeAvailable3, SaladUpgradeOwned3, SaladUpgradePurchase, 3, 0), 
		new STOREDEF(true, "Salad", "TXID_SALADUPGRADE4NAME", "TXID_SALADUPGRADE4DESC", 3000, StoreData.StoreType.Sushi, SaladUpgradeAvailable4, SaladUpgradeOwned4, SaladUpgradePurchase, 3, 1), 
		new STOREDEF(true, "Sake", "TXID_SAKEUPGRADE3NAME", "TXID_SAKEUPGRADE3DESC", 1500, StoreData.StoreType.Sushi, SakeUpgradeAvailable3, SakeUpgradeOwned3, SakeUpgradePurchase, 9, 0), 
		new STOREDEF(true, "Sake", "TXID_SAKEUPGRADE4NAME", "TXID_SAKEUPGRADE4DESC", 3000, StoreData.StoreType.Sushi, SakeUpgradeAvailable4, SakeUpgradeOwned4, SakeUpgradePurchase, 9, 1), 
		new STOREDEF(true, "Pie", "TXID_PIEUPGRADE3NAME", "TXID_PIEUPGRADE3DESC", 1500, StoreData.StoreType.Sushi, PieUpgradeAvailable3, PieUpgradeOwned3, PieUpgradePurchase, 9, 0), 
		new STOREDEF(true, "Pie", "TXID_PIEUPGRADE4NAME", "TXID_PIEUPGRADE4DESC", 3000, StoreData.StoreType.Sushi, PieUpgradeAvailable4, PieUpgradeOwned4, PieUpgradePurchase, 9, 1), 
		new STOREDEF(true, "Ice Cream", "TXID_ICEUPGRADE3NAME", "TXID_ICEUPGRADE3DESC", 1500, StoreData.StoreType.Sushi, IceCreamUpgradeAvailable3, IceCreamUpgradeOwned3, IceCreamUpgradePurchase, 9, 0), 
		new STOREDEF(true, "Ice Cream", "TXID_ICEUPGRADE4NAME", "TXID_ICEUPGRADE4DESC", 3000, StoreData.StoreType.Sushi, IceCreamUpgradeAvailable4, IceCreamUpgradeOwned4, IceCreamUpgradePurchase, 9, 1), 
		new STOREDEF(true, "Tea", "TXID_TEAUPGRADE3NAME", "TXID_TEAUPGRADE3DESC", 1500, StoreData.StoreType.Sushi, TeaUpgradeAvailable3, TeaUpgradeOwned3, TeaUpgradePurchase, 6, 0), 
		new STOREDEF(true, "Tea", "TXID_TEAUPGRADE4NAME", "TXID_TEAUPGRADE4DESC", 3000, StoreData.StoreType.Sushi, TeaUpgradeAvailable4, TeaUpgradeOwned4, TeaUpgradePurchase, 6, 1), 
		new STOREDEF(true, "Plates", "TXID_PLATEUPGRADENAME", "TXID_PLATEUPGRADEDESC", 500, StoreData.StoreType.Sushi, PlateUpgradeAvailable2, PlateUpgradeOwned2, PlateUpgradePurchase, 3, 0), 
		new STOREDEF(true, "Plates", "TXID_PLATEUPGRADENAME", "TXID_PLATEUPGRADEDESC", 3500, StoreData.StoreType.Sushi, PlateUpgradeAvailable3, PlateUpgradeOwned3, PlateUpgradePurchase, 3, 0), 
		new STOREDEF(true, "Plates", "TXID_PLATEUPGRADENAME", "TXID_PLATEUPGRADEDESC", 8000, StoreData.StoreType.Sushi, PlateUpgradeAvailable4, PlateUpgradeOwned4, PlateUpgradePurchase, 3, 0), 
		
		// Dessert Upgrades
		new STOREDEF(true, "JuiceUpgrade", "TXID_RESTL2UPGRADENAME", "TXID_RESTL2UPGRADEDESC", 6000, StoreData.StoreType.Juice, JuiceRestaurantLevel2UpgradeAvailable, JuiceRestaurantLevel2UpgradeOwned, JuiceRestaurantLevel2UpgradePurchase, 5, 0),
		new STOREDEF(true, "JuiceUpgrade", "TXID_RESTL3UPGRADENAME", "TXID_RESTL3UPGRADEDESC", 8000, StoreData.StoreType.Juice, JuiceRestaurantLevel3UpgradeAvailable, JuiceRestaurantLevel3UpgradeOwned, JuiceRestaurantLevel3UpgradePurchase, 17, 1),
		new STOREDEF(true, "StrawberryCarpet", "TXID_STRAWBERRYCARPETNAME", "TXID_STRAWBERRYCARPETDESC", 1000, StoreData.StoreType.Juice, JuiceStrawberryCarpetAvailable, JuiceStrawberryCarpetOwned, JuiceStrawberryCarpetPurchase, 3, 0),
		new STOREDEF(true, "AppleCarpet", "TXID_APPLECARPETNAME", "TXID_APPLECARPETDESC", 1500, StoreData.StoreType.Juice, JuiceAppleCarpetAvailable, JuiceAppleCarpetOwned, JuiceAppleCarpetPurchase, 3, 0),
		new STOREDEF(true, "OrangeCarpet", "TXID_ORANGECARPETNAME", "TXID_ORANGECARPETDESC", 2000, StoreData.StoreType.Juice, JuiceOrangeCarpetAvailable, JuiceOrangeCarpetOwned, JuiceOrangeCarpetPurchase, 3, 0),
		new STOREDEF(true, "Tea", "TXID_TEAUPGRADE3NAME", "TXID_TEAUPGRADE3DESC", 1500, StoreData.StoreType.Juice, TeaUpgradeAvailable3, TeaUpgradeOwned3, TeaUpgradePurchase, 7, 0), 
		new STOREDEF(true, "Tea", "TXID_TEAUPGRADE4NAME", "TXID_TEAUPGRADE4DESC", 3000, StoreData.StoreType.Juice, TeaUpgradeAvailable4, TeaUpgradeOwned4, TeaUpgradePurchase, 7, 1), 
		new STOREDEF(true, "Plates", "TXID_PLATEUPGRADENAME", "TXID_PLATEUPGRADEDESC", 500, StoreData.StoreType.Juice, PlateUpgradeAvailable2, PlateUpgradeOwned2, PlateUpgradePurchase, 2, 1), 
		new STOREDEF(true, "Plates", "TXID_PLATEUPGRADENAME", "TXID_PLATEUPGRADEDESC", 3500, StoreData.StoreType.Juice, PlateUpgradeAvailable3, PlateUpgradeOwned3, PlateUpgradePurchase, 3, 1), 
		new STOREDEF(true, "Plates", "TXID_PLATEUPGRADENAME", "TXID_PLATEUPGRADEDESC", 8000, StoreData.StoreType.Juice, PlateUpgradeAvailable4, PlateUpgradeOwned4, PlateUpgradePurchase, 3, 1), 
		new STOREDEF(true, "Blender", "TXID_BLENDERUPGRADENAME", "TXID_BLENDERUPGRADEDESC", 5000, StoreData.StoreType.Juice, BlenderUpgradeAvailable2, BlenderUpgradeOwned2, JuiceBlenderPurchase, 17, 0), 
		new STOREDEF(true, "Oven", "TXID_OVENUPGRADENAME", "TXID_OVENUPGRADEDESC", 5000, StoreData.StoreType.Juice, OvenUpgradeAvailable2, OvenUpgradeOwned2, JuiceOvenPurchase, 14, 0), 
		
		// Bubble Upgrades
		new STOREDEF(true, "bucket", "TXID_ONE_BUCKETNAME", "TXID_BUBBLEBUCKETDESC", 120, StoreData.StoreType.Bubble, BucketAvailable, BucketOwned, BucketPurchase, 0, 0),
		new STOREDEF(true, "lollipop", "TXID_ONE_LOLLIPOPNAME", "TXID_BUBBLELOLLIPOPDESC", 400, StoreData.StoreType.Bubble, LollipopAvailable, LollipopOwned, LollipopPurchase, 0, 0),
		new STOREDEF(true, "spiderspray", "TXID_ONE_SPIDERSPRAYNAME", "TXID_BUBBLESPIDERSPRAYDESC", 300, StoreData.StoreType.Bubble, SpidersprayAvailable, SpidersprayOwned, SpidersprayPurchase, 0, 0),
		new STOREDEF(true, "missle", "TXID_ONE_MISSLENAME", "TXID_BUBBLEMISSLEDESC", 250, StoreData.StoreType.Bubble, MissleAvailable, MissleOwned, MisslePurchase, 0, 0),
		new STOREDEF(true, "bomb", "TXID_ONE_BOMBNAME", "TXID_BUBBLEBOMBDESC", 300, StoreData.StoreType.Bubble, BombAvailable, BombOwned, BombPurchase, 0, 0),
		new STOREDEF(true, "webScissor", "TXID_BUBBLEWEBSPRAYNAME", "TXID_BUBBLEWEBSPRAYDESC", 300, StoreData.StoreType.Bubble, WebsprayAvailable, WebsprayOwned, WebsprayPurchase, 0, 0),
		new STOREDEF(true, "bucketMore", "TXID_BUBBLEBUCKETNAME", "TXID_BUBBLEBUCKETDESC", 540, StoreData.StoreType.Bubble, BucketAvailable, BucketMoreOwned, BucketMorePurchase, 0, 0),
		new STOREDEF(true, "lollipopMore", "TXID_BUBBLELOLLIPOPNAME", "TXID_BUBBLELOLLIPOPDESC", 1100, StoreData.StoreType.Bubble, LollipopAvailable, LollipopMoreOwned, LollipopMorePurchase, 0, 0),
		new STOREDEF(true, "spidersprayMore", "TXID_BUBBLESPIDERSPRAYNAME", "TXID_BUBBLESPIDERSPRAYDESC", 800, StoreData.StoreType.Bubble, SpidersprayAvailable, SpidersprayMoreOwned, SpidersprayMorePurchase, 0, 0),
		new STOREDEF(true, "missleMore", "TXID_BUBBLEMISSLENAME", "TXID_BUBBLEMISSLEDESC", 700, StoreData.StoreType.Bubble, MissleAvailable, MissleMoreOwned, MissleMorePurchase, 0, 0),
		new STOREDEF(true, "bombMore", "TXID_BUBBLEBOMBNAME", "TXID_BUBBLEBOMBDESC", 800, StoreData.StoreType.Bubble, BombAvailable, BombMoreOwned, BombMorePurchase, 0, 0),
		new STOREDEF(true, "webScissorMore", "TXID_BUBBLEWEBSPRAYNAME", "TXID_BUBBLEWEBSPRAYDESC", 800, StoreData.StoreType.Bubble, WebsprayAvailable, WebsprayMoreOwned, WebsprayMorePurchase, 0, 0),
		
		// Cart Fixing
		new STOREDEF(true, "fix1", "TXID_FIXCAR", "TXID_FIXCAR_ONE_DESC", 60, StoreData.StoreType.Cart, FixCarOneAvailable, FixCarOneOwned, FixCarOnePurchase, 0, 0),
		new STOREDEF(true, "fix2", "TXID_FIXCAR", "TXID_FIXCAR_TWO_DESC", 120, StoreData.StoreType.Cart, FixCarTwoAvailable, FixCarTwoOwned, FixCarTwoPurchase, 0, 0),
		new STOREDEF(true, "fix3", "TXID_FIXCAR", "TXID_FIXCAR_THREE_DESC", 180, StoreData.StoreType.Cart, FixCarThreeAvailable, FixCarThreeOwned, FixCarThreePurchase, 0, 0),
		new STOREDEF(true, "fix4", "TXID_FIXCAR", "TXID_FIXCAR_FOUR_DESC", 240, StoreData.StoreType.Cart, FixCarFourAvailable, FixCarFourOwned, FixCarFourPurchase, 0, 0),
		new STOREDEF(true, "fix5", "TXID_FIXCAR", "TXID_FIXCAR_FIVE_DESC", 300, StoreData.StoreType.Cart, FixCarFiveAvailable, FixCarFiveOwned, FixCarFivePurchase, 0, 0),
		
		// Creature Store
		new STOREDEF(true, "egg", "TXID_EGGNAME", "TXID_EGGDESC", 300, StoreData.StoreType.Creature, EgghouseEggAvailable, EgghouseEggOwned, EgghouseEggPurchase, 0, 0),
		new STOREDEF(true, "rattle", "TXID_TOYNAME", "TXID_TOYDESC", 30, StoreData.StoreType.Creature, EgghouseToyAvailable, EgghouseToyOwned, EgghouseToyPurchase, 0, 0),
		new STOREDEF(true, "milk", "TXID_MILKNAME", "TXID_MILKDESC", 220, StoreData.StoreType.Creature, EgghouseMilkAvailable, EgghouseMilkOwned, EgghouseMilkPurchase, 0, 0),
		new STOREDEF(true, "food", "TXID_FOODNAME", "TXID_FOODDESC", 220, StoreData.StoreType.Creature, EgghouseFoodAvailable, EgghouseFoodOwned, EgghouseFoodPurchase, 0, 0),
		new STOREDEF(true, "shower", "TXID_SHOWERNAME", "TXID_SHOWERDESC", 1500, StoreData.StoreType.Creature, EgghouseShowerAvailable, EgghouseShowerOwned, EgghouseShowerPurchase, 0, 0),
		new STOREDEF(true, "book", "TXID_BOOKNAME", "TXID_BOOKDESC", 2500, StoreData.StoreType.Creature, EgghouseBookAvailable, EgghouseBookOwned, EgghouseBookPurchase, 0, 0),
		new STOREDEF(true, "rattleMore", "TXID_TOYMORE_NAME", "TXID_TOYMORE_DESC", 120, StoreData.StoreType.Creature, EgghouseToyAvailable, EgghouseToyMoreOwned, EgghouseToyMorePurchase, 0, 0),
		new STOREDEF(true, "milkMore", "TXID_MILKMORE_NAME", "TXID_MILKMORE_DESC", 880, StoreData.StoreType.Creature, EgghouseMilkAvailable, EgghouseMilkMoreOwned, EgghouseMilkMorePurchase, 0, 0),
		new STOREDEF(true, "foodMore", "TXID_FOODMORE_NAME", "TXID_FOODMORE_DESC", 880, StoreData.StoreType.Creature, EgghouseFoodAvailable, EgghouseFoodMoreOwned, EgghouseFoodMorePurchase, 0, 0),
		new STOREDEF(true, "honey", "TXID_HONEY_NAME", "TXID_HONEY_DESC", 2000, StoreData.StoreType.Creature, EgghouseHoneyAvailable, EgghouseHoneyOwned, EgghouseHoneyPurchase, 0, 0)
        };

    /// <summary>
    /// One visible slot. active_f says whether the current page put an item in it, and item_info
    /// says which definition; Update uses active_f to decide what to show.
    /// </summary>
    public class PANELINFO
	{
		public bool active_f;
		public UIButton panel;
		public PackedSprite graphic;
		public SpriteText heading;
		public SpriteText description;
		public UIButton buyButton;
		public SpriteText cost;
		public STOREDEF item_info;
	}

	/// <summary>
	/// A screen and its MAX_PANEL slots. The array starts with null entries that Awake fills.
	/// </summary>
	public class SCREENINFO
	{
		public UIPanelBase screen;
		public PANELINFO[] itemPanels = new PANELINFO[StoreData.MAX_PANEL];
	}

	/// <summary>
	/// Keeps display-flagged entries whose store is current_store, or current_sub_store when
	/// current_store is General, then counts pages by ceiling division.
	/// </summary>
	private void GenerateItemList()
	{
		item_info_list.Clear();

		int store_length = store_info.Length;
		for (int i = 0; i < store_length; ++i)
		{
			STOREDEF curStore = store_info[i];
			if (curStore.display)
			{
				if (curStore.store == current_store ||
				    (current_store == StoreData.StoreType.General && curStore.store == current_sub_store))
				{
					item_info_list.Add(curStore);
				}
			}
		}
		// For example, 12 bubble entries give 12 / 6 = 2 with no remainder, so 2 pages; 5 cart
		// entries give 0 plus 1, so 1 page.
		item_page_count = item_info_list.Count / screen_list[current_screen].itemPanels.Length;
		if (item_info_list.Count % screen_list[current_screen].itemPanels.Length != 0)
			item_page_count += 1;
	}

	/// <summary>
	/// Fills slot i with entry page * 6 + i, or marks it empty past the end of the list. On page 3
	/// of 21 entries the start is 18, so slots 0 to 2 are filled and 3 to 5 emptied. Empty slots
	/// keep their old item_info, but Update hides them.
	/// </summary>
	private void GeneratePanel()
	{
		int count = screen_list[current_screen].itemPanels.Length;
		int start = count * page_number;

		for (int i = 0; i < count; ++i)
		{
			if ((start + i) < item_info_list.Count)
			{
				screen_list[current_screen].itemPanels[i].item_info = item_info_list[start + i];
				SetPanelData(screen_list[current_screen].itemPanels[i]);
				screen_list[current_screen].itemPanels[i].active_f = true;
			}
			else
			{
				screen_list[current_screen].itemPanels[i].active_f = false;
			}
		}
	}

	/// <summary>
	/// Sets one slot's text layout, texts, cost label, colors and buy-button state from its
	/// definition and the saved data. It checks, in order, for owned or maxed, locked,
	/// unaffordable, and buyable.
	/// </summary>
	private void SetPanelData(PANELINFO info)
	{
        TextRef gTextRef = TextRef.instance;
        GameGlobals gGameGlobals = GameGlobals.instance;
		SushiInit gSushiInit = SushiInit.instance;
		StoreData.StoreType local_store = current_store;
		if (local_store == StoreData.StoreType.General)
			local_store = current_sub_store;
		// The layout depends on the store being shown, with General using its selected tab. Cart
		// and Creature keep whatever settings the texts already have.
		switch (local_store)
		{
			case StoreData.StoreType.Bubble:
				info.heading.multiline = true;
				info.heading.maxWidthInPixels = true;
				info.heading.maxWidth = 200.0f;
				info.description.multiline = true;
				info.description.maxWidthInPixels = true;
				info.description.maxWidth = 200.0f;
				break;

			case StoreData.StoreType.Sushi:
			case StoreData.StoreType.Juice:
				info.heading.multiline = true;
				info.heading.maxWidthInPixels = true;
				info.heading.maxWidth = 10.0f;
				info.description.multiline = true;
				info.description.maxWidthInPixels = true;
				info.description.maxWidth = 10.0f;
				break;
			default:
				break;
		}
		info.heading.Text = gTextRef.GetTextRef(info.item_info.name);
		info.description.Text = gTextRef.GetTextRef(info.item_info.desc);
		// The owned test comes first, so an owned or maxed item shows as such even when it is also
		// locked or unaffordable.
		if (info.item_info.item_owned(info.item_info))
		{
			// Counted consumables show MAXED when the next purchase would pass their cap. One-time
			// upgrades, the shower, the book and every other reference show OWNED.
			switch (info.item_info.reference)
			{
				case "bucket":
				case "lollipop":
				case "spiderspray":
				case "missle":
				case "bomb":
				case "webScissor":
				case "bucketMore":
				case "lollipopMore":
				case "spidersprayMore":
				case "missleMore":
				case "bombMore":
				case "webScissorMore":
				case "egg":
				case "rattle":
				case "milk":
				case "food":
				case "rattleMore":
				case "milkMore":
				case "foodMore":
				case "honey":
					info.cost.Text = gTextRef.GetTextRef("TXID_MAXED");
					break;
				default:
					info.cost.Text = gTextRef.GetTextRef("TXID_OWNED");
					break;
			}
			info.buyButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			info.graphic.SetColor(Color.grey);
        }
        // Locked while the current level is below the item's level or the item is not available
        else if ((gSushiInit != null && gSushiInit.GetCurrentLevel() < info.item_info.level_avail) ||
		    info.item_info.item_available(info.item_info) == false)
        {
            // The level test is skipped when no SushiInit instance exists, leaving only the item's
            // availability callback.
            info.buyButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            info.cost.Text = gTextRef.GetTextRef("TXID_LOCKED");
            info.graphic.SetColor(Color.grey);
            info.heading.SetColor(Color.grey);
			info.description.SetColor(Color.grey);
		}
        else if(gGameGlobals.GetEarnings() < info.item_info.price)
        {
            // Too expensive: the price still shows, greyed, with the buy button disabled. Only a
            // buy-button tap sets cur_buying, so this keeps an unaffordable item from reaching
            // confirmBuy.
            info.buyButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            info.cost.Text = gTextRef.GetTextRef("TXID_COST") + " $" + info.item_info.price.ToString();
            info.graphic.SetColor(Color.grey);
            info.heading.SetColor(Color.grey);
			info.description.SetColor(Color.grey);
        }
        else
        {
            // Buyable: colors go back to white, undoing grey left from an earlier state of this
            // reused slot, and the click delegate is attached.
            info.cost.Text = gTextRef.GetTextRef("TXID_BUY") + " $" + info.item_info.price.ToString();
            info.graphic.SetColor(Color.white);
            info.heading.SetColor(Color.white);
			info.description.SetColor(Color.white);
			info.buyButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            info.buyButton.SetInputDelegate(ProcessPanelClick);
        }
		// Plays the animation named by reference at anim_index; the fourth rice tier, for example,
		// plays "Rice" with index 1.
		info.graphic.PlayAnim(info.item_info.reference, info.item_info.anim_index);
	}

	#region item_functions

	/// <summary>
	/// Read, increment and write of a named sushi counter in GameGlobals; IncrementJuiceItem does
	/// the same for juice counters.
	/// </summary>
	private static void IncrementSushiItem(string name)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		int available = gGameGlobals.GetSushiAvailable(name);
		available++;
		gGameGlobals.SetSushiAvailable(name, available);
	}
	
	private static void IncrementJuiceItem(string name)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		int available = gGameGlobals.GetJuiceAvailable(name);
		available++;
		gGameGlobals.SetJuiceAvailable(name, available);
	}
	/// <summary>
	/// Picks the dessert or sushi chair counter by def.store, and counts the item as purchasable
	/// while that counter differs from its max.
	/// </summary>
	private static bool ExtraChairAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;
		int available, max_available;

  		if (def.store == StoreData.StoreType.Juice)
		{
			available = gGameGlobals.GetJuiceAvailable("DessertChairs");
			max_available = gGameGlobals.GetMaxJuiceAvailable("DessertChairs");
		}
		else
		{
			available = gGameGlobals.GetSushiAvailable("SushiChairs");
			max_available = gGameGlobals.GetMaxSushiAvailable("SushiChairs");
		}
		if (available != max_available)
			purchase_f = true;
		return (purchase_f);
	}
	
	/// <summary>
	/// Owned is exactly the negation of available.
	/// </summary>
	private static bool ExtraChairOwned(STOREDEF def)
	{
		bool purchase_f = false;		
		if (ExtraChairAvailable(def) == false)
			purchase_f = true;
		return (purchase_f);
	}
	
	/// <summary>
	/// Treats the counter as a five-bit mask and sets its lowest clear bit: 3 (bits 0 and 1)
	/// becomes 7. With all five bits set, the value is stored unchanged.
	/// </summary>
	private static void ExtraChairPurchase(STOREDEF def)
    {
		GameGlobals gGameGlobals = GameGlobals.instance;
		int available;

		if (def.store == StoreData.StoreType.Juice)
		{
			available = gGameGlobals.GetJuiceAvailable("DessertChairs");
		}
		else
		{
			available = gGameGlobals.GetSushiAvailable("SushiChairs");
		}

		for (int i = 0; i < 5; ++i)
		{
			int lock_bit = (1 << i);
			if ((available & lock_bit) == 0)
			{
				available |= lock_bit;
				break;
			}
		}
		if (def.store == StoreData.StoreType.Juice)
		{
			gGameGlobals.SetJuiceAvailable("DessertChairs", available);
		}
		else
		{
			gGameGlobals.SetSushiAvailable("SushiChairs", available);
		}
	}
	
	/// <summary>
	/// Restaurant level 2 is buyable at counter 0 and owned from 1 up. Its purchase raises the
	/// counter to 1 and sets restaurant_bought.
	/// </summary>
	private static bool RestaurantLevel2UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("Restaurant") == 0)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool RestaurantLevel2UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("Restaurant") >= 1)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void RestaurantLevel2UpgradePurchase(STOREDEF def)
	{
		IncrementSushiItem("Restaurant");
        restaurant_bought = true;
	}
	
	/// <summary>
	/// Level 3 needs the restaurant at 1, both chair upgrades at 1 or more, and no restaurant
	/// purchase in this visit, so level 2 and level 3 cannot both be bought on one visit.
	/// </summary>
	private static bool RestaurantLevel3UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("Restaurant") == 1 &&
		    gGameGlobals.GetSushiAvailable("SushiChairUpgrade") >= 1 &&
		    gGameGlobals.GetSushiAvailable("DessertChairUpgrade") >= 1  &&
            restaurant_bought == false)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool RestaurantLevel3UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("Restaurant") == 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void RestaurantLevel3UpgradePurchase(STOREDEF def)
	{
		IncrementSushiItem("Restaurant");
	}
	
	/// <summary>
	/// Sushi chair tiers: level 2 opens at counter 0 and level 3 at counter 1. They are owned at 1
	/// or more and at exactly 2, and each purchase adds one.
	/// </summary>
	private static bool ChairLevel2UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("SushiChairUpgrade") == 0)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool ChairLevel2UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("SushiChairUpgrade") >= 1)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void ChairLevel2UpgradePurchase(STOREDEF def)
	{
		IncrementSushiItem("SushiChairUpgrade");
	}
	
	private static bool ChairLevel3UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("SushiChairUpgrade") == 1)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool ChairLevel3UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("SushiChairUpgrade") == 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void ChairLevel3UpgradePurchase(STOREDEF def)
	{
		IncrementSushiItem("SushiChairUpgrade");
	}
	
	/// <summary>
	/// Dessert chair tiers also need the shop info for the current sushi level to have
	/// dessert_available nonzero. Level 2 opens at counter 0 and level 3 at counter 1.
	/// </summary>
	private static bool DessertLevel2UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		SushiLevelDef gSushiLevelDef = SushiLevelDef.instance;
		bool purchase_f = false;

		SushiManager.GENINFODEF level_shop = gSushiLevelDef.GetShopLevelInfo(gGameGlobals.GetCurrentSushiLevel(), false);
		if (level_shop.dessert_available != 0 &&
		    gGameGlobals.GetSushiAvailable("DessertChairUpgrade") == 0)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool DessertLevel2UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("DessertChairUpgrade") >= 1)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void DessertLevel2UpgradePurchase(STOREDEF def)
	{
		IncrementSushiItem("DessertChairUpgrade");
	}
	
	private static bool DessertLevel3UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		SushiLevelDef gSushiLevelDef = SushiLevelDef.instance;
		bool purchase_f = false;

		SushiManager.GENINFODEF level_shop = gSushiLevelDef.GetShopLevelInfo(gGameGlobals.GetCurrentSushiLevel(), false);
		if (level_shop.dessert_available != 0 &&
		    gGameGlobals.GetSushiAvailable("DessertChairUpgrade") == 1)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool DessertLevel3UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetSushiAvailable("DessertChairUpgrade") == 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void DessertLevel3UpgradePurchase(STOREDEF def)
	{
		IncrementSushiItem("DessertChairUpgrade");
    }
    /// <summary>
    /// Rice: counter 2 opens tier 3, and 3 or more marks it owned. Tier 4 opens at exactly 3 unless
    /// rice_bought is set, so buying tier 3 (2 to 3) keeps tier 4 locked until the next visit. Tier
    /// 4 is owned once the counter reaches its max.
    /// </summary>
    private static bool RiceUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Rice") == 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool RiceUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Rice") >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool RiceUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (rice_bought == false && gGameGlobals.GetSushiAvailable("Rice") == 3)
            purchase_f = true;
        return (purchase_f);
    }
    private static bool RiceUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Rice") == gGameGlobals.GetMaxSushiAvailable("Rice"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void RiceUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Rice");
        rice_bought = true;
    }

    /// <summary>
    /// Salad follows the rice pattern, with salad_bought as its per-visit flag.
    /// </summary>
    private static bool SaladUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Salad") == 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool SaladUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Salad") >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool SaladUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (salad_bought == false && gGameGlobals.GetSushiAvailable("Salad") == 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool SaladUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Salad") == gGameGlobals.GetMaxSushiAvailable("Salad"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void SaladUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Salad");
        salad_bought = true;
    }

    /// <summary>
    /// Sake follows the rice pattern, with sake_bought.
    /// </summary>
    private static bool SakeUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Sake") == 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool SakeUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Sake") >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool SakeUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (sake_bought == false && gGameGlobals.GetSushiAvailable("Sake") == 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool SakeUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Sake") == gGameGlobals.GetMaxSushiAvailable("Sake"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void SakeUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Sake");
        sake_bought = true;
    }
    /// <summary>
    /// Pie follows the rice pattern, with pie_bought.
    /// </summary>
    private static bool PieUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Pie") == 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PieUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Pie") >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PieUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (pie_bought == false && gGameGlobals.GetSushiAvailable("Pie") == 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PieUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Pie") == gGameGlobals.GetMaxSushiAvailable("Pie"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void PieUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Pie");
        pie_bought = true;
    }
    /// <summary>
    /// Ice cream follows the rice pattern, with ice_cream_bought.
    /// </summary>
    private static bool IceCreamUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Ice Cream") == 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool IceCreamUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Ice Cream") >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool IceCreamUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (ice_cream_bought == false && gGameGlobals.GetSushiAvailable("Ice Cream") == 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool IceCreamUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Ice Cream") == gGameGlobals.GetMaxSushiAvailable("Ice Cream"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void IceCreamUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Ice Cream");
        ice_cream_bought = true;
    }
    /// <summary>
    /// Tea reads the juice or sushi counter by def.store through GetItemAvailable. Unlike rice,
    /// tier 3 opens at any count below 3. Only tier 4 checks tea_bought, which both tiers'
    /// purchases set, and the flag is shared by both stores.
    /// </summary>
    private static bool TeaUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Tea");

        if (available < 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool TeaUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
 		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Tea");
       
        if (available >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool TeaUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Tea");

        if (tea_bought == false && available == 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool TeaUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Tea");
		int max_available = gGameGlobals.GetMaxItemAvailable(def.store == StoreData.StoreType.Juice, "Tea");
        if (available == max_available)
            purchase_f = true;
        return (purchase_f);
    }

    private static void TeaUpgradePurchase(STOREDEF def)
    {
		if (def.store == StoreData.StoreType.Juice)
			IncrementJuiceItem("Tea");
		else
			IncrementSushiItem("Tea");
        tea_bought = true;
    }
	
    /// <summary>
    /// Inline is available below its max and owned at max, and each purchase adds one.
    /// </summary>
    private static bool InlineUpgradeAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Inline") < gGameGlobals.GetMaxSushiAvailable("Inline"))
            purchase_f = true;
        return (purchase_f);
    }

    private static bool InlineUpgradeOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Inline") == gGameGlobals.GetMaxSushiAvailable("Inline"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void InlineUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Inline");
    }
    /// <summary>
    /// Every plate tier checks plate_bought, allowing one plate purchase per visit across both
    /// stores. Tier 2 opens below 2, tier 3 at exactly 2 and tier 4 at exactly 3; tier 4 is owned
    /// at max.
    /// </summary>
    private static bool PlateUpgradeAvailable2(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");

        if (plate_bought == false && available < 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PlateUpgradeOwned2(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
 		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");
        if (available >= 2)
            purchase_f = true;
        return (purchase_f);
    }
    private static bool PlateUpgradeAvailable3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");

        if (plate_bought == false && available == 2)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PlateUpgradeOwned3(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
 		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");
       
        if (available >= 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PlateUpgradeAvailable4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");

        if (plate_bought == false && available == 3)
            purchase_f = true;
        return (purchase_f);
    }

    private static bool PlateUpgradeOwned4(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");
		int max_available = gGameGlobals.GetMaxItemAvailable(def.store == StoreData.StoreType.Juice, "Plates");
        if (available == max_available)
            purchase_f = true;
        return (purchase_f);
    }

    /// <summary>
    /// IncrementItem picks the juice or sushi counter by the flag, matching GetItemAvailable.
    /// </summary>
    private static void PlateUpgradePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.IncrementItem(def.store == StoreData.StoreType.Juice, "Plates");
        plate_bought = true;
    }

    /// <summary>
    /// Chef follows the same pattern as inline.
    /// </summary>
    private static bool ChefUpgradeAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Chef") < gGameGlobals.GetMaxSushiAvailable("Chef"))
            purchase_f = true;
        return (purchase_f);
    }

    private static bool ChefUpgradeOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        bool purchase_f = false;
        if (gGameGlobals.GetSushiAvailable("Chef") == gGameGlobals.GetMaxSushiAvailable("Chef"))
            purchase_f = true;
        return (purchase_f);
    }

    private static void ChefUpgradePurchase(STOREDEF def)
    {
        IncrementSushiItem("Chef");
    }
    #endregion
    #region JUICE_BACKGROUND_FUNCTIONS
    /// <summary>
    /// Juice restaurant: level 2 opens at counter 0, and level 3 at counter 1 while
    /// restaurant_bought is clear. The sushi restaurant sets and reads the same flag.
    /// </summary>
    private static bool JuiceRestaurantLevel2UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("Restaurant") == 0)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool JuiceRestaurantLevel2UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("Restaurant") >= 1)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceRestaurantLevel2UpgradePurchase(STOREDEF def)
	{
		IncrementJuiceItem("Restaurant");
        restaurant_bought = true;
	}
	
	private static bool JuiceRestaurantLevel3UpgradeAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("Restaurant") == 1 &&
            restaurant_bought == false)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool JuiceRestaurantLevel3UpgradeOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("Restaurant") == 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceRestaurantLevel3UpgradePurchase(STOREDEF def)
	{
		IncrementJuiceItem("Restaurant");
	}
	
	/// <summary>
	/// Carpets are buyable while below their max and owned at max; each purchase adds one.
	/// </summary>
	private static bool JuiceStrawberryCarpetAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("StrawberryCarpet") < gGameGlobals.GetMaxJuiceAvailable("StrawberryCarpet"))
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool JuiceStrawberryCarpetOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("StrawberryCarpet") == gGameGlobals.GetMaxJuiceAvailable("StrawberryCarpet"))
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceStrawberryCarpetPurchase(STOREDEF def)
	{
		IncrementJuiceItem("StrawberryCarpet");
	}
	
	private static bool JuiceAppleCarpetAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("AppleCarpet") < gGameGlobals.GetMaxJuiceAvailable("AppleCarpet"))
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool JuiceAppleCarpetOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("AppleCarpet") == gGameGlobals.GetMaxJuiceAvailable("AppleCarpet"))
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceAppleCarpetPurchase(STOREDEF def)
	{
		IncrementJuiceItem("AppleCarpet");
	}
	
	private static bool JuiceOrangeCarpetAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("OrangeCarpet") < gGameGlobals.GetMaxJuiceAvailable("OrangeCarpet"))
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool JuiceOrangeCarpetOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		if (gGameGlobals.GetJuiceAvailable("OrangeCarpet") == gGameGlobals.GetMaxJuiceAvailable("OrangeCarpet"))
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceOrangeCarpetPurchase(STOREDEF def)
	{
		IncrementJuiceItem("OrangeCarpet");
	}
	
	/// <summary>
	/// Blender and oven read their counter by def.store, which is Juice in both table entries,
	/// while the purchase always increments the juice counter. Each is buyable below 2 and owned
	/// from 2.
	/// </summary>
	private static bool BlenderUpgradeAvailable2(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Blender");

		if (available < 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool BlenderUpgradeOwned2(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Blender");
		if (available >= 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceBlenderPurchase(STOREDEF def)
	{
		IncrementJuiceItem("Blender");
	}
	
	private static bool OvenUpgradeAvailable2(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Oven");

		if (available < 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static bool OvenUpgradeOwned2(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		bool purchase_f = false;		
		int available = gGameGlobals.GetItemAvailable(def.store == StoreData.StoreType.Juice, "Oven");
		if (available >= 2)
			purchase_f = true;
		return (purchase_f);
	}
	
	private static void JuiceOvenPurchase(STOREDEF def)
	{
		IncrementJuiceItem("Oven");
    }
    #endregion
    #region BUBBLE_FUNCTIONS
    /// <summary>
    /// Bubble items unlock by save_data.bubbleLevel: buckets above 2, lollipops above 5, spider
    /// spray above 16, missiles above 19, bombs above 21 and web spray above 23.
    /// </summary>
    private static bool BucketAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if (gGameGlobals.save_data.bubbleLevel > 2)
            return true;
        Debug.Log("Bucket not available " + gGameGlobals.save_data.bubbleLevel);
            return false;
    }

    /// <summary>
    /// Owned here means the purchase would pass the cap. With 11 buckets the single (12) is
    /// allowed, while the five-pack (16 &gt; 15) shows MAXED.
    /// </summary>
    private static bool BucketOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numBuckets + 1) > MAX_BUCKETS)
            return true;
        return false;
    }
	
    private static bool BucketMoreOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numBuckets + 5) > MAX_BUCKETS)
            return true;
        return false;
    }
    /// <summary>
    /// Purchases add without checking the cap. In the shop, the owned test has already disabled the
    /// button when the cap would be passed.
    /// </summary>
    private static void BucketPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numBuckets += 1;
    }
	
    private static void BucketMorePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numBuckets += 5;
    }
    private static bool LollipopAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if (gGameGlobals.save_data.bubbleLevel > 5)
            return true;
        return false;
    }

    /// <summary>
    /// Lollipops are capped at 15; a single adds 1 and a pack adds 3.
    /// </summary>
    private static bool LollipopOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numLollipop + 1) > 15)
            return true;
        return false;
    }
	
    private static bool LollipopMoreOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numLollipop + 3) > 15)
            return true;
        return false;
    }
    private static void LollipopPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numLollipop += 1;
    }
	
    private static void LollipopMorePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numLollipop += 3;
    }

    private static bool BombAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if (gGameGlobals.save_data.bubbleLevel > 21)
            return true;
        return false;
    }

    /// <summary>
    /// Bombs are capped at 15; a single adds 1 and a pack adds 3.
    /// </summary>
    private static bool BombOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numBombs + 1) > 15)
            return true;
        return false;
    }

    private static bool BombMoreOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numBombs + 3) > 15)
            return true;
        return false;
    }
	
    private static void BombPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numBombs += 1;
    }
	
    private static void BombMorePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numBombs += 3;
    }
    private static bool SpidersprayAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if (gGameGlobals.save_data.bubbleLevel > 16)
            return true;
        return false;
    }

    /// <summary>
    /// Spider spray is capped at 15; a single adds 1 and a pack adds 3.
    /// </summary>
    private static bool SpidersprayOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numSpiderSpray + 1) > 15)
            return true;
        return false;
    }

    private static bool SpidersprayMoreOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numSpiderSpray + 3) > 15)
            return true;
        return false;
    }
	
    private static void SpidersprayPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numSpiderSpray += 1;
    }

    private static void SpidersprayMorePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numSpiderSpray += 3;
    }
    private static bool MissleAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if (gGameGlobals.save_data.bubbleLevel > 19)
            return true;
        return false;
    }

    /// <summary>
    /// Missiles are capped at MAX_MISSLE, 20; 18 rockets allow a single but not a three-pack (21
    /// &gt; 20).
    /// </summary>
    private static bool MissleOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numRockets + 1) > MAX_MISSLE)
            return true;
        return false;
    }
	
    private static bool MissleMoreOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numRockets + 3) > MAX_MISSLE)
            return true;
        return false;
    }
    private static void MisslePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numRockets += 1;
    }
	
    private static void MissleMorePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numRockets += 3;
    }
    private static bool WebsprayAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if (gGameGlobals.save_data.bubbleLevel > 23)
            return true;
        return false;
    }

    /// <summary>
    /// Web spray is capped at 15; a single adds 1 and a pack adds 3.
    /// </summary>
    private static bool WebsprayOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numWebSpray + 1) > 15)
            return true;
        return false;
    }
	
    private static bool WebsprayMoreOwned(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        if ((gGameGlobals.save_data.numWebSpray + 3) > 15)
            return true;
        return false;
    }
    private static void WebsprayPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numWebSpray += 1;
    }
	
    private static void WebsprayMorePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.numWebSpray += 3;
    }
	#endregion
	#region CART_FIXING
    /// <summary>
    /// Repair N is available when at least N health points are missing; with 3 missing, repairs one
    /// to three are listed and four and five are locked. With tutorialShop at 2, repairs two to
    /// five are always locked, and repair one is locked once the cart intro is done.
    /// </summary>
    private static bool FixCarOneAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;

        if (GardenCamera.tutorialShop == 2 &&
        	gGameGlobals.save_data.introCartStore == true)	//Only the Tutorial shop buys fixes the tutorial cart.
        	return false;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        if (dif > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Repairs are never owned, so a repair slot is only ever buyable, locked or unaffordable.
    /// </summary>
    private static bool FixCarOneOwned(STOREDEF def)
    {
        return false;
    }

    /// <summary>
    /// Adds the missing health up to N, so health never goes past MAX_CARTHEALTH.
    /// </summary>
    private static void FixCarOnePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        dif = Mathf.Min(dif, 1);
        gGameGlobals.save_data.cartHealth += dif;
    }

    private static bool FixCarTwoAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;

        if (GardenCamera.tutorialShop == 2)	//Only the Tutorial shop buys fixes the tutorial cart.
        	return false;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        if (dif > 1)
            return true;
        return false;
    }

    private static bool FixCarTwoOwned(STOREDEF def)
    {
        return false;
    }

    private static void FixCarTwoPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        dif = Mathf.Min(dif, 2);
        gGameGlobals.save_data.cartHealth += dif;
    }

    private static bool FixCarThreeAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;

        if (GardenCamera.tutorialShop == 2)	//Only the Tutorial shop buys fixes the tutorial cart.
        	return false;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        if (dif > 2)
            return true;
        return false;
    }

    private static bool FixCarThreeOwned(STOREDEF def)
    {
        return false;
    }

    private static void FixCarThreePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        dif = Mathf.Min(dif, 3);
        gGameGlobals.save_data.cartHealth += dif;
    }
    private static bool FixCarFourAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;

        if (GardenCamera.tutorialShop == 2)	//Only the Tutorial shop buys fixes the tutorial cart.
        	return false;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        if (dif > 3)
            return true;
        return false;
    }

    private static bool FixCarFourOwned(STOREDEF def)
    {
        return false;
    }

    private static void FixCarFourPurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        dif = Mathf.Min(dif, 4);
        gGameGlobals.save_data.cartHealth += dif;
    }
    private static bool FixCarFiveAvailable(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;

        if (GardenCamera.tutorialShop == 2)	//Only the Tutorial shop buys fixes the tutorial cart.
        	return false;
        int dif = (BUBBLE_GLOBAL.MAX_CARTHEALTH - gGameGlobals.save_data.cartHealth);
        if (dif > 4)
            return true;
        return false;
    }

    private static bool FixCarFiveOwned(STOREDEF def)
    {
        return false;
    }

    /// <summary>
    /// Repair five sets health straight to the maximum instead of adding.
    /// </summary>
    private static void FixCarFivePurchase(STOREDEF def)
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        gGameGlobals.save_data.cartHealth = BUBBLE_GLOBAL.MAX_CARTHEALTH;
    }
    #endregion
    #region CREATURES_STORE
    /// <summary>
    /// Eggs are available while the story line's canLevelPlayed returns true for GAMETYPE.SHOP, and
    /// are capped at 12.
    /// </summary>
    private static void EgghouseEggPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numEggs++;
    }

    private static bool EgghouseEggAvailable(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
        return (gGameGlobals.currentStoryLine.canLevelPlayed(GAMETYPE.SHOP));
    }

    private static bool EgghouseEggOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numEggs + 1) > 12)
		    return true;
		return false;
    }
    /// <summary>
    /// Milk, food, rattles and honey are always available and capped at 30 each. Singles add 1 and
    /// More packs add 5; with 26 milk the pack shows MAXED (31) but the single does not.
    /// </summary>
    private static bool EgghouseMilkAvailable(STOREDEF def)
	{
		return (true);
    }
    private static void EgghouseMilkPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numMilk++;
    }

    private static bool EgghouseMilkOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numMilk + 1) > 30)
		    return true;
		return false;
    }
	
    private static void EgghouseMilkMorePurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numMilk += 5;
    }

    private static bool EgghouseMilkMoreOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numMilk + 5) > 30)
		    return true;
		return false;
    }

    private static bool EgghouseFoodAvailable(STOREDEF def)
	{
		return (true);
    }
    private static void EgghouseFoodPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		// The food item is counted in numPines.
		gGameGlobals.save_data.numPines++;
    }

    private static bool EgghouseFoodOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numPines + 1) > 30)
		    return true;
		return false;
    }
	
    private static void EgghouseFoodMorePurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numPines += 5;
    }

    private static bool EgghouseFoodMoreOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numPines + 5) > 30)
		    return true;
		return false;
    }

    private static void EgghouseToyPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numRattle++;
    }

    private static bool EgghouseToyAvailable(STOREDEF def)
	{
		return (true);
    }
    private static bool EgghouseToyOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numRattle + 1) > 30)
		    return true;
		return false;
    }

    private static void EgghouseToyMorePurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numRattle += 5;
    }

    private static bool EgghouseToyMoreOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numRattle + 5) > 30)
		    return true;
		return false;
    }

    /// <summary>
    /// The shower and the book are one-time flags. Once set, the slot shows OWNED, because their
    /// references are not among the MAXED cases.
    /// </summary>
    private static void EgghouseShowerPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.hasShower = true;
    }

    private static bool EgghouseShowerAvailable(STOREDEF def)
	{
		return (true);
    }

    private static bool EgghouseShowerOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		return gGameGlobals.save_data.hasShower;
    }
    private static void EgghouseBookPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.hasBook = true;
    }

    private static bool EgghouseBookAvailable(STOREDEF def)
	{
		return (true);
    }
    private static bool EgghouseBookOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		return gGameGlobals.save_data.hasBook;
    }
	
    private static bool EgghouseHoneyAvailable(STOREDEF def)
	{
		return (true);
    }
    private static void EgghouseHoneyPurchase(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		gGameGlobals.save_data.numHoney++;
    }
	
    private static bool EgghouseHoneyOwned(STOREDEF def)
	{
		GameGlobals gGameGlobals = GameGlobals.instance;
		if ((gGameGlobals.save_data.numHoney + 1) > 30)
		    return true;
		return false;
    }
	#endregion
	#endregion
}
