/*
 * Runs one food processor, toaster or not, that takes an item from a chef's hand, counts it down
 * and hands it back. TransferFoodToProcessor reparents the held item onto the processor and
 * records it, and SetItemTime starts the countdown. On each unpaused frame with nonzero clock
 * ticks, Update refreshes the stopwatch and subtracts the ticks. At zero the item's finished
 * animation plays and the process sound stops. RetrieveFoodFromProcessor then moves the item into
 * the chef's first free hand and clears the processor.
 */
using UnityEngine;

public class JuiceProcess : MonoBehaviour {

	public class PROCESSDEF {
		public Vector3	pos;
		public bool		toaster;
		public int		count;

		public PROCESSDEF(Vector3 p_pos, bool p_toaster, int p_count)
		{
			pos = p_pos;
			toaster = p_toaster;
			count = p_count;
		}
	}

	/// <summary>
	/// Selects toaster behaviour: a lower drop offset, hiding the item while it processes, and a
	/// different finished animation.
	/// </summary>
	public bool							toaster;
	public PackedSprite					mSprite;
	public Vector3						orig_scale;

	// record of what food product is being processed
	private SushiManager.FOODDEF		food;
	private SushiManager.FOODDEF		extra_food;
	private SushiFoodItem				item;
	private SushiFoodItem				extra_item;
	// clock display for the processor
	private Vector3 timer_offset = new Vector3(0, 3, -2);
	private int mOrigTimer;
	private int mTimer;
	private SushiTimer		mTimerSprite;
	
	private void Awake() {
		SushiManager gSushiManager = SushiManager.instance;
		mSprite = GetComponent<PackedSprite>();
		
		// Registers with SushiManager and builds the stopwatch in Awake, so SushiManager.instance
		// must already be set.
		gSushiManager.addToProcessors(this);
		GenerateTimerDisplay();
	}
	
	// Update is called once per frame
	void Update () 
	{
		GlobalData gGlobalData = GlobalData.instance;
		if ( gGlobalData.getGamePause())
			return;

		int ticks = gGlobalData.getClockTicks();
		if(ticks != 0) {
			// update the processor timer display
			UpdateTimerDisplay();
			UpdateItemTime(ticks);
		}
	}
	
	public bool isMouseInObject(Vector3 mousePosition, out float distance) {
		bool result = false;
		distance = 0;
		
		// The sprite's full width and height serve as half-extents, so the hit box spans twice the
		// sprite size around its centre.
		float halfWidth = mSprite.width;
		float halfHeight = mSprite.height;
		float left = transform.position.x - halfWidth;
		float right = transform.position.x + halfWidth;
		float top = transform.position.y + halfHeight;
		float bottom = transform.position.y - halfHeight;
		
		if (mousePosition.x > left && mousePosition.x < right &&
		    mousePosition.y < top && mousePosition.y > bottom) {
			float xdif = transform.position.x - mousePosition.x;
			float ydif = transform.position.y - mousePosition.y;
			
			// This is the squared distance from the centre, which is enough for comparing
			// candidates without a square root.
			distance = Mathf.Abs ((xdif * xdif) + (ydif * ydif));
			result = true;
		}
		
		return result;
	}

	public bool ProcessorInUse()
	{
		bool state = false;
		// "In use" depends only on food being set, and RetrieveFoodItem clears it.
		if ( food != null)
			state = true;
		return state;
	}

	public bool ProcessorFinished()
	{
		bool state = false;
		// Also true when no timer was ever started, because ResetItemTime leaves mTimer at zero.
		if (mTimer == 0)
			state = true;
		return state;
	}

	public void ProcessFoodItem( SushiManager.FOODDEF p_food, SushiManager.FOODDEF p_extra_food,
								 SushiFoodItem p_item, SushiFoodItem p_extra_item)
	{
		food = p_food;
		extra_food = p_extra_food;
		item = p_item;
		extra_item = p_extra_item;
	}
	public void RetrieveFoodItem(out SushiManager.FOODDEF p_food, out SushiManager.FOODDEF p_extra_food,
								 out SushiFoodItem p_item, out SushiFoodItem p_extra_item)
	{
		// Needs an item to be loaded, since item is dereferenced here.
		item.processed = 1;

		p_food = food;
		p_extra_food = extra_food;
		p_item = item;
		p_extra_item = extra_item;

		food = null;
		extra_food = null;
		item = null;
		extra_item = null;
	}

