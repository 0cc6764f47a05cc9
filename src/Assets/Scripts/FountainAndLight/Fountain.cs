/*
 * Runs the fountain-building screen, where the player drags owned fountain pieces from a tray onto
 * matching slots of a 21-slot fountain and then sees a storyline reward. Placed and owned pieces
 * are read from GameGlobals as bitmasks: Reset rebuilds the tray from them, and Update places a
 * piece by writing it back. Update works as a small state machine on myFountainGameStage. NORMAL
 * handles the tutorial hints, hover highlighting, tray sliding and drag-and-drop. DISPLAYSTORYLINE
 * and COMPLETESTORYLINE show the reward and then wait for SetStoryLineAcceptButton before closing
 * the panel. A random level skips all of this and only shows the finished fountain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fountain : MonoBehaviour {
	/// <summary>
	/// One tray piece: its on-screen sprite, the x it slides toward, and its zero-based piece
	/// number, which is also its bit index in the owned and placed masks.
	/// </summary>
	public class PARTDEF {
		public PackedSprite sprite;
		public float target_x;
		public int id;
		
		public PARTDEF(PackedSprite p_sprite, float p_target_x, int p_id) {
			sprite = p_sprite;
			target_x = p_target_x;
			id = p_id;
		}
	};
	
	/// <summary>
	/// NORMAL runs the interactive assembly. DISPLAYSTORYLINE waits for the reward presenter and
	/// COMPLETESTORYLINE waits for the accept press. NOTACTIVE makes Update do nothing except in a
	/// random level.
	/// </summary>
	public enum STAGE {
		NOTACTIVE,
		NORMAL,
		DISPLAYSTORYLINE,
		COMPLETESTORYLINE
	};
	
	public static Fountain instance;
	public GameObject FountainPartPrefab;
	public STAGE myFountainGameStage;
	
	private UIPanel fountain_panel;
	/// <summary>
	/// Fountain slots, indexed by the value GetFountainID returns, so the order filled in Awake
	/// must match those IDs.
	/// </summary>
	private PackedSprite[] fountain_sprites = new PackedSprite[21];
	private PackedSprite fountain_base;
	private PackedSprite fountain_water;
	private PackedSprite fountain_base_water;
	private List<PARTDEF> fountain_parts = new List<PARTDEF>();
	/// <summary>
	/// Local spawn point for new tray pieces. All of them start stacked here and slide left into
	/// their tray positions.
	/// </summary>
	private Vector3 start_position = new Vector3(8f, -5.7f, -0.2f);
	private float x_start = -6f;
	private float x_offset = 1.5f;
	private float x_speed = 0.075f;
	/// <summary>
	/// Index into fountain_parts of the piece being dragged, or -1 when nothing is dragged.
	/// </summary>
	private int drag_index = -1;
	/// <summary>
	/// A single shared sprite that follows the cursor during a drag. The tray piece itself stays in
	/// the tray.
	/// </summary>
	private PackedSprite drag_sprite;
	private PackedSprite text_Background;
	private SpriteText text_Heading;
	private SpriteText text_Description;
	private PackedSprite arrow_sprite;
	private SushiArrow arrow_info;
	private bool tutorial_active = false;
	/// <summary>
	/// Incremented once per successful placement while the tutorial is active. 0 shows the first
	/// hint, 1 the second, and 2 or more hides both.
	/// </summary>
	private int tutorial_stage = 0;
	
	//StoryLine Reward
	private bool accept_storyline_button = false;
	private StoryLineReward mStoryLineReward;
	
	/// <summary>
	/// Registers the singleton and caches every child sprite by name. Reset and Update index these
	/// arrays straight away, so this must run before Start.
	/// </summary>
	void Awake () {
		GameGlobals gGameGlobals = GameGlobals.instance;
		Fountain.instance = this;
		//init stage to not-active
		myFountainGameStage = Fountain.STAGE.NOTACTIVE;
		fountain_panel = this.GetComponent<UIPanel>();
		
		//Fountain Parts
		fountain_sprites[0] = fountain_panel.transform.FindChild("FountainBlueGem").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[1] = fountain_panel.transform.FindChild("FountainBlueGemSphere").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[2] = fountain_panel.transform.FindChild("FountainColumnLower").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[3] = fountain_panel.transform.FindChild("FountainColumnTop").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[4] = fountain_panel.transform.FindChild("FountainColumnUpper").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[5] = fountain_panel.transform.FindChild("FountainEmerald").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[6] = fountain_panel.transform.FindChild("FountainEmeraldSphere").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[7] = fountain_panel.transform.FindChild("FountainRuby").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[8] = fountain_panel.transform.FindChild("FountainRubySphere").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[9] = fountain_panel.transform.FindChild("FountainStatueDolphinBody").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[10] = fountain_panel.transform.FindChild("FountainStatueDolphinFlippers").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[11] = fountain_panel.transform.FindChild("FountainStatueDolphinTail").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[12] = fountain_panel.transform.FindChild("FountainStatueFishBody").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[13] = fountain_panel.transform.FindChild("FountainStatueFishHead").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[14] = fountain_panel.transform.FindChild("FountainStatueFishTail").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[15] = fountain_panel.transform.FindChild("FountainStatueSeaHorseBody").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[16] = fountain_panel.transform.FindChild("FountainStatueSeaHorseHead").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[17] = fountain_panel.transform.FindChild("FountainStatueSeaHorseTail").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[18] = fountain_panel.transform.FindChild("FountainStatueSealBody").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[19] = fountain_panel.transform.FindChild("FountainStatueSealHead").gameObject.GetComponent<PackedSprite>();
		fountain_sprites[20] = fountain_panel.transform.FindChild("FountainStatueSealTail").gameObject.GetComponent<PackedSprite>();
		fountain_base = fountain_panel.transform.FindChild("FountainBase").gameObject.GetComponent<PackedSprite>();
		fountain_water = fountain_panel.transform.FindChild("FountainWater").gameObject.GetComponent<PackedSprite>();
		fountain_base_water = fountain_panel.transform.FindChild("FountainBaseWater").gameObject.GetComponent<PackedSprite>();
		
		//Hint text and Arrows
		text_Background = fountain_panel.transform.FindChild("TextBackground").gameObject.GetComponent<PackedSprite>();
		text_Heading = text_Background.transform.FindChild("HeadingText").gameObject.GetComponent<SpriteText>();
		text_Description = text_Background.transform.FindChild("OtherText").gameObject.GetComponent<SpriteText>();
		
		arrow_sprite = fountain_panel.transform.FindChild("Arrow").gameObject.GetComponent<PackedSprite>();
		arrow_info = fountain_panel.transform.FindChild("Arrow").gameObject.GetComponent<SushiArrow>();
	}
	
	// Use this for initialization
	void Start () {
		Reset();
		//Drag sprite
		GameObject FountainPartPrefabInst = GameObject.Instantiate(FountainPartPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		FountainPartPrefabInst.transform.parent = instance.transform;
		drag_sprite = FountainPartPrefabInst.GetComponent<PackedSprite>();
		drag_sprite.transform.localPosition = Vector3.zero;
		drag_sprite.transform.position = Vector3.zero;
		drag_sprite.Hide(true);
		
		//Fountain
		fountain_base.PlayAnim(0);
		fountain_water.Hide(true);
		fountain_base_water.Hide(true);
		
		//Text Background
		text_Background.Hide(true);
		
		//Text Heading
		text_Heading.Hide(true);
		
		//Text Description
		text_Description.Hide(true);
		
		//Arrow
		arrow_sprite.Hide(true);
		
		//Set Arrow script to scaled movement
		arrow_info.SetScaledMovement();
		
		GameObject BackBtn = transform.FindChild("btnBack").gameObject;
		if (BackBtn) {
			UIButton mBackBtn = BackBtn.GetComponent<UIButton>();
			BackBtn.renderer.enabled = true;
			mBackBtn.controlIsEnabled = true;
		}
	}
	
	/// <summary>
	/// Hides the tray, the drag sprite and the tutorial hint, and turns the tutorial off without
	/// destroying any pieces.
	/// </summary>
	public void CleanUpFountain() {
		//Fountain Part
		for (int i = 0; i < fountain_parts.Count; i++) {
			fountain_parts[i].sprite.Hide(true);
		}
		
		//Drag sprite
		drag_sprite.Hide(true);
		
		//Unset tutorial state
		tutorial_active = false;
		
		//Text Background
		text_Background.Hide(true);
		
		//Text Heading
		text_Heading.Hide(true);
		
		//Text Description
		text_Description.Hide(true);
		
		//Arrow
		arrow_sprite.Hide(true);
	}
	
	/// <summary>
	/// Rebuilds the tray from saved data. Each of the len passes removes element 0, so the list
	/// empties without index shifting.
	/// </summary>
	public void Reset() {
		GameGlobals gGameGlobals = GameGlobals.instance;
		int len = fountain_parts.Count;
		for (int i = 0; i < len; i++) {
			GameObject.Destroy(fountain_parts[0].sprite.gameObject);
			fountain_parts.RemoveAt(0);
		}
		
		uint FOUNTAIN_PIECES_OWNED = gGameGlobals.GetFountainPiecesOwned();
		uint FOUNTAIN_PIECES_PLACED = gGameGlobals.GetFountainPiecesPlaced();
		
		for (int i = 0; i < 21; i++) {
			// GetFountainPiece gives a one-based piece number. For example, 3 becomes FP_NUM 2,
			// whose mask bit is 1 << 2 = 4. The name "fountain_3" then maps it to a slot index.
			int FP_NUM = gGameGlobals.GetFountainPiece(i) - 1;
			int FOUNTAIN_ID = gGameGlobals.GetFountainID("fountain_" + (FP_NUM + 1));
			// A placed piece shows its slot in animation 1. Any other slot shows animation 0, and
			// a piece that is owned but not placed gets a tray sprite.
			if ((FOUNTAIN_PIECES_PLACED & (1 << FP_NUM)) != 0) {
				fountain_sprites[FOUNTAIN_ID].PlayAnim(1);
			} else {
				fountain_sprites[FOUNTAIN_ID].PlayAnim(0);
				if ((FOUNTAIN_PIECES_OWNED & (1 << FP_NUM)) != 0) {
					GameObject FountainPartPrefabInst = GameObject.Instantiate(FountainPartPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					PackedSprite sprite = FountainPartPrefabInst.GetComponent<PackedSprite>();
					sprite.transform.parent = instance.transform;
					sprite.transform.localPosition = start_position;
					sprite.transform.rotation = Quaternion.identity;
					sprite.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
					// The tray prefab's animation index is the same fountain ID used for the slot,
					// so the piece looks like the slot it belongs in.
					sprite.PlayAnim(FOUNTAIN_ID);
					PARTDEF part = new PARTDEF(sprite, 0f, FP_NUM);
					fountain_parts.Add(part);
				}
			}
		}
		// The tutorial runs only while nothing has been placed yet.
		if (gGameGlobals.GetFountainPiecesPlaced() == 0) {
			tutorial_active = true;
		} else {
			tutorial_active = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		GameGlobals gGameGlobals = GameGlobals.instance;
		TextRef textref = TextRef.instance;
		
		// A random level shows the completed fountain, with water on and all slots greyed, and
		// skips all interaction.
		if (gGameGlobals.GetRandomLevel()) {
			fountain_base.PlayAnim(1);
			fountain_water.Hide(false);
			fountain_base_water.Hide(false);
			for (int i = 0; i < 21; i++) {
				fountain_sprites[i].SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
			}
			GameObject BackBtn = transform.FindChild("btnBack").gameObject;
			if (BackBtn) {
				BackBtn.renderer.enabled = true;
			}
		} else {
			// This is showing the fountain menu
			if (myFountainGameStage == STAGE.NORMAL) {
				//check the stage of tutorial
				if (tutorial_active) {
					// Each case sets the hint every frame. Only case 0 makes the background and
					// texts visible, so case 1 reuses that visible panel and just changes the
					// arrow and text.
					switch (tutorial_stage) {
						case 0:
							arrow_sprite.Hide(false);
							arrow_info.SetPosition(new Vector3(-1f,-1.5f,-9.6f));
							arrow_info.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
							text_Heading.Text = textref.GetTextRef("TXID_FOUNTAINTRAIN1_H");
							text_Description.Text = textref.GetTextRef("TXID_FOUNTAINTRAIN1");
							text_Background.Hide(false);
							text_Background.transform.localPosition = new Vector3(4f,2f,-0.6f);
							text_Background.transform.localScale = new Vector3(0.04f,0.04f,0.04f);
							text_Heading.Hide(false);
							text_Description.Hide(false);
							break;
						case 1:
							arrow_info.SetPosition(new Vector3(5.65f,0f,-9.6f));
							arrow_info.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));;
							text_Heading.Text = textref.GetTextRef("TXID_FOUNTAINTRAIN2_H");
							text_Description.Text = textref.GetTextRef("TXID_FOUNTAINTRAIN2");
							break;
						default:
							Debug.Log("hide default fountain text");
							text_Background.Hide(true);
							text_Heading.Hide(true);
							text_Description.Hide(true);
							arrow_sprite.Hide(true);
							break;
					}
				}
				
				for (int i = 0; i < fountain_parts.Count; i++) {
					//reset states
					fountain_parts[i].sprite.Hide(false);
				}
				
				// depth and pick_depth start at 0. A slot is picked only when its z is below the
				// current best, so slots at z of 0 or more are never picked and the one with the
				// smallest z wins.
				float depth = 0f;
				bool left_button_down = Input.GetMouseButtonDown(0);
				Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				mousePosition.z = -1;
				int pick_index = -1;
				float pick_depth = 0f;
				
				for (int i = 0; i < 21; i++) {
					// depth is written only on a hit, and it is compared only after a hit, so a
					// leftover value from an earlier iteration never affects the choice.
					if (isMouseInObject(fountain_sprites[i], mousePosition, ref depth, false)) {
						if (depth < pick_depth) {
							pick_depth = depth;
							pick_index = i;
						}
					}
					// Every slot is greyed each frame, and only the picked one is brightened again
					// below.
					fountain_sprites[i].SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
				}
				if (pick_index != -1) {
					fountain_sprites[pick_index].SetColor(new Color(1f, 1f, 1f, 1f));
				}
				
				int fountain_part_pick = -1;
				
				// When tray pieces overlap, the last one under the cursor wins.
				for (int i = 0; i < fountain_parts.Count; i++) {
					if (isMouseInObject(fountain_parts[i].sprite, mousePosition, ref depth, true)) {
						fountain_parts[i].sprite.SetColor(new Color(1f, 1f, 1f, 1f));
						fountain_part_pick = i;
					} else {
						fountain_parts[i].sprite.SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
					}
				}
				
				for (int i = 0; i < fountain_parts.Count; i++) {
					// Tray slot i sits at x_start + x_offset * i. For example, i = 2 gives -6 +
					// 1.5 * 2 = -3. After a removal, later pieces get targets 1.5 further left.
					fountain_parts[i].target_x = x_start + (x_offset * i);
					// Before any placement, pieces snap straight to their targets. Afterwards they
					// slide instead.
					if (gGameGlobals.GetFountainPiecesPlaced() == 0) {
						Vector3 new_position = fountain_parts[i].sprite.transform.localPosition;
						new_position.x = fountain_parts[i].target_x;
						fountain_parts[i].sprite.transform.localPosition = new_position;
					} else {
						Vector3 current_position = fountain_parts[i].sprite.transform.localPosition;
						if (i > 0) {
							Vector3 between_position = fountain_parts[i].sprite.transform.localPosition - fountain_parts[i - 1].sprite.transform.localPosition;
							// A piece stays put until the one before it is at least x_offset
							// further left. Pieces stacked at the spawn point therefore leave one
							// after another instead of together.
							if (between_position.x < x_offset) {
								continue;
							}
						}
						if (current_position.x > fountain_parts[i].target_x) {
							// Movement is a fixed 0.075 per frame toward the target, clamped so
							// the piece never passes it. Pieces only move left.
							current_position.x -= x_speed;
							if (current_position.x <= fountain_parts[i].target_x) {
								current_position.x = fountain_parts[i].target_x;
							}
							fountain_parts[i].sprite.transform.localPosition = current_position;
						}
					}
				}
				
				if (left_button_down) {
					// A drag starts only on the press frame, only when no drag is active and only
					// over a tray piece.
					if (drag_index == -1 && fountain_part_pick != -1) {
						//start drag
						drag_index = fountain_part_pick;
						//show sprite
						drag_sprite.Hide(false);
						drag_sprite.PlayAnim(gGameGlobals.GetFountainID("fountain_" + (fountain_parts[drag_index].id + 1)));
						// The drag sprite is drawn 2 units below the cursor, at z -0.6.
						mousePosition.y -= 2f;
						mousePosition.z = -0.6f;
						drag_sprite.transform.localPosition = mousePosition;
					}
				} else {
					// Release is checked only on frames without a press. A drop succeeds only when
					// the slot picked this frame has the same ID as the dragged piece.
					left_button_down = Input.GetMouseButtonUp(0);
					if (left_button_down) {
						if (drag_index != -1) {
							//Drop piece down
							if (gGameGlobals.GetFountainID("fountain_" + (fountain_parts[drag_index].id + 1)) == pick_index) {
								//Place it
								gGameGlobals.SetFountainPiecesPlaced(fountain_parts[drag_index].id);
								fountain_sprites[gGameGlobals.GetFountainID("fountain_" + (fountain_parts[drag_index].id + 1))].PlayAnim(1);
								fountain_parts[drag_index].sprite.Hide(true);
								// Removing the piece shifts later indices. drag_index is cleared
								// just below, so no stale index survives the frame.
								fountain_parts.RemoveAt(drag_index);
								//Piece is removed, go to next stage
								if (tutorial_active) {
									tutorial_stage++;
								}
								
                                // On the last placement, the back button is locked, the storyline
                                // advances and is saved, and the end-story panel is scheduled by
                                // DelayDisplayStoryLine.
                                if (gGameGlobals.isFountainPieceAllPlaced()) {
									GameObject BackBtn = transform.FindChild("btnBack").gameObject;
									if (BackBtn) {
										UIButton mBackBtn = BackBtn.GetComponent<UIButton>();
										BackBtn.renderer.enabled = false;
										mBackBtn.controlIsEnabled = false;
									}
									gGameGlobals.currentStoryLine.AdvanceStoryLine(GAMETYPE.FOUNTAIN, 1, true);
									gGameGlobals.currentStoryLine.SetupStoryLine(gGameGlobals.save_data.curTaskId);
									gGameGlobals.SaveGameData();
									gGameGlobals.ShowFreeplayTutorial(true);
									StartCoroutine("DelayDisplayStoryLine");
								}
							}
							drag_sprite.Hide(true);
							//end drag
							drag_index = -1;
						}
					} else {
						if (drag_index != -1) {
							mousePosition.y -= 2f;
							mousePosition.z = -0.6f;
							drag_sprite.transform.localPosition = mousePosition;
						}
					}
				}
				
				//check right position
				if (drag_index != -1 && gGameGlobals.GetFountainID("fountain_" + (fountain_parts[drag_index].id + 1)) == pick_index) {
					drag_sprite.transform.localScale = new Vector3(1f, 1f, 1f);
				} else {
					drag_sprite.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
				}
				
				//check finish status
				if (gGameGlobals.GetFountainPiecesPlaced() == 0x1FFFFF) {
					fountain_base.PlayAnim(1);
					fountain_water.Hide(false);
					fountain_base_water.Hide(false);
				}
			}
			else if (myFountainGameStage == STAGE.DISPLAYSTORYLINE) 
			{
				// StoryLineAwardComplete returns true before any reward has been cached, so this
				// stage can move on at once the first time.
				if (StoryLineAwardComplete()) {
					GameAudio gGameAudio = GameAudio.instance;
					gGameAudio.Play2DSound("Fanfare", 1f);
					DisplayStoryLineAward(2.6f, -9f, gGameGlobals.currentStoryLine.getStoryCongratAnim(GAMETYPE.FOUNTAIN, 0), gGameGlobals.currentStoryLine.getStoryCongratText(GAMETYPE.FOUNTAIN, 0));
					// The accept flag is cleared as the award appears, so only a press made after
					// it shows can end the stage.
					ResetStoryLineAcceptButton();
					myFountainGameStage = STAGE.COMPLETESTORYLINE;
				}
			}
			else if (myFountainGameStage == STAGE.COMPLETESTORYLINE) 
			{
				// After acceptance, the storyline advances again, is saved, and the panel is
				// dismissed with a fade-in. The stage returns to NOTACTIVE so this runs only once.
				if (GetStoryLineAcceptButton()) {
					myFountainGameStage = STAGE.NOTACTIVE;
					gGameGlobals.currentStoryLine.AdvanceStoryLine(GAMETYPE.FOUNTAIN, 0, true);
					gGameGlobals.currentStoryLine.SetupStoryLine(gGameGlobals.save_data.curTaskId);
					GameGlobals ggg = GameGlobals.instance;
					ggg.SaveGameData();
					HideStoryLineAward();
					ScreenFade mfade = ScreenFade.instance;
					mfade.FadeIn(true);
					TownMapMenu mTownMapMenu =TownMapMenu.instance;
					mTownMapMenu.DismissFountainPanel();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns whether the point is strictly inside the sprite's rectangle and, on a hit only,
	/// writes the sprite's world z to depth. With check true, the box is width by height centred on
	/// the position, which is used for tray pieces. With check false, the box comes from TopLeft
	/// and BottomRight offset by the position, which is used for slots.
	/// </summary>
	public bool isMouseInObject(PackedSprite sprite, Vector3 mousePosition, ref float depth, bool check) {
		bool mouse_inside = false;
		float left, right, top, bottom;
		if (check) {
			float half_width = sprite.width / 2;
			float half_height = sprite.height / 2;
			left = sprite.transform.position.x - half_width;
			right = sprite.transform.position.x + half_width;
			top = sprite.transform.position.y + half_height;
			bottom = sprite.transform.position.y - half_height;
		} else {
			left = sprite.TopLeft.x + sprite.transform.position.x;
			right = sprite.BottomRight.x + sprite.transform.position.x;
			top = sprite.TopLeft.y + sprite.transform.position.y;
			bottom = sprite.BottomRight.y + sprite.transform.position.y;
		}
		
		if(mousePosition.x > left && mousePosition.x < right && mousePosition.y < top && mousePosition.y > bottom) {
			mouse_inside = true;
			depth = sprite.transform.position.z;
		}
		return mouse_inside;
	}
	
	/// <summary>
	/// Re-enables the back button hidden after the final placement.
	/// </summary>
	public void EnableFountainBackButton() {
		GameObject BackBtn = transform.FindChild("btnBack").gameObject;
		if (BackBtn) {
			UIButton mBackBtn = BackBtn.GetComponent<UIButton>();
			BackBtn.renderer.enabled = true;
			mBackBtn.controlIsEnabled = true;
		}
	}
	
	/// <summary>
	/// Waits 3 seconds after the last piece is placed so the finished fountain can be seen, then
	/// fades out and brings up the end-story panel.
	/// </summary>
	private IEnumerator DelayDisplayStoryLine () {
		yield return new WaitForSeconds (3f);
		ScreenFade gFade = ScreenFade.instance;
		gFade.FadeOut(1f, 0.8f);
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringEndStoryPanel();
		StopCoroutine("DelayDisplayStoryLine");
	}
	
	//StoryLine Creator
	public void DisplayStoryLineAward(float y, float z, string anim, string text) {
		if (mStoryLineReward == null) {
			mStoryLineReward = StoryLineReward.instance;
		}
		mStoryLineReward.DisplayStoryLineAward(y, z, anim, text);
	}
	
	public void HideStoryLineAward() {
		mStoryLineReward.HideStoryLineAward();
	}
	
	/// <summary>
	/// Returns true when no reward has been shown yet. Otherwise it returns whether the presenter
	/// reports that it has finished.
	/// </summary>
	public bool StoryLineAwardComplete() {
		bool story_complete = true;
		if (mStoryLineReward != null) {
			story_complete = mStoryLineReward.PresentStoryLineComplete();
		}
		return story_complete;
	}
	
	private void ResetStoryLineAcceptButton() {
		accept_storyline_button = false;
	}
	
	private bool GetStoryLineAcceptButton() {
		return accept_storyline_button;
	}
	
	/// <summary>
	/// Public entry point for the accept control. It only sets the flag, and Update reacts to it in
	/// the COMPLETESTORYLINE stage.
	/// </summary>
	public void SetStoryLineAcceptButton() {
		accept_storyline_button = true;
	}
}
