/*
 * Bobs an arrow sideways. Each frame it snaps back to a base position, then moves left by an
 * offset that ping-pongs between 0 and mMaxMoveOffset at mMoveSpeed per clock delta.
 */
using UnityEngine;

public class SushiArrow : MonoBehaviour {
	public Vector3 mOrigPos;
	public Vector3 mLocalPos;
	private float mMoveOffset = 0;
	public float mMoveSpeed = 40.0f;
	private float mMaxMoveOffset = 20.0f;
	private float movement_scale = 1.0f;
	private bool  arrow_mode = true;

	private void Awake() {
		mOrigPos = transform.position;
		mLocalPos = transform.localPosition;
	}

	void Update () {
		GameClock gameClock = GameClock.instance;
		float gameClockDelta = gameClock.getClockDelta();

		mMoveOffset += mMoveSpeed * gameClockDelta;
		if(mMoveSpeed > 0) {
			if(mMoveOffset >= mMaxMoveOffset) {
				mMoveOffset = mMaxMoveOffset;
				mMoveSpeed = -mMoveSpeed;
			}
		} else {
			if(mMoveOffset < 0) {
				mMoveOffset = 0;
				mMoveSpeed = -mMoveSpeed;
			}
		}

		// Uses the local base position until SetPosition or SetVec2Position switches it to a world
		// base.
		if(arrow_mode)
			transform.localPosition = mLocalPos;
		else
			transform.position = mOrigPos;

		Vector3 tmp = new Vector3(-mMoveOffset, 0, 0);
		transform.Translate(tmp);
	}

	public void SetVec2Position(Vector2 pos) {
		mOrigPos.x = pos.x;
		mOrigPos.y = pos.y;
		arrow_mode = false;
	}

	public void SetPosition(Vector3 pos) {
		mOrigPos = pos;
		arrow_mode = false;
	}

	/// <summary>
	/// Scales speed and range by 0.06, so the defaults 40 and 20 become 2.4 and 1.2. Calling it
	/// twice compounds the scaling.
	/// </summary>
	public void SetScaledMovement() {
		movement_scale = 0.06f;

		mMoveSpeed *= movement_scale;
		mMaxMoveOffset *= movement_scale;
		mMoveOffset = 0;
	}
}
