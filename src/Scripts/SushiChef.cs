/*
 * Drives one kitchen character as a state machine fed by SushiManager's schedule queues. Each
 * Update, unless play or prep is paused, the character walks its queued waypoints. Only once it
 * stands on the last one does it run the action for its current ChefState, which ends in ChefReset
 * or SetIdleState. When idle it reads the head of its own queue, copies the task's food, counter,
 * customer or processor into fields, routes there and switches state; that entry stays queued
 * until SetIdleState removes it. Two hands, each with a topping slot, hold food, and a body plus
 * four limb sprites are re-animated to match facing and load.
 */
using UnityEngine;

using System.Collections.Generic;

public class SushiChef : MonoBehaviour
{
	/// <summary>
	/// Chooses which SushiManager queue the character serves and, cast to int, which CHEFDEF
	/// GetChefInfo returns. type_count is only a count: the queue helpers below return 0, return
	/// null or do nothing for it.
	/// </summary>
	public enum ChefType
	{
		Sushi = 0,
		Teppan,
		Waiter,
		type_count
	}
	/// <summary>
	/// Task the character is carrying out. Each non-idle state is entered from the idle dispatch in
	/// ChefUpdate. Its action runs on a clock tick after the character reaches the end of its
	/// route. Most actions finish in that one tick, while working repeats until its countdown runs
	/// out.
	/// </summary>
	public enum ChefState
	{
		idle = 0,
		pickup_food,
		working,
		picking,
		feeding,
		initprep,
		preparing,
		trashing,
// WAITER
		makeside,
		drinking,
		processing,
		tipping
	}
	/// <summary>
	/// Names a movement node. node_name is looked up with SushiMovement.GetMoveNode. Where this
	/// file uses node_id (makepos in juice mode, and mainoff), it passes it as the route id for
	/// CalculateRouteToTarget.
	/// </summary>
	public class CHEFITEMDEF
	{
		public CHEFITEMDEF(string p_node_name, int p_node_id)
		{
			node_name = p_node_name;
			node_id = p_node_id;
		}
		public string node_name;
		public int node_id;
	}
	/// <summary>
	/// Per-chef-type set of node definitions returned by SushiInfo.GetChefInfo. ChefUpdate and
	/// ChefMove read idlepos for spawning and idling, makepos for the working spot, sidepos when a
	/// waiter fetches a sushi-type side, mainoff for collecting mains, trashoff for the bin, and
	/// preparepos and workpos.
	/// </summary>
	public class CHEFDEF
	{
		public CHEFDEF(CHEFITEMDEF p_idlepos,
						CHEFITEMDEF p_workpos,
						CHEFITEMDEF p_preparepos,
						CHEFITEMDEF p_sidepos,
						CHEFITEMDEF p_mainoff,
						CHEFITEMDEF p_sideoff,
						CHEFITEMDEF p_deliveroff,
						CHEFITEMDEF p_trashoff,
						CHEFITEMDEF p_makepos,
						CHEFITEMDEF p_makeoff)
		{
			idlepos = p_idlepos;
			workpos = p_workpos;
			preparepos = p_preparepos;
			sidepos = p_sidepos;
			mainoff = p_mainoff;
			sideoff = p_sideoff;
			deliveroff = p_deliveroff;
			trashoff = p_trashoff;
			makepos = p_makepos;
			makeoff = p_makeoff;
		}
		public CHEFITEMDEF	idlepos;
		public CHEFITEMDEF	workpos;
		public CHEFITEMDEF	preparepos;
		public CHEFITEMDEF	sidepos;
		public CHEFITEMDEF	mainoff;
		public CHEFITEMDEF	sideoff;
		public CHEFITEMDEF	deliveroff;
		public CHEFITEMDEF	trashoff;
		public CHEFITEMDEF	makepos;
		public CHEFITEMDEF	makeoff;
	}
	/// <summary>
	/// Pose requests for ChefAnimation and ChefMove; walking itself is drawn by
	/// ChooseMovementAnimation, and walk has no case in ChefAnimation.
	/// </summary>
	private enum ChefAnim
	{
		idle = 0,
		walk,
		startprepare,
		startwork,
		keepworking,
		stopworking,
		givefood,
		getfood,
		trashfood,
		processhotfood,
		processcoldfood,
		wave
	}
	/// <summary>
	/// Facing values in clockwise order; SetAnimationAngle(float) maps 90-degree sectors onto them
	/// and ChooseMovementAnimation switches on them.
	/// </summary>
	public const int up_dir			= 0;
	public const int right_dir		= 1;
	public const int down_dir		= 2;
	public const int left_dir		= 3;

	/// <summary>
	/// Read in Awake to choose sprite children, so it has to be set on the component before the
	/// object wakes.
	/// </summary>
	public ChefType			mChefType;
	/// <summary>
	/// Food definitions held in each hand; the _extra slots carry a topping added on top of a held
	/// base in juice mode. A non-null hand counts as busy for picking, animation and processing
	/// checks.
	/// </summary>
	public SushiManager.FOODDEF	left_hand;
	public SushiManager.FOODDEF	right_hand;
	public SushiManager.FOODDEF	left_hand_extra;
	public SushiManager.FOODDEF	right_hand_extra;
	/// <summary>
	/// Spawned food objects matching the definitions above. EmptyHands, DeliverDrink and processing
	/// transfers clear them together with the definitions. Several checks read left_hand_item or
	/// right_hand_item whenever the matching hand is non-null.
	/// </summary>
	public SushiFoodItem		left_hand_item;
	public SushiFoodItem		right_hand_item;
	public SushiFoodItem		left_hand_extra_item;
	public SushiFoodItem		right_hand_extra_item;

	/// <summary>
	/// Remaining waypoints after target_position; AtTargetLocation pops the next one each time the
	/// current one is reached.
	/// </summary>
	private List<Vector3> node_route = new List<Vector3>();
	private int face_direction = down_dir;
	/// <summary>
	/// SetState is the only writer, so myPreviousState holds the value from before the last
	/// SetState call, even when that call repeated the same state.
	/// </summary>
	private ChefState		myState;
	private ChefState		myPreviousState;
	private PackedSprite	mSprite;
	private PackedSprite	mLeftArmSprite;
	private PackedSprite	mRightArmSprite;
	private PackedSprite	mLeftLegSprite;
	private PackedSprite	mRightLegSprite;
	/// <summary>
	/// Work countdown in clock ticks for the working state, refilled to 60 by ChefReset.
	/// MoveToTowardTarget declares its own local speed for walking, so this value does not affect
	/// movement.
	/// </summary>
	private int				speed;
	/// <summary>
	/// Horizontal gap kept from a customer when ChefMove handles givefood: to the left of the
	/// customer for teppan chefs, to the right otherwise.
	/// </summary>
	private float			chef_offset = 40.0f;
	/// <summary>
	/// Customer for the current deliver, tea or tip task; set at dispatch, read on arrival, cleared
	/// by ChefReset.
	/// </summary>
	private SushiCustomer	mCurServing;
	private Vector3			target_position;

	/// <summary>
	/// Task data captured at idle dispatch and read on arrival. prepfood goes to the prep list, and
	/// makefood is the dish being made. sideitem is the side counter whose timer is started.
	/// pickfood and pickitem are what gets picked up, and processfood is the processor visited in
	/// the processing state.
	/// </summary>
	private SushiManager.FOODDEF	prepfood;
	private SushiManager.FOODDEF	makefood;
	private SushiCounterItem		sideitem;
	private SushiManager.FOODDEF	pickfood;
	private SushiFoodItem			pickitem;
	private JuiceProcess			processfood;
	/// <summary>
	/// Tick counts: side-item cook time in the normal game and in juice mode, the countdown to the
	/// next idle wave, and the processing time handed to a processor on transfer.
	/// </summary>
	private int make_food_time = 80;
	private int juice_make_food_time = 60;
	private int wave_time = 80;
	private int juice_process_food_time = 60;
	/// <summary>
	/// Handle of the work sound started in the working state. Null means none is playing, which
	/// keeps the sound from being started again on every tick.
	/// </summary>
	private GameAudio.AUDIODEF	active_chop = null;

