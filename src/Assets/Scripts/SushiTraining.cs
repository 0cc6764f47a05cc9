/*
 * Runs the in-game tutorial for the sushi and juice games as ordered tables of steps, checked once
 * per frame. Each step pairs an init callback with a process callback. The init callback waits for
 * a game state, shows a panel and usually points an arrow. The process callback then waits for the
 * player's action and hides the panel. Update walks the table for the active game and stops at the
 * first current-level step that is not yet finished, so those steps run strictly in order; level
 * -1 steps are tried on any level and block only once started. Completion flags are loaded by
 * table index from GameGlobals in Awake and written back for level -1 steps by
 * UpdateTrainingFlags, while the static callbacks pass the chosen customer, chair, chef, processor
 * and food name between steps through the static instance.
 */
using System;
using UnityEngine;

/// <summary>
/// Scene component whose Awake stores itself in the static instance field. Every step callback is
/// static and reaches this component's fields only through that field, so all of them depend on
/// Awake having run before Update first walks a table.
/// </summary>
public class SushiTraining : MonoBehaviour {
	
    /// <summary>
    /// One tutorial step: the level it belongs to, its start gates (time and delay), the control
    /// sets to apply when it starts and when it finishes, the panel to show, and its two callbacks.
    /// The table entry itself is passed to ProcessTrainInfo each frame, so its progress flags and
    /// delay countdown persist across frames.
    /// </summary>
    public class TRAINDEF
    {
        /// <summary>
        /// Builds a step from table values. The progress flags are not parameters, so every step
        /// starts neither initialised nor completed until Awake loads its saved completed flag.
        /// </summary>
        public TRAINDEF(
        int p_level,
        int p_time,
        int p_delay,
        bool p_input,
        int p_controls,
        int p_post_controls,
        InitTraining p_init_training,
        ProcessTraining p_process_training, 
        string p_display_name)
        {
            level = p_level;
            time = p_time;
            delay = p_delay;
            input = p_input;
            controls = p_controls;
            post_controls = p_post_controls;
            // completed is overwritten in Awake from the flag saved under this entry's table
            // index.
            initialised = false;
            completed = false;
            init_training = p_init_training;
            process_training = p_process_training;
            display_name = p_display_name;
        }

        /// <summary>
        /// Level on which the step may run, compared with SushiInit's current level. -1 marks a
        /// step that ProcessTrainInfo tries on any level, and such a step skips the time and delay
        /// gates.
        /// </summary>
        public int level;
        /// <summary>
        /// Minimum value of Update's day-length-minus-day-time figure before a current-level step
        /// can start. Every entry in both tables uses 0 here.
        /// </summary>
        public int time;
        /// <summary>
        /// Countdown, in the units returned by GlobalData.getClockTicks, that a current-level step
        /// waits before its init is tried. ProcessTrainInfo lowers it in place and clamps it at 0.
        /// </summary>
        public int delay;
        /// <summary>
        /// Passed straight to ActivatePanel along with display_name whenever the step shows its
        /// panel.
        /// </summary>
        public bool input;
        /// <summary>
        /// Control set given to SushiControls.SetActiveControls when init succeeds.
        /// </summary>
        public int controls;
        /// <summary>
        /// Control set given to SetActiveControls when the process callback reports the step
        /// finished.
        /// </summary>
        public int post_controls;
        /// <summary>
        /// Set once init returns true. From then on only process_training is called for this step.
        /// </summary>
        public bool initialised;
        /// <summary>
        /// Set when process_training returns true. It is loaded from GameGlobals and, for level -1
        /// steps only, saved back there by table index.
        /// </summary>
        public bool completed;
        /// <summary>
        /// Called on each eligible frame until it returns true. It checks whether the game is in
        /// the right state, then shows the panel and places the arrow.
        /// </summary>
        public InitTraining init_training;
        /// <summary>
        /// Called on each eligible frame after init succeeded, until it returns true, usually once
        /// the player has done what the panel asks.
        /// </summary>
        public ProcessTraining process_training;
        /// <summary>
        /// Name of the panel that SushiTrainingMenus shows and hides. FindJuiceTrainingData looks
        /// steps up by it, and InitTrainingTopping branches on it.
        /// </summary>
        public string display_name;
    };

    /// <summary>
    /// Both callback kinds receive the step itself, so one method can serve several entries. They
    /// return true to move the step forward: for init, true means started; for process, true means
    /// finished.
    /// </summary>
    public delegate bool InitTraining(TRAINDEF def);
    public delegate bool ProcessTraining(TRAINDEF def);

    /// <summary>
    /// Set in Awake. The static callbacks read and write the per-scene fields below through it.
    /// </summary>
    public static SushiTraining instance = null;

	/// <summary>
	/// Raised and lowered by most steps while a panel is up. Store steps 2 to 4 start and finish
	/// only while it is true, so they depend on InitStoreTraining1 having set it.
	/// </summary>
	private bool tutorialMode = false;
    /// <summary>
    /// Last step whose init succeeded. ProcessTrainInfo sets it, and nothing here clears it on
    /// completion, so it can still refer to a finished step.
    /// </summary>
    private TRAINDEF active_training = null;
    /// <summary>
    /// Customer picked by the first step of a multi-step lesson (Toppings1, Toaster1 or Blender1).
    /// The following steps read it to find dishes and the menu to point at, and the closing step
    /// sets it back to null.
    /// </summary>
    private SushiCustomer topping_customer = null;
    /// <summary>
    /// Chef chosen by InitTrainingSideEmpty; set back to null when that step completes.
    /// </summary>
    private SushiChef training_chef = null;
    /// <summary>
    /// Chair pointed at during the seating lessons. InitSushiSeatCustomer and InitTrainingChairs
    /// set it, and their process callbacks clear it once someone sits.
    /// </summary>
    private SushiChair training_chair = null;
    /// <summary>
    /// Processor found by InitTrainingToaster2 or InitTrainingBlender3. The later process callbacks
    /// and InitTrainingBlender4 test it for being in use and finished.
    /// </summary>
    private JuiceProcess training_process = null;
    /// <summary>
    /// Set through SetToasterUsed and read by WasToasterUsed. Nothing here resets it, so once set
    /// it stays true for this component's lifetime.
    /// </summary>
    private bool toaster_used = false;
    /// <summary>
    /// Same pattern as toaster_used, set by SetBlenderUsed and read by WasBlenderUsed.
    /// </summary>
    private bool blender_used = false;
    /// <summary>
    /// Static, so it outlives this component. InitTrainingSides stores the seated customer it is
    /// examining here, and InitTrainingSides2 points at that customer's menu.
    /// </summary>
    private static SushiCustomer sides_customer = null;
    /// <summary>
    /// True while the side-empty or first preparation lesson waits on the chef. Their init sets it
    /// and their process callback clears it; IsEmptyTrainingActive exposes it.
    /// </summary>
    private static bool empty_training = false;
    /// <summary>
    /// True from a successful InitTrainingTea1 until ProcTrainingTea4 finishes; read through
    /// IsTeaTrainingActive.
    /// </summary>
    private static bool tea_training = false;
    /// <summary>
    /// True while InitTrainingTea1 is being retried and its conditions keep failing. SetTeaTraining
    /// writes it and Awake clears it.
    /// </summary>
    private static bool waiting_for_tea_training = false;

