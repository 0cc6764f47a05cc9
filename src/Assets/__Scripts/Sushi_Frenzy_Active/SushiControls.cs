/*
 * Turns mouse input into hover highlights, customer drags and work orders for the restaurant's
 * staff. Each frame Update first clears last frame's hover state. It then finds the nearest
 * allowed object under the cursor, trying menus, counter items, food items, trash bins, processors
 * and customers in that order, and enlarges it. A left click acts on that same object: it builds a
 * SushiManager.SCHEDULEDEF for the sushi, teppan or waiter schedule and places a check mark, or it
 * starts dragging a waiting customer toward a chair. The Process methods read only the
 * *_selectable lists that the Highlight methods filled earlier in the same frame, so highlighting
 * must run before processing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SushiControls : MonoBehaviour
{
	/// <summary>
	/// Bit flags for active_controls, one power of two per category so they can be OR-ed together;
	/// ALL_CONTROLS is 1+2+4+8+16+32+64 = 127.
	/// </summary>
	public static class Constants
	{
		public const int NO_CONTROLS				= 0;
		public const int CUSTOMER_CONTROLS			= 1;
		public const int CHAIR_CONTROLS				= 2;
		public const int MENU_CONTROLS				= 4;
		public const int COUNTER_CONTROLS			= 8;
		public const int FOOD_CONTROLS				= 16;
		public const int TRASH_CONTROLS				= 32;
		public const int PROCESSOR_CONTROLS			= 64;
		public const int ALL_CONTROLS				= 127;
	}
	
	/// <summary>
	/// Pairs a hit object with the distance its isMouseInObject reported; the other *DEF classes
	/// below follow the same pattern for their object types.
	/// </summary>
	public class CUSTOMERDEF
	{
		public CUSTOMERDEF (SushiCustomer p_customer, float p_distance)
		{
			this.customer = p_customer;
			this.distance = p_distance;
		}
		public SushiCustomer	customer;
		public float			distance;
	}

	public class CHAIRDEF
	{
		public CHAIRDEF (SushiChair p_chair, float p_distance)
		{
			this.chair = p_chair;
			this.distance = p_distance;
		}
		public SushiChair	chair;
		public float		distance;
	}

	public class MENUDEF
	{
		public MENUDEF (SushiMenu p_menu, float p_distance)
		{
			this.menu = p_menu;
			this.distance = p_distance;
		}
		public SushiMenu 	menu;
		public float 		distance;
	}
	
	public class COUNTERITEMDEF
	{
		public COUNTERITEMDEF (SushiCounterItem p_item, float p_distance)
		{
			this.item = p_item;
			this.distance = p_distance;
		}
		public SushiCounterItem 	item;
		public float 				distance;
	}

	public class FOODITEMDEF
	{
		public FOODITEMDEF (SushiFoodItem p_item, float p_distance)
		{
			this.item = p_item;
			this.distance = p_distance;
		}
		public SushiFoodItem 	item;
		public float 			distance;
	}

	public class TRASHITEMDEF
	{
		public TRASHITEMDEF (SushiTrashBin p_item, float p_distance)
		{
			this.item = p_item;
			this.distance = p_distance;
		}
		public SushiTrashBin 	item;
		public float 			distance;
	}

	public class	PROCESSORDEF
	{
		public PROCESSORDEF (JuiceProcess p_item, float p_distance)
		{
			this.item = p_item;
			this.distance = p_distance;
		}
		public JuiceProcess 	item;
		public float 			distance;
	}
	
	
	/// <summary>
	/// Orders entries by ascending distance, so after Sort the entry at index 0 is the one nearest
	/// the cursor; the other *DistSort comparers do the same for their types.
	/// </summary>
	public class CustomerDistSort : IComparer<CUSTOMERDEF>
	{
		public int Compare (CUSTOMERDEF a, CUSTOMERDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	public class ChairDistSort : IComparer<CHAIRDEF>
	{
		public int Compare (CHAIRDEF a, CHAIRDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	public class MenuDistSort : IComparer<MENUDEF>
	{
		public int Compare (MENUDEF a, MENUDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	public class CounterItemDistSort : IComparer<COUNTERITEMDEF>
	{
		public int Compare (COUNTERITEMDEF a, COUNTERITEMDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	public class FoodItemDistSort : IComparer<FOODITEMDEF>
	{
		public int Compare (FOODITEMDEF a, FOODITEMDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	public class TrashBinDistSort : IComparer<TRASHITEMDEF>
	{
		public int Compare (TRASHITEMDEF a, TRASHITEMDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	public class ProcessorDistSort : IComparer<PROCESSORDEF>
	{
		public int Compare (PROCESSORDEF a, PROCESSORDEF b)
		{
			if (a.distance > b.distance)
				return (1);
			if (a.distance < b.distance)
				return (-1);
			return (0);
		}
	}
	
	
	
	/// <summary>
	/// Assigned in Awake so other scripts can reach this component as SushiControls.instance.
	/// </summary>
	public static SushiControls 			instance;						//Singleton
	
	/// <summary>
	/// Customer currently being dragged, or null when no drag is in progress; Update moves it to
	/// the cursor every frame while it is set.
	/// </summary>
	private SushiCustomer					activeCustomer = null;
	/// <summary>
	/// Position the dragged customer returns to when it is dropped anywhere other than a valid
	/// chair.
	/// </summary>
	private Vector3							activeCustomerStartPosition = new Vector3 (0f,0f,0f);

	/// <summary>
	/// Chair whose sprite is currently enlarged, remembered so DeactivateChairHighlight can restore
	/// exactly that one.
	/// </summary>
	private SushiChair						highlighted_chair = null;
	
	/// <summary>
	/// Added to the cursor position while dragging, so the customer is drawn 10 units above the
	/// pointer.
	/// </summary>
	private Vector3							ass_offset = new Vector3 (0f,10f,0f);
	private int								active_controls = Constants.ALL_CONTROLS;
	/// <summary>
	/// Fixed z given to a dragged customer, replacing whatever depth ScreenToWorldPoint produced.
	/// </summary>
	private float							drag_z_pos = 30f;

	/// <summary>
	/// Component-wise multiplier for hovered objects, so an object of scale (1,1,1) is shown at
	/// (1.2,1.2,1.2).
	/// </summary>
	private Vector3							object_large_scale = new Vector3 (1.2f,1.2f,1.2f);
	
	/// <summary>
	/// Check mark offset for counter items, keyed by food name; for example a "Lobster" item gets
	/// its mark at (11,0,-5) relative to the item. ProcessCounterItemSelection indexes it with
	/// mFood.name, so that name has to be a key here or the lookup throws.
	/// </summary>
	private Dictionary<string,Vector3>	offsetTable = new Dictionary<string,Vector3>()
    {
        { "Lobster", new Vector3(11f,0f,-5f) },
        { "Crab", new Vector3(11f,0f,-5f) },
        { "Shrimp", new Vector3(11f,0f,-5f) },        
        { "Clam", new Vector3(11f,0f,-5f) },
        { "Fish", new Vector3(11f,0f,-5f) },        
        { "Rice", new Vector3(4f,-6f,-5f) },
        { "Salad", new Vector3(4f,-6f,-5f) },        
        { "Sake", new Vector3(0f,-8f,-5f) },
        { "Pie", new Vector3(0f,-8f,-5f) },        
        { "Ice Cream", new Vector3(0f,-8f,-5f) },
        { "Tea", new Vector3(4f,-6f,-5f) },        
        { "Orange", new Vector3(0f,3f,-5f) },
        { "Strawberry", new Vector3(10f,5f,-5f) },        
        { "Apple", new Vector3(7f,3.5f,-5f) },
        { "Grape", new Vector3(7f,4.5f,-5f) },        
        { "Pineapple", new Vector3(7f,6f,-5f) },
        { "Chocolate", new Vector3(4f,-6f,-5f) },        
        { "Cream", new Vector3(4f,-6f,-5f) },
        { "Decoration", new Vector3(4f,-6f,-5f) },        
        { "Candy", new Vector3(4f,-6f,-5f) },
        { "Donuts", new Vector3(4f,-6f,-5f) }
    };
	
	/// <summary>
	/// Candidates found under the cursor this frame, rebuilt by Highlight*, read by Process* and
	/// emptied by Reset* at the start of the next frame.
	/// </summary>
	private List<CUSTOMERDEF>				customer_selectable = new List<CUSTOMERDEF>();
	private List<MENUDEF>					menu_selectable = new List<MENUDEF>();
	private List<COUNTERITEMDEF>			counter_selectable = new List<COUNTERITEMDEF>();
	private List<FOODITEMDEF>				food_selectable = new List<FOODITEMDEF>();
	private List<TRASHITEMDEF>				trash_selectable = new List<TRASHITEMDEF>();
	private List<PROCESSORDEF>				processor_selectable = new List<PROCESSORDEF>();
	
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Multiplies new_scale component-wise by the current localScale, so a (2,1,1) object scaled by
	/// 1.2 becomes (2.4,1.2,1.2). Because it builds on the current scale, callers restore
	/// orig_scale first to keep the growth from compounding frame after frame.
	/// </summary>
	private void ChangeObjectScale (Transform trans, Vector3 new_scale)
	{
		new_scale.Scale (trans.localScale);
		trans.localScale = new_scale;
	}
	void Update()
	{
		Vector3			mousepos;
		bool			clicked;

		GlobalData		global = GlobalData.instance;
		
		// While paused or in prep, the frame ends before the Reset calls, so whatever was enlarged
		// stays enlarged and clicks are ignored.
		if (global.getGamePause ()||global.getPrepActive())
			return;

		// Read before any processing, so one press is handled only on the frame the button goes
		// down.
		clicked = Input.GetMouseButtonDown(0);

		// The world position is passed by ref to every check, and all of them share it.
		mousepos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
	    // Restores every object enlarged last frame to its orig_scale and empties the candidate
	    // lists, so at most one object ends up enlarged per frame.
	    ResetMenuSelection ();
	    ResetCounterItemSelection ();
	    ResetFoodItemSelection ();
	    ResetTrashBinSelection ();
	    ResetProcessorSelection ();
	    ResetCustomerSelection ();
		// A category is tried only if its flag is set and every earlier category found nothing;
		// the first hit stops the chain. A menu under the cursor therefore hides a customer behind
		// it.
		if (((active_controls & Constants.MENU_CONTROLS) == 0) || (HighlightMenuSelection (ref mousepos) == false))
		{
			if (((active_controls & Constants.COUNTER_CONTROLS) == 0) || (HighlightCounterItemSelection (ref mousepos) == false))
			{
			    if (((active_controls & Constants.FOOD_CONTROLS) == 0) || (HighlightFoodItemSelection (ref mousepos) == false))
			    {
					if (((active_controls & Constants.TRASH_CONTROLS) == 0) || (HighlightTrashBinSelection (ref mousepos) == false))
					{
				    	if (((active_controls & Constants.PROCESSOR_CONTROLS) == 0) || (HighlightProcessorSelection (ref mousepos) == false))
				    	{
				    	    if ((active_controls & Constants.CUSTOMER_CONTROLS) != 0)
								HighlightCustomerSelection (ref mousepos);
						}
					}
				}
			}
		}
		
		// The chain runs in the same priority order. Only the category whose Highlight succeeded
		// has a non-empty list, so at most one Process method can act; the rest return false on
		// their empty lists.
		if (clicked)
		{
			if (((active_controls & Constants.MENU_CONTROLS) == 0) || (ProcessMenuSelection (ref mousepos) == false))
			{
				if (((active_controls & Constants.COUNTER_CONTROLS) == 0) || (ProcessCounterItemSelection (ref mousepos) == false))
				{
			    	if (((active_controls & Constants.FOOD_CONTROLS) == 0) || (ProcessFoodItemSelection (ref mousepos) == false))
			    	{
						if (((active_controls & Constants.TRASH_CONTROLS) == 0) || (ProcessTrashBinSelection (ref mousepos) == false))
						{
				    	    if (((active_controls & Constants.PROCESSOR_CONTROLS) == 0) || (ProcessProcessorSelection (ref mousepos) == false))
				    	    {
				    	    	if ((active_controls & Constants.CUSTOMER_CONTROLS) != 0)
									ProcessCustomerSelection (ref mousepos);
							}
						}
					}
				}
			}
		}
		else
		{
			// Release is checked only on frames without a press. A release while dragging seats
			// the customer on a valid chair or snaps them back to the start position.
			clicked = Input.GetMouseButtonUp (0);
			if (clicked && activeCustomer != null)
			{
				if (((active_controls & Constants.CHAIR_CONTROLS) != 0) && (ProcessChairSelection (ref mousepos, false) == true))
				{
					activeCustomer = null;
				}
				else
				{
					// Dropped outside a valid chair, or chair controls are off: return the
					// customer and clear any chair highlight.
					activeCustomer.transform.position = activeCustomerStartPosition;
					DeactivateChairHighlight();
					activeCustomer = null;
				}
			}
		}

		// Follow the cursor while dragging. For example, mouse (5,2,-10) puts the customer at
		// (5,12,30), and the chair under the cursor is highlighted live.
		if (activeCustomer)
		{
			Vector3			a_offset = mousepos;

			a_offset += ass_offset;
			a_offset.z = drag_z_pos;
			activeCustomer.transform.position = a_offset;
			// Highlight mode only: it grows the nearest valid chair and never seats the customer.
			ProcessChairSelection (ref mousepos, true);
		}
	}
	
	/// <summary>
	/// Cancels a drag from outside, with the same effect as dropping the customer on no chair.
	/// </summary>
	public void StopDraggingCustomer()
	{
		if (activeCustomer != null)
		{
			activeCustomer.transform.position = activeCustomerStartPosition;
			DeactivateChairHighlight();
			activeCustomer = null;
		}
	}
	
	public SushiCustomer GetActiveCustomer()
	{
		return (activeCustomer);
	}
	
	/// <summary>
	/// Overrides where a dragged customer is returned to if the drop fails.
	/// </summary>
	public void SetActiveCustomerPosition (Vector3 pos)
	{
		activeCustomerStartPosition = pos;
	}

	/// <summary>
	/// Replaces the whole mask; for example CUSTOMER_CONTROLS | CHAIR_CONTROLS (3) leaves only
	/// customer dragging and seating enabled.
	/// </summary>
	public void SetActiveControls (int flags)
	{
		active_controls = flags;
	}

	/// <summary>
	/// The null check skips entries whose object no longer exists before restoring its scale; each
	/// entry is then removed, leaving the list empty.
	/// </summary>
	private void ResetCustomerSelection()
	{
		while (customer_selectable.Count > 0)
		{
			if (customer_selectable[0].customer != null)
				customer_selectable[0].customer.gameObject.transform.localScale = customer_selectable[0].customer.orig_scale;
			customer_selectable.RemoveAt (0);
		}
	}

	/// <summary>
	/// Collects the customers under the cursor; while a training customer is set, only that
	/// customer counts. The nearest one is enlarged and true is returned. It returns false straight
	/// away when the manager has no customers.
	/// </summary>
	private bool HighlightCustomerSelection (ref Vector3 mousepos)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		SushiTraining training = SushiTraining.instance;

		SushiCustomer customer;
		
		bool	success = false;
		
		int 	count = manager.getCustomerCount ();

		if (count <= 0)
			return (false);

		for (int i = 0; i < count; i++)
		{
			customer = manager.getCustomer (i);
			if (customer.isMouseInObject (mousepos, out distance))
			{
				if (training.GetTrainingCustomer() == null || training.GetTrainingCustomer() == customer)
					customer_selectable.Add (new CUSTOMERDEF (customer, distance));
			}
			// Every customer is reset to orig_scale, hit or not, so only the one enlarged below
			// stays large.
			customer.transform.localScale = customer.orig_scale;
		}
		
		if (customer_selectable.Count > 0)
		{
			customer_selectable.Sort (new CustomerDistSort());
			ChangeObjectScale(customer_selectable[0].customer.transform, object_large_scale);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// Acts on the nearest hovered customer. A customer standing in line starts a drag; any other
	/// customer gets a delivertea order.
	/// </summary>
	private bool ProcessCustomerSelection (ref Vector3 mousepos)
	{
		SushiManager manager = SushiManager.instance;
		GameAudio audio = GameAudio.instance;
		SushiInfo info = SushiInfo.instance;
		SushiLevelDef leveldef = SushiLevelDef.instance;
		SushiInit init = SushiInit.instance;

		SushiManager.GENINFODEF level_info;
		
		bool	success = false;

		if (customer_selectable.Count > 0)
		{
			SushiManager.SCHEDULEDEF	schedule;
			SushiCustomer.CustomerAction action = customer_selectable [0].customer.Get_mAction ();
	  	    // Records where the drag began so a failed drop can put the customer back.
	  	    if (action == SushiCustomer.CustomerAction.inline)
			{
				activeCustomer = customer_selectable [0].customer;
				activeCustomerStartPosition = activeCustomer.transform.position;
				success = true;
    	    }
    	    else
    	    {
				schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.delivertea, null, null, customer_selectable[0].customer, null, null);
				// In the juice game the tea order goes to the teppan schedule. Otherwise it goes
				// to the waiter only if the current level has one; with no waiter nothing is
				// scheduled and false is returned.
				if (info.JuiceGameActive)
				{
					manager.addToTeppanSchedule (schedule);
					manager.CreateTeppanCheckMark (customer_selectable[0].customer.gameObject, new Vector3 (4f,-6f,-5f));
					audio.Play2DSound ("FoodOrder", 1f);
					success = true;
				}
				else
				{
					level_info = leveldef.GetLevelInfo (init.GetCurrentLevel());
					if (level_info.waiter_available)
					{
						manager.addToWaiterSchedule (schedule);
						manager.CreateWaiterCheckMark (customer_selectable[0].customer.gameObject, new Vector3 (4f, -6f, -5f));
						audio.Play2DSound ("FoodOrder", 1f);
						success = true;
			  	    }
		  	    }
    	    }
		}
	    else
    	{
    	}
		return (success);
	}
	
	/// <summary>
	/// Finds the nearest chair under the cursor that is unoccupied and, in tutorial mode, is the
	/// training chair. It is used only if its teppan flag matches the dragged customer's mTeppan.
	/// It uses activeCustomer, so it must be called only while a drag is active.
	/// </summary>
	private bool ProcessChairSelection (ref Vector3 mousepos, bool highlight)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		SushiLevelDef leveldef = SushiLevelDef.instance;
		SushiInit init = SushiInit.instance;
		SushiTraining training = SushiTraining.instance;
		SushiChair chair = null;
		int count;
		
		bool success = false;
		
		List<CHAIRDEF> chairlist = new List<CHAIRDEF>();
		
		count = manager.getChairCount ();
		for (int i = 0; i < count; i++)
		{
			chair = manager.getChair (i);
			if (chair.isMouseInObject (mousepos, out distance) && !manager.SeatOccupied(ref chair))
			{
				if (!training.getTutorialMode() || training.GetTrainingChair() == chair)
					chairlist.Add (new CHAIRDEF (chair, distance));
			}
		}
		// Clearing the previous highlight before re-highlighting stops ChangeObjectScale from
		// compounding 1.2 × 1.2 × … on the same chair sprite each frame.
		if (highlight)
			DeactivateChairHighlight();
		if (chairlist.Count > 0)
		{
			chairlist.Sort (new ChairDistSort ());
			chair = chairlist[0].chair;
			if (chair.teppan == activeCustomer.mTeppan)
			{
				if (highlight)
				{
					ActivateChairHighlight(ref chair);
				}
				else
				{
					// Places the customer at the chair's position, one unit nearer on z, before
					// seating.
					activeCustomer.transform.position = new Vector3 (chair.transform.position.x, chair.transform.position.y, chair.transform.position.z - 1f);
					activeCustomer.SitCustomerOnChair (chair);
					DeactivateChairHighlight();
					success = true;

					SushiManager.GENINFODEF level_info = leveldef.GetLevelInfo (init.GetCurrentLevel());
					// On levels with seat_color_change the chair takes on the seated customer's
					// colour.
					if (level_info.seat_color_change)
						chair.UpdateColor (activeCustomer.Get_mColor());
				}
			}
		}
		return (success);
	}
	
	/// <summary>
	/// Forgets the highlighted chair without restoring its scale, unlike DeactivateChairHighlight.
	/// </summary>
	public void ResetChairHighlight()
	{
		highlighted_chair = null;
	}
	
	/// <summary>
	/// Enlarges the chair's sprite rather than the chair itself and records it for later
	/// restoration.
	/// </summary>
	public void ActivateChairHighlight (ref SushiChair chair)
	{
		ChangeObjectScale(chair.mSprite.transform, object_large_scale);
		highlighted_chair = chair;
	}
	
	public void DeactivateChairHighlight()
	{
		if (highlighted_chair != null)
		{
			highlighted_chair.mSprite.transform.localScale = highlighted_chair.orig_scale;
			highlighted_chair = null;
		}
	}

	/// <summary>
	/// Same restore-then-empty pattern as ResetCustomerSelection, for menus.
	/// </summary>
	private void ResetMenuSelection()
	{
		while (menu_selectable.Count > 0)
		{
			if (menu_selectable[0].menu != null)
				menu_selectable[0].menu.transform.localScale = menu_selectable[0].menu.orig_scale;
			menu_selectable.RemoveAt (0);
		}
	}

	/// <summary>
	/// Collects the menus under the cursor; while a training customer is set, only that customer's
	/// menu counts. The nearest one is enlarged.
	/// </summary>
	private bool HighlightMenuSelection (ref Vector3 mousepos)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		SushiTraining training = SushiTraining.instance;
		
		SushiMenu menu;
		
		bool success = false;

		int count = manager.getMenuCount ();
		for (int i = 0; i < count; i++)
		{
			menu = manager.getMenu (i);
			if (menu.isMouseInObject (mousepos, out distance))
			{
				if (training.GetTrainingCustomer() == null || training.GetTrainingCustomer() == menu.owner)
					menu_selectable.Add (new MENUDEF (menu, distance));
			}
			menu.transform.localScale = menu.orig_scale;
		}
		
		if (menu_selectable.Count > 0)
		{
			menu_selectable.Sort (new MenuDistSort());
			ChangeObjectScale(menu_selectable[0].menu.transform, object_large_scale);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// The menu's current animation decides the action. "Order" queues a deliverfood job, the Pay
	/// variants queue a pickuptip job, and any other animation does nothing and returns false.
	/// </summary>
	private bool ProcessMenuSelection (ref Vector3 mousepos)
	{
		SushiManager manager = SushiManager.instance;
		GameAudio audio = GameAudio.instance;
		SushiLevelDef leveldef = SushiLevelDef.instance;
		SushiInit init = SushiInit.instance;

		SushiMenu menu;
		
		bool success = false;

		int curLevel = init.GetCurrentLevel();

		if (menu_selectable.Count > 0)
		{
			menu = menu_selectable[0].menu;
			if (menu.mSprite.GetCurAnim().name == "Order")
			{
				SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.deliverfood, null, null, menu.owner, null, null);
				// Teppan customers are always served by the teppan schedule. For others, food goes
				// to the waiter only when the level has one and the food is a side dish; otherwise
				// it goes to the sushi schedule.
				if (menu.owner.mTeppan == true)
				{
					manager.addToTeppanSchedule (schedule);
					manager.CreateTeppanCheckMark (menu.gameObject, new Vector3 (4f,-6f,-5f));
				}
				else
				{
					SushiManager.GENINFODEF leveldef_info = leveldef.GetLevelInfo (curLevel);
					if (leveldef_info.waiter_available && menu.owner.mFood.side)
					{
						manager.addToWaiterSchedule (schedule);
						manager.CreateWaiterCheckMark (menu.gameObject, new Vector3 (4f, -6f, -5f));
					}
					else
					{
						manager.addToSushiSchedule (schedule);
						manager.CreateSushiCheckMark (menu.gameObject, new Vector3 (4f,-6f,-5f));
					}
				}
				audio.Play2DSound ("FoodOrder", 1f);
				success = true;
			}
			else if (menu.mSprite.GetCurAnim().name == "Pay" || menu.mSprite.GetCurAnim().name == "PayBlue" || menu.mSprite.GetCurAnim().name == "PayGreen" || menu.mSprite.GetCurAnim().name == "PayRed" || menu.mSprite.GetCurAnim().name == "PayYellow")
			{
				// Tip pickup routes like ordering, except the waiter takes any non-teppan tip when
				// available, whether or not the food is a side dish.
				SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.pickuptip, null, null, menu.owner, null, null);
				if (menu.owner.mTeppan)
				{
					manager.addToTeppanSchedule (schedule);
					manager.CreateTeppanCheckMark (menu.gameObject, new Vector3 (4f,-6f,-5f));
				}
				else
				{
					SushiManager.GENINFODEF leveldef_info = leveldef.GetLevelInfo (curLevel);
					if (leveldef_info.waiter_available)
					{
						manager.addToWaiterSchedule (schedule);
						manager.CreateWaiterCheckMark (menu.gameObject, new Vector3 (4f,-6f,-5f));
					}
					else
					{
						manager.addToSushiSchedule (schedule);
						manager.CreateSushiCheckMark (menu.gameObject, new Vector3 (4f,-6f,-5f));
					}
				}
				success = true;
				audio.Play2DSound ("FoodOrder", 1f);
			}
		}
		return (success);
	}

	/// <summary>
	/// Same restore-then-empty pattern, for counter items.
	/// </summary>
	private void ResetCounterItemSelection()
	{
		while (counter_selectable.Count > 0)
		{
			if (counter_selectable[0].item != null)
				counter_selectable[0].item.transform.localScale = counter_selectable[0].item.orig_scale;
			counter_selectable.RemoveAt (0);
		}
	}

	/// <summary>
	/// Counter items under the cursor pass through tutorial filters before they become candidates,
	/// and the nearest survivor is enlarged.
	/// </summary>
	private bool HighlightCounterItemSelection (ref Vector3 mousepos)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		SushiTraining training = SushiTraining.instance;
		
		SushiCounterItem item = null;
		
		bool	success = false;
		
		int count = manager.getCounterItemCount ();
		for (int i = 0; i < count; i++)
		{
			item = manager.getCounterItem (i);
			if (item.isMouseInObject (mousepos, out distance))
			{
				// In tutorial mode only the item the current step needs is accepted: Tea during
				// tea training, the training food during empty training or for a training
				// customer. Otherwise only empty items (zero servings) or the first customer's
				// first shopping item's basedish are accepted.
				if (training.getTutorialMode())
				{
					if (training.IsTeaTrainingActive())
					{
						if (item.mFood.name == "Tea")
							counter_selectable.Add (new COUNTERITEMDEF (item, distance));
					}
					else if (training.IsEmptyTrainingActive())
					{
						if (item.mFood.name == training.GetTrainingFoodName())
							counter_selectable.Add (new COUNTERITEMDEF (item, distance));
					}
					else if (training.GetTrainingCustomer() != null)
					{
						// Outside the tutorial every item counts, except Tea while
						// WaitingForTeaTraining is true.
						if (training.GetTrainingFoodName() == item.mFood.name)
							counter_selectable.Add (new COUNTERITEMDEF (item, distance));
					}
					else if (item.mFood.servings == 0 || (manager.getCustomerCount() > 0 && manager.getCustomer(0).GetShoppingItem (0).basedish == item.mFood.name))
						counter_selectable.Add (new COUNTERITEMDEF (item, distance));
				}
				else if (item.mFood.name != "Tea" || !training.WaitingForTeaTraining())
					counter_selectable.Add (new COUNTERITEMDEF (item, distance));
			}
			// Every item is reset to orig_scale so only the one enlarged below stays large.
			item.transform.localScale = item.orig_scale;
		}
		
		if (counter_selectable.Count > 0)
		{
			counter_selectable.Sort (new CounterItemDistSort());
			ChangeObjectScale(counter_selectable[0].item.transform, object_large_scale);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// A side item with servings queues a pickupfood job, and an item whose GetItemTime is 0 queues
	/// a makefood job. Either way the job is routed by the food's cheftype and marked at the
	/// offsetTable position for its name. Any other item schedules nothing but still beeps and
	/// returns true.
	/// </summary>
	private bool ProcessCounterItemSelection (ref Vector3 mousepos)
	{
		SushiManager manager = SushiManager.instance;
		GameAudio audio = GameAudio.instance;
		SushiInfo info = SushiInfo.instance;
		SushiLevelDef leveldef = SushiLevelDef.instance;
		SushiInit init = SushiInit.instance;
		
		bool success = false;
		
		if (counter_selectable.Count > 0)
		{
			SushiManager.GENINFODEF	level_info = leveldef.GetLevelInfo (init.GetCurrentLevel());
			// Sushi pickups go to the teppan schedule in the juice game, to the waiter when the
			// level has one, and otherwise to the sushi chef.
			if (counter_selectable[0].item.mFood.side == true && counter_selectable[0].item.mFood.servings > 0)  // Clicking completed order on the side counter..
			{
				SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.pickupfood, counter_selectable[0].item, null, null, null, null);
				switch (counter_selectable[0].item.mFood.cheftype)
				{
				    case SushiChef.ChefType.Sushi:
                        if (info.JuiceGameActive)
                        {
						    manager.addToTeppanSchedule (schedule);
						    manager.CreateTeppanCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
					    }
					    else if (level_info.waiter_available && counter_selectable[0].item.mFood.side == true)
					    {
						    manager.addToWaiterSchedule (schedule);
						    manager.CreateWaiterCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
						}
						else
						{
						    manager.addToSushiSchedule (schedule);
						    manager.CreateSushiCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
						}
						break;
							
					case SushiChef.ChefType.Teppan:
						manager.addToTeppanSchedule (schedule);
						manager.CreateTeppanCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
						break;
							
					case SushiChef.ChefType.Waiter:
						manager.addToWaiterSchedule (schedule);
						manager.CreateWaiterCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
						break;
    				}
			}
			else if (counter_selectable[0].item.GetItemTime() == 0)
			{
				// For makefood the waiter takes sushi-type side dishes only when the level has a
				// waiter; Teppan and Waiter types always go to their own schedules.
				SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.makefood, counter_selectable[0].item, null, null, null, null);
			    switch (counter_selectable[0].item.mFood.cheftype)
			    {
				    case SushiChef.ChefType.Sushi:
				    	if (level_info.waiter_available && counter_selectable[0].item.mFood.side == true)
				    	{
					    	manager.addToWaiterSchedule (schedule);
					    	manager.CreateWaiterCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
				    	}
				    	else
				    	{
					    	manager.addToSushiSchedule (schedule);
					    	manager.CreateSushiCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
				    	}
				    	break;
				    	
				    case SushiChef.ChefType.Teppan:
						manager.addToTeppanSchedule (schedule);
						manager.CreateTeppanCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
						break;
				    	
				    case SushiChef.ChefType.Waiter:
				    	manager.addToWaiterSchedule (schedule);
						manager.CreateWaiterCheckMark (counter_selectable[0].item.gameObject, offsetTable[counter_selectable[0].item.mFood.name]);
						break;
    			}
			}
			// Plays on every handled counter click, even when neither branch above scheduled
			// anything.
			audio.Play2DSound ("Beep1", 1f);
			success = true;
		}
		return (success);
	}
	/// <summary>
	/// Same restore-then-empty pattern, for food items.
	/// </summary>
	private void ResetFoodItemSelection()
	{
		while (food_selectable.Count > 0)
		{
			if (food_selectable[0].item != null)
				food_selectable[0].item.transform.localScale = food_selectable[0].item.orig_scale;
			food_selectable.RemoveAt (0);
		}
	}

	/// <summary>
	/// Only food items that have food and are still clickable can be candidates; with a training
	/// customer the food name must match the training food.
	/// </summary>
	private bool HighlightFoodItemSelection (ref Vector3 mousepos)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		SushiTraining training = SushiTraining.instance;
		
		SushiFoodItem item = null;
		
		bool success = false;

		int count = manager.getFoodItemCount ();
		for (int i = 0; i < count; i++)
		{
			item = manager.getFoodItem (i);
			// Non-clickable items, such as those already queued for pickup, are skipped here but
			// still reset to orig_scale below.
			if (item.mFood != null && item.clickable)
			{
  				if (item.isMouseInObject (mousepos, out distance))
  				{
  					if (training.GetTrainingCustomer() == null || training.GetTrainingFoodName() == item.mFood.name)
						food_selectable.Add (new FOODITEMDEF (item, distance));
				}
			}
			item.transform.localScale = item.orig_scale;
		}
		
		if (food_selectable.Count > 0)
		{
			food_selectable.Sort (new FoodItemDistSort());
			ChangeObjectScale(food_selectable[0].item.transform, object_large_scale);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// Queues a pickupfood job for the nearest hovered food item, routed by cheftype the same way
	/// as counter pickups but with a fixed (4,-6,-5) check mark offset.
	/// </summary>
	private bool ProcessFoodItemSelection (ref Vector3 mousepos)
	{
		SushiManager manager = SushiManager.instance;
		GameAudio audio = GameAudio.instance;
		SushiInfo info = SushiInfo.instance;
		SushiLevelDef leveldef = SushiLevelDef.instance;
		SushiInit init = SushiInit.instance;
		
		bool success = false;
		
		if (food_selectable.Count > 0)
		{
			SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.pickupfood, null, food_selectable[0].item, null, null, null);
			switch (food_selectable[0].item.mFood.cheftype)
			{
			    case SushiChef.ChefType.Sushi:
    				SushiManager.GENINFODEF	level_info = leveldef.GetLevelInfo (init.GetCurrentLevel());
                    if (info.JuiceGameActive)
                    {
					    manager.addToTeppanSchedule (schedule);
					    manager.CreateTeppanCheckMark (food_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
                    }
    				else if (level_info.waiter_available && food_selectable[0].item.mFood.side)
    				{
	    				manager.addToWaiterSchedule (schedule);
	    				manager.CreateWaiterCheckMark (food_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
    				}
    				else
    				{
    					manager.addToSushiSchedule (schedule);
    					manager.CreateSushiCheckMark (food_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
					}
					break;
					
				case SushiChef.ChefType.Teppan:
					manager.addToTeppanSchedule (schedule);
					manager.CreateTeppanCheckMark (food_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
					break;
					
				case SushiChef.ChefType.Waiter:
					manager.addToWaiterSchedule (schedule);
					manager.CreateWaiterCheckMark (food_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
					break;
			}
			audio.Play2DSound ("FoodOrder", 1f);
			// Marks the item unclickable so HighlightFoodItemSelection skips it from now on, which
			// stops the same pickup from being queued twice.
			food_selectable[0].item.clickable = false;
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// Same restore-then-empty pattern, for trash bins.
	/// </summary>
	private void ResetTrashBinSelection()
	{
		while (trash_selectable.Count > 0)
		{
			if (trash_selectable[0].item != null)
				trash_selectable[0].item.transform.localScale = trash_selectable[0].item.orig_scale;
			trash_selectable.RemoveAt (0);
		}
	}

	/// <summary>
	/// Every trash bin under the cursor is a candidate; no tutorial filter applies here.
	/// </summary>
	private bool HighlightTrashBinSelection (ref Vector3 mousepos)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		
		SushiTrashBin item = null;
		
		bool success = false;

		int count = manager.getTrashBinCount ();
		for (int i = 0; i < count; i++)
		{
			item = manager.getTrashBin (i);
			if (item.isMouseInObject (mousepos, out distance))
			{
				trash_selectable.Add (new TRASHITEMDEF (item, distance));
			}
			item.transform.localScale = item.orig_scale;
		}
		
		if (trash_selectable.Count > 0)
		{
			trash_selectable.Sort (new TrashBinDistSort());
			ChangeObjectScale(trash_selectable[0].item.transform, object_large_scale);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// Queues a trashfood job on the schedule of the bin's own mChef, with the check mark drawn on
	/// the bin.
	/// </summary>
	private bool ProcessTrashBinSelection (ref Vector3 mousepos)
	{
		SushiManager manager = SushiManager.instance;
		GameAudio audio = GameAudio.instance;
		
		bool success = false;
		
		if (trash_selectable.Count > 0)
		{
			SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.trashfood, null, null, null, trash_selectable[0].item, null);
			switch (trash_selectable[0].item.mChef)
			{
				case SushiChef.ChefType.Sushi:
					manager.addToSushiSchedule (schedule);
					manager.CreateSushiCheckMark (trash_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
					break;
					
				case SushiChef.ChefType.Teppan:
					manager.addToTeppanSchedule (schedule);
					manager.CreateTeppanCheckMark (trash_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
					break;
					
				case SushiChef.ChefType.Waiter:
					manager.addToWaiterSchedule (schedule);
					manager.CreateWaiterCheckMark (trash_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
					break;
			}
			audio.Play2DSound ("FoodOrder", 1f);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// Same restore-then-empty pattern, for processors.
	/// </summary>
	private void ResetProcessorSelection()
	{
		while (processor_selectable.Count > 0)
		{
			if (processor_selectable[0].item != null)
				processor_selectable[0].item.transform.localScale = processor_selectable[0].item.orig_scale;
			processor_selectable.RemoveAt (0);
		}
	}

	/// <summary>
	/// In tutorial mode only the training processor can be a candidate; otherwise any processor
	/// under the cursor can.
	/// </summary>
	private bool HighlightProcessorSelection (ref Vector3 mousepos)
	{
		float distance;
		SushiManager manager = SushiManager.instance;
		SushiTraining training = SushiTraining.instance;

		JuiceProcess processor = null;
		
		bool success = false;

		int count = manager.getProcessorCount ();
		for (int i = 0; i < count; i++)
		{
			processor = manager.getProcessor (i);
			if (processor.isMouseInObject (mousepos, out distance))
			{
				if (!training.getTutorialMode() || training.GetTrainingProcess() == processor)
					processor_selectable.Add (new PROCESSORDEF (processor, distance));
			}
			processor.transform.localScale = processor.orig_scale;
		}
		
		if (processor_selectable.Count > 0)
		{
			processor_selectable.Sort (new ProcessorDistSort());
			ChangeObjectScale(processor_selectable[0].item.transform, object_large_scale);
			success = true;
		}
		return (success);
	}
	
	/// <summary>
	/// Processor jobs always go to the teppan schedule as processfood, whatever the processor.
	/// </summary>
	private bool ProcessProcessorSelection (ref Vector3 mousepos)
	{
		SushiManager manager = SushiManager.instance;
		GameAudio audio = GameAudio.instance;
		
		bool success = false;
		
		if (processor_selectable.Count > 0)
		{
			SushiManager.SCHEDULEDEF schedule = new SushiManager.SCHEDULEDEF (SushiManager.ScheduleType.processfood, null, null, null, null, processor_selectable[0].item);
			manager.addToTeppanSchedule (schedule);
			manager.CreateTeppanCheckMark (processor_selectable[0].item.gameObject, new Vector3 (4f,-6f,-5f));
			audio.Play2DSound ("FoodOrder", 1f);
			success = true;
		}
		return (success);
	}
}
