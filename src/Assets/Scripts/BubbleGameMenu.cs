/*
 * Builds and sequences the garden game's intro and outro calendar panels. Awake caches the panel's
 * child objects by name. GenerateContent fills the calendar titles, goals, cart stars and quest
 * box, either for an intro opened from town or for an outro after a level. A chain of coroutines,
 * sprite-animation delegates and EZAnimation callbacks then reveals the results and turns buttons
 * on. On the outro path the order is PlayOutroTaskAnim, PlayOutroTask2Anim, then the complete
 * stamp, the outro buttons or the quest display, which ends by setting GardenCamera's DISPLAYQUEST
 * stage. The flags dayPassed, dayPassed2, questFinished and questChestFinished are set in
 * GenerateContent and read by every later step, so GenerateContent must run first.
 */
using UnityEngine;
using System.Collections;

public class BubbleGameMenu : MonoBehaviour
{
	/// <summary>
	/// Set to the last instance whose Awake ran; DisplayQuestSequence and IntroToGameMenu reach the
	/// menu through it rather than through this.
	/// </summary>
	public static BubbleGameMenu instance;
	/// <summary>
	/// Spawned at the quest amount text or at the chest whenever quest progress or a chest reward
	/// is shown.
	/// </summary>
	public GameObject effectPrefab;
	/// <summary>
	/// Set true by BringIntroPanel and reset to false in Awake.
	/// </summary>
	public bool noPanel = false;
	
	/// <summary>
	/// Looked up on the same GameObject; if it is missing, Awake caches nothing and every later
	/// method that dereferences a cached object throws.
	/// </summary>
	private UIPanelManager panel_manager;
	
	//intro part
	private GameObject introPanelObj;
	private GameObject outroPanelObj;
	private UIPanel intro_panel;
	private GameObject  introCalendar;
	private SpriteText intro_title_text;
	private SpriteText intro_message;
	private SpriteText intro_task_text;
	private GameObject intro_task_item;
	private PackedSprite intro_taskitem_script;
	private SpriteText intro_task2_text;
	private GameObject intro_task2_item;
	private PackedSprite intro_taskitem2_script;
	/// <summary>
	/// The five cart-health stars, CarStar_1 to CarStar_5 in order; reGenerateCarText indexes them
	/// by the saved cart health.
	/// </summary>
	private GameObject[] carStar = new GameObject[5];
	private GameObject carSymbol;
	private GameObject intro_continue_btn;
	private GameObject intro_replay_btn;
	
	//outro part
	private GameObject  outroCalendar;
	private GameObject outroPaper;
	private SpriteText outro_title_text;
	private SpriteText outro_message;
	/// <summary>
	/// Colors read from the outro texts in Awake, before any text is set.
	/// </summary>
	private Color outro_message_color;
	private SpriteText outro_task_text;
	private Color outro_task_text_color;
	private GameObject outro_task_item;
	private PackedSprite outro_taskitem_script;
	private SpriteText outro_task2_text;
	private Color outro_task2_text_color;
	private GameObject outro_task2_item;
	private PackedSprite outro_taskitem2_script;
	private GameObject outro_continue_btn;
	private GameObject outroStamp;
	
	private GameObject exit_btn;
	private GameObject store_btn;
	private GameObject cartshop_btn;
	/// <summary>
	/// Base local position of the first task line on either calendar; the second line sits
	/// line_spacing lower, and each task graphic is moved by the two graphics offsets. Example: the
	/// second task graphic lands at x -2.95 - 0.33 = -3.28 and y 1.4 - 0.75 - 0.46 = 0.19.
	/// </summary>
	private float text_x = (-2.95f);
	private float text_y = 1.4f;
	private float text_z = -0.02f;
	private float line_spacing = (-0.75f);
	private float graphicsOffsetX = (-0.33f);
	private float graphicsOffsetY = (-0.46f);  // based on default 22px font
	
	//daily quest
	private GameObject questBg;
	private GameObject questStamp;
	private SpriteText quest_text;
	private GameObject questamountTextObj;
	private SpriteText questamount_text;
	private GameObject questChest;
	private PackedSprite quest_chest_script;
	
	/// <summary>
	/// dayPassed drives the first task's done or fail animation (the money line) and dayPassed2 the
	/// second's; both true makes isDayPassed true.
	/// </summary>
	private bool dayPassed = false;
	private bool dayPassed2 = false;
	/// <summary>
	/// True once EnableOutroButton has run; read through isOutroPanelDisplayed and cleared by
	/// setOutroPanelDismissed or GenerateContent.
	/// </summary>
	private bool canClickExit = false;
	
	//game in menu button
	private GameObject gamepause_btn;
	
	//quest advance;
	private string prevQuestDesc = string.Empty;
	private string prevQuestAmount = string.Empty;
	/// <summary>
	/// Index cycled 0, 1, 2 by LoopDisplayIntroQuest and cast to GAMETYPE when asking GameGlobals
	/// for a quest description.
	/// </summary>
	private int intro_quest_startId = 0;
	/// <summary>
	/// questFinished holds AdvanceQuest's result; questChestFinished marks a chest gained in this
	/// level. Together they choose which reveal branch runs after the outro animations.
	/// </summary>
	private bool questFinished = false;
	private bool questChestFinished = false;
	
	/// <summary>
	/// Wait before EnableIntroButton runs; TearOffOutroCalendar sets it to 1.0 s when the level-6
	/// quest box appears, otherwise to 0.6 s.
	/// </summary>
	private float introButtonEnableInterval = 0.3f;
	
