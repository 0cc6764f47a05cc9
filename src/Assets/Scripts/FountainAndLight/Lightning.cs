/*
 * Drives one light sprite through dark, light-up, flicker and steady bright stages. Callers start
 * the light-up, poll isReadyToFlick before calling AnimateFlicking, and then poll
 * isFinishFlicking.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {
	private enum STAGE {
		DARK,
		LIGHTUP,
		READYFLICK,
		FLICKING,
		BRIGHT
	};
	
	private PackedSprite mSprite;
	private STAGE lighting_stage;
	private bool visible = true;
	private int visible_count = 1;
	
	// Use this for initialization
	void Start () {
		lighting_stage = STAGE.DARK;
		visible = false;
		mSprite = gameObject.GetComponent<PackedSprite>();
		mSprite.Hide(true);
	}
	
	/// <summary>
	/// The completion callback of the light-up animation moves the stage to READYFLICK.
	/// </summary>
	public void AnimateLighting() {
		lighting_stage = STAGE.LIGHTUP;
		mSprite.Hide(false);
		mSprite.PlayAnim(0);
		mSprite.SetAnimCompleteDelegate(ReadyFlickFlag);
	}
	
	private void ReadyFlickFlag(SpriteBase sp) {
		lighting_stage = STAGE.READYFLICK;
	}
	
	public void AnimateFlicking() {
		lighting_stage = STAGE.FLICKING;
		// Integer Random.Range excludes its maximum, so this gives 5 to 14 toggles.
		visible_count = Random.Range(5, 15);
	}
	
	public void TurnOffLighting() {
		visible = false;
		mSprite.Hide(!visible);
		lighting_stage = STAGE.DARK;
	}
	
	public bool isReadyToFlick() {
		if (lighting_stage == STAGE.READYFLICK) {
			return true;
		}
		return false;
	}
	
	public bool isFinishFlicking() {
		if (lighting_stage == STAGE.BRIGHT) {
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame applies the current visibility and then flips it, so the sprite blinks frame
		// by frame until the count reaches 0; after that it stays shown.
		if (lighting_stage == STAGE.FLICKING) {
			mSprite.Hide(!visible);
			if (visible_count > 0) {
				visible_count--;
				visible = !visible;
			} else {
				visible = true;
				mSprite.Hide(!visible);
				lighting_stage = STAGE.BRIGHT;
			}
		}
	}
}
