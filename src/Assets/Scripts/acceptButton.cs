/*
 * Turns a PackedSprite into a clickable button. Each frame Update converts the mouse to world
 * space, tests it against the sprite's anchor-aware bounds and plays the hover or idle animation.
 * A click counts when the left button is pressed over the sprite and later released over it. With
 * btnType 0, that release calls AcceptGiftButton on the SushiInit instance. EnableClick(false) or
 * a disabled renderer stops all of this.
 */
using UnityEngine;

public class acceptButton : MonoBehaviour {
	
	private PackedSprite myPackedScript;
	/// <summary>
	/// Latches a press that began over the sprite and is cleared once the button is released.
	/// </summary>
	private bool isMyMouseDown;

    /// <summary>
    /// Only 0 triggers an action; other values just clear the press on release.
    /// </summary>
    public int btnType;

    public bool isEnabled;
	
	void Start(){
		myPackedScript=gameObject.GetComponent<PackedSprite>();
		myPackedScript.PlayAnim(0);
		isMyMouseDown = false;
        isEnabled = true;
    }


    public void EnableClick(bool enabled)
    {
        isEnabled = enabled;
    }



    void Update () {
		if(renderer.enabled==false){
			return;
		}
        if (isEnabled == false)
        {
            return;
        }
        Vector3 mousepos=Input.mousePosition;
		mousepos = Camera.main.ScreenToWorldPoint(mousepos);
		if(isMouseInRange(mousepos,1)){
			
			// A press is latched only on a frame when the button is held inside the bounds.
			if(!isMyMouseDown&&Input.GetMouseButton(0)){
				if(isMouseInRange(mousepos,1))
					isMyMouseDown=true;
			}else if(isMyMouseDown){
				if(!Input.GetMouseButton(0)){
					isMyMouseDown=false;
                    if (btnType == 0)
                    {
                        SushiInit gameinstance = SushiInit.instance;
                        gameinstance.AcceptGiftButton();
                    }
				}
			}else{
				//mouse not down but is near
				myPackedScript.PlayAnim(1);
			}
		}else{
			//mousepos is not near
			myPackedScript.PlayAnim(0);
			// A press held while outside stays latched, so dragging back in and releasing still
			// clicks.
			if(!Input.GetMouseButton(0))
				isMyMouseDown=false;
		}
		
	}
	/// <summary>
	/// Determines whether the mouse is in range 
	/// </summary>
	/// <returns><c>true</c> if inputpos lies inside the sprite's bounds scaled by factor; otherwise, <c>false</c>.</returns>
	/// <param name="inputpos">Inputpos.</param>
	/// <param name="factor">Factor.</param>
	private bool isMouseInRange(Vector3 inputpos,float factor)
	{
		
		if(!myPackedScript)
			myPackedScript = GetComponent<PackedSprite>();
		
		// Half the scaled width, e.g. width 100, localScale.x -0.5, factor 1 gives 25; Abs keeps
		// the edges ordered for mirrored sprites.
		float width_half=myPackedScript.width*Mathf.Abs(transform.localScale.x*factor)/2;
		
		
		float rightanchor_xpos=transform.position.x;
		float leftanchor_xpos=transform.position.x;
		
		// Left anchors extend the box rightward from the position, center anchors both ways, right
		// anchors leftward; any other anchor leaves both edges at the position, an empty range.
		if(myPackedScript. Anchor==SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT||
		   myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT||
		   myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.UPPER_LEFT){
			rightanchor_xpos=rightanchor_xpos+width_half*2;
		}else if(myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.TEXT_ALIGN||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.UPPER_CENTER||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER){
			rightanchor_xpos=rightanchor_xpos+width_half;
			leftanchor_xpos=leftanchor_xpos-width_half;
		}else if(myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT){
			leftanchor_xpos=leftanchor_xpos-width_half*2;
		}
		
		float upanchor_ypos=transform.position.y;
		float lowanchor_ypos=transform.position.y;
		
		float height_half=myPackedScript.height*Mathf.Abs(transform.localScale.y*factor)/2;
		
		// Same scheme vertically: bottom anchors extend up, middle anchors both ways, upper
		// anchors down.
		if(myPackedScript. Anchor==SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER||
		   myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT||
		   myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT){
			upanchor_ypos=upanchor_ypos+height_half*2;
		}else if(myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.TEXT_ALIGN||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT){
			upanchor_ypos=upanchor_ypos+height_half;
			lowanchor_ypos=lowanchor_ypos-height_half;
		}else if(myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.UPPER_CENTER||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.UPPER_LEFT||
		         myPackedScript.Anchor==SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT){
			lowanchor_ypos=lowanchor_ypos-height_half*2;
		}
		// Strict comparisons, so a point exactly on an edge is outside.
		if(inputpos.x>leftanchor_xpos&&
		   inputpos.x<rightanchor_xpos&&
		   inputpos.y<upanchor_ypos&&
		   inputpos.y>lowanchor_ypos){
			return true;
		}
		return false;
	}
}
