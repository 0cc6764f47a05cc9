/*
 * Caches the PackedSprite on this object into the public mSprite field during Awake.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiRequest : MonoBehaviour
{
    public PackedSprite mSprite = null;

    // Use this for initialization
    void Awake()
    {
        mSprite = this.GetComponent("PackedSprite") as PackedSprite;
    }

}