	/// <summary>
	/// Caches the hierarchy once. Each FindChild result is dereferenced with .gameObject, so a
	/// missing child throws here rather than leaving a field null; the null checks only guard the
	/// blocks below them.
	/// </summary>
	void Awake()
	{
		instance = this;
		panel_manager = this.gameObject.GetComponent<UIPanelManager>();
		
		if(panel_manager != null)
		{
			//intro part
			introPanelObj = panel_manager.transform.FindChild("IntroPanel").gameObject;
				
			if(introPanelObj)
			{
				intro_panel = introPanelObj.GetComponent<UIPanel>();
			}
			
			if(intro_panel != null)
			{
				//calendar
				introCalendar = intro_panel.transform.FindChild("CalendarIntro").gameObject;  //for garden
				if(introCalendar)
				{
					intro_title_text = introCalendar.transform.FindChild("TitleText").gameObject.GetComponent<SpriteText>();
					intro_message = introCalendar.transform.FindChild("Message").gameObject.GetComponent<SpriteText>();
					intro_task_text = introCalendar.transform.FindChild("TaskText").gameObject.GetComponent<SpriteText>();
					intro_task_item = introCalendar.transform.FindChild("TaskGraphics").gameObject;
					intro_taskitem_script = intro_task_item.GetComponent<PackedSprite>();
					// First intro task graphic starts on its money animation; GenerateContent
					// switches it to none.
					intro_taskitem_script.PlayAnim("money");
					
					intro_task2_text = introCalendar.transform.FindChild("Task2Text").gameObject.GetComponent<SpriteText>();
					intro_task2_item = introCalendar.transform.FindChild("Task2Graphics").gameObject;
					intro_taskitem2_script = intro_task2_item.GetComponent<PackedSprite>();
											
					carSymbol = introCalendar.transform.FindChild("CarSymbol").gameObject;
					carStar[0] = introCalendar.transform.FindChild("CarStar_1").gameObject;
					carStar[1] = introCalendar.transform.FindChild("CarStar_2").gameObject;
					carStar[2] = introCalendar.transform.FindChild("CarStar_3").gameObject;
					carStar[3] = introCalendar.transform.FindChild("CarStar_4").gameObject;
					carStar[4] = introCalendar.transform.FindChild("CarStar_5").gameObject;
					
					intro_continue_btn = introCalendar.transform.FindChild("BtnContinue").gameObject;
					intro_replay_btn = introCalendar.transform.FindChild("BtnReplay").gameObject;
				}
				
				//outro calendar
				outroCalendar = intro_panel.transform.FindChild("CalendarOutro").gameObject;
				if(outroCalendar)
				{
					outroPaper = outroCalendar.transform.FindChild("CalendarPaper").gameObject;
					outro_title_text = outroCalendar.transform.FindChild("TitleText").gameObject.GetComponent<SpriteText>();
					outro_message = outroCalendar.transform.FindChild("Message").gameObject.GetComponent<SpriteText>();
					outro_message_color = outro_message.Color;
					outro_task_text = outroCalendar.transform.FindChild("TaskText").gameObject.GetComponent<SpriteText>();
					outro_task_item = outroCalendar.transform.FindChild("TaskGraphics").gameObject;
					outro_taskitem_script = outro_task_item.GetComponent<PackedSprite>();
					outro_task_text_color = outro_task_text.Color;
					
					outro_task2_text = outroCalendar.transform.FindChild("Task2Text").gameObject.GetComponent<SpriteText>();
					outro_task2_text_color = outro_task2_text.Color;
					outro_task2_item = outroCalendar.transform.FindChild("Task2Graphics").gameObject;
					outro_taskitem2_script = outro_task2_item.GetComponent<PackedSprite>();
					
					outroStamp = outroCalendar.transform.FindChild("Stamp").gameObject;
					
				}
				
				// The outro continue button, quest box and exit and store buttons hang directly
				// under the intro panel, not under either calendar, so the intro and outro views
				// share them.
				outro_continue_btn = intro_panel.transform.FindChild("outroContinue").gameObject;
				
				questChest = intro_panel.transform.FindChild("QuestSymbol").gameObject;
				quest_chest_script = questChest.GetComponent<PackedSprite>();
				
				questBg = intro_panel.transform.FindChild("QuestBg").gameObject;
				questStamp = questBg.transform.FindChild("QuestStamp").gameObject;
				quest_text = questBg.transform.FindChild("QuestText").gameObject.GetComponent<SpriteText>();
				questamountTextObj = questBg.transform.FindChild("QuestAmount").gameObject;
				questamount_text = questamountTextObj.GetComponent<SpriteText>();
				
				exit_btn = intro_panel.transform.FindChild("BtnExit").gameObject;
				store_btn = intro_panel.transform.FindChild("BtnStore").gameObject;
				cartshop_btn = intro_panel.transform.FindChild("BtnCartStore").gameObject;
			}
			
			//Menu part
			GameObject menu1 = panel_manager.transform.FindChild("MenuPanel1").gameObject;
			//game menu
			if(menu1)
			{
				gamepause_btn = menu1.transform.FindChild("MenuButton").gameObject;
			}
		}
		
		// Clears the flags so a newly loaded menu starts with the outro exit not clickable.
		noPanel = false;
		canClickExit = false;
	}
	
	/// <summary>
	/// Hides every outro text, task graphic and the stamp. With hidePage true the paper, calendar
	/// and continue button stay rendered and the continue button is made unclickable; with false
	/// those renderers turn off and continue becomes clickable. GenerateContent passes false from
	/// town and true for an outro, whose items PlayOutroTaskAnim reveals later.
	/// </summary>
	private void HideAllOutroCalendar(bool hidePage)
	{
		outro_title_text.Hide(true);
		outro_message.Hide(true);
		outro_task_text.Hide(true);
		outro_taskitem_script.Hide(true);
		outro_task2_text.Hide(true);
		outro_taskitem2_script.Hide(true);
		outro_continue_btn.renderer.enabled = hidePage;
		introButton outrobtnscript = outro_continue_btn.GetComponent<introButton>();
		outrobtnscript.EnableClick(!hidePage);
		outroStamp.renderer.enabled = false;
		
		outroPaper.renderer.enabled = hidePage;
		outroCalendar.renderer.enabled = hidePage;
	}
	
	/// <summary>
	/// Moves the quest chest and background to z -3.2, past the -3.0 depth DisplayQuestSequence
	/// gives the screen fade; false puts them back at -0.35 and -0.5. x and y are kept.
	/// </summary>
	public void MakeQuestZFront(bool befront)
	{
		if(befront)
		{
			questChest.transform.localPosition = new Vector3(questChest.transform.localPosition.x,questChest.transform.localPosition.y,-3.2f);
			questBg.transform.localPosition = new Vector3(questBg.transform.localPosition.x,questBg.transform.localPosition.y,-3.2f);
		}
		else
		{
			questChest.transform.localPosition = new Vector3(questChest.transform.localPosition.x,questChest.transform.localPosition.y,-0.35f);
			questBg.transform.localPosition = new Vector3(questBg.transform.localPosition.x,questBg.transform.localPosition.y,-0.5f);			
		}
	}
	
	public bool isOutroPanelDisplayed()
	{
		return canClickExit;
	}
	
	/// <summary>
	/// True only when both goals passed.
	/// </summary>
	public bool isDayPassed()
	{
		if(dayPassed && dayPassed2)
			return true;
		
		return false;
	}
	
	public void setOutroPanelDismissed()
	{
		canClickExit = false;
	}
	
	/// <summary>
	/// On level 5, once this level has yielded the chest but the save data does not record it yet,
	/// swaps the intro's story-chest goal line for the level's normal bonus text.
	/// </summary>
	public void updateGoalAfterJustGetChest()
	{
		GameGlobals gTownInfo = GameGlobals.instance;
		if(GardenCamera.levelData.bubbleLevel == 5 && !gTownInfo.save_data.hasChest && GardenCamera.levelData.hasChest)
		{
			TextRef gTextRef = TextRef.instance;
			intro_task2_text.Text = "[#9e5353]" + gTextRef.GetTextRef("TXID_GOALS") + GardenCamera.myCurLevelDef.bBubbleBonus[0].GetBonusText(false) + ".\n";
			Debug.Log("updateGoalAfterJustGetChest() for level="+GardenCamera.levelData.bubbleLevel+" set intro_task2"+intro_task2_text.Text);
		}
	}
	
