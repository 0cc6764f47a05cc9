/*
 * Holds shared clock and pause state on a single instance that other components read through
 * getters and setters. Elapsed time builds up in gFracTime. CalculateTicks turns it into whole
 * ticks, which are stored as the tick count for the current step.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {
	
	public static GlobalData instance;

	/// <summary>
	/// The game begins paused until setGamePause(false) is called.
	/// </summary>
	private bool bPause = true;
	private bool bPrepPause = false;
	private float gFracTime = 0.0f;
	private int gTicks = 0;
	private int gDayClockFreq = 20;
	private int gDayStart = 0;
	private int gDayAdjust = 0;
	private int gDayLength = 0;
	private int gDayTime = 0;
	private SushiCustomer.CustomerAction lastAction;
	private int lastActionCounter = 0;

	private float gFracDivisor = 0.050f;

	private void Awake() {
		instance = this;
	}

	public void setGamePause(bool flag) {
		bPause = flag;
	}
	public bool getGamePause() {
		return bPause;
	}

	public void setPrepActive(bool flag) {
		bPrepPause = flag;
	}
	public bool getPrepActive() {
		return bPrepPause;
	}
	
	public void setFracTime(float frac) {
		gFracTime = frac;
	}

	public float adjustFracTime(float adjust) {
		gFracTime += adjust;
		return gFracTime;
	}

	public float getFracTime() {
		return gFracTime;
	}
	
	public void setClockTicks(int ticks) {
		gTicks = ticks;
	}

	public int getClockTicks() {
		return gTicks;
	}
	
	public void setDayClockFreq(int freq) {
		gDayClockFreq = freq;
	}
	
	public int getDayClockFreq() {
		return gDayClockFreq;
	}
	
	public void setDayStart(int start) {
		gDayStart = start;
	}
	
	public int getDayStart() {
		return gDayStart;
	}
	
	public void setDayAdjust(int adjust) {
		gDayAdjust = adjust;
	}
	
	public int getDayAdjust() {
		return gDayAdjust;
	}
	
	public void setDayLength(int length) {
		gDayLength = length;
	}
	
	public int getDayLength() {
		return gDayLength;
	}
	
	public void setDayTime(int time) {
		gDayTime = time;
	}

	public int adjustDayTime(int adjust) {
		gDayTime += adjust;
		// Clamps at zero so day time never goes negative; for example, 5 adjusted by -8 gives 0.
		if(gDayTime < 0)
			gDayTime = 0;
		return gDayTime;
	}
	
	public int getDayTime() {
		return gDayTime;
	}

	public void setLastAction(SushiCustomer.CustomerAction action) {
		lastAction = action;
	}
	public SushiCustomer.CustomerAction getLastAction() {
		return lastAction;
	}
	public void setLastActionCounter(int counter) {
		lastActionCounter = counter;
	}
	public int getLastActionCounter() {
		return lastActionCounter;
	}

	/// <summary>
	/// Converts accumulated time into whole ticks of gFracDivisor (0.05) and keeps the remainder
	/// for the next call: 0.13 gives 2 ticks and leaves about 0.03.
	/// </summary>
	public int CalculateTicks() {
		int ticks = (int)(gFracTime / gFracDivisor);
		setClockTicks(ticks);
		gFracTime -= ticks * gFracDivisor;
		return ticks;
	}
}