	public void TransferFoodToProcessor(SushiChef chef, string hand)
	{
		SushiManager gSushiManager = SushiManager.instance;

		Vector3 offset;
		// Items shrink to half size on the processor and go back to 0.9 scale on retrieval.
		Vector3 scale = new Vector3(0.5f, 0.5f, 0.5f);
		if(toaster) {
			offset = new Vector3(0, 4, -1);
		} else {
			offset = new Vector3(0, 6, -1);		
		}

		if(hand == "Left")  {
			gSushiManager.ConnectObjectToParent(chef.left_hand_item.transform, this.gameObject.transform, offset, Quaternion.identity, scale);
			if(toaster)
				chef.left_hand_item.SetItemVisibile(false, true, false, false);
			ProcessFoodItem( chef.left_hand, chef.left_hand_extra, chef.left_hand_item, chef.left_hand_extra_item);
		} else {
			gSushiManager.ConnectObjectToParent(chef.right_hand_item.transform, this.gameObject.transform, offset, Quaternion.identity, scale);
			if(toaster)
				chef.right_hand_item.SetItemVisibile(false, true, false, false);
			ProcessFoodItem( chef.right_hand, chef.right_hand_extra, chef.right_hand_item, chef.right_hand_extra_item);			
		}
	}

	public void RetrieveFoodFromProcessor(SushiChef chef)
	{
		SushiManager gSushiManager = SushiManager.instance;
		SushiFood gSushiFood = SushiFood.instance;

		Vector3 scale = new Vector3(0.9f, 0.9f, 0.9f);
		// Fills the left hand first. If both hands are full, nothing is retrieved and the
		// processor keeps its item.
		if(chef.left_hand == null)  {
			RetrieveFoodItem( out chef.left_hand, out chef.left_hand_extra, out chef.left_hand_item, out chef.left_hand_extra_item);
			gSushiManager.ConnectObjectToParent(chef.left_hand_item.transform, chef.GetLeftArmPtr().transform, gSushiFood.GetFoodOffset(chef, "Left", chef.left_hand.name), Quaternion.identity, scale);
			if(toaster)
				chef.left_hand_item.SetItemVisibile(true, true, false, false);
		} else if(chef.right_hand == null) {
			RetrieveFoodItem( out chef.right_hand, out chef.right_hand_extra, out chef.right_hand_item, out chef.right_hand_extra_item);
			gSushiManager.ConnectObjectToParent(chef.right_hand_item.transform, chef.GetRightArmPtr().transform, gSushiFood.GetFoodOffset(chef, "Right", chef.right_hand.name), Quaternion.identity, scale);
			if(toaster)
				chef.right_hand_item.SetItemVisibile(true, true, false, false);
		}
	}

	public void GenerateTimerDisplay()
	{
		SushiManager gSushiManager = SushiManager.instance;
		GameObject obj = (GameObject)Instantiate(gSushiManager.StopwatchPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		mTimerSprite = obj.GetComponent<SushiTimer>();
		gSushiManager.ConnectObjectToParent(obj.transform, this.transform, timer_offset, Quaternion.identity, new Vector3(0.5f,0.5f,0.5f));
		ResetItemTime();
	}

	private void UpdateTimerDisplay()
	{
		// Skips when no countdown is running, which also avoids dividing by a zero mOrigTimer. The
		// ratio falls from 1 toward 0; for example, 30 of 60 shows 0.5.
		if(mTimerSprite != null && mOrigTimer != 0)
		{ 
			float setting = (float)mTimer / (float)mOrigTimer;
			mTimerSprite.SetTimerValue(setting);
		}
	}

	private void ResetItemTime()
	{
		mOrigTimer = mTimer = 0;
		mTimerSprite.SetTimerVisibile(false);
	}
	
	public void SetItemTime( int time )
	{
		mOrigTimer = mTimer = time;
		mTimerSprite.SetTimerVisibile(true);
	}

	private void UpdateItemTime(int ticks)
	{
		if(mTimer > 0)
		{
			mTimer -= ticks;
			// Ticks can overshoot, so <= 0 still catches the end; for example, 1 left minus 2
			// ticks gives -1.
			if(mTimer <= 0)
			{
				if(toaster) {
					item.mFoodSprite.PlayAnim(food.name, 4);
				} else {
					item.mFoodSprite.PlayAnim(food.name + "Cup", 1);
				}
				ResetItemTime();
				GameAudio gGameAudio = GameAudio.instance;
				gGameAudio.StopProcessSound(toaster);
			}
		}
	}
}
