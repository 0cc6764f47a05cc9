/*
 * Shows a one-shot gift popup through a static instance. Awake finds the text and background
 * children, sets the sprite's scale to zero and hides all three parts, so it must run before
 * NewDisplayGift. NewDisplayGift reveals the parts, sets the text from a lookup key and starts the
 * scale and fade-in tweens. When the background tween completes, delayed fade-outs start. When the
 * background fade completes, every part is hidden and the outro moves on to its bonus step.
 */
using UnityEngine;

public class SushiGift : MonoBehaviour
{
	private void Awake()
	{
		SushiGift.instance = this;
		this.mSprite = base.GetComponent<PackedSprite>();
		this.mSprite.transform.localScale = Vector3.zero;
		this.mText = this.mSprite.transform.FindChild("GiftText").gameObject.GetComponent<SpriteText>();
		this.backgroundObj = this.mSprite.transform.FindChild("GiftBackground").gameObject;
		this.mBackground = this.backgroundObj.GetComponent<PackedSprite>();
		this.mSprite.Hide(true);
		this.mText.Hide(true);
		this.mBackground.Hide(true);
	}

	public void NewDisplayGift(string name, string text)
	{
		SushiInfo sushiInfo = SushiInfo.instance;
		this.mSprite.Hide(false);
		this.mBackground.Hide(false);
		this.mText.Hide(false);
		TextRef textRef = TextRef.instance;
		// The second argument to PlayAnim depends on whether the juice game is active: 1 if it is,
		// 0 if not.
		if (sushiInfo.JuiceGameActive)
		{
			this.mSprite.PlayAnim("Chair", 1);
		}
		else
		{
			this.mSprite.PlayAnim("Chair", 0);
		}
		this.mText.Text = textRef.GetTextRef(text);
		// Only this tween has a completion delegate, so the fade-out chain waits for the
		// background's 2-second scale-up to finish.
		AnimateScale.Do(this.backgroundObj, EZAnimation.ANIM_MODE.By, this.backgroundObj.transform.localScale, new Vector3(this.backgroundObj.transform.localScale.x * 2f, this.backgroundObj.transform.localScale.y * 2f, 1f), new EZAnimation.Interpolator(EZAnimation.expIn), 2f, 0f, null, new EZAnimation.CompletionDelegate(this.levelRewardFadingCallback));
		AnimateScale.Do(base.gameObject, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, new EZAnimation.Interpolator(EZAnimation.expIn), 2f, 0f, null, null);
		FadeSprite.Do(this.mSprite, EZAnimation.ANIM_MODE.By, Color.clear, Color.white, new EZAnimation.Interpolator(EZAnimation.linear), 2f, 0f, null, null);
	}

	private void levelRewardFadingCallback(EZAnimation anim)
	{
		// This is the only fade here with a completion delegate. With a 2.5 s delay and a 1.5 s
		// duration, it ends at 4 s and then hides all the parts.
		FadeSprite.Do(this.mBackground, EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 1.5f, 2.5f, null, new EZAnimation.CompletionDelegate(this.levelRewardHideCallback));
		FadeSprite.Do(this.mSprite, EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 1.9f, 3f, null, null);
		FadeText.Do(this.mText, EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 1.4f, 2.5f, null, null);
	}

	private void levelRewardHideCallback(EZAnimation anim)
	{
		this.mSprite.Hide(true);
		this.mBackground.Hide(true);
		this.mText.Hide(true);
		SushiInit.instance.SetOutroStep(SushiInit.OUTROSEQ.OUTRO_BONUS);
	}

	public static SushiGift instance;

	private GameObject backgroundObj;

	private PackedSprite mSprite;

	private SpriteText mText;

	private PackedSprite mBackground;
}
