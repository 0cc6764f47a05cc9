/*
 * Moves a dropped fruit or honey item. SetDropType configures and launches it, and Update arcs it
 * down to ground level, optionally bouncing once, then rests it there blinking until it expires or
 * is clicked. A click flies it to the player's basket and credits the bonus, tracked count, money
 * and a sound. Fruit counts were lowered by one on dropping, so a collected fruit nets zero on
 * those counts.
 */
using UnityEngine;

public class DropItem : BaseMoveObject {
	private int 			myDropFruitType;
	private float 			GRAVITY = -0.2f;
	private float 			XSPEED_MIN = 1.0f;
	private float 			YSPEED_MIN = 1.5f;
	private bool 			hasBounce;
	private STATE 			myState;
	private bool 			hitGround;
	private int 			dir;
	private float			myStartTimeCountDown;
	private GameObject		myShadow;
	public	GameObject		shadowPrefab;
	private bool			allowCollect;
	private bool			hasShadow;
	private bool			removeOnceGround;

	enum STATE {
		DROPOUT,
		ONGROUND,
		COLLECT
	}

	// Use this for initialization
	void Awake () {
		myState = STATE.DROPOUT;
		hitGround = false;
		// Random.Range with int bounds excludes the upper bound, so this yields 0 or 1, mapped to
		// -1 or 1 as a horizontal sign.
		dir = Random.Range(0,2);
		if (dir == 0) {
			dir = -1;
		}
	}


