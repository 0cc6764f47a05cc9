/*
 * Routes clicks from the title menu, town map, stores, fountain and the garden and egg-house pause
 * menus to the singleton managers that do the work. Many navigation handlers follow one pattern:
 * set the ScreenFade depth, start a fade, store the target in next_level, then start a named
 * coroutine that waits and then loads a level or swaps panels. Title-menu handlers switch
 * controlIsEnabled on the six title buttons and start or stop delayShowingBee. That coroutine
 * sends two bees along chains of LeanTween paths, and each completion callback starts the next leg
 * until a leg finds the bee's renderer disabled. Store handlers pass money and item counts between
 * GardenCamera.levelData and the GameGlobals save data around a store visit and advance the bubble
 * and cart store tutorials.
 */
using System;
using System.Collections;
using UnityEngine;


public class GuiControl : MonoBehaviour {
	
	//instance of singleton class.
	public static GuiControl instance;

	/// <summary>
	/// Quest message panel; bringNextQuestMsg does nothing when this is left unassigned.
	/// </summary>
	public GameObject taskPanel;
	public GameObject loadingButton;
	public GameObject adventureButton;
	public GameObject freeplayButton;
	public GameObject exitButton;

	public GameObject optionButton;
	public GameObject profileButton;
	public GameObject creditsButton;
	/// <summary>
	/// The renderer's enabled flag on each bee also acts as the stop signal for its flight loop:
	/// title handlers disable it, and the next leg callback returns without starting a new tween.
	/// </summary>
	public GameObject townBee;
	public GameObject townBee2;

	private UIButton sushiBtnScript;
	private UIButton juiceBtnScript;
	private UIButton gardenBtnScript;
	private UIButton shopBtnScript;
	private UIButton egghouseBtnScript;
	private UIButton fountainBtnScript;

	/// <summary>
	/// Target level shared between the click handlers and the delayed load coroutines: a handler
	/// writes it, and DelayLoadLevel or DelayLoadShop reads it 0.8 s later, so a second click
	/// inside that window changes where the first load goes.
	/// </summary>
	private GameHub.LevelType	next_level;
	/// <summary>
	/// Must hold a LightningControl component; StoryThreeFading fetches it there.
	/// </summary>
	public GameObject lightningControl;

	// Use this for initialization
	void Awake () {
		// save instance of singleton class.
		instance = this;

		// The Shop level puts the fade screen at z -90, and every other level type puts it at z
		// -1.
		ScreenFade screenFadeScript = ScreenFade.instance;
		GameGlobals gameScript = GameGlobals.instance;
		if (gameScript.GetCurrentGameType() == GameHub.LevelType.Shop)
			screenFadeScript.SetScreenDepth (new Vector3 (0.0f, 1.0f, -90.0f));
		else
			screenFadeScript.SetScreenDepth (new Vector3 (0.0f, 1.0f, -1.0f));

		// Music starts at Awake, so it restarts whenever a scene holding this object loads.
		GameAudio.instance.PlayMusic ("GeneralMusic");
	}

	private void ClickFadeoutLoading() {
	}

	//
	private void ClickBubbleExit() {
		// Ignores the click in any stage ordered before FIRSTGEM except TUTORIAL; the comparison
		// relies on the declared order of the STAGE values.
		if (GardenCamera.myGameStage < GardenCamera.STAGE.FIRSTGEM && GardenCamera.myGameStage != GardenCamera.STAGE.TUTORIAL)
			return;

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep7");


		// A tutorial that is on screen gets its continue button enabled while the menu is open;
		// CancelBubbleExit disables it again.
		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if (tutorialPanel != null) {
			TutorialPanel script = tutorialPanel.GetComponent<TutorialPanel>();
			if (script.isTutorialOnScreen()) {
				script.EnableTutorialContButton(true);
			}
		}

		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		GardenCamera cameraScript = cameraObject.GetComponent<GardenCamera> ();
		// The game is paused before the menu panel comes in, and CancelBubbleExit resumes it.
		cameraScript.PauseGame ();

		BubbleGameMenu gMenu = BubbleGameMenu.instance;
		gMenu.BringInPanel ("MenuPanel2");
	}

	private void CancelBubbleExit() {
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Correct", .6f);

		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		GardenCamera cameraScript = cameraObject.GetComponent<GardenCamera> ();
		cameraScript.ResumeGame ();

		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if (tutorialPanel != null) {
			TutorialPanel script = tutorialPanel.GetComponent<TutorialPanel>();
			if (script.isTutorialOnScreen()) {
				script.EnableTutorialContButton(false);
			}
		}
	}

	private void ClickEgghouseExit() {
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		// The egg house decides whether its menu button may act now; when it refuses, the click
		// makes no sound and nothing changes.
		if (cameraScript.canClickEgghouseMenuButton())
		{
			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("Beep7");
			cameraScript.PauseGame (true);

			EgghouseMenu gMenu = EgghouseMenu.instance;
			// The pause button stays disabled while MenuPanel2 is shown, so it cannot open a
			// second pause; CancelEgghouseExit enables it again before resuming.
			gMenu.EnablePauseButton (false);
			gMenu.BringInPanel ("MenuPanel2");
		}
	}

	private void CancelEgghouseExit() {
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Correct", .6f);

		EgghouseMenu gMenu = EgghouseMenu.instance;
		gMenu.EnablePauseButton (true);

		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		cameraScript.ResumeGame ();
	}

	private void EgghouseConfirmExit() {
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();

		GameAudio audio = GameAudio.instance;
		audio.StopAllSounds ();
		audio.Play2DSound ("Beep7");
		// Progress is saved before gameExit begins the scene change to the main level.
		cameraScript.SaveAllEgghouseProgress ();
		
		GameGlobals gscript = GameGlobals.instance;
		gscript.SetTownMapLoadingFlag (true);
		gameExit ();
	}

