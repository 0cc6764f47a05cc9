/*
 * A draggable aim handle. When it is enabled, a press inside the sprite's bounds grabs it, and the
 * handle then follows the pointer within a limited region around its rest point. On release it
 * plays a sound and flies back to that rest point. SetStartPos must run before any drag, because
 * it sets the rest point that drag checks and return flights rely on, and it also enables or
 * disables the handle from the level's rocket count.
 */
using UnityEngine;

public class CanonAim : MonoBehaviour {

	private	PackedSprite		myPackedScript;
	private bool				isMyMouseDown;
	/// <summary>
	/// Start of the return flight, set on each release. It also serves as the vertical reference
	/// for the drag limit in isMouseDragValid.
	/// </summary>
	protected Vector3			myFlyFrom;
	protected Vector3			myFlyTo;
	protected float				myFlyFactor;
	/// <summary>
	/// Runs from 0 to 1; a value of exactly 1 means the handle is at rest and no flight runs.
	/// </summary>
	protected float				myFlyProgress;
	private	bool				myEnabled;

	/// <summary>
	/// Half the sprite's size in world units. For example, a width of 2 with a scale x of -1.5
	/// gives xt = 1.5.
	/// </summary>
	private float 				xt;
	private float 				yt;
	/// <summary>
	/// Recorded by PauseCanon so that ResumeCanon restarts only an animation that was playing.
	/// </summary>
	private bool				prev_animating;

	// Use this for initialization
	void Start () {
		myPackedScript = GetComponent<PackedSprite>();
		isMyMouseDown = false;
		myFlyFrom = transform.position;

		xt = myPackedScript.width * Mathf.Abs(transform.localScale.x) / 2 ;
		yt = myPackedScript.height * Mathf.Abs(transform.localScale.y) / 2 ;
		
	}

	public void PauseCanon()
	{
		prev_animating = myPackedScript.IsAnimating();
		myPackedScript.PauseAnim();
	}

	public void ResumeCanon()
	{
		if (prev_animating)
		{
			myPackedScript.UnpauseAnim();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GardenCamera.myGamePaused) {
			return;
		}
		if (!gameObject.renderer.enabled) {
			return;
		}
		// The return flight advances only while the handle is not held.
		if (!isMyMouseDown) {
			animateFlyingNoDestroy();
		}

		if (!isMyMouseDown && (Input.GetMouseButton(0))) {
			if (!myEnabled) {
				// The handle is never grabbed while disabled, so this plays again on every frame
				// the button stays down.
				myPackedScript.PlayAnim((int)CANON_ANIM.PRESSED_DISABLED);
			}else {
				Vector3 inputpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				if (isMouseInRange(inputpos)){
					isMyMouseDown = true;
					myPackedScript.PlayAnim((int)CANON_ANIM.PRESSED_ENABLED);	
				}
			}
		}else if (isMyMouseDown) {
			if (Input.GetMouseButton(0)) {	
				Vector3 inputpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

				// Positions outside the drag region are ignored, so the handle stays at its last
				// accepted spot.
				if (isMouseDragValid(inputpos)) {
					transform.position = new Vector3(inputpos.x, inputpos.y, transform.position.z);
				}
			}else {
				GameAudio ga = GameAudio.instance;
				ga.Play2DSound("RocketShoot",1.0f);
				isMyMouseDown = false;
				// The flight starts from wherever the drag ended.
				setupFlying(3.0f);	
			}
		}
	}

