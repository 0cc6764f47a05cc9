using UnityEngine;

public class SushiClock: MonoBehaviour
{
	public static SushiClock instance;
	PackedSprite mClock;
	PackedSprite mHourHand;
	PackedSprite mMinHand;

	private void Awake() {
		instance = this;
		mClock = GetComponent<PackedSprite>();
		mHourHand = mClock.transform.FindChild("SushiTimerHour").gameObject.GetComponent<PackedSprite>();
		mMinHand = mClock.transform.FindChild("SushiTimerMin").gameObject.GetComponent<PackedSprite>();
	}

	/// <summary>
	/// Time is in seconds; 5400 gives hours 1.5 and min 30, so the hour hand sits at 315 degrees
	/// and the minute hand at 180.
	/// </summary>
	public void UpdateDisplay(int time) {
		/* For every hour (60 minutes) on the 12 hour clock, we move 30 degrees (360/12)
		 * For every minute on the 12 hour clock, we move 6 degrees (360/60)
		 */

		float hours = time / 3600f % 12;
		float min = (float)(time%3600) / 60;	// Trying to find out how many minutes are left after subtracting all the minutes in hours
		float HourDegree = 30;
		float MinDegree  =  6;
		float NewHourDegree = 360 - hours * HourDegree; // We use subtration because the hand moves clockwise instead of counter-clockwise
		float NewMinDegree  = 360 -   min * MinDegree;
		mHourHand.transform.rotation = Quaternion.Euler(0,0,NewHourDegree); // This is the important code, Euler(x,y,z)
		mMinHand.transform.rotation  = Quaternion.Euler(0,0,NewMinDegree);
	}

}
