/*
 * Animates a dust puff that drifts sideways while growing and brightening, peaks, optionally
 * pulses its scale, then shrinks and fades until it destroys itself. Update grows it until scale
 * reaches MAX_SCALE or alpha reaches 1. It then sets blinkTime and starts ScaleDown, which
 * switches to shrinking after a delay. SetAttribute chooses mirroring and pulsing.
 */
using UnityEngine;
using System.Collections;

public class Dust : MonoBehaviour {
	private float 	FADE_RATE = 1.2f;
	private float 	FADE_SCALE_RATE = 3.0f;
	private PackedSprite	myPackedSprite;
	private float			fadeAlpha;
	private float			fadeScale;
	public float			MAX_SCALE = 2.0f;
	private float 			MAX_ALPHA = 1.0f;
	private float 			XSPEED = 1.0f; 
	private int 			dirFlip = 1;
	private bool 			scaleUp = true;
	private bool 			dimming = true;
	private bool 			hasBlink;
	private bool			blinkTime;
	private float			blinkCurVal;
	private float 			blinkStartVal;
	private float 			blinkToVal;
	private float			blinkStep = 0.1f;
	private float			blinkCurAlpha;
	private float			blinkStartAlpha;
	private float			blinkStepAlpha = 0.1f;


	// Use this for initialization
	void Start () {
		myPackedSprite = GetComponent<PackedSprite>();
		dirFlip = 1;
		// The puff starts at 0.5 scale and 0.2 alpha, and each instance picks a peak scale between
		// 2 and 2.5.
		fadeAlpha = 0.2f;
		fadeScale = 0.5f;
		scaleUp = true;
		blinkTime = false;
		transform.localScale = new Vector3(fadeScale,fadeScale, 1.0f);
		myPackedSprite.SetColor(new Color(1.0f,1.0f,1.0f,fadeAlpha) );
		MAX_SCALE = Random.Range(2f,2.5f);
	}

	public void SetAttribute(bool flip, bool b){
		if (flip) {
			dirFlip = -1;
		}else {
			dirFlip = 1;
		}
		hasBlink = b;
	}

	private IEnumerator	ScaleDown() {
		// The delay starts only once the game is unpaused, then lasts 1.3 s with pulsing or 0.2 s
		// without, after which shrinking begins.
		while (GardenCamera.myGamePaused) {
			yield return new WaitForFixedUpdate();
		}
		if (hasBlink) {
			yield return new WaitForSeconds(1.3f);
		}else {
			yield return new WaitForSeconds(0.2f);
		}
		StopCoroutine("ScaleDown");
		scaleUp = false;
		blinkTime = false;
	}

	// Update is called once per frame
	void Update () {
		if (GardenCamera.myGamePaused) {
			return;
		}
		// While pulsing, scale steps down to blinkToVal (60 to 80 percent of the peak) and back up
		// to the peak each cycle, and drift and fading stop until ScaleDown ends.
		if (hasBlink && blinkTime){
			blinkCurAlpha = myPackedSprite.Color.a;
			blinkCurVal = myPackedSprite.transform.localScale.y;
			if (dimming){
				if (blinkCurVal <= blinkToVal) {dimming = false;}
				else 
				{
					blinkCurVal -= blinkStep;
					blinkCurAlpha -= blinkStepAlpha;
					myPackedSprite.transform.localScale = new Vector3(dirFlip * blinkCurVal, blinkCurVal,1.0f);
				}
			}else { 
				if (blinkCurVal >= blinkStartVal) {dimming = true;}
				else
				{
					blinkCurVal += blinkStep;
					blinkCurAlpha += blinkStepAlpha;
					myPackedSprite.transform.localScale = new Vector3(dirFlip * blinkCurVal, blinkCurVal,1.0f);
				}
			}
			return;
		}else if (!hasBlink && blinkTime) {
			return;
		}

		if (!blinkTime && scaleUp) {
			if (Mathf.Abs(fadeScale) >= MAX_SCALE || fadeAlpha >= MAX_ALPHA){
				float percent = Random.Range (0.6f, 0.8f);

				blinkTime = true;
				if (hasBlink){
					blinkStartAlpha = Mathf.Min(MAX_ALPHA,fadeAlpha);
					blinkStartVal = Mathf.Min(MAX_SCALE, transform.localScale.y);
					blinkCurVal = blinkStartVal;
					blinkCurAlpha = blinkStartAlpha;
					blinkToVal = blinkStartVal*percent;
				}
				if (dirFlip == -1){
					// Steps are the fraction divided by 20 when mirrored and by 30 otherwise; for
					// example, 0.7 gives 0.035 or about 0.023 per frame.
					blinkStep = percent/20;
					blinkStepAlpha = percent/20;
				}else {
					blinkStep = percent/30;
					blinkStepAlpha = percent/30;
				}
				dimming =true;
				myPackedSprite.SetColor(new Color(1.0f,1.0f,1.0f,MAX_ALPHA));
				StartCoroutine("ScaleDown");
			}
		}

		GameClock gc = GameClock.instance;
		if (dirFlip == -1) {
			transform.Translate(Vector3.right * XSPEED*gc.getClockDelta());
		}else {
			transform.Translate(Vector3.left * XSPEED*gc.getClockDelta());
		}
		// Both rates grow by 0.2 every Update, so growing and fading speed up the longer the puff
		// lives.
		FADE_RATE += 0.2f;
		FADE_SCALE_RATE += 0.2f;

		if (scaleUp) {
			fadeAlpha  += FADE_RATE * gc.getClockDelta();
			fadeScale  += FADE_SCALE_RATE * gc.getClockDelta();
		}else {
			// Scale shrinks 1.2 times faster than its growth rate; the puff is destroyed once
			// alpha falls below 0.1 or scale below 0.2.
			fadeScale  -= FADE_SCALE_RATE*1.2f * gc.getClockDelta();
			fadeAlpha  -= FADE_RATE* gc.getClockDelta();
		}


		if (!scaleUp) {
			if (fadeAlpha<0.1f || fadeScale <0.2f) {
				Destroy(gameObject);
			}
		}

		if (fadeAlpha <= 1.0f) {
			myPackedSprite.SetColor(new Color(1.0f,1.0f,1.0f,fadeAlpha));
		}
		// A negative x scale mirrors the sprite for flipped puffs.
		transform.localScale = new Vector3(fadeScale * dirFlip ,fadeScale,1.0f);

	}
}
