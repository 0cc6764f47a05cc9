using UnityEngine;
using System.Collections;

//============================================================================
// The sprite buttons of the day calendar (intro and outro) of the fruit garden (BubbleGameMenu)
// and of the sushi and juice restaurants (SushiGameMenu): BtnContinue, BtnReplay, BtnExit, BtnStore,
// BtnCartStore and outroContinue. Hover and press are polled in Update like the other sprite buttons;
// btnType says which button it is (BTN_FROMNAME: taken from the object's name).
//============================================================================
public class introButton : MonoBehaviour {

	/// <summary>
	/// Resolved in Awake from the object's name. A type set in the inspector (0 to 5) is kept as it
	/// is.
	/// </summary>
	public const int BTN_FROMNAME		= -1;
	public const int BTN_CONTINUE		= 0;	// start (or go on with) the day
	public const int BTN_REPLAY			= 1;	// play the failed day again
	public const int BTN_EXIT			= 2;	// back to the town map
	public const int BTN_STORE			= 3;	// the game's store (garden / sushi / juice)
	public const int BTN_CARTSTORE		= 4;	// the cart repair store (garden)
	public const int BTN_OUTROCONTINUE	= 5;	// tear off the day-end page

	private PackedSprite myPackedScript;
	private bool isMyMouseDown;
	private bool isHovering;
	private int myNormalAnim;
	private string myNormalAnimName;

	public int btnType = BTN_FROMNAME;
	public bool isEnabled = true;
	public bool noReloadGame;		// sushi/juice Continue from the town: only close the calendar

	// A store is being opened: no calendar button reacts until then
	private static float storeOpeningUntil = 0.0f;

	void Awake() {
		if (btnType == BTN_FROMNAME) {
			btnType = TypeFromName(gameObject.name);
		}
	}

	void Start() {
		myPackedScript = gameObject.GetComponent<PackedSprite>();
		isMyMouseDown = false;
		isHovering = false;
	}

	public static int TypeFromName(string name) {
		if (name == "BtnContinue") return BTN_CONTINUE;
		if (name == "BtnReplay") return BTN_REPLAY;
		if (name == "BtnExit") return BTN_EXIT;
		if (name == "BtnStore") return BTN_STORE;
		if (name == "BtnCartStore") return BTN_CARTSTORE;
		if (name == "outroContinue") return BTN_OUTROCONTINUE;
		// Any other name, including a renamed object, acts as Continue.
		return BTN_CONTINUE;
	}

	/// <summary>
	/// Disabling also drops a press and the hover look. Otherwise a later enable could fire a click
	/// from an old press, or leave the sprite on animation 1.
	/// </summary>
	public void EnableClick(bool enabled) {
		isEnabled = enabled;
		if (!enabled) {
			isMyMouseDown = false;
			EndHover();
		}
	}

	void Update() {
		if (renderer.enabled == false) {
			return;
		}
		if (isEnabled == false) {
			return;
		}
		// While a store opens or is open, a press is dropped rather than kept. A release after the
		// store closes therefore clicks nothing.
		if (Time.time < storeOpeningUntil || (StoreData.instance != null && StoreData.instance.StoreActive())) {
			isMyMouseDown = false;
			return;
		}
		if (Camera.main == null) {
			return;
		}

		Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (isMouseInRange(mousepos, 1)) {
			// A press that began outside and is dragged in still counts, because it is picked up
			// here once the pointer is inside.
			if (!isMyMouseDown && Input.GetMouseButton(0)) {
				isMyMouseDown = true;
			} else if (isMyMouseDown) {
				if (!Input.GetMouseButton(0)) {
					isMyMouseDown = false;
					EndHover();
					ButtonClicked();
				}
			} else {
				//mouse not down but is near
				StartHover();
			}
		} else {
			//mousepos is not near
			if (!Input.GetMouseButton(0)) {
				// The press is kept while the button is held outside. Dragging out and back in,
				// then releasing, still clicks.
				isMyMouseDown = false;
			}
			EndHover();
		}
	}

	// Hover shows animation 1; leaving gives back whatever look the menu had set (normal, disabled, highlighted)
	private void StartHover() {
		// The isHovering guard stops a second call from saving animation 1 as the normal look.
		if (isHovering || !myPackedScript) return;
		UVAnimation cur = myPackedScript.GetCurAnim();
		myNormalAnim = cur.index;
		myNormalAnimName = cur.name;
		isHovering = true;
		myPackedScript.PlayAnim(1);
	}

	private void EndHover() {
		if (!isHovering) return;
		isHovering = false;
		if (!myPackedScript) return;
		// A negative index means the animation is played back by name.
		if (myNormalAnim >= 0) myPackedScript.PlayAnim(myNormalAnim);
		else myPackedScript.PlayAnim(myNormalAnimName);
	}

