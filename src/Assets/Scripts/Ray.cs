/*
 * Makes a sprite's alpha pulse: Start records the sprite's alpha and picks a random peak and step,
 * then each frame Update fades alpha down to bottom, raises it back to the peak, and repeats,
 * picking a new step at each turn and a new peak at each low point.
 */
using UnityEngine;

public class Ray : MonoBehaviour {
    private PackedSprite myPackedScript;
    private int flip = 0;
    private float originalAlpha;
    private float startAlpha;
    private float alpha;
    private float step = 0.05f;
    public float max = 0.8f;
    public float min = 0.1f;
    public float bottom = 0.2f;
	// Use this for initialization
	void Start () {
        myPackedScript = this.gameObject.GetComponent<PackedSprite>();
        alpha = originalAlpha = myPackedScript.color.a;
        startAlpha = Random.Range(originalAlpha / 2, originalAlpha);
        flip = Random.Range(0, 1);
        // With the default min 0.1 and max 0.8 the step is 0.001 to 0.008 alpha per frame, so the
        // pulse speed depends on frame rate.
        step = Random.Range(min, max) / 100f;
	}
	
	// Update is called once per frame
    void Update () {
        if ( flip == 0 ) {
            if ( alpha > bottom ) {
                alpha -= step;
            }
            else {
                flip = 1;
                step = Random.Range(min, max) / 100f;

                startAlpha = Random.Range(originalAlpha / 2, originalAlpha);
            }
        }
        else {
            if ( alpha < startAlpha ) {
                alpha += step;
            }
            else {
                flip = 0;
                step = Random.Range(min, max) / 100f;
            }
        }

        myPackedScript.SetColor(new Color(myPackedScript.color.r, myPackedScript.color.g, myPackedScript.color.b, alpha));
	}
}
