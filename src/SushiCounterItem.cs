/*
 * Runs one food item on the counter. Awake registers the item with SushiManager and attaches a
 * hidden empty marker. SetItemType then loads the food record and starts its animation. On frames
 * where the clock has ticked, Update counts down a refill timer and redraws the sprite frame from
 * the serving count, showing the empty marker at zero servings. GenerateTimerDisplay must create
 * the stopwatch before SetItemTime is used. When the countdown ends, the item asks SushiManager to
 * refill the food. Static fields share one ticking sound across all items: it starts with the
 * first running timer and stops when the shared count returns to zero.
 */
using UnityEngine;

public class SushiCounterItem : MonoBehaviour {

	public SushiManager.FOODDEF	mFood;
	PackedSprite		mSprite;
	Vector3				timer_offset = new Vector3( 0, 1, -1.1f );
	SushiTimer			mTimerSprite = null;
	
	private	static
	GameAudio.AUDIODEF	mTimerAudio = null;
	
	public GameObject EmptyPrefab;
	SushiFoodEmpty		mEmptySprite = null;
	Vector3				foodempty_offset = new Vector3(0,0,-1);
	
	public Vector3 orig_scale = Vector3.zero;
	
	/// <summary>
	/// Store levels above this select the " Upgrade" animation, for sides in sushi mode and for Tea
	/// in juice mode.
	/// </summary>
	int					standard_items = 2;
	
	void Awake()
	{
		SushiManager sm = SushiManager.instance;
		
		sm.addToCounterItems( this );
		mSprite = GetComponent<PackedSprite>();
		GameObject emptygo = Instantiate(EmptyPrefab, transform.position, Quaternion.identity) as GameObject;
		mEmptySprite = emptygo.GetComponent<SushiFoodEmpty>();
		
        sm.ConnectObjectToParent(emptygo.transform, transform, foodempty_offset, Quaternion.identity, Vector3.one);
		mEmptySprite.Draw( false );
	}
	
	void Update()
	{
		GlobalData gd = GlobalData.instance;
		SushiStore ss = SushiStore.instance;
		SushiInfo si = SushiInfo.instance;
		SushiTraining st = SushiTraining.instance;
		
		// Timers and frames freeze while the game is paused or during tutorial prep.
		if( ( gd.getPrepActive() && st.getTutorialMode() ) || gd.getGamePause() ) 
		{
			return;
		}
		
		int ticks = gd.getClockTicks();
		if( ticks != 0 )
		{
			UpdateTimerDisplay();
			UpdateItemTime( ticks );
			// Both branches choose the same frame; only the visibility of the empty marker
			// differs.
			if( mFood.servings > 0 )
			{
				if (si.JuiceGameActive) {
					if (mFood.name == "Tea" && ss.GetStoreItem(mFood.name) > standard_items) {
						mSprite.SetFrame (mFood.name + " Upgrade", mFood.servings);
					} else {
						mSprite.SetFrame (mFood.name, mFood.servings);
					}
				} else {
					if( mFood.side && ss.GetStoreItem( mFood.name ) > standard_items )
					{
						mSprite.SetFrame( mFood.name + " Upgrade", mFood.servings );
					}
					else
					{
						mSprite.SetFrame( mFood.name, mFood.servings );
					}
				}
				mEmptySprite.Draw( false );
			}
			else
			{
				if (si.JuiceGameActive) {
					if (mFood.name == "Tea" && ss.GetStoreItem(mFood.name) > standard_items) {
						mSprite.SetFrame (mFood.name + " Upgrade", mFood.servings);
					} else {
						mSprite.SetFrame (mFood.name, mFood.servings);
					}
				} else {
					if (mFood.side && ss.GetStoreItem (mFood.name) > standard_items) {
						mSprite.SetFrame (mFood.name + " Upgrade", mFood.servings);
					} else {
						mSprite.SetFrame (mFood.name, mFood.servings);
					}
				}
				mEmptySprite.Draw( true );
			}
		}
	}
	
