/*
 * Drives one creature in the egg house through its life: StartInHouse binds it to a save slot and
 * picks its first animation, then Update rocks unhatched eggs, shows a request bubble once its
 * wait time runs out, and drops rewards while it is happy. A matching item touching it registers
 * it in static EgghouseGame fields through the trigger handlers. MakeMeHappy then plays an item
 * animation whose completion callback checks for a level-up, saves, and restarts the wait and
 * reward timers through PlayMoodAnim and calcTimeInterval. All timers are measured against the
 * shared EgghouseGame.gEggGameTimePassed clock, and the bubble, shadow and emotion helpers are
 * separate scene objects that DeleteFuzzball destroys alongside it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[RequireComponent (typeof (PackedSprite))]
public class Fuzzball : MonoBehaviour {
	public enum ANIMAL { EGGSUSHI = 0, EGGORANGE = 1, EGGSTORY = 2 }	// petAttr.type: EGG_TYPE SUSHICAT, SUSHIMOUSE, JUICEMOUSE (EgghouseGame's prefabs; the story egg is 2)
	public enum STAGE { EGG = 0 }	// petAttr.state of a new egg (EGG_STATE.EGG)
	/// <summary>
	/// Seconds from myWaitCycleStart until CryFor fires; set by calcTimeInterval.
	/// </summary>
	float WAIT_TIME;
	/// <summary>
	/// Both cycle starts are readings of EgghouseGame.gEggGameTimePassed, not Time.time.
	/// </summary>
	private float myRewardCycleStart = 0.0f;
	private float myWaitCycleStart = 0.0f;
	/// <summary>
	/// How many rewards this cycle may drop; reward_counter counts the ones already dropped.
	/// </summary>
	private int reward_amount = 0;
	private int reward_counter = 0;
	/// <summary>
	/// Seconds between reward drops; derived from WAIT_TIME in calcTimeInterval.
	/// </summary>
	float REWARD_TIME;
	public GameObject shadowPrefab;
	public GameObject emotionPrefab;
	public GameObject talkingPrefab;
	public GameObject talkingItemPrefab;
	public GameObject itemAnimPrefab;
	public GameObject rewardPrefab;
	
	private GameObject talkingBubble;
	private GameObject talkingItem;
	private GameObject shadow;
	private GameObject myEmotion;
	private GameObject animItem;
	private EGG_MOOD myMood;
	
	/// <summary>
	/// Rocking direction for unhatched eggs: 1 tilts positive, -1 negative; StartInHouse seeds it
	/// with -1.
	/// </summary>
	private int dir;
	/// <summary>
	/// Index into GameGlobals.save_data.fuzzballs; stays -1 until StartInHouse sets it, so saving
	/// and deleting need StartInHouse first.
	/// </summary>
	private int houseId = -1;
	private PackedSprite myPackedScript;
	private petAttr attribute;
	/// <summary>
	/// Animation index for the main sprite, chosen from the game state and replayed by
	/// PlayMoodAnim.
	/// </summary>
	private int animIndex;
	/// <summary>
	/// While set, Update returns at once; animation-complete callbacks are not blocked by it.
	/// </summary>
	private bool myPaused = false;
	// Use this for initialization
	void Awake() {
		myPackedScript = this.gameObject.GetComponent<PackedSprite>();
		// Start later overrides this scale with 0.75.
		this.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
	}
	// Use this for initialization
	void Start () {
		
		reward_amount = 0;
		// The helpers are instantiated without a parent, so they do not follow this object and
		// must be destroyed by hand in DeleteFuzzball.
		talkingBubble = (GameObject) Instantiate(talkingPrefab, 
			new Vector3(this.transform.position.x + 0.7f, this.transform.position.y + 1.65f, this.transform.position.z-0.05f), Quaternion.identity);
		talkingItem = (GameObject) Instantiate(talkingItemPrefab, 
			new Vector3(talkingBubble.transform.position.x, talkingBubble.transform.position.y + 0.03f, talkingBubble.transform.position.z-0.05f), Quaternion.identity);
		// The bubble's copy of an item has its collider off, so it takes no part in trigger
		// contacts.
		talkingItem.collider.enabled = false;
		this.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		shadow = (GameObject) Instantiate(shadowPrefab, 
			new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.05f), Quaternion.identity);
		shadow.transform.localScale = new Vector3(0.8f, 0.7f, 1f);
		myEmotion = (GameObject) Instantiate(emotionPrefab, 
			new Vector3(this.transform.position.x, this.transform.position.y + 1f, this.transform.position.z-0.05f), Quaternion.identity);
		myEmotion.transform.localScale = new Vector3(0.8f, 0.7f, 1f);
		PackedSprite friendSprite = myEmotion.GetComponent<PackedSprite>();
		friendSprite.PlayAnim(0);
		friendSprite.Hide(true);
		EgghouseItem talkItem = talkingItem.GetComponent<EgghouseItem>();
		talkItem.SetupItem( EgghouseGame.GIVING.MILK, false, false );
		talkingItem.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		talkingBubble.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		// The bubble starts hidden; CryFor shows it when the wait runs out.
		HideTalkingItem();
	}
	
	public void PauseFuzzball() {
		myPaused = true;
		// Unity's overloaded bool test makes a destroyed helper, such as animItem after
		// AfterAnimPlayed, count as missing here.
		if(myEmotion) {
			PackedSprite emotionSprite = myEmotion.GetComponent<PackedSprite>();
			emotionSprite.PauseAnim();
		}
		if(talkingItem) {
			// The bubble item's animation is paused only while it is visible.
			if(talkingItem.renderer.enabled) {
				PackedSprite itemsprite = talkingItem.GetComponent<PackedSprite>();
				itemsprite.PauseAnim();
			}
		}
		if(animItem) {
			PackedSprite anim = animItem.GetComponent<PackedSprite>();
			anim.PauseAnim();
		}
	}
	public void ResumeFuzzball() {
		myPaused = false;
		if(myEmotion) {
			PackedSprite emotionSprite = myEmotion.GetComponent<PackedSprite>();
			emotionSprite.UnpauseAnim();
		}
		if(talkingItem.renderer.enabled) {
			PackedSprite itemsprite = talkingItem.GetComponent<PackedSprite>();
			itemsprite.UnpauseAnim();
		}
		if(animItem) {
			PackedSprite anim = animItem.GetComponent<PackedSprite>();
			anim.UnpauseAnim();
		}
	}
	public petAttr getPetAttr() {
		return attribute;
	}
	
	public void DeleteFuzzball() {
		GameGlobals global = GameGlobals.instance;
		// Clears this creature's save slot before its objects are removed.
		global.save_data.fuzzballs[houseId].reset();
		if(shadow) {
			Object.Destroy(shadow.gameObject);
		}
		if(talkingBubble) {
			Object.Destroy(talkingBubble.gameObject);
		}
		if(talkingItem) {
			Object.Destroy(talkingItem.gameObject);
		}
		if(myEmotion) {
			Object.Destroy(myEmotion.gameObject);
		}
		// Unity defers Destroy to the end of the frame, so callers such as GraduateFuzzball can
		// keep running after this returns.
		Object.Destroy(this.gameObject);
	}
	
	public void EnableInteraction() {
		// Disabling the behaviour stops Update; OnTriggerEnter checks this.enabled itself because
		// Unity still delivers trigger messages to disabled components.
		this.enabled = true;
		myPackedScript.SetColor(Color.white);
		PackedSprite talkSprite = talkingBubble.GetComponent<PackedSprite>();
		talkSprite.SetColor(Color.white);
		PackedSprite itemSprite = talkingItem.GetComponent<PackedSprite>();
		itemSprite.SetColor(Color.white);
	}
	
	public void DisableInteraction() {
		this.enabled = false;
		myPackedScript.SetColor(Color.grey);
		PackedSprite talkSprite = talkingBubble.GetComponent<PackedSprite>();
		talkSprite.SetColor(Color.grey);
		PackedSprite itemSprite = talkingItem.GetComponent<PackedSprite>();
		itemSprite.SetColor(Color.grey);
	}
	
	private float getWaitTimePassed() {
		// Seconds since the current wait cycle began.
		float deltaTime = EgghouseGame.gEggGameTimePassed - myWaitCycleStart;
		return deltaTime;
	}
	
	private float getRewardTimePassed() {
		float deltaTime = EgghouseGame.gEggGameTimePassed - myRewardCycleStart;
		return deltaTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(myPaused) {
			return;
		}
		GameClock clock = GameClock.instance;
		if(attribute.isNotYetBaby()) {
			// rotation.z is the quaternion component, sin(angle/2), so ±0.035 is a tilt of about
			// ±4 degrees; past either limit the direction flips, giving a back-and-forth rock.
			if(this.transform.rotation.z < -0.035f) {
				dir = 1;
			} else if(this.transform.rotation.z > 0.035f) {
				dir = -1;
			}
			if(dir == 1) {
				// Turns 5 degrees per second of game-clock time.
				this.transform.Rotate(0, 0, 5.0f * clock.getClockDelta(), Space.Self);
			} else if(dir == -1) {
				this.transform.Rotate(0, 0, -5.0f * clock.getClockDelta(), Space.Self);
			}
		}
		
		// The cry check comes first, so once the wait has run out no reward is dropped or sleep
		// started in that frame.
		if(getWaitTimePassed() >= WAIT_TIME) {
			CryFor();
		} else if(myMood == EGG_MOOD.HAPPY 
		&& !EgghouseGame.egghouseHasStoryLine 
		&& getRewardTimePassed() >= REWARD_TIME) {
			// Drop pattern by stage, using counter values 0,1,2,3: baby gives types 1,0; adult
			// gives 1,1,1,0; later stages alternate 0,1,0,1. Unhatched eggs get a spawned reward
			// with no drop type set.
			if(reward_counter < reward_amount) {
				GameObject reward = (GameObject) Instantiate(rewardPrefab, 
					new Vector3(this.transform.position.x + 0.4f, this.transform.position.y, this.transform.position.z-0.10f), 
					Quaternion.identity);
				EggReward rewardScript = reward.GetComponent<EggReward>();
				if(attribute.isNotYetBaby()) {
					//do nothing
				} else if(attribute.isStateBaby()) {
					if(reward_counter == 0) {
						rewardScript.SetDropType(1, true, this.gameObject.transform.position.y, reward_counter, 0.7f);
					} else {
						rewardScript.SetDropType(0, true, this.gameObject.transform.position.y, reward_counter, 0.7f);
					}
				} else if(attribute.isStateAdult()) {
					if(reward_counter == 0) {
						rewardScript.SetDropType(1, true, this.gameObject.transform.position.y, reward_counter, 0.7f);
					} else if(reward_counter % 3 != 0) {
						rewardScript.SetDropType(1, true, this.gameObject.transform.position.y, reward_counter, 0.7f);
					} else {
						rewardScript.SetDropType(0, true, this.gameObject.transform.position.y, reward_counter, 0.7f);
					}
				} else {
					rewardScript.SetDropType(reward_counter % 2, true, this.gameObject.transform.position.y, reward_counter, 0.7f);
				}
				
				// Only the reward cycle restarts here; the wait cycle keeps running toward the
				// next cry.
				myRewardCycleStart = EgghouseGame.gEggGameTimePassed;
				++reward_counter;
			} else {
				// Every reward for this cycle has dropped, so the creature falls asleep until its
				// wait runs out.
				MakeMeSleepy();
			}
		}
	}
	
	private void MakeMeSleepy() {
		myMood = EGG_MOOD.SLEEP;
		// Only baby and later states change animIndex; an earlier state replays the current index.
		EGG_STATE state = attribute.getPetGameState();
		if(state == EGG_STATE.BABY) {
			animIndex = 2;
		} else if(state > EGG_STATE.BABY) {
			animIndex = 5;
		}
		myPackedScript.PlayAnim(animIndex);
	}
	
	void SaveFuzzballAttr() {
		GameGlobals global = GameGlobals.instance;
		// Writes the live attribute back into its slot and persists the whole save.
		global.save_data.fuzzballs[houseId] = attribute;
		global.SaveGameData();
	}
	
	public void MakeMeHappy(EgghouseGame.GIVING type) {
		GameObject camera = GameObject.FindWithTag("MainCamera");
		EgghouseGame cameraScript = camera.GetComponent<EgghouseGame>();
		// In the story line, the tutorial hint is hidden as soon as a request is met.
		if(EgghouseGame.egghouseHasStoryLine) {
			cameraScript.HideTutorial(true);
		}
		myMood = EGG_MOOD.HAPPY;
		HideTalkingItem();
		// Restarting both timers here keeps a cry or reward from firing while the item animation
		// plays; PlayMoodAnim restarts them again afterward.
		myWaitCycleStart = EgghouseGame.gEggGameTimePassed;
		myRewardCycleStart = EgghouseGame.gEggGameTimePassed;
		//drop item
		animItem = (GameObject) Instantiate(
			itemAnimPrefab, 
			new Vector3(this.transform.position.x + 0.3f, 
				this.transform.position.y + 0.6f, this.transform.position.z-0.05f), Quaternion.identity);
		animItem.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		PackedSprite animItemSprite = animItem.GetComponent<PackedSprite>();
		// Each requested item gets its own anchor, offset and animation index; KYU creatures use
		// slightly different offsets for food, milk and honey.
		if(type == EgghouseGame.GIVING.FOOD) {
			animItemSprite.SetAnchor(SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER);
			if(attribute.type == (int)EGG_TYPE.KYU) {
				animItem.transform.localPosition = new Vector3(this.transform.position.x + 0.4f, 
					this.transform.position.y + 0.05f, this.transform.position.z-0.05f);
			} else {
				animItem.transform.localPosition = new Vector3(this.transform.position.x + 0.35f, 
					this.transform.position.y + 0.1f, this.transform.position.z-0.05f);
			}
			animItemSprite.PlayAnim(2);
		} else if(type == EgghouseGame.GIVING.MILK 
		|| type == EgghouseGame.GIVING.HONEY) {
			animItemSprite.SetAnchor(SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET);
			if(attribute.type == (int)EGG_TYPE.KYU) {
				animItem.transform.localPosition = new Vector3(this.transform.position.x + 0.7f, 
					this.transform.position.y + 0.5f, this.transform.position.z-0.05f);
			} else {
				animItem.transform.localPosition = new Vector3(this.transform.position.x + 0.6f, 
					this.transform.position.y + 0.6f, this.transform.position.z-0.05f);
			}
			
			if(type == EgghouseGame.GIVING.MILK) {
				animItemSprite.PlayAnim(0);
			} else {
				animItemSprite.PlayAnim(1);
			}
		} else if(type == EgghouseGame.GIVING.RATTLE) {
			animItemSprite.SetAnchor(SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER);
			animItem.transform.localPosition = new Vector3(this.transform.position.x + 0.7f, 
				this.transform.position.y + 0.8f, this.transform.position.z-0.05f);
			animItemSprite.PlayAnim(3);
		} else if(type == EgghouseGame.GIVING.SHOWER) {
			animItem.transform.localPosition = new Vector3(this.transform.position.x-0.65f, 
				this.transform.position.y + 2.3f, this.transform.position.z-0.05f);
			animItemSprite.SetAnchor(SpriteRoot.ANCHOR_METHOD.UPPER_LEFT);
			animItemSprite.PlayAnim(4);
		} else if(type == EgghouseGame.GIVING.BOOK) {
			animItemSprite.SetAnchor(SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER);
			animItem.transform.localPosition = new Vector3(this.transform.position.x + 0.4f, 
				this.transform.position.y + 0.05f, this.transform.position.z-0.05f);
			animItemSprite.PlayAnim(5);
		}
		if(myEmotion) {
			PackedSprite emotionSprite = myEmotion.GetComponent<PackedSprite>();
			emotionSprite.Hide(true);
		}
		// AfterAnimPlayed runs once this item animation finishes and carries on the feeding flow.
		animItemSprite.SetAnimCompleteDelegate(AfterAnimPlayed);
	}
	
	private void AfterAnimPlayed(SpriteBase sp) {
		// The delegate is cleared first so it cannot fire again for this sprite.
		sp.SetAnimCompleteDelegate(null);
		GameObject camera = GameObject.FindWithTag("MainCamera");
		EgghouseGame cameraScript = camera.GetComponent<EgghouseGame>();
		// sp is the item animation created by MakeMeHappy; the animItem field keeps pointing at
		// it, and Unity's null test then treats it as gone.
		Object.Destroy(sp.gameObject);
		GameAudio gameAudio = GameAudio.instance;
		EGG_STATE newState = EGG_STATE.NONE;
		// isLevelUp reports through newState which state was reached.
		bool levelUp = attribute.isLevelUp(ref newState);
		if(levelUp) {
			// The level-up is saved before any animation or sound, so it persists even if the
			// scene is left early.
			SaveFuzzballAttr();
			bool playSound = false;
			// Cracking plays animation 7 and returns; AfterCracking starts the timers when it
			// ends, so PlayMoodAnim is not called here.
			if(newState == EGG_STATE.EGG_CRACKED) {
				animIndex = 7;
				myPackedScript.PlayAnim(animIndex);
				myPackedScript.SetAnimCompleteDelegate(AfterCracking);
				gameAudio.Play2DSound("Eggcrack");
				if(myEmotion) {
					PackedSprite emotionSprite = myEmotion.GetComponent<PackedSprite>();
					emotionSprite.Hide(true);
				}
				return;
			}
			else if(newState == EGG_STATE.BABY) {
				animIndex = 0;
				gameAudio.Play2DSound("Eggcrack");
				if(EgghouseGame.egghouseHasStoryLine) {
					playSound = true;
					// In the story line, hatching pauses the game and leaves the scene four
					// seconds later through delayStoryLineExit.
					StartCoroutine("delayStoryLineExit");
				}
				
			} else if(newState >= EGG_STATE.ADULT_NO_STUDY) {
				animIndex = 3;
				if(newState == EGG_STATE.GRADUATION) {
					playSound = true;
					cameraScript.AddtoGraduationList(this);
				}
			}
			// BigWin plays on a level-up unless the story line or graduation has already claimed
			// the moment; graduation and later states never play it.
			if(!playSound && newState < EGG_STATE.GRADUATION) {
				gameAudio.Play2DSound("BigWin");
			}
		}
		else {
			// Without a level-up, only baby and adult states pick a new index; other states replay
			// the current one.
			EGG_STATE state = attribute.getPetGameState();
			if(state == EGG_STATE.BABY) {
				animIndex = 0;
			} else if(state == EGG_STATE.ADULT || state == EGG_STATE.ADULT_STUDY) {
				animIndex = 3;
			}
		}
		// false selects the regular, stage-based timing in calcTimeInterval rather than the
		// shorter first-start timing.
		PlayMoodAnim(false);
	}
	
	private void AfterCracking(SpriteBase sp) {
		// Unhooks itself so later plays of the main sprite do not call it again.
		myPackedScript.SetAnimCompleteDelegate(null);
		animIndex = 8;
		PlayMoodAnim(false);
	}
	
	/// <summary>
	/// Must run before the first Update, which reads attribute, and before any call that uses
	/// houseId.
	/// </summary>
	public void StartInHouse(int id, petAttr attr) {
		houseId = id;
		reward_amount = 0;
		attribute = attr;
		myMood = EGG_MOOD.SLEEP;
		dir = -1;
		
		this.transform.rotation = Quaternion.identity;
		EGG_STATE state = attribute.getPetGameState();
		if(state == EGG_STATE.NONE) {
			animIndex = 6;
		} else if(state == EGG_STATE.EGG_CRACKED) {
			animIndex = 8;
		} else if(state == EGG_STATE.BABY) {
			animIndex = 2;
		} else if(state > EGG_STATE.BABY) {
			animIndex = 5;
		}
		// true gives the first cycle a short random wait.
		PlayMoodAnim(true);
	}
	
	/// <summary>
	/// Maps a crying mood to the item it asks for; happy or sleeping moods give NONE.
	/// </summary>
	public EgghouseGame.GIVING wantWhat() {
		if(myMood == EGG_MOOD.CRY_HONEY)
			return EgghouseGame.GIVING.HONEY;
		else if(myMood == EGG_MOOD.CRY_MILK) 
			return EgghouseGame.GIVING.MILK;
		else if(myMood == EGG_MOOD.CRY_RATTLE)
			return EgghouseGame.GIVING.RATTLE;
		else if(myMood == EGG_MOOD.CRY_FOOD)
			return EgghouseGame.GIVING.FOOD;
		else if(myMood == EGG_MOOD.CRY_SHOWER)
			return EgghouseGame.GIVING.SHOWER;
		else if(myMood == EGG_MOOD.CRY_BOOK)
			return EgghouseGame.GIVING.BOOK;
		return EgghouseGame.GIVING.NONE;
	}
	
	public int getArrayId() {
		return houseId;
	}
	
	/// <summary>
	/// Every new animation also starts a fresh wait and reward cycle from the current game time.
	/// </summary>
	private void PlayMoodAnim(bool isStarting) {
		myPackedScript.PlayAnim(animIndex);
		
		calcTimeInterval(isStarting);
		myWaitCycleStart = EgghouseGame.gEggGameTimePassed;
		myRewardCycleStart = EgghouseGame.gEggGameTimePassed;
	}
	
	/// <summary>
	/// Egg states drop nothing; later stages drop more and wait longer. The first cycle uses a
	/// short random wait, later ones a base from EgghouseGame plus a term scaled by attribute.type.
	/// </summary>
	private void calcTimeInterval(bool isFirstStarted) {
		if(attribute.isNotYetBaby()) {
			reward_amount = 0;
			if(isFirstStarted) {
				WAIT_TIME = Random.Range(3.5f, 4.5f);
			} else {
				WAIT_TIME = EgghouseGame.wait_max_1 + attribute.type;
			}
		} else if(attribute.isStateBaby()) {
			reward_amount = 1;
			if(isFirstStarted) {
				reward_amount = 1;
				WAIT_TIME = Random.Range(5f, 7f);
			} else {
				reward_amount = 2;
				WAIT_TIME = EgghouseGame.wait_max_2 + attribute.type;
			}
		} else if(attribute.isStateAdult()) {
			if(isFirstStarted) {
				reward_amount = 1;
				WAIT_TIME = Random.Range(12.0f, 16.0f);
			} else {
				reward_amount = 4;
				// Example: type 1 gives wait_max_3 + 2 seconds.
				WAIT_TIME = EgghouseGame.wait_max_3 + attribute.type * 2f;
			}
		} else {
			if(isFirstStarted) {
				reward_amount = 2;
				WAIT_TIME = Random.Range(18.0f, 24.0f);
			} else {
				reward_amount = 8;
				WAIT_TIME = EgghouseGame.wait_max_4 + attribute.type * 4f;
			}
		}
		if(reward_amount == 0) {
			// With no rewards the reward branch would send the egg to sleep at once, since counter
			// 0 already equals amount 0; 1000 seconds keeps that branch from firing before the cry
			// unless WAIT_TIME exceeds it.
			REWARD_TIME = 1000f;
		} else {
			// Dividing by amount + 1 spreads the drops evenly with one interval left before the
			// cry: WAIT_TIME 20 with 4 rewards gives REWARD_TIME 4, so drops come near 4, 8, 12
			// and 16 seconds.
			REWARD_TIME = WAIT_TIME/(reward_amount + 1);
		}
		// Restarting the counter lets the new cycle drop its full amount.
		reward_counter = 0;
	}
	
	private void CryFor() {
		// Update calls this every frame once the wait has run out, so the visible bubble stops it
		// from repeating.
		if(talkingBubble.renderer.enabled == true) {
			//it's already crying
			return;
		}
		GameAudio gameAudio = GameAudio.instance;
		// Random.Range with ints excludes the maximum, so this picks Moan1 to Moan4.
		string soundname = "Moan" + Random.Range(1, 5);
		gameAudio.Play2DSound(soundname);
		myMood = EGG_MOOD.CRY_HONEY;
		// If AllOrders has no entry for this state, the mood stays CRY_HONEY and the method
		// returns before the bubble is shown.
		if (attribute.state >= EgghouseGame.AllOrders.Count)
		{
			return;
		}
		// The requested item depends only on the creature's current state.
		myMood = EgghouseGame.AllOrders[attribute.state];
		EGG_STATE state = attribute.getPetGameState();
		if(state == EGG_STATE.NONE) {
			animIndex = 6;
		} else if(state == EGG_STATE.EGG_CRACKED) {
			animIndex = 8;
		} else if(state == EGG_STATE.BABY) {
			// Adult states keep their current animation while crying.
			animIndex = 1;
		}
		myPackedScript.PlayAnim(animIndex);
		// The emotion sprite is shown only up to the baby state.
		if(myEmotion && state <= EGG_STATE.BABY) {
			PackedSprite emotionSprite = myEmotion.GetComponent<PackedSprite>();
			emotionSprite.PlayAnim(0);
			emotionSprite.Hide(false);
		}
		
		ShowTalkingItem();
	}
	
	private void ShowTalkingItem() {
		talkingBubble.renderer.enabled = true;
		talkingItem.renderer.enabled = true;
		PackedSprite itemSprite = talkingItem.GetComponent<PackedSprite>();
		int anim = 0;
		// Picks the bubble animation for the requested item; moods without a case fall back to 0.
		if(myMood == EGG_MOOD.CRY_HONEY) {
			anim = 1; //Honey animator
		} else if(myMood == EGG_MOOD.CRY_FOOD) {
			anim = 2;
		} else if(myMood == EGG_MOOD.CRY_MILK) {
			anim = 0; //Milk animator
		} else if(myMood == EGG_MOOD.CRY_RATTLE) {
			anim = 3; //Rattle animator
		} else if(myMood == EGG_MOOD.CRY_SHOWER) {
			anim = 4;
		} else if(myMood == EGG_MOOD.CRY_BOOK) {
			anim = 5;
		}
		itemSprite.PlayAnim(anim);
		//check if there's tutorial to plopulate new animator
		GameGlobals global = GameGlobals.instance;
		if(global.save_data.eggTutorial == false && EgghouseGame.egghouseHasStoryLine) {
			GameObject camera = GameObject.FindWithTag("MainCamera");
			EgghouseGame cameraScript = camera.GetComponent<EgghouseGame>();
			if(cameraScript.HasEggInHouse()) {
				cameraScript.ForceUnlockRattle();
			}
			// The tutorial receives the same index, cast to GIVING.
			cameraScript.ShowTutorial((EgghouseGame.GIVING)anim);
		}
		//end checking
	}
	
	private void HideTalkingItem() {
		talkingBubble.renderer.enabled = false;
		talkingItem.renderer.enabled = false;
	}
	
	private void OnTriggerEnter(Collider other) {
		// Only items tagged EggItem count; the bubble's own item has its collider off.
		if(this.enabled && other.tag == "EggItem") {
			EgghouseItem itemScript = other.gameObject.GetComponent<EgghouseItem>();
			if(itemScript != null) {
				// && binds tighter than ||, so each item and mood pair is tested as one unit, and
				// any matching pair registers this creature as the feeding target.
				if(itemScript.GetItemType() == EgghouseGame.GIVING.HONEY
				&& myMood == EGG_MOOD.CRY_HONEY
				|| itemScript.GetItemType() == EgghouseGame.GIVING.MILK
				&& myMood == EGG_MOOD.CRY_MILK
				|| itemScript.GetItemType() == EgghouseGame.GIVING.FOOD
				&& myMood == EGG_MOOD.CRY_FOOD
				|| itemScript.GetItemType() == EgghouseGame.GIVING.RATTLE
				&& myMood == EGG_MOOD.CRY_RATTLE
				|| itemScript.GetItemType() == EgghouseGame.GIVING.SHOWER
				&& myMood == EGG_MOOD.CRY_SHOWER
				|| itemScript.GetItemType() == EgghouseGame.GIVING.BOOK
				&& myMood == EGG_MOOD.CRY_BOOK
				) {
					EgghouseGame.curActiveFuzzball = this.gameObject;
				}
			}
			// A sell item marks this creature for selling whatever its mood.
			if(itemScript.GetItemType() == EgghouseGame.GIVING.SELL) {
				Debug.Log("Selling this one");
				EgghouseGame.curSellingFuzzball = this.gameObject;
			}
		}
	}
	
	private void OnTriggerExit(Collider other) {
		// Each static is cleared only if it still points at this creature, so a target claimed by
		// another one is left alone.
		if(EgghouseGame.curActiveFuzzball == this.gameObject) {
			EgghouseGame.curActiveFuzzball = null;
		}
		if(EgghouseGame.curSellingFuzzball == this.gameObject) {
			EgghouseGame.curSellingFuzzball = null;
		}
	}
	
	bool isMouseInRange(Vector3 inputpos, float factor) {
		if(!myPackedScript) {
			myPackedScript = this.GetComponent<PackedSprite>();
		}
		// Half-extents come from sprite size times the absolute scale and factor: width 2, scale
		// 0.75 and factor 1 give offsetX 0.75.
		float offsetX = myPackedScript.width * Mathf.Abs(this.transform.localScale.x * factor)/2;
		float offsetY = myPackedScript.height * Mathf.Abs(this.transform.localScale.y * factor)/2;
		float left = this.transform.position.x;
		float right = this.transform.position.x;
		// The anchor decides which side of the position the box extends to; a left anchor with
		// offsetX 0.75 spans x from position.x to position.x + 1.5.
		if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT) {
			right += 2*offsetX;
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER) {
			left -= offsetX;
			right += offsetX;
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
			left -= 2*offsetX;
		}
		float top = this.transform.position.y;
		float bottom = this.transform.position.y;
		if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT) {
			top += 2*offsetY;
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT) {
			top += offsetY;
			bottom -= offsetY;
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT
		|| myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
			bottom -= 2*offsetY;
		}
		// Strict comparisons leave points exactly on an edge outside.
		if(inputpos.x > left && inputpos.x < right
		&& inputpos.y < top && inputpos.y > bottom) {
			return true;
		}
		return false;
	}
	
	private IEnumerator delayStoryLineExit() {
		GameObject camera = GameObject.FindWithTag("MainCamera");
		EgghouseGame cameraScript = camera.GetComponent<EgghouseGame>();
		// Pauses the whole game and this creature, so no cry or reward fires during the wait.
		cameraScript.PauseGame(true);
		myPaused = true;
		// WaitForSeconds uses scaled time, so a zero timeScale would hold the exit back.
		yield return new WaitForSeconds(4f);
		cameraScript.ForceLeaveAfterStoryLine();
		StopCoroutine("delayStoryLineExit");
	}
	
	public void GraduateFuzzball() {
		Debug.Log("Graduation Playing Fanfare");
		GameAudio gameAudio = GameAudio.instance;
		gameAudio.Play2DSound("Fanfare");
		// type is read before DeleteFuzzball resets the save slot and destroys this object.
		int type = attribute.type;
		DeleteFuzzball();
		GameObject camera = GameObject.FindWithTag("MainCamera");
		EgghouseGame cameraScript = camera.GetComponent<EgghouseGame>();
		cameraScript.DisplayGraduation(type);
	}
}
