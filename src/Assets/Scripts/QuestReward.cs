/*
 * Pops a reward sprite up by scaling it from zero along with its text and button, and later flies
 * it toward a point while fading and shrinking it. DisplayQuestAward shows the parts and starts
 * the scale animation. That animation's completion callback enables the button and marks the
 * presentation done. HideQuestAward hides the parts and arms the flight, which Update advances
 * every frame using the game clock. A myFlyProgress of 1 means no flight is running.
 */
using UnityEngine;

public class QuestReward : MonoBehaviour {
    /// <summary>
    /// Set in each Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static QuestReward instance = null;
    
	public GameObject Background;

	PackedSprite mSprite;		// the sprite container object we are tied to
	SpriteText mText;	
	UIButton mButton;	
	PackedSprite mBackground;
		
	private bool present_complete = false;
	
	protected Vector2 mySpeed;
	protected Vector3 myFlyFrom;
	protected Vector3 myFlyTo;
	protected float myFlyFactor;
	protected float myFlyProgress = 1;
	
	private float scene_scale = 1f;
	
	void Awake(){
		instance = this;
	    mSprite = GetComponent<PackedSprite>();
		// Starts at zero scale so nothing is visible until DisplayQuestAward animates it up.
		mSprite.transform.localScale = new Vector3(0,0,0);
		mText = mSprite.transform.FindChild("GiftText").gameObject.GetComponent<SpriteText>();
		mButton = mSprite.transform.FindChild("GiftButton").gameObject.GetComponent<UIButton>();
		mBackground = mSprite.transform.FindChild("GiftBackground").gameObject.GetComponent<PackedSprite>();		
		
		mButton.controlIsEnabled = false;
		transform.localScale = new Vector3(0,0,0);
	}
	
	void RewardScaleDoneDelegate(EZAnimation anim)	{
		mButton.controlIsEnabled = true;
		present_complete = true;
	}		
		
	public void DisplayQuestAward(Vector3 questPos, Vector3 textPos, Vector3 btnPos, string anim, string print)	{
		GameGlobals gg = GameGlobals.instance;
		
		// Juice levels get a grey tint; all other level types get white.
		if (gg.GetCurrentGameType() == GameHub.LevelType.Juice) {
			mSprite.SetColor(Color.grey);
		}else {
			mSprite.SetColor(Color.white);
		}
		
		mBackground.renderer.enabled = true;
		mButton.renderer.enabled = true;
		mText.renderer.enabled = true;
	
		// Cancels any flight still in progress so that Update leaves the new position alone.
		myFlyProgress = 1;
	
		transform.position = questPos;
		mText.Text = print;
		mText.transform.localPosition = textPos;
		mButton.transform.localPosition = btnPos;
        // Scales the root from zero to full size over one second, then RewardScaleDoneDelegate
        // runs.
        AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0,0,0), Vector3.one, EZAnimation.expIn, 1.0f, 0.0f, null,
		                                     new EZAnimation.CompletionDelegate(RewardScaleDoneDelegate));           
		
		mSprite.PlayAnim(anim);	
		mButton.controlIsEnabled = true;			
	}
	
	public void SetQuestAwardText(string print) {		
		mText.Text = print;
		Color old_color = mText.Color;
        // Fades the new text in from transparent to opaque over half a second, keeping its RGB
        // color.
        FadeTextAlpha.Do(mText, EZAnimation.ANIM_MODE.FromTo, new Color(old_color.r,old_color.g,old_color.b,0), 
		                 new Color(old_color.r,old_color.g,old_color.b,1), EZAnimation.linear, 0.5f, 0.0f, null, null);
	}
	
	public void ShowQuestAwardButton(bool flag){
		mButton.renderer.enabled = flag;
	}

	public void HideQuestAward(Vector3 flyTo, float speed, float sceneScale)	{
		mButton.controlIsEnabled = false;
		// Stored so that the shrinking in animateFlyingDestroy is relative to the scene scale.
		scene_scale = sceneScale;
		
		mButton.renderer.enabled = false;
		mBackground.renderer.enabled = false;
		mText.renderer.enabled = false;
		
		setupFlying(flyTo, speed);
	}
	
	public bool PresentQuestComplete() {
		return present_complete;
	}
	
	// Update is called once per frame
	void Update () {		
		animateFlyingDestroy();
	}
	
	private void setupFlying( Vector3 to, float factor )
	{
		myFlyFrom = transform.position;
		myFlyTo = to;
		myFlyFactor = factor;
		myFlyProgress = 0;

		if(!mSprite)
			mSprite = GetComponent<PackedSprite>();
	}
	
	private bool animateFlyingDestroy()
	{
		// The exact comparison works because the value is only ever assigned exactly 1 to mark
		// idle.
		if(myFlyProgress == 1)
			return false;

		GameClock gc = GameClock.instance;
		// Progress grows by the clock delta times the speed factor. With factor 2 and delta 0.1,
		// it rises 0.2 per frame.
		myFlyProgress += (gc.getClockDelta() * myFlyFactor);
		transform.position = Vector3.Lerp(myFlyFrom, myFlyTo, myFlyProgress);
		
		if (mSprite) {
		  // also fade out
		  mSprite.SetColor( new Color(1,1,1,1-(myFlyProgress*0.5f)) );
		  
		  mSprite.transform.localScale = new Vector3(scene_scale*(1-(myFlyProgress*0.5f)), scene_scale*(1-(myFlyProgress*0.5f)), 1);
		}

		// Once past 0.95 the flight ends early. The sprite is hidden by zero scale and placed
		// exactly on the target, and setting progress to 1 stops further updates.
		if(myFlyProgress > 0.95f)
		{
			myFlyProgress = 1;
			mSprite.transform.localScale = new Vector3(0,0,0);
			transform.position = myFlyTo;	// snap to final position

			return false;
		}

		return true;
	}	
}