	private void FountainExit() {
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep7");

		Fountain fountainScript = Fountain.instance;
		// Marking the fountain inactive before CleanUpFountain tells other fountain code the
		// mini-game has ended.
		fountainScript.myFountainGameStage = Fountain.STAGE.NOTACTIVE;
		fountainScript.CleanUpFountain();
	
		GameGlobals gscript = GameGlobals.instance;
		if (gscript.currentStoryLine.isFountainStoryMode (gscript.save_data.curTaskId)) {

			uint numOwned = gscript.GetFountainPiecesOwned ();
			uint numPlaced = gscript.GetFountainPiecesPlaced ();
			uint init_num = 1;
			// Training completes only when exactly one piece is owned and that one is placed:
			// owned 1, placed 1 completes it, while owned 2, placed 2 or owned 1, placed 0 does
			// not.
			if (numOwned == numPlaced && numOwned == init_num) {
				gscript.SetFountainTrainingComplete (true);
				
				// mainly for story II, for query new quest at town map
				gscript.currentStoryLine.AdvanceStoryLine (GAMETYPE.FOUNTAIN, 0, true);
				// this save new complete curTask
				gscript.currentStoryLine.SetupStoryLine (gscript.save_data.curTaskId);
			}
		}

		gscript.setCompleteCongratsFlag (0);
		
		// Saved after the training and congrats flags change, so both are written in one save.
		gscript.SaveGameData ();

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
		fadeScript.FadeOut(0.5f, 1.0f, false, false);

		// The fade above is started first; the coroutine swaps the panels one second later, and
		// the return is then hidden behind the screen.
		StartCoroutine("FadeBackToTown");
	}

	IEnumerator FadeBackToTown() {
		yield return new WaitForSeconds(1.0f);

		TownMapMenu gTownMenu = TownMapMenu.instance;
		// Panels change back to the town map while the screen is faded, then it fades in over 0.5
		// s.
		gTownMenu.ReturnToTownFromMap();

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.FadeIn(0.5f, 0.0f, false, false);

		// Stopping by name also halts any other copy of this coroutine started under the same
		// name; every named coroutine in this class ends the same way.
		StopCoroutine("FadeBackToTown");
	}

	private void ClickToDismissTutorial() {
		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if (tutorialPanel != null) {
			TutorialPanel tutorialscript = tutorialPanel.GetComponent<TutorialPanel>();
			// Clicks are ignored while the panel is still sliding, so one dismissal cannot start
			// on top of another.
			if (tutorialscript.IfDoneSliding()) {
				// Time scale returns to normal before the coroutine starts, because WaitForSeconds
				// and fixed-update waits follow game time.
				Time.timeScale = 1.0f;
				StartCoroutine("DismissTutorialPanel");
			}
		}
	}

	IEnumerator DismissTutorialPanel() {
		// Polls once per fixed step until the garden camera reports that the game is no longer
		// paused, then removes the panel.
		while(GardenCamera.myGamePaused) {
			yield return new WaitForFixedUpdate();
		}

		GameObject tutorialPanel = GameObject.FindGameObjectWithTag("TutorialPanel");
		if (tutorialPanel != null) {
			TutorialPanel tutorialscript = tutorialPanel.GetComponent<TutorialPanel>();

			tutorialscript.SlideToOffscreen();


			// Waits one frame at a time until the slide finishes, so the coroutine ends only after
			// the panel has left the screen.
			while(!tutorialscript.IfDoneSliding()) {
				yield return null;
			}
		}

		StopCoroutine("DismissTutorialPanel");
	}

	public void bringNextQuestMsg(string key, bool autoDismiss, int y_high) {
		TextRef gTextRef = TextRef.instance;

		if (taskPanel != null) {
			QuestPanel questscript = taskPanel.GetComponent<QuestPanel>();
			// The current message slides away first, and then the text for key is centred.
			questscript.SlideToOffscreen();

			// Without autoDismiss the centred message gets true as its extra argument; with
			// autoDismiss the DismissQuestMsg coroutine is started by name after centring.
			if (!autoDismiss){
				questscript.SlideToCenter(gTextRef.GetTextRef(key), true);
			}else{
				questscript.SlideToCenter(gTextRef.GetTextRef(key));
				
				StartCoroutine("DismissQuestMsg");
			}
		}
	}

	private void ClickGardenFromTown() {
		GameGlobals gscript = GameGlobals.instance;
		// The storyline gates every town destination; a locked one only logs and changes nothing.
		if (gscript.currentStoryLine.canLevelPlayed (GAMETYPE.GARDEN) == true) {
			ScreenFade fadeScript = ScreenFade.instance;
			fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
			fadeScript.FadeOut(1.0f, 1.0f, false, true);
		
			// The garden entry loads the Bubble level type.
			next_level = GameHub.LevelType.Bubble;
			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("Beep3");
			StartCoroutine("DelayLoadLevel");
		}
		else {
			Debug.Log("Quest is not finished, Garden is locked");
		}
	}

	private void ClickSushiFromTown() {
		GameGlobals gscript = GameGlobals.instance;
		if (gscript.currentStoryLine.canLevelPlayed (GAMETYPE.SUSHI) == true) {
			ScreenFade fadeScript = ScreenFade.instance;
			fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
			fadeScript.FadeOut(1.0f, 1.0f, false, true);
		
			next_level = GameHub.LevelType.Sushi;
			// Sushi and Juice set the came-from-town-map flag; Garden, Egghouse and Shop do not.
			gscript.SetGameFromTownMapFlag(true);
			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("Beep3");

			StartCoroutine("DelayLoadLevel");

		}
		else {
			Debug.Log("Quest is not finished, Sushi is locked");
		}
	}

	private void ClickEggHouse() {
		GameGlobals gscript = GameGlobals.instance;
		if (gscript.currentStoryLine.canLevelPlayed (GAMETYPE.EGGHOUSE) == true) {

			ScreenFade fadeScript = ScreenFade.instance;
			fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
			// The egg house fade passes false as its last argument, where Garden, Sushi, Juice and
			// Shop pass true.
			fadeScript.FadeOut(0.8f, 1.0f, false, false);
			
			next_level = GameHub.LevelType.Egghouse;
			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("Beep3");
			StartCoroutine("DelayLoadLevel");
	}
	else {
			Debug.Log("Quest is not finished, Egghouse is locked");
		}
	}

