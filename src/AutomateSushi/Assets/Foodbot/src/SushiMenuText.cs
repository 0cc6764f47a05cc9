/*
 * Caches this object's SpriteText component in mSprite during Awake.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiMenuText : MonoBehaviour
{
    public SpriteText mSprite = null;

    void Awake()
    {
        mSprite = this.GetComponent("SpriteText") as SpriteText;
    }
}
