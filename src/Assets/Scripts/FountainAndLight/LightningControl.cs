/*
 * Drives two Lightning objects in lockstep. After a 0.6 s delay both start their lighting
 * animation, and Update flicks both once both report ready. Once both finish flicking, a coroutine
 * turns them off with a screen flash, then either re-flicks them or, after the last round, asks
 * the story menu to bring in its final story after another 0.6 s. lighting_count and notTurnedOff
 * carry this cycle's state between Update and the coroutines.
 */
using UnityEngine;
using System.Collections;

public class LightningControl : MonoBehaviour {
	public GameObject lighting_0;
	public GameObject lighting_1;
	private Lightning l1_script;
	private Lightning l2_script;
	private int lighting_count;
	private int LIGHTING_MAX = 2;
	private bool notTurnedOff = false;
	
	// Use this for initialization
	void Start () {
		lighting_count = 0;
		l1_script = lighting_0.GetComponent<Lightning>();
		l2_script = lighting_1.GetComponent<Lightning>();
		notTurnedOff = false;
	}
	
	public void StartLighting() {
		StartCoroutine("DelayActiveLighting");
	}
	
	// Update is called once per frame
	void Update () {
		if (l1_script.isReadyToFlick() && l2_script.isReadyToFlick()) {
			l1_script.AnimateFlicking();
			l2_script.AnimateFlicking();
		} else if (l1_script.isFinishFlicking() && l2_script.isFinishFlicking() && !notTurnedOff) {
			// Set before starting the coroutine so later frames, where both bolts still report
			// finished, cannot start a second turn-off; the coroutine clears it when it re-flicks.
			notTurnedOff = true;
			StartCoroutine("DelayTurnOffLighting");
		}
	}
	
	private IEnumerator DelayActiveLighting () {
		yield return new WaitForSeconds (0.6f);
		l1_script.AnimateLighting();
		l2_script.AnimateLighting();
		StopCoroutine("DelayActiveLighting");
	}
	
	private IEnumerator DelayTurnOffLighting () {
		yield return new WaitForSeconds (Random.Range(0.7f, 1.0f));
		l1_script.TurnOffLighting();
		l2_script.TurnOffLighting();
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.FadeOut(0.1f, 0.9f, true, false, false);
		yield return new WaitForSeconds (Random.Range(0.2f, 0.6f));
		// With the count starting at 0 and LIGHTING_MAX at 2, the bolts are turned off three
		// times: the count goes 0→1, then 1→2, and the third pass starts the story instead.
		if (lighting_count < LIGHTING_MAX) {
			lighting_count++;
			notTurnedOff = false;
			gScreenFade.FadeOut(0.3f, 0.7f, true, false, false);
			l1_script.AnimateFlicking();
			l2_script.AnimateFlicking();
		} else {
			StartCoroutine("BringStory4");
		}
		StopCoroutine("DelayTurnOffLighting");
	}
	
	
	private IEnumerator BringStory4 () {
		yield return new WaitForSeconds (0.6f);
		StoryMenu gStoryMenu = StoryMenu.instance;
		gStoryMenu.BringinStoryLast();
		StopCoroutine("BringStory4");
	}
}
