/*
 * Shows a combo sprite that drifts, grows and fades by the game clock's delta each frame, then
 * destroys its object when its frame count runs out. A shared static speed makes successive
 * instances alternate direction.
 */
using UnityEngine;

public class SushiCombo : MonoBehaviour
{
	public static SushiCombo instance;
	PackedSprite mSprite;
	int life = 60;
	Vector3 text_scale = new Vector3 (0.75f,0.75f,0.75f);
	Color alpha = new Color (0.5f,0.5f,0.5f,0.5f);

	private static Vector3 movespeed = new Vector3 (0f, 15f, 0f);
	Vector3 movement;

	private void Awake() {
		instance = this;
		mSprite = GetComponent<PackedSprite>();
		mSprite.Hide (true);
		movement = movespeed;
		// Flipping the shared speed sends the next instance the other way: first +15 on y, next
		// -15.
		movespeed.y = -movespeed.y;
	}

	private void Update() {
		GameClock clock = GameClock.instance;
		// Counts frames, not time, so there are 59 visible updates and the object is destroyed on
		// the 60th.
		life--;
		if (life > 0) {
			float delta = clock.getClockDelta();
			transform.position += movement * delta;
			Vector3 text_delta = new Vector3(1.5f,1.5f,1.5f);
			text_delta *= delta;
			text_scale += text_delta;
			transform.localScale = text_scale;
			Color alpha_delta = new Color(0.0f,0.0f,0.0f,-0.3f);
			alpha_delta *= delta;
			alpha += alpha_delta;
			mSprite.SetColor (alpha);
			mSprite.Hide (false);
		}
		else
			Destroy (this.gameObject);
	}
}
