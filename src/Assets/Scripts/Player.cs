using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//============================================================================
// The cart the player drives through the fruit garden (scene object tagged "Player").
// It drives in to its spot, pumps water bubbles out of its tank (one drop of Water each),
// updates the bubbles it pumped (Bubble.BubbleUpdate), carries the fruit basket (child "fruitBasket")
// and the pet's seat, holds the rocket canon for the rock bee wave, takes the hits of thrown rocks,
// brushes mature fruit from day 10 (bubbleLevel 9) on, and opens the tutorials of its own days
// (aim & shoot, leaves, fuzzball, water bucket, empty tank, fruit bomb).
// Scene: a PackedSprite on this object (the cart), child "fruitBasket"; fields linkBubblePrefab (a Bubble
// with its PackedSprite, LineRenderer, SphereCollider, tag "Bubble"), myCanon (canon barrel), myCanonAim
// (CanonAim), myPet (Pet, else found by tag "Pet"), myWaterTank (PackedSprite, optional; else child "waterTank").
//============================================================================
public class Player : MonoBehaviour
{
	//---------------------------------------------------------------------------

	public enum STATE {
		START,			// day set up, waiting (off screen or at its spot)
		DRIVEIN,		// driving fast to its spot
		PLAY,			// at its spot, pumping bubbles
		TUTORIAL,		// stopped while a tutorial shows
		ROCKBEE,		// rock bee wave: canon out, no bubbles
		HARVEST,		// end of the day, racing to the harvest
		DANCE,			// happy dance at the end of the day
		STOP,			// standing still
		DRIVEOFF,		// leaving the screen to the right
	};

	//---------------------------------------------------------------------------
	// Shared with the garden objects

	public static int Water;											// drops in the tank (one per bubble)
	public static List<int> myAppliedPowerup = new List<int>();		// Powerup.POWERTYPE of the next bubbles
	public static MOUSE_LOCK playerMouseToken = MOUSE_LOCK.UNLOCK;		// who owns the held mouse button
	public static int GiftNum;											// gifts picked up this day
	public static int Chained;											// fruit brushed in the current stroke
	public static float STOPAT_IF_FAST = -1.0f;							// x of the cart's spot

	//---------------------------------------------------------------------------

	public STATE myState;
	public GameObject myCanon;
	public GameObject myCanonAim;
	public GameObject myPet;
	public GameObject myWaterTank;
	public GameObject linkBubblePrefab;

	private float DRIVE_SPEED = 6.0f;			// units per second when speeding in or off
	private float BUBBLE_INTERVAL = 1.8f;		// seconds between two bubbles
	private float BUBBLE_INTERVAL_FAST = 0.5f;	// ... in a flower wave
	private int MAX_BUBBLES = 3;				// bubbles in the air at once
	private int MAX_BUBBLES_FAST = 6;
	private float MIN_CANON_PULL = 0.15f;		// shortest pull of the canon aim that fires
	private float ROCK_HIT_RANGE = 1.0f;		// a thrown rock this close to its target hits the cart
	private float ROCK_TARGET_Y = 1.2f;			// rocks aim this far below the cart's position
	private int FRUITS_KNOCKED_OUT = 2;			// fruits a rock knocks out of the basket
	private float OFFSCREEN = 3.0f;				// how far past the screen edges the cart waits
	private Vector3 PET_SEAT = new Vector3( 0.9f, 0.95f, -0.1f );
	private Vector3 BASKET = new Vector3( -0.8f, 0.5f, -0.1f );
	private Vector3 NOZZLE = new Vector3( 0.2f, 1.2f, 0.0f );

	private PackedSprite myPackedScript;
	private PackedSprite myTankScript;
	private Transform myBasket;
	private Transform myPetSeat;
	private GardenCamera myCameraScript;

	private List<Bubble> myBubbles = new List<Bubble>();
	private int myBubbleId;
	private bool mySpawnPaused;
	private bool mySpawnOneNow;
	private bool myPumpFast;
	private float myLastSpawnTime;
	private float myHealthSpeed = 1.0f;
	private float myDriveSpeed;

	private bool myPaused;
	private float myPauseTime;
	private bool prev_animating;
	private bool prev_tankAnimating;

	private bool myTutorialStarted;
	private bool myDropHintShown;
	private bool myEmptyWarned;
	private bool myBrushing;
	private Vector3 myLastBrushPos;

	//---------------------------------------------------------------------------

	void Awake()
	{
		myPackedScript = GetComponent<PackedSprite>();

		myBasket = transform.FindChild( "fruitBasket" );
		myPetSeat = transform.FindChild( "petSeat" );

		if( myWaterTank == null ) {
			Transform tank = transform.FindChild( "waterTank" );
			if( tank ) myWaterTank = tank.gameObject;
		}
		if( myWaterTank ) myTankScript = myWaterTank.GetComponent<PackedSprite>();

		if( myCanon == null ) {
			Transform canon = transform.FindChild( "canon" );
			if( canon ) myCanon = canon.gameObject;
		}

		// These are statics, so they outlive the scene and are reset here for a new garden.
		myAppliedPowerup.Clear();
		playerMouseToken = MOUSE_LOCK.UNLOCK;
		GiftNum = 0;
		Chained = 0;
		myState = STATE.START;
	}

