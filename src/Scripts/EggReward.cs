using UnityEngine;

public class EggReward : MonoBehaviour {

	private PackedSprite myPackedScript;
	private int myAnimId;
	private bool hasBounce;
	private STATE myState;
	private bool hitGround;
	private int dir;
	private float myStartTimeCountDown;

	private enum STATE {
		DROPOUT,
		ONGROUND,
		COLLECT,
	}
	
	protected Vector2 mySpeed;
	protected Vector3 myFlyFrom;
	protected Vector3 myFlyTo;
	protected float myFlyFactor;
	protected float myFlyProgress = 1.0f;
	private float ground_level;

	void  Awake ()
	{
		if ( !myPackedScript ) myPackedScript = GetComponent<PackedSprite>();
		myState = STATE.DROPOUT;
		hitGround = false;
		RandomGen gen = RandomGen.instance;
		// dir only sets the sign of the sideways speed after a bounce, so a result of 0 is turned
		// into -1 and dir is never left at zero.
		dir = (int)gen.GetRandom (0, 2);
		if(0 == dir)
			dir = -1;
	}

	public void SetDropType(int type, bool hasbounce, float groundY, int count, float scale) {
		hasBounce = hasbounce;
		myAnimId = type;
		myStartTimeCountDown = EgghouseGame.gEggHouseTime;
		transform.localScale = new Vector3(scale, scale, scale);
		if ( !myPackedScript ) myPackedScript = GetComponent<PackedSprite>();
		myPackedScript.PlayAnim(myAnimId);
		// count%3-1 spreads consecutive drops across -1, 0 and +1. For example, count 5 gives
		// 5%3=2, so x speed is 0.4; count 4 gives 0 and the egg falls straight down.
		mySpeed.x = 0.4f*(count%3-1);
		// The bounce speed range is shifted by the same offset, so later bounces differ by slot.
		XSPEED_MIN += 0.3f * (count%3-1);
		// Eggs in the two side slots rest 0.02 higher than the centre one.
		if(count%3 != 1)
			ground_level = groundY + 0.02f;
		else
			ground_level = groundY;
		// The launch speed is picked between YSPEED_MIN and twice it, 2 to 4 with the defaults.
		mySpeed.y = Random.Range(YSPEED_MIN, YSPEED_MIN * 2.0f);
	}

	/// <summary>
	/// Gravity is added to the vertical speed once per frame, not scaled by the clock delta. Only
	/// the position step uses the delta.
	/// </summary>
	private float GRAVITY = -0.25f;
	private float XSPEED_MIN = 1.0f;
	private float YSPEED_MIN = 2.0f;

	// Update is called once per frame
	void Update () {
		// interrupt when pause
		if(EgghouseGame.eggHousePaused)	return;
		if(myState == STATE.ONGROUND) {
			// The blink timer counts from the start time stored in SetDropType. Once
			// animateBlinking reports expiry, the egg is removed before it can be clicked.
			if(!animateBlinking(EgghouseGame.gEggHouseTime-myStartTimeCountDown)) {
				Destroy(gameObject);
				return;
			}
			// The 0.9 factor makes the clickable box 90% of the drawn sprite.
			if(isMouseSingleClicked(0.9f)) {
				myState = STATE.COLLECT;
				GameObject camera = GameObject.FindWithTag("MainCamera");
				EgghouseGame house = camera.GetComponent<EgghouseGame>();
				house.AddMoney(new Vector3(-1.6f, -3.0f, -3.5f), myAnimId);
				// Flight starts from the current position. Its speed factor 3 finishes the flight
				// in about a third of a clock unit.
				setupFlying(new Vector3(2.0f, 3.0f, 0.0f), 3.0f);
			}
		} 
		else if(myState == STATE.DROPOUT) {
			GameClock clock = GameClock.instance;
			mySpeed.y += GRAVITY;
			float xdelta = mySpeed.x * clock.getClockDelta();
			float ydelta = mySpeed.y * clock.getClockDelta();
			// The egg moves only while the next step keeps it at or above ground_level. A step
			// that would pass the ground is not applied, and the contact is handled instead.
			if(transform.position.y + ydelta >= ground_level) {
				transform.position = new Vector3(transform.position.x + xdelta, transform.position.y + ydelta, transform.position.z);
			} else {
				// On first contact with bounce enabled, the egg is relaunched at 70–90% of the
				// minimum speeds, sideways in direction dir.
				if(hasBounce && (!hitGround)) {
					mySpeed.x = Random.Range(XSPEED_MIN*0.7f, XSPEED_MIN*0.9f) * dir;
					mySpeed.y = Random.Range(YSPEED_MIN*0.7f, YSPEED_MIN*0.9f);
					hitGround = true;
				}
				else {
					// A second contact, or a first one without bounce, snaps the egg to
					// ground_level, zeroes its speed and stops the fall.
					hitGround = true;
					if(hitGround) {
						myState = STATE.ONGROUND;
						mySpeed.x = 0.0f;
						mySpeed.y = 0.0f;
						transform.position = new Vector3(transform.position.x, ground_level, transform.position.z);
					}
				}
			}
		}
		else if (myState == STATE.COLLECT) {
			animateFlying();
		}
	}