	public bool isMouseDragValid(Vector3 inputpos){
		// myFlyFrom holds the last release point, or the Start position before any release. Bottom
		// anchors raise the limit by the full height, middle anchors by half of it, and upper
		// anchors leave it unchanged.
		float ymax = myFlyFrom.y;
		
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
			myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
			myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT)
		{
			ymax += yt * 2;
		}else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
			 	 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
			 	 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
			 	 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT)
		{
			ymax += yt;
		}
		// The pointer may be at most 0.9 below the rest point and within 2 units of it on either
		// side. With the rest point at (0,0), (1.5,-0.5) passes but (0,-1) fails.
		if (myFlyTo.y - inputpos.y < 0.9f && inputpos.y <= ymax &&
		    myFlyTo.x - inputpos.x < 2.0f && inputpos.x - myFlyTo.x < 2.0f) {
			return true;
		}
		return false;
		
	}
	
	public bool isMouseInRange(Vector3 inputpos){
		if (!myPackedScript) {
			myPackedScript = GetComponent<PackedSprite>();
		}
		
		// The anchor decides which side the sprite extends to from its position. Left anchors
		// extend right by the full width, and centre anchors extend half the width each way.
		float lexmin = transform.position.x;
		float lexmax = transform.position.x;
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT || 
			myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || 
			myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT)
		{
			lexmax += xt*2;
		} else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET || 
			 	  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER || 
				  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER||
			  	  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER)
		{
			lexmin -= xt;
			lexmax += xt;
		}else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT || 
				  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT || 
				  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT)
		{
			lexmin -= xt*2;
		}
		
		float ledymin = transform.position.y ;
		float ledymax = transform.position.y ;
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER || 
			myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || 
			myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT)
		{
			ledymax += yt*2;
		}else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET || 
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER || 
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT|| 
			  	 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT)
		{
			ledymax += yt;
			ledymin -= yt;
		}else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER || 
				  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT || 
				  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT)
		{
			ledymin -= yt*2;
		}
		
		// The comparisons are strict, so a press exactly on an edge does not grab the handle.
		if (inputpos.x > lexmin && inputpos.x <lexmax && 
		    inputpos.y < ledymax && inputpos.y >ledymin) {
			return true;
		}
		return false;
	}

	public void SetStartPos(Vector3 canonpos) {
		// The rest point is placed 2 units lower in z than canonpos. Progress is set to 1 so that
		// no flight starts.
		myFlyTo = new Vector3(canonpos.x, canonpos.y, canonpos.z-2.0f);
		transform.position = myFlyTo;
		myFlyProgress = 1.0f;
		
		if (!myPackedScript) {
			myPackedScript = GetComponent<PackedSprite>();
		}

		if (GardenCamera.levelData.numRockets == 0) {
			DisableCanonAim();
		}else {
			EnableCanonAim();
		}
	}
	
	private void setupFlying(float factor) {
		myFlyFrom = transform.position;
		myFlyFactor = factor;
		myFlyProgress = 0.0f;
	}

	private bool animateFlyingNoDestroy() {
		// An exact comparison works here because progress is only ever set to exactly 1.0.
		if (myFlyProgress == 1.0f) {
			return false;
		}
		GameClock gc = GameClock.instance;
		myFlyProgress += gc.getClockDelta()*myFlyFactor;
		transform.position =Vector3.Lerp(myFlyFrom, myFlyTo, myFlyProgress);
		// With a factor of 3 and a clock delta of 0.02, progress rises 0.06 per frame and passes
		// 0.98 on the 17th frame. At that point the handle snaps to its rest point.
		if (myFlyProgress>0.98f) {
			myFlyProgress = 1.0f;
			transform.position = myFlyTo;
			myPackedScript.PlayAnim((int)CANON_ANIM.RELEASED_ENABLED);
			return  false;
		}
		return true;
	}


	public void EnableCanonAim() {
		myPackedScript.PlayAnim((int)CANON_ANIM.RELEASED_ENABLED);
		myEnabled = true;
	}
	
	
	public void DisableCanonAim() {
		// Disabling also switches off the rocket entry in the inventory. This requires an object
		// tagged Inventory that carries a GuiInventory.
		GameObject go2 = GameObject.FindWithTag("Inventory");
		GuiInventory ginv = go2.GetComponent<GuiInventory>();
		ginv.ToggleInventory(ANIM_GIFT.ROCKET, false);
		myPackedScript.PlayAnim((int)CANON_ANIM.PRESSED_DISABLED);
		myEnabled = false;
	}

}