	public void SetDropType(int type, bool hasxmove = false, bool hasbounce = false, bool isClickable = true, bool removeNow = false, bool shadow = true, float scale = 0.9f){
		hasBounce = hasbounce;
		myDropFruitType = type;
		allowCollect = isClickable;
		hasShadow = shadow;
		removeOnceGround = removeNow;
		myStartTimeCountDown = Time.time;

		// Only values below the BEE bonus index are fruit; each recognised fruit is subtracted
		// from the level bonus and tracked count, to be added back if the player collects it.
		if ((int)myDropFruitType < (int)BONUS_TYPE.BEE) {
			GameGlobals gg = GameGlobals.instance;
			if (myDropFruitType == (int)EnemyType.APPLE_DROP) {
				GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.APPLE,-1);
				gg.AddToTrackedItem("Apple",-1);
			}else if (myDropFruitType == (int)EnemyType.STRAWBERRY_DROP) {
				GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.STRAWBERRY,-1);
				gg.AddToTrackedItem("Strawberry",-1);
			}else if (myDropFruitType == (int)EnemyType.GRAPE_DROP) {
				GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.GRAPE,-1);
				gg.AddToTrackedItem("Grape",-1);
			}else if (myDropFruitType == (int)EnemyType.ORANGE_DROP) {
				GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.ORANGE,-1);
				gg.AddToTrackedItem("Orange",-1);
			}

		}
		if (myDropFruitType != (int)BONUS_TYPE.BEE) {
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(-40,40)));
		}else if (myDropFruitType == (int)BONUS_TYPE.BEE) {
			transform.localRotation = Quaternion.identity;
		}
		transform.localScale = new Vector3(scale, scale, scale);
		if (!myPackedScript) {
			myPackedScript = GetComponent<PackedSprite>();

		}
		myPackedScript.PlayAnim(myDropFruitType);
		if (!hasxmove){
			mySpeed.x = 0;
		}else {
			// Horizontal speed is 1.0 to 2.5 in the chosen direction; the upward launch speed is
			// 1.5 to 3.75.
			mySpeed.x = Random.Range(XSPEED_MIN, XSPEED_MIN*2.5f)*dir;
		}
		mySpeed.y = Random.Range(YSPEED_MIN, YSPEED_MIN * 2.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (GardenCamera.myGamePaused) {
			return;
		}
		if (ClampObject())
			return;
		
		if (myState==STATE.ONGROUND){
			// The item is removed along with its shadow once animateBlinking reports false for the
			// elapsed value measured from the SetDropType timestamp.
			if (!animateBlinking(GardenCamera.gBubbleTime - myStartTimeCountDown)){
				Destroy (gameObject);
				if (myShadow != null) {
					Destroy (myShadow.gameObject);
				}
				return;
			}
			// When the item is collectable and clicked, it switches to COLLECT, drops its shadow
			// and is aimed at the basket; otherwise it scrolls along with the scene.
			if (allowCollect && isMouseSingleClicked(0.9f) ) {
				myState = STATE.COLLECT;
				if (myShadow != null) {
					Destroy (myShadow.gameObject);
				}
				GameObject go2 = GameObject.FindWithTag("Player");
				Player myplayer = go2.GetComponent<Player>();
				
				GameAudio ga = GameAudio.instance;
				setupFlying(myplayer.GetBasketPos(), 3.0f);
				
				GameGlobals gg = GameGlobals.instance;
				// Each fruit gives back its bonus and tracked count plus 30 money; every other
				// type is counted as honey.
				if ((int)myDropFruitType < (int)BONUS_TYPE.BEE) {
					if (myDropFruitType == (int)EnemyType.APPLE_DROP) {
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.APPLE,1);
						gg.AddToTrackedItem("Apple",1);
						GameObject go1 = GameObject.FindWithTag("MainCamera");
						GardenCamera gc = go1.GetComponent<GardenCamera>();
						gc.UpdateMoney(30);
						ga.Play2DSound("Beep16",0.8f);
					}else if (myDropFruitType == (int)EnemyType.STRAWBERRY_DROP) {
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.STRAWBERRY,1);
						gg.AddToTrackedItem("Strawberry",1);
						GameObject go1 = GameObject.FindWithTag("MainCamera");
						GardenCamera gc = go1.GetComponent<GardenCamera>();
						gc.UpdateMoney(30);
						ga.Play2DSound("Beep16",0.8f);
					}else if (myDropFruitType == (int)EnemyType.GRAPE_DROP) {
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.GRAPE,1);
						gg.AddToTrackedItem("Grape",1);
						GameObject go1 = GameObject.FindWithTag("MainCamera");
						GardenCamera gc = go1.GetComponent<GardenCamera>();
						gc.UpdateMoney(30);
						ga.Play2DSound("Beep16",0.8f);
					}else if (myDropFruitType == (int)EnemyType.ORANGE_DROP) {
						GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.ORANGE,1);
						gg.AddToTrackedItem("Orange",1);
						GameObject go1 = GameObject.FindWithTag("MainCamera");
						GardenCamera gc = go1.GetComponent<GardenCamera>();
						gc.UpdateMoney(30);
						ga.Play2DSound("Beep16",0.8f);
					}
				}else {
					GardenCamera.levelData.numHoney++;
					gg.AddToTrackedItem("Honey",1);
					ga.Play2DSound("Beep16",0.8f);
				}
				
			}else {
				ScrollAlongX();
			}

		} else if (myState == STATE.DROPOUT) 
		{
			GameClock gc = GameClock.instance;
			// Gravity lowers vertical speed by 0.2 per Update regardless of frame time, while
			// displacement uses the clock delta; a 3.0 launch turns downward after 15 frames.
			mySpeed.y += GRAVITY; 
			float xoffset = mySpeed.x * gc.getClockDelta();
			float yoffset = mySpeed.y * gc.getClockDelta();

			// The step is taken only if it keeps the item at or above ground level; otherwise the
			// item bounces or lands without moving this frame.
			if ((transform.position.y + yoffset) >= BUBBLE_GLOBAL.GROUND_LEVEL) {
				transform.position = new Vector3(transform.position.x + xoffset, transform.position.y +yoffset, transform.position.z);
			}else {
				// A bouncing item relaunches once, on first contact, at 70 to 90 percent of the
				// minimum speeds (for example y 1.05 to 1.35); the next contact lands it.
				if (hasBounce && !hitGround) {
					mySpeed.x = Random.Range(XSPEED_MIN*.7f, XSPEED_MIN * .9f)*dir;
					mySpeed.y = Random.Range(YSPEED_MIN*.7f, YSPEED_MIN * .9f);
					hitGround = true;
				}else {
					hitGround = true;
					if (hitGround){
						if (removeOnceGround) {
							Destroy(gameObject);
						}else {
							myState = STATE.ONGROUND;
							mySpeed.x = 0;
							mySpeed.y = 0;
							// Snapping to GROUND_LEVEL closes any gap left when the last step was
							// skipped.
							transform.position = new Vector3(transform.position.x, BUBBLE_GLOBAL.GROUND_LEVEL,transform.position.z);
							
							if (hasShadow) {
								myShadow = (GameObject) Instantiate(shadowPrefab, new Vector3(transform.position.x, BUBBLE_GLOBAL.GROUND_LEVEL - BUBBLE_GLOBAL.SHADOW_OFFSET,transform.position.z+.1f), Quaternion.identity);
								// The shadow is parented to the item so it scrolls with it, and it
								// is destroyed explicitly on expiry or collection.
								myShadow.transform.parent = transform;
								myShadow.transform.localScale = new Vector3(0.25f, 0.4f, 1.0f);
							}
						}

					}
				}

			}

			
		}
		else if (myState == STATE.COLLECT){
			animateFlying();
		}
	}




}