	/// <summary>
	/// Last pause state pushed to the sprites, so PauseAnimation only calls PauseAnim or
	/// UnpauseAnim when the state changes.
	/// </summary>
	private bool bAnimPause = false;
	/// <summary>
	/// Caches the body sprite and finds the four limb sprites among its children, picking child
	/// names from both the juice mode flag and mChefType; SushiInfo.instance is dereferenced here,
	/// so it has to exist before this component wakes.
	/// </summary>
	void Awake(){
		SushiInfo myInfo = SushiInfo.instance;
		mSprite = gameObject.GetComponent<PackedSprite>();
		if(myInfo.JuiceGameActive){
			switch(mChefType)
			{
			case ChefType.Sushi:
				mLeftArmSprite = mSprite.transform.FindChild("JuiceOtherLeftArm").gameObject.GetComponent<PackedSprite>();
				mRightArmSprite = mSprite.transform.FindChild("JuiceOtherRightArm").gameObject.GetComponent<PackedSprite>();
				mLeftLegSprite = mSprite.transform.FindChild("JuiceOtherLeftLeg").gameObject.GetComponent<PackedSprite>();
				mRightLegSprite = mSprite.transform.FindChild("JuiceOtherRightLeg").gameObject.GetComponent<PackedSprite>();
				break;
			case ChefType.Teppan:
				mLeftArmSprite = mSprite.transform.FindChild("JuiceTeppanLeftArm").gameObject.GetComponent<PackedSprite>();
				mRightArmSprite = mSprite.transform.FindChild("JuiceTeppanRightArm").gameObject.GetComponent<PackedSprite>();
				mLeftLegSprite = mSprite.transform.FindChild("JuiceTeppanLeftLeg").gameObject.GetComponent<PackedSprite>();
				mRightLegSprite = mSprite.transform.FindChild("JuiceTeppanRightLeg").gameObject.GetComponent<PackedSprite>();
				break;
			// In juice mode the waiter uses the Chef* children, the same names the sushi chef uses
			// in the normal game.
			case ChefType.Waiter:
				mLeftArmSprite = mSprite.transform.FindChild("ChefLeftArm").gameObject.GetComponent<PackedSprite>();
				mRightArmSprite = mSprite.transform.FindChild("ChefRightArm").gameObject.GetComponent<PackedSprite>();
				mLeftLegSprite = mSprite.transform.FindChild("ChefLeftLeg").gameObject.GetComponent<PackedSprite>();
				mRightLegSprite = mSprite.transform.FindChild("ChefRightLeg").gameObject.GetComponent<PackedSprite>();
				break;
			}
		}
		else
		{
			switch(mChefType)
			{
			case ChefType.Sushi:
				mLeftArmSprite = mSprite.transform.FindChild("ChefLeftArm").gameObject.GetComponent<PackedSprite>();
				mRightArmSprite = mSprite.transform.FindChild("ChefRightArm").gameObject.GetComponent<PackedSprite>();
				mLeftLegSprite = mSprite.transform.FindChild("ChefLeftLeg").gameObject.GetComponent<PackedSprite>();
				mRightLegSprite = mSprite.transform.FindChild("ChefRightLeg").gameObject.GetComponent<PackedSprite>();
				break;
			case ChefType.Teppan:
				mLeftArmSprite = mSprite.transform.FindChild("TeppanLeftArm").gameObject.GetComponent<PackedSprite>();
				mRightArmSprite = mSprite.transform.FindChild("TeppanRightArm").gameObject.GetComponent<PackedSprite>();
				mLeftLegSprite = mSprite.transform.FindChild("TeppanLeftLeg").gameObject.GetComponent<PackedSprite>();
				mRightLegSprite = mSprite.transform.FindChild("TeppanRightLeg").gameObject.GetComponent<PackedSprite>();
				break;
			case ChefType.Waiter:
				mLeftArmSprite = mSprite.transform.FindChild("WaiterLeftArm").gameObject.GetComponent<PackedSprite>();
				mRightArmSprite = mSprite.transform.FindChild("WaiterRightArm").gameObject.GetComponent<PackedSprite>();
				mLeftLegSprite = mSprite.transform.FindChild("WaiterLeftLeg").gameObject.GetComponent<PackedSprite>();
				mRightLegSprite = mSprite.transform.FindChild("WaiterRightLeg").gameObject.GetComponent<PackedSprite>();
				break;
			}
		}
	}

	/// <summary>
	/// Runs ChefInit from Start, which Unity calls after this object's Awake has cached the sprites
	/// that ChooseMovementAnimation drives.
	/// </summary>
	void Start(){
		ChefInit();
	}

	void Update(){
		ChefUpdate();
	}

	public SushiCounterItem GetMakeSideItem(){ return sideitem; }

	/// <summary>
	/// Records the old state before switching; both are exposed through GetState and
	/// GetPreviousState.
	/// </summary>
	public void SetState(ChefState state){ myPreviousState = myState; myState = state; }
	public ChefState GetState(){ return myState; }
	public ChefState GetPreviousState(){ return myPreviousState; }