	public void SetItemType( string name )
	{
		SushiManager sm = SushiManager.instance;
		SushiStore ss = SushiStore.instance;
		SushiInfo si =SushiInfo.instance;
		
		mFood = sm.FindFoodInfo( name );
		if (si.JuiceGameActive) {
			if (name == "Tea" && ss.GetStoreItem (name) > standard_items) {
				mSprite.PlayAnim (name + " Upgrade");
			} else {
				mSprite.PlayAnim (name);
			}
		} else {
			if( mFood.side && ss.GetStoreItem(name) > standard_items )
			{
				mSprite.PlayAnim( name + " Upgrade" );
			}
			else
			{
				mSprite.PlayAnim( name );
			}
		}
	}
	
	public void GenerateTimerDisplay()
	{
		SushiManager sm = SushiManager.instance;
		
		GameObject timer_go = Instantiate(sm.StopwatchPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		mTimerSprite = timer_go.GetComponent<SushiTimer>();
        sm.ConnectObjectToParent(timer_go.transform, transform, timer_offset, Quaternion.identity, new Vector3(0.5f,0.5f,0.5f));
		ResetItemTime();
	}
	
	void UpdateTimerDisplay()
	{
		// The zero check avoids dividing by zero when no timer is running. The ratio falls from 1
		// toward 0: after SetItemTime(100) and 25 ticks, t = 75/100 = 0.75.
		if( mTimerSprite != null &&  mOrigTimer != 0 )
		{
			float t = (float) mTimer / (float) mOrigTimer;
			mTimerSprite.SetTimerValue( t );
		}
	}
	
	void ResetItemTime()
	{
		mOrigTimer = mTimer = 0;
		mTimerSprite.SetTimerVisibile( false );
		
		// The guard keeps the shared count from going negative; the sound stops when the last
		// counted timer resets.
		if( mTimerCount > 0 )
		{
			mTimerCount--;
			if( mTimerCount == 0 && mTimerAudio != null )
			{
				GameAudio.instance.StopSound( mTimerAudio );
				mTimerAudio = null;
			}
		}
	}
	
	int mOrigTimer;
	int mTimer;
	/// <summary>
	/// Shared by every item, so it counts the timers running across the whole counter.
	/// </summary>
	static int mTimerCount;
	public void SetItemTime( int time )
	{
		mOrigTimer = mTimer = time;
		// mTimerSprite is created only by GenerateTimerDisplay.
		mTimerSprite.SetTimerVisibile( true );
		
		if( mTimerCount == 0 )
		{
			mTimerAudio = GameAudio.instance.Play2DSound( "Ticking", 1.0f );
		}
		mTimerCount++;
	}
	
	public int GetItemTime()
	{
		return( mTimer );
	}
	
	void UpdateItemTime( int ticks )
	{
		SushiManager sm = SushiManager.instance;
		if( mTimer > 0 )
		{
			// A large tick step can overshoot below zero; the <= test still triggers the refill.
			mTimer -= ticks;
			if( mTimer <= 0 )
			{
				sm.RefillFood( mFood );
				// The reset runs after the refill and hides the stopwatch.
				ResetItemTime();
			}
		}
	}
	
	public bool isMouseInObject( Vector3 mousePosition, out float distance )
	{
		bool isInObject = false;
		distance = 0;
		float width = mSprite.width / 2f;
		float height = mSprite.height / 2f;
		
		float x_left_side = transform.position.x - width;
		float x_right_side = transform.position.x + width;
		float y_top_side = transform.position.y + height;
		float y_bottom_side = transform.position.y - height;
		
		// Strict comparisons against half the sprite size exclude points exactly on the edges.
		if( mousePosition.x > x_left_side && mousePosition.x < x_right_side &&
			mousePosition.y < y_top_side && mousePosition.y > y_bottom_side )
		{
			float dX = transform.position.x - mousePosition.x;
			float dY = transform.position.y - mousePosition.y;
			// This is the squared distance from the centre; an offset of (3,4) gives 25.
			distance = Mathf.Abs( dX * dX + dY *dY );
			isInObject = true;
		}
		
		return( isInObject );
	}
}