	private void ClickJuiceFromTown() {
		GameGlobals gscript = GameGlobals.instance;
		if (gscript.currentStoryLine.canLevelPlayed (GAMETYPE.JUICE) == true) {

			ScreenFade fadeScript = ScreenFade.instance;
			fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
			fadeScript.FadeOut(0.8f, 1.0f, false, true);

			next_level = GameHub.LevelType.Juice;
			gscript.SetGameFromTownMapFlag(true);
			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("Beep3");
			StartCoroutine("DelayLoadLevel");
		}
		else {
			Debug.Log("Quest is not finished, Juice is locked");
		}
	}

	IEnumerator DelayLoadLevel() {
		// Waits 0.8 s of game time after the caller's fade began, then loads the level stored in
		// next_level.
		yield return new WaitForSeconds(0.8f);

		GameHub gHub = GameHub.instance;
		gHub.LoadNextLevel(next_level);

		StopCoroutine("DelayLoadLevel");
	}
	
	private void ClickShopFromTown() {
		GameGlobals gscript = GameGlobals.instance;
		if (gscript.currentStoryLine.canLevelPlayed (GAMETYPE.SHOP) == true) {

			ScreenFade fadeScript = ScreenFade.instance;
			fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.0f));
			fadeScript.FadeOut (0.8f, 1.0f, false, true);
			