	/// <summary>
	/// Places the character on its idle node when one is named; an empty name leaves the scene
	/// position alone. It then resets, draws a standing pose for the current facing and registers
	/// with SushiManager. ChefReset here also drops the head of this type's queue if anything is
	/// already scheduled.
	/// </summary>
	private void ChefInit(){
		SushiManager myManager = SushiManager.instance;
		SushiInfo myInfo = SushiInfo.instance;
		SushiMovement myMover = SushiMovement.instance;

		string node_name = myInfo.GetChefInfo((int)mChefType).idlepos.node_name;
		if(node_name != string.Empty)
		{
			Vector3 idlepos = myMover.GetMoveNode(node_name);
			transform.position = idlepos;
			SetTargetPosition(idlepos);
		}
		ChefReset();
		ChooseMovementAnimation(false);
		myManager.addToChefs(this);
	}
	/// <summary>
	/// Replaces pos with whichever of the two waiter idle nodes is closer in the XY plane,
	/// comparing squared distances; ties go to LOC_WaiterIdle2. Example: pos (10,0) with nodes at
	/// (0,0) and (30,0) gives 100 against 400, so the first node wins.
	/// </summary>
	private void CalcIdlePos(ref Vector3 pos)
	{
		SushiMovement myMover = SushiMovement.instance;

		Vector3 idlepos1 = myMover.GetMoveNode("LOC_WaiterIdle1");
		Vector3 idlediff1 = pos - idlepos1;
		float dist1 = Mathf.Abs(idlediff1.x * idlediff1.x) + Mathf.Abs(idlediff1.y * idlediff1.y);
		Vector3 idlepos2 = myMover.GetMoveNode("LOC_WaiterIdle2");
		Vector3 idlediff2 = pos - idlepos2;
		float dist2 = Mathf.Abs(idlediff2.x * idlediff2.x) + Mathf.Abs(idlediff2.y * idlediff2.y);

		if(dist1 < dist2)
			pos = idlepos1;
		else
			pos = idlepos2;
	}
	/// <summary>
	/// Puts the character in idle and removes the head entry of its queue, which is the task just
	/// carried out, then refreshes the check marks. A task has to end through here, or the same
	/// entry is dispatched again on the next idle tick.
	/// </summary>
	private void SetIdleState(){
		SushiManager myManager = SushiManager.instance;
		SetState(ChefState.idle);
		if(getScheduleCount() != 0){
			SushiManager.SCHEDULEDEF schedule = getSchedule(0);
			deleteFromSchedule(schedule);
			myManager.UpdateCheckMarks(false);
		}
	}
	/// <summary>
	/// Ends a task: refills the work countdown, forgets the customer and returns to idle via
	/// SetIdleState. Hands, route and task fields are kept, so a route computed right after a reset
	/// is still walked.
	/// </summary>
	public void ChefReset(){
		speed = 60;
		mCurServing = null;
		SetIdleState();
	}
	/// <summary>
	/// Per-frame driver. The order is pause check, then movement, then the tick check, then one
	/// state action. So an action never runs while the character is still walking or in a frame
	/// where the clock did not tick.
	/// </summary>
	private void ChefUpdate(){
		GlobalData myGlobals = GlobalData.instance;
		SushiManager myManager = SushiManager.instance;
		SushiPrep myPrep = SushiPrep.instance;
		SushiInfo myInfo = SushiInfo.instance;
		SushiInit myInit = SushiInit.instance;
		SushiFood myFood = SushiFood.instance;
		SushiLevelDef myLevels = SushiLevelDef.instance;
		SushiMovement myMover = SushiMovement.instance;
		SushiTraining myTraining = SushiTraining.instance;
		GameGlobals myGlobalsScript = GameGlobals.instance;

		// While either pause flag is set the character neither moves nor acts, and its sprites are
		// frozen.
		if(myGlobals.getGamePause() || myGlobals.getPrepActive())
		{
			PauseAnimation(true);
			return;
		}
		PauseAnimation(false);

		//check if we are at our destination 
		if(!AtTargetLocation())
		{
			// Walking takes priority: the state action waits until the final waypoint is reached.
			MoveToTowardTarget();
			return;
		}
		string node_name;
		Vector3 node_position;
		// A zero tick count means the game clock did not advance this frame, so no countdown or
		// action runs.
		int ticks = myGlobals.getClockTicks();
		if(ticks == 0)
			return;

		//at destination, do something now!
		switch(myState)
		{
		// Arrived at the counter to make or collect a dish. Outside the topping case, a chef with
		// food in either hand, or with no free room for food, gives up with a getfood pose.
		// Otherwise it heads to makepos, switches to working and logs makefood as done.
		case ChefState.pickup_food:
			if(myInfo.JuiceGameActive){
				// A topping is not cooked but added to a held base: the chosen hand gets makefood
				// in its extra slot plus a spawned object. With empty hands, or no eligible hand,
				// the chef just stands; either way the task ends here.
				if(makefood.topping){
					if(left_hand != null || right_hand != null){
						bool found = false;
						// First preference is a hand whose base accepts toppings, whose extra slot
						// is free and whose pairing CheckFoodCombination accepts, left before
						// right. Example: left could take a topping but its pairing is rejected
						// while right pairs correctly, so the topping goes right.
						if(!found && left_hand != null && 
							left_hand.can_add_topping && 
							left_hand_extra == null && 
							myManager.CheckFoodCombination(left_hand_item.mFood.name, (int)left_hand_item.processed, makefood.name)){
							left_hand_extra = makefood;
							myFood.GenerateHeldFood(this, "Left", makefood.name, makefood.topping);
							SetAnimationAngle(left_dir);
							ChefAnimation(ChefAnim.getfood, null);
							myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickupfood));
							found = true;
						}
						if(!found && right_hand != null && 
							right_hand.can_add_topping && 
							right_hand_extra == null &&
							myManager.CheckFoodCombination(right_hand_item.mFood.name, (int)right_hand_item.processed, makefood.name)){
							right_hand_extra = makefood;
							myFood.GenerateHeldFood(this, "Right", makefood.name, makefood.topping);
							SetAnimationAngle(left_dir);
							ChefAnimation(ChefAnim.getfood, null);
							myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickupfood));
							found = true;
						}
						// Fallback when no hand forms an accepted pairing: the topping still goes
						// onto the first hand able to take one, left before right.
						if(!found && left_hand != null && left_hand.can_add_topping && left_hand_extra == null){
							left_hand_extra = makefood;
							myFood.GenerateHeldFood(this, "Left", makefood.name, makefood.topping);
							SetAnimationAngle(left_dir);
							ChefAnimation(ChefAnim.getfood, null);
							myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickupfood));
							found = true;
						}
						if(!found && right_hand != null && right_hand.can_add_topping && right_hand_extra == null){
							right_hand_extra = makefood;
							myFood.GenerateHeldFood(this, "Right", makefood.name, makefood.topping);
							SetAnimationAngle(left_dir);
							ChefAnimation(ChefAnim.getfood, null);
							myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickupfood));
							found = true;
						}
						if(!found){
							ChooseMovementAnimation(false);
						}
					}
					else {
						ChooseMovementAnimation(false);
					}
					ChefReset();
				}
				else{
					if(left_hand != null || 
						right_hand != null || 
						!myManager.AnyRoomForFood()){
						SetAnimationAngle(left_dir);
						ChefAnimation(ChefAnim.getfood, null);
						ChefReset();
					}
					else{
						// Juice mode routes to makepos using its node_id as route id; the normal
						// game below always uses route 0.
						SushiChef.CHEFDEF myChefInfo = myInfo.GetChefInfo((int)mChefType);
						node_name = myChefInfo.makepos.node_name;
						node_position = myMover.GetMoveNode(node_name);
						CalculateRouteToTarget(gameObject.transform.position, node_position, myChefInfo.makepos.node_id);
						SetState(ChefState.working);
						myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.makefood));
					}
				}
			}
			else
			{
				if(left_hand != null || 
					right_hand != null || 
					!myManager.AnyRoomForFood()){
					SetAnimationAngle(left_dir);
					ChefAnimation(ChefAnim.getfood, null);
					ChefReset();
				}
				else
				{
					// When the current level's definition sets reduce_food, the counter's
					// remaining servings drop by one as the chef starts making.
					SushiManager.GENINFODEF genInfoDef = myLevels.GetLevelInfo(myInit.GetCurrentLevel());
					if(genInfoDef.reduce_food){
						makefood.servings -= 1;
					}

					node_name = myInfo.GetChefInfo((int)mChefType).makepos.node_name;
					node_position = myMover.GetMoveNode(node_name);
					CalculateRouteToTarget(gameObject.transform.position, node_position, 0);
					SetState(ChefState.working);
					myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.makefood));
				}
			}
			myManager.UpdateCheckMarks(false);
			break;
		// Counts speed down by the elapsed ticks each update while playing the work pose; e.g. 60
		// at 3 ticks per update lasts 20 updates. At zero or below, the sound stops and the dish
		// is flagged ready. ChefReset then both refills the countdown and drops the finished task
		// from the queue.
		case ChefState.working:
			if(speed > 0)
			{
				SetAnimationAngle(left_dir);
				if(active_chop == null)
				{
					if(myInfo.JuiceGameActive){
						active_chop = GameAudio.instance.Play2DSound("Blender", 1.0f);
					}
					else {
						active_chop = GameAudio.instance.Play2DSound("Chopping", 1.0f);
					}
					Debug.Log("Start Chop - " + active_chop);
				}
				ChefAnimation(ChefAnim.keepworking, null);
				speed -= ticks;

			}
			else
			{
				if(active_chop != null)
				{
					Debug.Log("Stop Chop - " + active_chop);
					GameAudio.instance.StopSound(active_chop);
					active_chop = null;
				}
				myManager.FlagFoodAsReady(makefood);
				ChefReset();
				// The stop pose is drawn after ChefReset, which leaves face_direction at left_dir,
				// so the chef stands facing left.
				ChefAnimation(ChefAnim.stopworking, null);
				GameAudio.instance.Play2DSound("Beep2", 1.0f);
			}
			break;
		// Puts pickfood into the first free hand, left before right, spawns the held object, tells
		// SushiManager which item was taken and logs the pickup. Facing depends on chef type, mode
		// and whether the food is a side.
		case ChefState.picking:
			if(left_hand == null)
			{
				if(mChefType == ChefType.Teppan || mChefType == ChefType.Waiter)
				{
					if(myInfo.JuiceGameActive){
						SetAnimationAngle(down_dir);
					}
					else 
						SetAnimationAngle(right_dir);
				}
				else
				{
					if(pickfood.side)
						SetAnimationAngle(down_dir);
					else
						SetAnimationAngle(left_dir);
				}
				left_hand = pickfood;
				myFood.GenerateHeldFood(this, "Left", pickfood.name, pickfood.topping);
				myManager.PickupFood(pickfood, pickitem);
				ChefAnimation(ChefAnim.getfood, null);
				myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickupfood));
			}
			else if(right_hand == null)
			{
				if(mChefType == ChefType.Teppan || mChefType == ChefType.Waiter)
				{
					SetAnimationAngle(right_dir);
				}
				else
				{
					if(pickfood.side)
						SetAnimationAngle(down_dir);
					else
						SetAnimationAngle(left_dir);
				}
				right_hand = pickfood;
				myFood.GenerateHeldFood(this, "Right", pickfood.name, pickfood.topping);
				myManager.PickupFood(pickfood, pickitem);
				ChefAnimation(ChefAnim.getfood, null);
				myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickupfood));
			}
			else if(pickitem != null)
				pickitem.clickable = true;
			ChooseMovementAnimation(false);
			ChefReset();
			myManager.UpdateCheckMarks(false);
			break;
		// Hands the held dish to mCurServing if AcceptFoodItem takes it. The customer starts
		// eating and the level counter for the dish rises. In juice mode a topping is counted too,
		// and so is the appliance when the first shopping item was processed. Otherwise the chef
		// only stands.
		case ChefState.feeding:
			if(!myInfo.JuiceGameActive && (mChefType == ChefType.Teppan || mChefType == ChefType.Waiter))
			{
				SetAnimationAngle(right_dir);
			}
			else
				SetAnimationAngle(left_dir);
			if(mCurServing != null && mCurServing.AcceptFoodItem(this))
			{
				ChefAnimation(ChefAnim.givefood, mCurServing);
				mCurServing.StartEat();
				myLevels.UpdateStatus(myInit.GetCurrentLevel(), mCurServing.mFood.name, 1);
				if(myInfo.JuiceGameActive){
					if(mCurServing.mTopping != string.Empty){
						myLevels.UpdateStatus(myInit.GetCurrentLevel(), mCurServing.mTopping, 1);
					}
					// Maps the dish name to an appliance counter: the listed fruits count toward
					// Blender, Donuts toward Oven, and any other name toward neither.
					if(mCurServing.GetShoppingItem(0).process != SushiInfo.FOODPROCESS.none){
						switch(mCurServing.mFood.name){
						case "Orange":
						case "Strawberry":
						case "Apple":
						case "Grape":
						case "Pineapple":
							myLevels.UpdateStatus(myInit.GetCurrentLevel(), "Blender", 1);
							break;
						case "Donuts":
							myLevels.UpdateStatus(myInit.GetCurrentLevel(), "Oven", 1);
							break;
						}
					}
				}
				myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.deliverfood));
				mCurServing.RemoveShoppingItem();
			}
			else
			{
				ChooseMovementAnimation(false);
			}
			ChefReset();

			// A waiter in the normal game heads back to the nearer idle node when nothing else is
			// queued; the count is read after ChefReset, which already removed this task.
			if(!myInfo.JuiceGameActive && mChefType == ChefType.Waiter){
				if(myManager.getWaiterScheduleCount() == 0){
					Vector3 idlepos = this.transform.position;
					CalcIdlePos(ref idlepos);
					CalculateRouteToTarget(this.transform.position, idlepos, 4);
				}
			}
			myManager.UpdateCheckMarks(false);
			break;
		// Faces up and opens the prep list for prepfood; SetIdleState is used instead of
		// ChefReset, so the work countdown and customer are left as they were.
		case ChefState.initprep:
			SetAnimationAngle(up_dir);
			ChefAnimation(ChefAnim.startprepare, null);
			myPrep.InitPrepList(this, prepfood);
			SetIdleState();
			myManager.UpdateCheckMarks(false);
			break;
		// Throws away everything held in both hands, toppings included, and counts one Trash for
		// the level.
		case ChefState.trashing:
			SetAnimationAngle(right_dir);
			ChefAnimation(ChefAnim.trashfood, null);
			EmptyHands("Both");
			myLevels.UpdateStatus(myInit.GetCurrentLevel(), "Trash", 1u);
			myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.trashfood));
			ChefReset();
			myManager.UpdateCheckMarks(false);
			break;
		// Visiting a processor. If it is free, at most one hand is loaded into it. If it is busy
		// and finished, its output is retrieved; if busy and unfinished, the chef only plays the
		// pose. The pose is hot-food facing down for a toaster and cold-food facing right
		// otherwise.
		case ChefState.processing:
			bool myTransfer = false;
			if(!processfood.ProcessorInUse())
			{
				// A hand qualifies when its food can be processed, has not been processed yet and
				// CheckProccessing accepts it for this processor. The first two passes also need
				// CheckFoodCombination to accept the base with its topping, or with no topping.
				if(left_hand != null && left_hand.can_process && left_hand_item.processed == SushiInfo.FOODPROCESS.none)
				{
					if(myManager.CheckProccessing(processfood, left_hand))
					{
						if(left_hand_extra != null){
							if(myManager.CheckFoodCombination(left_hand.name, 1, left_hand_extra.name)){
								processfood.TransferFoodToProcessor(this, "Left");
								myTransfer = true;
							}
						}
						else if(myManager.CheckFoodCombination(left_hand.name, 1, "")){
							processfood.TransferFoodToProcessor(this, "Left");
							myTransfer = true;
						}
					}
					if(myTransfer)
					{
						// The hand fields are cleared without destroying the item objects, unlike
						// EmptyHands. The processor is given juice_process_food_time ticks and,
						// outside the tutorial, the appliance is marked as used.
						left_hand = null;
						left_hand_extra = null;
						left_hand_item = null;
						left_hand_extra_item = null;
						processfood.SetItemTime(juice_process_food_time);
						GameAudio.instance.PlayProcessSound(processfood.toaster);
						if(!myTraining.getTutorialMode()){
							if(processfood.toaster)
								myTraining.SetToasterUsed();
							else
								myTraining.SetBlenderUsed();
						}
					}
				}
				if(!myTransfer)
				{
					if(right_hand != null && right_hand.can_process && right_hand_item.processed == SushiInfo.FOODPROCESS.none)
					{
						if(myManager.CheckProccessing(processfood, right_hand))
						{
							if(right_hand_extra != null){
								if(myManager.CheckFoodCombination(right_hand.name, 1, right_hand_extra.name)){
									processfood.TransferFoodToProcessor(this, "Right");
									myTransfer = true;
								}
							}
							else if(myManager.CheckFoodCombination(right_hand.name, 1, "")){
								processfood.TransferFoodToProcessor(this, "Right");
								myTransfer = true;
							}
						}
						if(myTransfer)
						{
							right_hand = null;
							right_hand_extra = null;
							right_hand_item = null;
							right_hand_extra_item = null;
							processfood.SetItemTime(juice_process_food_time);
							GameAudio.instance.PlayProcessSound(processfood.toaster);
							if(!myTraining.getTutorialMode()){
								if(processfood.toaster)
									myTraining.SetToasterUsed();
								else
									myTraining.SetBlenderUsed();
							}
						}
					}
				}
				// The last two passes drop the pairing check, so a qualifying hand is loaded even
				// when its pairing is rejected; the pairing only decides which hand goes first.
				// Example: left rejected and right accepted loads right; both rejected loads left.
				if(!myTransfer)
				{
					if(left_hand != null && left_hand.can_process && left_hand_item.processed == SushiInfo.FOODPROCESS.none && 
						myManager.CheckProccessing(processfood, left_hand))
					{
						processfood.TransferFoodToProcessor(this, "Left");
						left_hand = null;
						left_hand_extra = null;
						left_hand_item = null;
						left_hand_extra_item = null;
						processfood.SetItemTime(juice_process_food_time);
						GameAudio.instance.PlayProcessSound(processfood.toaster);
						if(!myTraining.getTutorialMode()){
							if(processfood.toaster)
								myTraining.SetToasterUsed();
							else
								myTraining.SetBlenderUsed();
						}
						myTransfer = true;
					}
				}
				if(!myTransfer)
				{
					if(right_hand != null && right_hand.can_process && right_hand_item.processed == SushiInfo.FOODPROCESS.none && 
						myManager.CheckProccessing(processfood, right_hand))
					{
						processfood.TransferFoodToProcessor(this, "Right");
						right_hand = null;
						right_hand_extra = null;
						right_hand_item = null;
						right_hand_extra_item = null;
						processfood.SetItemTime(juice_process_food_time);
						GameAudio.instance.PlayProcessSound(processfood.toaster);
						if(!myTraining.getTutorialMode()){
							if(processfood.toaster)
								myTraining.SetToasterUsed();
							else
								myTraining.SetBlenderUsed();
						}
					}
				}
				// The processfood task is logged whenever the processor was free, even if no hand
				// was loaded.
				myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.processfood));
			}
			else if(processfood.ProcessorFinished())
			{
				processfood.RetrieveFoodFromProcessor(this);
			}
			if(processfood.toaster)
			{
				SetAnimationAngle(down_dir);
				ChefAnimation(ChefAnim.processhotfood, null);

			}
			else
			{
				SetAnimationAngle(right_dir);
				ChefAnimation(ChefAnim.processcoldfood, null);
			}
			ChefReset();
			myManager.UpdateCheckMarks(false);
			break;
		// Gives a drink to mCurServing, facing left for a teppan seat and right otherwise; the
		// Unity object test treats a destroyed customer as absent. A delivered drink adds 25
		// patience and counts as DessertTea or Tea, plus CombinedTea.
		case ChefState.drinking:
			if (mCurServing)
			{
				if (mCurServing.Get_mSeatId().teppan)
				{
					SetAnimationAngle(left_dir);
				}
				else
				{
					SetAnimationAngle(right_dir);
				}
				bool drinking = DeliverDrink();
				if(drinking){
					mCurServing.BoostPatience(25);
					if (mCurServing.Get_mSeatId().teppan)
					{
						myLevels.UpdateStatus(myInit.GetCurrentLevel(), "DessertTea", 1u);
						myLevels.UpdateStatus(myInit.GetCurrentLevel(), "CombinedTea", 1u);
					}
					else
					{
						myLevels.UpdateStatus(myInit.GetCurrentLevel(), "Tea", 1u);
						myLevels.UpdateStatus(myInit.GetCurrentLevel(), "CombinedTea", 1u);
					}
					myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.delivertea));
				}
			}
			ChooseMovementAnimation(false);
			ChefReset();
			if(!myInfo.JuiceGameActive && mChefType == ChefType.Waiter){
				if(myManager.getWaiterScheduleCount() == 0){
					Vector3 idlepos = this.transform.position;
					CalcIdlePos(ref idlepos);
					// After the task a normal-game waiter with an empty queue returns to its
					// nearer idle node, using route 6 if any customer is waiting and route 4
					// otherwise.
					if(myManager.AnyoneWaiting()){
						CalculateRouteToTarget(this.transform.position, idlepos, 6);
					} else {
						CalculateRouteToTarget(this.transform.position, idlepos, 4);
					}
				}
			}
			myManager.UpdateCheckMarks(false);
			break;
		// At a side-dish station. If a hand is free, the station's timer starts only when it is
		// not already running, that is at or below zero: 60 ticks in juice mode, 80 otherwise. The
		// task is closed with SetIdleState either way, but logged as makefood only when a hand was
		// free.
		case ChefState.makeside:
			if(myInfo.JuiceGameActive){
				SetAnimationAngle(down_dir);
			}
			else if(mChefType == ChefType.Teppan || mChefType == ChefType.Waiter)
			{
				SetAnimationAngle(right_dir);
			}
			else
				SetAnimationAngle(down_dir);
			ChooseMovementAnimation(false);
			if(left_hand == null || right_hand == null){
				if(sideitem.GetItemTime() <= 0){
					if(myInfo.JuiceGameActive){
						sideitem.SetItemTime(juice_make_food_time);
					}
					else {
						sideitem.SetItemTime(make_food_time);
					}
				}
				myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.makefood));
			}
			SetIdleState();
			myManager.UpdateCheckMarks(false);
			break;
		// Collects payment from mCurServing. It logs the tip task and moves the gift effect to the
		// menu position. It then turns patience into tip, awards it and sends the customer away
		// from the seat. Finally it counts a serving plus a per-colour serving named Serve
		// followed by the customer's colour string.
		case ChefState.tipping:
			if(!myInfo.JuiceGameActive && (mChefType == ChefType.Teppan || mChefType == ChefType.Waiter))
			{
				SetAnimationAngle(right_dir);
			}
			else
				SetAnimationAngle(left_dir);
			if(mCurServing != null)
			{
				myManager.addToCompletedTasks((int)mChefType, new SushiManager.COMPLETEDDEF(SushiManager.ScheduleType.pickuptip));
				SushiMenu myMenu = mCurServing.mMenu;
				int level = myInit.GetCurrentLevel();
				myManager.SetGiftPosition(myMenu.transform.localPosition);
				mCurServing.AddPatienceToTip();
				mCurServing.AwardTip();
				mCurServing.leaveGame(SushiCustomer.LeaveType.onseat, false);
				myLevels.UpdateStatus(level, "Servings", 1u);
				myLevels.UpdateStatus(level, "Serve"+mCurServing.Get_mColor(), 1u);
			}
			ChooseMovementAnimation(false);
			ChefReset();

			if(!myInfo.JuiceGameActive && mChefType == ChefType.Waiter){
				if(myManager.getWaiterScheduleCount() == 0){
					Vector3 idlepos = this.transform.position;
					CalcIdlePos(ref idlepos);
					CalculateRouteToTarget(this.transform.position, idlepos, 4);
				}
			}
			myManager.UpdateCheckMarks(false);
			break;
		// With a queued task, dispatch it by storing its data, choosing a route and switching
		// state; the entry itself stays at the head of the queue. With nothing queued, run the
		// idle flourishes.
		case ChefState.idle:
			SushiStore myStore = SushiStore.instance;
			if(getScheduleCount() != 0)
			{
				SushiManager.SCHEDULEDEF schedule;
				schedule = getSchedule(0);

				// A pickup from a counter with no servings left is rewritten in place as makefood,
				// and the change stays on the queued entry.
				if(schedule.type == SushiManager.ScheduleType.pickupfood)
				{
					if(schedule.counter != null)
					{
						if(schedule.counter.mFood.servings == 0){
							schedule.type = SushiManager.ScheduleType.makefood;
						}
					}
				}
				switch(schedule.type)
				{
				case SushiManager.ScheduleType.makefood:
					SushiManager.FOODDEF counter_food = schedule.counter.mFood;
					// No servings: a side sends the chef to its node to start it, and a waiter
					// fetching a sushi-type side uses its own sidepos. A main opens the prep list
					// in prep training when both hands are empty. Otherwise, in prep-hands
					// training the entry is dropped; with neither flag set nothing changes and the
					// entry is read again next tick.
					if(counter_food.servings == 0)
					{
						prepfood = counter_food;
						if(counter_food.side){
							if(mChefType == ChefType.Waiter && counter_food.cheftype == SushiChef.ChefType.Sushi){
								node_position = myMover.GetMoveNode(myInfo.GetChefInfo((int)mChefType).sidepos.node_name);
							} else{
								node_position = myMover.GetMoveNode(counter_food.node_name);
							}
							if(mChefType == ChefType.Teppan)
							{
								if(myInfo.JuiceGameActive){
									CalculateRouteToTarget(this.transform.position, node_position, 0);
								}
								else {
									CalculateRouteToTarget(this.transform.position, node_position, 5);
								}
							}
							else if(mChefType == ChefType.Waiter)
							{
								CalculateRouteToTarget(this.transform.position, node_position, 4);
							}
							else
							{
								CalculateRouteToTarget(this.transform.position, node_position, 0);
							}
							SetState(ChefState.makeside);
							sideitem = schedule.counter;
						}
						else{
							if(myGlobalsScript.GetSushiPrepTraining() &&
								left_hand == null && right_hand == null){
								SetState(ChefState.initprep);
								ChefMove(ChefAnim.startprepare, null);
							}
							else if(myGlobalsScript.GetSushiPrepHandsTraining()){
								SetIdleState();
								myManager.UpdateCheckMarks(false);
							} 
						}
					}
					else
					{
						// Servings remain: update the store text outside the tutorial, then either
						// start the side station or walk the counter's own node_path to collect a
						// main in pickup_food.
						if(!myTraining.getTutorialMode())
							myStore.updateTextDisplay(counter_food);
						makefood = counter_food;
						if(counter_food.side)
						{
							node_position = myMover.GetMoveNode(counter_food.node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 0);
							SetState(ChefState.makeside);
							sideitem = schedule.counter;
						}
						else
						{
							node_position = myMover.GetMoveNode(counter_food.node_name);
							CalculateRouteToTarget(this.transform.position, node_position, counter_food.node_path);
							SetState(ChefState.pickup_food);
						}
					}
					break;
				// Picking up either a loose item (schedule.food) or from a counter
				// (schedule.counter). Sides go to the food's own node, or to the waiter's sidepos
				// for a sushi-type side, and mains go to mainoff via its node_id. pickitem is set
				// only for loose items, so picking can make it clickable again.
				case SushiManager.ScheduleType.pickupfood:
					SetState(ChefState.picking);
					if(schedule.food != null){
						if(schedule.food.mFood.side)
						{
							if(mChefType == ChefType.Waiter && schedule.food.mFood.cheftype == SushiChef.ChefType.Sushi){
								node_position = myMover.GetMoveNode(myInfo.GetChefInfo((int)mChefType).sidepos.node_name);
							} else{
								node_position = myMover.GetMoveNode(schedule.food.mFood.node_name);
							}
							CalculateRouteToTarget(this.transform.position, node_position, 0);
						}
						else
						{
							SushiChef.CHEFDEF myChefInfo = myInfo.GetChefInfo((int)mChefType);
							node_name = myChefInfo.mainoff.node_name;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, myChefInfo.mainoff.node_id);
						}
						pickfood = schedule.food.mFood;
						pickitem = schedule.food;
					}
					else{
						if(schedule.counter.mFood.side)
						{
							if(mChefType == ChefType.Waiter && schedule.counter.mFood.cheftype == SushiChef.ChefType.Sushi){
								node_position = myMover.GetMoveNode(myInfo.GetChefInfo((int)mChefType).sidepos.node_name);
								CalculateRouteToTarget(this.transform.position, node_position, 4);
							}else if(schedule.counter.mFood.cheftype == SushiChef.ChefType.Teppan ){
								node_position = myMover.GetMoveNode(schedule.counter.mFood.node_name);
								if(myInfo.JuiceGameActive){
									CalculateRouteToTarget(this.transform.position, node_position, 0);
								}
								else {
									CalculateRouteToTarget(this.transform.position, node_position, 5);
								}
							} else if(schedule.counter.mFood.cheftype == SushiChef.ChefType.Waiter ){
								node_position = myMover.GetMoveNode(schedule.counter.mFood.node_name);
								CalculateRouteToTarget(this.transform.position, node_position, 4);
							}else {
								node_position = myMover.GetMoveNode(schedule.counter.mFood.node_name);
								CalculateRouteToTarget(this.transform.position, node_position, 0);
							}
						}
						else
						{
							SushiChef.CHEFDEF myChefInfo = myInfo.GetChefInfo((int)mChefType);
							node_name = myChefInfo.mainoff.node_name;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, myChefInfo.mainoff.node_id);
						}
						pickfood = schedule.counter.mFood;
						pickitem = null;
					}
					break;
				// Delivery takes its destination node from the customer's chair. Waiters walk
				// route 4 to Track4 nodes. Other chefs go to LOC_Customer plus the chair id for
				// normal seats or in juice mode, and a chef serving a teppan seat uses Track5
				// nodes on route 5.
				case SushiManager.ScheduleType.deliverfood:
					mCurServing = schedule.customer;
					
					// A destroyed customer tests false here; the entry is then dropped and the
					// chef stays idle.
					if((bool)mCurServing)
					{
						SetState(ChefState.feeding);
						if(mChefType == ChefType.Waiter)
						{
							if(!mCurServing.mTeppan)
							{
								// Node names append two digits of node_number, tens then ones.
								// Example: chair_id 5 gives 6 + 5 - 1 = 10, so Track4_10; chair_id
								// 2 gives 7, so Track4_07.
								int node_number = 6 + mCurServing.Get_mSeatId().chair_id - 1;
								node_name = "Track4_" + node_number /10 + node_number %10;
								node_position = myMover.GetMoveNode(node_name);
								CalculateRouteToTarget(this.transform.position, node_position, 4);
							}
							else
							{
								// For a waiter, teppan seats map straight from the chair: chair_id
								// 3 gives 2, so Track4_02.
								int node_number = mCurServing.Get_mSeatId().chair_id - 1;
								node_name = "Track4_" + node_number /10 + node_number %10;
								node_position = myMover.GetMoveNode(node_name);
								CalculateRouteToTarget(this.transform.position, node_position, 4);
							}
						}
						else if(myInfo.JuiceGameActive || !mCurServing.mTeppan)
						{
							node_name = "LOC_Customer" + mCurServing.Get_mSeatId().chair_id;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 0);
						}
						else 
						{
							// Teppan seat chairs are offset by 6: chair_id 8 gives 2, so
							// Track5_02.
							int node_number = mCurServing.Get_mSeatId().chair_id - 6;
							node_name = "Track5_" + node_number /10 + node_number %10;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 5);
						}
					}
					else
					{
						Debug.Log("Customer gone? Return to Idle\n");
						SetIdleState();
					}
					break;
				case SushiManager.ScheduleType.trashfood:
					{
						SetState(ChefState.trashing);
						node_name = myInfo.GetChefInfo((int)mChefType).trashoff.node_name;
						node_position = myMover.GetMoveNode(node_name);
						switch(mChefType){
						case ChefType.Teppan:
							if(myInfo.JuiceGameActive){
								CalculateRouteToTarget(this.transform.position, node_position, 0);
							}
							else {
								CalculateRouteToTarget(this.transform.position, node_position, 5);
							}
							break;
						case ChefType.Waiter:
							CalculateRouteToTarget(this.transform.position, node_position, 4);
							break;
						default:
							CalculateRouteToTarget(this.transform.position, node_position, 0);
							break;
						}
					}
					break;
				// Tea goes along Track4 for non-teppan seats and for teppan seats in the normal
				// game; juice-mode teppan seats use LOC_Customer. When the customer is null the
				// entry is dropped at once, and an idle normal-game waiter returns to the nearer
				// idle node.
				case SushiManager.ScheduleType.delivertea:
					mCurServing = schedule.customer;
					if(mCurServing != null){
						SetState(ChefState.drinking);
						if(!mCurServing.mTeppan)
						{
							int node_number = 6 + mCurServing.Get_mSeatId().chair_id - 1;
							node_name = "Track4_" + node_number /10 + node_number %10;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 4);
						}
						else if(myInfo.JuiceGameActive)
						{
							node_name = "LOC_Customer" + mCurServing.Get_mSeatId().chair_id;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 0);
						}
						else {
							// Teppan seat chairs are offset by 6 here, so chair_id 7 gives
							// Track4_01, and route 6 is used while anyone is waiting.
							int node_number = mCurServing.Get_mSeatId().chair_id - 6;
							node_name = "Track4_" + node_number /10 + node_number %10;
							node_position = myMover.GetMoveNode(node_name);
							if(myManager.AnyoneWaiting()){
								CalculateRouteToTarget(this.transform.position, node_position, 6);
							} else {
								CalculateRouteToTarget(this.transform.position, node_position, 4);
							}
						}
					}
					else{
						SetIdleState();
						myManager.UpdateCheckMarks(false);

						if(!myInfo.JuiceGameActive && mChefType == ChefType.Waiter){
							if(myManager.getWaiterScheduleCount() == 0){
								Vector3 tempry = this.transform.position;
								CalcIdlePos(ref tempry);
								CalculateRouteToTarget(this.transform.position, tempry, 4);
							}
						}
					}
					break;
				// Processing goes to LOC_Toaster for a toaster processor and to LOC_IceMachine for
				// any other.
				case SushiManager.ScheduleType.processfood:
					SetState(ChefState.processing);
					if(schedule.processor.toaster)
						node_name = "LOC_Toaster";
					else
						node_name = "LOC_IceMachine";
					node_position = myMover.GetMoveNode(node_name);
					CalculateRouteToTarget(this.transform.position, node_position, 0);
					processfood = schedule.processor;
					break;
				// Tip pickup uses the same node choice as delivery.
				case SushiManager.ScheduleType.pickuptip:
					mCurServing = schedule.customer;
					SetState(ChefState.tipping);
					if(mChefType == ChefType.Waiter)
					{
						if(!mCurServing.mTeppan)
						{
							int node_number = 6 + mCurServing.Get_mSeatId().chair_id - 1;
							node_name = "Track4_" + node_number /10 + node_number %10;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 4);
						}
						else {
							int node_number = mCurServing.Get_mSeatId().chair_id - 1;
							node_name = "Track4_" + node_number /10 + node_number %10;
							node_position = myMover.GetMoveNode(node_name);
							CalculateRouteToTarget(this.transform.position, node_position, 4);
						}
					}
					else if(myInfo.JuiceGameActive || !mCurServing.mTeppan)
					{
						node_name = "LOC_Customer" + mCurServing.Get_mSeatId().chair_id;
						node_position = myMover.GetMoveNode(node_name);
						CalculateRouteToTarget(this.transform.position, node_position, 0);
					}
					else 
					{
						int node_number = mCurServing.Get_mSeatId().chair_id - 6;
						node_name = "Track5_" + node_number /10 + node_number %10;
						node_position = myMover.GetMoveNode(node_name);
						CalculateRouteToTarget(this.transform.position, node_position, 5);
					}
					break;
				}
			}
			else
			{
				// In juice mode the teppan chef, and in the normal game the sushi chef, counts
				// wave_time down and waves on expiry if both hands are empty. The timer restarts
				// either way at 80 plus Random.Range(0, 40), an integer from 80 to 119.
				if(myInfo.JuiceGameActive){
					if(mChefType == ChefType.Teppan && wave_time != 0){
						wave_time -= ticks;
						if(wave_time <= 0){
							if(left_hand == null && right_hand == null){
								SetAnimationAngle(down_dir);
								ChefAnimation(ChefAnim.wave, null);
							}
							wave_time = 80 + UnityEngine.Random.Range(0, 40);
						}
					}
				} 
				else {
					if(mChefType == ChefType.Sushi && wave_time != 0){
						wave_time -= ticks;
						if(wave_time <= 0){
							if(left_hand == null && right_hand == null){
								SetAnimationAngle(down_dir);
								ChefAnimation(ChefAnim.wave, null);
							}
							wave_time = 80 + UnityEngine.Random.Range(0, 40);
						}
					}
				}
				// A normal-game waiter with an empty queue stands facing right.
				if(!myInfo.JuiceGameActive && mChefType == ChefType.Waiter)
				{
					SetAnimationAngle(right_dir);
					ChooseMovementAnimation(false);					
				}
			}
			break;
		}
	}

	/// <summary>
	/// Length of this character's own queue in SushiManager; 0 for type_count.
	/// </summary>
	public int getScheduleCount(){
		SushiManager myManager = SushiManager.instance;
		int count = 0;
		switch(mChefType){
		case ChefType.Sushi:
			count = myManager.getSushiScheduleCount();
			break;
		case ChefType.Teppan:
			count = myManager.getTeppanScheduleCount();
			break;
		case ChefType.Waiter:
			count = myManager.getWaiterScheduleCount();
			break;
		}
		return count;
	}

	/// <summary>
	/// Entry at index item of this character's queue, or null for type_count; the state machine
	/// only reads index 0.
	/// </summary>
	public SushiManager.SCHEDULEDEF getSchedule(int item){
		SushiManager myManager = SushiManager.instance;
		SushiManager.SCHEDULEDEF ret = null;
		switch(mChefType){
		case ChefType.Sushi:
			ret = myManager.getSushiSchedule(item);
			break;
		case ChefType.Teppan:
			ret = myManager.getTeppanSchedule(item);
			break;
		case ChefType.Waiter:
			ret = myManager.getWaiterSchedule(item);
			break;
		}
		return ret;
	}

	/// <summary>
	/// Removes a given entry from this character's queue; only SetIdleState calls it, to drop the
	/// finished head task.
	/// </summary>
	private void deleteFromSchedule(SushiManager.SCHEDULEDEF schedule){
		SushiManager myManager = SushiManager.instance;
		switch(mChefType){
		case ChefType.Sushi:
			myManager.deleteFromSushiSchedule(schedule);
			break;
		case ChefType.Teppan:
			myManager.deleteFromTeppanSchedule(schedule);
			break;
		case ChefType.Waiter:
			myManager.deleteFromWaiterSchedule(schedule);
			break;
		}
	}

	/// <summary>
	/// Drops held food for the hand named Left, Right or Both; any other string does nothing.
	/// Spawned objects are removed from SushiManager's food list and destroyed. Both base and
	/// topping slots are cleared even when no object existed.
	/// </summary>
	public void EmptyHands(string hand){
		SushiManager myManager = SushiManager.instance;
		if(hand == "Left" || hand == "Both"){
			if(left_hand_item != null){
				myManager.deleteFromFoodItems(left_hand_item);
				Destroy(left_hand_item.gameObject);
			}
			if(left_hand_extra_item != null){
				myManager.deleteFromFoodItems(left_hand_extra_item);
				Destroy(left_hand_extra_item.gameObject);
			}
			left_hand_item = null;
			left_hand_extra_item = null;
			left_hand = null;
			left_hand_extra = null;
		}
		if(hand == "Right" || hand == "Both"){
			if(right_hand_item != null){
				myManager.deleteFromFoodItems(right_hand_item);
				Destroy(right_hand_item.gameObject);
			}
			if(right_hand_extra_item != null){
				myManager.deleteFromFoodItems(right_hand_extra_item);
				Destroy(right_hand_extra_item.gameObject);
			}
			right_hand_item = null;
			right_hand_extra_item = null;
			right_hand = null;
			right_hand_extra = null;
		}
	}

	/// <summary>
	/// Removes one drink from the hands, left checked first, and reports whether it did. A drink is
	/// recognised by the food's cheftype: Waiter in the normal game, Teppan in juice mode. Example:
	/// left holds a dish and right a drink, so the right hand is emptied and true is returned.
	/// </summary>
	public bool DeliverDrink(){
		SushiManager myManager = SushiManager.instance;
		SushiInfo myInfo = SushiInfo.instance;
		bool droppedDrink = false;
		if(left_hand_item != null){
			if((!myInfo.JuiceGameActive && left_hand_item.mFood.cheftype == ChefType.Waiter) ||
				(myInfo.JuiceGameActive && left_hand_item.mFood.cheftype == ChefType.Teppan))
			{
				myManager.deleteFromFoodItems(left_hand_item);
				Destroy(left_hand_item.gameObject);
				left_hand_item = null;
				left_hand = null;
				droppedDrink = true;
			}
		}
		if(!droppedDrink && right_hand_item != null){
			if((!myInfo.JuiceGameActive && right_hand_item.mFood.cheftype == ChefType.Waiter) ||
				(myInfo.JuiceGameActive && right_hand_item.mFood.cheftype == ChefType.Teppan))
			{
				myManager.deleteFromFoodItems(right_hand_item);
				Destroy(right_hand_item.gameObject);
				right_hand_item = null;
				right_hand = null;
				droppedDrink = true;
			}
		}
		return droppedDrink;
	}

	/// <summary>
	/// True only when the character sits on target_position and no waypoint remains. The &amp;&amp;
	/// short-circuit means FollowRouteToTarget runs only once the current waypoint is reached. When
	/// it advances to the next one the result is false, so walking continues next frame.
	/// </summary>
	private bool AtTargetLocation()
	{
		bool ret = false;
		if((Mathf.Approximately((target_position - transform.position).magnitude, 0f)
			&& !FollowRouteToTarget()))
			ret = true;
		return ret;
	}
	/// <summary>
	/// Steps toward target_position at 100 units per clock delta, e.g. 2 units when the delta is
	/// 0.02. It snaps onto the target when closer than one step, so AtTargetLocation can see a zero
	/// distance. While walking, the juice-mode sushi chef and the normal-game teppan chef always
	/// face down; others face the direction of travel.
	/// </summary>
	private void MoveToTowardTarget()
	{
		GameClock myClock = GameClock.instance;
		SushiInfo myInfo = SushiInfo.instance;
		float speed = 100.0f;
		Vector3 direction = target_position - transform.position;
		float distance = speed * myClock.getClockDelta();

		if(direction.magnitude < distance)
		{
			transform.position = target_position;
		}
		else
		{
			if(myInfo.JuiceGameActive && mChefType == SushiChef.ChefType.Sushi
				|| !myInfo.JuiceGameActive && mChefType == SushiChef.ChefType.Teppan){
				SetAnimationAngle(down_dir);
			}
			else {
				SetAnimationAngle(Mathf.Atan2(direction.x, direction.y));
			}
			direction.Normalize();
			ChooseMovementAnimation(true);

			transform.position = transform.position + direction * distance;
		}
	}

	/// <summary>
	/// Sets up movement for a pose: startprepare, startwork and idle route to preparepos, workpos
	/// or idlepos on route 0. givefood sets a single target beside the customer, offset by
	/// chef_offset, without a route. Other values do nothing.
	/// </summary>
	private void ChefMove(ChefAnim anim, SushiCustomer customer){
		SushiInfo myInfo = SushiInfo.instance;
		SushiMovement myMover = SushiMovement.instance;

		string node_name;
		Vector3 node_position;
		SushiChef.CHEFDEF	mDef = myInfo.GetChefInfo((int)mChefType);

		switch(anim)
		{
		case ChefAnim.startprepare:
			node_name = mDef.preparepos.node_name;
			node_position = myMover.GetMoveNode(node_name);
			CalculateRouteToTarget(this.transform.position, node_position, 0);
			break;
		case ChefAnim.startwork:
			node_name = mDef.workpos.node_name;
			node_position = myMover.GetMoveNode(node_name);
			CalculateRouteToTarget(this.transform.position, node_position, 0);
			break;
		case ChefAnim.givefood:
			if(mChefType == ChefType.Teppan) {
				Vector3 vec = transform.position;
				vec.x = customer.transform.position.x - chef_offset;
				vec.y = customer.transform.position.y;
				SetTargetPosition(vec);
			}
			else
			{
				Vector3 vec = transform.position;
				vec.x = customer.transform.position.x + chef_offset;
				vec.y = customer.transform.position.y;
				SetTargetPosition(vec);
			}
			break;
		case ChefAnim.idle:
			node_name = mDef.idlepos.node_name;
			node_position = myMover.GetMoveNode(node_name);
			CalculateRouteToTarget(this.transform.position, node_position, 0);
			break;
		}
	}

	private void SetAnimationAngle(int direction)
	{
		face_direction = direction;
	}
	/// <summary>
	/// Converts Atan2(x, y), an angle measured from +Y toward +X, into a facing by 90-degree
	/// sectors centred on each axis. Examples: (1, 0) gives 90 degrees, right; (0, -1) gives 180,
	/// down; (-1, 0) gives -90, raised to 270, left.
	/// </summary>
	private void SetAnimationAngle(float radians)
	{
		const float RAD_DEG = (180.0f / Mathf.PI);
		//get degree angle
		float degrees = radians * RAD_DEG;
		if(degrees < 0)
			degrees += 360;

		if(degrees >= 315 || degrees < 45)
			face_direction = up_dir;
		else if(degrees >= 45 && degrees < 135)
			face_direction = right_dir;
		else if(degrees >= 135 && degrees < 225)
			face_direction = down_dir;
		else if(degrees >= 225 && degrees < 315)
			face_direction = left_dir;
	}
	/// <summary>
	/// Sets the standing or walking pose for face_direction: body, both legs walking or standing,
	/// and each arm holding when its hand has food, otherwise walking or standing. Clip names are
	/// the facing prefix plus _Walk, _Stand or _Hold. Held food is then repositioned to follow the
	/// new pose.
	/// </summary>
	private void ChooseMovementAnimation(bool walk)
	{
		SushiFood myFood = SushiFood.instance;

		switch(face_direction)
		{
		case up_dir:
			SafeStartAnimation(mSprite, "Back");
			if(walk)
			{
				SafeStartAnimation(mLeftLegSprite, "Back_Walk");
				SafeStartAnimation(mRightLegSprite, "Back_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftLegSprite, "Back_Stand");
				SafeStartAnimation(mRightLegSprite, "Back_Stand");
			}
			if(left_hand != null)
			{
				SafeStartAnimation(mLeftArmSprite, "Back_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mLeftArmSprite, "Back_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftArmSprite, "Back_Stand");
			}
			if(right_hand != null)
			{
				SafeStartAnimation(mRightArmSprite, "Back_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mRightArmSprite, "Back_Walk");
			}
			else 
			{
				SafeStartAnimation(mRightArmSprite, "Back_Stand");
			}
			break;
		case right_dir:
			SafeStartAnimation(mSprite, "Right");
			if(walk)
			{
				SafeStartAnimation(mLeftLegSprite, "Right_Walk");
				SafeStartAnimation(mRightLegSprite, "Right_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftLegSprite, "Right_Stand");
				SafeStartAnimation(mRightLegSprite, "Right_Stand");
			}
			if(left_hand != null)
			{
				SafeStartAnimation(mLeftArmSprite, "Right_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mLeftArmSprite, "Right_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftArmSprite, "Right_Stand");
			}
			if(right_hand != null)
			{
				SafeStartAnimation(mRightArmSprite, "Right_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mRightArmSprite, "Right_Walk");
			}
			else 
			{
				SafeStartAnimation(mRightArmSprite, "Right_Stand");
			}
			break;
		case down_dir:
			SafeStartAnimation(mSprite, "Front");
			if(walk)
			{
				SafeStartAnimation(mLeftLegSprite, "Front_Walk");
				SafeStartAnimation(mRightLegSprite, "Front_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftLegSprite, "Front_Stand");
				SafeStartAnimation(mRightLegSprite, "Front_Stand");
			}
			if(left_hand != null)
			{
				SafeStartAnimation(mLeftArmSprite, "Front_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mLeftArmSprite, "Front_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftArmSprite, "Front_Stand");
			}
			if(right_hand != null)
			{
				SafeStartAnimation(mRightArmSprite, "Front_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mRightArmSprite, "Front_Walk");
			}
			else 
			{
				SafeStartAnimation(mRightArmSprite, "Front_Stand");
			}
			break;
		case left_dir:
			SafeStartAnimation(mSprite, "Left");
			if(walk)
			{
				SafeStartAnimation(mLeftLegSprite, "Left_Walk");
				SafeStartAnimation(mRightLegSprite, "Left_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftLegSprite, "Left_Stand");
				SafeStartAnimation(mRightLegSprite, "Left_Stand");
			}
			if(left_hand != null)
			{
				SafeStartAnimation(mLeftArmSprite, "Left_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mLeftArmSprite, "Left_Walk");
			}
			else
			{
				SafeStartAnimation(mLeftArmSprite, "Left_Stand");
			}
			if(right_hand != null)
			{
				SafeStartAnimation(mRightArmSprite, "Left_Hold");
			}
			else if(walk)
			{
				SafeStartAnimation(mRightArmSprite, "Left_Walk");
			}
			else 
			{
				SafeStartAnimation(mRightArmSprite, "Left_Stand");
			}
			break;
		}
		myFood.UpdateFoodPosition(this);
	}
	/// <summary>
	/// Plays a fixed action pose and then repositions held food; startwork, idle and walk change no
	/// sprites.
	/// </summary>
	private void ChefAnimation(ChefAnim anim, SushiCustomer customer){
		SushiFood myFood = SushiFood.instance;
		SushiInfo myInfo = SushiInfo.instance;
		SushiManager myManager = SushiManager.instance;

		switch(anim)
		{
		case ChefAnim.startprepare:
			SafeStartAnimation(mSprite, "Back");
			SafeStartAnimation(mLeftLegSprite, "Back_Stand");
			SafeStartAnimation(mRightLegSprite, "Back_Stand");
			SafeStartAnimation(mLeftArmSprite, "Back_Stand");
			SafeStartAnimation(mRightArmSprite, "Back_Stand");
			break;
		case ChefAnim.startwork:
			break;
		case ChefAnim.keepworking:
			// In juice mode the work pose animates body and arms only, leaving the legs on their
			// previous clips.
			if(myInfo.JuiceGameActive){
				SafeStartAnimation(mSprite, "Work");
				SafeStartAnimation(mLeftArmSprite, "Work");
				SafeStartAnimation(mRightArmSprite, "Work");
			}
			else{
				SafeStartAnimation(mSprite, "Left");
				SafeStartAnimation(mLeftLegSprite, "Left_Stand");
				SafeStartAnimation(mRightLegSprite, "Left_Stand");
				SafeStartAnimation(mLeftArmSprite, "Left_Work");
				SafeStartAnimation(mRightArmSprite, "Left_Work");
			}
			break;
		case ChefAnim.stopworking:
		case ChefAnim.givefood:
		case ChefAnim.getfood:
		case ChefAnim.processcoldfood:
			// Shared hand-over pose: facing right gives the right-facing pose, and any other
			// facing, up and down included, gives the left-facing one. The exception is a
			// juice-mode sushi chef taking food when there is no free room, who faces front and
			// waves the right arm.
			if(myInfo.JuiceGameActive && 
				anim == ChefAnim.getfood && mChefType == ChefType.Sushi && !myManager.AnyRoomForFood()){
				SafeStartAnimation(mSprite, "Front");
				SafeStartAnimation(mLeftLegSprite, "Front_Stand");
				SafeStartAnimation(mRightLegSprite, "Front_Stand");
				SafeStartAnimation(mLeftArmSprite, "Front_Stand");
				SafeStartAnimation(mRightArmSprite, "Wave");
			} else if(face_direction == right_dir)
				{
					SafeStartAnimation(mSprite, "Right");
					SafeStartAnimation(mLeftLegSprite, "Right_Stand");
					SafeStartAnimation(mRightLegSprite, "Right_Stand");
					if(left_hand != null){
						SafeStartAnimation(mLeftArmSprite, "Right_Hold");
					}
					else{
						SafeStartAnimation(mLeftArmSprite, "Right_Stand");
					}
					if(right_hand != null){
						SafeStartAnimation(mRightArmSprite, "Right_Hold");
					}
					else{
						SafeStartAnimation(mRightArmSprite, "Right_Stand");
					}
				}
				else
				{
					SafeStartAnimation(mSprite, "Left");
					SafeStartAnimation(mLeftLegSprite, "Left_Stand");
					SafeStartAnimation(mRightLegSprite, "Left_Stand");
					if(left_hand != null){
						SafeStartAnimation(mLeftArmSprite, "Left_Hold");
					}
					else{
						SafeStartAnimation(mLeftArmSprite, "Left_Stand");
					}
					if(right_hand != null){
						SafeStartAnimation(mRightArmSprite, "Left_Hold");
					}
					else{
						SafeStartAnimation(mRightArmSprite, "Left_Stand");
					}
				}
			break;
		case ChefAnim.trashfood:
			SafeStartAnimation(mSprite, "Right");
			SafeStartAnimation(mLeftLegSprite, "Right_Stand");
			SafeStartAnimation(mRightLegSprite, "Right_Stand");
			SafeStartAnimation(mLeftArmSprite, "Right_Stand");
			SafeStartAnimation(mRightArmSprite, "Right_Stand");
			break;
		case ChefAnim.processhotfood:
			SafeStartAnimation(mSprite, "Front");
			SafeStartAnimation(mLeftLegSprite, "Front_Stand");
			SafeStartAnimation(mRightLegSprite, "Front_Stand");
			if(left_hand != null){
				SafeStartAnimation(mLeftArmSprite, "Front_Hold");
			}
			else{
				SafeStartAnimation(mLeftArmSprite, "Front_Stand");
			}
			if(right_hand != null){
				SafeStartAnimation(mRightArmSprite, "Front_Hold");
			}
			else{
				SafeStartAnimation(mRightArmSprite, "Front_Stand");
			}
			break;
		// The left arm waves only when its hand is empty; juice mode uses the Left_Wave clip, the
		// normal game Wave.
		case ChefAnim.wave:
			if(myInfo.JuiceGameActive){
				SafeStartAnimation(mSprite, "Front");
				SafeStartAnimation(mLeftLegSprite, "Front_Stand");
				SafeStartAnimation(mRightLegSprite, "Front_Stand");
				if(left_hand != null){
					SafeStartAnimation(mLeftArmSprite, "Front_Hold");
				}
				else{
					SafeStartAnimation(mLeftArmSprite, "Left_Wave");
				}
				if(right_hand != null){
					SafeStartAnimation(mRightArmSprite, "Front_Hold");
				}
				else{
					SafeStartAnimation(mRightArmSprite, "Front_Stand");
				}
			} else {
				SafeStartAnimation(mSprite, "Front");
				SafeStartAnimation(mLeftLegSprite, "Front_Stand");
				SafeStartAnimation(mRightLegSprite, "Front_Stand");
				if(left_hand != null){
					SafeStartAnimation(mLeftArmSprite, "Front_Hold");
				}
				else{
					SafeStartAnimation(mLeftArmSprite, "Wave");
				}
				if(right_hand != null){
					SafeStartAnimation(mRightArmSprite, "Front_Hold");
				}
				else{
					SafeStartAnimation(mRightArmSprite, "Front_Stand");
				}
			}
			break;
		case ChefAnim.idle:
			break;
		default:
			break;
		}
		myFood.UpdateFoodPosition(this);
	}
	/// <summary>
	/// Freezes or resumes all five sprites together, acting only when the requested flag differs
	/// from the last one applied.
	/// </summary>
	private void PauseAnimation(bool flag)
	{		
		if(bAnimPause != flag)
		{
			if(flag)
			{
				mSprite.PauseAnim();
				mLeftLegSprite.PauseAnim();
				mRightLegSprite.PauseAnim();
				mLeftArmSprite.PauseAnim();
				mRightArmSprite.PauseAnim();
			}
			else
			{
				mSprite.UnpauseAnim();
				mLeftLegSprite.UnpauseAnim();
				mRightLegSprite.UnpauseAnim();
				mLeftArmSprite.UnpauseAnim();
				mRightArmSprite.UnpauseAnim();
			}
			bAnimPause = flag;
		}
	}

	/// <summary>
	/// Skips sprites that were not found, so a limb without its child sprite simply stays
	/// unanimated.
	/// </summary>
	private void SafeStartAnimation(PackedSprite sprite, string name)
	{
		if(sprite != null)
		{
			sprite.DoAnim(name);
		}
	}

	private static Dictionary<string, int> cr = null;

	/// <summary>
	/// Sets a single target without touching node_route, so any remaining waypoints are still
	/// walked after it.
	/// </summary>
	private void SetTargetPosition(Vector3 position)
	{
		target_position = position;
	}

	/// <summary>
	/// Starts a new route. When start and end match in X and Y (the Vector2 cast ignores Z), the
	/// end itself becomes the target. Otherwise SushiMovement fills node_route for the given route
	/// id, and the first waypoint becomes the target and is removed from the list. That indexing
	/// needs at least one waypoint in node_route.
	/// </summary>
	private void CalculateRouteToTarget(Vector3 start_pos, Vector3 end_pos, int route_id)
	{
		SushiMovement myMover = SushiMovement.instance;

		if(Mathf.Approximately(((Vector2)(start_pos - end_pos)).sqrMagnitude, 0))
			target_position = end_pos;
		else
		{
			myMover.CalculateNodeRoute(start_pos, end_pos, route_id, node_route);
			target_position = node_route[0];
			node_route.RemoveAt(0);
		}
	}
	/// <summary>
	/// Advances to the next waypoint and returns true if any remain; returns false once node_route
	/// is empty.
	/// </summary>
	private bool FollowRouteToTarget()
	{
		bool ret = true;
		if(node_route.Count > 0)
		{
			target_position = node_route[0];
			node_route.RemoveAt(0);
		}
		else
			ret = false;
		return ret;
	}

	/// <summary>
	/// Accessors for the current facing and the four limb sprites.
	/// </summary>
	public int GetDirectionFacing()
	{
		return face_direction;
	}
	public PackedSprite GetLeftArmPtr()
	{
		return mLeftArmSprite;
	}
	public PackedSprite GetRightArmPtr()
	{
		return mRightArmSprite;
	}
	public PackedSprite GetLeftLegPtr()
	{
		return mLeftLegSprite;
	}
	public PackedSprite GetRightLegPtr()
	{
		return mRightLegSprite;
	}
	/// <summary>
	/// Leaves the chef standing and facing down.
	/// </summary>
	public void ResetFacingAfterPrep()
	{
		SetAnimationAngle(down_dir);
		ChooseMovementAnimation(false);
	}
}
