/*
 * Shows a story reward by scaling a sprite up from zero with a text and an animation, and grants
 * the matching fountain reward as soon as it is displayed. The scale animation's completion
 * callback enables the button and sets the flag that PresentStoryLineComplete reports.
 * HideStoryLineAward disables the button and scales the sprite back to zero.
 */
using UnityEngine;

public class StoryLineReward : MonoBehaviour {
    public static StoryLineReward instance = null;
    
	public GameObject Background;

	PackedSprite mSprite;		// the sprite container object we are tied to
	SpriteText mText;	
	UIButton mButton;	
	PackedSprite mBackground;
	PackedSprite mWoodPanel;
	PackedSprite mPaper;
	PackedSprite mShadow;
		
	private bool present_complete = false;
	
	void Awake(){
		instance = this;
	    mSprite = GetComponent<PackedSprite>();
		mSprite.transform.localScale = new Vector3(0,0,0);
		mText = mSprite.transform.FindChild("GiftText").gameObject.GetComponent<SpriteText>();
		mButton = mSprite.transform.FindChild("GiftButton").gameObject.GetComponent<UIButton>();
		mBackground = mSprite.transform.FindChild("GiftBackground").gameObject.GetComponent<PackedSprite>();		
		// The wood panel and its paper and shadow children are assigned only when they are found.
		Transform trans = mSprite.transform.FindChild("GiftWood");
		if(trans) {
			GameObject go = trans.gameObject;
			if(go)
				mWoodPanel = go.GetComponent<PackedSprite>();
		}
		Transform paperTrans = trans.FindChild("paper");
		if(paperTrans)
			mPaper = paperTrans.gameObject.GetComponent<PackedSprite>();
		Transform shadowTrans = trans.FindChild("shadow");
		if(shadowTrans)
			mShadow = shadowTrans.gameObject.GetComponent<PackedSprite>();
		
		mButton.controlIsEnabled = false;
		transform.localScale = new Vector3(0,0,0);
	}
	
	void RewardScaleDoneDelegate(EZAnimation anim)	{
		mButton.controlIsEnabled = true;
		present_complete = true;
	}		
		
	public void DisplayStoryLineAward(float y, float z, string anim, string text)	{
		// Only y and z change; x stays wherever the object already sits.
		transform.position = new Vector3(transform.position.x, y, z);
		mText.Text = text;
        AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0,0,0), Vector3.one, EZAnimation.expIn, 1.0f, 0.0f, null,
		                                     new EZAnimation.CompletionDelegate(RewardScaleDoneDelegate));           
		
		mSprite.PlayAnim(anim);
		
		// The reward is granted immediately, before the scale animation ends.
		GameGlobals.instance.GiveFountainReward(anim);
	}
	
	public void HideStoryLineAward()	{
		mButton.controlIsEnabled = false;
		// Shrinks over 0.3 seconds; the completion flag stays set.
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one, new Vector3(0,0,0), EZAnimation.expOut, 0.3f, 0.0f, null, null);           
	}
	
	public bool PresentStoryLineComplete() {
		return present_complete;
	}
}
