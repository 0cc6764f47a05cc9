/*
 * A sprite button polls the mouse each frame, tests the world-space cursor against the sprite's
 * scaled rectangle, and acts when the button is released inside it. btnType chooses the action: 0
 * saves and leaves for the main level with a fade, 1 only closes the store panel, 2 copies saved
 * item counts into GardenCamera.levelData and fades back to the bubble game, and 3 does the same
 * for EgghouseGame.eggLevelData. isMyMouseDown carries the press across frames. Frame 0 shows when
 * the button is enabled or the cursor is away, 1 while hovered and unpressed, and 2 when disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

public class storeExitButton : MonoBehaviour {

	private PackedSprite	myPackedScript;
	private bool isMyMouseDown;
	/// <summary>
	/// Selects the action on release and the hit-test factor: 20 for type 0, 20.2 for type 1, and 1
	/// for any other value.
	/// </summary>
	public int btnType = 0;
	/// <summary>
	/// Update ignores input while this is false, and HideButton clears it, so a hidden button stays
	/// inert until EnableClick(true) is called.
	/// </summary>
	public bool isEnabled;

	private void Start() {
		myPackedScript = this.gameObject.GetComponent<PackedSprite>();
		myPackedScript.PlayAnim(0);
		isMyMouseDown = false;
        isEnabled = true;
    }

	public void EnableClick(bool enabled) {
		// The component is fetched again because this can run before Start has assigned it.
		myPackedScript = this.gameObject.GetComponent<PackedSprite>();
		if(enabled) {
			myPackedScript.PlayAnim(0);			
		} else {

			myPackedScript.PlayAnim(2);
		}
		isEnabled = enabled;
    }
	
	public void HideButton(bool hidden) {
		myPackedScript = this.gameObject.GetComponent<PackedSprite>();
		myPackedScript.Hide(hidden);
		isEnabled = false;
    }

	void Update() { 
		if (!this.renderer.enabled)
			return;

		if (isEnabled == false)
			return;

		// Only x and y of the converted point are used by the hit test.
		Vector3 vInput = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		float factor = 1.0f;
		if(btnType == 0) {
			factor = 20.0f;
		} else if(btnType == 1) {
			factor = 20.2f;			
		}
			
		if (isMouseInRange(vInput, factor)) {
			//mouse down
			if (!isMyMouseDown && Input.GetMouseButton(0)) {
				if (isMouseInRange(vInput, factor)) {
						isMyMouseDown = true;
				}
			} else if(isMyMouseDown) {
				// The action fires only on a release that follows a press, with the cursor still
				// inside; the press flag is cleared first, so an early return below still ends the
				// click.
				if (!Input.GetMouseButton(0)) {// mouse up
					isMyMouseDown = false;

					GameAudio gameAudio = GameAudio.instance;
					gameAudio.Play2DSound("CloseDoor", 1);
					StoreData storeData = StoreData.instance;
					GameHub gameHub = GameHub.instance;
					GameGlobals gameGlobals = GameGlobals.instance;

					if(btnType == 0) {
						storeData.DismissConfirmPanel();
						gameHub.LoadNextLevel(GameHub.LevelType.Main);
						gameGlobals.SaveGameData();
						gameGlobals.SetTownMapLoadingFlag(true);
						ScreenFade screenFade = ScreenFade.instance;
						screenFade.SetScreenDepth(new Vector3(0, 1, -90));
						screenFade.FadeOut(1.0f, 1.0f, false, true, false);
					} else if (btnType == 1) {
						storeData.DeactivatePanel();
					} else if (btnType == 2) {
						// During tutorial stage 1 in the bubble game with no buckets, the close is
						// ignored and the store panel stays open.
						if( gameGlobals.save_data.introBubbleStore == false &&
							gameGlobals.GetCurrentGameType() == GameHub.LevelType.Bubble &&
							GardenCamera.tutorialShop == 1 && gameGlobals.save_data.numBuckets == 0) {
							return;
						}

						bool tutorialShopHint = false;
						// Having at least one bucket during stage 1 marks the store intro as seen;
						// stage 2 also ends the hint.
						if( gameGlobals.save_data.introBubbleStore == false &&
							GardenCamera.tutorialShop == 1 && gameGlobals.save_data.numBuckets > 0) {
							tutorialShopHint	= true;
							gameGlobals.save_data.introBubbleStore = true;
						} else
						if(GardenCamera.tutorialShop == 2) {
							tutorialShopHint = true;
						}
	
						if(tutorialShopHint) {
							// Resetting the stage to 0 stops the hint, and the tutorial panel
							// slides away only if one is tagged in the scene.
							GardenCamera.tutorialShop = 0;
							GameObject objTutPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
							if (objTutPanel) {
								TutorialPanel script = objTutPanel.GetComponent<TutorialPanel>();
								if (script)
									script.SlideToOffscreen();
							}
                            GameObject camera = GameObject.FindWithTag("MainCamera");
                            GardenCamera cameraScript = camera.GetComponent < GardenCamera>();
							cameraScript.DisableTutorialArrow();
						}

						storeData.DeactivatePanel();
						
						// Copying save data into the level data lets the resumed level see what
						// was bought; money comes from GetEarnings rather than save_data.
						GardenCamera.levelData.numBuckets		= gameGlobals.save_data.numBuckets;
						GardenCamera.levelData.numBombs			= gameGlobals.save_data.numBombs;
						GardenCamera.levelData.numLollipop		= gameGlobals.save_data.numLollipop;
						GardenCamera.levelData.numWebSpray		= gameGlobals.save_data.numWebSpray;
						GardenCamera.levelData.numSpiderSpray	= gameGlobals.save_data.numSpiderSpray;
						GardenCamera.levelData.numRockets		= gameGlobals.save_data.numRockets;
						GardenCamera.levelData.cartHealth		= gameGlobals.save_data.cartHealth;
						GardenCamera.levelData.money			= gameGlobals.GetEarnings();

						// Started by name, matching the name-based StopCoroutine at its end.
						StartCoroutine("storeBackToBubbleGame");
					} else if(btnType == 3) {
						storeData.DeactivatePanel();

						EgghouseGame.eggLevelData.numEggs		= gameGlobals.save_data.numEggs;
						EgghouseGame.eggLevelData.numPines		= gameGlobals.save_data.numPines;
						EgghouseGame.eggLevelData.numMilk		= gameGlobals.save_data.numMilk;
						EgghouseGame.eggLevelData.numRattle		= gameGlobals.save_data.numRattle;
						EgghouseGame.eggLevelData.numHoney		= gameGlobals.save_data.numHoney;
						EgghouseGame.eggLevelData.hasBook		= gameGlobals.save_data.hasBook;
						EgghouseGame.eggLevelData.hasShower		= gameGlobals.save_data.hasShower;
						EgghouseGame.eggLevelData.money			= gameGlobals.GetEarnings();						

						StartCoroutine("storeBackToEgghouse");
					}
				}
			} else {
				myPackedScript.PlayAnim(1);
			}
		} else {
			// Outside the button, releasing clears the press, so a press dragged off and released
			// outside does nothing.
			myPackedScript.PlayAnim(0);
			if (!Input.GetMouseButton(0)) {
				isMyMouseDown = false;
			}
		}
    }
	
	private bool isMouseInRange(Vector3 inputpos, float factor) {
		if (myPackedScript == null)
			myPackedScript = this.GetComponent<PackedSprite>();
		
		// Half extents are the sprite size times the absolute scaled factor, halved; width 10,
		// scale 0.05 and factor 20 give 10 * 1 / 2 = 5. Abs keeps mirrored sprites positive.
		float halfWidthScale = myPackedScript.width * Mathf.Abs(this.transform.localScale.x * factor) / 2;
		float halfHeightScale = myPackedScript.height * Mathf.Abs(this.transform.localScale.y * factor) / 2;
		
		// Edges start at the anchor position and grow by anchor: left anchors extend right by the
		// full width, centre anchors half each way, right anchors extend left. At x = 0 with half
		// width 5, MIDDLE_LEFT gives left 0 and right 10.
		float left = transform.position.x;
		float right = transform.position.x;
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT) {
			right += halfWidthScale * 2;
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER) {
			left -= halfWidthScale;
			right += halfWidthScale;
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
			left -= halfWidthScale * 2;
		}
		
		// Vertically, bottom anchors extend up, upper anchors extend down, and middle anchors and
		// TEXTURE_OFFSET extend half each way.
		float top = transform.position.y;
		float bottom = transform.position.y;
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT) {
			top += halfHeightScale * 2;
		} else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT) {
			top += halfHeightScale;
			bottom -= halfHeightScale;			
		} else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ||
		          myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
			bottom -= halfHeightScale * 2;
		}

		// Strict comparisons put a point exactly on an edge outside the button.
		if (inputpos.x > left && inputpos.x < right &&
		    inputpos.y < top && inputpos.y > bottom) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Fades out at depth -9, waits one second, fades back in, waits one more second, and only then
	/// brings in the egghouse menu and resumes the game.
	/// </summary>
	private IEnumerator storeBackToEgghouse() {
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth(new Vector3(0, 0, -9));
		gScreenFade.FadeOut();

		yield return new WaitForSeconds(1);
		gScreenFade.FadeIn();

		yield return new WaitForSeconds(1);
		EgghouseMenu gEggMenu = EgghouseMenu.instance;
		gEggMenu.BringInPanel("MenuPanel1");

		GameObject camera = GameObject.FindWithTag("MainCamera");
		EgghouseGame cameraScript = camera.GetComponent<EgghouseGame>();
		cameraScript.ResumeGameFromStore();

		StopCoroutine("storeBackToEgghouse");
	}

	private IEnumerator storeBackToBubbleGame() {
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth(new Vector3(0, 0, -9));
		gScreenFade.FadeOut();

		yield return new WaitForSeconds(1);
		gScreenFade.FadeIn(0.6f, 0, true, false);

		yield return new WaitForSeconds(0.6f);
		// The overlay is moved to depth -1 before the final fade.
		gScreenFade.SetScreenDepth(new Vector3(0, 0, -1));
		gScreenFade.FadeOut(0.3f, 0.6f, true, false, false);

		BubbleGameMenu gBubbleMenu = BubbleGameMenu.instance;
		// This runs right after the last fade starts, without waiting for it to finish.
		gBubbleMenu.ReEnableIntroButtonFromExitStore();
		StopCoroutine("storeBackToBubbleGame");
	}
}