	void Start()
	{
		if( myPet == null ) myPet = GameObject.FindWithTag( "Pet" );
		if( myCanonAim == null ) {
			CanonAim[] aims = (CanonAim[])FindObjectsOfType( typeof(CanonAim) );
			if( aims.Length > 0 ) myCanonAim = aims[0].gameObject;
		}

		// The cart waits off screen on the left until the day starts
		transform.position = new Vector3( GLOBAL_ENUM.SCN_LEFT - OFFSCREEN, BUBBLE_GLOBAL.CAR_POSY, transform.position.z );
		if( myPet ) myPet.transform.position = GetPetSeatPos();

		HideCanon();
		if( myPackedScript ) myPackedScript.PlayAnim( "idle" );
	}

	private GardenCamera GetCamera()
	{
		if( myCameraScript == null ) {
			GameObject cam = GameObject.FindWithTag( "MainCamera" );
			if( cam ) myCameraScript = cam.GetComponent<GardenCamera>();
		}
		return myCameraScript;
	}

	//---------------------------------------------------------------------------
	// Positions

	public Vector3 GetBasketPos()
	{
		if( myBasket ) return myBasket.position;
		return transform.position + BASKET;
	}

	public Vector3 GetBasketFruitsPos( int i )
	{
		Vector3 basket = GetBasketPos();
		// Fruit slots spread 0.22 apart around the basket centre, and odd slots sit 0.1 higher.
		// Slot 0 is at x - 0.44, y + 0.15, and slot 1 at x - 0.22, y + 0.25.
		return new Vector3( basket.x + (i - 2) * 0.22f, basket.y + 0.15f + (i % 2) * 0.1f, basket.z - 0.05f );
	}

	public Vector3 GetPetSeatPos()
	{
		if( myPetSeat ) return myPetSeat.position;
		return transform.position + PET_SEAT;
	}

	private Vector3 GetNozzlePos()
	{
		Vector3 pos;
		if( myWaterTank ) pos = myWaterTank.transform.position + new Vector3( 0.0f, 0.6f, 0.0f );
		else pos = transform.position + NOZZLE;
		// Bubbles are put on the element layer, whatever depth the tank has.
		pos.z = BUBBLE_GLOBAL.Z_ELEMENT;
		return pos;
	}

	//---------------------------------------------------------------------------
	// Driving

	public float CalCartHealthAnim()
	{
		int health = BUBBLE_GLOBAL.MAX_CARTHEALTH;
		if( GardenCamera.levelData != null ) health = GardenCamera.levelData.cartHealth;

		// At zero health the speed factor is 0, but SpeedDriveToStart still lets the cart drive in
		// at half speed.
		if( health <= 0 ) {
			myHealthSpeed = 0.0f;
			if( myPackedScript ) myPackedScript.PlayAnim( "broken" );
		} else {
			// Half the maximum health gives a speed factor of 0.5.
			myHealthSpeed = (float)health / BUBBLE_GLOBAL.MAX_CARTHEALTH;
			if( myPackedScript ) {
				if( health < BUBBLE_GLOBAL.MAX_CARTHEALTH ) myPackedScript.PlayAnim( "damaged" );
				else myPackedScript.PlayAnim( "idle" );
			}
		}
		return myHealthSpeed;
	}

	public void SpeedDriveToStart()
	{
		// Coming back after driving off to the right: start again from the left
		if( transform.position.x > STOPAT_IF_FAST + 0.01f ) {
			// This must be read before the cart moves, because the test compares the pet with the
			// seat position, which moves with the cart.
			bool seated = IsPetSeated();
			transform.position = new Vector3( GLOBAL_ENUM.SCN_LEFT - OFFSCREEN, BUBBLE_GLOBAL.CAR_POSY, transform.position.z );
			if( seated ) myPet.transform.position = GetPetSeatPos();
		}

		// The 0.01 tolerance lets a cart already standing at its spot arrive at once instead of
		// starting a drive.
		if( transform.position.x >= STOPAT_IF_FAST - 0.01f ) {
			ArriveAtSpot();
			return;
		}

		// The speed scales with health but never drops below half. A broken cart (health speed 0)
		// still drives in at 6 * 0.5 = 3 units per second.
		myDriveSpeed = DRIVE_SPEED * Mathf.Max( 0.5f, myHealthSpeed );
		myState = STATE.DRIVEIN;
		if( myPackedScript ) myPackedScript.PlayAnim( "drivefast" );
	}

	public void SpeedDriveToHarvest()
	{
		myState = STATE.HARVEST;
		myPumpFast = false;
		myBrushing = false;
		playerMouseToken = MOUSE_LOCK.UNLOCK;
		HideCanon();
		// Bubbles held for a tutorial are let go so they do not hang in the air through the
		// harvest.
		ReleaseTutorialBubbles();
		if( myPackedScript ) myPackedScript.PlayAnim( "drivefast" );
	}

	public void SpeedDriveOffscreen()
	{
		myDriveSpeed = DRIVE_SPEED;
		myState = STATE.DRIVEOFF;
		if( myPackedScript ) myPackedScript.PlayAnim( "drivefast" );
	}

