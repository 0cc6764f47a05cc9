/*
 * Shows a gift panel that grows from zero scale over two seconds with a caption and an animation,
 * then enables its button and reports itself complete. HideReward shrinks it again, and instance
 * exposes the most recently awakened panel.
 */
using UnityEngine;

public class GraduationReward : MonoBehaviour {
	public static GraduationReward instance;
	
	public GameObject Background;
	
	private PackedSprite mSprite;
	private SpriteText mText;
	private UIButton mButton;
	private PackedSprite mBackground;
	private bool present_complete = false;
	void Awake() {
		instance = this;
		mSprite = gameObject.GetComponent<PackedSprite>();
		// Starting at zero scale keeps the panel hidden until DisplayReward grows it.
		mSprite.transform.localScale = Vector3.zero;
		mText = mSprite.transform.FindChild("GiftText").gameObject.GetComponent<SpriteText>();
		mButton = mSprite.transform.FindChild("GiftButton").gameObject.GetComponent<UIButton>();
		mBackground = mSprite.transform.FindChild("GiftBackground").gameObject.GetComponent<PackedSprite>();
		mButton.controlIsEnabled = false;
		this.transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Runs when the grow animation ends, so the button only works on a fully shown panel.
	/// </summary>
	private void RewardScaleDoneDelegate(EZAnimation anim) {
		mButton.controlIsEnabled = true;
		present_complete = true;
	}
	
	public void DisplayReward(float y, float z, int anim, string text) {
		// Only y and z are moved; x keeps its scene position.
		this.transform.position = new Vector3(
		  this.transform.position.x,
		  y,
		  z);
		mText.Text = text;
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, 
		  Vector3.one, EZAnimation.linear, 2f, 0f, null, RewardScaleDoneDelegate);
		mSprite.PlayAnim(anim);
	}
	
	public void HideReward()
	{
		mButton.controlIsEnabled = false;
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, 
		  Vector3.zero, EZAnimation.expOut, 0.3f, 0f, null, null);
	}
	
	/// <summary>
	/// Stays true after HideReward, since nothing resets the flag.
	/// </summary>
	public bool PresentComplete() {
	  return present_complete;
	}
}
