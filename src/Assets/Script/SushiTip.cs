/*
 * Animates a floating tip text for 60 frames, moving it toward y zero while it grows and fades,
 * then destroys its object.
 */
using UnityEngine;

public class SushiTip : MonoBehaviour
{
	SpriteText mText;
	int life = 60;

	Vector3 text_scale = new Vector3(1, 1, 1);
	Color alpha = new Color(0.5f, 0.5f, 0.5f, 1);

	void Awake ()
	{
		mText = GetComponent<SpriteText>();
	}

	/// <summary>
	/// Per second of game clock the text moves 25 units, grows 5 in x and y, and loses 0.5 alpha;
	/// the 60th update brings life to zero and destroys it.
	/// </summary>
	void Update ()
	{
		GameClock clockInit = GameClock.instance;
		--life;
		if (life > 0)
		{
			Vector3 mTemp = new Vector3(0, 25, 0);
			float deltaTime = clockInit.getClockDelta();
			mTemp *= deltaTime;
			if (transform.position.y > 0)
				transform.position -= mTemp;
			else
				transform.position += mTemp;

			Vector3 mTemp1 = new Vector3(5.0f, 5.0f, 0.0f);
			mTemp1 *= deltaTime;
			text_scale += mTemp1;
			transform.localScale = text_scale;

			Color mTemp2 = new Color(0, 0, 0, -0.5f);
			mTemp2 *= deltaTime;
			alpha += mTemp2;
			mText.SetColor(alpha);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