	public void CrazyDance()
	{
		myState = STATE.DANCE;
		if( myPackedScript ) myPackedScript.PlayAnim( "dance" );
	}

	public void PlayNormalDriveAnim( bool endFastPump )
	{
		if( endFastPump ) myPumpFast = false;
		if( myPackedScript ) myPackedScript.PlayAnim( "drive" );
		if( myTankScript ) DisplayWaterLevel();
	}

	public void StopPlayerAnim()
	{
		myState = STATE.STOP;
		if( myPackedScript ) myPackedScript.PlayAnim( "idle" );
	}

	public void ResumePlayerAnim()
	{
		myEmptyWarned = false;
		DisplayWaterLevel();
		if( myState == STATE.PLAY ) PlayNormalDriveAnim( false );
	}

	private void ArriveAtSpot()
	{
		transform.position = new Vector3( STOPAT_IF_FAST, transform.position.y, transform.position.z );
		if( GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_ROCKBEE ) {
			myState = STATE.ROCKBEE;
			if( myPackedScript ) myPackedScript.PlayAnim( "idle" );
		} else {
			myState = STATE.PLAY;
			PlayNormalDriveAnim( false );
			GameObject.FindWithTag("Inventory").GetComponent<GuiInventory>().UpdateAllInventoryStatus();
		}
		// The first bubble comes half an interval after arrival: 1.8 * 0.5 = 0.9 seconds.
		myLastSpawnTime = GardenCamera.gBubbleTime - BUBBLE_INTERVAL * 0.5f;
	}

	private bool IsPetSeated()
	{
		// The pet counts as seated only while it stands on the seat position. Unity's Vector3 ==
		// allows only a tiny tolerance, so a pet that has hopped off stays behind.
		return myPet && myPet.transform.position == GetPetSeatPos();
	}

	private void UpdateDriving( float delta )
	{
		if( myState != STATE.DRIVEIN && myState != STATE.DRIVEOFF ) return;

		// As above, this is read before the move so that a seated pet is carried along and a pet
		// off the seat is left where it is.
		bool seated = IsPetSeated();
		Vector3 pos = transform.position;

		if( myState == STATE.DRIVEIN ) {
			pos.x += myDriveSpeed * delta;
			transform.position = pos;
			// ArriveAtSpot snaps x to STOPAT_IF_FAST, so any overshoot in the last frame is
			// trimmed away.
			if( pos.x >= STOPAT_IF_FAST ) ArriveAtSpot();
		} else {
			pos.x += myDriveSpeed * delta;
			transform.position = pos;
			if( pos.x >= GLOBAL_ENUM.SCN_RIGHT + OFFSCREEN ) {
				myState = STATE.STOP;
				if( myPackedScript ) myPackedScript.PlayAnim( "idle" );
			}
		}

		if( seated ) myPet.transform.position = GetPetSeatPos();
	}

	//---------------------------------------------------------------------------
	// Day start, tutorials, pause

	public void ResetPlayerValue( bool resetPosition )
	{
		foreach( Bubble b in myBubbles ) {
			if( b ) Destroy( b.gameObject );
		}
		myBubbles.Clear();
		myBubbleId = 0;

		myAppliedPowerup.Clear();
		playerMouseToken = MOUSE_LOCK.UNLOCK;
		GiftNum = 0;
		Chained = 0;

		mySpawnPaused = false;
		mySpawnOneNow = false;
		myPumpFast = false;
		myLastSpawnTime = GardenCamera.gBubbleTime;
		myTutorialStarted = false;
		myDropHintShown = false;
		myEmptyWarned = false;
		myBrushing = false;
		myPaused = false;

		HideCanon();

		if( resetPosition ) {
			transform.position = new Vector3( STOPAT_IF_FAST, BUBBLE_GLOBAL.CAR_POSY, transform.position.z );
			if( myPet ) myPet.transform.position = GetPetSeatPos();
			// The state goes back to START only when the cart is placed again. Otherwise it keeps
			// its state.
			myState = STATE.START;
		}

		PowerupChangeTankColor();
		DisplayWaterLevel();
	}

	// The game goes on after a tutorial (or after the cart was held back): back to the spot and pumping
	public void StartGamePlay( bool fromStart )
	{
		ReleaseTutorialBubbles();
		mySpawnPaused = false;
		mySpawnOneNow = false;
		myLastSpawnTime = GardenCamera.gBubbleTime;

		// A cart short of its spot, or a fresh start, drives in. A cart already at its spot goes
		// straight to playing.
		if( fromStart || transform.position.x < STOPAT_IF_FAST - 0.01f ) {
			SpeedDriveToStart();
		} else {
			ArriveAtSpot();
			// This overrides the half-interval head start set in ArriveAtSpot, so after a tutorial
			// the first bubble waits the full interval.
			myLastSpawnTime = GardenCamera.gBubbleTime;
		}
	}

