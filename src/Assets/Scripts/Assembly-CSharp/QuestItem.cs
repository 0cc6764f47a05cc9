/*
 * Implements a clickable quest-reward icon. Awake shrinks the sprite and spawns a count label, a
 * background and four decor pieces as children, and Setup sets the reward type, animation frame
 * and count from save data. Only items set up as UI items respond: Update hit-tests left clicks
 * against the sprite bounds and toggles this reward as GameGlobals' picked item, setting the
 * matching charm and highlight, while a second click unpicks it. A count of zero greys the icon
 * and blocks clicks. ShowDecor slides the decor pieces outward and HideDecor slides them back,
 * with ShowingDecor and HidingDecor preventing either from restarting while already in that state.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour
{	
	/// <summary>
	/// Set in Setup; non-UI items ignore count changes, enable/disable calls and clicks.
	/// </summary>
	private bool isUiItem = false;
	private QUEST_REWARD myType; // specific item type
	
	private PackedSprite myPackedScript;
	private int myCount;
	private SpriteText myCountText;

	public GameObject myCountTextPrefab;
	public GameObject myBgPrefab;
	public GameObject myDecorPrefab;

	private bool myPaused = false;
	private bool isPicked = false;
	private bool isDisabled = false;

	//for BG
	private PackedSprite bgScript;

	//for Decor
	private GameObject decor_top;
	private GameObject decor_bot;
	private GameObject decor_left;
	private GameObject decor_right;
	
	/// <summary>
	/// Local point where all four decor pieces start and return to; amount is how far they slide
	/// out along x or y.
	/// </summary>
	private Vector3 from_pos;
	private float amount = 1.1f;

	private GameObject myPickGlow;

	private bool ShowingDecor = false;
	private bool HidingDecor = false;

	void Awake()
	{
		myPackedScript = gameObject.GetComponent<PackedSprite>();
		// Scaled before the children are spawned; their placement uses world position offsets.
		this.transform.localScale = new Vector3(0.7f, 0.7f, 1);
		
		//add count
		GameObject tmp = (GameObject)Instantiate(myCountTextPrefab, new Vector3(transform.position.x-0.18f, transform.position.y-0.52f, transform.position.z-0.05f), Quaternion.identity);
		myCountText = tmp.GetComponent<SpriteText>();
		myCountText.SetColor(Color.yellow);
		tmp.transform.parent = transform;
		tmp.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		
		// Background is placed at a fixed world z of -2.5 rather than relative to the item.
		GameObject bg = (GameObject)Instantiate(myBgPrefab, new Vector3(transform.position.x, transform.position.y-0.65f, -2.5f), Quaternion.identity);
		bg.transform.parent = transform;
		bg.transform.localScale = new Vector3(1.6f, 1.6f, 1);
		bgScript = bg.GetComponent<PackedSprite>();
		bgScript.PlayAnim(0);	

		ShowingDecor = false;
		HidingDecor = false;
		// All decor pieces start stacked at local (0, 0, 0.6) with renderers off until ShowDecor.
		from_pos = new Vector3(0,0,0.6f);
		
		decor_top = (GameObject)Instantiate(myDecorPrefab, from_pos, Quaternion.identity);
		decor_top.transform.parent = transform;
		decor_top.transform.localPosition = from_pos;
		
		decor_bot = (GameObject)Instantiate(myDecorPrefab, from_pos, Quaternion.identity);
		decor_bot.transform.parent = transform;
		decor_bot.transform.localPosition = from_pos;
		// One prefab serves all four edges: bottom is turned 180 degrees about z, and left and
		// right are flipped about y and turned by -90 and 90 degrees.
		decor_bot.transform.localRotation = Quaternion.Euler(0,0,180);
		
		decor_left = (GameObject)Instantiate(myDecorPrefab, from_pos, Quaternion.identity);
		decor_left.transform.parent = transform;
		decor_left.transform.localPosition = from_pos;
		decor_left.transform.localRotation = Quaternion.Euler(0,180,-90);

		decor_right = (GameObject)Instantiate(myDecorPrefab, from_pos, Quaternion.identity);
		decor_right.transform.parent = transform;
		decor_right.transform.localPosition = from_pos;
		decor_right.transform.localRotation = Quaternion.Euler(0,180,90);
		
		decor_top.renderer.enabled = false;
		decor_bot.renderer.enabled = false;
		decor_left.renderer.enabled = false;
		decor_right.renderer.enabled = false;

		isPicked = false;
		myPaused = false;
		isDisabled = false;
	}
	
	/// <summary>
	/// isUiItem must be set before SetQuestItemCount, which updates nothing for non-UI items. The
	/// enum value is both the animation index and the index into numSpecials.
	/// </summary>
	public void Setup(QUEST_REWARD t, bool isUI)
	{
		isUiItem = isUI;
		myType = t;
		// Fetched again in case Setup runs before Awake has cached the sprite.
		if (!myPackedScript)
		{
			myPackedScript = gameObject.GetComponent<PackedSprite>();
		}
		myPackedScript.PlayAnim((int)t);

		GameGlobals gg = GameGlobals.instance;
		SetQuestItemCount(gg.save_data.numSpecials[(int)t]);	
		myCountText.renderer.enabled = true;

		isPicked = false;
	}
	
	public QUEST_REWARD GetItemType()
	{
		return myType;
	}
	
	public void SetQuestItemCount(int c)
	{		
		if(isUiItem)
		{
			myCount = c;
			myCountText.Text =  c.ToString();
			
			//disable if 0
			if( myCount == 0 )
				DisableQuestItemClick();
			else
				EnableQuestItemClick();
		}
	}

	/// <summary>
	/// Returns true for zero or negative counts, including the untouched 0 of a non-UI item.
	/// </summary>
	public bool isZero()
	{
		if( myCount > 0 )
			return false;
		else
			return true;
	}
	
	/// <summary>
	/// Restores the white tint and background animation 0; DisableQuestItemClick uses grey and
	/// animation 1.
	/// </summary>
	public void EnableQuestItemClick()
	{
		if(isUiItem)
		{
			isDisabled = false;
			myPackedScript.SetColor(Color.white);
			bgScript.PlayAnim(0);
			
		}
	}
	
	public void DisableQuestItemClick()
	{
		if(isUiItem)
		{
			isDisabled = true;
			myPackedScript.SetColor(Color.grey);
			bgScript.PlayAnim(1);
		}
	}

	/// <summary>
	/// HidingDecor is cleared first so HideDecor runs even if a hide was already under way. The
	/// global picked item is not changed here.
	/// </summary>
	public void Unpick()
	{
		isPicked = false;

		GameGlobals gg = GameGlobals.instance;
		gg.UpdateHighLight(myType, false);

		HidingDecor = false;
		HideDecor();
	}

	private void ShowDecor()
	{
		if(!ShowingDecor)
		{
			ShowingDecor = true;
			HidingDecor = false;
			
			decor_top.renderer.enabled = true;
			decor_bot.renderer.enabled = true;
			decor_left.renderer.enabled = true;
			decor_right.renderer.enabled = true;
			
			// Over 0.3 s, top moves to y = amount, bottom to -amount, left to x = -amount and
			// right to x = amount, with the other axes taken from decor_top's current position.
			AnimatePosition.Do(decor_top,EZAnimation.ANIM_MODE.To,
				new Vector3(decor_top.transform.localPosition.x,amount,decor_top.transform.localPosition.z),EZAnimation.linear,0.3f,0,null,null);
			AnimatePosition.Do(decor_bot,EZAnimation.ANIM_MODE.To,
				new Vector3(decor_top.transform.localPosition.x,amount*-1,decor_top.transform.localPosition.z),EZAnimation.linear,0.3f,0,null,null);
			AnimatePosition.Do(decor_left,EZAnimation.ANIM_MODE.To,
				new Vector3(amount*-1,decor_top.transform.localPosition.y,decor_top.transform.localPosition.z),EZAnimation.linear,0.3f,0,null,null);
			AnimatePosition.Do(decor_right,EZAnimation.ANIM_MODE.To,
				new Vector3(amount,decor_top.transform.localPosition.y,decor_top.transform.localPosition.z),EZAnimation.linear,0.3f,0,null,null);
		}
	}

	/// <summary>
	/// Only the right piece's animation carries this callback; all four run for 0.3 s, so it hides
	/// them together.
	/// </summary>
	void HideDecorCompleteDelegate(EZAnimation anim)
	{
		decor_top.renderer.enabled = false;
		decor_bot.renderer.enabled = false;
		decor_left.renderer.enabled = false;
		decor_right.renderer.enabled = false;
	}

	public void HideDecor()
	{
		if(!HidingDecor)
		{
			HidingDecor = true;
			ShowingDecor = false;

			AnimatePosition.Do(decor_top,EZAnimation.ANIM_MODE.To,from_pos,EZAnimation.linear,0.3f,0,null,null);
			AnimatePosition.Do(decor_bot,EZAnimation.ANIM_MODE.To,from_pos,EZAnimation.linear,0.3f,0,null,null);
			AnimatePosition.Do(decor_left,EZAnimation.ANIM_MODE.To,from_pos,EZAnimation.linear,0.3f,0,null,null);
			AnimatePosition.Do(decor_right,EZAnimation.ANIM_MODE.To,from_pos,EZAnimation.linear,0.3f,0, null,HideDecorCompleteDelegate);
		}
	}
	
	/// <summary>
	/// Clicks are ignored for non-UI, paused or disabled items, and while UseQuestItemPanel shows a
	/// confirmation.
	/// </summary>
	void Update()
	{
		if(!isUiItem)
			return;

		if(myPaused)
			return;

		if(isDisabled)
			return;
		
		UseQuestItemPanel uq = UseQuestItemPanel.instance;
		if (uq && uq.hasConfirmOnScreen())
			return;

		// Factor 1 makes the hit box the sprite's scaled size, and a zero count blocks picking.
		if(myCount > 0 && isMouseSingleClicked(1))
		{
			GameGlobals gg = GameGlobals.instance;
			Debug.Log("update " + myType + " isPicked=" + isPicked + " type checking?" + gg.picked_questreward_item + "/" + myType);

			// isPicked can be stale after another item became the global pick, so this item is
			// also re-picked when the global pick differs from its type.
			if(!isPicked || gg.picked_questreward_item != myType)
			{
				isPicked = true;
				
				ShowDecor();

				switch(myType)
				{
				case QUEST_REWARD.CHARM_BLUE:
					gg.SetActiveCharm("Blue");
					break;
					
				case QUEST_REWARD.CHARM_GREEN:
					gg.SetActiveCharm("Green");
					break;
					
				case QUEST_REWARD.CHARM_RED:
					gg.SetActiveCharm("Red");
					break;
					
				case QUEST_REWARD.CHARM_ORANGE:
					// CHARM_ORANGE maps to the charm named "Yellow".
					gg.SetActiveCharm("Yellow");
					break;
					
				default:
					break;
				}
				
				//disable others
				if(gg.picked_questreward_item != QUEST_REWARD.NONE)
				{
					gg.UpdateHighLight(gg.picked_questreward_item, false);
				}

				gg.picked_questreward_item = myType;
				gg.UpdateHighLight(myType, true);
			}
			else if(isPicked && gg.picked_questreward_item == myType)//click the selected item again to un-pick
			{
				Debug.Log(" --Unshow highlight");
				isPicked = false;

				gg.SetActiveCharm("");
				gg.picked_questreward_item = QUEST_REWARD.NONE;
				gg.UpdateHighLight(myType, false);
			}
		}
	}
	
	public void Pause()
	{
		myPaused = true;
	}
	public void Resume()
	{
		myPaused = false;
	}
	
	/// <summary>
	/// Returns true only on the frame the left button goes down with the cursor strictly inside the
	/// sprite. The bounds are found from the anchor: with width 2, scale 0.7 and factor 1,
	/// halfWidth is 0.7, so MIDDLE_CENTER at x = 0 spans -0.7 to 0.7, and a left anchor spans 0 to
	/// 1.4.
	/// </summary>
	public bool isMouseSingleClicked(float factor)
	{
		if (!myPackedScript)
		{
			myPackedScript = GetComponent<PackedSprite>();
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			float halfWidth = myPackedScript.width * Mathf.Abs(transform.localScale.x*factor) / 2.0f;
			float halfHeight = myPackedScript.height * Mathf.Abs(transform.localScale.y*factor) / 2.0f;
			
			float leftX = transform.position.x;	
			float rightX = transform.position.x;	
			if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT   || 
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT  || 
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ) 
			{ 
				rightX = rightX + halfWidth*2; 
			} 
			else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET   || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER  || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER    || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ) 
			{ 
				leftX = leftX - halfWidth; rightX = rightX + halfWidth;
			} 
			else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT  || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT  || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT ) 
			{ 
				leftX = leftX - halfWidth*2;
			}
			
			float upperY = transform.position.y;	
			float lowerY = transform.position.y;	
			if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER  || 
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || 
				 myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT ) 
			{ 
				upperY = upperY + halfHeight*2; 
			} 
			else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET   || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER  || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT    || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ) 
			{ 
				upperY = upperY + halfHeight; lowerY = lowerY - halfHeight;
			} 
			else if ( myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER   || 
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ||
					  myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT ) 
			{ 
				lowerY = lowerY - halfHeight*2;
			}
				 
			// Only x and y of the converted point are compared, so its depth plays no part.
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);					
			if (pos.x > leftX && pos.x < rightX && pos.y < upperY && pos.y > lowerY)	
			{
				return true;
			}
		}
		
		return false;
	}

}