	/// <summary>
	/// Rebuilds both calendars. fromTown true prepares only the intro for the current level; false
	/// prepares the outro for the level just played and the intro for the day that follows. Shared
	/// flags and quest strings are reset first because the later animation chain reads them.
	/// </summary>
	public void GenerateContent(bool fromTown)
	{
		dayPassed = false;
		dayPassed2 = false;
		questFinished = false;
		questChestFinished = false;
		prevQuestDesc = string.Empty;
		prevQuestAmount = string.Empty;
		canClickExit = false;
		// level starts as the level just played; titles show level+1, so level 0 reads as day 1.
		int level = GardenCamera.levelData.bubbleLevel;	
		
		questamount_text.SetColor(new Color(0.4f,0.33f,0.12f,1f));//orange text color
		quest_text.Text = string.Empty;
		questamount_text.Text = string.Empty;
		
		GameGlobals gTownInfo = GameGlobals.instance;
		TextRef gTextRef = TextRef.instance;
				
		cartshop_btn.renderer.enabled = false;
		questStamp.renderer.enabled = false;
				
		intro_replay_btn.renderer.enabled = false;
		
		if(fromTown)
		{
			// From town there is no result to judge, so both goals count as passed and isDayPassed
			// stays true while this content is shown.
			dayPassed = true;
			dayPassed2 = true;
			
			HideAllOutroCalendar(false);
		}
		else
		{
			//check if day passed
			GameObject gamecamera = GameObject.FindWithTag("MainCamera");			
			GardenCamera gardenCam = gamecamera.GetComponent<GardenCamera>();
			// Fills both goal flags through ref from the main camera's GardenCamera.
			gardenCam.isLevelPassed(ref dayPassed,ref dayPassed2);
		}
		
		if(fromTown)
		{
			if(level >= 30)
			{
				intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			else if(level == 29)
			{
				intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			else
			{
				intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
		}
		else
		{
			//before level++
			CalendarAnim cAnim = outroCalendar.GetComponent<CalendarAnim>();
			cAnim.ResetCalendar(1.0f);
			
			if(level >= 30)
			{
				outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			else if(level == 29)
			{
				outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			else
			{
				outro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			
			//after level++
			if((isDayPassed() && level < 30) || level >= 30)
				level++;
			
			if(level >= 30)
			{
				intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			else if(level == 29)
			{
				intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
			else
			{
				intro_title_text.Text = gTextRef.GetTextRef("TXID_DAY") + "  "+(level+1) ;
			}
		}
		
		if(!fromTown)
		{
			// The outro's first line shows money made; it is hidden here and shown by
			// PlayOutroTaskAnim after 0.8 s.
			outro_task_text.transform.localPosition = new Vector3(text_x,text_y,text_z);
			if(dayPassed)
			{
				outro_message.Text = "[#FF0000]"+gTextRef.GetTextRef("TXID_OUTROBUBBLE_DONE");
			}
			else
			{
				outro_message.Text = "[#FF0000]"+gTextRef.GetTextRef("TXID_OUTROBUBBLE_FAIL");
			}
			
			outro_task_text.Text = "[#9e5353]"+gTextRef.GetTextRef("TXID_EARN")+"ed [#FF0000]$"+GardenCamera.myLevelMoneyMade;
			outro_task_text.Hide(true);
			
			outro_task_item.transform.localPosition = new Vector3( (text_x+graphicsOffsetX),(text_y+graphicsOffsetY),text_z);
		
			outro_task2_text.transform.localPosition = new Vector3(text_x,(text_y+line_spacing),text_z);
			outro_task2_text.Text = "[#9e5353]";
			// On level 5 before the chest is owned, the second goal is the story chest instead of
			// the first bubble bonus.
			if(GardenCamera.levelData.bubbleLevel == 5)
			{
				if(!gTownInfo.save_data.hasChest)
					outro_task2_text.Text += gTextRef.GetTextRef("TXID_STORY_CHEST")+".\n";
				else
					outro_task2_text.Text += GardenCamera.myCurLevelDef.bBubbleBonus[0].GetBonusText(true)+".\n";
			}
			else
				outro_task2_text.Text += GardenCamera.myCurLevelDef.bBubbleBonus[0].GetBonusText(true)+".\n";
			
			outro_task2_item.transform.localPosition = new Vector3( (text_x+graphicsOffsetX),(outro_task2_text.transform.localPosition.y+graphicsOffsetY),text_z);
			
			// Keeps the outro page rendered while its items stay hidden for the reveal chain.
			HideAllOutroCalendar(true);
		}
		
		//setup level goals
		if(fromTown)
		{
			// From town the current level is set up directly.
			GardenCamera.myCurLevelDef.SetupLevel(level);
		}
		else
		{
			// Matches the increment above: a passed day below 30 yields at most 30 and any level
			// of 30 or more becomes over 30, so SetupLevel runs exactly when level was advanced. A
			// failed day below 30 keeps the current definition for a replay.
			if((isDayPassed() && level <= 30) || level > 30)
				GardenCamera.myCurLevelDef.SetupLevel(level);
		}
		
		//intro information
		intro_message.Text = "[#9e5353]"+gTextRef.GetTextRef(GardenCamera.myCurLevelDef.title);
		
		intro_task_text.transform.localPosition = new Vector3(text_x,text_y,text_z);
		intro_task_text.Text = "[#9e5353]" + gTextRef.GetTextRef("TXID_GOALS")+gTextRef.GetTextRef("TXID_EARN")+" [#FF0000]$"+GardenCamera.myCurLevelDef.bMoneyGoal;
		
		intro_task_item.transform.localPosition = new Vector3( (text_x+graphicsOffsetX),(text_y+graphicsOffsetY),text_z);
		intro_taskitem_script.PlayAnim("none");
		
		intro_task2_text.Hide(false);
		intro_task2_text.transform.localPosition = new Vector3(text_x,(text_y+line_spacing),text_z);
		intro_task2_text.Text = "[#9e5353]"+gTextRef.GetTextRef("TXID_GOALS");
		// Here the check uses the definition's levelId, where the outro checked
		// levelData.bubbleLevel.
		if(GardenCamera.myCurLevelDef.levelId == 5)
		{
			if(!gTownInfo.save_data.hasChest)
				intro_task2_text.Text += gTextRef.GetTextRef("TXID_STORY_CHEST")+".\n";
			else
				intro_task2_text.Text += GardenCamera.myCurLevelDef.bBubbleBonus[0].GetBonusText(false)+".\n";
		}
		else
			intro_task2_text.Text +=GardenCamera.myCurLevelDef.bBubbleBonus[0].GetBonusText(false)+".\n";
		
		intro_task2_item.transform.localPosition = new Vector3( (text_x+graphicsOffsetX),(intro_task2_text.transform.localPosition.y+graphicsOffsetY),text_z);
		intro_taskitem2_script.PlayAnim("none");
		
		if(fromTown)
		{
			reGenerateCarText(true);
			reEnableCartShopBtn(fromTown);
			
			// The cart store tutorial starts after 1 s when the cart is below full health and that
			// tutorial has not been seen.
			if(!gTownInfo.save_data.introCartStore && GardenCamera.levelData.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH)
			{
				StartCoroutine("DelayEnableCartStoreTutorial");
			}
		}
		else
		{
			reGenerateCarText(false);
		}
		
		//show/hide store item
		if(fromTown && GardenCamera.levelData.bubbleLevel >= 3)
		{
			store_btn.renderer.enabled = true;
			introButton storescript = store_btn.GetComponent<introButton>();
			if(!gTownInfo.save_data.introCartStore && GardenCamera.levelData.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH)
			{
				storescript.EnableClick(false);
			}
			else
			{
				storescript.EnableClick(true);
			}
			
			if(GardenCamera.levelData.bubbleLevel == 3 && !gTownInfo.save_data.introBubbleStore)
			{
				StartCoroutine("DelayEnableStoreTutorial");
			}
		}
		
		
		
		//show/hide quest
		if( (GardenCamera.levelData.bubbleLevel < 5) || 
		    (GardenCamera.levelData.bubbleLevel == 5 && fromTown)
			)
		{
			if(!gTownInfo.save_data.hasChest)
			{
				questBg.renderer.enabled = false;
				questChest.renderer.enabled = false;
				quest_text.Hide(true);
				questamount_text.Hide(true);
			}
			else
			{
				questBg.renderer.enabled = true;
				questChest.renderer.enabled = true;
				quest_text.Hide(false);
				questamount_text.Hide(false);
				gTownInfo.getQuestDesc(GAMETYPE.GARDEN, ref prevQuestDesc, ref prevQuestAmount, true);
				quest_text.Text = prevQuestDesc;
				questamount_text.Text = "[#6e5926]"+prevQuestAmount;
			}
		}
		else
		{
			// Otherwise, an outro on level 5 or any visit from level 6 up, the quest is advanced
			// with this level's results.
			int currentMode = gTownInfo.GetCurrentGameQuestTypeId(GAMETYPE.GARDEN);
			questChestFinished = false;
			
			if(!gTownInfo.save_data.hasChest)
			{
				// Chest just gained: the box stays hidden, both finished flags are set so the
				// reveal goes straight to the chest stage, and the quest is advanced with a count
				// of 0.
				if(GardenCamera.levelData.hasChest)
				{
					questBg.renderer.enabled = false;
					questChest.renderer.enabled = false;
					questChestFinished = true;
					questFinished = true;
					gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, 0, GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
					gTownInfo.getQuestDesc(GAMETYPE.GARDEN, ref prevQuestDesc, ref prevQuestAmount, true);
				}
				else
				{
					questBg.renderer.enabled = false;
					questChest.renderer.enabled = false;
					quest_text.Hide(true);
					questamount_text.Hide(true);
					//nothing to do
				}
			}
			else
			{
				questBg.renderer.enabled = true;
				questChest.renderer.enabled = true;
				quest_chest_script.PlayAnim("idle");
				gTownInfo.getQuestDesc(GAMETYPE.GARDEN, ref prevQuestDesc, ref prevQuestAmount, true);
				
				// currentMode picks the tracked item counted toward the quest, 0 Apple through 6
				// Spiders; any other value leaves questFinished false.
				if(currentMode == 0)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Apple"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
				else if(currentMode == 1)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Strawberry"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
				else if(currentMode == 2)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Orange"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
				else if(currentMode == 3)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Grape"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
				else if(currentMode == 4)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Pineapple"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
				else if(currentMode == 5)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Honey"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
				else if(currentMode == 6)
				{
					questFinished = gTownInfo.AdvanceQuest(GAMETYPE.GARDEN, (int)gTownInfo.GetTrackedItem("Spiders"), GardenCamera.levelData.bubbleLevel, true, GardenCamera.levelData.hasChest);
				}
			}
			
			// With the chest owned, an unfinished quest shows the current game's first quest and,
			// once the third town quest's id is above 1, rotates through quests; a finished one
			// shows the text read before AdvanceQuest.
			if(gTownInfo.save_data.hasChest)
			{
				quest_chest_script.SetColor(Color.white);
				intro_quest_startId = gTownInfo.GetCurrentGameFirstQuest(GAMETYPE.GARDEN);
				if(GardenCamera.levelData.bubbleLevel >= 5)
				{
					if(!questFinished)
					{
						string questText = string.Empty;
						string amountText = string.Empty;
						gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref questText, ref amountText, true);
						quest_text.Text = questText;
						questamount_text.Text = "[#6e5926]"+amountText;
						
						if(gTownInfo.save_data.townQuests[2].id > 1)
						{
							StartCoroutine("LoopDisplayIntroQuest");
						}
					}
					else
					{
						quest_text.Text = prevQuestDesc;
						questamount_text.Text = "[#6e5926]"+prevQuestAmount;
					}
				}
			}
		}
		
		// Outro: the intro buttons stay hidden until the reveal chain and the tear-off enable
		// them.
		if(!fromTown)
		{
			exit_btn.renderer.enabled = false;
			store_btn.renderer.enabled = false;
			intro_continue_btn.renderer.enabled = false;
			intro_replay_btn.renderer.enabled = false;	
			StartCoroutine("PlayOutroTaskAnim");
		}
		else
		{
			intro_replay_btn.renderer.enabled = false;
			canClickExit = false;
			// From town the exit is clickable at once; canClickExit stays false because it marks
			// only the outro state.
			exit_btn.renderer.enabled = true;
			introButton exitscript = exit_btn.GetComponent<introButton>();
			exitscript.EnableClick(true);

			//only store exist
			if(GardenCamera.levelData.bubbleLevel >= 3)
			{
				// Where a store exists, any object tagged TutorialPanel is slid off screen.
				GameObject guide = GameObject.FindGameObjectWithTag("TutorialPanel");
				if(guide)
				{
					TutorialPanel scriptGuide = guide.GetComponent<TutorialPanel>();
					scriptGuide.SlideToOffscreen();
				}
			}
			else
			{
				store_btn.renderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Shows or hides all five stars, then sets each look from the saved cart health: look 0 for
	/// the first cartHealth stars and look 1 for the rest up to MAX_CARTHEALTH. Example with a
	/// maximum of 5 and health 3: 0, 0, 0, 1, 1. Health 0 sets all to 1; any other value, such as
	/// full health, sets all to 0.
	/// </summary>
	public void reGenerateCarText(bool shown)
	{
		int i = 0;
		
		for(i=0;i<5;i++)
		{
			carStar[i].renderer.enabled = shown;
		}
		if(!shown)
			return;
		
		GameGlobals gTownInfo = GameGlobals.instance;
		if(gTownInfo.save_data.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH && gTownInfo.save_data.cartHealth > 0)
		{
			for(i=0;i<gTownInfo.save_data.cartHealth;i++)
			{
				starButton starscript = carStar[i].GetComponent<starButton>();
				starscript.SetButtonLook(0, 0);
			}
			for(i=gTownInfo.save_data.cartHealth; i < BUBBLE_GLOBAL.MAX_CARTHEALTH; i++)
			{
				starButton starscript = carStar[i].GetComponent<starButton>();
				starscript.SetButtonLook(1, 0);
			}
		}
		else if(gTownInfo.save_data.cartHealth == 0)
		{
			for(i=0;i<5;i++)
			{
				starButton starscript = carStar[i].GetComponent<starButton>();
				starscript.SetButtonLook(1, 0);	
			}
		}
		else
		{
			for(i=0;i<5;i++)
			{
				starButton starscript = carStar[i].GetComponent<starButton>();
				starscript.SetButtonLook(0, 0);	
			}
		}
	}
	
	/// <summary>
	/// Shows the cart shop for a damaged or empty cart and decides whether intro continue may be
	/// clicked. hasStoreButton is false while the level-3 store tutorial or, on a damaged cart, the
	/// cart store tutorial is pending, and always false at zero health.
	/// </summary>
	public void reEnableCartShopBtn(bool isFromTown)
	{
		bool hasStoreButton = false;
		GameGlobals gTownInfo = GameGlobals.instance;
		if(gTownInfo.save_data.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH && gTownInfo.save_data.cartHealth > 0)
		{
			cartshop_btn.renderer.enabled = true;
			introButton cartshopscript = cartshop_btn.GetComponent<introButton>();
			cartshopscript.EnableClick(true);
			
			if(GardenCamera.levelData.bubbleLevel == 3 && !gTownInfo.save_data.introBubbleStore)
			{
				hasStoreButton = false;
			}
			else if(!gTownInfo.save_data.introCartStore)
			{
				hasStoreButton = false;
			}
			else
			{
				hasStoreButton = true;
			}
		}
		else if(gTownInfo.save_data.cartHealth == 0)
		{
			cartshop_btn.renderer.enabled = true;
			introButton cartshopscript = cartshop_btn.GetComponent<introButton>();
			PackedSprite cartscript = cartshop_btn.GetComponent<PackedSprite>();
			cartshopscript.EnableClick(true);
			cartscript.PlayAnim(3);
			
			hasStoreButton = false;
		}
		else
		{
			cartshop_btn.renderer.enabled = false;
			
			if(GardenCamera.levelData.bubbleLevel == 3 && !gTownInfo.save_data.introBubbleStore)
			{
				hasStoreButton = false;
			}else
			{
				hasStoreButton = true;
			}
		}
		
		// After an outro up to level 30, continue appears only when both goals passed and nothing
		// blocks it, otherwise replay replaces it. Beyond 30 or from town, continue always shows
		// and is clickable when hasStoreButton is true.
		if(!isFromTown)
		{
			if(GardenCamera.levelData.bubbleLevel <= 30)
			{
				if(dayPassed && dayPassed2 && hasStoreButton)
				{
					EnableIntroContinueButton(true, true);
					EnableReplayButton(false);
				}
				else
				{
					EnableReplayButton(true);
					EnableIntroContinueButton(false, false);
				}
			}
			else
			{
				EnableIntroContinueButton(true, hasStoreButton);
			}
		}
		else
		{
			EnableIntroContinueButton(true, hasStoreButton);
		}
	}
	
	/// <summary>
	/// First reveal step: after 0.8 s shows the money line, plays done or fail by dayPassed, and
	/// hands off to PlayOutroTask2Anim when that animation completes.
	/// </summary>
	private IEnumerator PlayOutroTaskAnim()
	{
		yield return new WaitForSeconds(0.8f);
		outro_task_text.Hide(false);
		outro_taskitem_script.Hide(false);
		if(dayPassed)
		{
			outro_taskitem_script.PlayAnim("done");
		}
		else
		{
			outro_taskitem_script.PlayAnim("fail");
		}
		outro_taskitem_script.SetAnimCompleteDelegate(PlayOutroTask2Anim);
		
		StopCoroutine("PlayOutroTaskAnim");
	}
	
	/// <summary>
	/// Second reveal step, by dayPassed2. On completion both goals passed leads to the stamp, no
	/// finished quest to the outro buttons, and a finished quest to the quest display.
	/// </summary>
	private void PlayOutroTask2Anim(SpriteBase sp)
	{
		outro_task2_text.Hide(false);
		outro_taskitem2_script.Hide(false);
		if(dayPassed2)
		{
			outro_taskitem2_script.PlayAnim("done");
		}
		else
		{
			outro_taskitem2_script.PlayAnim("fail");
		}
		if(dayPassed && dayPassed2)
			outro_taskitem2_script.SetAnimCompleteDelegate(PlaceCompleteStamp);
		else if(!questFinished)
			outro_taskitem2_script.SetAnimCompleteDelegate(EnableOutroButtonDelegate);
		else
			outro_taskitem2_script.SetAnimCompleteDelegate(DisplayQuestDelegate);
	}
	
	/// <summary>
	/// Starts the stamp at scale 1.5 and animates its scale for 0.6 s; the callback plays the
	/// stamping sound, then enables the outro buttons or moves on to the quest display.
	/// </summary>
	private void PlaceCompleteStamp(SpriteBase sp)
	{
		//show and bounce the complete stamp on the calendar
		outroStamp.renderer.enabled = true;
		
		outroStamp.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		
		if(!questFinished)
			AnimateScale.Do(outroStamp,EZAnimation.ANIM_MODE.By,new Vector3(1.5f,1.5f,1f),Vector3.one,EZAnimation.cubicIn,0.6f,0.0f,null,EnableOutroButtonCallback);
		else
			AnimateScale.Do(outroStamp,EZAnimation.ANIM_MODE.By,new Vector3(1.5f,1.5f,1f),Vector3.one,EZAnimation.cubicIn,0.6f,0.0f,null,DisplayQuestCallback);
	}
	
	/// <summary>
	/// Follows the amount-text pop: shows the quest stamp with its sound, animates its scale, then
	/// opens the chest in ShowQuestRewardCallback.
	/// </summary>
	private void PlaceQuestStampCallback(EZAnimation anim)
	{
		//show and bounce the complete stamp on the calendar
		questStamp.renderer.enabled = true;
		questStamp.transform.localScale = new Vector3(1.4f,1.4f,1);
		GameAudio gAudio = GameAudio.instance;
		gAudio.Play2DSound("Stamping",1.0f);
		AnimateScale.Do(questStamp,EZAnimation.ANIM_MODE.By,new Vector3(1.4f,1.4f,1f),new Vector3(0.9f,0.9f,1f),EZAnimation.cubicIn,0.6f,0.0f,null,ShowQuestRewardCallback);
	}
	
	/// <summary>
	/// Last outro step: marks the outro as clickable and enables exit. A failed day, or a passed
	/// day the story line does not send back to town, enables outro continue. When the story line
	/// does force a return, continue is shown but unclickable and, below level 29, a tutorial
	/// message and an arrow point at exit.
	/// </summary>
	private void EnableOutroButton()
	{
		canClickExit = true;
		exit_btn.renderer.enabled = true;
		introButton exitscript = exit_btn.GetComponent<introButton>();
		PackedSprite exitscript2 = exit_btn.GetComponent<PackedSprite>();
		exitscript.EnableClick(true);
		GameGlobals gTownInfo = GameGlobals.instance;
		
		if(isDayPassed())
		{
			if(!gTownInfo.currentStoryLine.isForceBackToTown(GAMETYPE.GARDEN, GardenCamera.levelData.bubbleLevel))
			{
				EnableOutroContinueButton(true);
				store_btn.renderer.enabled = false;
				exitscript2.PlayAnim(0);
			}
			else
			{
				outro_continue_btn.renderer.enabled = true;
				introButton outrobtnscript = outro_continue_btn.GetComponent<introButton>();
				outrobtnscript.EnableClick(false);
				
				GameObject gamecamera = GameObject.FindWithTag("MainCamera");			
				GardenCamera gardenCam = gamecamera.GetComponent<GardenCamera>();
				if(GardenCamera.levelData.bubbleLevel < 29)
				{
					gardenCam.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, "TXID_TITLE_EXITGARDEN", "TXID_TEXT_EXITGARDEN",false, false, 1, -4,false);
				}
				gardenCam.EnableTutorialArrow(exit_btn, new Vector3(0,0.4f,0));
				exitscript2.PlayAnim(3);
			}
		}
		else
		{
			EnableOutroContinueButton(true);
			store_btn.renderer.enabled = false;
			exitscript2.PlayAnim(0);
		}
	}
	
	/// <summary>
	/// One-second delay before the outro buttons, used by ShowAfterQuestEffects.
	/// </summary>
	private IEnumerator DelayEnableOutroButton()
	{
		yield return new WaitForSeconds(1.0f);
		EnableOutroButton();
		StopCoroutine("DelayEnableOutroButton");
	}
	
	private void EnableOutroButtonDelegate(SpriteBase sp)
	{
		EnableOutroButton();
	}
	
	/// <summary>
	/// EZAnimation form of the outro-button step; adds the stamping sound for the complete stamp.
	/// </summary>
	private void EnableOutroButtonCallback(EZAnimation anim)
	{
		GameAudio gAudio = GameAudio.instance;
		gAudio.Play2DSound("Stamping",1.0f);
		EnableOutroButton();
	}
	
	/// <summary>
	/// Runs when the chest's open animation ends: moves GardenCamera to DISPLAYQUEST and clears the
	/// delegate so later chest animations do not repeat it.
	/// </summary>
	private void ShowingQuestRewardItemDelegate(SpriteBase sp)
	{
		GardenCamera.myGameStage = GardenCamera.STAGE.DISPLAYQUEST;
		sp.SetAnimCompleteDelegate(null);
	}
	
	/// <summary>
	/// Puts the screen fade at z -3.0 with the quest box ahead of it, hides the in-game menu
	/// button, recolors the new amount, spawns the effect and scales the amount text;
	/// ScaleBackAmountText follows.
	/// </summary>
	private void DisplayQuestSequence()
	{
		ScreenFade sFade = ScreenFade.instance;
		sFade.SetScreenDepth(new Vector3(0f, 0f, -3.0f));
		
		MakeQuestZFront(true);
		
		//hide game pause button while displaying quest
		BubbleGameMenu bGameMenuScript = BubbleGameMenu.instance;
		bGameMenuScript.EnableGameExitButton(false);
		
		questamount_text.Text = "[#FF0000]"+prevQuestAmount;
		Instantiate(effectPrefab, questamount_text.transform.position, Quaternion.identity);
		AnimateScale.Do(questamountTextObj,EZAnimation.ANIM_MODE.By,new Vector3(0.6f,0.6f,1f),new Vector3(1f,1f,1f),EZAnimation.expIn,1.0f,0.0f,null,ScaleBackAmountText);
	}
	
	private void ScaleBackAmountText(EZAnimation anim)
	{
		AnimateScale.Do(questamountTextObj,EZAnimation.ANIM_MODE.By,new Vector3(1f,1f,1f),new Vector3(0.6f,0.6f,1f),EZAnimation.expOut,1.0f,0.0f,null,PlaceQuestStampCallback);
	}
	
	/// <summary>
	/// Entry for a day that was not fully passed while a quest finished. Clears the delegate first
	/// so the second task graphic does not trigger it again; a chest just gained skips the amount
	/// pop and goes straight to DISPLAYQUEST.
	/// </summary>
	private void DisplayQuestDelegate(SpriteBase sp)
	{
		sp.SetAnimCompleteDelegate(null);
		if(questChestFinished)
		{
			//go straight to show the chest
			ScreenFade sFade = ScreenFade.instance;
			sFade.SetScreenDepth(new Vector3(0f, 0f, -3.0f));
			GardenCamera.myGameStage = GardenCamera.STAGE.DISPLAYQUEST;
		}
		else
		{	
			DisplayQuestSequence();
		}
	}
	
	/// <summary>
	/// Same branching as DisplayQuestDelegate, reached after the complete stamp on a passed day,
	/// with the stamping sound.
	/// </summary>
	private void DisplayQuestCallback(EZAnimation anim)
	{
		GameAudio gAudio = GameAudio.instance;
		gAudio.Play2DSound("Stamping",1.0f);
		if(questChestFinished)
		{
			//go straight to show the chest
			ScreenFade sFade = ScreenFade.instance;
			sFade.SetScreenDepth(new Vector3(0f, 0f, -3.0f));
			GardenCamera.myGameStage = GardenCamera.STAGE.DISPLAYQUEST;
		}
		else
		{	
			DisplayQuestSequence();
		}
	}
	
	private void ShowQuestRewardCallback(EZAnimation anim)
	{
		GameAudio gAudio = GameAudio.instance;
		gAudio.Play2DSound("OpenDoor",1.0f);
		quest_chest_script.PlayAnim("open");
		quest_chest_script.SetAnimCompleteDelegate(ShowingQuestRewardItemDelegate);
	}
	
	/// <summary>
	/// Leaves the outro for the next day's intro: starts the tear-off animation and schedules
	/// EnableIntroButton. On level 6 with the chest the quest box reappears with the current garden
	/// quest and an effect, and the wait grows to 1 s.
	/// </summary>
	public void TearOffOutroCalendar()
	{
		outro_continue_btn.renderer.enabled = false;
		
		CalendarAnim cAnim = outroCalendar.GetComponent<CalendarAnim>();
		cAnim.StartTearOffAnim();
		
		GameGlobals gTownInfo = GameGlobals.instance;
		
		if(GardenCamera.levelData.bubbleLevel == 6 && gTownInfo.save_data.hasChest)
		{
			questBg.renderer.enabled = true;
			questChest.renderer.enabled = true;
			quest_text.Hide(false);
			string qdesc = string.Empty;
			string qamount = string.Empty;
			gTownInfo.getQuestDesc(GAMETYPE.GARDEN, ref qdesc, ref qamount, true);
			quest_text.Text = qdesc;
			questamount_text.Text = "[#6e5926]"+qamount;
			
			introButtonEnableInterval = 1.0f;
			Instantiate(effectPrefab, questChest.transform.position, Quaternion.identity);
		}
		else
		{
			introButtonEnableInterval = 0.6f;
		}
		
		// Once the third town quest's id is above 1, the chest also opens 0.5 s before the intro
		// buttons.
		if(gTownInfo.save_data.hasChest && gTownInfo.save_data.townQuests[2].id > 1)
		{
			//only ocqasionally player seeing this
			StartCoroutine("OpenChestThenEnableIntroButton");
		}
		else
		{
			StartCoroutine("EnableIntroButton");
		}
	}
	
	private IEnumerator OpenChestThenEnableIntroButton()
	{
		yield return new WaitForSeconds(0.5f);
		quest_chest_script.PlayAnim("open");
		StartCoroutine("EnableIntroButton");
		StopCoroutine("OpenChestThenEnableIntroButton");
	}
	
	/// <summary>
	/// Sets up the intro after the tear-off: reEnableCartShopBtn first, then exit, store and cart
	/// shop. allowContinue blocks continue while the level-3 store tutorial, or the cart store
	/// tutorial on a damaged cart, is pending. The last branches read levelData cart health and
	/// overwrite the continue state reEnableCartShopBtn set.
	/// </summary>
	private IEnumerator EnableIntroButton()
	{
		yield return new WaitForSeconds(introButtonEnableInterval);
		reEnableCartShopBtn(false);
		
		//consider unlock
		introButton exitscript = exit_btn.GetComponent<introButton>();
		exitscript.EnableClick(true);
		bool allowContinue = false;
		
		GameGlobals gTownInfo = GameGlobals.instance;
		if(GardenCamera.levelData.bubbleLevel >= 3)
		{
			if(GardenCamera.levelData.bubbleLevel == 3 && !gTownInfo.save_data.introBubbleStore)
			{
				allowContinue = false;
			}else if(!gTownInfo.save_data.introCartStore && GardenCamera.levelData.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH)
			{
				allowContinue = false;
			}else
			{
				allowContinue = true;
			}
			store_btn.renderer.enabled = true;
			introButton storescript = store_btn.GetComponent<introButton>();
			
			if(!gTownInfo.save_data.introCartStore && GardenCamera.levelData.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH)
			{
				storescript.EnableClick(false);
			}
			else
			{
				storescript.EnableClick(true);
			}
			
			// EnterStoreTutorial also makes continue unclickable while its message is up.
			if( (GardenCamera.levelData.bubbleLevel == 3 && !gTownInfo.save_data.introBubbleStore))
			{
				EnterStoreTutorial(store_btn, "TXID_TITLE_BUBBLESTORE","TXID_INFO_BUBBLESTORE");
			}
			
		}
		else
		{
			allowContinue = true;
		}

		reGenerateCarText(true);
		if(GardenCamera.levelData.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH && GardenCamera.levelData.cartHealth > 0)
		{
			introButton cartshopscript = cartshop_btn.GetComponent<introButton>();
			PackedSprite cartscript = cartshop_btn.GetComponent<PackedSprite>();
			cartshopscript.EnableClick(true);
			cartscript.PlayAnim(3);
			
			if(!gTownInfo.save_data.introCartStore)
			{
				EnterStoreTutorial(cartshop_btn, "TXID_TITLE_CARTSTORE","TXID_INFO_CARTSTORE");
			}
			if(dayPassed && dayPassed2)
			{
				EnableIntroContinueButton(true, allowContinue);
				EnableReplayButton(false);
			}
			else
			{
				EnableReplayButton(true);
				EnableIntroContinueButton(false, false);
			}
		}
		else if(GardenCamera.levelData.cartHealth == 0)
		{
			EnableIntroContinueButton(true, false);
			EnableReplayButton(false);
		}
		else if(dayPassed && dayPassed2)
		{
			EnableIntroContinueButton(true, allowContinue);
			EnableReplayButton(false);
		}
		else
		{
			EnableReplayButton(true);
			EnableIntroContinueButton(false, false);
		}
		
		StopCoroutine("EnableIntroButton");
	}
	
	public void BringInPanel(string menu_name)
	{
		panel_manager.BringIn(menu_name);
	}
	
	/// <summary>
	/// Runs 1 s after an intro from town on level 3 whose bubble store tutorial is unseen.
	/// </summary>
	private IEnumerator DelayEnableStoreTutorial()
	{
		yield return new WaitForSeconds(1.0f);
		EnterStoreTutorial(store_btn, "TXID_TITLE_BUBBLESTORE","TXID_INFO_BUBBLESTORE");
		StopCoroutine("DelayEnableStoreTutorial");
	}
	
	private IEnumerator DelayEnableCartStoreTutorial()
	{
		yield return new WaitForSeconds(1.0f);
		EnterStoreTutorial(cartshop_btn, "TXID_TITLE_CARTSTORE","TXID_INFO_CARTSTORE");
		StopCoroutine("DelayEnableCartStoreTutorial");
	}
	
	/// <summary>
	/// From-town entry: builds intro content, starts the delayed continue setup and brings in the
	/// panel.
	/// </summary>
	public void BringIntroPanel()
	{
		noPanel = true;
		GenerateContent(true);
		StartCoroutine("DelayIntroShowQuestFromTown");
		panel_manager.BringIn("IntroPanel", UIPanelManager.MENU_DIRECTION.Auto);
	}
	
	/// <summary>
	/// After 0.8 s chooses whether continue is clickable; at zero cart health it is left as
	/// GenerateContent set it, shown but unclickable.
	/// </summary>
	private IEnumerator DelayIntroShowQuestFromTown()
	{
		GameGlobals gTownInfo = GameGlobals.instance;
		
		yield return new WaitForSeconds(0.8f);
		
		if(GardenCamera.levelData.cartHealth > 0)
		{
			if(GardenCamera.levelData.bubbleLevel == 3 && !gTownInfo.save_data.introBubbleStore)
			{
				EnableIntroContinueButton(true, false);
			}
			else if(GardenCamera.levelData.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH && !gTownInfo.save_data.introCartStore)
			{
				EnableIntroContinueButton(true, false);
			}else
			{
				EnableIntroContinueButton(true, true);
			}
		}
		
		StopCoroutine("DelayIntroShowQuestFromTown");
	}
	
	/// <summary>
	/// After a level: sets the screen fade depth to z 1.0, fades, brings in the panel and builds
	/// outro content. Title and message are unhidden after GenerateContent because
	/// HideAllOutroCalendar hid them.
	/// </summary>
	public void BringOutroPanel()
	{
		ScreenFade sFade = ScreenFade.instance;
		sFade.SetScreenDepth(new Vector3(0f, 0f, 1.0f));
		sFade.FadeOut(0.8f,0.6f,false,false,false);
		panel_manager.BringIn("IntroPanel", UIPanelManager.MENU_DIRECTION.Auto);
		GenerateContent(false);
		outro_title_text.Hide(false);
		outro_message.Hide(false);
	}
	
	/// <summary>
	/// Every 4 s moves intro_quest_startId through 0, 1, 2 and back to 0, shows that quest, then
	/// restarts itself by name, so it runs until StopQuestDisplay or IntroToGameMenu stops it.
	/// Example: from 2 it shows 0, then 1, then 2.
	/// </summary>
	private IEnumerator LoopDisplayIntroQuest()
	{
		yield return new WaitForSeconds(4.0f);
		
		if(intro_quest_startId < 2)
			intro_quest_startId++;
		else
			intro_quest_startId = 0;
		
		GameGlobals gTownInfo = GameGlobals.instance;
		
		string questText = string.Empty;
		string amountText = string.Empty;
		gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref questText, ref amountText, true);
		quest_text.Text = questText;
		questamount_text.Text = "[#6e5926]"+amountText;
		
		StartCoroutine("LoopDisplayIntroQuest");
	}
	
	/// <summary>
	/// Makes continue unclickable and asks GardenCamera for a tutorial message with an arrow placed
	/// just above the target button.
	/// </summary>
	private void EnterStoreTutorial(GameObject obj, string titleKey, string textKey)
	{
		EnableIntroContinueButton(true, false);
		
		GameObject gamecamera = GameObject.FindWithTag("MainCamera");
		GardenCamera gardenCam = gamecamera.GetComponent<GardenCamera>();
		gardenCam.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE, titleKey, textKey, false, false, 0, -9f,false);
		gardenCam.EnableTutorialArrow(obj, new Vector3(-0.3f,0.4f,-1));
	}
	
	
	public void StopQuestDisplay()
	{
		StopCoroutine("LoopDisplayIntroQuest");
	}
	
	/// <summary>
	/// Stops the quest rotation, disables every introButton found and brings in MenuPanel1.
	/// </summary>
	public void IntroToGameMenu()
	{
		StopCoroutine("LoopDisplayIntroQuest");
		BubbleGameMenu bGameMenu = BubbleGameMenu.instance;
		bGameMenu.DisableAllButtons();
		panel_manager.BringIn("MenuPanel1", UIPanelManager.MENU_DIRECTION.Auto);
	}
	
	public void DismissCurrentPanel()
	{
		panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
	}
	
	/// <summary>
	/// Puts the screen fade back at z 1.0 and finishes the quest reveal. A chest just gained shows
	/// the quest box with an effect at quest index 2, rotating only beyond level 5, and the outro
	/// buttons follow after 1 s. A finished quest goes through WaitForCharmFly; otherwise only the
	/// delayed outro buttons remain.
	/// </summary>
	public void ShowAfterQuestEffects()
	{
		ScreenFade sFade = ScreenFade.instance;
		sFade.SetScreenDepth(new Vector3(0f, 0f, 1.0f));
		
		if(questChestFinished)
		{
			StartCoroutine("DelayEnableOutroButton");
			Instantiate(effectPrefab, questChest.transform.position, Quaternion.identity);
			questBg.renderer.enabled = true;
			questChest.renderer.enabled = true;
			quest_text.Hide(false);
			questamount_text.Hide(false);
			
			PackedSprite chestscript = questChest.GetComponent<PackedSprite>();
			chestscript.SetColor(Color.white);
			intro_quest_startId = 2;

			GameGlobals gTownInfo = GameGlobals.instance;
			
			string questText = string.Empty;
			string amountText = string.Empty;
			gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref questText, ref amountText, true);
			quest_text.Text = questText;
			questamount_text.Text = "[#6e5926]"+amountText;
			
			if(GardenCamera.levelData.bubbleLevel > 5)
			{
				StartCoroutine("LoopDisplayIntroQuest");
			}
		}
		else if(questFinished)
		{			
			StartCoroutine("WaitForCharmFly");
		}
		else
		{
			StartCoroutine("DelayEnableOutroButton");
		}
	}
	
	/// <summary>
	/// After 0.8 s closes the chest, hides the quest stamp, shows quest index 2, enables the outro
	/// buttons and starts the rotation.
	/// </summary>
	private IEnumerator WaitForCharmFly()
	{
		yield return new WaitForSeconds(0.8f);
		quest_chest_script.PlayAnim("close");
		questStamp.renderer.enabled = false;
		
		GameAudio gGameAudio = GameAudio.instance;
		gGameAudio.Play2DSound("CloseDoor",1.0f);
		Instantiate(effectPrefab, questChest.transform.position, Quaternion.identity);
		intro_quest_startId = 2;
		
		GameGlobals gTownInfo = GameGlobals.instance;
		
		string questText = string.Empty;
		string amountText = string.Empty;
		gTownInfo.getQuestDesc((GAMETYPE)intro_quest_startId, ref questText, ref amountText, true);
		quest_text.Text = questText;
		questamount_text.Text = "[#6e5926]"+amountText;
		
		EnableOutroButton();
		
		StartCoroutine("LoopDisplayIntroQuest");
		StopCoroutine("WaitForCharmFly");
	}
	
	/// <summary>
	/// show sets visibility and flag sets clickability separately, so continue can be visible yet
	/// unclickable.
	/// </summary>
	public void EnableIntroContinueButton(bool show, bool flag)
	{
		intro_continue_btn.renderer.enabled = show;
		introButton continuescript = intro_continue_btn.GetComponent<introButton>();
		continuescript.EnableClick(flag);
	}
	
	/// <summary>
	/// Restores the intro after leaving a store, reading cart health from save data again. Continue
	/// is clickable beyond level 30 or when both goals passed; otherwise replay shows and continue
	/// is unclickable. Zero health keeps continue unclickable, and the store stays unclickable
	/// while the cart store tutorial is unseen on a damaged or empty cart.
	/// </summary>
	public void ReEnableIntroButtonFromExitStore()
	{
		Debug.Log("ReEnableIntroButtonFromExitStore "+GardenCamera.levelData.bubbleLevel);
		reGenerateCarText(true);
		
		bool turnOnPlayButton = false;
		if(GardenCamera.levelData.bubbleLevel > 30)
		{
			turnOnPlayButton = true;
		}
		else if(dayPassed && dayPassed2)
		{
			turnOnPlayButton = true;
		}
		else
		{
			turnOnPlayButton = false;
		}
		
		GameGlobals gTownInfo = GameGlobals.instance;
		if(gTownInfo.save_data.cartHealth < BUBBLE_GLOBAL.MAX_CARTHEALTH && gTownInfo.save_data.cartHealth > 0)
		{
			if(!gTownInfo.save_data.introCartStore)
			{
				introButton gstoreButtonScript = store_btn.GetComponent<introButton>();
				gstoreButtonScript.EnableClick(false);
			}
			cartshop_btn.renderer.enabled = true;
			introButton cartshopscript = cartshop_btn.GetComponent<introButton>();
			cartshopscript.EnableClick(true);
			
			//continue
			if(turnOnPlayButton)
			{
				intro_replay_btn.renderer.enabled = false;
				EnableIntroContinueButton(true, true);
			}
			else
			{
				intro_replay_btn.renderer.enabled = true;
				EnableIntroContinueButton(true, false);
			}
		}
		else if(gTownInfo.save_data.cartHealth == 0)
		{
			if(!gTownInfo.save_data.introCartStore)
			{
				introButton gstoreButtonScript = store_btn.GetComponent<introButton>();
				gstoreButtonScript.EnableClick(false);
			}
			cartshop_btn.renderer.enabled = true;
			introButton cartshopscript = cartshop_btn.GetComponent<introButton>();
			cartshopscript.EnableClick(true);
			PackedSprite cartscript = cartshop_btn.GetComponent<PackedSprite>();
			cartscript.PlayAnim(3);
			
			EnableIntroContinueButton(true, false);
		}else
		{
			cartshop_btn.renderer.enabled = false;
			introButton gstoreButtonScript = store_btn.GetComponent<introButton>();
			gstoreButtonScript.EnableClick(true);
			
			if(turnOnPlayButton)
			{
				intro_replay_btn.renderer.enabled = false;
				EnableIntroContinueButton(true, true);
			}
			else
			{
				intro_replay_btn.renderer.enabled = true;
				EnableIntroContinueButton(true, false);
			}
		}
	}
	
	/// <summary>
	/// false only makes the button unclickable; it leaves the renderer as it was.
	/// </summary>
	public void EnableOutroContinueButton(bool flag)
	{
		if(flag)
			outro_continue_btn.renderer.enabled = true;
		
		introButton outrobtnscript = outro_continue_btn.GetComponent<introButton>();
		outrobtnscript.EnableClick(flag);
	}
	
	public void EnableReplayButton(bool flag)
	{
		intro_replay_btn.renderer.enabled = flag;
		introButton replaybtn = intro_replay_btn.GetComponent<introButton>();
		replaybtn.EnableClick(flag);
	}
	
	/// <summary>
	/// Toggles the in-game menu button's renderer and its UIButton control together.
	/// </summary>
	public void EnableGameExitButton(bool flag)
	{
		gamepause_btn.renderer.enabled = flag;
		UIButton gameexitscript = gamepause_btn.GetComponent<UIButton>();
		gameexitscript.controlIsEnabled = flag;
	}
	
	/// <summary>
	/// Disables every active introButton in the scene, not only this panel's.
	/// </summary>
	public void DisableAllButtons()
	{
		introButton[] buttons = FindObjectsOfType(typeof(introButton)) as introButton[];
        foreach(introButton button in buttons)
            button.EnableClick(false);
	}
}