	// The cart stands still while a tutorial shows; the aim-and-shoot tutorials get one bubble to shoot
	public void PlayTutorial()
	{
		myState = STATE.TUTORIAL;
		mySpawnOneNow = false;
		if( myPackedScript ) myPackedScript.PlayAnim( "idle" );

		TUTORIAL_TYPE tutorial = GardenCamera.myCurLevelDef.bubbleTutorial;
		if( tutorial == TUTORIAL_TYPE.TUTORIAL_FRUIT || tutorial == TUTORIAL_TYPE.TUTORIAL_LEAF ) {
			// The tutorial gets exactly one bubble to shoot. Pumping then pauses so no others
			// follow.
			SpawnBubble( true );
			mySpawnPaused = true;
		}
	}

	// Days whose tutorial nothing else opens: the cart opens it once the moment has come
	private void CheckOwnTutorials()
	{
		// Each tutorial opens only once per day; ResetPlayerValue clears myTutorialStarted.
		if( myTutorialStarted || GardenCamera.tutorialPlayed ) return;
		if( GardenCamera.myGameStage != GardenCamera.STAGE.BUBBLE || myState != STATE.PLAY ) return;

		bool start = false;
		TUTORIAL_TYPE tutorial = GardenCamera.myCurLevelDef.bubbleTutorial;

		if( tutorial == TUTORIAL_TYPE.TUTORIAL_FRUIT ||
			tutorial == TUTORIAL_TYPE.TUTORIAL_LEAF ||
			tutorial == TUTORIAL_TYPE.TUTORIAL_FUZZBALL ) {
			start = GardenCamera.gTimePassed >= 1.0f;
		} else if( tutorial == TUTORIAL_TYPE.TUTORIAL_BOMB ) {
			start = GardenCamera.gTimePassed >= 5.0f;
		} else if( tutorial == TUTORIAL_TYPE.TUTORIAL_USEWATER ) {
			// The use-water tutorial opens once the tank is half empty. With capacity 10, that
			// happens at Water 5.
			start = Water * 2 <= GardenCamera.levelData.tankCapacity;
		} else if( tutorial == TUTORIAL_TYPE.TUTORIAL_EMERGENCY ) {
			start = Water <= 0;
		}

		if( start ) {
			myTutorialStarted = true;
			GetCamera().StartTutorialMode( 0 );
		}
	}

	public void PausePlayer()
	{
		myPaused = true;
		myPauseTime = Time.time;

		if( myPackedScript ) {
			prev_animating = myPackedScript.IsAnimating();
			myPackedScript.PauseAnim();
		}
		if( myTankScript ) {
			prev_tankAnimating = myTankScript.IsAnimating();
			myTankScript.PauseAnim();
		}
		if( myPet ) {
			Pet pet = myPet.GetComponent<Pet>();
			if( pet ) pet.PausePet();
		}
		// The aim is paused only when it is shown; ResumePlayer uses the same test, so the pause
		// and resume calls stay paired.
		if( myCanonAim && myCanonAim.activeInHierarchy && myCanonAim.renderer.enabled ) {
			CanonAim aim = myCanonAim.GetComponent<CanonAim>();
			if( aim ) aim.PauseCanon();
		}
	}

	public void ResumePlayer()
	{
		if( !myPaused ) return;
		myPaused = false;
		// The pause length is added to the last spawn time, so the wait for the next bubble picks
		// up where it stopped.
		myLastSpawnTime += Time.time - myPauseTime;

		// Only animations that were running at the pause are unpaused, so a one-shot animation
		// that had already finished does not restart.
		if( myPackedScript && prev_animating ) myPackedScript.UnpauseAnim();
		if( myTankScript && prev_tankAnimating ) myTankScript.UnpauseAnim();
		if( myPet ) {
			Pet pet = myPet.GetComponent<Pet>();
			if( pet ) pet.ResumePet();
		}
		if( myCanonAim && myCanonAim.activeInHierarchy && myCanonAim.renderer.enabled ) {
			CanonAim aim = myCanonAim.GetComponent<CanonAim>();
			if( aim ) aim.ResumeCanon();
		}
	}

	public void ForceUnlockPlayerMouse()
	{
		playerMouseToken = MOUSE_LOCK.UNLOCK;
		myBrushing = false;
	}

	//---------------------------------------------------------------------------
	// Water tank and bubbles

	public void PauseSpawn()
	{
		mySpawnPaused = true;
	}

	// Pumping goes on; now = pump the next bubble straight away (in a tutorial: pump exactly one)
	public void ResumeSpawn( bool now )
	{
		mySpawnPaused = false;
		if( now ) mySpawnOneNow = true;
	}

	// A flower wave: bubbles come fast, small and free
	public void PumpFastWaterInFlowerWave()
	{
		myPumpFast = true;
		mySpawnOneNow = true;
		if( myPackedScript ) myPackedScript.PlayAnim( "pump" );
	}

	// Tutorial bubbles wait in the air to be shot; once the tutorial is over they float on like the others
	private void ReleaseTutorialBubbles()
	{
		foreach( Bubble b in myBubbles ) {
			if( b ) b.ClearTutorialFlag();
		}
	}

	public void RemoveBubbleFromList( int id )
	{
		myBubbles.RemoveAll( b => b == null || b.gUniqueIdPerLevel == id );
	}

