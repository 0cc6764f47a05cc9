/*
 * Flags tea ready once its timer, counted down by each MakeTea call, reaches zero; resetTeapot
 * zeroes the timer and clears the flag.
 */
using UnityEngine;

public partial class SushiTeapot : MonoBehaviour {
	public static SushiTeapot instance;

	private int teapot_timer;
	public bool mTeaReady;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		resetTeapot();
	}

	public void MakeTea()
	{
		if (teapot_timer > 0)
			--teapot_timer;
		else
			mTeaReady = true;
	}

	public void resetTeapot()
	{
		teapot_timer = 0;
		mTeaReady = false;
	}
}
