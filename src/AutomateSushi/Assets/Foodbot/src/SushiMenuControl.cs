/*
 * Latches a button press: ButtonPress sets a flag that GetButtonPress reports, and nothing here
 * clears it.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiMenuControl : MonoBehaviour
{
    public static SushiMenuControl instance;

    private bool button_hit = false;

    public void ButtonPress()
    {
        button_hit = true;
    }

    public bool GetButtonPress()
    {
        return button_hit;
    }
    
}
