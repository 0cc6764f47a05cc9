/*
 * Shows the end-of-level caption: Awake registers the instance and caches the SpriteText, and
 * GenerateText fills it from TextRef.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiOutroLevelText : MonoBehaviour
{
    public static SushiOutroLevelText instance;

    private SpriteText mText = null;

    void Awake() 
    {
        instance = this;
        mText = this.GetComponent("SpriteText") as SpriteText;
    }

    public void GenerateText(int level)
    {
        TextRef gTextRef = TextRef.instance;
        GameGlobals gGameGlobals = GameGlobals.instance;

        if (gGameGlobals.GetRandomLevel())
        {
            mText.Text = gTextRef.GetTextRef("TXID_ENDDAY");
        }
        else
        {
            // Shows level plus one, so level 0 appears as the TXID_DAY text followed by 1.
            mText.Text = (gTextRef.GetTextRef("TXID_DAY") + " " + (level + 1));
        }
    }

}
