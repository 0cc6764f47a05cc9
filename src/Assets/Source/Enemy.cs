/*
 * Controls a bee that patrols back and forth along x between bounds that shift rightward over
 * time, until the player clicks it. A click spawns an electric effect, plays a sound, advances the
 * bee tutorial where set up, counts a kill bonus and drops a collectable honey item. The bee then
 * bounces and, when that animation completes, flies off diagonally. In the clean-screen stage it
 * flies off the same way, and later stages freeze it.
 */
using UnityEngine;

public class Enemy : BaseMoveObject {
	enum STATE {
		BEE_FLYING,
		BEE_ATTACK,
		BEE_BOUNCE,
		BEE_GONE
	}
	private float		FLY_DIST = 3.8f;
	private float		FLY_OFFSET = 0.6f;
	private STATE		myState;
	private bool		myPause;
	private bool		facingLeft;
	private float		stopLeft;
	private float		stopRight;
	private float		BEE_SIZE = 0.8f;
	public GameObject	linkHoneyPrefab;
	public GameObject	linkElectricPrefab;

	private bool		prev_animating;
	// Use this for initialization
	public void 	Start () {
		myState = STATE.BEE_FLYING;
		myPackedScript = GetComponent<PackedSprite>();
		myPackedScript.PlayAnim(0);
		// A negative x scale is used while heading right and a positive one while heading left.
		transform.localScale = new Vector3(-1 * BEE_SIZE , BEE_SIZE, 1.0f);
		facingLeft = false;
		stopRight = -3.6f;
		stopLeft = -5.8f;
		gameObject.collider.isTrigger = true;
		myPause = false;
	}

	public void PauseFlying(){
		myPause = true;
	}

	public void ResumeFlying(){
		myPause = false;
	}

	/// <summary>
	/// Remembers whether the sprite was animating, so ResumeBee only unpauses an animation that was
	/// playing.
	/// </summary>
	public void PauseBee()
	{
		PauseFlying();
		prev_animating = myPackedScript.IsAnimating();
		myPackedScript.PauseAnim();
	}

	public void ResumeBee()
	{
		ResumeFlying();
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
		if (ClampObject())
			return;

		GameClock gc = GameClock.instance;
		if (GardenCamera.myGameStage == GardenCamera.STAGE.CLEANSCREEN) {
			
			float flyleft = 6.0f*gc.getClockDelta();
			transform.position = new Vector3(transform.position.x+flyleft,transform.position.y+flyleft, transform.position.z);
			return;
		}
		if (GardenCamera.myGameStage > GardenCamera.STAGE.CLEANSCREEN) {
			return;
		}

		if (myState == STATE.BEE_FLYING) {
			
			if (isMouseSingleClicked(1.0f)) {
				if (linkElectricPrefab) {
					GameObject temp =(GameObject) Instantiate(linkElectricPrefab, new Vector3(transform.position.x, transform.position.y+0.1f, transform.position.z-0.1f), Quaternion.identity);
				}

				GameAudio ga = GameAudio.instance;
				ga.Play2DSound("Shock", 1.0f);

				GameObject go = GameObject.FindWithTag("MainCamera");
				GardenCamera gc1 = go.GetComponent<GardenCamera>();
				// This applies only in a bee-tutorial level not yet played: the first kill starts
				// the bee tutorial step, and a kill during the tutorial finishes it.
				if (GardenCamera.myCurLevelDef.bubbleTutorial == TUTORIAL_TYPE.TUTORIAL_BEE && !GardenCamera.tutorialPlayed) {
					if (GardenCamera.myGameStage != GardenCamera.STAGE.TUTORIAL) {
						gc1.StartTutorialMode(TUTORIAL_BUBBLE_STEP.STEP_BEE);
					}else {
						gc1.FinishTutorialMode(false);
					}
				}
				
				GardenCamera.myCurLevelDef.addBonus(BONUS_TYPE.KILLBEE,1);
				GameObject temp1 =(GameObject) Instantiate(linkHoneyPrefab, new Vector3(transform.position.x, transform.position.y, -1), Quaternion.identity);
				DropItem di = temp1.GetComponent<DropItem>();
				di.SetDropType((int)EnemyType.HONEY_DROP,false,false,true,false, true, 0.9f);			
				
				AfterHit();
				
			}else {
				// A paused bee still responds to clicks; only its patrol movement stops.
				if (myPause) {
					return;
				}
				if (!facingLeft) {
					if (transform.position.x < stopRight) {
						float offset = 2.0f*gc.getClockDelta();
						transform.position = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
					}else {
						facingLeft = true;
						transform.localScale = new Vector3(BEE_SIZE,BEE_SIZE , 1.0f);
						// On turning at the right bound, the window shifts right by 0.6 and widens
						// to 3.8 while stopRight is at or below Player.STOPAT_IF_FAST minus 3.8;
						// for example, -5.8/-3.6 becomes -5.2/-1.4.
						if (stopRight <= Player.STOPAT_IF_FAST - FLY_DIST) {
							stopLeft += FLY_OFFSET;
							stopRight = stopLeft+FLY_DIST;
						}
					}
				}else {
					if (transform.position.x > stopLeft) {
						float offset = 2.0f*gc.getClockDelta();
						transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
					}else {
						facingLeft = false;
						transform.localScale = new Vector3(-1 * BEE_SIZE , BEE_SIZE , 1.0f);
						// At the left bound the same shift applies while stopRight is at or below
						// SCN_RIGHT.
						if (stopRight <= GLOBAL_ENUM.SCN_RIGHT) {
							stopLeft += FLY_OFFSET;
							stopRight = stopLeft+FLY_DIST;
						}
					}
				}
			}
		}else if (myState == STATE.BEE_GONE) {
			transform.localScale = new Vector3(-1 * BEE_SIZE , BEE_SIZE , 1.0f);
			float flyleft = 6.0f*gc.getClockDelta();
			transform.position = new Vector3(transform.position.x+flyleft,transform.position.y+flyleft, transform.position.z);
		}
	}

	public void AfterHit() {
		// The collider leaves trigger mode and the bee is nudged up-left before the bounce
		// animation, whose completion calls FlyAway.
		gameObject.collider.isTrigger = false;
		transform.position= new Vector3(transform.position.x -0.2f, transform.position.y + 0.4f , transform.position.z);
		myPackedScript.PlayAnim("bounce");
		myState = STATE.BEE_BOUNCE;
		myPackedScript.SetAnimCompleteDelegate(FlyAway);
	}

	private void FlyAway(SpriteBase sp) {
		// The delegate is cleared so that the fly-away animation's completion does not call
		// FlyAway again.
		myPackedScript.SetAnimCompleteDelegate(null);
		myPackedScript.PlayAnim("flyaway");
		myState = STATE.BEE_GONE;
	}

}