			next_level = GameHub.LevelType.Shop;
			
			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("OpenDoor");
			// The shop has its own coroutine, with the same 0.8 s delay and load call as
			// DelayLoadLevel.
			StartCoroutine ("DelayLoadShop");
		}
		else {
			Debug.Log("Quest is not finished, Shop is locked");
		}
	}

	IEnumerator DelayLoadShop() {
		yield return new WaitForSeconds(0.8f);
		
		GameHub gHub = GameHub.instance;
		gHub.LoadNextLevel(next_level);
		
		StopCoroutine("DelayLoadShop");
	}

	private void ClickStore2Town() {
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("CloseDoor");
		
		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.0f));
		// FadeOut with default arguments; the coroutine then takes two seconds to bring the map
		// back and fade in.
		fadeScript.FadeOut ();
		
		StartCoroutine ("DelayLoadTown");
	}

	IEnumerator DelayLoadTown() {
		yield return new WaitForSeconds(1.0f);
		TownMapMenu gTownMenu = TownMapMenu.instance;
		// After one second the map panel returns behind the faded screen, and one second later the
		// screen fades in.
		gTownMenu.BringBackMapPanel(false);

		yield return new WaitForSeconds(1.0f);
		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
		fadeScript.FadeIn();


		StopCoroutine("DelayLoadTown");
	}

	public void ClickFountainFromTown() {
		// Stops a pending bee start, so bees do not appear over the fountain panel.
		StopCoroutine ("delayShowingBee");

		GameGlobals gscript = GameGlobals.instance;
		if (gscript.currentStoryLine.canLevelPlayed (GAMETYPE.FOUNTAIN) == true) {
			TownMapMenu gTownMapMenu = TownMapMenu.instance;
			// No scene loads here: the quest message is removed, the screen fades, and the
			// fountain panel comes in inside the current scene with its stage set to NORMAL.
			// FountainExit reverses this.
			gTownMapMenu.KillQuestOnScreen(true);

			ScreenFade fadeScript = ScreenFade.instance;
			fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.0f));
			fadeScript.FadeOut (0.5f, 1.0f, false, false);

			TownMapMenu gMenu = TownMapMenu.instance;
			gMenu.SetFountainPosition();
			gMenu.BringFountainPanel ();

			Fountain gFountain = Fountain.instance;
			gFountain.myFountainGameStage = Fountain.STAGE.NORMAL;
			gFountain.EnableFountainBackButton ();

			GameAudio audio = GameAudio.instance;
			audio.Play2DSound ("Beep3");
		}
	}

	//
	private void gameExit() {
		GameAudio audio = GameAudio.instance;
		audio.StopAllSounds ();
		audio.Play2DSound ("Beep7");

		// Garden scrolling is zeroed before the main level loads.
		GardenCamera.myScrollingSpeed = 0.0f;

		GameGlobals gscript = GameGlobals.instance;
		gscript.SetTownMapLoadingFlag (true);

		// The active charm is cleared, so no charm carries over to the next game.
		gscript.SetActiveCharm(string.Empty);

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.0f));
		fadeScript.FadeOut ();

		next_level = GameHub.LevelType.Main;
		GameHub gHub = GameHub.instance;
		// The level loads right after the fade starts, with no delay coroutine, unlike the town
		// handlers.
		gHub.LoadNextLevel (next_level);
	}
	
	//
	public void gameStoreActivate() {
		GameGlobals gscript = GameGlobals.instance;
		// Level money moves into the global earnings so the store spends from there;
		// gameStoreFinish copies GetEarnings back into levelData.money.
		gscript.SetEarnings (GardenCamera.levelData.money);

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.0f));
		fadeScript.FadeOut ();

		BubbleGameMenu gMenu = BubbleGameMenu.instance;
		// The current bubble menu panel is dismissed before the store panel opens.
		gMenu.DismissCurrentPanel ();

		StartCoroutine ("DelayLoadBubbleShopPanel");
	}
	
	IEnumerator DelayLoadBubbleShopPanel() {
		// Waits until the garden is no longer paused, then allows one second for the fade before
		// the store panel opens, and one more second before fading in.
		while(GardenCamera.myGamePaused) {
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForSeconds(1.0f);

		StoreData gStoreData = StoreData.instance;
		gStoreData.ActivatePanel (StoreData.StoreType.Bubble);

		yield return new WaitForSeconds(1.0f);
		
		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
		fadeScript.FadeIn();
		
		StopCoroutine("DelayLoadBubbleShopPanel");
	}

	// the egg house's ShopButton: the creature store over the paused egg house (left by storeExitButton btnType 3)
	public void EgghouseStoreActivate() {
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		// Leaves the game untouched when the egg house refuses menu clicks. Otherwise progress is
		// saved before the game is paused.
		if (!cameraScript.canClickEgghouseMenuButton())
			return;
		cameraScript.SaveAllEgghouseProgress ();
		cameraScript.PauseGame (true);

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.0f));
		fadeScript.FadeOut ();

		EgghouseMenu gMenu = EgghouseMenu.instance;
		gMenu.DismissCurrentPanel ();

		StartCoroutine ("DelayLoadCreatureShopPanel");
	}

	IEnumerator DelayLoadCreatureShopPanel() {
		// After one second the creature store opens and the screen fades in at the -9 depth set by
		// EgghouseStoreActivate.
		yield return new WaitForSeconds(1.0f);

		StoreData gStoreData = StoreData.instance;
		gStoreData.ActivatePanel (StoreData.StoreType.Creature);

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.FadeIn();

		StopCoroutine("DelayLoadCreatureShopPanel");
	}

	//
	public void gameStoreSushi() {
		StoreData gStore = StoreData.instance;
		// Switches only from the General store; while any other store is open the click does
		// nothing. The three handlers below follow the same rule.
		if (gStore.GetCurrentStore () == StoreData.StoreType.General)
			gStore.ChangeStore (StoreData.StoreType.Sushi);
	}
	//
	public void gameStoreJuice() {
		StoreData gStore = StoreData.instance;
		if (gStore.GetCurrentStore () == StoreData.StoreType.General)
			gStore.ChangeStore (StoreData.StoreType.Juice);
	}

	//
	public void gameStoreBubble() {
		StoreData gStore = StoreData.instance;
		if (gStore.GetCurrentStore () == StoreData.StoreType.General)
			gStore.ChangeStore (StoreData.StoreType.Bubble);
	}

	public void gameStoreCreature() {
		StoreData gStore = StoreData.instance;
		if (gStore.GetCurrentStore () == StoreData.StoreType.General)
			gStore.ChangeStore (StoreData.StoreType.Creature);
	}

	//
	public void gameStoreNextPage() {
		StoreData gStore = StoreData.instance;
		// Moves one store page forward; the handler below passes -1 to move back.
		gStore.NextPanel (1);
	}

	//
	public void gameStorePrevPage() {
		StoreData gStore = StoreData.instance;
		gStore.NextPanel (-1);
	}

	//
	public void gameStoreBuy() {
		GameGlobals gscript = GameGlobals.instance;
		StoreData gStore = StoreData.instance;

		// Tutorial steps run only inside the Bubble level; any other level goes straight to
		// confirmBuy.
		if (gscript.GetCurrentGameType () == GameHub.LevelType.Bubble) {
			int which_intro = 0;
			// Picks the tutorial message: 1 when the bubble store intro is unseen and tutorialShop
			// is 1, 2 when the cart intro is unseen and tutorialShop is 2. Only the cart intro is
			// marked seen here; the bubble intro is marked in gameStoreFinish once a bucket is
			// owned.
			if (!gscript.save_data.introBubbleStore && GardenCamera.tutorialShop == 1) {
				which_intro = 1;
			} else if (!gscript.save_data.introCartStore && GardenCamera.tutorialShop == 2) {
				which_intro = 2;
				gscript.save_data.introCartStore = true;
			}

			if (which_intro > 0) {
				GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
				GardenCamera cameraScript = cameraObject.GetComponent<GardenCamera> ();
				cameraScript.DisableTutorialArrow ();
				
				GameObject tutorialPanel = GameObject.FindGameObjectWithTag ("TutorialPanel");
				if (tutorialPanel != null) {
					TextRef gTextref = TextRef.instance;
					TutorialPanel script = tutorialPanel.GetComponent<TutorialPanel> ();
					if (which_intro == 1) {
						script.SlideToOffscreenNextMsg (gTextref.GetTextRef ("TXID_BUBBLESHOP_TITLE3"), gTextref.GetTextRef ("TXID_BUBBLESHOP_MSG3"), false, 2, -9.0f);
					} else if (which_intro == 2) {
						script.SlideToOffscreenNextMsg (gTextref.GetTextRef ("TXID_BUBBLESHOP_TITLE3"), gTextref.GetTextRef ("TXID_CARTSHOP_MSG3"), false, 2, -9.0f);
					}
					
					// The store's continue button is enabled and, when it is returned, the
					// tutorial arrow points at it at z -3.5.
					GameObject continueBtn = gStore.EnableStoreContinueButton (true);
					if (continueBtn != null) {
						cameraScript.EnableTutorialArrow (continueBtn.gameObject, new Vector3 (0.0f, 0.0f, -3.5f));
					}
				}
			}
		}
		// The purchase is confirmed whether or not a tutorial step ran.
		gStore.confirmBuy ();
	}

	//
	public void gameStoreCancel() {
		Debug.Log("gameStoreCancel ");

		StoreData gStore = StoreData.instance;
		gStore.noBuy ();
	}
	
	//
	public void gameStoreFinish() {
		GameGlobals gscript = GameGlobals.instance;
		// While the bubble store intro is unseen in the Bubble level with tutorialShop 1, the
		// store cannot close until a bucket is bought: numBuckets 0 returns here, numBuckets 1
		// continues.
		if (!gscript.save_data.introBubbleStore && gscript.GetCurrentGameType () == GameHub.LevelType.Bubble 
		    && GardenCamera.tutorialShop == 1 && gscript.save_data.numBuckets == 0) {
			return;
		}
			
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("CloseDoor");

		StoreData gStore = StoreData.instance;
		gStore.DeactivatePanel ();

		// Copies the saved item counts, cart health and earnings into the level data, so the
		// running level uses what the store left.
		GardenCamera.levelData.numBuckets = gscript.save_data.numBuckets;
		GardenCamera.levelData.numBombs = gscript.save_data.numBombs;
		GardenCamera.levelData.numLollipop = gscript.save_data.numLollipop;
		GardenCamera.levelData.numWebSpray = gscript.save_data.numWebSpray;
		GardenCamera.levelData.numSpiderSpray = gscript.save_data.numSpiderSpray;
		GardenCamera.levelData.numRockets  = gscript.save_data.numRockets;
		GardenCamera.levelData.cartHealth = gscript.save_data.cartHealth;

		Debug.Log ("gameStoreFinish " + GardenCamera.levelData.cartHealth);
		GardenCamera.levelData.money = gscript.GetEarnings ();

		bool existed_msg = false;
		// The bubble intro ends when a bucket is owned. The cart branch ends whenever tutorialShop
		// is 2, whatever the state of introCartStore.
		if (!gscript.save_data.introBubbleStore && GardenCamera.tutorialShop == 1
		    && gscript.save_data.numBuckets > 0) {
			existed_msg = true;
			gscript.save_data.introBubbleStore = true;
		} else if (GardenCamera.tutorialShop == 2) {
			existed_msg = true;
			gscript.save_data.introCartStore = true;
		}
		
		if (existed_msg) {
			// tutorialShop is reset to 0 so no store tutorial step runs on the next visit; the
			// panel and arrow are then removed.
			GardenCamera.tutorialShop = 0;

			GameObject tutorialPanel = GameObject.FindGameObjectWithTag ("TutorialPanel");
			if (tutorialPanel != null) {
				TutorialPanel script = tutorialPanel.GetComponent<TutorialPanel> ();
				if (script != null) {
					script.SlideToOffscreen ();
				}
			}

			GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
			GardenCamera cameraScript = cameraObject.GetComponent<GardenCamera> ();
			cameraScript.DisableTutorialArrow ();
		}
		
		// Saved before the screen changes, so the purchases and tutorial flags are stored even if
		// the coroutine is stopped.
		gscript.SaveGameData ();
	
		StartCoroutine ("storeBackToGame");
	}
	
	//
	IEnumerator storeBackToGame() {
		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
		// Fades out, fades in over 0.6 s after one second, then after another 0.6 s moves the
		// screen to z -1 and calls FadeOut(0.3f, 0.6f, true, false) before the bubble menu's intro
		// button is enabled again.
		fadeScript.FadeOut();
		
		yield return new WaitForSeconds(1.0f);
		fadeScript.FadeIn(0.6f, 0.0f, true, false);

		yield return new WaitForSeconds(0.6f);
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -1.0f));
		fadeScript.FadeOut (0.3f, 0.6f, true, false);

		BubbleGameMenu gBubbleMenu = BubbleGameMenu.instance;
		gBubbleMenu.ReEnableIntroButtonFromExitStore();
		
		StopCoroutine("storeBackToGame");
	}

	//
	public void GeneralStoreActivate() {
		// Starts no fade of its own; after one second the General store opens and fades in with
		// 0.8.
		StartCoroutine("DelayLoadGeneralShopPanel");
	}

	//
	IEnumerator DelayLoadGeneralShopPanel() {
		yield return new WaitForSeconds(1.0f);

		StoreData gStoreData = StoreData.instance;
		gStoreData.ActivatePanel (StoreData.StoreType.General);

		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth(new Vector3(0.0f, 0.0f,-9.0f));
		fadeScript.FadeIn(0.8f);

		StopCoroutine("DelayLoadGeneralShopPanel");
	}

	private void ClickLoadingBtn() {

		GameGlobals gscript = GameGlobals.instance;

		GameAudio auido = GameAudio.instance;
		auido.Play2DSound ("Beep3", 0.5f);

		// With an empty current profile name, the profile panel is brought up; the main menu still
		// continues loading either way.
		if (gscript.GetCurrentProfile () == string.Empty) {
			TownMapMenu gMenu = TownMapMenu.instance;
			gMenu.BringProfilePanel();
		}

		ContinueLoading ();
	}

	
	private void SetupMainMenu() {
		UIButton advBtn = adventureButton.GetComponent<UIButton>();
		UIButton freeBtn = freeplayButton.GetComponent<UIButton>();
		UIButton extBtn = exitButton.GetComponent<UIButton>();

		// Once every fountain piece is placed, Adventure is disabled with state 3 and Free Play
		// gets state 2. The free-play tutorial shows once, because its flag is cleared right
		// after.
		if (GameGlobals.instance.isFountainPieceAllPlaced ()) {
			if (GameGlobals.instance.GetFreeplayTutorial()) {
				TownMapMenu gMenu = TownMapMenu.instance;
				gMenu.ShowFreeplayTutorial ();
				GameGlobals.instance.ShowFreeplayTutorial (false);
			}
			freeBtn.controlIsEnabled = true;
			advBtn.controlIsEnabled = false;
			advBtn.SetState (3);
			freeBtn.SetState (2);
		} else {
			// Before that, Adventure and Free Play are both enabled with state 2.
			advBtn.controlIsEnabled = true;
			freeBtn.controlIsEnabled = true;
			advBtn.SetState (2);
			freeBtn.SetState (2);
		}
	
		extBtn.controlIsEnabled = true;
		extBtn.SetState (2);	// select state to unselect

		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = true;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = true;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = true;
	}

	private void ContinueLoading() {
	
		// Schedules the bees one second ahead and sets up the title buttons at once.
		StartCoroutine("delayShowingBee");

		SetupMainMenu();
	}

	//
	private void StartTitleAdventure() {
		GameGlobals gscript = GameGlobals.instance;
		// SetRandomLevel(false) for the story route; ClickTitleFreePlay passes true.
		gscript.SetRandomLevel (false);
	}
	
	//
	private void StartTitleStory() {
		UIButton advBtn = adventureButton.GetComponent<UIButton>();
		// All six title buttons are disabled while the story panel is up; ExitTitleStory leads on
		// to the map.
		advBtn.controlIsEnabled = false;

		UIButton freeBtn = freeplayButton.GetComponent<UIButton>();
		freeBtn.controlIsEnabled = false;

		UIButton extBtn = exitButton.GetComponent<UIButton>();
		extBtn.controlIsEnabled = false;

		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = false;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = false;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = false;

		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringStoryPanel ();
	}
	
	//
	public void ClickTitleAdventure() {
		TownMapMenu gTownMenu = TownMapMenu.instance;

		// Bees are hidden and a pending bee start is cancelled; the hidden renderers stop any
		// flight loop at its next leg.
		townBee.renderer.enabled = false;
		townBee2.renderer.enabled = false;

		StopCoroutine ("delayShowingBee");

		gTownMenu.HideFreeplayTutorial ();

		ScreenFade fadeScript = ScreenFade.instance;
		// FadeIn with zero times clears the fade screen.
		fadeScript.FadeIn (0.0f, 0.0f, true, true);
		
		GameGlobals gscript = GameGlobals.instance;
		// Until town training is complete, Adventure shows the story panel; after that it goes
		// straight to the map.
		if (!gscript.GetTownTrainingComplete ()) {
			StartTitleStory ();
		} else {
			StartTitleAdventure ();
			gTownMenu.BringInMapPanel ();
		}
	}
	
	//
	public void ClickTitleChallenge() {
		townBee.renderer.enabled = false;
		townBee2.renderer.enabled = false;
		StopCoroutine ("delayShowingBee");
	}
	
	//
	public void ClickTitleFreePlay() {
		// Free play opens only after every fountain piece is placed; before that an info panel
		// explains why.
		if (GameGlobals.instance.isFountainPieceAllPlaced ()) {
			GameGlobals gscript = GameGlobals.instance;
			
			townBee.renderer.enabled = false;
			townBee2.renderer.enabled = false;
			StopCoroutine ("delayShowingBee");

			gscript.SetRandomLevel (true);
			TownMapMenu.instance.HideFreeplayTutorial ();
			TownMapMenu.instance.FreeplayTransition ();
		} else {
			TownMapMenu.instance.ShowFreeplayInfo();
		}
	}

	//
	public void ClickbackToMain() {
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.KillQuestOnScreen (true);
	
		StartCoroutine("delayShowingBee");

		SetupMainMenu ();
	}

	IEnumerator delayShowingBee() {

		// Waits one second, then places each bee at a fixed start, plays animation 0 and sends it
		// along a four-point path lasting a random 2.6 to 3.5 s.
		yield return new WaitForSeconds(1.0f);

		townBee.renderer.enabled = true;
		townBee.transform.position = new Vector3(3.0f, 2.5f, -5.7f);
		PackedSprite beescript = townBee.GetComponent<PackedSprite>();
		beescript.PlayAnim(0);
		// An x scale of -1 mirrors the sprite to face the other way; each leg sets it to match its
		// direction of travel.
		townBee.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		Vector3[] path = {new Vector3(2.8f, 2.5f, -5.7f), new Vector3(1.8f, 1.2f, -5.7f), new Vector3(0.2f, 0.5f, -5.7f), new Vector3(-1.7f, 1.0f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.6f, 3.5f);
		// The completion callback starts the next leg, so one call here keeps the bee flying in a
		// loop.
		LeanTween.move(townBee, path, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(beeStartMoving);

		townBee2.renderer.enabled = true;
		townBee2.transform.position = new Vector3(2.8f, 2.0f, -4.7f);
		PackedSprite bee2script = townBee2.GetComponent<PackedSprite>();
		bee2script.PlayAnim(0);
		townBee2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);	
		Vector3[] path2 = {new Vector3(2.3f, 2.2f, -4.7f), new Vector3(2.5f, 2.5f, -4.7f), new Vector3(3.0f, 2.7f, -4.7f), new Vector3(3.9f, 2.9f, -4.7f)};
		float time2 = (float)UnityEngine.Random.Range(2.6f, 3.5f);
		LeanTween.move(townBee2, path2, time2).setEase(LeanTweenType.easeInOutSine).setOnComplete(bee2StartMoving);

		StopCoroutine("delayShowingBee");
	}

	//
	public void ClickTitleOption() {

		townBee.renderer.enabled = false;
		townBee2.renderer.enabled = false;
		StopCoroutine ("delayShowingBee");

		UIButton advBtn = adventureButton.GetComponent<UIButton>();
		advBtn.controlIsEnabled = false;
		
		UIButton extBtn = exitButton.GetComponent<UIButton>();
		extBtn.controlIsEnabled = false;
		
		UIButton freeBtn = freeplayButton.GetComponent<UIButton>();
		freeBtn.controlIsEnabled = false;
		
		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = false;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = false;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = false;
		
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringOptionsPanel ();

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}
	
	//
	public void ExitTitleOptions() {

		// Renderers turn on at once, so each bee shows where it last stopped until delayShowingBee
		// moves it a second later.
		townBee.renderer.enabled = true;
		townBee2.renderer.enabled = true;
		StartCoroutine("delayShowingBee");

		// SetupMainMenu already enables Options, Profile and Credits; the lines below set them
		// again.
		SetupMainMenu ();

		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = true;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = true;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = true;
		
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.DismissOptionsPanel ();

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}

	//
	public void ClickTitleProfile() {

		townBee.renderer.enabled = false;
		townBee2.renderer.enabled = false;
		StopCoroutine ("delayShowingBee");

		UIButton advBtn = adventureButton.GetComponent<UIButton>();
		advBtn.controlIsEnabled = false;
		
		UIButton freeBtn = freeplayButton.GetComponent<UIButton>();
		freeBtn.controlIsEnabled = false;
		
		UIButton extBtn = exitButton.GetComponent<UIButton>();
		extBtn.controlIsEnabled = false;
		
		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = false;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = false;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = false;
		
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringProfilePanel ();
		
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}
	
	//
	public void ExitTitleProfile() {
		townBee.renderer.enabled = true;
		townBee2.renderer.enabled = true;
		StartCoroutine("delayShowingBee");

		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.DismissProfilePanel ();
		
		SetupMainMenu ();

		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = true;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = true;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = true;

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}

	public void CancelProfileName() {
		Debug.Log ("CancelProfileName");

		ProfileMenu gProfileMenu = ProfileMenu.instance;
		// Hides the name input with true, false, while the accept handler below passes the input
		// on for processing.
		gProfileMenu.InputHide (true, false);

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep6");
	}

	public void AcceptProfileName() {
		Debug.Log ("AcceptProfileName");

		ProfileMenu gProfileMenu = ProfileMenu.instance;
		gProfileMenu.ProcessNameInput ();

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}

	//
	public void ClickTitleCredits() {
		Debug.Log ("ClickTitleOption");
		
		townBee.renderer.enabled = false;
		townBee2.renderer.enabled = false;
		StopCoroutine ("delayShowingBee");
		
		UIButton advBtn = adventureButton.GetComponent<UIButton>();
		advBtn.controlIsEnabled = false;
		
		UIButton freeBtn = freeplayButton.GetComponent<UIButton>();
		freeBtn.controlIsEnabled = false;
		
		UIButton extBtn = exitButton.GetComponent<UIButton>();
		extBtn.controlIsEnabled = false;
		
		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = false;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = false;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = false;
		
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringCreditsScreen();
		
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}
	//
	public void LeaveTitleCredits() {
		Debug.Log ("ExitTitleOptions");
		
		// Same steps as ExitTitleCredits without dismissing the credits screen or playing a sound.
		townBee.renderer.enabled = true;
		townBee2.renderer.enabled = true;
		StartCoroutine("delayShowingBee");
		
		SetupMainMenu ();
		
		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = true;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = true;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = true;
	}
	
	//
	public void ExitTitleCredits() {
		Debug.Log ("ExitTitleOptions");
		
		townBee.renderer.enabled = true;
		townBee2.renderer.enabled = true;
		StartCoroutine("delayShowingBee");
		
		SetupMainMenu ();
		
		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = true;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = true;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = true;
		
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.DismissCreditsScreen ();
		
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}
	
	//
	public void ExitTitleStory() {
		TownMapMenu gTownMenu = TownMapMenu.instance;
		// The story panel is dismissed, the adventure flag is set, and the map panel follows one
		// second later.
		gTownMenu.DismissStoryPanel ();

		StartTitleAdventure ();
		StartCoroutine ("delayStartAdventure");
	}

	//
	public void ExitAdventureEnding() {
		Debug.Log ("ExitAdventureEnding");

		ScreenFade fadeScript = ScreenFade.instance;
		// Fades at z -9.6, then after one second the coroutine below returns to the title menu.
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.6f));
		fadeScript.FadeOut (0.5f, 1.0f, false, true);
		StartCoroutine ("delayBackTitleMenu");
	}

	IEnumerator delayBackTitleMenu() {
		yield return new WaitForSeconds(1.0f);

		StoryMenu gStoryMenu = StoryMenu.instance;
		// The story and title panels change while the screen is faded, then the bees and buttons
		// are set up again.
		gStoryMenu.DismissStory (true);

		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringBackTitlePanel ();

		StartCoroutine("delayShowingBee");

		SetupMainMenu ();

		StopCoroutine("delayBackTitleMenu");
	}

	IEnumerator delayStartAdventure() {
		yield return new WaitForSeconds(1.0f);
		
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.BringInMapPanel ();
		
		StopCoroutine("delayStartAdventure");
	}

	//
	public void ExitTitle() {
		TownMapMenu gTownMenu = TownMapMenu.instance;
		gTownMenu.HideFreeplayTutorial ();
		
		// All six title buttons are disabled while the exit prompt is up; CancelExit turns them
		// back on through SetupMainMenu.
		UIButton advBtn = adventureButton.GetComponent<UIButton>();
		advBtn.controlIsEnabled = false;
		
		UIButton freeBtn = freeplayButton.GetComponent<UIButton>();
		freeBtn.controlIsEnabled = false;
		
		UIButton extBtn = exitButton.GetComponent<UIButton>();
		extBtn.controlIsEnabled = false;

		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = false;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = false;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = false;
		
		TownMapMenu townMap = TownMapMenu.instance;
		// ExitHide(false) here is paired with ExitHide(true) in CancelExit.
		townMap.ExitHide(false);

		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
		
	}
	
	//
	public void AcceptExit() {

		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
	
	//
	public void CancelExit() {

		TownMapMenu townMap = TownMapMenu.instance;
		townMap.ExitHide(true);

		SetupMainMenu ();

		UIButton optBtn = optionButton.GetComponent<UIButton>();
		optBtn.controlIsEnabled = true;
		
		UIButton proBtn = profileButton.GetComponent<UIButton>();
		proBtn.controlIsEnabled = true;
		
		UIButton creditsBtn = creditsButton.GetComponent<UIButton>();
		creditsBtn.controlIsEnabled = true;
			
		GameAudio audio = GameAudio.instance;
		audio.Play2DSound ("Beep3");
	}
	
	public void SFXVolumeSlider() {
		OptionsMenu optionsMenu = OptionsMenu.instance;
		// Slider changes are forwarded only while the options menu reports itself active.
		if (optionsMenu.OptionsActive()) {
			optionsMenu.UpdateSFXVolume();
		}
	}
	
	public void MusicVolumeSlider() {
		OptionsMenu optionsMenu = OptionsMenu.instance;
		if (optionsMenu.OptionsActive()) {
			optionsMenu.UpdateMusicVolume();
		}
	}

	public void FullScreenSwitch() {
		GameGlobals gscript = GameGlobals.instance;
		// Flips the stored full-screen flag, applies it to the camera, adjusts the aspect ratio
		// and updates the button label.
		bool flag = gscript.GetFullScreen();
		flag = !flag;
		gscript.SetFullScreen(flag);
		SushiCamera.instance.SetScreenMode(flag);
		SushiCamera.instance.AdjustAspectRatio();
		OptionsMenu.instance.FullScreenButtonText(flag);
	}
	
	private void AcceptStoryRewardEgghouse() {
		GameAudio auido = GameAudio.instance;
		auido.Play2DSound ("Beep4");
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		// Each Accept handler plays a sound and forwards the click to the accept handler of the
		// game behind it; the graduation handler plays none.
		cameraScript.SetStoryLineAcceptButton ();
	}

	private void AcceptGraduationEgghouse() {
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		cameraScript.SetGraduationAcceptButton ();
	}

	private void AcceptStoryRewardFountain() {
		GameAudio auido = GameAudio.instance;
		auido.Play2DSound ("Beep4");
		
		Fountain gameScript = Fountain.instance;
		gameScript.SetStoryLineAcceptButton ();
	}

	private void AcceptStoryRewardGarden() {
		GameAudio auido = GameAudio.instance;
		auido.Play2DSound ("Beep4");
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		GardenCamera cameraScript = cameraObject.GetComponent<GardenCamera> ();
		cameraScript.SetStoryLineAcceptButton ();
	}

	private void AcceptQuestGarden() {
		GameAudio auido = GameAudio.instance;
		auido.Play2DSound ("Beep4");
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		GardenCamera cameraScript = cameraObject.GetComponent<GardenCamera> ();
		cameraScript.SetQuestAcceptButton ();
	}

	//
	private void sellConfirm() {
		GameGlobals gscript = GameGlobals.instance;
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		// Resumes the egg house after a sell prompt, passing true to sell; sellCancel passes
		// false.
		cameraScript.ResumeGameFromSell (true);
	}
	
	//
	private void sellCancel() {
		GameObject cameraObject = GameObject.FindWithTag ("MainCamera");
		EgghouseGame cameraScript = cameraObject.GetComponent<EgghouseGame> ();
		cameraScript.ResumeGameFromSell (false);
	}

	private void StoryThree() {
		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.SetScreenDepth (new Vector3 (0.0f, 0.0f, -9.5f));
		// Quick fade at z -9.5; 0.2 s later the screen fades out over 0.3 s and the lightning
		// starts.
		fadeScript.FadeIn (0.1f, 0.0f, true, false);

		StartCoroutine ("StoryThreeFading");
	}

	IEnumerator StoryThreeFading() {
		yield return new WaitForSeconds(0.2f);
		ScreenFade fadeScript = ScreenFade.instance;
		fadeScript.FadeOut (0.3f, 0.7f, false, false);

		LightningControl controlScript = lightningControl.GetComponent<LightningControl>();
		controlScript.StartLighting ();

		StopCoroutine("StoryThreeFading");
	}


	public void beeStartMoving() {
		// Returns without a new tween when the renderer has been disabled, which ends the loop;
		// each leg below checks the same way.
		if (!townBee.renderer.enabled == true) {
			return;
		}
		// Bee one runs beeStartMoving, beeMovedToRight_1, beeMovedToLeft_1, beeMovedToRight,
		// beeMovedToLeft and back to beeStartMoving, alternating between z -4.7 and -5.7.
		townBee.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3[] path3 = {new Vector3(-1.5f, 1.0f, -4.7f), new Vector3(0.0f, -0.8f, -4.7f), new Vector3(2.0f, 1.2f, -4.7f), new Vector3(4.0f, 2.5f, -4.7f)};
		float time = (float)UnityEngine.Random.Range(2.6f, 3.5f);
		LeanTween.move(townBee, path3, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(beeMovedToRight_1);
	}
	
	public void beeMovedToRight_1() {
		if (!townBee.renderer.enabled == true) {
			return;
		}
		townBee.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		Vector3[] path4 = {new Vector3(4.0f, 2.5f, -5.7f), new Vector3(2.2f, 3.0f, -5.7f), new Vector3(0.5f, 2.7f, -5.7f), new Vector3(-1.0f, 2.0f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee, path4, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(beeMovedToLeft_1);
	}
	
	public void beeMovedToLeft_1() {
		if (!townBee.renderer.enabled == true) {
			return;
		}
		townBee.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3[] path4 = {new Vector3(-1.0f, 2.0f, -4.7f), new Vector3(0.0f, 0.2f, -4.7f), new Vector3(2.0f, 1.2f, -4.7f), new Vector3(4.0f, 2.8f, -4.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee, path4, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(beeMovedToRight);
	}
	
	public void beeMovedToRight() {
		if (!townBee.renderer.enabled == true) {
			return;
		}
		townBee.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		Vector3[] path4 = {new Vector3(4.0f, 2.8f, -5.7f), new Vector3(2.2f, 1.8f, -5.7f), new Vector3(1.0f, 0.0f, -5.7f), new Vector3(-1.5f, 1.0f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee, path4, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(beeMovedToLeft);
	}
	
	public void beeMovedToLeft() {
		// Has no renderer check of its own; the loop stops at beeStartMoving, which this leg calls
		// next.
		townBee.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3[] path = {new Vector3(-1.5f, 1.0f, -5.7f), new Vector3(0.0f, -0.8f, -5.7f), new Vector3(2.0f, 1.2f, -5.7f), new Vector3(4.0f, 2.5f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		// easeInCirc on this leg only; every other leg uses easeInOutSine.
		LeanTween.move(townBee, path, time).setEase(LeanTweenType.easeInCirc).setOnComplete(beeStartMoving);
	}
	
	public void bee2StartMoving() {
		if (!townBee2.renderer.enabled == true) {
			return;
		}
		// Bee two runs bee2StartMoving once; its loop is bee2MovedToRight_1, bee2MovedToLeft_1,
		// bee2MovedToRight, bee2MovedToLeft and back to bee2MovedToRight_1.
		townBee2.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		Vector3[] path5 = {new Vector3(3.9f, 2.5f, -5.7f), new Vector3(2.0f, 1.3f, -5.7f), new Vector3(1.0f, 0.5f, -5.7f), new Vector3(-2.0f, 0.0f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.6f, 3.5f);
		LeanTween.move(townBee2, path5, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(bee2MovedToRight_1);
	}
	
	public void bee2MovedToRight_1() {
		if (!townBee2.renderer.enabled == true) {
			return;
		}
		townBee2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3[] path6 = {new Vector3(-2.0f, 1.4f, -4.7f), new Vector3(0.0f, 2.0f, -4.7f), new Vector3(1.7f, 2.8f, -4.7f), new Vector3(3.5f, 3.2f, -4.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee2, path6, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(bee2MovedToLeft_1);
	}
	
	public void bee2MovedToLeft_1() {
		if (!townBee2.renderer.enabled == true) {
			return;
		}
		townBee2.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		Vector3[] path7 = {new Vector3(3.5f, 2.8f, -5.7f), new Vector3(2.2f, 1.2f, -5.7f), new Vector3(0.6f, 0.2f, -5.7f), new Vector3(-1.2f, 2.0f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee2, path7, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(bee2MovedToRight);
	}
	
	public void bee2MovedToRight() {
		if (!townBee2.renderer.enabled == true) {
			return;
		}
		townBee2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3[] path6 = {new Vector3(-1.2f, 1.0f, -4.7f), new Vector3(1.0f, 0.0f, -4.7f), new Vector3(2.2f, 1.8f, -4.7f), new Vector3(4.0f, 2.8f, -4.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee2, path6, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(bee2MovedToLeft);
	}
	
	public void bee2MovedToLeft() {
		// Has no renderer check; the next leg, bee2MovedToRight_1, stops the loop when the
		// renderer is disabled.
		townBee2.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		Vector3[] path6 = {new Vector3(4.0f, 2.5f, -5.7f), new Vector3(2.0f, 1.2f, -5.7f), new Vector3(0.0f, -0.8f, -5.7f), new Vector3(-2.0f, 1.0f, -5.7f)};
		float time = (float)UnityEngine.Random.Range(2.5f, 3.5f);
		LeanTween.move(townBee2, path6, time).setEase(LeanTweenType.easeInCirc).setOnComplete(bee2MovedToRight_1);
	}
}
