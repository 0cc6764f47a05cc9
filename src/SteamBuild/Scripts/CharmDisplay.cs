/*
 * Shows the active charm as a sprite that stays hidden until DisplayCharm. When CharmUsed is
 * called, it pulses the sprite's tint up to full white and back down to half grey, 0.025 per
 * frame.
 */
using UnityEngine;

public class CharmDisplay : MonoBehaviour {

	public static CharmDisplay instance;
	
	private PackedSprite mSprite;
	private int award_flag;

	private void Awake() {
		instance = this;
		mSprite = GetComponent<PackedSprite>();
		mSprite.Hide(true);
	}

	private void Update() {
		
		Color c = mSprite.color;
		// award_flag drives the pulse: positive brightens, negative dims and zero holds the
		// current tint.
		if(award_flag > 0){
			if(c.r < 1.0f) {
				c.r += 0.025f;
				c.g += 0.025f;
				c.b += 0.025f;
			} else {
				c.r = 1.0f;
				c.g = 1.0f;
				c.b = 1.0f;
				award_flag = -1;
			}
		} else if(award_flag < 0) {
			if(c.r > 0.5f) {
				c.r -= 0.025f;
				c.g -= 0.025f;
				c.b -= 0.025f;
			} else {
				c.r = 0.5f;
				c.g = 0.5f;
				c.b = 0.5f;
				award_flag = 0;
			}
		}
		mSprite.SetColor(c);
	}
	
	public void SetCharmType(string color) {
		mSprite.PlayAnim(color);
	}	
	
	public void DisplayCharm() {
		SetCharmType(GameGlobals.instance.GetActiveCharm());
		mSprite.Hide(false);
	}
	
	public void CharmUsed() {
		award_flag = 1;
	}
}
