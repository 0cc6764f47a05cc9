/*
 * Floats a text label upward while fading it. Each unpaused frame lowers green, blue and alpha by
 * 0.03, tinting it red as it fades, and moves it up 0.02. It destroys itself after about 34
 * frames.
 */
using UnityEngine;

public class labelEffect : MonoBehaviour {
    
    SpriteText textScript;
    private float done;
    
    // Use this for initialization
    void Start () {
        textScript= GetComponent<SpriteText>();
        textScript.SetColor(Color.white);
        done = 1.0f;
    }
    
    // Update is called once per frame
    void Update () {
        if(GardenCamera.myGamePaused) {
            return;
        }
        if(done>0) {
            done-= 0.03f;
            textScript.SetColor(new Color(1.0f,done,done,done));
            transform.Translate(Vector3.up*0.02f);
        }
        else {
            Destroy(gameObject);   
        }
    }
}
