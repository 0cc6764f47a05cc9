/*
 * Registers itself as the static instance in Awake and exposes an mMisoReady flag.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiMiso : MonoBehaviour
{

    public static SushiMiso instance;

    public bool mMisoReady;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }
}