	public bool isMouseSingleClicked(float factor) {
		if ( !myPackedScript ) myPackedScript = GetComponent<PackedSprite>();
		// The test runs only on the frame the button goes down. The shared
		// EgghouseGame.mouseClicked flag lets a single click be claimed once; a hit sets it below.
		if (Input.GetMouseButtonDown(0) && (!EgghouseGame.mouseClicked)) {
			// These are half the scaled sprite extents. Abs keeps the box valid when the scale is
			// mirrored.
			float factorWidth = myPackedScript.width * Mathf.Abs(transform.localScale.x * factor) / 2;
			float factorHeight = myPackedScript.height * Mathf.Abs(transform.localScale.y * factor) / 2;
			float left = transform.position.x, right = transform.position.x;
			// The anchor decides where the box lies around the position. A left anchor extends a
			// full width to the right, a centre anchor a half width each way, and a right anchor a
			// full width to the left.
			if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT) {
				right += factorWidth * 2;
			} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER) {
				left -= factorWidth;
				right += factorWidth;
			} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
				left -= factorWidth * 2;
			}
			float up = transform.position.y, down = transform.position.y;
			if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT) {
				up += factorHeight * 2;
			} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT) {
				up += factorHeight;
				down -= factorHeight;
			} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
				down -= factorHeight * 2;
			}
			Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Strict comparisons mean a point exactly on the edge is not a hit.
			if (p.x > left && p.x < right && p.y < up && p.y > down) {
				EgghouseGame.mouseClicked = true;
				return true;
			}
		}
		return false;
	}

	void setupFlying(Vector3 to, float factor)
	{
		myFlyFrom = transform.position;
		myFlyTo = to;
		myFlyFactor = factor;
		myFlyProgress = 0.0f;
		if(!myPackedScript) myPackedScript = GetComponent<PackedSprite>();
	}

	bool animateBlinking(float passby)
	{
		float entryTime = 10f;
		float exitTime = 15f;
		// From 10 to 15 time units after landing the egg blinks. At 15 or later the caller
		// destroys it, and before 10 it stays as it is.
		if(passby >= entryTime && passby < exitTime) {
			// Visibility flips every 0.1 unit. For example, passby 10.05 gives 100.5%2 = 0.5,
			// which truncates to 0 and hides the egg. Passby 10.15 gives 1.5, which truncates to 1
			// and shows it.
			int factor = (int)((passby*10) % 2);
			if(0 == factor)
				gameObject.renderer.enabled = false;
			else
				gameObject.renderer.enabled = true;
			return true;
		} else if(passby >= exitTime) {
			return false;
		}
		return true;
	}

	bool animateFlyingNoDestroy()
	{
		// A progress of 1 means no flight is running. The field starts at 1, and setupFlying
		// resets it to 0.
		if(myFlyProgress == 1.0f) return false;
		GameClock clock = GameClock.instance;
		myFlyProgress += (clock.getClockDelta() * myFlyFactor);
		transform.position = Vector3.Lerp(myFlyFrom, myFlyTo, myFlyProgress);
		if(myPackedScript)
			myPackedScript.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f-myFlyProgress*0.5f));
		// Past 0.95 the egg snaps to the target and the flight ends.
		if(myFlyProgress > 0.95f) {
			myFlyProgress = 1.0f;
			transform.position = myFlyTo;
			return false;
		}
		return true;
	}

	bool animateFlying()
	{
		if(myFlyProgress == 1.0f) return false;
		bool result = animateFlyingNoDestroy();
		// A finished flight removes the egg, which ends its collect state.
		if(!result) 
			Destroy( gameObject );
		return result;
	}
}
