/*
 * Fades out a gas puff. Each unpaused frame it first applies the current alpha and scale, then
 * lowers alpha by FADE_RATE per game-clock unit, grows scale 1.5 times as fast and drifts left at
 * XSPEED. It destroys itself once alpha falls below 0.05.
 */
using UnityEngine;

public class TailGas : MonoBehaviour {
    PackedSprite myPackedSprite;
    float fadeAlpha;
    float fadeScale;
    private float FADE_RATE= 1.0f;
    private float XSPEED= 2.0f;

    // Use this for initialization
    void Start () {
        myPackedSprite= GetComponent<PackedSprite>();
        fadeAlpha= 1.0f;
        fadeScale= 0.3f;
        transform.localScale= new Vector3(fadeScale, fadeScale, 1);
        myPackedSprite.SetColor(new Color(1,1,1,fadeAlpha));
    }
    void Update() {
        if(GardenCamera.myGamePaused) {
            return;
        }
        myPackedSprite.SetColor(new Color(1,1,1,fadeAlpha));
        transform.localScale= new Vector3(fadeScale, fadeScale, 1);

        GameClock clock= GameClock.instance;
        fadeAlpha-= FADE_RATE*clock.getClockDelta();
        fadeScale+= FADE_RATE*1.5f*clock.getClockDelta();
        transform.Translate(Vector3.left*XSPEED*clock.getClockDelta());

        // Starting from alpha 1.0 with FADE_RATE 1.0, this is reached after about 0.95 clock
        // units.
        if(fadeAlpha < 0.05f) {
            Destroy(gameObject);
        }
    }
}
