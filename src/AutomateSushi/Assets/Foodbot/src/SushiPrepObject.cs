/*
 * Holds the prep screen's food, hint, name and result visuals and its left, right and chop
 * buttons. In Awake it registers itself as the static instance and caches the sprite, text or
 * button component of each child object.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiPrepObject : MonoBehaviour
{

    public static SushiPrepObject instance;
    public GameObject PrepFood = null;
    public GameObject PrepHint = null;
    public GameObject PrepName = null;
    public GameObject PrepResult = null;

    public GameObject PrepLeft = null;
    public GameObject PrepRight = null;
    public GameObject PrepChop = null;

    public PackedSprite PrepFood_Sprite;
    public PackedSprite PrepHint_Sprite;
    public SpriteText PrepName_Sprite;
    public PackedSprite PrepResult_Sprite;

	public UIButton PrepLeft_Button;
	public UIButton PrepRight_Button;
	public UIButton PrepChop_Button;
    
    void Awake() 
    {
        instance = this;

        // All seven GameObject fields must be assigned before Awake runs; a missing component
        // leaves the matching field null through the as cast.
        PrepFood_Sprite = PrepFood.GetComponent("PackedSprite") as PackedSprite;
        PrepHint_Sprite = PrepHint.GetComponent("PackedSprite") as PackedSprite;
        PrepName_Sprite = PrepName.GetComponent("SpriteText") as SpriteText;
        PrepResult_Sprite = PrepResult.GetComponent("PackedSprite") as PackedSprite;

		PrepLeft_Button = PrepLeft.GetComponent("UIButton") as UIButton;
		PrepRight_Button = PrepRight.GetComponent("UIButton") as UIButton;
		PrepChop_Button = PrepChop.GetComponent("UIButton") as UIButton;
    }


}
