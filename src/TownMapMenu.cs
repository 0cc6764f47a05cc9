/*
 * Runs the town map scene's menus from one MonoBehaviour: the startup logo sequence on the loading
 * panel, the map panel with its six destination buttons, and the title, fountain, story, options,
 * profile and credits panels. Awake caches child objects by name through InitSpriteData, and Start
 * picks between the loading panel and a direct return to the map. Update then runs every frame and
 * steps through one of two modes. The first is a timed splash-logo state machine. The second is a
 * priority chain that picks which tutorial or info text the map shows, using progress flags read
 * from GameGlobals. Map brightness effects go through the shared demo_data table: StartSpriteFade
 * arms an entry, and UpdateSpriteFade moves it one step per frame.
 */
using UnityEngine;
using System.Collections;

public class TownMapMenu : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other scripts can reach the menu through it only after this object has
	/// awoken; a later instance would replace the reference.
	/// </summary>
	public static TownMapMenu instance = null;

	//----------------------
	private UIPanelManager panelMgr;

	/// <summary>
	/// Object carrying the QuestPanel that ShowQuest and KillQuestOnScreen slide on and off screen;
	/// its renderer state decides whether KillQuestOnScreen acts at all.
	/// </summary>
	public GameObject taskPanel;
	/// <summary>
	/// Hidden in Start and shown again by Update only when save_data.hasChest is set once the map
	/// panel is idle.
	/// </summary>
	public GameObject townChest;
	/// <summary>
	/// Holds the TutorialPanel that PlayCompleteFireworks uses for the last-day message; Start
	/// hides its renderer until that coroutine runs.
	/// </summary>
	public GameObject congratsPanel;

	//----------------------
	// Loading sprite data
	private UIPanel loading_panel;
	/// <summary>
	/// Its UIButton is disabled in InitSpriteData and re-enabled only when logo step 6 finishes, so
	/// the player cannot leave the loading panel mid-sequence.
	/// </summary>
	private GameObject loadingBtn;
	private GameObject publisherScrn;
	private GameObject developerScrn;
	private GameObject fadeScrn;
	/// <summary>
	/// Overlay whose alpha drives every logo transition: alpha 1 fully covers the splash, alpha 0
	/// fully reveals it.
	/// </summary>
	private SimpleSprite fadeSprite;

	private float publisher_delay = 3.0f;
	private float developer_delay = 3.0f;
	/// <summary>
	/// Seconds left in the current logo step, counted down with GameClock deltas; each step reloads
	/// it to 1 second for a fade or 3 seconds for a hold.
	/// </summary>
	private float logo_time = 1.0f;
	/// <summary>
	/// Reused colour for fadeSprite; only its alpha changes during the logo sequence.
	/// </summary>
	private Color fade_color = new Color(1.0f,1.0f,1.0f,1.0f);


	//----------------------
	// Map sprite data
	private UIPanel background_panel;

	/// <summary>
	/// The two map background sprites are tinted together whenever the SpriteID.background fade
	/// entry moves.
	/// </summary>
	private SimpleSprite panel_sprite;
	private SimpleSprite panel2_sprite;

	private UIButton garden_button;
	private PackedSprite garden_button_lock;

	private UIButton shop_button;
	private PackedSprite shop_button_lock;

	private UIButton fountain_button;
	private PackedSprite fountain_button_lock;

	private UIButton juice_button;
	private PackedSprite juice_button_lock;

	private UIButton sushi_button;
	private PackedSprite sushi_button_lock;

	private UIButton center_button;
	private PackedSprite center_button_lock;

	/// <summary>
	/// Re-enabled by Update on every idle map frame and disabled again on each introduction frame.
	/// </summary>
	private UIButton back_button;
	
	//----------------------
	// Information sprite data
	private PackedSprite text_Background;
	/// <summary>
	/// The heading and description below are children of text_Background and share its info box on
	/// the map panel.
	/// </summary>
	private SpriteText text_Heading;
	private SpriteText text_Description;

	//----------------------
	// Title Screen methods
	private UIPanel title_panel;
	private PackedSprite title_background;
	private SpriteText title_Heading;
	private SpriteText title_Description;
	private PackedSprite title_arrow_sprite;
	private SushiArrow title_arrow_info;

	// Exit confirmation panel
	private SimpleSprite title_exit_box;
	private SpriteText title_exit_heading;
	private SpriteText title_exit_text;
	private UIButton title_exit_accept;
	private UIButton title_exit_cancel;
	private SimpleSprite title_exit_dimmer;

	//----------------------
	private PackedSprite arrow_sprite;
	/// <summary>
	/// Pointer placed above whichever map button the current tutorial or intro phase refers to.
	/// </summary>
	private SushiArrow arrow_info;

	//----------------------

	public GameObject CFX_Portal;

	//----------------------
	// Introduction method
	//
	private const float IntroSeq_delay = 0.5f;
	/// <summary>
	/// The intro constants are seconds since the introduction began. Each one ends a phase, so for
	/// example the juice spotlight runs from 3.0 to 5.5 and the phases that follow are 2.5 seconds
	/// apart.
	/// </summary>
	private const float IntroSeq_fullbrite = 3.0f;
	private const float IntroSeq_juice = 5.5f;
	private const float IntroSeq_fountain = 8.0f;
	private const float IntroSeq_shop = 10.5f;
	private const float IntroSeq_egg = 13.0f;
	private const float IntroSeq_garden = 15.5f;
	private const float IntroSeq_sushi = 18.0f;
	private const float IntroSeq_startgame = 20.5f;
	/// <summary>
	/// Accumulates GameClock deltas only while ProcessIntroduction runs, so time spent on other
	/// panels does not move the intro forward.
	/// </summary>
	private float intro_time;
	/// <summary>
	/// Guards the one-time dimming and welcome text set-up in the first 0.5 seconds of the intro.
	/// </summary>
	private bool  first_time_intro_flag;

	/// <summary>
	/// These five effect objects are deactivated in Awake and reactivated with fixed local
	/// positions by PlayCompleteFireworks.
	/// </summary>
	public GameObject linkCFX_Firework_Red;
	public GameObject linkCFX_Firework_Green;
	public GameObject linkCFX_Firework_Orange;
	public GameObject linkCFX_Firework_Purple;
	public GameObject linkCFX_Firework_Blue;

	/// <summary>
	/// Number of splash logos still to show, read from CountLogos in Start and decremented after
	/// each splash fades out.
	/// </summary>
	private int  logo_count;
	/// <summary>
	/// Set when the next splash texture must be loaded on the next step-0 frame; cleared straight
	/// after loading so the load happens once per logo.
	/// </summary>
	private bool logo_load = true;
	/// <summary>
	/// Suffix for the splash texture path, starting at 1 and incremented before each further logo,
	/// so the second logo loads "branding/splash2".
	/// </summary>
	private int logo_id = 1;

	// ------------------------
	private bool setChestOnce;
	/// <summary>
	/// Current state of the logo state machine in Update. Steps 0–2 cycle per publisher logo, steps
	/// 3–5 show the developer screen, step 6 reveals the panel, and step 7 is the resting state.
	/// </summary>
	private int intro_step;

	// ------------------------
	// Create intro for the first time in map
	// 	'map' is main sprite screen, 'garden', etc are the map sprite route buttons
	//	'flag' indicated sprite fading method to be used
	//

	private enum SpriteID
	{
		/// <summary>
		/// The values index both demo_data and intro_flag, so both arrays must hold at least count
		/// (7) entries in this order.
		/// </summary>
		background	= 0,
		garden,
		shop,
		fountain,
		juice,
		sushi,
		center,
		count
	};

	/// <summary>
	/// One brightness fade: current is the grey level applied as RGB to a sprite pair, target is
	/// where it stops, and active marks it as still moving.
	/// </summary>
	private class DEMODEF
	{
		public bool active;
		public float current, target;

		public DEMODEF(bool p_active, float p_current, float p_target)
		{
			active	= p_active;
			current	= p_current;
			target	= p_target;
		}
	};

	/// <summary>
	/// Indexed by SpriteID, one entry per intro phase, so each phase starts its fades and text only
	/// on its first frame.
	/// </summary>
	private bool[] intro_flag =
	{
		false, false, false, false, false, false, false
	};

	/// <summary>
	/// Incremented once per intro phase. It reaches 7 after the juice, fountain, shop, center,
	/// garden and sushi phases plus the final restore, and ProcessIntroduction waits for that
	/// value.
	/// </summary>
	private int IntroSeq_Count;

	//
	//	Fade method
	//

	private DEMODEF[] demo_data =
	{
		new DEMODEF( false, 0.0f, 0.0f ),
		new DEMODEF( false, 0.0f, 0.0f ),
		new DEMODEF( false, 0.0f, 0.0f ),
		new DEMODEF( false, 0.0f, 0.0f ),
		new DEMODEF( false, 0.0f, 0.0f ),
		new DEMODEF( false, 0.0f, 0.0f ),
		new DEMODEF( false, 0.0f, 0.0f ),
	};

	//--------------------
	void Awake()
	{
		// Awake runs before Start and before any Update, so the cached references below are ready
		// for them.
		instance = this;

		// panelMgr must be fetched before InitSpriteData, because every lookup there starts from
		// panelMgr.transform.
		panelMgr = gameObject.GetComponent<UIPanelManager>();
		InitSpriteData();

		if (linkCFX_Firework_Orange)
			linkCFX_Firework_Orange.SetActive(false);
		if (linkCFX_Firework_Green)
			linkCFX_Firework_Green.SetActive(false);
		if (linkCFX_Firework_Red)
			linkCFX_Firework_Red.SetActive(false);
		if (linkCFX_Firework_Blue)
			linkCFX_Firework_Blue.SetActive(false);
		if (linkCFX_Firework_Purple)
			linkCFX_Firework_Purple.SetActive(false);
		
		// This relies on InitSpriteData having already filled arrow_info.
		arrow_info.SetScaledMovement();
	}

	//--------------------
	// Use this for initialization
	void Start()
	{
		GameGlobals gTownInfo = GameGlobals.instance;

		// The congratulations panel stays invisible until PlayCompleteFireworks enables it.
		congratsPanel.renderer.enabled = false;

		// When the scene was not entered from a game, the loading panel comes in and Update's logo
		// sequence runs.
		if (!gTownInfo.isTownMapLoadingFlagFromGame())
		{
			panelMgr.BringIn( "Loading Panel", UIPanelManager.MENU_DIRECTION.Forwards );
		}
		else
		{
			// When returning from a game, the loading panel and its button are hidden and
			// disabled, and the map comes straight back with a fade.
			loadingBtn.renderer.enabled = false;
			loading_panel.renderer.enabled = false;

			UIButton btnScript = loadingBtn.GetComponent<UIButton>();
			btnScript.controlIsEnabled = false;

			// Cleared so the first idle map frame in Update re-checks whether the chest should be
			// visible.
			setChestOnce = false;
			BringBackMapPanel(false);
		}
		// Hidden here in both branches; Update decides visibility once the map panel stops
		// transitioning.
		townChest.renderer.enabled = false;

		// This runs after BringBackMapPanel, so for a finished town tutorial it overrides that
		// call's button states. A congrats flag of 0 restores per-story unlocks; a non-zero flag
		// outside random levels disables all six buttons without padlocks.
		if (gTownInfo.GetTownTrainingComplete())
		{
			if (gTownInfo.getCompleteCongratsFlag() == 0)
			{
				UnlockMapButtons(true);
			}
			else if (!gTownInfo.GetRandomLevel())
			{
				SemiLockMapButtons();
			}
		}

		// Read after the branches above; the logo state machine consults it only while the loading
		// panel is shown.
		logo_count = gTownInfo.CountLogos();
	}

	//
	//
	//  F E A T H E R    F A L L
	//
	//
	//
	IEnumerator PlayCompleteFireworks()
	{
		// Waits 0.8 seconds, shows the congratulations message, waits 1 more second, then starts
		// the sound and the five firework effects.
		Debug.Log("PlayCompleteFireworks");
		yield return new WaitForSeconds(0.8f);

		TextRef gTextRef		= TextRef.instance;
		GameGlobals gTownInfo 	= GameGlobals.instance;

		congratsPanel.renderer.enabled = true;
		TutorialPanel congratscript = congratsPanel.GetComponent<TutorialPanel>();

		// The congrats flag value picks the message. Flags 1, 2 and 3 each check a different pair
		// of level counters, and when both are at 30 the shared very-last-day text is shown. For
		// example, flag 1 with juice and sushi both at 30 shows TXID_VERYLASTDAY, and otherwise
		// TXID_BUBBLELASTDAY. Any other flag value shows no message.
		if (gTownInfo.getCompleteCongratsFlag() == 1)
		{
			if ((gTownInfo.save_data.juice_level_number == 30) && (gTownInfo.save_data.sushi_level_number == 30))
			{
                congratscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE, gTextRef.GetTextRef("TXID_JUICETRAINLASTDAY_H"),
					gTextRef.GetTextRef("TXID_VERYLASTDAY"), true, 3, -7.5f, true);
			}
			else
			{
                congratscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE, gTextRef.GetTextRef("TXID_JUICETRAINLASTDAY_H"),
					gTextRef.GetTextRef("TXID_BUBBLELASTDAY"), true, 3, -7.5f, true);
					// "This is the last day of practice for your Bubble Game." 
			}
		}
		else if (gTownInfo.getCompleteCongratsFlag() == 2)
		{
			if ((gTownInfo.save_data.juice_level_number == 30) && (gTownInfo.save_data.bubbleLevel == 30))
			{
                congratscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE, gTextRef.GetTextRef("TXID_JUICETRAINLASTDAY_H"),
					gTextRef.GetTextRef("TXID_VERYLASTDAY"), true, 3, -7.5f, true);

			}
			else
			{
                congratscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE, gTextRef.GetTextRef("TXID_JUICETRAINLASTDAY_H"),
					gTextRef.GetTextRef("TXID_SUSHILASTDAY"), true, 3, -7.5f, true);
					// "This is the last day of practice for your Sushi Game." 
			}
		}
		else if (gTownInfo.getCompleteCongratsFlag() == 3)
		{
			if ((gTownInfo.save_data.sushi_level_number == 30) && (gTownInfo.save_data.bubbleLevel == 30))
			{
                congratscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE, gTextRef.GetTextRef("TXID_JUICETRAINLASTDAY_H"),
					gTextRef.GetTextRef("TXID_VERYLASTDAY"), true, 3, -7.5f, true);

			}
			else
			{
                congratscript.SlideToCenter(TutorialPanel.PANEL_TYPE.NONE, gTextRef.GetTextRef("TXID_JUICETRAINLASTDAY_H"),
					gTextRef.GetTextRef("TXID_JUICELASTDAY"), true, 3, -7.5f, true);
					// "This is the last day of practice for your Juice Game." 
			}
		}
		
		yield return new WaitForSeconds(1.0f);

		// Turns off the panel's continue button once the message has been up for a second.
		congratscript.EnableTutorialContButton(false);

		GameAudio gGameAudio	= GameAudio.instance;
		gGameAudio.Play2DSound("Fireworks", 1.0f);

		// Each effect is turned on only if it is assigned, and is placed at its own fixed local
		// position in front of the map.
		if (linkCFX_Firework_Green)
		{
			linkCFX_Firework_Green.SetActive(true);
            linkCFX_Firework_Green.transform.localPosition = new Vector3(-8.0f, 4.0f, -3.4f);
		}
		if (linkCFX_Firework_Red)
		{
			linkCFX_Firework_Red.SetActive(true);
            linkCFX_Firework_Red.transform.localPosition = new Vector3(1.8f, 3.0f, -3.5f);
		}
		if (linkCFX_Firework_Orange)
		{
			linkCFX_Firework_Orange.SetActive(true);
            linkCFX_Firework_Orange.transform.localPosition = new Vector3(-3.8f, 2.5f, -3.3f);
		}
		if (linkCFX_Firework_Blue)
		{
			linkCFX_Firework_Blue.SetActive(true);
            linkCFX_Firework_Blue.transform.localPosition = new Vector3(-6.8f, 3.5f, -3.3f);
		}
		if (linkCFX_Firework_Purple)
		{
			linkCFX_Firework_Purple.SetActive(true);
            linkCFX_Firework_Purple.transform.localPosition = new Vector3(1.4f, 2.7f, -3.3f);
		}

		// make congrats slide off after a few secs
		StartCoroutine("DismissCongratslMsg");

		StopCoroutine("PlayCompleteFireworks");
	}


	IEnumerator DismissCongratslMsg()
	{
		// After one second it checks once whether the panel has left the screen. If not, it yields
		// a single frame before logging, without checking again.
		yield return new WaitForSeconds(1.0f);

        TutorialPanel script = congratsPanel.GetComponent<TutorialPanel>();

		if (!script.ifOffScreen())
            yield return null;

		Debug.Log("Comletely offscreen");
		StopCoroutine("DismissCongratslMsg");
	}


	//---------------
	//
	// Update is called once per frame
	// 
	//
	void Update()
	{
		GameGlobals gTownInfo = GameGlobals.instance;

		// The logo sequence runs only while the loading panel is visible, active and not
		// mid-transition, so a panel slide pauses the countdown.
		if (loading_panel.renderer.enabled && loading_panel.gameObject.activeSelf && !loading_panel.IsTransitioning)
		{
			// Uses the game clock's delta rather than Unity's, so the logo timing follows whatever
			// GameClock reports.
			logo_time -= GameClock.instance.getClockDelta();

			switch (intro_step)
			{
				case 0:
					// Loads the splash texture lazily on the first step-0 frame of each logo.
					if (logo_load)
					{
						publisherScrn.renderer.material.mainTexture = (Texture)gTownInfo.LoadTexture("branding/splash" + logo_id);
						logo_load = false;	
					}
					
					// Fade-in of the splash: the overlay alpha follows logo_time from 1 down to 0
					// over one second. On expiry it moves to a 3-second hold.
					if (logo_time >= 0.0f)
					{
						fade_color.a = logo_time;
					}
					else
					{
						fade_color.a = 0.0f;
						logo_time = 3.0f;
						intro_step++;
					}
				
					fadeSprite.SetColor(fade_color);
					
					break;
				// Hold step: nothing is drawn differently; it waits out the 3 seconds and then
				// arms a 1-second fade-out.
				case 1:
					if (logo_time < 0.0f)
					{
						logo_time = 1.0f;
						intro_step++;
					}
					break;
				case 2:
					// Fade-out: alpha is 1 - logo_time, so it rises from 0 to 1 and re-covers the
					// splash.
					if (logo_time >= 0.0f)
					{
						fade_color.a = 1.0f - logo_time;
					}
					else
					{
						fade_color.a = 1.0f;
						// Decrements before testing. With logo_count 2 the first pass leaves 1 and
						// loops back to step 0 with splash2, and the second leaves 0 and moves on.
						// A starting count of 0 still shows splash1 once, because the test happens
						// only after the first cycle.
						logo_count--;
						if (logo_count > 0)
						{
							logo_id++;
							logo_load = true;
							logo_time = 1.0f;
							intro_step = 0;
						}
						else
						{
							// After the last publisher logo, its screen is hidden so the developer
							// screen underneath shows through during steps 3–5.
							publisherScrn.renderer.enabled = false;
							logo_time = 1.0f;
							intro_step++;
						}
					}
					
					fadeSprite.SetColor(fade_color);
					break;
				// Steps 3–5 repeat the reveal, hold and cover pattern for the developer screen
				// with the same 1/3/1 second timings.
				case 3:
					if (logo_time >= 0.0f)
					{
						fade_color.a = logo_time;
					}
					else
					{
						fade_color.a = 0.0f;
						logo_time = 3.0f;
						intro_step++;
					}
				
					fadeSprite.SetColor(fade_color);
					
					break;
				case 4:
					if (logo_time < 0.0f)
					{
						logo_time = 1.0f;
						intro_step++;
					}
					break;
				case 5:
					if (logo_time >= 0.0f)
					{
						fade_color.a = 1.0f - logo_time;
					}
					else
					{
						// The developer screen is hidden while the overlay is fully opaque, so the
						// switch is not visible.
						developerScrn.renderer.enabled = false;
						fade_color.a = 1.0f;
						logo_time = 1.0f;
						intro_step++;
					}
					
					fadeSprite.SetColor(fade_color);
					break;
				// Final reveal: the overlay fades from opaque to clear over one second, exposing
				// the loading panel without any logo.
				case 6:
					if (logo_time >= 0.0f)
					{
						fade_color.a = logo_time;
					}
					else
					{
						fade_color.a = 0.0f;
						developerScrn.renderer.enabled = false;
						
						// The loading button becomes usable only here, at the end of the whole
						// sequence.
						UIButton btnScript = loadingBtn.GetComponent<UIButton>();	
						btnScript.controlIsEnabled = true;
						
						intro_step++;
					}
				
					fadeSprite.SetColor(fade_color);
					break;
				case 7:
					// Resting state: keeps the chest check armed and the map info text hidden
					// while the loading panel is still up.
					setChestOnce = false;
					text_Background.Hide(true);
					text_Heading.Hide(true);
					text_Description.Hide(true);
					break;
				default:
					break;
			}
		}
		else if (background_panel.gameObject.activeSelf && !background_panel.IsTransitioning)
		{
			// Runs once per stay on the idle map panel; the other two branches clear setChestOnce,
			// so the chest is re-checked on every return.
			if (!setChestOnce && townChest)
			{
				setChestOnce = true;

				GameGlobals gGlobals = GameGlobals.instance;

				if (gGlobals.save_data.hasChest)
				{
					townChest.renderer.enabled = true;
				}
				else
				{
					townChest.renderer.enabled = false;
				}
			}
				
			// Enabled on each map frame before the chain below, so only the introduction branch
			// can leave it disabled.
			back_button.controlIsEnabled = true;

			// The chain is checked top to bottom each frame and only the first matching tutorial
			// runs. The town intro comes first, then fountain, bubble, center and juice training,
			// then the fountain-building prompt, and the hover info text last.
			if (!gTownInfo.GetTownTrainingComplete())
			{
				ProcessIntroduction();
				back_button.controlIsEnabled = false;
			}
			else if (gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.FOUNTAIN)
					&& !gTownInfo.GetFountainTrainingComplete())
			{
        		// Each training method re-applies the same text and arrow every frame while its
        		// condition holds.
        		ProcessFountainTraining();
			}
			else if (gTownInfo.GetFountainTrainingComplete()
					&& !gTownInfo.GetFountainComplete())
			{
				ProcessFountainTrainingComplete();
	    	}
			else if (gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.GARDEN)
					&& !gTownInfo.GetBubbleTraining())
			{
        		ProcessBubbleTraining();
			}
			else if (gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.EGGHOUSE)
					 && !gTownInfo.GetCenterTraining())
			{
        		ProcessCenterTraining();
			}
			else if (gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.JUICE)
					 && !gTownInfo.GetJuiceTraining())
			{
        		ProcessJuiceTraining();
			}
			else if (!gTownInfo.GetRandomLevel()
					 && gTownInfo.currentStoryLine.isGameComplete()
					 && gTownInfo.getCompleteCongratsFlag() == 0)
			{
				// With the story complete and no congratulations pending, the build prompt shows
				// only until all fountain pieces are placed. After that this branch still matches
				// and shows nothing, so UpdateLevelInformation no longer runs.
				if (!gTownInfo.isFountainPieceAllPlaced())
				{
					ProcessBuildFountain();
				}
			}
			else
			{
				UpdateLevelInformation();
			}
		}
		else
		{
			// Off the map panel the info box is hidden and the chest check is re-armed for the
			// next time the map is shown.
			setChestOnce = false;

			text_Background.Hide(true);
			text_Heading.Hide(true);
			text_Description.Hide(true);
		}
		
	}

	//------------

	public void DismissMapPanel()
	{
		panelMgr.Dismiss( UIPanelManager.MENU_DIRECTION.Forwards );
	}

	public void BringStorePanel()
	{
		panelMgr.BringIn( "Shop Panel", UIPanelManager.MENU_DIRECTION.Forwards );
	}

	public void BringInMapPanel()
	{
		panelMgr.BringIn( "Map Panel", UIPanelManager.MENU_DIRECTION.Forwards );
	}		

	public void BringBackTitlePanel()
	{
		// Switches to the title panel at once, then the coroutine waits a second before fading the
		// screen in.
		panelMgr.BringInImmediate( "Title Panel" );
		StartCoroutine("WaitTitleScreenFinish");
	}

	IEnumerator WaitTitleScreenFinish()
	{
		yield return new WaitForSeconds(1.0f);
		Debug.Log("BringBackTitlePanel detected fading");

		ScreenFade gScreenFade	= ScreenFade.instance;
		// Fades in over 1 second.
		gScreenFade.FadeIn(1.0f, 0.0f, false, false);

		StopCoroutine("WaitTitleScreenFinish");
	}
	
	public void ReturnToTownFromMap()
	{
		// Recomputes each button's lock state from the story before the map slides back in.
		UnlockMapButtons(true);
		panelMgr.BringIn( "Map Panel",  UIPanelManager.MENU_DIRECTION.Backwards );
	}		

	public void BringBackMapPanel(bool noFading)
	{
		UnlockMapButtons(true);
		panelMgr.BringIn("Map Panel", UIPanelManager.MENU_DIRECTION.Backwards);
	
		ScreenFade gScreenFade = ScreenFade.instance;

		// Passing true skips both the screen fade-in and any fireworks.
		if (!noFading)
		{
			// Adjust the scree fader
			gScreenFade.SetScreenDepth(new Vector3(0, 0, -9.6f));
			gScreenFade.FadeIn(1.0f, 0.0f, false, false);

			GameGlobals gGlobals = GameGlobals.instance;

			// Fireworks start only for a non-zero congrats flag outside random (freeplay) levels.
			if (gGlobals.getCompleteCongratsFlag() != 0 && !gGlobals.GetRandomLevel())
			{
				StartCoroutine("PlayCompleteFireworks");
			}
		}
	}

	public void UnlockMapButtons(bool flag)
	{
		GameGlobals gTownInfo = GameGlobals.instance;

		// True: each button is unlocked or padlocked according to whether the story lets its game
		// type be played. False: all six are padlocked and the back button is disabled without a
		// padlock.
		if (flag)
		{
			LockButtonInMapPanel("Map Panel", "btnSushi",	gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.SUSHI));
			LockButtonInMapPanel("Map Panel", "btnJuice",	gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.JUICE));
			LockButtonInMapPanel("Map Panel", "btnGarden",	gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.GARDEN));
			LockButtonInMapPanel("Map Panel", "btnCenter",	gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.EGGHOUSE));
			LockButtonInMapPanel("Map Panel", "btnShop",	gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.SHOP));
			LockButtonInMapPanel("Map Panel", "btnFountain",gTownInfo.currentStoryLine.canLevelPlayed(GAMETYPE.FOUNTAIN));
		}
		else
		{
			LockButtonInMapPanel("Map Panel", "btnSushi",  flag);
			LockButtonInMapPanel("Map Panel", "btnJuice",  flag);
			LockButtonInMapPanel("Map Panel", "btnGarden", flag);
			LockButtonInMapPanel("Map Panel", "btnCenter", flag);
			LockButtonInMapPanel("Map Panel", "btnShop",   flag);
			LockButtonInMapPanel("Map Panel", "btnFountain", flag);
			SemiLockButtonInMapPanel("Map Panel", "btnBack", false);
		}
	}

	public void SemiLockMapButtons()
	{
		// Disables all six destination buttons and leaves their padlocks as they are, unlike
		// UnlockMapButtons(false).
		SemiLockButtonInMapPanel("Map Panel", "btnSushi",  false);
		SemiLockButtonInMapPanel("Map Panel", "btnJuice",  false);
		SemiLockButtonInMapPanel("Map Panel", "btnGarden", false);
		SemiLockButtonInMapPanel("Map Panel", "btnCenter", false);
		SemiLockButtonInMapPanel("Map Panel", "btnShop",   false);
		SemiLockButtonInMapPanel("Map Panel", "btnFountain", false);
	}

	public void KillQuestOnScreen(bool killnow)
	{
		// Returns without effect unless a visible QuestChest exists and the task panel is assigned
		// and visible.
		GameObject gQuestObj = GameObject.FindWithTag("QuestChest");
	
		if (!gQuestObj)
			return;
		if (!gQuestObj.renderer.enabled)
			return;

		if (!taskPanel || !taskPanel.renderer.enabled)
			return;

		QuestPanel panelscript = (QuestPanel)taskPanel.GetComponent(typeof(QuestPanel));
		if (panelscript)
		{
			PackedSprite spr = (PackedSprite)gQuestObj.GetComponent(typeof(PackedSprite));

			// killnow plays the chest's disappear animation; otherwise the chest stays closed.
			// Both slide the quest panel off screen.
			if (killnow)
			{
				spr.PlayAnim((int)QUESTCHEST_ANIMID.DISAPPEAR);		// CLOSING ANIMATION
			}
			else
			{
				spr.PlayAnim((int)QUESTCHEST_ANIMID.STAY_CLOSED);	// panel chest
			}
			panelscript.SlideToOffscreen();
		}
	}

	IEnumerator DismissQuestMsg()
	{
		// Scheduled by ShowQuest, so a shown quest panel closes itself after 4 seconds unless
		// ShowQuest stops this first.
		yield return new WaitForSeconds(4.0f);
		Debug.Log("TownMapMenu::DismissQuestMsg --- KillQuest");

		KillQuestOnScreen(false);
		StopCoroutine("DismissQuestMsg");
	}

	//----------------------
	// Fountain Panel methods

	public void BringFountainPanel()
	{
		panelMgr.BringIn( "FountainPanel", UIPanelManager.MENU_DIRECTION.Forwards );

		// The fade-in is delayed by one second so it starts after the fountain panel begins coming
		// in.
		StartCoroutine("FountainFadeGone");
	}
	
	IEnumerator FountainFadeGone()
	{
		yield return new WaitForSeconds(1.0f);

		ScreenFade gScreenFade	= ScreenFade.instance;
		gScreenFade.FadeIn(0.5f, 0.0f, false, false);

		StopCoroutine("FountainFadeGone");
	}
	
	public void DismissFountainPanel()
	{
		// Mirrors ReturnToTownFromMap, then sets the screen fader depth and fades in over 0.5
		// seconds.
		UnlockMapButtons(true);
		panelMgr.BringIn( "Map Panel",  UIPanelManager.MENU_DIRECTION.Backwards );

		// Adjust the scree fader
		ScreenFade gScreenFade	= ScreenFade.instance;
		gScreenFade.SetScreenDepth( new Vector3(0,0, -9.6f) );
		gScreenFade.FadeIn(0.5f, 0.0f, false, false);
	}

	//---------------------
	// Title Screen methods
	public void ShowFreeplayTutorial()
	{
		TextRef gTextRef 	= TextRef.instance;

		// The title arrow is tinted mid-grey and rotated 90 degrees about Z to point at the
		// freeplay control.
		title_arrow_sprite.Hide(false);
		title_arrow_sprite.SetColor(new Color(0.5f,0.5f,0.5f,1));

		title_arrow_info.SetPosition(new Vector3(1.0f, 1.25f, -6.0f));
		title_arrow_info.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));

		// Freeplay help information
		title_Heading.Text		= gTextRef.GetTextRef("TXID_FPTUTORIALHEAD");
		title_Heading.transform.localPosition = new Vector3(0, 37.0f, -0.1f);
		title_Heading.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);

		title_Description.Text	= gTextRef.GetTextRef("TXID_FPTUTORIALTEXT");
		// Caps the description width at 80 units before it is positioned, so the text wraps inside
		// the resized background.
		title_Description.maxWidth	= 80.0f;
		title_Description.transform.localPosition = new Vector3(0, 16.0f, -0.1f);
		title_Description.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		// Freeplay background resize
		title_background.Hide(false);
		title_background.SetColor( new Color(0.5f,0.5f,0.5f,1) );

		// The tutorial box is placed at (2.8, -2.9) with scale 0.04, which is larger than the 0.03
		// used by ShowFreeplayInfo.
		title_background.transform.localPosition = new Vector3(2.8f, -2.9f, -1.0f);
		title_background.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);

		title_Heading.Hide(false);
		title_Description.Hide(false);
	}
	public void HideFreeplayTutorial()
	{
		title_arrow_sprite.Hide(true);
		title_background.Hide(true);
		title_Heading.Hide(true);
		title_Description.Hide(true);
	}

	public void BringOptionsPanel()
	{
		// Clears the freeplay help first so it does not stay over the options menu.
		HideFreeplayTutorial();

		OptionsMenu gOptions = OptionsMenu.instance;
		gOptions.BringinOptionsMenu();

		OptionsMenu.instance.FullScreenButtonText( GameGlobals.instance.GetFullScreen() );
	}

	public void DismissOptionsPanel()
	{
		OptionsMenu gOptions = OptionsMenu.instance;
		gOptions.DismissOptions();
	}

	public void BringProfilePanel()
	{
		HideFreeplayTutorial();

		ProfileMenu gMenu = ProfileMenu.instance;
        gMenu.BringinProfileMenu();	
	}

	public void DismissProfilePanel()
	{
		ProfileMenu gMenu = ProfileMenu.instance;
       	gMenu.DismissProfile();

		GameGlobals gGlobals = GameGlobals.instance;

		// Restores per-story unlocks when the town tutorial is done; otherwise every button stays
		// locked for the coming introduction.
		if (gGlobals.GetTownTrainingComplete())
		{
			UnlockMapButtons(true);
		}
		else
		{
			UnlockMapButtons(false);
		}

		Fountain gFountain = Fountain.instance;
		// Resets the fountain after the profile panel closes.
		gFountain.Reset();
	}

	public void BringCreditsScreen()
	{
		Debug.Log ("Bring Credits Screen");
		HideFreeplayTutorial();

		CreditsScreen gCredits = CreditsScreen.instance;
		gCredits.BringinCreditsScreen();
	}

	public void DismissCreditsScreen()
	{
		CreditsScreen gCredits = CreditsScreen.instance;
		gCredits.DismissCreditsScreen();
	} 
	

	public void BringStoryPanel()
	{
		StoryMenu gStory = StoryMenu.instance;
		gStory.BringinStoryMenu();
	}

	public void BringEndStoryPanel()
	{
		// Hides the map pointer before the end story menu appears.
		arrow_sprite.Hide(true);

		StoryMenu gStory = StoryMenu.instance;
		gStory.BringinEndStoryMenu();
	}

	public void DismissStoryPanel()
	{
		// Adjust the scree fader
		ScreenFade gScreenFade	= ScreenFade.instance;
		// Sets the fader depth and starts a 1-second fade-in before the story menu is dismissed.
		gScreenFade.SetScreenDepth(new Vector3(0, 0, -9.6f));
		gScreenFade.FadeIn(1.0f, 0.0f, false, false);
	
		StoryMenu gStory = StoryMenu.instance;
		gStory.DismissStory(false);
	}

	
	//----------------------
	// This method passes a panel and a button and lock the button out
	// 	along with some lovely text, so you see why.
	public void LockButtonInMapPanel(string panelname, string btnName, bool flag)
	{
		// Looks up the panel and the button by child name under panelMgr; both names must match
		// the scene hierarchy exactly.
		UIPanel p		= (UIPanel)panelMgr.transform.FindChild(panelname).gameObject.GetComponent(typeof(UIPanel));

		if (p != null)
		{
			UIButton b = (UIButton)p.transform.FindChild(btnName).gameObject.GetComponent(typeof(UIButton));
			// Each destination button is expected to have a child named "Padlock" carrying a
			// PackedSprite.
			PackedSprite padlock = (PackedSprite)b.transform.FindChild("Padlock").gameObject.GetComponent(typeof (PackedSprite));

			if (b != null)
			{
				// controlIsEnabled blocks input, while SetControlState below sets the drawn state;
				// both are set so look and behaviour agree.
				b.controlIsEnabled = flag;
			}

			// Unlocked means ACTIVE with the padlock hidden; locked means DISABLED with the
			// padlock shown.
			if (flag)
			{
				b.SetControlState( UIButton.CONTROL_STATE.ACTIVE);
				padlock.renderer.enabled = false;
			}
			else
			{
				b.SetControlState( UIButton.CONTROL_STATE.DISABLED);
				padlock.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Same lookup and state switch as LockButtonInMapPanel, but the padlock is never touched.
	/// </summary>
	public void SemiLockButtonInMapPanel(string panelname, string btnName, bool flag)
	{
		UIPanel p		= (UIPanel)panelMgr.transform.FindChild(panelname).gameObject.GetComponent(typeof(UIPanel));

		if (p != null)
		{
			UIButton b = (UIButton)p.transform.FindChild(btnName).gameObject.GetComponent(typeof(UIButton));
			if (b != null)
			{
				b.controlIsEnabled = flag;
			}

			if (flag)
			{
				b.SetControlState( UIButton.CONTROL_STATE.ACTIVE);
			}
			else
			{
				b.SetControlState( UIButton.CONTROL_STATE.DISABLED);
			}
		}
	}


	public void ShowQuest()
	{
		// Acts as a toggle and does nothing while the chest is invisible, the panel script is
		// missing, or a congratulations message is pending.
		GameObject gQuestObj = GameObject.FindWithTag("QuestChest");

		if (!gQuestObj.renderer.enabled)
			return;

		QuestPanel panelscript = (QuestPanel)taskPanel.GetComponent(typeof(QuestPanel));
		if (panelscript == null)
			return;

		GameGlobals gTownInfo = GameGlobals.instance;
		if (gTownInfo.getCompleteCongratsFlag() != 0)
			return;

		// An off-screen panel is filled and slid in; an on-screen one is closed immediately.
		if (panelscript.ifOffScreen())
		{
			string quest_txt 		 = string.Empty;
			string str 		 		= string.Empty;

			// Without a chest the quest text stays empty and the panel slides in blank.
			if (gTownInfo.save_data.hasChest)
			{
				// Queries the first three GAMETYPE values and labels them Sushi, Juice and Bubble
				// in that order. Each description is followed by a newline, so three lines are
				// built.
				for (int i=0; i<3; i++)
				{
					string gamename = string.Empty;
					
					gTownInfo.getQuestDesc((GAMETYPE)i, ref str, ref gamename, false);
					str = str + "\n";

					if (i == 0)
						quest_txt = quest_txt + "Sushi Game: " + str;
					else if (i == 1)
						quest_txt = quest_txt + "Juice Game: " + str;
					else if (i == 2)
						quest_txt = quest_txt + "Bubble Game: " + str;

				}
			}

			panelscript.SlideToCenter(quest_txt, false);
        	// Starts the 4-second auto-close for the panel just shown.
        	StartCoroutine( "DismissQuestMsg" );
		}
		else
		{
        	// Cancels the pending auto-close so it cannot fire after the panel was closed by hand.
        	StopCoroutine( "DismissQuestMsg" );

			PackedSprite spr = (PackedSprite)gQuestObj.GetComponent(typeof(PackedSprite));
			spr.PlayAnim((int)QUESTCHEST_ANIMID.STAY_CLOSED);	// panel chest
			panelscript.SlideToOffscreen();
		}
	}


	//================
	// Internal methods
	//================
	private void InitSpriteData()
	{
		//---------------------
		loading_panel	= (UIPanel)panelMgr.transform.FindChild("Loading Panel").gameObject.GetComponent(typeof(UIPanel));
		// Every lookup here uses a hard-coded child name, and all later methods assume these
		// fields were filled by this call from Awake.
		loadingBtn		= (GameObject)loading_panel.transform.FindChild("btnLoading").gameObject;

		UIButton btnScript = loadingBtn.GetComponent<UIButton>();
		// The loading button starts disabled; logo step 6 is what enables it.
		btnScript.controlIsEnabled = false;

		publisherScrn	= (GameObject)loading_panel.transform.FindChild("Publisher").gameObject;
		developerScrn	= (GameObject)loading_panel.transform.FindChild("Developer").gameObject;
		fadeScrn 		= (GameObject)loading_panel.transform.FindChild("Fade").gameObject;
		fadeSprite 		= (SimpleSprite)fadeScrn.GetComponent(typeof(SimpleSprite));
		
		//---------------------
		background_panel = (UIPanel)panelMgr.transform.FindChild("Map Panel").gameObject.GetComponent(typeof(UIPanel));

		// The Map Panel object itself holds one background SimpleSprite, and its "mapBg" child
		// holds the second one.
		panel_sprite = (SimpleSprite)panelMgr.transform.FindChild("Map Panel").gameObject.GetComponent(typeof(SimpleSprite));
		panel2_sprite = (SimpleSprite)background_panel.transform.FindChild("mapBg").gameObject.GetComponent(typeof(SimpleSprite));
		
		// Each destination button and its "Padlock" child are cached together so UpdateSpriteFade
		// can tint them as a pair.
		garden_button		= (UIButton)background_panel.transform.FindChild("btnGarden").gameObject.GetComponent(typeof(UIButton));
		garden_button_lock	= (PackedSprite)garden_button.transform.FindChild("Padlock").gameObject.GetComponent(typeof(PackedSprite));

		shop_button			= (UIButton)background_panel.transform.FindChild("btnShop").gameObject.GetComponent(typeof(UIButton));
		shop_button_lock	= (PackedSprite)shop_button.transform.FindChild("Padlock").gameObject.GetComponent(typeof(PackedSprite));

		fountain_button			= (UIButton)background_panel.transform.FindChild("btnFountain").gameObject.GetComponent(typeof(UIButton));
		fountain_button_lock	= (PackedSprite)fountain_button.transform.FindChild("Padlock").gameObject.GetComponent(typeof(PackedSprite));

		juice_button		= (UIButton)background_panel.transform.FindChild("btnJuice").gameObject.GetComponent(typeof(UIButton));
		juice_button_lock	= (PackedSprite)juice_button.transform.FindChild("Padlock").gameObject.GetComponent(typeof(PackedSprite));

		sushi_button		= (UIButton)background_panel.transform.FindChild("btnSushi").gameObject.GetComponent(typeof(UIButton));
		sushi_button_lock	= (PackedSprite)sushi_button.transform.FindChild("Padlock").gameObject.GetComponent(typeof(PackedSprite));

		center_button		= (UIButton)background_panel.transform.FindChild("btnCenter").gameObject.GetComponent(typeof(UIButton));
		center_button_lock	= (PackedSprite)center_button.transform.FindChild("Padlock").gameObject.GetComponent(typeof(PackedSprite));

		back_button		= (UIButton)background_panel.transform.FindChild("btnBack").gameObject.GetComponent(typeof(UIButton));

		text_Background = (PackedSprite)background_panel.transform.FindChild("TextBackground").gameObject.GetComponent(typeof(PackedSprite));
		text_Heading	= (SpriteText)text_Background.transform.FindChild("HeadingText").gameObject.GetComponent(typeof(SpriteText));
		text_Description= (SpriteText)text_Background.transform.FindChild("OtherText").gameObject.GetComponent(typeof(SpriteText));

		arrow_sprite 	= (PackedSprite)background_panel.transform.FindChild("Arrow").gameObject.GetComponent(typeof(PackedSprite));
		// The map arrow object carries both the sprite that gets shown or hidden and the
		// SushiArrow that positions it.
		arrow_info		= (SushiArrow)background_panel.transform.FindChild("Arrow").gameObject.GetComponent(typeof(SushiArrow));

		//---------------------
		title_panel		= (UIPanel)panelMgr.transform.FindChild("Title Panel").gameObject.GetComponent(typeof(UIPanel));
		title_background= (PackedSprite)title_panel.transform.FindChild("TextBackground").gameObject.GetComponent(typeof(PackedSprite));
		title_Heading	= (SpriteText)title_background.transform.FindChild("HeadingText").gameObject.GetComponent(typeof(SpriteText));
		title_Description= (SpriteText)title_background.transform.FindChild("OtherText").gameObject.GetComponent(typeof(SpriteText));

		title_arrow_sprite=(PackedSprite)title_panel.transform.FindChild("Arrow").gameObject.GetComponent(typeof(PackedSprite));
		title_arrow_info =(SushiArrow)title_panel.transform.FindChild("Arrow").gameObject.GetComponent(typeof(SushiArrow));
		// The title arrow gets the same scaled-movement set-up that Awake gives the map arrow.
		title_arrow_info.SetScaledMovement();

		// Resets all seven fade entries to brightness 1 with target 0 and inactive, so nothing
		// fades until StartSpriteFade arms an entry.
		for( int i=0; i<7; i++ )
		{
			demo_data[i].active = false;
			demo_data[i].current = 1.0f;
			demo_data[i].target = 0.0f;
		}

		//---------------------
		title_exit_box 		= (SimpleSprite)title_panel.transform.FindChild("ExitBox").gameObject.GetComponent(typeof(SimpleSprite));
		title_exit_heading 	= (SpriteText)title_exit_box.transform.FindChild("InputHeading").gameObject.GetComponent(typeof(SpriteText));
		title_exit_text 	= (SpriteText)title_exit_box.transform.FindChild("Input").gameObject.GetComponent(typeof(SpriteText));
		title_exit_accept 	= (UIButton)title_exit_box.transform.FindChild("Accept").gameObject.GetComponent(typeof(UIButton));
		title_exit_cancel 	= (UIButton)title_exit_box.transform.FindChild("Cancel").gameObject.GetComponent(typeof(UIButton));
		title_exit_dimmer 	= (SimpleSprite)title_exit_box.transform.FindChild("dimmer").gameObject.GetComponent(typeof(SimpleSprite));
		// The exit confirmation box starts in its hidden position.
		ExitHide(true);
	}

	public void ExitHide(bool flag)
	{
		Vector3 gPos = title_exit_box.transform.position;

		// Only the Y position differs: 12 when hidden and 1 when shown, with X fixed at -0.05.
		if (flag)
		{
			gPos.x = -0.05f;
			gPos.y = 12.00f;
		}
		else
		{
			gPos.x = -0.05f;
			gPos.y = 1.00f;
		}
		title_exit_box.transform.position = gPos;
		
		// The box tint and the 75% black dimmer are reapplied on every call, in both states.
		title_exit_box.color = new Color(0.5f,0.5f,0.5f,1.0f);
		title_exit_dimmer.color = new Color(0.0f,0.0f,0.0f,0.75f);
	}
	
	//---
	private void StartSpriteFade(SpriteID id, float start, float fade)
	{
		// Overwrites current with start, so a fade always begins from the given level even if the
		// entry was mid-fade.
		demo_data[(int)id].active	= true;
		demo_data[(int)id].current	= start;
		demo_data[(int)id].target	= fade;
	}
	
	//---
	private bool UpdateSpriteFade()
	{
		// Fixed step per frame, not per second. A fade from 0.5 to 0.125 covers 0.375 and takes 8
		// frames, the last one clamped.
		const float speed = 0.05f;

		// Stays true if any entry moved this frame, including an entry that reached its target on
		// this frame. Callers therefore see false only on the frame after every entry has
		// finished.
		bool active = false;
 
		for( int i=0; i<(int)SpriteID.count; i++ )
		{
			if( demo_data[i].active )
			{
				// A level above target steps down. Any other level, including one already equal to
				// target, steps up and is clamped back, so an equal entry finishes in one frame.
				if( demo_data[i].current > demo_data[i].target )
				{
					demo_data[i].current -= speed;
					if( demo_data[i].current <= demo_data[i].target )
					{
						demo_data[i].current = demo_data[i].target;
						demo_data[i].active = false;
					}
					active = true;
				}
				else
				{
					demo_data[i].current += speed;
					if( demo_data[i].current >= demo_data[i].target )
					{
						demo_data[i].current = demo_data[i].target;
						demo_data[i].active = false;
					}
					active = true;
				}

				// The grey level goes into R, G and B with alpha 1, tinting each button together
				// with its padlock, or both background sprites for the background entry.
				switch((SpriteID)i)
				{
				case SpriteID.background:
					panel_sprite.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					panel2_sprite.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;

				case SpriteID.garden:
					garden_button.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					garden_button_lock.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;

				case SpriteID.shop:
					shop_button.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					shop_button_lock.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;

				case SpriteID.fountain:
					fountain_button.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					fountain_button_lock.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;
					
				case SpriteID.juice:
					juice_button.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					juice_button_lock.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;

				case SpriteID.sushi:
					sushi_button.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					sushi_button_lock.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;

				case SpriteID.center:
					center_button.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					center_button_lock.SetColor( new Color( demo_data[i].current, demo_data[i].current, demo_data[i].current, 1.0f ) );
					break;
				}
			}
		}

		return( active );
	}

	//
	// Introduction Sequence
	//
	private void ProcessIntroduction()
	{
		// The dimmed grey level used during the intro, 0.125 (1/8). Lit items go to 0.5.
		const float setting = (1.0f / 8.0f);

		GameClock gClock 	= GameClock.instance;
		GameGlobals gTownInfo = GameGlobals.instance;
		TextRef gTextRef = TextRef.instance;

		// Time moves forward before the checks below, so the first frame already counts against
		// IntroSeq_delay.
		intro_time += gClock.getClockDelta();

		// dim the map sprites
		if (intro_time < IntroSeq_delay)
		{
			// In the first 0.5 seconds, the buttons are locked once, the background and the six
			// buttons dim from 0.5 to 0.125, and the welcome text is shown.
			if (!first_time_intro_flag)
			{
				UnlockMapButtons(false);

				// The dimming fades started here keep running through the 0.5–3.0 second gap,
				// because UpdateSpriteFade is called on every frame.
				StartSpriteFade(SpriteID.background, 0.5f, setting);
				StartSpriteFade(SpriteID.garden,     0.5f, setting);
				StartSpriteFade(SpriteID.shop,       0.5f, setting);
				StartSpriteFade(SpriteID.fountain,   0.5f, setting);
				StartSpriteFade(SpriteID.sushi,      0.5f, setting);
				StartSpriteFade(SpriteID.center,     0.5f, setting);
				StartSpriteFade(SpriteID.juice,      0.5f, setting);
				
				text_Background.Hide(false);
				text_Heading.Hide(false);
				text_Description.Hide(false);
				
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
				
				text_Heading.Text = gTextRef.GetTextRef("TXID_MAPWELCOME_H");
				text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
				text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPWELCOME");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);

				first_time_intro_flag = true;
			}
		}

		// ok highlight (full bright) the sprites one by one
		else if (intro_time >= IntroSeq_fullbrite)
		{
			// From 3.0 seconds on, each time window spotlights one button on its first frame: it
			// is raised to 0.5, the previous one dims back, its text is shown and the arrow moves
			// above it.
			if (intro_time < IntroSeq_juice)
			{
				if (!intro_flag[(int)SpriteID.juice])
				{
					StartSpriteFade(SpriteID.juice, setting, 0.5f);
					intro_flag[(int)SpriteID.juice] = true;

					text_Heading.Text = gTextRef.GetTextRef("TXID_MAPJUICE_H");
					text_Description.Text = gTextRef.GetTextRef("TXID_MAPJUICELOCKED");

					arrow_sprite.Hide(false);
					// The arrow sits at the button's horizontal centre, 1.5 above its top edge.
					// For example, TopLeft.x 2 and BottomRight.x 4 give x 3.
					arrow_info.SetPosition(new Vector3(juice_button.TopLeft.x + ((juice_button.BottomRight.x - juice_button.TopLeft.x) / 2.0f),
														juice_button.TopLeft.y+1.5f,
														-7.0f));
					IntroSeq_Count++;
				}
			}
			else if (intro_time < IntroSeq_fountain)
			{
				if (!intro_flag[(int)SpriteID.fountain])
				{
					StartSpriteFade(SpriteID.fountain, setting, 0.5f);
					StartSpriteFade(SpriteID.juice, 0.5f, setting);
					intro_flag[(int)SpriteID.fountain] = true;

					text_Heading.Text 	  = gTextRef.GetTextRef("TXID_MAPFOUNTAIN_H");
					text_Description.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINLOCKED");

					arrow_info.SetPosition(new Vector3(fountain_button.TopLeft.x + ((fountain_button.BottomRight.x - fountain_button.TopLeft.x) / 2.0f),
														fountain_button.TopLeft.y+1.5f,
														-7.0f));
					IntroSeq_Count++;
				}
			}
			else if (intro_time < IntroSeq_shop)
			{
				if (!intro_flag[(int)SpriteID.shop])
				{
					StartSpriteFade(SpriteID.shop, setting, 0.5f);
					StartSpriteFade(SpriteID.fountain, 0.5f, setting);
					intro_flag[(int)SpriteID.shop] = true;

					text_Heading.Text 	  = gTextRef.GetTextRef("TXID_MAPSHOP_H");
					text_Description.Text = gTextRef.GetTextRef("TXID_MAPSHOPLOCKED");

					arrow_info.SetPosition(new Vector3(shop_button.TopLeft.x + ((shop_button.BottomRight.x - shop_button.TopLeft.x) / 2.0f),
														shop_button.TopLeft.y+1.5f,
														-7.0f));
					IntroSeq_Count++;
				}
			}
			else if (intro_time < IntroSeq_egg)
			{
				if (!intro_flag[(int)SpriteID.center])
				{
					StartSpriteFade(SpriteID.shop, 0.5f, setting);
					StartSpriteFade(SpriteID.center, setting, 0.5f);
					intro_flag[(int)SpriteID.center] = true;

					text_Heading.Text 	  = gTextRef.GetTextRef("TXID_MAPCENTER_H");
					text_Description.Text = gTextRef.GetTextRef("TXID_MAPCENTERLOCKED");

					// The center button's arrow is nudged 0.25 right and sits 2.0 above the top
					// edge instead of 1.5.
					arrow_info.SetPosition(new Vector3(center_button.TopLeft.x + ((center_button.BottomRight.x - center_button.TopLeft.x) / 2.0f)+0.25f,
														center_button.TopLeft.y+2.0f,
														-7.0f));
					IntroSeq_Count++;
				}
			}
			else if (intro_time < IntroSeq_garden)
			{
				if (!intro_flag[(int)SpriteID.garden])
				{
					StartSpriteFade(SpriteID.garden, setting, 0.5f);
					StartSpriteFade(SpriteID.center, 0.5f, setting);
					intro_flag[(int)SpriteID.garden] = true;

					text_Heading.Text 	  = gTextRef.GetTextRef("TXID_MAPGARDEN_H");
					text_Description.Text = gTextRef.GetTextRef("TXID_MAPGARDENLOCKED");

					arrow_info.SetPosition(new Vector3(garden_button.TopLeft.x + ((garden_button.BottomRight.x - garden_button.TopLeft.x) / 2.0f),
														garden_button.TopLeft.y+1.5f,
														-7.0f));
					IntroSeq_Count++;
				}
			}
			else if (intro_time < IntroSeq_sushi)
			{
				if (!intro_flag[(int)SpriteID.sushi])
				{
					StartSpriteFade(SpriteID.garden, 0.5f, setting);
					StartSpriteFade(SpriteID.sushi, setting, 0.5f);
					intro_flag[(int)SpriteID.sushi] = true;

					text_Heading.Text 	  = gTextRef.GetTextRef("TXID_MAPSUSHI_H");
					text_Description.Text = gTextRef.GetTextRef("TXID_MAPSUSHILOCKED");

					arrow_info.SetPosition(new Vector3(sushi_button.TopLeft.x + ((sushi_button.BottomRight.x - sushi_button.TopLeft.x) / 2.0f),
														sushi_button.TopLeft.y+1.5f,
														-7.0f));
					IntroSeq_Count++;
				}
			}
			// ok done, push it all back down again, sprites go to their original values.
			else if (intro_time < IntroSeq_startgame)
			{
				// In the last window, the background and the other buttons are raised back to 0.5
				// and the arrow is hidden. Sushi is already at 0.5 from its own spotlight.
				if (!intro_flag[(int)SpriteID.background])
				{
					StartSpriteFade(SpriteID.background, setting, 0.5f);
					StartSpriteFade(SpriteID.garden, setting, 0.5f);
					StartSpriteFade(SpriteID.shop, setting, 0.5f);
					StartSpriteFade(SpriteID.fountain, setting, 0.5f);
					StartSpriteFade(SpriteID.juice, setting, 0.5f);
					StartSpriteFade(SpriteID.center, setting, 0.5f);

					intro_flag[(int)SpriteID.background] = true;
					arrow_sprite.Hide(true);

				   	IntroSeq_Count++;
				}
			}
		}

		// Fades advance on every intro frame, whatever the phase.
		bool isActive = UpdateSpriteFade();

		// The intro ends only after all seven phases have run and every fade has finished. It then
		// saves the completed flag and unlocks buttons by story; later frames go to other branches
		// of Update.
		if (IntroSeq_Count==7 && !isActive)
		{	
			gTownInfo.SetTownTrainingComplete(true);
			gTownInfo.SaveGameData();

			UnlockMapButtons(true);
		}
	}
	
	//---
	private void ProcessFountainTraining()
	{
		// Shows the first fountain training text and points the arrow at the fountain button.
		TextRef gTextRef = TextRef.instance;

		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);

		text_Heading.Hide(false);
		text_Heading.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINTRAIN1_H");
		text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);
		
		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;
		text_Description.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINTRAIN1");
		text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(fountain_button.TopLeft.x + ((fountain_button.BottomRight.x - fountain_button.TopLeft.x) / 2.0f),
											fountain_button.TopLeft.y+1.5f,
											-7.0f));
	}

	
	private void ProcessFountainTrainingComplete()
	{	
		// Shown after fountain training is done but before the fountain is complete; the arrow
		// points at the sushi button.
		TextRef gTextRef = TextRef.instance;

		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		text_Heading.Hide(false);
		text_Heading.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINTRAIN2_H");
		text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);
		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;

		text_Description.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINTRAIN2");
		text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(sushi_button.TopLeft.x + ((sushi_button.BottomRight.x - sushi_button.TopLeft.x) / 2.0f),
											sushi_button.TopLeft.y+1.5f,
											-7.0f));
	}

	//---
	private void ProcessBubbleTraining()
	{
		// Bubble training prompt with the arrow over the garden button.
		TextRef gTextRef = TextRef.instance;

		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		text_Heading.Hide(false);
		text_Heading.Text = gTextRef.GetTextRef("TXID_MAPBUBBLETRAIN1_H");
		text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);

		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;

		
		text_Description.Text = gTextRef.GetTextRef("TXID_MAPBUBBLETRAIN1");
		text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(garden_button.TopLeft.x + ((garden_button.BottomRight.x - garden_button.TopLeft.x) / 2.0f),
											garden_button.TopLeft.y+1.5f,
											-7.0f));
	}
	
	//---
	private void ProcessCenterTraining()
	{
		// Center training prompt with the arrow 1.5 above the center button, without the 0.25
		// nudge the intro uses.
		TextRef gTextRef = TextRef.instance;

		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		text_Heading.Hide(false);
		text_Heading.Text = gTextRef.GetTextRef("TXID_MAPCENTERTRAIN1_H");
		text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);
		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;

		text_Description.Text = gTextRef.GetTextRef("TXID_MAPCENTERTRAIN1");
		text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(center_button.TopLeft.x + ((center_button.BottomRight.x - center_button.TopLeft.x) / 2.0f),
											center_button.TopLeft.y+1.5f,
											-7.0f));
	}
	
	//---
	private void ProcessJuiceTraining()
	{
		// Juice training prompt with the arrow over the juice button.
		TextRef gTextRef = TextRef.instance;

		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		text_Heading.Hide(false);
		text_Heading.Text = gTextRef.GetTextRef("TXID_MAPJUICETRAIN1_H");
		text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);
		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;

		text_Description.Text = gTextRef.GetTextRef("TXID_MAPJUICETRAIN1");
		text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(juice_button.TopLeft.x + ((juice_button.BottomRight.x - juice_button.TopLeft.x) / 2.0f),
											juice_button.TopLeft.y+1.5f,
											-7.0f));
	}
	
	//---
	void ProcessNeedToBuildFountain()
	{
		// Same layout as ProcessFountainTraining, but with the TXID_FOUNTAINTRAIN1_H heading.
		Debug.Log("ProcessNeedToBuildFountain");
		TextRef gTextRef = TextRef.instance;

		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		text_Heading.Hide(false);
		text_Heading.Text = gTextRef.GetTextRef("TXID_FOUNTAINTRAIN1_H");
		text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);
		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;

		text_Description.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINTRAIN1");
		text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(fountain_button.TopLeft.x + ((fountain_button.BottomRight.x - fountain_button.TopLeft.x) / 2.0f),
											fountain_button.TopLeft.y+1.5f,
											-7.0f));
	}

	/// <summary>
	/// Fountain-building prompt. Its heading sits higher (y 35) and its description is shifted to
	/// (-2, 16), unlike the other prompts at y 24 and y 5.
	/// </summary>
	public void ProcessBuildFountain()
	{
		
		text_Background.Hide(false);
		text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
		text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
		
		text_Heading.Hide(false);
		
		TextRef gTextRef = TextRef.instance;
		
		
		text_Heading.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINTRAIN1_H");
		text_Heading.transform.localPosition = new Vector3(0, 35.0f, 0);
		text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		text_Description.Hide(false);
		text_Description.maxWidth = 60.0f;
		text_Description.alignment = SpriteText.Alignment_Type.Center;

		text_Description.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINBUILD");
		text_Description.transform.localPosition = new Vector3(-2.0f, 16.0f, 0);
		text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		
		arrow_sprite.Hide(false);
		arrow_info.SetPosition(new Vector3(fountain_button.TopLeft.x + ((fountain_button.BottomRight.x - fountain_button.TopLeft.x) / 2.0f),
											fountain_button.TopLeft.y+1.5f,
											-7.0f));
	}
	//---
	//
	// Work out which map button is currectly highlighted for the user to choose from
	// then update the information window on the selected item
	//
	private void UpdateLevelInformation()
	{
		// Shows info only for the button under the pointer. It is skipped while a congratulations
		// message is pending and in random (freeplay) levels, and in those cases the box keeps
		// whatever state it had.
		TextRef gTextRef = TextRef.instance;

		GameGlobals gTownInfo = GameGlobals.instance;
		if (gTownInfo.getCompleteCongratsFlag() != 0)	// custom featherfall map display
			return;
		if (gTownInfo.GetRandomLevel())			// don't do this for freeplay
			return;

		// Buttons are tested in a fixed order: garden, center, fountain, juice, shop, sushi. Only
		// the first one in the OVER state sets the text.
		if (GardenIsHighlighted())
		{
			text_Heading.Text = gTextRef.GetTextRef("TXID_MAPGARDEN_H");
			text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
			text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			// An enabled button shows its normal description; a disabled one shows the LOCKED
			// variant of the same key.
			if (garden_button.controlIsEnabled)
            {
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text	  = gTextRef.GetTextRef("TXID_MAPGARDEN");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            }
			else
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPGARDENLOCKED");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}

			if (text_Background)
			{
				text_Background.Hide(false);
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			}

			if (text_Heading)		text_Heading.Hide(false);
			if (text_Description)	text_Description.Hide(false);
		}		
		else if (CenterIsHighlighted())
		{
			text_Heading.Text = gTextRef.GetTextRef("TXID_MAPCENTER_H");
			text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
			text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			if (center_button.controlIsEnabled)
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text	  = gTextRef.GetTextRef("TXID_MAPCENTER");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}
			else
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPCENTERLOCKED");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}

			if (text_Background)
			{
				text_Background.Hide(false);
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			}

			if (text_Heading)		text_Heading.Hide(false);
			if (text_Description)	text_Description.Hide(false);
		}
		else if (FountainIsHighlighted())
		{
			text_Heading.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAIN_H");
			text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
			text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			if (fountain_button.controlIsEnabled)
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text	  = gTextRef.GetTextRef("TXID_MAPFOUNTAIN");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}
			else
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPFOUNTAINLOCKED");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}

			if (text_Background)
			{
				text_Background.Hide(false);
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			}

			if (text_Heading)		text_Heading.Hide(false);
			if (text_Description)	text_Description.Hide(false);
		}
		else if (JuiceIsHighlighted())
		{
			text_Heading.Text = gTextRef.GetTextRef("TXID_MAPJUICE_H");
			text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
			text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			if (juice_button.controlIsEnabled)
            {
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text 	  = gTextRef.GetTextRef("TXID_MAPJUICE");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            }
			else
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPJUICELOCKED");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}

			
			if (text_Background)
			{
				text_Background.Hide(false);
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			}

			if (text_Heading)		text_Heading.Hide(false);
			if (text_Description)	text_Description.Hide(false);
		}
		else if (ShopIsHighlighted())
		{
			text_Heading.Text = gTextRef.GetTextRef("TXID_MAPSHOP_H");
			text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
			text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			if (shop_button.controlIsEnabled)
           	{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text 	  = gTextRef.GetTextRef("TXID_MAPSHOP");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            }
			else
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPSHOPLOCKED");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}
			

			if (text_Background)
			{
				text_Background.Hide(false);
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			}

			if (text_Heading)		text_Heading.Hide(false);
			if (text_Description)	text_Description.Hide(false);
		}
		else if (SushiIsHighlighted())
		{
			text_Heading.Text = gTextRef.GetTextRef("TXID_MAPSUSHI_H");
			text_Heading.transform.localPosition = new Vector3(0, 24.0f, 0);
			text_Heading.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			if (sushi_button.controlIsEnabled)
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text 	  = gTextRef.GetTextRef("TXID_MAPSUSHI");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}
			else
			{
				text_Description.maxWidth = 60.0f;
				text_Description.alignment = SpriteText.Alignment_Type.Center;
				
				text_Description.Text = gTextRef.GetTextRef("TXID_MAPSUSHILOCKED");
				text_Description.transform.localPosition = new Vector3(0, 5.0f, 0);
				text_Description.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			}


			if (text_Background)
			{
				text_Background.Hide(false);
				text_Background.transform.localPosition = new Vector3(-4.2f, 2.7f, -3.0f);
				text_Background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			}

			if (text_Heading)		text_Heading.Hide(false);
			if (text_Description)	text_Description.Hide(false);
		}
		else
		{
			// With no button hovered, the info box, heading and description are hidden.
			if (text_Background)	text_Background.Hide(true);
			if (text_Heading)		text_Heading.Hide(true);
			if (text_Description)	text_Description.Hide(true);
		}
	}

	//-----------------
	// This section of code determines which buttons are highlited
	//
	private bool GardenIsHighlighted()
	{
		// True only when the button's control state is OVER; pressed or other states count as not
		// highlighted.
		bool result = false;
		if (garden_button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			// bubbles
			result = true;
		}
		return
		(result);
	}

	private bool CenterIsHighlighted()
	{
		bool result = false;
		if (center_button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			// eggs
			result = true;
		}
		return
		(result);
	}

	private bool FountainIsHighlighted()
	{
		bool result = false;
		if (fountain_button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			// fountain
			result = true;
		}
		return
		(result);
	}

	private bool JuiceIsHighlighted()
	{
		bool result = false;
		if (juice_button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			// juice
			result = true;
		}
		return
		(result);
	}

	private bool ShopIsHighlighted()
	{
		bool result = false;
		if (shop_button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			// shop
			result = true;
		}
		return
		(result);
	}

	private bool SushiIsHighlighted()
	{
		bool result = false;
		if (sushi_button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			// sushi
			result = true;
		}
		return
		(result);
	}
	
	//---
	public void EnablePortalCFX(bool flag)
	{
	}
	
	public void SetFountainPosition()
	{
		// Finds the fountain panel and its children by name; mapSprite is looked up but not used
		// below.
		UIPanel p = (UIPanel)panelMgr.transform.FindChild("FountainPanel").gameObject.GetComponent(typeof(UIPanel));
		PackedSprite mapSprite = (PackedSprite)p.transform.FindChild("fountainBG").gameObject.GetComponent(typeof(PackedSprite));
		SimpleSprite mapSprite2 = (SimpleSprite)p.transform.FindChild("dimmer").gameObject.GetComponent(typeof(SimpleSprite));
        // With every fountain piece placed, the panel sits at local Y 0 with the dimmer hidden;
        // otherwise at Y 1 with the dimmer shown.
        if (GameGlobals.instance.isFountainPieceAllPlaced())
        {
			Vector3 pos = p.transform.localPosition;
			pos.y=0;
			p.transform.localPosition = pos;
			mapSprite2.Hide(true);
		}
		else
		{
			Vector3 pos = p.transform.localPosition;
			pos.y=1;
			p.transform.localPosition = pos;
			mapSprite2.Hide(false);
		}
	}
	
	/// <summary>
	/// Same set-up as ShowFreeplayTutorial but with different text keys, the arrow 0.25 higher, and
	/// a smaller box (scale 0.03) placed at (4.0, -1.6).
	/// </summary>
	public void ShowFreeplayInfo()
	{
		TextRef gTextRef 	= TextRef.instance;

		title_arrow_sprite.Hide(false);
		title_arrow_sprite.SetColor(new Color(0.5f,0.5f,0.5f,1));

		title_arrow_info.SetPosition(new Vector3(1.0f, 1.5f, -6.0f));
		title_arrow_info.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));

		// Freeplay help information
		title_Heading.Text		= gTextRef.GetTextRef("TXID_MAINFREEPLAY_H");
		title_Heading.transform.localPosition = new Vector3(0, 32.0f, -0.1f);
		title_Heading.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);

		title_Description.Text	= gTextRef.GetTextRef("TXID_MAINFREEPLAY");
		title_Description.maxWidth	= 80.0f;
		title_Description.transform.localPosition = new Vector3(0, 12.0f, -0.1f);
		title_Description.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		// Freeplay background resize
		title_background.Hide(false);
		title_background.SetColor( new Color(0.5f,0.5f,0.5f,1) );

		title_background.transform.localPosition = new Vector3(4.0f, -1.6f, -1.0f);
		title_background.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);

		title_Heading.Hide(false);
		title_Description.Hide(false);
	}

	public void FreeplayTransition()
	{
		// Brings the map panel in forwards through the UIPanelManager on this object.
		UIPanelManager mgr = gameObject.GetComponent<UIPanelManager>();
		mgr.BringIn( "Map Panel", UIPanelManager.MENU_DIRECTION.Forwards );
	}
}