    /// <summary>
    /// Sushi steps in the order Update tries them. ProcessTrainInfo blocks on the first unfinished
    /// current-level step, so the level 0 entries run strictly one after another. Each entry's
    /// index is also the key for its saved completed flag in GameGlobals, so inserting or
    /// reordering entries changes which saved flag each step reads.
    /// </summary>
    private TRAINDEF[] sushi_train_defs = 
    {
        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitStoreTraining1),
            new ProcessTraining(ProcStoreTraining1),
            "TrainingPanelStore1"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitStoreTraining2),
            new ProcessTraining(ProcStoreTraining2),
            "TrainingPanelStore2"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitStoreTraining3),
            new ProcessTraining(ProcStoreTraining3),
            "TrainingPanelStore3"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            127,
            new InitTraining(InitStoreTraining4),
            new ProcessTraining(ProcStoreTraining4),
            "TrainingPanelStore4"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitTrainingPreparation1),
            new ProcessTraining(ProcTrainingPreparation1),
            "TrainingPanelPreparation1"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitTrainingPreparation2),
            new ProcessTraining(ProcTrainingPreparation2),
            "TrainingPanelPreparation2"),

        new TRAINDEF(-1,
            0,
            10,
            false,
            0,
            0,
            new InitTraining(InitTrainingPreparation3),
            new ProcessTraining(ProcTrainingPreparation3),
            "TrainingPanelPreparation3"),

        new TRAINDEF(-1,
            0,
            10,
            false,
            0,
            127,
            new InitTraining(InitTrainingPreparation4),
            new ProcessTraining(ProcTrainingPreparation4),
            "TrainingPanelPreparation4"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            8,
            127,
            new InitTraining(InitTrainingSideEmpty),
            new ProcessTraining(ProcTrainingSideEmpty),
            "TrainingPanelSideEmpty"),

        new TRAINDEF(-1,
            0,
            0,
            true,
            16,
            127,
            new InitTraining(InitTrainingHandsFull),
            new ProcessTraining(ProcTrainingHandsFull),
            "TrainingPanelHandsFull"),

        new TRAINDEF(-1,
            0,
            0,
            true,
            16,
            127,
            new InitTraining(InitTrainingPlatesFull),
            new ProcessTraining(ProcTrainingPlatesFull),
            "TrainingPanelPlatesFull"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitTrainingFountain1),
            new ProcessTraining(ProcTrainingFountain1),
            "TrainingPanelFountain1"),
		
		new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitTrainingBubble),
            new ProcessTraining(ProcTrainingBubble),
            "TrainingPanelBubble"),

        new TRAINDEF(0,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(TestFunction1),
            new ProcessTraining(TestFunction2),
            "TrainingPanel0"),

        new TRAINDEF(0,
            0,
            10,
            true,
            0,
            0,
            new InitTraining(InitTrainingWelcome),
            new ProcessTraining(ProcTrainingWelcome),
            "TrainingPanel1"),

        new TRAINDEF(0,
            0,
            0,
            false,
            3,
            0,
            new InitTraining(InitSushiSeatCustomer),
            new ProcessTraining(ProcSushiSeatCustomer),
            "TrainingPanel2"),

        new TRAINDEF(0,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitSushiThinking),
            new ProcessTraining(ProcSushiThinking),
            "TrainingPanel2a"),

        new TRAINDEF(0,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitSelectFoodItem),
            new ProcessTraining(ProcSelectFoodItem),
            "TrainingPanel3"),

        new TRAINDEF(0,
            0,
            0,
            false,
            16,
            0,
            new InitTraining(InitSelectPlate),
            new ProcessTraining(ProcSelectPlate),
            "TrainingPanel4"),

        new TRAINDEF(0,
            0,
            10,
            false,
            4,
            0,
            new InitTraining(InitDeliverFood),
            new ProcessTraining(ProcDeliverFood),
            "TrainingPanel5"),
            
        new TRAINDEF(0,
            0,
            10,
            false,
            4,
            0,
            new InitTraining(InitCollectTip),
            new ProcessTraining(ProcCollectTip),
            "TrainingPanel6"),
            
        new TRAINDEF(0,
            0,
            10,
            true,
            0,
            127,
            new InitTraining(InitFinishLevel),
            new ProcessTraining(ProcFinishLevel),
            "TrainingPanel7"),

        new TRAINDEF(0,
            0,
            0,
            true,
            0,
            127,
            new InitTraining(InitTrainingTrash),
            new ProcessTraining(ProcTrainingTrash),
            "TrainingPanelTrash"),

        new TRAINDEF(2,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitTrainingSides),
            new ProcessTraining(ProcTrainingSides),
            "TrainingPanelSides"),

        new TRAINDEF(2,
            0,
            0,
            false,
            4,
            127,
            new InitTraining(InitTrainingSides2),
            new ProcessTraining(ProcTrainingSides2),
            "TrainingPanelSides2"),

        new TRAINDEF(3,
            0,
            0,
            true,
            8,
            127,
            new InitTraining(InitTrainingExtraPlate),
            new ProcessTraining(ProcTrainingExtraPlate),
            "TrainingPanelExtraPlate"),

        new TRAINDEF(4,
            0,
            0,
            true,
            0,
            127,
            new InitTraining(InitTrainingWaiter),
            new ProcessTraining(ProcTrainingWaiter),
            "TrainingPanelWaiter"),

        new TRAINDEF(5,
            0,
            10,
            true,
            0,
            127,
            new InitTraining(InitTrainingCombos),
            new ProcessTraining(ProcTrainingCombos),
            "TrainingPanelCombos"),

        new TRAINDEF(5,
            0,
            10,
            true,
            0,
            0,
            new InitTraining(InitTrainingTea1),
            new ProcessTraining(ProcTrainingTea1),
            "TrainingPanelTea1"),

        new TRAINDEF(5,
            0,
            0,
            true,
            8,
            0,
            new InitTraining(InitTrainingTea2),
            new ProcessTraining(ProcTrainingTea2),
            "TrainingPanelTea2"),

        new TRAINDEF(5,
            0,
            0,
            true,
            1,
            0,
            new InitTraining(InitTrainingTea3),
            new ProcessTraining(ProcTrainingTea3),
            "TrainingPanelTea3"),

        new TRAINDEF(5,
            0,
            0,
            true,
            0,
            127,
            new InitTraining(InitTrainingTea4),
            new ProcessTraining(ProcTrainingTea4),
            "TrainingPanelTea4"),

        new TRAINDEF(6,
            0,
            30,
            true,
            3,
            127,
            new InitTraining(InitTrainingChairs),
            new ProcessTraining(ProcTrainingChairs),
            "TrainingPanelChairs"),

        new TRAINDEF(8,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitTrainingDessert),
            new ProcessTraining(ProcTrainingDessert),
            "TrainingPanelDessert"),

        new TRAINDEF(14,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitTrainingChangeTables),
            new ProcessTraining(ProcTrainingChangeTables),
            "TrainingPanelChangeTables"),

        new TRAINDEF(20,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitTrainingColorChange),
            new ProcessTraining(ProcTrainingColorChange),
            "TrainingPanelColorChange"),

        new TRAINDEF(29,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitTrainingEndGame),
            new ProcessTraining(ProcTrainingEndGame),
            "TrainingPanelEndGame"),
    };

    /// <summary>
    /// Juice steps, walked and saved the same way as the sushi table but indexed separately. The
    /// same callback (store, tea, combos, plates-full) can sit at a different index here and carry
    /// a different level, delay or control set than in the sushi table.
    /// </summary>
    private TRAINDEF[] juice_train_defs = 
    {
        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitStoreTraining1),
            new ProcessTraining(ProcStoreTraining1),
            "TrainingPanelStore1"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitStoreTraining2),
            new ProcessTraining(ProcStoreTraining2),
            "TrainingPanelStore2"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitStoreTraining3),
            new ProcessTraining(ProcStoreTraining3),
            "TrainingPanelStore3"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            127,
            new InitTraining(InitStoreTraining4),
            new ProcessTraining(ProcStoreTraining4),
            "TrainingPanelStore4"),

        new TRAINDEF(-1,
            0,
            0,
            true,
            16,
            127,
            new InitTraining(InitTrainingPlatesFull),
            new ProcessTraining(ProcTrainingPlatesFull),
            "TrainingPanelPlatesFull"),

        new TRAINDEF(-1,
            0,
            0,
            false,
            0,
            127,
            new InitTraining(InitCharmTraining),
            new ProcessTraining(ProcCharmTraining),
            "TrainingPanelCharm"),

        new TRAINDEF(0,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(TestFunction1),
            new ProcessTraining(TestFunction2),
            "TrainingPanel0"),

        new TRAINDEF(0,
            0,
            30,
            true,
            0,
            0,
            new InitTraining(InitTrainingWelcome),
            new ProcessTraining(ProcTrainingWelcome),
            "TrainingPanel1"),

        new TRAINDEF(0,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitJuiceSelectFoodItem),
            new ProcessTraining(ProcJuiceSelectFoodItem),
            "TrainingPanel2"),

        new TRAINDEF(0,
            0,
            0,
            false,
            16,
            0,
            new InitTraining(InitJuiceSelectPlate),
            new ProcessTraining(ProcJuiceSelectPlate),
            "TrainingPanel3"),

        new TRAINDEF(0,
            0,
            10,
            false,
            4,
            0,
            new InitTraining(InitJuiceDeliverFood),
            new ProcessTraining(ProcJuiceDeliverFood),
            "TrainingPanel4"),
            
        new TRAINDEF(0,
            0,
            10,
            false,
            4,
            0,
            new InitTraining(InitJuiceCollectTip),
            new ProcessTraining(ProcJuiceCollectTip),
            "TrainingPanel5"),
            
        new TRAINDEF(0,
            0,
            10,
            true,
            0,
            127,
            new InitTraining(InitFinishLevel),
            new ProcessTraining(ProcFinishLevel),
            "TrainingPanel6"),

        new TRAINDEF(0,
            0,
            0,
            true,
            0,
            127,
            new InitTraining(InitJuiceTrainingTrash),
            new ProcessTraining(ProcJuiceTrainingTrash),
            "TrainingPanelTrash"),

        new TRAINDEF(3,
            0,
            30,
            true,
            0,
            0,
            new InitTraining(InitTrainingTea1),
            new ProcessTraining(ProcTrainingTea1),
            "TrainingPanelTea1"),

        new TRAINDEF(3,
            0,
            30,
            true,
            8,
            0,
            new InitTraining(InitTrainingTea2),
            new ProcessTraining(ProcTrainingTea2),
            "TrainingPanelTea2"),

        new TRAINDEF(3,
            0,
            30,
            true,
            1,
            0,
            new InitTraining(InitTrainingTea3),
            new ProcessTraining(ProcTrainingTea3),
            "TrainingPanelTea3"),

        new TRAINDEF(3,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitTrainingTea4),
            new ProcessTraining(ProcTrainingTea4),
            "TrainingPanelTea4"),

        new TRAINDEF(4,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitTrainingCombos),
            new ProcessTraining(ProcTrainingCombos),
            "TrainingPanelCombos"),

        new TRAINDEF(5,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitTrainingToppings1),
            new ProcessTraining(ProcTrainingToppings1),
            "TrainingPanelToppings1"),

        new TRAINDEF(5,
            0,
            0,
            false,
            16,
            0,
            new InitTraining(InitTrainingToppings2),
            new ProcessTraining(ProcTrainingToppings2),
            "TrainingPanelToppings2"),

        new TRAINDEF(5,
            0,
            20,
            false,
            8,
            0,
            new InitTraining(InitTrainingToppings3),
            new ProcessTraining(ProcTrainingToppings3),
            "TrainingPanelToppings3"),

        new TRAINDEF(5,
            0,
            0,
            false,
            4,
            127,
            new InitTraining(InitTrainingToppings4),
            new ProcessTraining(ProcTrainingToppings4),
            "TrainingPanelToppings4"),

        new TRAINDEF(6,
            0,
            0,
            true,
            0,
            127,
            new InitTraining(InitTrainingTopping),
            new ProcessTraining(ProcTrainingTopping),
            "TrainingPanelToppings1b"),

        new TRAINDEF(7,
            0,
            0,
            true,
            0,
            127,
            new InitTraining(InitTrainingTopping),
            new ProcessTraining(ProcTrainingTopping),
            "TrainingPanelToppings1c"),

        new TRAINDEF(9,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitJuiceTrainingDonuts),
            new ProcessTraining(ProcJuiceTrainingDonuts),
            "TrainingPanelDonuts"),

        new TRAINDEF(10,
            0,
            30,
            true,
            0,
            127,
            new InitTraining(InitJuiceTrainingCandy),
            new ProcessTraining(ProcJuiceTrainingCandy),
            "TrainingPanelCandy"),

        new TRAINDEF(13,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitTrainingToaster1),
            new ProcessTraining(ProcTrainingToaster1),
            "TrainingPanelToaster1"),

        new TRAINDEF(13,
            0,
            0,
            false,
            64,
            127,
            new InitTraining(InitTrainingToaster2),
            new ProcessTraining(ProcTrainingToaster2),
            "TrainingPanelToaster2"),

        new TRAINDEF(16,
            0,
            0,
            false,
            8,
            0,
            new InitTraining(InitTrainingBlender1),
            new ProcessTraining(ProcTrainingBlender1),
            "TrainingPanelBlender1"),

        new TRAINDEF(16,
            0,
            0,
            false,
            16,
            0,
            new InitTraining(InitTrainingBlender2),
            new ProcessTraining(ProcTrainingBlender2),
            "TrainingPanelBlender2"),

        new TRAINDEF(16,
            0,
            20,
            false,
            64,
            0,
            new InitTraining(InitTrainingBlender3),
            new ProcessTraining(ProcTrainingBlender3),
            "TrainingPanelBlender3"),

        new TRAINDEF(16,
            0,
            0,
            false,
            64,
            127,
            new InitTraining(InitTrainingBlender4),
            new ProcessTraining(ProcTrainingBlender4),
            "TrainingPanelBlender4"),

        new TRAINDEF(16,
            0,
            0,
            false,
            4,
            127,
            new InitTraining(InitTrainingBlender5),
            new ProcessTraining(ProcTrainingBlender5),
            "TrainingPanelBlender5"),

        new TRAINDEF(29,
            0,
            0,
            false,
            0,
            0,
            new InitTraining(InitTrainingEndGame),
            new ProcessTraining(ProcTrainingEndGame),
            "TrainingPanelEndGame"),
    };

    /// <summary>
    /// Name of the dish or topping the current lesson is about. The preparation, side, topping,
    /// toaster and blender steps set it and use it to find the counter or food item to point at.
    /// </summary>
    private string food_name = string.Empty;

    /// <summary>
    /// Runs before Update. It publishes the instance and copies each step's saved completed flag,
    /// so steps finished in an earlier session are skipped from the first frame.
    /// </summary>
    void Awake()
    {
        GameGlobals data = GameGlobals.instance;

        // Must be set before any callback runs, because every callback reaches shared state
        // through instance.
        instance = this;

        // Flags are read by table index, so a step moved within the table picks up the flag saved
        // for its new position.
        for (int i = 0; i < sushi_train_defs.Length; i++)
            sushi_train_defs[i].completed = data.GetSushiTrainingComplete(i);

        for (int i = 0; i < juice_train_defs.Length; i++)
            juice_train_defs[i].completed = data.GetJuiceTrainingComplete(i);

        // The waiting flag is static, so without this it would keep whatever value an earlier
        // instance of this component left in it.
        SetTeaTraining(false);
    }

	/// <summary>
	/// Per-frame driver. It picks the table for the active game and hands each entry to
	/// ProcessTrainInfo in order, stopping at the first one that reports it is not finished. Later
	/// entries get no calls at all while an earlier one is open.
	/// </summary>
	void Update()
	{
        SushiInfo info = SushiInfo.instance;
		GameGlobals game_data = GameGlobals.instance;
        GlobalData global_data = GlobalData.instance;
        int game_time;

        // This figure is compared with each step's time field. All table entries use time 0, so
        // only a negative result could hold a step back.
        game_time = global_data.getDayLength() - global_data.getDayTime();

        if (info.JuiceGameActive)
        {
            // The condition amounts to: a random level, or a saved juice level number below 30.
            // Otherwise no juice step runs at all.
            if(game_data.GetRandomLevel() || (!game_data.GetRandomLevel() && game_data.save_data.juice_level_number < 30)){
            
                foreach (TRAINDEF train_info in juice_train_defs)
                {
                    // A false return means this step is still open or waiting, so the rest of the
                    // table is skipped this frame.
                    if (!ProcessTrainInfo(train_info, game_time))
                       break;
                }
            }
        }
        else
        {  
            // Same rule for sushi, using the saved sushi level number.
            if (game_data.GetRandomLevel() || (!game_data.GetRandomLevel() && game_data.save_data.sushi_level_number < 30)){

                foreach (TRAINDEF train_info in sushi_train_defs)
                {
                    if (!ProcessTrainInfo(train_info, game_time))
                        break;
                }
            }
        }
    }

    public void SetToasterUsed()
    {
        toaster_used = true;
    }

    /// <summary>
    /// Static and reads the flag through instance, so it can be called from the static callbacks
    /// once Awake has set instance.
    /// </summary>
    private static bool WasToasterUsed()
    {
        return instance.toaster_used;
    }

    public void SetBlenderUsed()
    {
        blender_used = true;
    }

    /// <summary>
    /// Same as WasToasterUsed, for the blender flag.
    /// </summary>
    private static bool WasBlenderUsed()
    {
        return instance.blender_used;
    }

    /// <summary>
    /// Linear search of the juice table by panel name; returns the first match, or null when no
    /// entry has that name. The result is the live table entry, so changes to it affect what
    /// ProcessTrainInfo does next frame.
    /// </summary>
    public TRAINDEF FindJuiceTrainingData(string name)
    {
        foreach (TRAINDEF def in juice_train_defs)
        {
            if (def.display_name == name)
                return def;
        }
        return null;
    }
	
	public void setTutorialMode(bool flag)
	{
        tutorialMode = flag;
	}
	
	public bool getTutorialMode()
	{
		return tutorialMode;
	}

    public SushiChef GetTrainingChef()
    {
        return training_chef;
    }

    public void SetTrainingChef(SushiChef chef)
    {
        training_chef = chef;
    }


    public SushiCustomer GetTrainingCustomer()
    {
        return topping_customer;
    }

    public void SetTrainingCustomer(SushiCustomer customer)
    {
        topping_customer = customer;
    }

    public string GetTrainingFoodName()
    {
        return food_name;
    }

    public void SetTrainingFoodName(string name)
    {
        food_name = name;
    }


    public SushiChair GetTrainingChair()
    {
        return training_chair;
    }

    public void SetTrainingChair(SushiChair chair)
    {
        training_chair = chair;
    }

    public JuiceProcess GetTrainingProcess()
    {
        return training_process;
    }

    public void SetTrainingProcess(JuiceProcess process)
    {
        training_process = process;
    }

    /// <summary>
    /// Writes back only steps with level -1. Steps tied to a level keep whatever flag was saved
    /// before, so their in-memory completion is not persisted by this method. Example: finishing
    /// the sushi TrainingPanelStore1 entry at index 0 writes sushi flag 0 as true, while finishing
    /// TrainingPanel1 writes nothing.
    /// </summary>
    public void UpdateTrainingFlags()
    {
        GameGlobals game_data = GameGlobals.instance;

        for (int i = 0; i < sushi_train_defs.Length; i++)
        {
            if (sushi_train_defs[i].level == -1)
                game_data.SetSushiTrainingComplete(i, sushi_train_defs[i].completed);
        }   
    
        for (int i = 0; i < juice_train_defs.Length; i++)
        {
            if (juice_train_defs[i].level == -1)
                game_data.SetJuiceTrainingComplete(i, juice_train_defs[i].completed);
        }

    }

    private void SetActiveTraining(TRAINDEF training)
    {
        active_training = training;
    }

    /// <summary>
    /// Returns the last started step, which may already be complete.
    /// </summary>
    public TRAINDEF GetActiveTraining()
    {
        return active_training;
    }

    /// <summary>
    /// Marks a step done without applying its post_controls, unlike the completion path in
    /// ProcessTrainInfo.
    /// </summary>
    private void SetTrainingCompleted(TRAINDEF def)
    {
        def.completed = true;
    }

    /// <summary>
    /// Moves one step forward by at most one stage per call and tells Update whether it may look at
    /// later entries. It returns true for completed steps, for steps on another level, and for a
    /// level -1 step whose init has not yet succeeded. Otherwise it returns the step's completed
    /// flag. Init and process are never both called for the same step in one call.
    /// </summary>
    private bool ProcessTrainInfo(TRAINDEF def, int time)
    {
        GlobalData global_data = GlobalData.instance;
        SushiInit init = SushiInit.instance;
        SushiControls controls = SushiControls.instance;

        bool processed_training = true;

        // Completed steps are left alone and report true, so Update moves past them.
        if (!def.completed)
        {
            // A step tied to the running level must pass the time and delay gates before its
            // callbacks run.
            if (def.level == init.GetCurrentLevel())
            {
                if (time >= def.time)
                {
                    // Callbacks run only once the delay is zero. The call that brings the delay
                    // down to zero only counts down.
                    if (def.delay == 0)
                    {
                        if (def.initialised)
                        {
                            // Post-step controls are applied only when the process callback
                            // reports the player has done the action.
                            if (def.process_training(def))
                            {
                                controls.SetActiveControls(def.post_controls);
                                def.completed = true;
                            }
                        }

                        else
                        {
                            // Controls change only when init succeeds, so while init keeps
                            // failing, the control set from the previous step stays in force.
                            if (def.init_training(def))
                            {
                                controls.SetActiveControls(def.controls);
                                // Stops any customer drag in progress, so a drag begun under the
                                // earlier control set does not carry on into this step.
                                controls.StopDraggingCustomer();
                                SetActiveTraining(def);
                                def.initialised = true;
                            }
                        }
                    }
                    else
                    {
                        // The delay lives in the table entry, so the countdown carries across
                        // frames. Example: delay 10 with 4 ticks per call goes 10, 6, 2, then -2
                        // clamped to 0, and init is first tried on the call after that.
                        def.delay -= global_data.getClockTicks();
                        if (def.delay <= 0)
                            def.delay = 0;
                    }
                }
                // For a step on this level, not being complete blocks everything after it. This
                // holds even while it is only counting down or while its init keeps failing.
                processed_training = def.completed;
            }
            else
            {
                //level -1 training
                if (def.level == -1)
                {
                    // Level -1 steps skip the time and delay gates and start as soon as their init
                    // condition holds.
                    if (def.initialised)
                    {
                        if (def.process_training(def))
                        {
                            controls.SetActiveControls(def.post_controls);
                            def.completed = true;
                        }
                        // Once started, an unfinished level -1 step blocks the rest of the table
                        // just like a current-level step.
                        processed_training = def.completed;
                    }

                    else
                    {
                        // While init fails, processed_training stays true, so a level -1 step
                        // still waiting for its condition does not hold back later steps.
                        if (def.init_training(def))
                        {
                            controls.SetActiveControls(def.controls);
                            controls.StopDraggingCustomer();
                            SetActiveTraining(def);
                            def.initialised = true;
                            // completed is still false here, so the step blocks later entries from
                            // the frame it starts.
                            processed_training = def.completed;
                        }
                    }
                }
            }
        }

        return processed_training;
    }

    //test function always allows controls
    private static bool TestFunction1(TRAINDEF def)
    {
        // Lets the TrainingPanel0 entries start on their first eligible call without showing
        // anything.
        return true;
    }

    //test function always passes
    private static bool TestFunction2(TRAINDEF def)
    {
        // Completes that same entry on the next call, so it holds level 0 back for a single frame
        // before the welcome step.
        return true;
    }

    /// <summary>
    /// Shows the welcome panel unconditionally and turns on tutorial mode. Clearing the button
    /// state first means ProcTrainingWelcome waits for a press made after the panel appeared.
    /// </summary>
    private static bool InitTrainingWelcome(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        train_menu.ActivatePanel(def.display_name, def.input);
        instance.setTutorialMode(true);

        train_menu.ResetButtonPress();

        return true;
    }

    /// <summary>
    /// Finishes on the first button press seen, hiding the panel and turning tutorial mode off.
    /// </summary>
    private static bool ProcTrainingWelcome(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //seat customer in free seat
    private static bool InitSushiSeatCustomer(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;
        Vector2 pos;

        if (manager.getInlineCount() > 0)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            instance.SetTrainingChair(manager.getChair(2));

            SushiCustomer customer = manager.getInlineCustomer(0);
            pos = new Vector2
            (customer.transform.localPosition.x, customer.transform.localPosition.y + 20.0f);

            train_menu.PositionArrow(def.display_name, pos);
            instance.setTutorialMode(true);

            manager.getInlineCustomer(0).ForcePatienceDelay(true);

            initialised = true;
        }

        return initialised;
    }
    
    //check if customer is in the spot
    private static bool ProcSushiSeatCustomer(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getSitOnSeatCount() > 0)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.SetTrainingChair(null);
            processed_training = true;
        }

        return processed_training;
    }

    //check for customer that is thinking
    private static bool InitSushiThinking(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if (manager.getSitOnSeatCount() > 0)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            instance.setTutorialMode(false);

            initialised = true;
        }

        return initialised;
    }
    //check for customer that is taking order
    private static bool ProcSushiThinking(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getSitOnSeatCustomer(0).Get_mAction() == SushiCustomer.CustomerAction.takeorder)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(true);
            processed_training = true;
        }
        return processed_training;
    }

    //pick up food group
    private static bool InitSelectFoodItem(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiInfo info = SushiInfo.instance;

        bool initialised = false;

        if (manager.getSitOnSeatCustomer(0).Get_mAction() == SushiCustomer.CustomerAction.takeorder)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            string dish_name = manager.getSitOnSeatCustomer(0).GetShoppingItem(0).basedish;
            int info_length = info.CounterInfoCount();
            SushiCounter.COUNTERDEF counter = null;

            // Linear scan of the SushiInfo counter definitions by name, stopping at the first
            // match.
            for (int i = 0; i < info_length; i++)
            {
                counter = info.CounterInfoItem(i);
                if (counter.name == dish_name)
                    break;
            }

            Vector2 pos = new Vector2(counter.pos.x - 20.0f, counter.pos.y);
            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;
    }
    /// <summary>
    /// Done once chef 0 enters pickup_food; tutorial mode is turned off.
    /// </summary>
    private static bool ProcSelectFoodItem(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.pickup_food)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //select plate for food
    private static bool InitSelectPlate(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        // The chef count is tested first, and && short-circuits, so getChef(0) is not called while
        // there are no chefs.
        if ((manager.getChefCount() > 0) &&
            (manager.getChef(0).GetState() == SushiChef.ChefState.idle) &&
            //if chef on food fountain just after pickup food
            (manager.getChef(0).GetPreviousState() == SushiChef.ChefState.working))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            SushiFoodItem food = manager.getFoodItem(0);
            Vector2 pos = new Vector2
            (food.transform.localPosition.x - 20.0f, food.transform.localPosition.y );
            
            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            initialised = true;
        }

        return initialised;
    }
    /// <summary>
    /// Done when chef 0 is idle with picking as its previous state.
    /// </summary>
    private static bool ProcSelectPlate(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(0).GetState() == SushiChef.ChefState.idle) && (manager.getChef(0).GetPreviousState() == SushiChef.ChefState.picking))
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    //deliver food
    private static bool InitDeliverFood(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);

        SushiMenu menu = manager.getSitOnSeatCustomer(0).mMenu;
        Vector2 pos = new Vector2
        (menu.transform.localPosition.x, menu.transform.localPosition.y + 20.0f);

        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }
    /// <summary>
    /// Done when chef 0 starts feeding; tutorial mode is turned off.
    /// </summary>
    private static bool ProcDeliverFood(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.feeding)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //collect tip
    private static bool InitCollectTip(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if (manager.getSitOnSeatCustomer(0).Get_mAction() == SushiCustomer.CustomerAction.pay)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            SushiMenu menu = manager.getSitOnSeatCustomer(0).mMenu;
            Vector2 pos = new Vector2
            (menu.transform.localPosition.x, menu.transform.localPosition.y + 20.0f);

            train_menu.PositionArrow(def.display_name, pos);
            instance.setTutorialMode(true);

            manager.getSitOnSeatCustomer(0).ForcePatienceDelay(false);

            initialised = true;
        }

        return initialised;
    }
    /// <summary>
    /// Done once no customer remains seated.
    /// </summary>
    private static bool ProcCollectTip(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        bool processed_training = false;

        if (manager.getSitOnSeatCount() == 0)
        {
            SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Same pattern as the welcome step: the panel is shown unconditionally, the button state is
    /// cleared, and tutorial mode stays on until ProcFinishLevel sees a press.
    /// </summary>
    private static bool InitFinishLevel(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        train_menu.ActivatePanel(def.display_name, def.input);
        instance.setTutorialMode(true);

        train_menu.ResetButtonPress();

        return true;
    }
     
    private static bool ProcFinishLevel(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts while at least one customer is in line. It points 20 units above trash bin 0 and
    /// clears the button state, so only a new press completes the step.
    /// </summary>
    private static bool InitTrainingTrash(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if (manager.getInlineCount() > 0)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            SushiTrashBin trash_bin = manager.getTrashBin(0);

            Vector2 pos = new Vector2
            (trash_bin.transform.localPosition.x, trash_bin.transform.localPosition.y + 20.0f);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }
        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingTrash(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //pick up salad
    private static bool InitTrainingSides(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiInfo info = SushiInfo.instance;

        bool initialised = false;

        int customer_count = manager.getSitOnSeatCount();

        if (customer_count > 0)
        {
            for (int i = 0; i < customer_count; i++)
            {
                sides_customer = manager.getSitOnSeatCustomer(i);

                if ((sides_customer.Get_mAction() == SushiCustomer.CustomerAction.takeorder) && 
                    (sides_customer.GetShoppingItem(0).side == true))
                {
                    train_menu.ActivatePanel(def.display_name, def.input);

                    int info_length = info.CounterInfoCount();
                    SushiCounter.COUNTERDEF counter = null;

                    for (int j = 0; j < info_length; j++)
                    {
                        counter = info.CounterInfoItem(j);
                        // The arrow targets the counter named Salad rather than the customer's own
                        // item.
                        if (counter.name == "Salad")
                            break;
                    }

                    Vector2 pos = new Vector2(counter.pos.x + 15.0f, counter.pos.y + 20.0f);
                    train_menu.PositionArrow(def.display_name, pos);
                    instance.setTutorialMode(true);

                    initialised = true;
                    break;
                }
            }
        }

        return initialised;
    }

    /// <summary>
    /// Done once chef 0 is picking.
    /// </summary>
    private static bool ProcTrainingSides(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.picking)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    //feed salad
    private static bool InitTrainingSides2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);

        SushiMenu menu = sides_customer.mMenu;
        Vector2 pos = new Vector2
        (menu.transform.localPosition.x, menu.transform.localPosition.y + 20.0f);

        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Done once chef 0 is feeding; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingSides2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.feeding)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Reports the side-empty or first preparation lesson as active from its init until its process
    /// callback finishes.
    /// </summary>
    public bool IsEmptyTrainingActive()
    {
        return empty_training;
    }
    /// <summary>
    /// Chooses a chef by walking from the last index down, stopping at the first waiter when the
    /// level allows waiters; otherwise the walk ends at index 0. Example: with two chefs and the
    /// waiter at index 1, waiter_available gives chef 1 and its absence gives chef 0. It then looks
    /// for the first store side item with no servings while that chef has a free hand and is idle,
    /// and points at that item's counter.
    /// </summary>
    private static bool InitTrainingSideEmpty(TRAINDEF def)
    {
        SushiInfo info = SushiInfo.instance;
        SushiInit init = SushiInit.instance;
        SushiStore store = SushiStore.instance;
        SushiManager manager = SushiManager.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        SushiChef franny = null;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        int store_count = store.getSushiSideCount();
        int chef_count = manager.getChefCount() - 1;

        for (int i = chef_count; i >= 0; i--)
        {
            franny = manager.getChef(i);
            if ((level_info.waiter_available) && (franny.mChefType == SushiChef.ChefType.Waiter))
                break;
        }

        instance.SetTrainingChef(franny);

        for (int i = 0; i < store_count; i++)
        {
            SushiManager.FOODDEF active_item = store.getSushiSideItem(i);

            // The hand and state tests do not depend on the item, so either every item fails them
            // or the first side with no servings is chosen.
            if ((franny.left_hand == null || franny.right_hand == null) && 
                (franny.GetState() == SushiChef.ChefState.idle) &&
                (active_item.servings == 0))
            {
                train_menu.ActivatePanel(def.display_name, def.input);

                SushiCounter.COUNTERDEF counter = null;
                int info_length = info.CounterInfoCount();

                for (int j = 0; j < info_length; j++)
                {
                    counter = info.CounterInfoItem(j);
                    if (counter.name == active_item.name)
                    {
                        // The food name is recorded only when a counter definition with the item's
                        // name is found.
                        instance.SetTrainingFoodName(active_item.name);
                        break;
                    }
                }

                Vector2 pos = new Vector2
                (counter.pos.x, counter.pos.y + 10.0f);

                train_menu.PositionArrow(def.display_name, pos);

                instance.setTutorialMode(true);
                empty_training = true;
                initialised = true;
                break;
            }
        }

        return initialised;
    }

    /// <summary>
    /// Repeats the chef choice from InitTrainingSideEmpty instead of reading training_chef; this
    /// gives the same chef while the chef list and level info are unchanged. Done when that chef
    /// enters makeside.
    /// </summary>
    private static bool ProcTrainingSideEmpty(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiManager manager = SushiManager.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        SushiChef franny = null;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        int chef_count = manager.getChefCount() - 1;

        for (int i = chef_count; i >= 0; i--)
        {
            franny = manager.getChef(i);
            if ((level_info.waiter_available) && (franny.mChefType == SushiChef.ChefType.Waiter))
                break;
        }

        if (franny.GetState() == SushiChef.ChefState.makeside)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.SetTrainingChef(null);
            instance.setTutorialMode(false);
            empty_training = false;
            processed_training = true;
        }

        return processed_training;
    }
    
    /// <summary>
    /// Starts when there are customers and chef 0 is idle, empty-handed and has nothing scheduled;
    /// it uses the first store sushi item with zero servings. Besides the panel and an arrow 10
    /// units above that counter, it sets GameGlobals' sushi prep training flag, which
    /// InitTrainingHandsFull requires.
    /// </summary>
    private static bool InitTrainingPreparation1(TRAINDEF def)
    {
        SushiInfo info = SushiInfo.instance;
        SushiStore store = SushiStore.instance;
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GameGlobals global_data = GameGlobals.instance;

        bool initialised = false;

        if (manager.getCustomerCount() > 0)
        {
            int store_count = store.getSushiCount();

            for (int i = 0; i < store_count; i++)
            {
                SushiManager.FOODDEF active_item = store.getSushiItem(i);

                if ((manager.getChef(0).left_hand == null) &&
                    (manager.getChef(0).right_hand == null) &&
                    (manager.getChef(0).GetState() == SushiChef.ChefState.idle) &&
                    (manager.getChef(0).getScheduleCount() == 0) &&
                    (active_item.servings == 0))
                {
                    train_menu.ActivatePanel(def.display_name, def.input);

                    SushiCounter.COUNTERDEF counter = null;
                    int info_length = info.CounterInfoCount();

                    for (int j = 0; j < info_length; j++)
                    {
                        counter = info.CounterInfoItem(j);
                        if (counter.name == active_item.name)
                        {
                            instance.SetTrainingFoodName(active_item.name);
                            break;
                        }
                    }

                    Vector2 pos = new Vector2
                    (counter.pos.x, counter.pos.y + 10.0f);

                    train_menu.PositionArrow(def.display_name, pos);

                    instance.setTutorialMode(true);
                    global_data.SetSushiPrepTraining(true);
                    empty_training = true;
                    initialised = true;
                    break;
                }
            }
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 0 enters initprep; empty_training is cleared.
    /// </summary>
    private static bool ProcTrainingPreparation1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.initprep)
        {
            train_menu.DeActivatePanel(def.display_name);
            empty_training = false;
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Waits for GlobalData to report preparation as active.
    /// </summary>
    private static bool InitTrainingPreparation2(TRAINDEF def)
    {
        GlobalData data = GlobalData.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool initialised = false;

        if (data.getPrepActive())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a page change in SushiPrep. Resetting that flag keeps the same change from also
    /// completing the next preparation step.
    /// </summary>
    private static bool ProcTrainingPreparation2(TRAINDEF def)
    {
        SushiPrep prep = SushiPrep.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        if (prep.GetPageChanged())
        {
            train_menu.DeActivatePanel(def.display_name);
            prep.ResetPageChanged();
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Same start rule as InitTrainingPreparation2.
    /// </summary>
    private static bool InitTrainingPreparation3(TRAINDEF def)
    {
        GlobalData data = GlobalData.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool initialised = false;

        if (data.getPrepActive())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Same completion rule as ProcTrainingPreparation2, including the flag reset.
    /// </summary>
    private static bool ProcTrainingPreparation3(TRAINDEF def)
    {
        SushiPrep prep = SushiPrep.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        if (prep.GetPageChanged())
        {
            train_menu.DeActivatePanel(def.display_name);
            prep.ResetPageChanged();
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts once SushiPrep reports the correct dish. Clearing the page-changed flag here means
    /// only a page change made after this panel appears completes the step.
    /// </summary>
    private static bool InitTrainingPreparation4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiPrep prep = SushiPrep.instance;
        bool initialised = false;

        if (prep.CorrectDishSelected())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            prep.ResetPageChanged();
            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a page change. Unlike the earlier preparation steps, it leaves the flag set and
    /// turns tutorial mode off.
    /// </summary>
    private static bool ProcTrainingPreparation4(TRAINDEF def)
    {
        SushiPrep prep = SushiPrep.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        if (prep.GetPageChanged())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Shows a text panel once the game is not paused. Completion waits for a button press made
    /// after the button state is cleared.
    /// </summary>
    private static bool InitTrainingExtraPlate(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if (!global_data.getGamePause())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingExtraPlate(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Needs a level with a waiter and no pause. The arrow goes 25 units above chef index 1.
    /// </summary>
    private static bool InitTrainingWaiter(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;
        SushiManager manager = SushiManager.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((level_info.waiter_available) && (!global_data.getGamePause()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            SushiChef waiter = manager.getChef(1);
            Vector2 pos = new Vector2
            (waiter.transform.localPosition.x, waiter.transform.localPosition.y + 25.0f);
            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingWaiter(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    public bool IsTeaTrainingActive()
    {
        return tea_training;
    }

    /// <summary>
    /// Writes only the waiting flag; tea_training is set and cleared by the tea steps themselves.
    /// </summary>
    public static void SetTeaTraining(bool flag)
    {
        waiting_for_tea_training = flag;
    }

    public bool WaitingForTeaTraining()
    {
        return waiting_for_tea_training;
    }

    /// <summary>
    /// Raises the waiting flag on every attempt and lowers it only on success.
    /// WaitingForTeaTraining therefore reports true on each frame this step is tried and fails:
    /// while paused, on a level without tea, or with nobody seated.
    /// </summary>
    private static bool InitTrainingTea1(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;
        SushiManager manager = SushiManager.instance;
        bool initialised = false;

        SetTeaTraining(true);

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((!global_data.getGamePause()) && (level_info.tea_available) &&
            (manager.getSitOnSeatCount() > 0))
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            SetTeaTraining(false);
            tea_training = true;

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press. Tutorial mode and tea_training stay on through the following tea
    /// steps.
    /// </summary>
    private static bool ProcTrainingTea1(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);

            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Always succeeds. The arrow goes 20 units above the counter named Tea.
    /// </summary>
    private static bool InitTrainingTea2(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiInfo info = SushiInfo.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);

        int info_length = info.CounterInfoCount();
        SushiCounter.COUNTERDEF counter = null;

        for (int i = 0; i < info_length; i++)
        {
            counter = info.CounterInfoItem(i);
            if (counter.name == "Tea")
                break;
        }

        Vector2 pos = new Vector2(counter.pos.x, counter.pos.y + 20.0f);
        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;

    }

    /// <summary>
    /// Done once chef index 1 is picking.
    /// </summary>
    private static bool ProcTrainingTea2(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiManager manager = SushiManager.instance;

        bool processed_training = false;

        if (manager.getChef(1).GetState() == SushiChef.ChefState.picking)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;

    }

    /// <summary>
    /// Starts when chef 1 is idle. The arrow goes 20 units left of seated customer 0.
    /// </summary>
    private static bool InitTrainingTea3(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiManager manager = SushiManager.instance;

        bool initialised = false;

        if (manager.getChef(1).GetState() == SushiChef.ChefState.idle)
        {

            train_menu.ActivatePanel(def.display_name, def.input);

            SushiCustomer customer = manager.getSitOnSeatCustomer(0);
            Vector2 pos = new Vector2(customer.transform.localPosition.x - 20.0f, customer.transform.localPosition.y);

            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;

    }

    /// <summary>
    /// Done when chef 1 enters drinking.
    /// </summary>
    private static bool ProcTrainingTea3(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiManager manager = SushiManager.instance;

        bool processed_training = false;

        if (manager.getChef(1).GetState() == SushiChef.ChefState.drinking)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;

    }

    /// <summary>
    /// Closing tea panel, shown unconditionally with the button state cleared.
    /// </summary>
    private static bool InitTrainingTea4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        train_menu.ActivatePanel(def.display_name, def.input);
        train_menu.ResetButtonPress();

        return true;

    }

    /// <summary>
    /// Ends the tea lesson: tutorial mode is turned off and tea_training is cleared.
    /// </summary>
    private static bool ProcTrainingTea4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            tea_training = false;
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Needs seats on the level and a customer in line. The total seat count is the sum of the four
    /// colour counts. Each chair below that count whose colour matches the first in-line customer's
    /// colour moves the arrow and becomes the training chair. Example: red 2, green 1, blue 0 and
    /// yellow 1 give 4, so chairs 0 to 3 are checked.
    /// </summary>
    private static bool InitTrainingChairs(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiManager manager = SushiManager.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());
        uint total_seat_count = level_info.sushi_red + level_info.sushi_green + level_info.sushi_blue + level_info.sushi_yellow;
        if ((total_seat_count > 0) && (manager.getInlineCount() > 0))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            SushiCustomer customer = manager.getInlineCustomer(0);
            SushiChair chair = null;

            // There is no break, so when several chairs match, the last matching one is kept.
            for (int i = 0; i < total_seat_count; i++)
            {
                chair = manager.getChair(i);
                if (chair.color == customer.Get_mColor())
                {
                    Vector2 pos = new Vector2
                        (chair.transform.localPosition.x + 15.0f, chair.transform.localPosition.y + 14.0f);

                    train_menu.PositionArrow(def.display_name, pos);
                    instance.SetTrainingChair(chair);

                }
            }
            instance.setTutorialMode(true);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done once anyone sits. It clears the training chair and turns tutorial mode off.
    /// </summary>
    private static bool ProcTrainingChairs(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiManager manager = SushiManager.instance;
        bool processed_training = false;

        if (manager.getSitOnSeatCount() > 0)
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.SetTrainingChair(null);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Text-only panel for levels with dessert_available above 0, shown when the game is not
    /// paused.
    /// </summary>
    private static bool InitTrainingDessert(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if (level_info.dessert_available >0 && !global_data.getGamePause())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingDessert(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts when the level has a nonzero sushi or dessert change-table value and the game is not
    /// paused.
    /// </summary>
    private static bool InitTrainingChangeTables(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;
        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((level_info.sushi_change_table != 0) || (level_info.dessert_change_table != 0))
        {
            if (!global_data.getGamePause())
            {
                train_menu.ActivatePanel(def.display_name, def.input);
                instance.setTutorialMode(true);

                train_menu.ResetButtonPress();

                initialised = true;
            }
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingChangeTables(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }	
	
    //combos
    private static bool InitTrainingCombos(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiInit init = SushiInit.instance;
        GlobalData global_data = GlobalData.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((level_info.combos_active) &&
            (!global_data.getGamePause()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();
            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingCombos(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }	

    //pick up food group
    private static bool InitJuiceSelectFoodItem(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        // The seated count is checked first, so getSitOnSeatCustomer(0) is called only when
        // someone is seated.
        if ((manager.getSitOnSeatCount() > 0) && (manager.getSitOnSeatCustomer(0).Get_mAction() == SushiCustomer.CustomerAction.takeorder))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            int counter_count = manager.getCounterItemCount();
            SushiCounterItem counter = null;
            for (int i = 0; i < counter_count; i++)
            {
                counter = manager.getCounterItem(i);
                if (counter.mFood.name == manager.getSitOnSeatCustomer(0).GetShoppingItem(0).basedish)
                    break;
            }
            Vector2 pos = new Vector2
            (counter.transform.localPosition.x, counter.transform.localPosition.y + 16.0f);

            train_menu.PositionArrow(def.display_name, pos);
            instance.setTutorialMode(true);

            manager.getSitOnSeatCustomer(0).ForcePatienceDelay(true);

            initialised = true;
        }

        return initialised;
    }
    /// <summary>
    /// Done when chef 0 enters pickup_food. Tutorial mode stays on for the following juice steps.
    /// </summary>
    private static bool ProcJuiceSelectFoodItem(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.pickup_food)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    //select food group
    private static bool InitJuiceSelectPlate(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if ((manager.getChefCount() > 0) &&
            (manager.getChef(0).GetState() == SushiChef.ChefState.idle) &&
            //if chef on food fountain just after pickup food
            (manager.getChef(0).GetPreviousState() == SushiChef.ChefState.working))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            string dish_name = manager.getSitOnSeatCustomer(0).GetShoppingItem(0).basedish;
            int item_count = manager.getFoodItemCount();
            SushiFoodItem food = null;

            for (int i = 0; i < item_count; i++)
            {
                food = manager.getFoodItem(i);
                if (food.mFood.name == dish_name)
                    break;
            }

            Vector2 pos = new Vector2
            (food.transform.localPosition.x, food.transform.localPosition.y - 10.0f);

            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;
    }
    /// <summary>
    /// Completion watches chef index 1, which must be idle with picking as its previous state.
    /// </summary>
    private static bool ProcJuiceSelectPlate(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && 
            (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.picking))
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    //deliver juice
    private static bool InitJuiceDeliverFood(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);

        Vector2 pos = new Vector2
        (manager.getSitOnSeatCustomer(0).mMenu.transform.localPosition.x + 15.0f, manager.getSitOnSeatCustomer(0).mMenu.transform.localPosition.y);

        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Done when chef 1 starts feeding.
    /// </summary>
    private static bool ProcJuiceDeliverFood(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(1).GetState() == SushiChef.ChefState.feeding)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    //collect tip
    private static bool InitJuiceCollectTip(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if (manager.getSitOnSeatCustomer(0).Get_mAction() == SushiCustomer.CustomerAction.pay)
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            manager.getSitOnSeatCustomer(0).ForcePatienceDelay(false);

            Vector2 pos = new Vector2
            (manager.getSitOnSeatCustomer(0).mMenu.transform.localPosition.x + 15.0f, manager.getSitOnSeatCustomer(0).mMenu.transform.localPosition.y);

            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when no one is seated; tutorial mode is turned off.
    /// </summary>
    private static bool ProcJuiceCollectTip(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        bool processed_training = false;

        if (manager.getSitOnSeatCount() == 0)
        {
            SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Unlike the sushi trash step, this one starts without checking the line. The arrow goes 20
    /// units below trash bin 0.
    /// </summary>
    private static bool InitJuiceTrainingTrash(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

	    train_menu.ActivatePanel(def.display_name, def.input);

        SushiTrashBin trash_bin = manager.getTrashBin(0);

        Vector2 pos = new Vector2
        (trash_bin.transform.localPosition.x, trash_bin.transform.localPosition.y - 20.0f);

        train_menu.PositionArrow(def.display_name, pos);

        instance.setTutorialMode(true);

        train_menu.ResetButtonPress();

        initialised = true;
	
        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcJuiceTrainingTrash(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

	    if (train_menu.GetButtonPress())
	    {
	        train_menu.DeActivatePanel(def.display_name);
	        instance.setTutorialMode(false);
	        processed_training = true;
	    }
	
        return processed_training;
    }
	
    //pick up first topping
    private static bool InitTrainingToppings1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiInfo info = SushiInfo.instance;

        bool initialised = false;

        instance.SetTrainingCustomer(null);

        int customer_count = manager.getSitOnSeatCount();

        for (int i = 0; i < customer_count; i++)
        {
            SushiCustomer temp_customer = manager.getSitOnSeatCustomer(i);

            if ((temp_customer.Get_mAction() == SushiCustomer.CustomerAction.takeorder) &&
                (temp_customer.GetShoppingItem(0).topping != string.Empty) &&
                (manager.getChef(0).GetState() == SushiChef.ChefState.idle))
            {
                if ((manager.getChef(1).left_hand == null) || (manager.getChef(1).right_hand == null))
                {
                    if (manager.AnyRoomForFood())
                    {
                        instance.SetTrainingCustomer(temp_customer);
                        instance.SetTrainingFoodName(instance.GetTrainingCustomer().GetShoppingItem(0).basedish);

                        break;
                    }
                }
            }
        }

        // Panel and arrow appear only once a customer has been chosen. The arrow goes 20 units
        // left of and 3 units above the base dish counter.
        if (instance.GetTrainingCustomer() != null)
        {
            SushiCounter.COUNTERDEF counter = null;

            train_menu.ActivatePanel(def.display_name, def.input);

            int info_length = info.CounterInfoCount();

            for (int j = 0; j < info_length; j++)
            {
                counter = info.CounterInfoItem(j);
                if (counter.name == instance.GetTrainingFoodName())
                    break;
            }

            Vector2 pos = new Vector2
            (counter.pos.x - 20.0f, counter.pos.y + 3.0f);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            initialised = true;

        }
        return initialised;
    }

    /// <summary>
    /// Done when chef 0 enters pickup_food.
    /// </summary>
    private static bool ProcTrainingToppings1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.pickup_food)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts when chef 0 is idle after working. It points 10 units below the food item named after
    /// the training customer's base dish.
    /// </summary>
    private static bool InitTrainingToppings2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if ((manager.getChefCount() > 0) &&
            (manager.getChef(0).GetState() == SushiChef.ChefState.idle) &&
            //if chef on food fountain just after pickup food
            (manager.getChef(0).GetPreviousState() == SushiChef.ChefState.working))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            int food_count = manager.getFoodItemCount();
            SushiFoodItem food = null;

            for (int i = 0; i < food_count; i++)
            {
                food = manager.getFoodItem(i);
                if (food.mFood.name == instance.GetTrainingCustomer().GetShoppingItem(0).basedish)
                    break;
            }

            Vector2 pos = new Vector2
            (food.transform.localPosition.x, food.transform.localPosition.y - 10.0f);

            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 1 is idle after picking and holds the base dish in either hand. Example: with
    /// the base dish in right_hand and left_hand null, the first test is skipped and the second one
    /// passes.
    /// </summary>
    private static bool ProcTrainingToppings2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.picking))
        {
            if ((manager.getChef(1).left_hand != null && manager.getChef(1).left_hand.name == instance.GetTrainingCustomer().GetShoppingItem(0).basedish) ||
                (manager.getChef(1).right_hand != null && manager.getChef(1).right_hand.name == instance.GetTrainingCustomer().GetShoppingItem(0).basedish))
            {
                train_menu.DeActivatePanel(def.display_name);
                processed_training = true;
            }
        }

        return processed_training;
    }

    //pick up second topping
    private static bool InitTrainingToppings3(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        instance.SetTrainingFoodName(instance.GetTrainingCustomer().GetShoppingItem(0).topping);

        train_menu.ActivatePanel(def.display_name, def.input);

        int food_count = manager.getCounterItemCount();
        SushiCounterItem food = null;

        for (int i = 0; i < food_count; i++)
        {
            food = manager.getCounterItem(i);
            if (food.mFood.name == instance.GetTrainingCustomer().GetShoppingItem(0).topping)
                break;
        }

        Vector2 pos = new Vector2
        (food.transform.localPosition.x, food.transform.localPosition.y - 20.0f);

        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Done when chef 1 is idle after pickup_food and one of its extra hand slots holds the
    /// topping.
    /// </summary>
    private static bool ProcTrainingToppings3(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.pickup_food))
        {
            if ((manager.getChef(1).left_hand_extra != null && manager.getChef(1).left_hand_extra.name == instance.GetTrainingCustomer().GetShoppingItem(0).topping) ||
                (manager.getChef(1).right_hand_extra != null && manager.getChef(1).right_hand_extra.name == instance.GetTrainingCustomer().GetShoppingItem(0).topping))
            {
                train_menu.DeActivatePanel(def.display_name);
                processed_training = true;
            }
        }
        return processed_training;
    }

    //feed the customer
    private static bool InitTrainingToppings4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);

        Vector2 pos = new Vector2(instance.GetTrainingCustomer().mMenu.transform.localPosition.x + 15.0f,
                                  instance.GetTrainingCustomer().mMenu.transform.localPosition.y);
        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Ends the topping lesson when chef 1 starts feeding, clearing the shared customer and turning
    /// tutorial mode off.
    /// </summary>
    private static bool ProcTrainingToppings4(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(1).GetState() == SushiChef.ChefState.feeding)
        {
            instance.SetTrainingCustomer(null);
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// For levels with donuts available and no pause. It points 20 units below the counter item
    /// named Donuts and waits for a fresh button press.
    /// </summary>
    private static bool InitJuiceTrainingDonuts(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;
        SushiManager manager = SushiManager.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((level_info.donuts_available != 0) && (!global_data.getGamePause()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            int counter_count = manager.getCounterItemCount();
            SushiCounterItem counter = null;
            for (int i = 0; i < counter_count; i++)
            {
                counter = manager.getCounterItem(i);
                if (counter.mFood.name == "Donuts")
                    break;
            }

            Vector2 pos = new Vector2
            (counter.transform.localPosition.x, counter.transform.localPosition.y - 20.0f);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcJuiceTrainingDonuts(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }
	
    /// <summary>
    /// Same as the donut step, for levels with candy, using the counter item named Candy.
    /// </summary>
    private static bool InitJuiceTrainingCandy(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;
        SushiManager manager = SushiManager.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((level_info.candy_available != 0) && (!global_data.getGamePause()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            int counter_count = manager.getCounterItemCount();
            SushiCounterItem counter = null;
            for (int i = 0; i < counter_count; i++)
            {
                counter = manager.getCounterItem(i);
                if (counter.mFood.name == "Candy")
                    break;
            }

            Vector2 pos = new Vector2
            (counter.transform.localPosition.x, counter.transform.localPosition.y - 20.0f);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcJuiceTrainingCandy(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Text panel for levels with a blender available, shown when the game is not paused.
    /// </summary>
    private static bool InitJuiceTrainingBlender(TRAINDEF def)
    {
        SushiInit init = SushiInit.instance;
        SushiLevelDef levels = SushiLevelDef.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GlobalData global_data = GlobalData.instance;

        bool initialised = false;

        SushiManager.GENINFODEF level_info = levels.GetLevelInfo(init.GetCurrentLevel());

        if ((level_info.blender_available != 0) && (!global_data.getGamePause()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcJuiceTrainingBlender(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
    }

        return processed_training;
    }


    /// <summary>
    /// First store step. It waits until SushiGameMenu reports the store button hidden, then
    /// disables the continue button and turns on tutorial mode, which Store2 to Store4 require.
    /// </summary>
    private static bool InitStoreTraining1(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;

        bool initialised = false;

        if (game_menu.StoreButtonHidden())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            game_menu.EnableContinueButton(false);

            instance.setTutorialMode(true);

            initialised = true;
        }
        return initialised;
    }

    /// <summary>
    /// Done once the store opens; the continue button is enabled again.
    /// </summary>
    private static bool ProcStoreTraining1(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData store = StoreData.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;

        bool processed_training = false;

        if (store.StoreActive())
        {
            train_menu.DeActivatePanel(def.display_name);
            game_menu.EnableContinueButton(true);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts when the store is open and tutorial mode is on. It disables the store's own continue
    /// button until InitStoreTraining4 enables it again.
    /// </summary>
    private static bool InitStoreTraining2(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData data = StoreData.instance;
        bool initialised = false;

        if ((data.StoreActive()) && (instance.getTutorialMode() == true))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            data.EnableStoreContinueButton(false);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when the store reports an item being bought.
    /// </summary>
    private static bool ProcStoreTraining2(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData data = StoreData.instance;

        bool processed_training = false;

        if ((data.StoreActive()) && (instance.getTutorialMode() == true) && data.BuyingItem())
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts under the same three conditions that ProcStoreTraining2 completes on.
    /// </summary>
    private static bool InitStoreTraining3(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData data = StoreData.instance;
        bool initialised = false;

        if ((data.StoreActive()) && (instance.getTutorialMode() == true) && data.BuyingItem())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Also needs more than one plate available for the current game type. Example: with 1 plate it
    /// keeps waiting, and once the count reads 2 it finishes.
    /// </summary>
    private static bool ProcStoreTraining3(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData data = StoreData.instance;
        GameGlobals game_data = GameGlobals.instance;
        SushiInfo info = SushiInfo.instance;

        bool processed_training = false;

        int count = game_data.GetItemAvailable(info.JuiceGameActive, "Plates");

        if ((data.StoreActive()) && (instance.getTutorialMode() == true) && data.BuyingItem() && (count > 1))
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts under the same test that ProcStoreTraining3 finished on, and enables the store
    /// continue button again.
    /// </summary>
    private static bool InitStoreTraining4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData data = StoreData.instance;
        GameGlobals game_data = GameGlobals.instance;
        SushiInfo info = SushiInfo.instance;

        bool initialised = false;

        int count = game_data.GetItemAvailable(info.JuiceGameActive, "Plates");

        if ((data.StoreActive()) && (instance.getTutorialMode() == true) && data.BuyingItem() && (count > 1))
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            data.EnableStoreContinueButton(true);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done once the store closes; tutorial mode is turned off.
    /// </summary>
    private static bool ProcStoreTraining4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        StoreData data = StoreData.instance;

        bool processed_training = false;

        if ((!data.StoreActive()))
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //hands full
    private static bool InitTrainingHandsFull(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GameGlobals data = GameGlobals.instance;

        bool initialised = false;

        // The counts are checked first, so getChef(0) and getSchedule(0) run only when there is at
        // least one chef and one schedule entry.
        if ((manager.getChefCount() > 0) && (manager.getChef(0).getScheduleCount() != 0))
        {
            SushiManager.SCHEDULEDEF current_schedule = manager.getChef(0).getSchedule(0);

            if ((current_schedule.type == SushiManager.ScheduleType.makefood) &&
               (current_schedule.counter != null) &&
               (current_schedule.counter.mFood.servings == 0) &&
               (!current_schedule.counter.mFood.side) && (data.GetSushiPrepTraining()))
            {
                if ((manager.getChef(0).left_hand != null) ||
                    (manager.getChef(0).right_hand != null))
                {
                    train_menu.ActivatePanel(def.display_name, def.input);

                    SushiFoodItem food = manager.getFoodItem(0);
                    Vector2 pos = new Vector2
                    (manager.getChef(0).transform.localPosition.x, manager.getChef(0).transform.localPosition.y + 35.0f);

                    train_menu.PositionArrow(def.display_name, pos);
                    instance.setTutorialMode(true);

                    train_menu.ResetButtonPress();

                    initialised = true;
                }
            }
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press. It records in GameGlobals that the hands-full lesson was shown.
    /// </summary>
    private static bool ProcTrainingHandsFull(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        GameGlobals game_data = GameGlobals.instance;

        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);

            game_data.SetSushiPrepHandsTraining(true);

            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts when chef 0 is picking up food while there is no room for food. The arrow goes 20
    /// units above food item 0.
    /// </summary>
    private static bool InitTrainingPlatesFull(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if ((manager.getChefCount() > 0) &&
            (manager.getChef(0).GetState() == SushiChef.ChefState.pickup_food) &&
            !manager.AnyRoomForFood())
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            SushiFoodItem food = manager.getFoodItem(0);
            Vector2 pos = new Vector2
            (food.transform.localPosition.x, food.transform.localPosition.y + 20.0f);
            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 0 switches to picking or room for food appears, whichever comes first.
    /// </summary>
    private static bool ProcTrainingPlatesFull(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(0).GetState() == SushiChef.ChefState.picking) || manager.AnyRoomForFood())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);

            processed_training = true;
        }

        return processed_training;
    }

    //pick up non-juice toppings
    private static bool InitTrainingTopping(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if (manager.getSitOnSeatCount() > 0)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            int food_count = manager.getCounterItemCount();
            SushiCounterItem food = null;

            for (int i = 0; i < food_count; i++)
            {
                food = manager.getCounterItem(i);
                if (def.display_name == "TrainingPanelToppings1b"){
                    if (food.mFood.name == "Cream")
                        break;
                }
                else if (food.mFood.name == "Decoration")
                        break;
            }

            Vector2 pos = new Vector2
            (food.transform.localPosition.x, food.transform.localPosition.y - 20.0f);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done on a button press; tutorial mode is turned off.
    /// </summary>
    private static bool ProcTrainingTopping(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //color call out
    private static bool InitTrainingColorChange(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if (manager.getInlineCount() > 0)
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            instance.setTutorialMode(true);
            train_menu.ResetButtonPress();

            initialised = true;
        }
        return initialised;
    }

    private static bool ProcTrainingColorChange(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (train_menu.GetButtonPress())
        {
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }


    /// <summary>
    /// Sushi only. When the forced-exit state is on and the story line reports this level as the
    /// first fountain quest, it disables the continue button and enables the exit button.
    /// </summary>
    private static bool InitTrainingFountain1(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;
        SushiInfo info = SushiInfo.instance;
        SushiInit init = SushiInit.instance;
        GameGlobals game_data = GameGlobals.instance;

        bool initialised = false;

        if (!info.JuiceGameActive && game_menu.IsForceExitActive() && game_data.currentStoryLine.isFirstFountainQuest(GAMETYPE.SUSHI, init.GetCurrentLevel()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            game_menu.EnableContinueButton(false);
            game_menu.EnableExitButton(true);
            instance.setTutorialMode(true);

            initialised = true;
        }
        return initialised;
    }
    
    /// <summary>
    /// Done when the forced exit is no longer active; the continue button is enabled again.
    /// </summary>
    private static bool ProcTrainingFountain1(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;


        bool processed_training = false;

        if (!game_menu.IsForceExitActive())
        {
            train_menu.DeActivatePanel(def.display_name);
            game_menu.EnableContinueButton(true);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }
	
    /// <summary>
    /// Same as the fountain step, but keyed on the story line's bubble game quest test.
    /// </summary>
    private static bool InitTrainingBubble(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;
        SushiInfo info = SushiInfo.instance;
        SushiInit init = SushiInit.instance;
        GameGlobals game_data = GameGlobals.instance;

        bool initialised = false;

        if (!info.JuiceGameActive && game_menu.IsForceExitActive() && game_data.currentStoryLine.isBubbleGameQuest(GAMETYPE.SUSHI, init.GetCurrentLevel()))
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            game_menu.EnableContinueButton(false);
            game_menu.EnableExitButton(true);
            instance.setTutorialMode(true);

            initialised = true;
        }
        return initialised;
    }
    
    /// <summary>
    /// Done when the forced exit is no longer active; the continue button is enabled again.
    /// </summary>
    private static bool ProcTrainingBubble(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;


        bool processed_training = false;

        if (!game_menu.IsForceExitActive())
        {
            train_menu.DeActivatePanel(def.display_name);
            game_menu.EnableContinueButton(true);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //pick up donuts
    private static bool InitTrainingToaster1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiInfo info = SushiInfo.instance;

        bool initialised = false;


        instance.SetTrainingCustomer(null);

        int customer_count = manager.getSitOnSeatCount();
        int current_customer = 0;

        while (current_customer < customer_count)
        {
            SushiCustomer temp_customer = manager.getSitOnSeatCustomer(current_customer);

            instance.SetTrainingCustomer(temp_customer);
            instance.SetTrainingFoodName("Donuts");

            break;
        }

        if (instance.GetTrainingCustomer() != null)
        {
            SushiCounter.COUNTERDEF counter = null;

            train_menu.ActivatePanel(def.display_name, def.input);

            int info_length = info.CounterInfoCount();

            for (int i = 0; i < info_length; i++)
            {
                counter = info.CounterInfoItem(i);
                if (counter.name == instance.GetTrainingFoodName())
                    break;
            }

            Vector2 pos = new Vector2
            (counter.pos.x, counter.pos.y + 10.0f);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 1 is idle after picking.
    /// </summary>
    private static bool ProcTrainingToaster1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.picking))
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts on the same chef 1 state that Toaster1 finished on. It stores the first processor
    /// flagged as a toaster for the completion check.
    /// </summary>
    private static bool InitTrainingToaster2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;


        bool initialised = false;

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.picking))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            JuiceProcess process = null;

            int process_count = manager.getProcessorCount();
            for (int i = 0; i < process_count; i++)
            {
                process = manager.getProcessor(i);
                if (process.toaster == true)
                    break;
            }

            instance.SetTrainingProcess(process);

            Vector2 pos = new Vector2
            (process.transform.localPosition.x, process.transform.localPosition.y - 10.0f);

            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 1 is idle after processing and the stored toaster is both in use and
    /// finished. It also clears the shared customer.
    /// </summary>
    private static bool ProcTrainingToaster2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        JuiceProcess process;
        bool processed_training = false;

        process = instance.GetTrainingProcess();

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.processing) && process.ProcessorInUse() && process.ProcessorFinished())
        {
            instance.SetTrainingCustomer(null);
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //pick up food for the blender
    private static bool InitTrainingBlender1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiInfo info = SushiInfo.instance;
        SushiControls controls = SushiControls.instance;

        bool initialised = false;

        controls.SetActiveControls(0);
        instance.SetTrainingCustomer(null);

        int customer_count = manager.getSitOnSeatCount();

        for (int i = 0; i < customer_count; i++)
        {
            SushiCustomer temp_customer = manager.getSitOnSeatCustomer(i);
            if ((temp_customer.Get_mAction() == SushiCustomer.CustomerAction.takeorder) &&
                (temp_customer.GetShoppingItem(0).basedish != "Donuts") &&
                (temp_customer.GetShoppingItem(0).process != 0) &&
                (manager.getChef(1).GetState() == SushiChef.ChefState.idle))
            {
                if ((manager.getChef(1).left_hand == null) || (manager.getChef(1).right_hand == null))
                {
                    instance.SetTrainingCustomer(temp_customer);

                    instance.SetTrainingFoodName(instance.GetTrainingCustomer().GetShoppingItem(0).basedish);
                    break;
                }
            }
        }

        // The arrow goes 10 units left of the counter definition named after the customer's base
        // dish.
        if (instance.GetTrainingCustomer() != null)
        {
            SushiCounter.COUNTERDEF counter = null;

            train_menu.ActivatePanel(def.display_name, def.input);

            int info_length = info.CounterInfoCount();

            for (int i = 0; i < info_length; i++)
            {
                counter = info.CounterInfoItem(i);
                if (counter.name == instance.GetTrainingFoodName())
                    break;
            }

            Vector2 pos = new Vector2
            (counter.pos.x - 10.0f, counter.pos.y);

            train_menu.PositionArrow(def.display_name, pos);

            instance.setTutorialMode(true);
            controls.SetActiveControls(def.controls);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 0 enters pickup_food.
    /// </summary>
    private static bool ProcTrainingBlender1(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(0).GetState() == SushiChef.ChefState.pickup_food)
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Starts when chef 0 is idle after working. It points 10 units below the food item carrying
    /// the stored food name.
    /// </summary>
    private static bool InitTrainingBlender2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        if ((manager.getChefCount() > 0) &&
            (manager.getChef(0).GetState() == SushiChef.ChefState.idle) &&
            //if chef on food fountain just after pickup food
            (manager.getChef(0).GetPreviousState() == SushiChef.ChefState.working))
        {
            train_menu.ActivatePanel(def.display_name, def.input);

            int food_count = manager.getFoodItemCount();
            SushiFoodItem food = null;

            for (int i = 0; i < food_count; i++)
            {
                food = manager.getFoodItem(i);
                if (food.mFood.name == instance.GetTrainingFoodName())
                    break;
            }

            Vector2 pos = new Vector2
            (food.transform.localPosition.x, food.transform.localPosition.y - 10.0f);

            train_menu.PositionArrow(def.display_name, pos);

            initialised = true;
        }

        return initialised;
    }

    /// <summary>
    /// Done when chef 1 is idle after picking.
    /// </summary>
    private static bool ProcTrainingBlender2(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.picking))
        {

            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Always succeeds. It stores the first processor not flagged as a toaster and points 10 units
    /// below it.
    /// </summary>
    private static bool InitTrainingBlender3(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiManager manager = SushiManager.instance;

        bool initialised = false;


        train_menu.ActivatePanel(def.display_name, def.input);

        JuiceProcess process = null;

        int process_count = manager.getProcessorCount();
        for (int i = 0; i < process_count; i++)
        {
            process = manager.getProcessor(i);
            if (process.toaster == false)
                break;
        }


        instance.SetTrainingProcess(process);

        Vector2 pos = new Vector2
        (process.transform.localPosition.x, process.transform.localPosition.y - 10.0f);

        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Same completion test as ProcTrainingToaster2, but it keeps the training customer because
    /// InitTrainingBlender5 still needs that customer's menu.
    /// </summary>
    private static bool ProcTrainingBlender3(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        JuiceProcess process;
        bool processed_training = false;

        process = instance.GetTrainingProcess();

        if ((manager.getChef(1).GetState() == SushiChef.ChefState.idle) && (manager.getChef(1).GetPreviousState() == SushiChef.ChefState.processing) && process.ProcessorInUse() && process.ProcessorFinished())
        {

            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// Points again at the processor stored by InitTrainingBlender3.
    /// </summary>
    private static bool InitTrainingBlender4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);


        JuiceProcess process = instance.GetTrainingProcess();

        Vector2 pos = new Vector2(process.transform.localPosition.x, process.transform.localPosition.y - 10.0f);

        train_menu.PositionArrow(def.display_name, pos);
        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Done once that processor is no longer in use.
    /// </summary>
    private static bool ProcTrainingBlender4(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        JuiceProcess process = instance.GetTrainingProcess();

        if (!process.ProcessorInUse())
        {
            train_menu.DeActivatePanel(def.display_name);
            processed_training = true;
        }

        return processed_training;
    }

    /// <summary>
    /// The arrow goes 15 units right of the training customer's menu.
    /// </summary>
    private static bool InitTrainingBlender5(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool initialised = false;

        train_menu.ActivatePanel(def.display_name, def.input);
        
        Vector2 pos = new Vector2(instance.GetTrainingCustomer().mMenu.transform.localPosition.x + 15.0f,
                                  instance.GetTrainingCustomer().mMenu.transform.localPosition.y);
        train_menu.PositionArrow(def.display_name, pos);

        initialised = true;

        return initialised;
    }

    /// <summary>
    /// Ends the blender lesson when chef 1 feeds, clearing the shared customer and turning tutorial
    /// mode off.
    /// </summary>
    private static bool ProcTrainingBlender5(TRAINDEF def)
    {
        SushiManager manager = SushiManager.instance;
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        bool processed_training = false;

        if (manager.getChef(1).GetState() == SushiChef.ChefState.feeding)
        {
            instance.SetTrainingCustomer(null);
            train_menu.DeActivatePanel(def.display_name);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }

    //charms
    private static bool InitCharmTraining(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;
        GameGlobals game_data = GameGlobals.instance;

        bool initialised = false;

        if (game_data.save_data.hasChest)
        {
            if (game_data.save_data.numSpecials[3] != 0 || game_data.save_data.numSpecials[0] != 0
            || game_data.save_data.numSpecials[1] != 0 || game_data.save_data.numSpecials[2] != 0)
            {
                train_menu.ActivatePanel(def.display_name, def.input);
                game_menu.EnableContinueButton(false);
                instance.setTutorialMode(true);

                initialised = true;
            }
        
        }
        return initialised;
    }

    /// <summary>
    /// Done once GameGlobals reports a non-empty active charm; the continue button is enabled
    /// again.
    /// </summary>
    private static bool ProcCharmTraining(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;
        GameGlobals game_data = GameGlobals.instance;


        bool processed_training = false;

        if (game_data.GetActiveCharm() != String.Empty){
            train_menu.DeActivatePanel(def.display_name);
            game_menu.EnableContinueButton(true);
            instance.setTutorialMode(false);
            processed_training = true;
        }

        return processed_training;
    }
    //end of story exit
    private static bool InitTrainingEndGame(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;
        SushiGameMenu game_menu = SushiGameMenu.instance;
        TextRef text = TextRef.instance;

        bool initialised = false;

        if (game_menu.StoryComplete() && game_menu.IsExitActive())
        {
            train_menu.ActivatePanel(def.display_name, def.input);
            train_menu.ChangeSpriteText(def.display_name, "OtherText", text.GetTextRef("TXID_EXITTOTOWN"));
            instance.setTutorialMode(true);

            train_menu.ResetButtonPress();

            initialised = true;
        }
        return initialised;
    }

    /// <summary>
    /// Always returns false, so once started this step stays initialised and never completes.
    /// </summary>
    private static bool ProcTrainingEndGame(TRAINDEF def)
    {
        SushiTrainingMenus train_menu = SushiTrainingMenus.instance;

        bool processed_training = false;

        return processed_training;
    }
}