	private void ButtonClicked() {
		GameAudio gameAudio = GameAudio.instance;
		gameAudio.Play2DSound("Beep7", 1.0f);

		// Only the menu of the level now loaded is alive (the other one's instance is destroyed)
		if (BubbleGameMenu.instance != null) {
			BubbleButton();
		} else if (SushiGameMenu.instance != null) {
			SushiButton();
		}
	}

	//---------------------------------------------------------------------------
	// Fruit garden

	private GardenCamera GetGardenCamera() {
		GameObject cam = GameObject.FindWithTag("MainCamera");
		if (cam == null) return null;
		return cam.GetComponent<GardenCamera>();
	}

	private void BubbleButton() {
		BubbleGameMenu gMenu = BubbleGameMenu.instance;
		GardenCamera gardenCam = GetGardenCamera();
		GameGlobals gameGlobals = GameGlobals.instance;

		if (btnType == BTN_CONTINUE || btnType == BTN_REPLAY) {
			// Start the day shown on the calendar (a replay is the same day again), from $0 as the level's start does
			gMenu.IntroToGameMenu();
			gardenCam.ResetLevelMoneyAmount();
			HideTutorialPanel();
			gardenCam.DisableTutorialArrow();

			ScreenFade screenFade = ScreenFade.instance;
			screenFade.SetScreenDepth(new Vector3(0, 0, 1));
			screenFade.FadeIn(0.6f, 0.0f);

			// A reward for the day shows first, then its callback starts the day
			if (!gardenCam.DisplayLevelReward()) {
				gardenCam.goToGame();
			}
		} else if (btnType == BTN_OUTROCONTINUE) {
			// Keep the day's result, then the calendar turns to the next day
			EnableClick(false);
			SaveBubbleDay(gMenu, gardenCam);
			gardenCam.DisableTutorialArrow();
			gMenu.TearOffOutroCalendar();
		} else if (btnType == BTN_EXIT) {
			SaveBubbleDay(gMenu, gardenCam);
			gMenu.DisableAllButtons();
			gMenu.StopQuestDisplay();
			LeaveToTown();
		} else if (btnType == BTN_STORE) {
			// Store 1 and cart store 2 choose which tutorial message OpenStore shows.
			if (!gameGlobals.save_data.introBubbleStore) {
				GardenCamera.tutorialShop = 1;
			}
			gameGlobals.SetEarnings(GardenCamera.levelData.money);
			gMenu.StartCoroutine(OpenStore(StoreData.StoreType.Bubble));
		} else if (btnType == BTN_CARTSTORE) {
			if (!gameGlobals.save_data.introCartStore) {
				GardenCamera.tutorialShop = 2;
			}
			gameGlobals.SetEarnings(GardenCamera.levelData.money);
			gMenu.StartCoroutine(OpenStore(StoreData.StoreType.Cart));
		}
	}

	// The day-end page is still up: its result goes into the save (next day if passed, else back to the last save)
	private void SaveBubbleDay(BubbleGameMenu gMenu, GardenCamera gardenCam) {
		// Only while the page is up. Marking it dismissed means Outro Continue followed by Exit
		// saves once.
		if (!gMenu.isOutroPanelDisplayed()) return;
		gardenCam.SaveGardenData(gMenu.isDayPassed());
		gMenu.setOutroPanelDismissed();
	}

	private void HideTutorialPanel() {
		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if (tutorialPanel) {
			TutorialPanel script = tutorialPanel.GetComponent<TutorialPanel>();
			if (script && script.isTutorialOnScreen()) {
				script.SlideToOffscreen();
			}
		}
	}

	//---------------------------------------------------------------------------
	// Sushi and juice restaurants

	private GameHub.LevelType RestaurantLevel() {
		SushiInfo gSushiInfo = SushiInfo.instance;
		// Sushi is also returned when there is no SushiInfo.
		if (gSushiInfo != null && gSushiInfo.JuiceGameActive) {
			return GameHub.LevelType.Juice;
		}
		return GameHub.LevelType.Sushi;
	}

	private void SushiButton() {
		SushiGameMenu gMenu = SushiGameMenu.instance;
		SushiInit gSushiInit = SushiInit.instance;

		if (btnType == BTN_CONTINUE) {
			if (noReloadGame) {
				// From the town: the day is set up already, the calendar only goes away
				gSushiInit.StartDay();
			} else {
				// After a day: the level is loaded again with the next day
				gSushiInit.StartNextDay();
			}
		} else if (btnType == BTN_REPLAY) {
			gSushiInit.ReplayDay();
		} else if (btnType == BTN_OUTROCONTINUE) {
			// The day-end page is torn off: the next day's calendar and its buttons
			EnableClick(false);
			gMenu.setOutroPanelDismissed();
			gMenu.TearOffOutroCalendar();
		} else if (btnType == BTN_EXIT) {
			gSushiInit.ExitToTown();
		} else if (btnType == BTN_STORE) {
			// The store loads the restaurant again when it closes (StoreData.delayHideShop -> SushiInit.SetLoadType)
			gMenu.StopQuestDisplay();
			gMenu.DisableAllButtons();
			StoreData.StoreType store = StoreData.StoreType.Sushi;
			if (RestaurantLevel() == GameHub.LevelType.Juice) {
				store = StoreData.StoreType.Juice;
			}
			gMenu.StartCoroutine(OpenStore(store));
		}
	}

