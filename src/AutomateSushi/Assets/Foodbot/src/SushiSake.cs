/*
 * Registers itself as the static instance in Awake and exposes an mSakeReady flag.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiSake : MonoBehaviour
{

    public static SushiSake instance;

    public bool mSakeReady;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }
}