	public void DisplayWaterLevel()
	{
		if( !myTankScript ) return;

		// A zero or missing capacity falls back to twice MAX_CARTHEALTH, which keeps the division
		// below from dividing by zero.
		int capacity = BUBBLE_GLOBAL.MAX_CARTHEALTH * 2;
		if( GardenCamera.levelData != null && GardenCamera.levelData.tankCapacity > 0 ) capacity = GardenCamera.levelData.tankCapacity;

		if( Water <= 0 ) {
			myTankScript.PlayAnim( "empty" );
		} else {
			// Each fifth of the capacity is one tank frame. With capacity 10, Water 3 gives
			// ceil(1.5) = 2, which shows "water2". Any water at all shows at least "water1", and
			// water above capacity stays at "water5".
			int level = Mathf.Clamp( Mathf.CeilToInt( Water * 5.0f / capacity ), 1, 5 );
			myTankScript.PlayAnim( "water" + level );
		}
	}

	// The tank shows the colour of the powerup the next bubble carries
	public void PowerupChangeTankColor()
	{
		Color tint = Color.white;
		if( myAppliedPowerup.Count > 0 ) {
			// Only the first entry counts, because it is the powerup of the next bubble.
			Powerup.POWERTYPE type = (Powerup.POWERTYPE)myAppliedPowerup[0];
			if( type == Powerup.POWERTYPE.POWER_ORANGE ) tint = new Color( 1.0f, 0.6f, 0.1f, 1.0f );
			else if( type == Powerup.POWERTYPE.POWER_STRAWBERRY ) tint = new Color( 1.0f, 0.45f, 0.55f, 1.0f );
			else if( type == Powerup.POWERTYPE.POWER_APPLE ) tint = new Color( 1.0f, 0.2f, 0.2f, 1.0f );
			else if( type == Powerup.POWERTYPE.POWER_GRAPE ) tint = new Color( 0.65f, 0.35f, 1.0f, 1.0f );
			else if( type == Powerup.POWERTYPE.POWER_BOMB ) tint = new Color( 0.3f, 0.3f, 0.3f, 1.0f );
		}
		if( myTankScript ) myTankScript.SetColor( tint );
	}

	private bool IsPumpingStage()
	{
		GardenCamera.STAGE stage = GardenCamera.myGameStage;
		return stage == GardenCamera.STAGE.BUBBLE ||
			stage == GardenCamera.STAGE.WAVE_FLOWER ||
			stage == GardenCamera.STAGE.WAVE_SPIDER ||
			stage == GardenCamera.STAGE.WAVE_WEB;
	}

	private void UpdateSpawning()
	{
		if( myState != STATE.PLAY && myState != STATE.TUTORIAL ) return;

		// In a tutorial the cart pumps only when asked, one bubble at a time
		if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) {
			// In a tutorial each request pumps exactly one bubble, then pumping pauses again.
			if( mySpawnOneNow ) {
				mySpawnOneNow = false;
				SpawnBubble( true );
				mySpawnPaused = true;
			}
			return;
		}

		if( myState != STATE.PLAY || !IsPumpingStage() || mySpawnPaused ) return;

		// A fast pump counts only while the flower wave is on, so a leftover myPumpFast never
		// makes bubbles free in other stages.
		bool fast = myPumpFast && GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_FLOWER;
		// An empty tank stops pumping, except for the free bubbles of a flower wave.
		if( !fast && Water <= 0 ) return;

		int most = fast ? MAX_BUBBLES_FAST : MAX_BUBBLES;
		float interval = fast ? BUBBLE_INTERVAL_FAST : BUBBLE_INTERVAL;