	//---------------------------------------------------------------------------
	// Leaving the garden, opening a store

	private void LeaveToTown() {
		GameGlobals gameGlobals = GameGlobals.instance;
		// Saved before the town map level is loaded.
		gameGlobals.SaveGameData();
		gameGlobals.SetTownMapLoadingFlag(true);
		gameGlobals.SetActiveCharm(string.Empty);

		GardenCamera.myScrollingSpeed = 0.0f;
		ScreenFade screenFade = ScreenFade.instance;
		screenFade.SetScreenDepth(new Vector3(0, 1, -90));
		screenFade.FadeOut(1.0f, 0.0f, false, true, false);

		GameHub gameHub = GameHub.instance;
		gameHub.LoadNextLevel(GameHub.LevelType.Main);
	}

	// Fade out, open the store over the calendar, fade back in (runs on the menu: the calendar may be hidden meanwhile)
	private IEnumerator OpenStore(StoreData.StoreType store) {
		// Timeline from the click: the fade-out starts at 0 s, the panel opens at 1 s and the
		// fade-in starts at 2 s. The 1.5 s lock lifts on its own if the coroutine never gets to
		// clear it.
		storeOpeningUntil = Time.time + 1.5f;

		GameObject cam = GameObject.FindWithTag("MainCamera");
		GardenCamera gardenCam = cam != null ? cam.GetComponent<GardenCamera>() : null;
		if (gardenCam != null) {
			gardenCam.DisableTutorialArrow();
		}

		ScreenFade screenFade = ScreenFade.instance;
		screenFade.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
		screenFade.FadeOut();

		yield return new WaitForSeconds(1.0f);

		StoreData gStoreData = StoreData.instance;
		gStoreData.ActivatePanel(store);
		// From here on, StoreActive keeps the calendar buttons quiet.
		storeOpeningUntil = 0.0f;

		// First visit of a garden store: say what to buy
		if (gardenCam != null && GardenCamera.tutorialShop != 0) {
			if (GardenCamera.tutorialShop == 1) {
				gardenCam.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_BUBBLESHOP_TITLE1", "TXID_BUBBLESHOP_MSG1", false, false, 3, -9.0f, false);
			} else {
				gardenCam.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_BUBBLESHOP_TITLE1", "TXID_CARTSHOP_MSG1", false, false, 3, -9.0f, false);
			}
		}

		yield return new WaitForSeconds(1.0f);
		screenFade.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
		screenFade.FadeIn();
	}

	/// <summary>
	/// Determines whether the mouse is in range 
	/// </summary>
	/// <returns><c>true</c> if inputpos lies inside the sprite's bounds scaled by factor; otherwise, <c>false</c>.</returns>
	private bool isMouseInRange(Vector3 inputpos, float factor) {
		if (!myPackedScript)
			myPackedScript = GetComponent<PackedSprite>();

		// lossyScale counts the parents' scale, and Abs keeps mirrored sprites positive. For
		// example, width 2 with scale x -0.5 gives a half width of 0.5.
		float width_half = myPackedScript.width * Mathf.Abs(transform.lossyScale.x * factor) / 2;
		float height_half = myPackedScript.height * Mathf.Abs(transform.lossyScale.y * factor) / 2;

		float rightanchor_xpos = transform.position.x;
		float leftanchor_xpos = transform.position.x;
		// The left anchor sits on the left edge. With x 3 and half width 0.5, the box spans 3 to 4
		// here, or 2.5 to 3.5 when centred.
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT) {
			rightanchor_xpos = rightanchor_xpos + width_half * 2;
		} else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
			leftanchor_xpos = leftanchor_xpos - width_half * 2;
		} else {
			// Centre anchors and TEXTURE_OFFSET are treated as centred.
			rightanchor_xpos = rightanchor_xpos + width_half;
			leftanchor_xpos = leftanchor_xpos - width_half;
		}

		float upanchor_ypos = transform.position.y;
		float lowanchor_ypos = transform.position.y;
		if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT ||
		    myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT) {
			upanchor_ypos = upanchor_ypos + height_half * 2;
		} else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT ||
		           myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT) {
			lowanchor_ypos = lowanchor_ypos - height_half * 2;
		} else {
			upanchor_ypos = upanchor_ypos + height_half;
			lowanchor_ypos = lowanchor_ypos - height_half;
		}

		// The comparisons are strict, so a point exactly on an edge is outside.
		if (inputpos.x > leftanchor_xpos &&
		    inputpos.x < rightanchor_xpos &&
		    inputpos.y < upanchor_ypos &&
		    inputpos.y > lowanchor_ypos) {
			return true;
		}
		return false;
	}
}
