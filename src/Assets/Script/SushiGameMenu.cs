/*
 * Runs the calendar panel shown before and after each day of the sushi and juice games. Awake
 * caches the panel's children by name. GenerateContent then fills titles, goals, the outro results
 * and the quest box, either for entering from town (fromTown true) or for a finished day (false).
 * After a finished day, a chain of coroutines, sprite animation-complete delegates and EZAnimation
 * callbacks reveals each task result, the stamp and the quest sequence, and ends by enabling the
 * buttons. The steps of that chain share dayPassed, questFinished, storylinePassed,
 * intro_quest_startId and canClickExit, so GenerateContent must run before any step that reads
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SushiGameMenu : MonoBehaviour
{
	/// <summary>
	/// Story levels are indexed from 0, so levelId 29 (last_day - 1) is the final day. Below that,
	/// titles read "day levelId+1"; from 29 on they use the last-day text instead.
	/// </summary>
	const int last_day = 30;
	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke last.
	/// </summary>
	public static SushiGameMenu instance;
	
	public GameObject effectPrefab;
	
	public bool noPanel; // true if this is the panel and is the first thing seen when starting the game. 
	
	private UIPanelManager panel_manager;
	
	private GameObject introPanelObj;
	private GameObject outroPanelObj;
	
	private UIPanel intro_panel;
	
	private GameObject introCalendar;
	private SpriteText intro_title_text;
	
	private SpriteText intro_message;
	
	private SpriteText intro_task_text;
	private GameObject intro_task_item;
	private PackedSprite intro_taskitem_script;
	
	private SpriteText intro_task2_text;
	private GameObject intro_task2_item;
	private PackedSprite intro_taskitem2_script;
	
	private GameObject intro_continue_btn;
	private GameObject intro_replay_btn;
	
	private GameObject outroCalendar;
	private GameObject outroPaper;
	private SpriteText outro_title_text;
	
	private SpriteText outro_message;
	Color outro_message_color;
	
	private SpriteText outro_task_text;
	Color outro_task_text_color;
	private GameObject outro_task_item;
	private PackedSprite outro_taskitem_script;
	
	private SpriteText outro_task2_text;
	Color outro_task2_text_color;
	private GameObject outro_task2_item;
	private PackedSprite outro_taskitem2_script;
	
	private GameObject outro_continue_btn;
	private GameObject outroStamp;
	
	private GameObject exit_btn;
	private GameObject store_btn;
	
	private SpriteText quest_text;
	private SpriteText questamount_text;
	
	private GameObject questamountTextObj;
	
	private GameObject questChest;
	private PackedSprite quest_chest_script;
	
	private GameObject questBg;
	private GameObject questStamp;
	
	/// <summary>
	/// The quest description and amount captured before AdvanceQuest runs in GenerateContent. They
	/// are shown instead of the new quest when that call reports the quest finished, so the
	/// completed quest is the one that gets highlighted and stamped.
	/// </summary>
	string prevQuestDesc = string.Empty;
	string prevQuestAmount = string.Empty;
	
	/// <summary>
	/// Starts as the result of the first outro goal and can be cleared by the second-goal check in
	/// PlayOutroTask2Anim. It picks done or fail animations, decides whether the complete stamp is
	/// placed, and decides between replay and continue in EnableIntroButton.
	/// </summary>
	private bool dayPassed = false;
	/// <summary>
	/// Set by BringOutroPanel. When true, EnableOutroButton asks the current story line whether the
	/// player must be sent back to town.
	/// </summary>
	private bool storylinePassed = false; 
	
	private UIPanel menu_panel;
	private UIBtnChangePanel menu_button;
	
	/// <summary>
	/// Becomes true in EnableOutroButton. Combined with dayPassed it makes isOutroPanelDisplayed
	/// return true. GenerateContent and setOutroPanelDismissed clear it.
	/// </summary>
	private bool canClickExit;
	
	/// <summary>
	/// Index of the quest shown in the quest box. LoopDisplayIntroQuest cycles it 0, 1, 2 and casts
	/// it to GAMETYPE for getQuestDesc.
	/// </summary>
	private int intro_quest_startId = 0;
	
	
	/// <summary>
	/// Result of AdvanceQuest in GenerateContent. It decides whether each reveal chain ends in the
	/// quest display sequence or goes straight to enabling the outro button.
	/// </summary>
	private bool questFinished = false;
	/// <summary>
	/// Set by EnableOutroButton when the story line forces a return to town. IsForceExitActive
	/// reports it.
	/// </summary>
	private bool force_exit_f = false;
	
	/// <summary>
	/// Every lookup here uses a fixed child name, so the names must match the scene hierarchy. A
	/// missing child makes the .gameObject access throw before the following if checks are reached.
	/// </summary>
	void Awake()
	{
		SushiGameMenu.instance = this;
		
		this.panel_manager = gameObject.GetComponent< UIPanelManager >();
		
		if ( this.panel_manager != null )
		{
			this.introPanelObj = panel_manager.transform.FindChild("IntroPanel").gameObject;
			if (this.introPanelObj)
			{
				this.intro_panel = this.introPanelObj.GetComponent<UIPanel>();
			}
			
			if (this.intro_panel != null)
			{
				this.introCalendar = this.intro_panel.transform.FindChild("CalendarIntro").gameObject; 
				if (this.introCalendar)
				{
					this.intro_title_text = this.introCalendar.transform.FindChild("TitleText").gameObject.GetComponent<SpriteText>();
					this.intro_message = this.introCalendar.transform.FindChild("Message").gameObject.GetComponent<SpriteText>();
					
					this.intro_task_text = this.introCalendar.transform.FindChild("TaskText").gameObject.GetComponent<SpriteText>();
					this.intro_task_item = this.introCalendar.transform.FindChild("TaskGraphics").gameObject;
					// Starts the first task icon on its "none" animation, so it shows no result
					// until GenerateContent and the outro chain set one.
					this.intro_taskitem_script = this.intro_task_item.GetComponent<PackedSprite>(); this.intro_taskitem_script.PlayAnim("none");
					
					this.intro_task2_text = this.introCalendar.transform.FindChild("Task2Text").gameObject.GetComponent<SpriteText>();
					this.intro_task2_item = this.introCalendar.transform.FindChild("Task2Graphics").gameObject;
					this.intro_taskitem2_script = this.intro_task2_item.GetComponent<PackedSprite>();
					
					this.intro_continue_btn = this.introCalendar.transform.FindChild("BtnContinue").gameObject;
					this.intro_replay_btn = this.introCalendar.transform.FindChild("BtnReplay").gameObject;
					
				}
				 
				this.outroCalendar = this.intro_panel.transform.FindChild("CalendarOutro").gameObject;
				
				if (this.outroCalendar)
				{
					this.outroPaper = this.outroCalendar.transform.FindChild("CalendarPaper").gameObject; 
					
					this.outro_title_text = this.outroCalendar.transform.FindChild("TitleText").gameObject.GetComponent<SpriteText>();
					
					this.outro_message = this.outroCalendar.transform.FindChild("Message").gameObject.GetComponent<SpriteText>();
					// These colors are read from the SpriteText components as authored, before any
					// SetColor call in this class.
					this.outro_message_color = this.outro_message.Color;
					
					this.outro_task_text = this.outroCalendar.transform.FindChild("TaskText").gameObject.GetComponent<SpriteText>();
					this.outro_task_text_color = this.outro_task_text.Color;
					this.outro_task_item = this.outroCalendar.transform.FindChild("TaskGraphics").gameObject;
					this.outro_taskitem_script = this.outro_task_item.GetComponent<PackedSprite>();
					
					this.outro_task2_text = this.outroCalendar.transform.FindChild("Task2Text").gameObject.GetComponent<SpriteText>();
					this.outro_task2_text_color = this.outro_task2_text.Color; 
					
					this.outro_task2_item = this.outroCalendar.transform.FindChild("Task2Graphics").gameObject;
					this.outro_taskitem2_script = this.outro_task2_item.GetComponent<PackedSprite>();
		 	
					this.outroStamp = this.outroCalendar.transform.FindChild("Stamp").gameObject;
		
				}
				
				// The outro continue button sits directly under the intro panel rather than under
				// CalendarOutro, so it is looked up outside the outroCalendar block.
				this.outro_continue_btn = this.intro_panel.transform.FindChild("outroContinue").gameObject;
				
				this.questChest = this.intro_panel.transform.FindChild("QuestSymbol").gameObject;
				this.quest_chest_script = this.questChest.GetComponent<PackedSprite>();
				
				this.questBg = this.intro_panel.transform.FindChild("QuestBg").gameObject;
				this.quest_text = this.questBg.transform.FindChild("QuestText").gameObject.GetComponent<SpriteText>();
				this.questamountTextObj = this.questBg.transform.FindChild("QuestAmount").gameObject;
				this.questamount_text = this.questamountTextObj.GetComponent<SpriteText>();
				
				this.questStamp = this.questBg.transform.FindChild("QuestStamp").gameObject;
			
				// SETTING BUTTONS STUFF HERE
				this.exit_btn = this.intro_panel.transform.FindChild("BtnExit").gameObject;
				this.store_btn = this.intro_panel.transform.FindChild("BtnStore").gameObject;
				// The store button starts hidden. EnableIntroButton and
				// DelayIntroShowQuestFromTown show it later, depending on the current level.
				this.store_btn.renderer.enabled = false;
			}
			
			// The menu panel is looked up from the panel manager whether or not the intro panel
			// was found.
			this.menu_panel = this.panel_manager.transform.FindChild("MenuPanel1").gameObject.GetComponent<UIPanel>();
			this.menu_button = this.menu_panel.transform.FindChild("MenuButton").gameObject.GetComponent<UIBtnChangePanel>(); 
		}
		 
		
		this.noPanel = false;
		
		this.canClickExit = false;
		
	}
	
	/// <summary>
	/// Reports whether the exit button is drawn, not whether it accepts clicks.
	/// </summary>
	public bool IsExitActive()
	{
		return this.exit_btn.renderer.enabled;
	}
	
	// This function hides a lot of elements in CalendarOutro object.
	void HideAllOutroCalendar(bool hidePage)
	{
		this.outro_title_text.Hide(true); 
		this.outro_message.Hide(true);
		
		this.outro_task_text.Hide(true);
		outro_taskitem_script.Hide(true);
		
		this.outro_task2_text.Hide(true);
		outro_taskitem2_script.Hide(true);
		
		this.outro_continue_btn.renderer.enabled = hidePage; 
		introButton script = (introButton)outro_continue_btn.GetComponent< introButton >();
		// Keeps the page from being torn off before EnableOutroButton turns the click back on.
		script.EnableClick(!hidePage);
		
		this.outroStamp.renderer.enabled = false;
		
		this.outroPaper.renderer.enabled = hidePage;
		this.outroCalendar.renderer.enabled = hidePage; 
	}
	
	/// <summary>
	/// True sets both quest objects to z -3.2, which DisplayQuestSequence pairs with moving the
	/// screen fade to z 1. False restores the chest to z -0.35 and the box to z -0.5. The x and y
	/// positions are kept.
	/// </summary>
	public void MakeQuestZFront(bool befront)
	{
		if (befront)
		{
			questChest.transform.localPosition = new Vector3(questChest.transform.localPosition.x, questChest.transform.localPosition.y, -3.2f);
			questBg.transform.localPosition = new Vector3(questBg.transform.localPosition.x, questBg.transform.localPosition.y, -3.2f);
		}
		else
		{
			questChest.transform.localPosition = new Vector3(questChest.transform.localPosition.x, questChest.transform.localPosition.y, -0.35f);
			questBg.transform.localPosition = new Vector3(questBg.transform.localPosition.x, questBg.transform.localPosition.y, -0.5f);
		}
	}
	
	public bool StoryComplete()
	{
		return storylinePassed; 
	}
	
	/// <summary>
	/// Resets the per-day state, picks the sushi or juice game type from SushiInfo, then sets
	/// titles, goal rows, outro rows (only when fromTown is false), the quest box and the button
	/// states, in that order. When fromTown is false it ends by starting PlayOutroTaskAnim, which
	/// begins the reveal chain.
	/// </summary>
	public void GenerateContent(bool fromTown)
	{
		GameGlobals gTownInfo = GameGlobals.instance;
		
		questFinished = false;
		
		prevQuestDesc = string.Empty;
		prevQuestAmount = string.Empty;
		
		dayPassed = false;
		
		this.canClickExit = false;
		
		this.quest_text.Text = string.Empty;
		this.questamount_text.Text = string.Empty;
		// The same brown used by ScaleBackAmountText and LoopDisplayIntroQuest, so the amount text
		// always starts in its normal color.
		this.questamount_text.SetColor(new Color(0.4f, 0.33f, 0.12f, 1f));
		
		TextRef gTextRef = TextRef.instance;
		GAMETYPE gtype = GAMETYPE.SUSHI;
		
		// CHECK IF juice or sushi game
		SushiInfo gSushiInfo = SushiInfo.instance;
		if (gSushiInfo.JuiceGameActive)
		{
			gtype = GAMETYPE.JUICE;
		}
		
		
		// CHECK IF AT THE END OF GAME TO TELL THE PLAYER TO PRESS FINISH BUTTON
		SushiLevelDef gSushiLevelDef = SushiLevelDef.instance;
		bool regular_mode = true;
		// In freeplay this stays true. In story mode it is true only when every goal of the level
		// just played is complete. It separates a won day, where the intro shows the next day,
		// from a lost one, where the same day is replayed.
		if (!gTownInfo.GetRandomLevel())
		{
			regular_mode = gSushiLevelDef.CheckAllGoalsComplete();
		}
		
		//used to put levels properly in the middle
		float xpos_outro = -57f;
		float ypos = 28.5f;
		float zpos = -0.02f;
		
		float secondary_ypos = -14.5f;
		 
		// cging playeranim postion offsets ( this is for the task image after the description )
		float playeranim_xoffset = -7.8f;
		float playeranim_yoffset = -3.8f;
		
		SushiInit instance = SushiInit.instance;
		int levelId = instance.GetCurrentLevel();
		
		SushiManager.GENINFODEF currLevelInfo = gSushiLevelDef.GetLevelInfo(levelId);
		SushiManager.GENINFODEF nextLevelInfo = null;
		// The next level's info is fetched only in freeplay or before the final story day. At
		// levelId 29 it stays null, so the goal code falls back to the current level.
		if (gTownInfo.GetRandomLevel() || levelId < last_day - 1)
		{
			nextLevelInfo = gSushiLevelDef.GetLevelInfo(levelId + 1);
		}
		
		// Both message positions are reset on every call, so any earlier movement of these texts
		// does not carry over.
		intro_message.transform.localPosition = new Vector3(-75f, 44f, -0.01f);
		outro_message.transform.localPosition = new Vector3(-75f, 44f, -0.01f);
				
		this.questStamp.renderer.enabled = false;
		
		// Coming from town, the title shows the day about to be played: levelId+1, or the freeplay
		// counter plus 1.
		if (fromTown)
		{
			if (gTownInfo.GetRandomLevel())
			{
				Debug.Log("This is a freeplay level");
				this.intro_title_text.Text = gTextRef.GetTextRef("TXID_STARTDAY");
				if (gSushiInfo.JuiceGameActive)
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (gTownInfo.GetCurrentFreeplayJuiceLevel() + 1);
				}
				else
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (gTownInfo.GetCurrentFreeplaySushiLevel() + 1);
				}
			}
			else
			{
				Debug.Log("newlevel/lastday" + levelId + " " + last_day );
				if (levelId < last_day - 1)
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (levelId + 1).ToString();
				}
				else
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_LASTDAY");
				}
			}
		}
		else
		{
			CalendarAnim script = outroCalendar.GetComponent<CalendarAnim>();
			// Resets the outro calendar before it is reused for another day.
			script.ResetCalendar(20f); 
			
			if (gTownInfo.GetRandomLevel())
			{
				// In freeplay the outro page shows the day just played and the intro page the next
				// one. For example, a counter of 4 gives day 5 on the outro and day 6 on the
				// intro.
				Debug.Log ("SushiGameMenu outro text freeplay");
				if (gSushiInfo.JuiceGameActive)
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (gTownInfo.GetCurrentFreeplayJuiceLevel() + 2);
					this.outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (gTownInfo.GetCurrentFreeplayJuiceLevel() + 1);
				}
				else
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (gTownInfo.GetCurrentFreeplaySushiLevel() + 2);
					this.outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (gTownInfo.GetCurrentFreeplaySushiLevel() + 1);
				}
			}
			else if (regular_mode)
			{
				// A won story day: the intro shows levelId+2 and the outro levelId+1. From levelId
				// 29 on, both show the last-day text.
				if (levelId >= last_day - 1)
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_LASTDAY");
				}
				else
				{
					this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (levelId + 2).ToString();
				}
				
				if (levelId >= last_day - 1)
				{
					this.outro_title_text.Text = gTextRef.GetTextRef("TXID_LASTDAY");
				}
				else
				{
					this.outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (levelId + 1).ToString();
				}
			}
			else
			{
				// A lost story day: both pages show the same day, levelId+1, because that day is
				// replayed.
				this.intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (levelId + 1).ToString();
				this.outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  " + (levelId + 1).ToString();
			}
		}
		
		if (gtype == GAMETYPE.SUSHI)
		{
			intro_message.Text = "[#9e5353]" + gTextRef.GetTextRef("TXID_INTROSUSHI");	
		}
		else
		{
			intro_message.Text = "[#9e5353]" + gTextRef.GetTextRef("TXID_INTROJUICE");	
		}
		 
		
		
		
		// GENREATING GOAL DESCRIPTION 
		string primaryTask = string.Empty;
		string secondaryTask = string.Empty;
		string outroTask = string.Empty;
		string outroTask2 = string.Empty;
		
		// ADDED NEW STORY MODE  ( IF YOU LOSE THE PREVIOUS LEVEL YOU STILL SEE THE GOAL OF THE ORIGINAL LEVEL )
		if (fromTown || ( !fromTown && !regular_mode )) // if regular mode is true done stage fail
		{
			// Goals for the next intro page come from the current level when coming from town or
			// after a lost day. After a won day they come from the next level, or from the current
			// level when there is none.
			gSushiLevelDef.generateNewString(currLevelInfo, ref primaryTask, ref secondaryTask);
		}
		else
		{
			if (nextLevelInfo != null)   // done stage failed
			{
				gSushiLevelDef.generateNewString(nextLevelInfo, ref primaryTask, ref secondaryTask);
			}
			else  // done stage failed on the last level
			{
				gSushiLevelDef.generateNewString(currLevelInfo, ref primaryTask, ref secondaryTask);	
			}
		}
		
		
		primaryTask = "[#9e5353]" + gTextRef.GetTextRef("TXID_GOALS") + primaryTask; 
		
		
		// Only a non-empty secondary goal gets the prefix. Its emptiness also decides whether the
		// second intro row is shown further down.
		if (secondaryTask != string.Empty)
		{
			secondaryTask = "[#9e5353]" + gTextRef.GetTextRef("TXID_GOALS") + secondaryTask;
		}
		
		this.intro_task_text.Text = "[#9e5353]" + primaryTask;
		
		this.intro_task_text.transform.localPosition = new Vector3(xpos_outro, ypos, zpos);
		this.intro_task_item.transform.localPosition = new Vector3(xpos_outro + playeranim_xoffset, this.intro_task_text.transform.localPosition.y + playeranim_yoffset, zpos);
		this.intro_task_item.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		
		this.intro_taskitem_script.PlayAnim("none"); 
		
		if (secondaryTask != string.Empty)
		{
			this.intro_task2_text.Text = "[#9e5353]" + secondaryTask;
			this.intro_task2_text.Hide(false);
			this.intro_task2_text.transform.localPosition = new Vector3(xpos_outro, ypos + secondary_ypos, zpos);
			
			this.intro_task2_item.renderer.enabled = true;
			this.intro_taskitem2_script.PlayAnim("none");
		}
		else
		{
			this.intro_task2_item.renderer.enabled = false;
			this.intro_task2_text.Hide(true);
			this.intro_task2_text.Text = string.Empty;
		}
		// The second icon is placed 3 units below the second text's current y. When the row is
		// hidden, that text keeps its previous position.
		this.intro_task2_item.transform.localPosition = new Vector3(xpos_outro + playeranim_xoffset, this.intro_task2_text.transform.localPosition.y - 3.0f, zpos);
		this.intro_task2_item.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		
		
		// GENERATING OUTRO BUTTON IF NEEDED 
		if (fromTown)
		{
			HideAllOutroCalendar(false);
		}
		else 
		{
			if (gtype == GAMETYPE.SUSHI)
			{
				outro_message.Text = "[#FF0000]" + gTextRef.GetTextRef("TXID_OUTROSUSHI");	
			}
			else
			{
				outro_message.Text = "[#FF0000]" + gTextRef.GetTextRef("TXID_OUTROJUICE");	
			}
			
			
			// The first outro goal's result becomes dayPassed. The second goal's result is ignored
			// here and rechecked in PlayOutroTask2Anim, which can clear dayPassed.
			dayPassed = gSushiLevelDef.generateNewOutroString(0, ref outroTask);
			this.outro_task_text.Text = outroTask;
			this.outro_task_text.transform.localPosition = new Vector3(xpos_outro, ypos, zpos);
			this.outro_task_item.transform.localPosition = new Vector3(xpos_outro + playeranim_xoffset, ypos  + playeranim_yoffset, zpos);
			outro_task_item.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			
			gSushiLevelDef.generateNewOutroString(1, ref outroTask2);
			this.outro_task2_text.Text = outroTask2;
			this.outro_task2_text.transform.localPosition = new Vector3(xpos_outro, ypos + secondary_ypos, zpos);
			
			this.outro_task2_item.transform.localPosition = new Vector3(xpos_outro + playeranim_xoffset, ypos + secondary_ypos + playeranim_yoffset, zpos);
			outro_task2_item.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			
			// Shows the outro page with all of its contents hidden, ready for PlayOutroTaskAnim to
			// reveal them one by one.
			HideAllOutroCalendar(true);
		}
		
		// QUEST SEQUENCE 
		if (!gTownInfo.save_data.hasChest)
		{
			// Without a chest, the quest box is hidden and questFinished stays false. The reveal
			// chains then never reach the quest display sequence.
			this.questBg.renderer.enabled = false;
			this.questChest.renderer.enabled = false;
			
			this.quest_text.Hide(true);
		}
		else
		{
			this.questBg.renderer.enabled = true;
			this.questChest.renderer.enabled = true;
			this.quest_chest_script.PlayAnim("idle");
		 	this.quest_text.Hide(false);
			
			// Captures the quest as it stands before AdvanceQuest can move on to the next quest.
			gTownInfo.getQuestDesc(gtype, ref prevQuestDesc, ref prevQuestAmount, true);
			
			
			// Each quest type id from 0 to 9 maps to one tracked item per game. Its tracked count,
			// cast to int, and the current level are passed to AdvanceQuest. Any other id leaves
			// questFinished false.
			int current_quest = gTownInfo.GetCurrentGameQuestTypeId(gtype);
			
			if (gtype == GAMETYPE.SUSHI)
			{
				switch (current_quest)
				{
				case 0:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Clam"), instance.GetCurrentLevel(), true, true);
					break;
				case 1:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Fish"), instance.GetCurrentLevel(), true, true);
					break;
				case 2:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Shrimp"), instance.GetCurrentLevel(), true, true);
					break;
				case 3:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Crab"), instance.GetCurrentLevel(), true, true);
					break;
				case 4:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Lobster"), instance.GetCurrentLevel(), true, true);
					break;
				case 5:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Rice"), instance.GetCurrentLevel(), true, true);
					break;
				case 6:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Salad"), instance.GetCurrentLevel(), true, true);
					break;
				case 7:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Sake"), instance.GetCurrentLevel(), true, true);
					break;
				case 8:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Pie"), instance.GetCurrentLevel(), true, true);
					break;
				case 9:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Ice Cream"), instance.GetCurrentLevel(), true, true);
					break;
				}
			}
			else
			{
				switch (current_quest)
				{
				case 0:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("JuiceOrange"), instance.GetCurrentLevel(), true, true);
					break;
				case 1:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("JuiceStrawberry"), instance.GetCurrentLevel(), true, true);
					break;
				case 2:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("JuiceApple"), instance.GetCurrentLevel(), true, true);
					break;
				case 3:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("JuiceGrape"), instance.GetCurrentLevel(), true, true);
					break;
				case 4:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("JuicePineapple"), instance.GetCurrentLevel(), true, true);
					break;
				case 5:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Chocolate"), instance.GetCurrentLevel(), true, true);
					break;
				case 6:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Cream"), instance.GetCurrentLevel(), true, true);
					break;
				case 7:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Decoration"), instance.GetCurrentLevel(), true, true);
					break;
				case 8:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Candy"), instance.GetCurrentLevel(), true, true);
					break;
				case 9:
					questFinished = gTownInfo.AdvanceQuest(gtype, (int)gTownInfo.GetTrackedItem("Donuts"), instance.GetCurrentLevel(), true, true);
					break;
				}
			}
			
			intro_quest_startId = gTownInfo.GetCurrentGameFirstQuest(gtype);
			
			// If the quest is unfinished, the current quest is shown and the 4-second rotation
			// starts. If it is finished, the captured previous quest stays on screen so
			// DisplayQuestSequence can highlight it.
			if (!questFinished)
			{
				string curr_quest_desc = string.Empty;
				string curr_quest_amount = string.Empty;
				
				gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref curr_quest_desc, ref curr_quest_amount, true);
				
				this.quest_text.Text = curr_quest_desc;
				this.questamount_text.Text = "[#6e5926]" + curr_quest_amount;
				
				StartCoroutine("LoopDisplayIntroQuest");
			}
			else 
			{
				this.quest_text.Text = this.prevQuestDesc;
				this.questamount_text.Text = "[#6e5926]" + this.prevQuestAmount;
			}
		}
		
		store_btn.renderer.enabled = false;
		
		// The continue button is drawn but not clickable. Later steps (EnableIntroButton or
		// DelayIntroShowQuestFromTown) turn its click on.
		intro_continue_btn.renderer.enabled = true;
		EnableContinueButton(false);
		if (!fromTown)
		{
			intro_replay_btn.renderer.enabled = false;
			exit_btn.renderer.enabled = false;
			
			StartCoroutine("PlayOutroTaskAnim");
		}
		else 
		{
			// its from town so you only need to close menu 
			introButton cScript = intro_continue_btn.GetComponent<introButton>();
			// EnableIntroButton sets this back to false, so continue reloads the game once a day
			// has been played.
			cScript.noReloadGame = true;
			
			intro_replay_btn.renderer.enabled = false;
			exit_btn.renderer.enabled = false;
		}
	}
	
	
	/// <summary>
	/// After 0.8 s, reveals the first task with a done or fail animation and registers the next
	/// step as that icon's animation-complete delegate. The next step is, in order of preference:
	/// the second task if there is one; otherwise the stamp for a passed day; otherwise the outro
	/// button, or the quest sequence when questFinished is set.
	/// </summary>
	IEnumerator PlayOutroTaskAnim()
	{
		yield return new WaitForSeconds(0.8f);
		this.outro_task_text.Hide(false);
		SushiLevelDef gSushiLevelDef = SushiLevelDef.instance; 
		
		this.outro_taskitem_script.Hide(false);
		if (dayPassed)
		{
			this.outro_taskitem_script.PlayAnim("done");
		}
		else
		{
			this.outro_taskitem_script.PlayAnim("fail");
		}
		
		if (gSushiLevelDef.hasSecondTask())
		{
			this.outro_taskitem_script.SetAnimCompleteDelegate(PlayOutroTask2Anim);
		}
		else
		{
			if (dayPassed)
			{
				this.outro_taskitem_script.SetAnimCompleteDelegate(PlaceCompleteStamp);
			}
			else 
			{
				if (!questFinished)
				{
					this.outro_taskitem_script.SetAnimCompleteDelegate(EnableOutroButtonDelegate);
				}
				else 
				{
					Debug.Log("Day Failed but Quest Finished  DisplayQuest ");
					this.outro_taskitem_script.SetAnimCompleteDelegate(DisplayQuestDelegate);	
				}
			}
		}
		
		// Stops coroutines started under this name; the body ends right after anyway.
		StopCoroutine("PlayOutroTaskAnim");
	}
	
	/// <summary>
	/// Rechecks the second goal, and a failure clears dayPassed. That cleared value also makes
	/// EnableIntroButton offer replay later. Whether the second row exists is taken from the text
	/// GenerateContent set. An empty row is hidden and the outro button comes after a one-second
	/// delay, skipping the stamp and the quest sequence.
	/// </summary>
	void PlayOutroTask2Anim(SpriteBase sp)
	{
		SushiLevelDef gSushiLevelDef = SushiLevelDef.instance; 
		string taskdesc = string.Empty;
		bool success = false;
		success = gSushiLevelDef.generateNewOutroString(1, ref taskdesc);
		
		if (!success)
		{
			dayPassed = false;
		}
		
		if (this.outro_task2_text.Text == string.Empty)
		{
			this.outro_task2_text.Hide(true);
			this.outro_taskitem2_script.Hide(true);
			StartCoroutine("DelayEnableOutroButton");
		}
		else
		{
			this.outro_task2_text.Hide(false);
			this.outro_taskitem2_script.Hide(false);
			// A successful second task gets the stamp only if the day as a whole still passed.
			// Otherwise it ends like a failure, going to the outro button or to the quest
			// sequence.
			if (success)
			{
				this.outro_taskitem2_script.PlayAnim("done");
				if (dayPassed)
				{
					this.outro_taskitem2_script.SetAnimCompleteDelegate(PlaceCompleteStamp);
				}
				else if (!questFinished)
				{
					this.outro_taskitem2_script.SetAnimCompleteDelegate(EnableOutroButtonDelegate);
				}
				else
				{
					this.outro_taskitem2_script.SetAnimCompleteDelegate(DisplayQuestDelegate);
				}
			}
			else 
			{
				this.outro_taskitem2_script.PlayAnim("fail");
				if (!questFinished)
				{
					this.outro_taskitem2_script.SetAnimCompleteDelegate(EnableOutroButtonDelegate);
				}
				else
				{
					this.outro_taskitem2_script.SetAnimCompleteDelegate(DisplayQuestDelegate);
				}
			}
		}
	}
	
	/// <summary>
	/// Scales the stamp from 1.5 to 1 over 0.6 s with cubicIn easing. The completion callback plays
	/// the stamping sound and then either enables the outro button or starts the quest sequence.
	/// </summary>
	void PlaceCompleteStamp(SpriteBase sp)
	{
		outroStamp.renderer.enabled = true;
		outroStamp.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		
		if (!questFinished)
		{
			AnimateScale.Do(
				outroStamp,
				EZAnimation.ANIM_MODE.FromTo, new Vector3(1.5f, 1.5f, 1f), Vector3.one,
				EZAnimation.cubicIn, .6f
				, 0.0f, null, EnableOutroButtonCallback);
		}
		else 
		{
			AnimateScale.Do(
				outroStamp,
				EZAnimation.ANIM_MODE.FromTo, new Vector3(1.5f, 1.5f, 1f), Vector3.one,
				EZAnimation.cubicIn, .6f
				, 0.0f, null, DisplayQuestCallback );
		}
	}
	
	/// <summary>
	/// Runs after the amount text has scaled back. It stamps the quest box and then, through
	/// ShowQuestRewardCallback, opens the chest. The chest's animation-complete delegate then moves
	/// SushiInit to the OUTRO_QUEST step.
	/// </summary>
	void PlaceQuestStampCallback(EZAnimation anim)
	{
		questStamp.renderer.enabled = true;
		questStamp.transform.localScale = Vector3.one;
		
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("Stamping", 1f);
		
		AnimateScale.Do(
				questStamp,
				EZAnimation.ANIM_MODE.FromTo, new Vector3(1.5f, 1.5f, 1f), Vector3.one,
				EZAnimation.cubicIn, .6f
				, 0.0f, null, ShowQuestRewardCallback);
	}

	public bool IsForceExitActive()
	{
		return force_exit_f;
	}
	
	/// <summary>
	/// True only after EnableOutroButton has run for a passed day, and until setOutroPanelDismissed
	/// or the next GenerateContent clears canClickExit.
	/// </summary>
	public bool isOutroPanelDisplayed()
	{
		if (canClickExit && dayPassed)
		{
			return true;
		}
		
		return false;
	}
	
	public void setOutroPanelDismissed()
	{
		canClickExit = false;	
	}
	
	
	
	/// <summary>
	/// Final step of every outro chain. It makes the exit button visible and clickable and the
	/// outro continue button visible. In story mode it asks the story line, for the active game and
	/// the current level, whether to force a return to town. If so, tearing off the page is blocked
	/// and force_exit_f is set. Only the sushi branch also switches the exit sprite to its DISABLED
	/// animation.
	/// </summary>
	void EnableOutroButton()
	{
		this.canClickExit = true;
		this.exit_btn.renderer.enabled = true;
		EnableExitButton(true);
		// This is the exit button's sprite, used below to switch between the NORMAL and DISABLED
		// animations.
		PackedSprite buttonScript = exit_btn.GetComponent<PackedSprite>();
		outro_continue_btn.renderer.enabled = true;
		
		if (storylinePassed)
		{
			SushiInit gSushiInitScript = SushiInit.instance;
			
			SushiInfo gSushiInfo = SushiInfo.instance;
			
			GameGlobals gTownInfo = GameGlobals.instance; 
			if (gSushiInfo.JuiceGameActive && gTownInfo.currentStoryLine.isForceBackToTown(GAMETYPE.JUICE, gSushiInitScript.GetCurrentLevel()))
			{
				introButton script = (introButton)outro_continue_btn.GetComponent< introButton>();
				script.EnableClick(false);
				
				this.force_exit_f = true; 
				
			}
			else if (!gSushiInfo.JuiceGameActive && gTownInfo.currentStoryLine.isForceBackToTown(GAMETYPE.SUSHI, gSushiInitScript.GetCurrentLevel()) )
			{
				introButton script = (introButton)outro_continue_btn.GetComponent< introButton>();
				script.EnableClick(false);
				
				this.force_exit_f = true; 
				buttonScript.PlayAnim((int)PACKED_SPRITE_ANIM.DISABLED);
			}
			else 
			{
				introButton script = (introButton)outro_continue_btn.GetComponent< introButton>();
				script.EnableClick(true);
				buttonScript.PlayAnim((int)PACKED_SPRITE_ANIM.NORMAL);
			}
		}
		else 
		{
			introButton script = (introButton)outro_continue_btn.GetComponent< introButton>();
			script.EnableClick(true);
			buttonScript.PlayAnim((int)PACKED_SPRITE_ANIM.NORMAL);
		}
		
		
	}
	
	/// <summary>
	/// Waits one second before the outro button appears. It is used when there is no second task
	/// row and by ShowAfterQuestEffects for an unfinished quest.
	/// </summary>
	IEnumerator DelayEnableOutroButton()
	{
		yield return new WaitForSeconds(1.0f);
		
		EnableOutroButton();
		
		StopCoroutine("DelayEnableOutroButton");
	}
	
	void EnableOutroButtonDelegate(SpriteBase sp)
	{
		EnableOutroButton();
	}
	
	/// <summary>
	/// The EZAnimation completion form of EnableOutroButton. It plays the stamping sound as the
	/// stamp finishes scaling down.
	/// </summary>
	void EnableOutroButtonCallback(EZAnimation anim) 
	{
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("Stamping", 1f);
		EnableOutroButton();
	}
	
	void ShowingQuestRewardItemDelegate(SpriteBase sp)
	{
		
		SushiInit gSushiInitScript = SushiInit.instance;
		gSushiInitScript.SetOutroStep(SushiInit.OUTROSEQ.OUTRO_QUEST);
		
		// Clears itself so that later chest animations, such as close in WaitForCharmFly, do not
		// set the outro step again.
		sp.SetAnimCompleteDelegate(null);
	}
	
	/// <summary>
	/// Puts the quest box in front and moves the screen fade to z 1. It then marks the amount text
	/// with a new color tag and color, spawns the effect at its position, and scales it from 1 to
	/// 1.4 over one second with expIn easing before ScaleBackAmountText.
	/// </summary>
	void DisplayQuestSequence()
	{
		MakeQuestZFront(true); // bring in front of screenfade
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth(new Vector3(0f, 0f, 1f));
		
		string currAmount = questamount_text.Text;
		questamount_text.Text = "[#FF0000]" + currAmount;
		
		this.questamount_text.SetColor(new Color(1f, 0f, 0f, 1f));
		
		Instantiate(this.effectPrefab, this.questamount_text.transform.position, Quaternion.identity);
		
		AnimateScale.Do(
				questamountTextObj,
				EZAnimation.ANIM_MODE.FromTo, new Vector3(1f, 1f, 1f), new Vector3(1.4f, 1.4f, 1f),
				EZAnimation.expIn, 1f
				, 0.0f, null, ScaleBackAmountText);
		
	}
	
	void ScaleBackAmountText( EZAnimation anim)
	{
		Debug.Log("- ScaleBackAmountText");
		string currAmount = questamount_text.Text;
		questamount_text.Text = "[#6e5926]" + currAmount;
		// Restores the normal brown before scaling back from 1.4 to 1 with expOut easing, then
		// goes on to the quest stamp.
		this.questamount_text.SetColor(new Color(0.4f, 0.33f, 0.12f, 1f));
		AnimateScale.Do(
				questamountTextObj,
				EZAnimation.ANIM_MODE.FromTo, new Vector3(1.4f, 1.4f, 1f), new Vector3(1f, 1f, 1f),
				EZAnimation.expOut, 1f
				, 0.0f, null, PlaceQuestStampCallback);
	}
	
	/// <summary>
	/// Used after a task icon's animation. It clears the icon's delegate so the sequence is not
	/// started again on that sprite.
	/// </summary>
	void DisplayQuestDelegate(SpriteBase sp)
	{
		sp.SetAnimCompleteDelegate(null);
		DisplayQuestSequence();
	}
	
	/// <summary>
	/// Used after the complete stamp finishes scaling, so the stamp sound plays before the quest
	/// sequence starts.
	/// </summary>
	void DisplayQuestCallback(EZAnimation anim)
	{
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("Stamping", 1f);
		DisplayQuestSequence();
	}
	
	
	
	
	void ShowQuestRewardCallback(EZAnimation anim) 
	{
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("OpenDoor", 1f);
		
		// Opens the chest and registers ShowingQuestRewardItemDelegate to advance the outro step
		// once the open animation completes.
		this.quest_chest_script.PlayAnim("open");
		this.quest_chest_script.SetAnimCompleteDelegate(ShowingQuestRewardItemDelegate);
		
	}
	
	/// <summary>
	/// Starts the tear-off animation and hides the outro continue button. It then either opens the
	/// chest and shows the quest items, or goes straight to enabling the intro buttons.
	/// </summary>
	public void TearOffOutroCalendar()
	{
		Debug.Log("tearoff outro calendar");
		CalendarAnim curr_script = outroCalendar.GetComponent<CalendarAnim>();
		curr_script.StartTearOffAnim();
		
		
		outro_continue_btn.renderer.enabled = false;
		
		
		GameGlobals gTownInfo = GameGlobals.instance;
		if (gTownInfo.save_data.hasChest)
		{
			StartCoroutine("OpenChestThenEnableIntroButton");	
		}
		else 
		{
			StartCoroutine("EnableIntroButton");
		}
		
	}
	
	/// <summary>
	/// Waits 0.5 s, opens the chest, waits 0.5 s, shows the items, then waits 0.8 s. With
	/// EnableIntroButton's own 0.6 s, the buttons appear 2.4 s after the tear-off.
	/// </summary>
	IEnumerator OpenChestThenEnableIntroButton()
	{
		yield return new WaitForSeconds(0.5f);
		this.quest_chest_script.PlayAnim("open");
		
		yield return new WaitForSeconds(0.5f);
		GameGlobals gTownInfo = GameGlobals.instance;
		gTownInfo.DisplayAllQuestItem();
		
		yield return new WaitForSeconds(0.8f);
		
		StartCoroutine("EnableIntroButton");
		
		StopCoroutine("OpenChestThenEnableIntroButton");
	}
	
	/// <summary>
	/// Freeplay always offers continue. In story mode, a lost day disables continue, although it
	/// stays drawn from GenerateContent, and shows replay; a won day hides replay and enables
	/// continue. noReloadGame is reset so continue reloads the game.
	/// </summary>
	IEnumerator EnableIntroButton()
	{
		yield return new WaitForSeconds(0.6f);
		
			
		Debug.Log ("EnableIntroButton " + dayPassed);  
		 
		
		SushiInfo gSushiInfo = SushiInfo.instance;
		
		SushiInit gSushiInit = SushiInit.instance;
		GameGlobals gGameGlobals = GameGlobals.instance;
		
		if (gGameGlobals.GetRandomLevel())
		{
			intro_replay_btn.renderer.enabled = false;
			intro_continue_btn.renderer.enabled = true;
			EnableContinueButton(true);
		}
		else
		{
			if (!dayPassed)
			{
				EnableContinueButton(false);
				intro_replay_btn.renderer.enabled = true;
				EnableReplayButton(true);
			}
			else 
			{
				intro_replay_btn.renderer.enabled = false;
				intro_continue_btn.renderer.enabled = true;
				EnableContinueButton(true);
			}
		}
		
		introButton script = (introButton)intro_continue_btn.GetComponent<introButton>();
		script.noReloadGame = false;
		
		introButton exitscript = (introButton)exit_btn.GetComponent<introButton>();
		exitscript.EnableClick(true);
		
		// The store appears from juice level 2 or sushi level 3. For example, sushi level 2 keeps
		// it hidden and level 3 shows it.
		if ((gSushiInfo.JuiceGameActive && gSushiInit.GetCurrentLevel() >= 2) || (!gSushiInfo.JuiceGameActive && gSushiInit.GetCurrentLevel() >= 3) )
		{
			store_btn.renderer.enabled = true;
			introButton storescript = (introButton)store_btn.GetComponent<introButton>();
			storescript.EnableClick(true);
		}
		else 
		{
			store_btn.renderer.enabled = false;
		}
		
		StopCoroutine("EnableIntroButton");
	}
	
	
	public void BringInPanel(string menu_name)
	{
		this.panel_manager.BringIn(menu_name);
	}
	
	/// <summary>
	/// The entry point from town. It builds the intro-only content, starts the delayed quest reveal
	/// and brings the intro panel in.
	/// </summary>
	public void BringIntroPanel()
	{
		// Checking if this is the first panel 
		this.noPanel = true;
		
		GenerateContent(true);
		StartCoroutine("DelayIntroShowQuestFromTown");
		
		this.panel_manager.BringIn("IntroPanel", UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	/// <summary>
	/// With a chest, the chest opens and the quest items are shown over 1.5 s; without one, it
	/// waits 0.8 s. Continue is made clickable only outside tutorial mode, and exit is always made
	/// visible and clickable. The store uses the same level thresholds as EnableIntroButton.
	/// </summary>
	IEnumerator DelayIntroShowQuestFromTown()
	{
		GameGlobals gTownInfo = GameGlobals.instance;
		
		if (gTownInfo.save_data.hasChest)
		{
			yield return new WaitForSeconds(0.5f);
			this.quest_chest_script.PlayAnim("open");
		
			yield return new WaitForSeconds(0.5f);
			gTownInfo.DisplayAllQuestItem();
		
			yield return new WaitForSeconds(0.5f);
		}
		else 
		{
			yield return new WaitForSeconds(0.8f);
		}
		
		this.intro_continue_btn.renderer.enabled = true;
		if (!SushiTraining.instance.getTutorialMode() )
		{
			EnableContinueButton(true);
		}
		
		exit_btn.renderer.enabled = true;
		introButton exitscript = (introButton)exit_btn.GetComponent<introButton>();
		exitscript.EnableClick(true);
		
		SushiInfo gSushiInfo = SushiInfo.instance;
		SushiInit gSushiInit = SushiInit.instance;
		
		if ((gSushiInfo.JuiceGameActive && gSushiInit.GetCurrentLevel() >= 2) || (!gSushiInfo.JuiceGameActive && gSushiInit.GetCurrentLevel() >= 3) )
		{
			store_btn.renderer.enabled = true;		
			introButton storescript = (introButton)store_btn.GetComponent<introButton>();
			storescript.EnableClick(true);
		}
		else 
		{
			store_btn.renderer.enabled = false;
		}
		
		StopCoroutine("DelayIntroShowQuestFromTown");
	}
	
	/// <summary>
	/// Sets the fade depth and fades out, then brings in the panel. storylinePassed is stored
	/// before GenerateContent(false) starts the reveal chain whose last step, EnableOutroButton,
	/// reads it.
	/// </summary>
	public void BringOutroPanel(bool storylinefinished)
	{
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth(new Vector3(0, 0, 9f));
		
		gScreenFade.FadeOut(0.8f, 0.6f, false, false, false);
		this.panel_manager.BringIn("IntroPanel", UIPanelManager.MENU_DIRECTION.Forwards);
		this.storylinePassed = storylinefinished; 
		GenerateContent(false);
		
		// GenerateContent hid the outro title and message through HideAllOutroCalendar, so they
		// are shown again here.
		outro_title_text.Hide(false);
		outro_message.Hide(false);
	}
	
	/// <summary>
	/// Every 4 s, advances the index 0 to 1 to 2 and back to 0, then shows that quest. For example,
	/// a start of 1 shows quest 2 after 4 s and quest 0 after 8 s. It restarts itself under the
	/// same name, which is why StopQuestDisplay can end the loop by that name.
	/// </summary>
	IEnumerator LoopDisplayIntroQuest()
	{
		yield return new WaitForSeconds(4f);
		
		if (intro_quest_startId < 2)
		{
			intro_quest_startId++;
		}
		else 
		{
			intro_quest_startId = 0;
		}
		
		GameGlobals gTownInfo = GameGlobals.instance;
		
		string questText = string.Empty;
		string amountText = string.Empty;
		
		gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref questText, ref amountText, true);
		
		this.quest_text.Text = questText;
		this.questamount_text.Text = "[#6e5926]" + amountText;
		questamount_text.SetColor(new Color(0.4f, 0.33f, 0.12f, 1f));
		
		StartCoroutine("LoopDisplayIntroQuest");
	}
	
	public void StopQuestDisplay()
	{
		StopCoroutine("LoopDisplayIntroQuest");
	}
	
	public void DismissCurrentPanel()
	{
		this.panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	/// <summary>
	/// Returns the fade to z 9, then either plays the chest-closing step for a finished quest or
	/// enables the outro button after one second.
	/// </summary>
	public void ShowAfterQuestEffects()
	{
		ScreenFade gScreenFade = ScreenFade.instance;
		gScreenFade.SetScreenDepth(new Vector3(0f, 0f, 9f));
		 
		if (questFinished)
		{
			StartCoroutine("WaitForCharmFly");
		}
		else 
		{
			StartCoroutine("DelayEnableOutroButton");
		}
		
		
	} 
	
	/// <summary>
	/// After 0.8 s, closes the chest, hides the quest stamp and spawns the effect at the chest. It
	/// then restarts the quest rotation from index 1 for juice or 0 for sushi.
	/// </summary>
	IEnumerator WaitForCharmFly()
	{
		yield return new WaitForSeconds(0.8f);
		this.quest_chest_script.PlayAnim("close");
		
		this.questStamp.renderer.enabled = false;
		
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("CloseDoor", 1f);
		
		Instantiate(this.effectPrefab, this.questChest.transform.position, Quaternion.identity);
		
		SushiInfo gSushiInfo = SushiInfo.instance;
		
		if (gSushiInfo.JuiceGameActive)
		{
			intro_quest_startId = 1;
		}
		else 
		{
			intro_quest_startId = 0;
		}
		
		GameGlobals gTownInfo = GameGlobals.instance;
		
		string questText = string.Empty;
		string amountText = string.Empty;
		
		gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref questText, ref amountText, true);
		
		this.quest_text.Text = questText;
		this.questamount_text.Text = "[#6e5926]" + amountText;
		questamount_text.SetColor(new Color(0.4f, 0.33f, 0.12f, 1f));
		
		StartCoroutine("LoopDisplayIntroQuest");
				
		StopCoroutine("WaitForCharmFly");
	}
	
	/// <summary>
	/// Toggles the menu button's input and its visibility together.
	/// </summary>
	public void EnableMenuButton(bool flag)
	{
		this.menu_button.controlIsEnabled = flag;
		this.menu_button.Hide(!flag);
	}
	
	/// <summary>
	/// Returns true when the store button's renderer is enabled.
	/// </summary>
	public bool StoreButtonHidden()
	{
		return this.store_btn.renderer.enabled ? true : false;
	}
	
	public void EnableContinueButton(bool flag)
	{
		introButton script = (introButton)this.intro_continue_btn.GetComponent<introButton>();
		script.EnableClick(flag);
	}
	
	public void EnableReplayButton(bool flag)
	{
		introButton script = (introButton)this.intro_replay_btn.GetComponent<introButton>();
		script.EnableClick(flag);
	}
	
	public void EnableExitButton(bool flag)
	{
		introButton script = (introButton)this.exit_btn.GetComponent<introButton>();
		script.EnableClick(flag);
	}
	
	/// <summary>
	/// Affects every introButton in the scene, not only the buttons on this panel.
	/// </summary>
	public void DisableAllButtons()
	{
		introButton[] obj = FindObjectsOfType(typeof(introButton)) as introButton[];
		foreach (introButton o in obj)
		{
			o.EnableClick(false);
		}
	}
}