		// A requested bubble skips both the interval and the bubble limit.
		if( mySpawnOneNow || (GardenCamera.gBubbleTime - myLastSpawnTime >= interval && myBubbles.Count < most) ) {
			mySpawnOneNow = false;
			SpawnBubble( false );
		}
	}

	private void SpawnBubble( bool tutorial )
	{
		if( !linkBubblePrefab ) return;

		bool fast = !tutorial && myPumpFast && GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_FLOWER;

		GameObject bubbleObj = (GameObject)Instantiate( linkBubblePrefab, GetNozzlePos(), Quaternion.identity );
		Bubble bubble = bubbleObj.GetComponent<Bubble>();

		// -1 means a plain bubble. Powerups are used in the order they were applied.
		int type = -1;
		if( myAppliedPowerup.Count > 0 ) {
			type = myAppliedPowerup[0];
			myAppliedPowerup.RemoveAt( 0 );
		}

		myBubbleId++;
		bubble.gUniqueIdPerLevel = myBubbleId;
		// The fast flag goes only to plain bubbles, so a powerup bubble pumped in a flower wave
		// keeps its usual form.
		bubble.SetBubbleAttributes( type, fast && type < 0, tutorial ? 1 : 0 );
		myBubbles.Add( bubble );
		myLastSpawnTime = GardenCamera.gBubbleTime;

		// The aim-and-shoot tutorial points at its bubble
		if( tutorial && GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_FRUIT ) {
			GameObject target = GardenCamera.tutorialArrowTarget;
			// The arrow moves to the new bubble only if it points at nothing or at a bubble, so an
			// arrow on anything else stays put.
			if( target == null || target.GetComponent<Bubble>() != null ) {
				GetCamera().EnableTutorialArrow( bubbleObj, new Vector3( -0.5f, 0.0f, 0.0f ) );
			}
		}

		// Tutorial and flower-wave bubbles are free; the others cost a drop
		if( !tutorial && !fast ) {
			Water--;
			if( Water < 0 ) Water = 0;
			DisplayWaterLevel();
			// The empty-tank alert sounds once, until ResumePlayerAnim or ResetPlayerValue clears
			// the flag.
			if( Water == 0 && !myEmptyWarned ) {
				myEmptyWarned = true;
				GameAudio.instance.Play2DSound( "BubbleEmptyAlert", 1.0f );
			}
		}
		// This comes after the powerup has been used, so the tank already shows the colour of the
		// next bubble.
		PowerupChangeTankColor();
	}

	private void UpdateBubbles()
	{
		// Iterating a copy keeps the loop valid even if a bubble leaves the list during its own
		// update, for example through RemoveBubbleFromList.
		Bubble[] bubbles = myBubbles.ToArray();
		foreach( Bubble b in bubbles ) {
			if( b ) b.BubbleUpdate();
		}
		// Destroyed bubbles compare equal to null in Unity, so this drops the ones that popped
		// during this frame.
		myBubbles.RemoveAll( b => b == null );

		// The held bubble is gone (or the button came up elsewhere): let go of the mouse
		if( playerMouseToken == MOUSE_LOCK.BUBBLE_LOCK && !Input.GetMouseButton(0) ) {
			playerMouseToken = MOUSE_LOCK.UNLOCK;
			mySpawnPaused = false;
		}
	}

	//---------------------------------------------------------------------------
	// Brush: from day 10 on mature fruit is brushed into the basket, three in one stroke make a combo

	private bool CanBrush()
	{
		if( GardenCamera.levelData == null ) return false;

		GardenCamera.STAGE stage = GardenCamera.myGameStage;
		if( stage == GardenCamera.STAGE.TUTORIAL ) {
			// In tutorial mode brushing is allowed only for the brush tutorial, and only before it
			// has been played.
			return GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BRUSH && !GardenCamera.tutorialPlayed;
		}
		// Below COMBOCHAIN_LEVEL there is no brushing outside the brush tutorial.
		if( GardenCamera.levelData.bubbleLevel < (int)LEVELS.COMBOCHAIN_LEVEL ) return false;

		return stage == GardenCamera.STAGE.BUBBLE ||
			stage == GardenCamera.STAGE.WAVE_FLOWER ||
			stage == GardenCamera.STAGE.WAVE_ROCKBEE ||
			stage == GardenCamera.STAGE.WAVE_WEB ||
			stage == GardenCamera.STAGE.WAVE_SPIDER;
	}

	private void UpdateBrush( Vector3 mousePos )
	{
		if( !CanBrush() ) {
			if( myBrushing ) EndBrush();
			return;
		}

		if( !myBrushing ) {
			// A stroke starts only on a fresh press while nobody holds the mouse. A press already
			// taken by the canon or a bubble never starts brushing.
			if( Input.GetMouseButtonDown(0) && playerMouseToken == MOUSE_LOCK.UNLOCK ) {
				myBrushing = true;
				playerMouseToken = MOUSE_LOCK.BRUSH_LOCK;
				Chained = 0;
				GardenCamera.gComboFruitCount = 0;
				myLastBrushPos = mousePos;
			} else {
				return;
			}
		}

		if( Input.GetMouseButton(0) ) {
			BrushAlong( myLastBrushPos, mousePos );
			myLastBrushPos = mousePos;
		} else {
			// On release the last segment is brushed before the stroke ends, so fruit under the
			// final movement still counts.
			BrushAlong( myLastBrushPos, mousePos );
			EndBrush();
		}
	}

	// Every mature fruit the stroke passes over goes to the basket
	private void BrushAlong( Vector3 from, Vector3 to )
	{
		// ScreenToWorldPoint keeps the camera's z, so z is zeroed to measure the stroke only in
		// the screen plane.
		from.z = 0;
		to.z = 0;
		// Samples are taken every 0.3 units or closer. A move of 1.0 gives ceil(3.33) = 4 samples
		// at 0.25, 0.5, 0.75 and 1.0 of the way. A mouse that has not moved still samples once.
		int steps = Mathf.Max( 1, Mathf.CeilToInt( Vector3.Distance( from, to ) / 0.3f ) );

		FruitSimple[] fruits = (FruitSimple[])FindObjectsOfType( typeof(FruitSimple) );
		// Sampling starts at s = 1 because the start point was the end point of the previous
		// frame's segment.
		for( int s = 1; s <= steps; s++ ) {
			Vector3 point = from + (to - from) * ((float)s / steps);
			foreach( FruitSimple fruit in fruits ) {
				if( fruit && fruit.ifBrushedOverDoScore( point ) ) {
					Chained++;
					GardenCamera.gComboFruitCount++;
				}
			}
		}
	}

	private void EndBrush()
	{
		myBrushing = false;
		if( playerMouseToken == MOUSE_LOCK.BRUSH_LOCK ) playerMouseToken = MOUSE_LOCK.UNLOCK;

		// The stroke count is taken and Chained is cleared before anything below can return, so
		// the next stroke always starts from zero.
		int stroke = Chained;
		Chained = 0;
		if( stroke == 0 ) return;

		GardenCamera cam = GetCamera();
		if( GardenCamera.levelData.bubbleLevel >= (int)LEVELS.COMBOCHAIN_LEVEL && GardenCamera.ComboBar ) {
			PackedSprite comboBar = GardenCamera.ComboBar.GetComponent<PackedSprite>();
			// The combo bar follows the camera's chain count, not the stroke count kept here.
			if( cam.GetChainCollectedFruits() >= 3 ) {
				GardenCamera.ComboBar.renderer.enabled = true;
				comboBar.PlayAnim( 1 );
				cam.WinComboChain();
			} else if( cam.GetChainCollectedFruits() == 2 ) {
				GardenCamera.ComboBar.renderer.enabled = true;
				comboBar.PlayAnim( 0 );
				cam.StartCoroutine( "TurnOffComboBar" );
			} else {
				cam.TurnComboBarOff();
			}
		}
		// The counters are cleared only after the combo bar has read them.
		GardenCamera.gComboFruitCount = 0;
		GardenCamera.gPetFruitCount = 0;

		if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL &&
			GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BRUSH && !GardenCamera.tutorialPlayed ) {
			cam.FinishTutorialMode( false );
			// Three or more fruit in the stroke earns the "excellent" message. A smaller stroke
			// gets the encouraging one.
			StartCoroutine( BrushTutorialResult( stroke >= 3 ) );
		}
	}

	private IEnumerator BrushTutorialResult( bool combo )
	{
		yield return new WaitForSeconds( 0.6f );
		if( combo ) {
			GetCamera().bringNextTutorialMsg( TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_EXCELLENT", "TXID_TUT_BRUSH_GOOD", true, false, 1, -4.0f, false );
		} else {
			GetCamera().bringNextTutorialMsg( TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_BETTER", "TXID_TUT_BRUSH_OK", true, false, 1, -4.0f, false );
		}
	}

	//---------------------------------------------------------------------------
	// Canon: in the rock bee wave the aim is pulled back and let go to fire a rocket

	public void ReadyForRockBee()
	{
		myState = STATE.ROCKBEE;
		myPumpFast = false;
		if( myPackedScript ) myPackedScript.PlayAnim( "idle" );
		if( playerMouseToken == MOUSE_LOCK.BRUSH_LOCK ) playerMouseToken = MOUSE_LOCK.UNLOCK;
		myBrushing = false;
		ShowCanon();
	}

	public void DoneRockBee()
	{
		// The mouse is released only if the canon holds it, so a lock held by the bubbles or the
		// brush is kept.
		if( playerMouseToken == MOUSE_LOCK.CANON_LOCK ) playerMouseToken = MOUSE_LOCK.UNLOCK;
		HideCanon();
		myState = STATE.PLAY;
		PlayNormalDriveAnim( false );
		myLastSpawnTime = GardenCamera.gBubbleTime;
	}

	// The tutorial rocket missed: the aim is back in place for another try
	public void resetPlayerCanonTutorial()
	{
		if( playerMouseToken == MOUSE_LOCK.CANON_LOCK ) playerMouseToken = MOUSE_LOCK.UNLOCK;
		ShowCanon();
		if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) {
			GetCamera().EnableTutorialArrow( gameObject, new Vector3( -0.5f, -1.0f, 0.0f ) );
		}
	}

	private void ShowCanon()
	{
		if( myCanon ) {
			myCanon.transform.localEulerAngles = Vector3.zero;
			if( myCanon.renderer ) myCanon.renderer.enabled = true;
		}
		if( myCanonAim && myCanon ) {
			myCanonAim.renderer.enabled = true;
			CanonAim aim = myCanonAim.GetComponent<CanonAim>();
			aim.SetStartPos( myCanon.transform.position );
		}
	}

	private void HideCanon()
	{
		if( myCanon ) {
			myCanon.transform.localEulerAngles = Vector3.zero;
			if( myCanon.renderer ) myCanon.renderer.enabled = false;
		}
		if( myCanonAim && myCanonAim.renderer ) myCanonAim.renderer.enabled = false;
	}

	private bool CanFireRocket()
	{
		if( GardenCamera.myGameStage == GardenCamera.STAGE.TUTORIAL ) {
			return GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_CANON;
		}
		return GardenCamera.levelData.numRockets > 0;
	}

	// From the aim back to the canon: where the rocket goes
	private Vector3 GetCanonPull()
	{
		// The pull runs from the aim to the canon, so dragging the aim down and left fires up and
		// right.
		Vector3 pull = myCanon.transform.position - myCanonAim.transform.position;
		pull.z = 0;
		return pull;
	}

	private float GetCanonAngle( Vector3 pull )
	{
		// Atan2 measures from +x, so 90 is subtracted to make a straight-up pull (0, 1) give 0
		// degrees. A pull to the right (1, 0) gives -90.
		return Mathf.Atan2( pull.y, pull.x ) * Mathf.Rad2Deg - 90.0f;
	}

	private void UpdateCanon( Vector3 mousePos )
	{
		// If the canon goes away or is hidden while held, the mouse is released so the bubbles and
		// the brush can take it again.
		if( myState != STATE.ROCKBEE || !myCanon || !myCanonAim || !myCanonAim.renderer.enabled ) {
			if( playerMouseToken == MOUSE_LOCK.CANON_LOCK ) playerMouseToken = MOUSE_LOCK.UNLOCK;
			return;
		}

		CanonAim aim = myCanonAim.GetComponent<CanonAim>();
		if( playerMouseToken == MOUSE_LOCK.UNLOCK ) {
			// The canon is grabbed only by a press inside the aim's range, and only while a rocket
			// may be fired.
			if( Input.GetMouseButton(0) && CanFireRocket() && aim.isMouseInRange( mousePos ) ) {
				playerMouseToken = MOUSE_LOCK.CANON_LOCK;
			}
			return;
		}
		if( playerMouseToken != MOUSE_LOCK.CANON_LOCK ) return;

		Vector3 pull = GetCanonPull();
		if( Input.GetMouseButton(0) ) {
			// Pulls shorter than MIN_CANON_PULL leave the barrel as it is, and releasing from them
			// fires nothing.
			if( pull.magnitude >= MIN_CANON_PULL ) {
				myCanon.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, GetCanonAngle( pull ) );
			}
			return;
		}

		// Let go: fire if the aim was pulled
		playerMouseToken = MOUSE_LOCK.UNLOCK;
		if( pull.magnitude >= MIN_CANON_PULL ) {
			Vector3 dir = pull.normalized;
			float angle = GetCanonAngle( pull );
			myCanon.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, angle );
			// The rocket starts 0.6 units along the firing direction from the canon's centre.
			Vector3 start = myCanon.transform.position + dir * 0.6f;
			GetCamera().ShootRocket( start, dir, angle );
		}
	}

	//---------------------------------------------------------------------------
	// Rocks thrown at the cart

	private void CheckRockHits()
	{
		// Rocks aim 1.2 units below the cart's position. The test is done in the xy plane only.
		Vector3 target = new Vector3( transform.position.x, transform.position.y - ROCK_TARGET_Y, 0.0f );
		Rock[] rocks = (Rock[])FindObjectsOfType( typeof(Rock) );
		foreach( Rock rock in rocks ) {
			Vector3 pos = rock.transform.position;
			pos.z = 0;
			if( Vector3.Distance( pos, target ) < ROCK_HIT_RANGE ) {
				RockHitCart( rock );
			}
		}
	}

	private void RockHitCart( Rock rock )
	{
		// The rock is destroyed at once so that it counts as one hit only.
		Destroy( rock.gameObject );
		GameAudio.instance.Play2DSound( "CrashCart", 1.0f );

		GardenCamera.levelData.cartHealth--;
		if( GardenCamera.levelData.cartHealth < 0 ) GardenCamera.levelData.cartHealth = 0;

		GardenCamera cam = GetCamera();
		cam.PlayDamageCarAnim( new Vector3( transform.position.x, transform.position.y - 0.5f, transform.position.z - 0.5f ),
			GardenCamera.levelData.cartHealth <= 1 );
		CalCartHealthAnim();
		if( myPackedScript ) myPackedScript.PlayAnim( "hit" );

		// The blow knocks fruit out of the basket; the player can still pick it up from the ground
		bool dropped = false;
		for( int i = 0; i < FRUITS_KNOCKED_OUT; i++ ) {
			int fruit = cam.GetNextDropable();
			// A negative index means nothing is left to drop, so fewer than FRUITS_KNOCKED_OUT
			// fruit may fall.
			if( fruit < 0 ) break;
			GameObject drop = (GameObject)Instantiate( cam.linkDropItemPrefab, GetBasketPos(), Quaternion.identity );
			DropItem dropscript = drop.GetComponent<DropItem>();
			dropscript.SetDropType( fruit, true, true, true, false, true, 0.9f );
			dropped = true;
		}

		if( dropped ) {
			GameAudio.instance.Play2DSound( "StuffFalling", 1.0f );
			// The pick-up hint shows at most once per day, never in a tutorial, and only up to
			// ROCKBEE_ADV_LEVEL.
			if( !myDropHintShown && GardenCamera.myGameStage != GardenCamera.STAGE.TUTORIAL &&
				GardenCamera.levelData.bubbleLevel <= (int)LEVELS.ROCKBEE_ADV_LEVEL ) {
				myDropHintShown = true;
				cam.bringNextTutorialMsg( TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_PICKDROPFRUIT", "TXID_INFO_PICKDROPFRUIT", true, false, 1, -4.0f, false );
			}
		}
	}

	//---------------------------------------------------------------------------

	void Update()
	{
		if( GardenCamera.myGamePaused || myPaused ) return;
		if( GardenCamera.levelData == null || GetCamera() == null || Camera.main == null ) return;

		GameClock clock = GameClock.instance;
		UpdateDriving( clock.getClockDelta() );

		Vector3 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );

		// The order matters. Each of these takes the mouse only while playerMouseToken is UNLOCK,
		// so the canon wins over a bubble and a bubble wins over the brush.
		UpdateCanon( mousePos );		// the canon aim takes the mouse first
		UpdateBubbles();				// then a bubble under the mouse
		UpdateBrush( mousePos );		// then the brush
		UpdateSpawning();
		CheckRockHits();
		CheckOwnTutorials();
	}
}
