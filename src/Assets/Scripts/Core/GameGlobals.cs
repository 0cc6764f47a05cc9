using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

// The game's global state, kept across levels: the player's profile (SaveData, one XML file per player
// in the folder named by GAME_SAVE_DIR, default ~/.gardenmania), the story line, the town quests and
// charms, the restaurants' items and upgrades, the fountain pieces, the training flags and the flags
// that pass from one level to the next.
public class GameGlobals : MonoBehaviour {

	// One restaurant item: the name the game uses, the SaveData field that holds it,
	// its amount in a new profile and the most the store can bring it to.
	public class ITEMDEF {
		public string name;
		public FieldInfo field;
		public int start;
		public int max;

		public ITEMDEF(string p_name, string p_field, int p_start, int p_max) {
			name = p_name;
			field = typeof(SaveData).GetField(p_field);
			start = p_start;
			max = p_max;
		}
	};

	// One town quest: the tracked item it counts, the words that describe it and the count to reach.
	public class QUESTDEF {
		public string item;
		public string verb;
		public string text;
		public int goal;

		public QUESTDEF(string p_item, string p_verb, string p_text, int p_goal) {
			item = p_item;
			verb = p_verb;
			text = p_text;
			goal = p_goal;
		}
	};

	public static GameGlobals instance;

	public SaveData save_data;
	public StoryLine currentStoryLine;
	public QUEST_REWARD picked_questreward_item = QUEST_REWARD.NONE;

	// QuestItem charm shown by DisplayAllQuestItem
	public GameObject questItemPrefab;

	private const int GAMEUNLOCK_SUSHI_FOUNTAIN = 2;	// StoryLine: back to the sushi restaurant after the first fountain piece
	private const uint FOUNTAIN_ALL_PLACED = (1u << (int)FOUNTAIN_PIECES.TotalPieces) - 1;	// 0x1FFFFF
	private const int LOGO_COUNT = 2;

	private static XmlSerializer save_serializer = new XmlSerializer(typeof(SaveData));

	private string save_folder;
	private string current_profile = string.Empty;

	private bool town_map_loading_flag = false;
	private bool game_from_town_map_flag = false;
	private bool random_level = false;
	private int complete_congrats_flag = 0;
	private bool freeplay_tutorial = false;
	private bool full_screen = false;
	private string active_charm = string.Empty;
	private QuestItem[] quest_items = new QuestItem[(int)QUEST_REWARD.TOTAL_REWARDS];

	private static ITEMDEF[] sushi_items = new ITEMDEF[] {
		new ITEMDEF("Clam", "sushi_clam", 4, 4),
		new ITEMDEF("Fish", "sushi_fish", 4, 4),
		new ITEMDEF("Shrimp", "sushi_shrimp", 4, 4),
		new ITEMDEF("Crab", "sushi_crab", 4, 4),
		new ITEMDEF("Lobster", "sushi_lobster", 4, 4),
		new ITEMDEF("Rice", "sushi_rice", 2, 4),
		new ITEMDEF("Salad", "sushi_salad", 2, 4),
		new ITEMDEF("Sake", "sushi_sake", 2, 4),
		new ITEMDEF("Pie", "sushi_pie", 2, 4),
		new ITEMDEF("Ice Cream", "sushi_ice_cream", 2, 4),
		new ITEMDEF("Tea", "sushi_tea", 2, 4),
		new ITEMDEF("Plates", "sushi_plates", 1, 4),
		new ITEMDEF("Inline", "sushi_inline", 0, 5),
		new ITEMDEF("Chef", "sushi_chef", 0, 1),
		new ITEMDEF("SushiChairs", "sushi_sushi_chairs", 0x07, 0x1F),		// bit mask of the 5 sushi chairs
		new ITEMDEF("DessertChairs", "sushi_dessert_chairs", 0x0F, 0x0F),	// bit mask of the 4 dessert chairs
		new ITEMDEF("Restaurant", "sushi_restaurant", 0, 2),
		new ITEMDEF("SushiChairUpgrade", "sushi_sushi_chair_upgrade", 0, 2),
		new ITEMDEF("DessertChairUpgrade", "sushi_dessert_chair_upgrade", 0, 2),
	};

	private static ITEMDEF[] juice_items = new ITEMDEF[] {
		new ITEMDEF("Orange", "juice_orange", 4, 4),
		new ITEMDEF("Strawberry", "juice_strawberry", 4, 4),
		new ITEMDEF("Apple", "juice_apple", 4, 4),
		new ITEMDEF("Grape", "juice_grape", 4, 4),
		new ITEMDEF("Pineapple", "juice_pineapple", 4, 4),
		new ITEMDEF("Chocolate", "juice_chocolate", 4, 4),
		new ITEMDEF("Cream", "juice_cream", 4, 4),
		new ITEMDEF("Decoration", "juice_decoration", 4, 4),
		new ITEMDEF("Candy", "juice_candy", 2, 2),
		new ITEMDEF("Donuts", "juice_donuts", 2, 2),
		new ITEMDEF("Tea", "juice_tea", 2, 4),
		new ITEMDEF("Plates", "juice_plates", 1, 4),
		new ITEMDEF("Oven", "juice_oven", 1, 2),
		new ITEMDEF("Blender", "juice_blender", 1, 2),
		new ITEMDEF("Restaurant", "juice_restaurant", 0, 2),
		new ITEMDEF("DessertChairs", "juice_dessert_chairs", 0x07, 0x1F),	// bit mask of the 5 juice chairs
		new ITEMDEF("StrawberryCarpet", "juice_strawberry_carpet", 0, 1),
		new ITEMDEF("AppleCarpet", "juice_apple_carpet", 0, 1),
		new ITEMDEF("OrangeCarpet", "juice_orange_carpet", 0, 1),
	};

	// Town quests, in the order of the quest type ids the game menus switch on.
	// Quest 0 of every game is the magic chest; quests 1.. go round these lists with a growing goal.
	private static QUESTDEF[] sushi_quests = new QUESTDEF[] {
		new QUESTDEF("Clam", "TXID_SERVE", "Clam Sushi", 15),
		new QUESTDEF("Fish", "TXID_SERVE", "Fish Sushi", 15),
		new QUESTDEF("Shrimp", "TXID_SERVE", "Shrimp Sushi", 15),
		new QUESTDEF("Crab", "TXID_SERVE", "Crab Sushi", 15),
		new QUESTDEF("Lobster", "TXID_SERVE", "Lobster Sushi", 15),
		new QUESTDEF("Rice", "TXID_SERVE", "Rice", 10),
		new QUESTDEF("Salad", "TXID_SERVE", "Salad", 10),
		new QUESTDEF("Sake", "TXID_SERVE", "Sake", 10),
		new QUESTDEF("Pie", "TXID_SERVE", "Pie", 10),
		new QUESTDEF("Ice Cream", "TXID_SERVE", "Ice Cream", 10),
	};

	private static QUESTDEF[] juice_quests = new QUESTDEF[] {
		new QUESTDEF("JuiceOrange", "TXID_SERVE", "Orange Juice", 15),
		new QUESTDEF("JuiceStrawberry", "TXID_SERVE", "Strawberry Juice", 15),
		new QUESTDEF("JuiceApple", "TXID_SERVE", "Apple Juice", 15),
		new QUESTDEF("JuiceGrape", "TXID_SERVE", "Grape Juice", 15),
		new QUESTDEF("JuicePineapple", "TXID_SERVE", "Pineapple Juice", 15),
		new QUESTDEF("Chocolate", "TXID_SERVE", "Chocolate Toppings", 10),
		new QUESTDEF("Cream", "TXID_SERVE", "Cream Toppings", 10),
		new QUESTDEF("Decoration", "TXID_SERVE", "Decorations", 10),
		new QUESTDEF("Candy", "TXID_SERVE", "Candy", 10),
		new QUESTDEF("Donuts", "TXID_SERVE", "Donuts", 10),
	};

	private static QUESTDEF[] garden_quests = new QUESTDEF[] {
		new QUESTDEF("Apple", "TXID_COLLECT", "Apples", 40),
		new QUESTDEF("Strawberry", "TXID_COLLECT", "Strawberries", 40),
		new QUESTDEF("Orange", "TXID_COLLECT", "Oranges", 40),
		new QUESTDEF("Grape", "TXID_COLLECT", "Grapes", 40),
		new QUESTDEF("Pineapple", "TXID_COLLECT", "Pineapples", 5),
		new QUESTDEF("Honey", "TXID_COLLECT", "Honey", 5),
		new QUESTDEF("Spiders", "TXID_KILL", "Black Spiders", 10),
	};

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);

		save_folder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		if (string.IsNullOrEmpty(save_folder)) {
			save_folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gardenmania");
		}
		Directory.CreateDirectory(save_folder);

		// Start with the profile played last, if it is still there
		string default_file = DefaultProfileFile();
		if (File.Exists(default_file)) {
			string profile = ProfilePath(File.ReadAllText(default_file).Trim());
			if (File.Exists(profile)) {
				current_profile = profile;
			}
		}

		currentStoryLine = new StoryLine();
		LoadGameData();
	}

	#region profiles
	private string ProfilePath(string name) {
		return Path.Combine(save_folder, name + ".xml").Replace('\\', '/');
	}

	private string DefaultProfileFile() {
		return Path.Combine(save_folder, "default_profile.txt");
	}

	// A new profile's data
	private SaveData NewSaveData(string name) {
		SaveData data = new SaveData();
		data.profile_name = name;
		data.cartHealth = BUBBLE_GLOBAL.MAX_CARTHEALTH;
		data.tankCapacity = 10;

		for (int i = 0; i < data.fuzzballs.Length; i++) {
			data.fuzzballs[i] = new petAttr();
		}

		// every game starts on the magic chest quest (index = GAMETYPE SUSHI, JUICE, GARDEN)
		for (int i = 0; i < data.townQuests.Length; i++) {
			questData quest = new questData();
			quest.id = 0;
			quest.game = i;
			quest.goal = 1;
			quest.reward = (int)QUEST_REWARD.CHEST;
			data.townQuests[i] = quest;
		}

		foreach (ITEMDEF def in sushi_items) {
			def.field.SetValue(data, def.start);
		}
		foreach (ITEMDEF def in juice_items) {
			def.field.SetValue(data, def.start);
		}

		// fountain pieces are found in the order fountain_1 .. fountain_21
		for (int i = 0; i < data.fountain_piece_list.Length; i++) {
			data.fountain_piece_list[i] = i + 1;
		}

		// the tracked items are the items of the town quests
		int track = 0;
		foreach (QUESTDEF[] list in new QUESTDEF[][] { sushi_quests, juice_quests, garden_quests }) {
			foreach (QUESTDEF def in list) {
				data.tracked_info_string[track] = def.item;
				data.tracked_info_number[track] = 0;
				track++;
			}
		}
		return data;
	}

	private void WriteSaveData(string path) {
		using (StreamWriter writer = new StreamWriter(path)) {
			save_serializer.Serialize(writer, save_data);
		}
	}

	// The profile files (paths ending in ".xml"), in name order
	public void GetAvailableProfiles(ref string[] list) {
		list = Directory.GetFiles(save_folder, "*.xml");
		for (int i = 0; i < list.Length; i++) {
			list[i] = list[i].Replace('\\', '/');
		}
		Array.Sort(list, StringComparer.Ordinal);
	}

	public void CreateGameData(string name) {
		save_data = NewSaveData(name);
		currentStoryLine.SetupStoryLine(save_data.curTaskId);
		WriteSaveData(ProfilePath(name));
	}

	public void SetCurrentProfile(string path) {
		current_profile = path;
	}

	public bool IsCurrentProfile(string path) {
		return current_profile == path;
	}

	public string GetCurrentProfile() {
		return current_profile;
	}

	// The current profile becomes the one the game starts with next time
	public void SetDefaultProfile() {
		File.WriteAllText(DefaultProfileFile(), Path.GetFileNameWithoutExtension(current_profile));
	}

	// Reads the current profile (without one the game runs on a new profile's data) and hands its volumes to GameAudio
	public void LoadGameData() {
		if (current_profile == string.Empty) {
			save_data = NewSaveData(string.Empty);
		} else {
			using (StreamReader reader = new StreamReader(current_profile)) {
				save_data = (SaveData)save_serializer.Deserialize(reader);
			}
		}
		currentStoryLine.SetupStoryLine(save_data.curTaskId);
		GameAudio.instance.ChangeSoundVolume(save_data.sfx_volume);
		GameAudio.instance.ChangeMusicVolume(save_data.music_volume);
	}

	public void SaveGameData() {
		if (current_profile != string.Empty) {
			WriteSaveData(current_profile);
		}
	}

	public void DeleteGameData(string path) {
		File.Delete(path);
	}
	#endregion

	#region money_and_items
	public int GetEarnings() {
		return save_data.money;
	}

	public void SetEarnings(int money) {
		save_data.money = money;
	}

	private ITEMDEF FindItem(ITEMDEF[] list, string name) {
		foreach (ITEMDEF def in list) {
			if (def.name == name) {
				return def;
			}
		}
		Debug.Log("GameGlobals: no item " + name);
		return null;
	}

	private int GetItem(ITEMDEF[] list, string name) {
		ITEMDEF def = FindItem(list, name);
		if (def == null) {
			return 0;
		}
		return (int)def.field.GetValue(save_data);
	}

	private void SetItem(ITEMDEF[] list, string name, int available) {
		ITEMDEF def = FindItem(list, name);
		if (def != null) {
			def.field.SetValue(save_data, available);
		}
	}

	private int GetMaxItem(ITEMDEF[] list, string name) {
		ITEMDEF def = FindItem(list, name);
		if (def == null) {
			return 0;
		}
		return def.max;
	}

	public int GetSushiAvailable(string name) {
		return GetItem(sushi_items, name);
	}

	public void SetSushiAvailable(string name, int available) {
		SetItem(sushi_items, name, available);
	}

	public int GetMaxSushiAvailable(string name) {
		return GetMaxItem(sushi_items, name);
	}

	public int GetJuiceAvailable(string name) {
		return GetItem(juice_items, name);
	}

	public void SetJuiceAvailable(string name, int available) {
		SetItem(juice_items, name, available);
	}

	public int GetMaxJuiceAvailable(string name) {
		return GetMaxItem(juice_items, name);
	}

	public int GetItemAvailable(bool juice, string name) {
		if (juice) {
			return GetJuiceAvailable(name);
		}
		return GetSushiAvailable(name);
	}

	public int GetMaxItemAvailable(bool juice, string name) {
		if (juice) {
			return GetMaxJuiceAvailable(name);
		}
		return GetMaxSushiAvailable(name);
	}

	public void IncrementItem(bool juice, string name) {
		if (juice) {
			SetJuiceAvailable(name, GetJuiceAvailable(name) + 1);
		} else {
			SetSushiAvailable(name, GetSushiAvailable(name) + 1);
		}
	}

	public int GetCurrentSushiLevel() {
		return save_data.sushi_level_number;
	}

	public int GetCurrentFreeplaySushiLevel() {
		return save_data.freeplay_sushi_level;
	}

	public int GetCurrentFreeplayJuiceLevel() {
		return save_data.freeplay_juice_level;
	}
	#endregion

	#region training
	public bool GetTownTrainingComplete() {
		return save_data.town_training;
	}

	public void SetTownTrainingComplete(bool flag) {
		save_data.town_training = flag;
	}

	public bool GetFountainTrainingComplete() {
		return save_data.fountain_training_complete;
	}

	public void SetFountainTrainingComplete(bool flag) {
		save_data.fountain_training_complete = flag;
	}

	// The fountain part of the story is over once the story has gone past
	// "back to the sushi restaurant" (the town map's hint for that step)
	public bool GetFountainComplete() {
		return save_data.curTaskId > GAMEUNLOCK_SUSHI_FOUNTAIN;
	}

	public bool GetBubbleTraining() {
		return save_data.bubble_training;
	}

	public void SetBubbleTraining(bool flag) {
		save_data.bubble_training = flag;
	}

	public bool GetCenterTraining() {
		return save_data.center_training;
	}

	public void SetCenterTraining(bool flag) {
		save_data.center_training = flag;
	}

	// The town map's hint to the juice restaurant ends once a juice day has been played
	public bool GetJuiceTraining() {
		return save_data.juice_level_number > 0;
	}

	public bool GetSushiPrepTraining() {
		return save_data.sushi_prep_training;
	}

	public void SetSushiPrepTraining(bool flag) {
		save_data.sushi_prep_training = flag;
	}

	public bool GetSushiPrepHandsTraining() {
		return save_data.sushi_prep_hands_training;
	}

	public void SetSushiPrepHandsTraining(bool flag) {
		save_data.sushi_prep_hands_training = flag;
	}

	public bool GetSushiTrainingComplete(int index) {
		return save_data.sushi_training[index];
	}

	public void SetSushiTrainingComplete(int index, bool flag) {
		save_data.sushi_training[index] = flag;
	}

	public bool GetJuiceTrainingComplete(int index) {
		return save_data.juice_training[index];
	}

	public void SetJuiceTrainingComplete(int index, bool flag) {
		save_data.juice_training[index] = flag;
	}
	#endregion

	#region flags
	// Set when a level returns to the town map: the map then skips the splash and title panels
	public void SetTownMapLoadingFlag(bool flag) {
		town_map_loading_flag = flag;
	}

	public bool isTownMapLoadingFlagFromGame() {
		return town_map_loading_flag;
	}

	public void SetGameFromTownMapFlag(bool flag) {
		game_from_town_map_flag = flag;
	}

	// Free play: every level can be played
	public void SetRandomLevel(bool flag) {
		random_level = flag;
	}

	public bool GetRandomLevel() {
		return random_level;
	}

	public void setCompleteCongratsFlag(int flag) {
		complete_congrats_flag = flag;
	}

	public int getCompleteCongratsFlag() {
		return complete_congrats_flag;
	}

	public void ShowFreeplayTutorial(bool flag) {
		freeplay_tutorial = flag;
	}

	public bool GetFreeplayTutorial() {
		return freeplay_tutorial;
	}

	public void SetFullScreen(bool flag) {
		full_screen = flag;
	}

	public bool GetFullScreen() {
		return full_screen;
	}

	public void SetSFXVolume(float volume) {
		save_data.sfx_volume = volume;
	}

	public float GetSFXVolume() {
		return save_data.sfx_volume;
	}

	public void SetMusicVolume(float volume) {
		save_data.music_volume = volume;
	}

	public float GetMusicVolume() {
		return save_data.music_volume;
	}

	// The level GameHub loaded last
	public GameHub.LevelType GetCurrentGameType() {
		return GameHub.instance.currentLevel;
	}
	#endregion

	#region fountain
	// "fountain_N" -> the piece number N (1..21)
	private int FountainPieceNumber(string name) {
		return int.Parse(name.Substring("fountain_".Length));
	}

	// "fountain_N" -> the fountain sprite of piece N: piece N is FOUNTAIN_PIECES value N-1,
	// the order of Fountain.fountain_sprites
	public int GetFountainID(string name) {
		return FountainPieceNumber(name) - 1;
	}

	// The number of the i-th piece found
	public int GetFountainPiece(int index) {
		return save_data.fountain_piece_list[index];
	}

	// Bit N-1 set: piece N owned
	public uint GetFountainPiecesOwned() {
		return save_data.fountain_pieces_owned;
	}

	// Bit N-1 set: piece N placed on the fountain
	public uint GetFountainPiecesPlaced() {
		return save_data.fountain_pieces_placed;
	}

	public void SetFountainPiecesPlaced(int piece) {
		save_data.fountain_pieces_placed |= 1u << piece;
	}

	public bool isFountainPieceAllPlaced() {
		return save_data.fountain_pieces_placed == FOUNTAIN_ALL_PLACED;
	}

	// A story reward: the "fountain_N" animations give piece N; the others (unlocks) give no piece
	public void GiveFountainReward(string anim) {
		if (anim.StartsWith("fountain_")) {
			save_data.fountain_pieces_owned |= 1u << (FountainPieceNumber(anim) - 1);
		}
	}
	#endregion

	#region quests
	private QUESTDEF[] GetQuestList(GAMETYPE game) {
		if (game == GAMETYPE.SUSHI) {
			return sushi_quests;
		}
		if (game == GAMETYPE.JUICE) {
			return juice_quests;
		}
		return garden_quests;
	}

	// Index of the game's quest in save_data.townQuests and in the menus' quest display loop
	public int GetCurrentGameFirstQuest(GAMETYPE game) {
		return save_data.townQuests[(int)game].game;
	}

	// The current quest's type: its index in the game's quest list, QUEST_TYPE.CHEST for the magic chest
	public int GetCurrentGameQuestTypeId(GAMETYPE game) {
		questData quest = save_data.townQuests[(int)game];
		if (quest.reward == (int)QUEST_REWARD.CHEST) {
			return (int)QUEST_TYPE.CHEST;
		}
		return (quest.id - 1) % GetQuestList(game).Length;
	}

	// Quest id (1..) of the game: the next item of its list, a bigger goal each round, a charm as reward
	private void SetupQuest(GAMETYPE game, int id) {
		QUESTDEF[] list = GetQuestList(game);
		QUESTDEF def = list[(id - 1) % list.Length];
		questData quest = save_data.townQuests[(int)game];
		quest.id = id;
		quest.game = (int)game;
		quest.goal = def.goal * (1 + (id - 1) / list.Length);
		quest.reward = (id - 1) % (int)QUEST_REWARD.TOTAL_REWARDS;
		SetTrackedItem(def.item, 0);
	}

	// At the end of a day: true when the game's quest is done (the next one is then set up).
	// The magic chest (found in the garden) opens the item quests of every game.
	public bool AdvanceQuest(GAMETYPE game, int amount, int gameLevel, bool dayFinished, bool hasChest) {
		questData quest = save_data.townQuests[(int)game];
		Debug.Log("AdvanceQuest " + game + " level " + gameLevel + " amount " + amount + " " + quest.getInfoText());
		if (!dayFinished || !hasChest) {
			return false;
		}

		if (quest.reward == (int)QUEST_REWARD.CHEST) {
			if (game != GAMETYPE.GARDEN) {
				return false;
			}
			SetupQuest(GAMETYPE.SUSHI, 1);
			SetupQuest(GAMETYPE.JUICE, 1);
			SetupQuest(GAMETYPE.GARDEN, 1);
			return true;
		}

		if (amount < quest.goal) {
			return false;
		}
		save_data.numSpecials[quest.reward]++;
		SetupQuest(game, quest.id + 1);
		return true;
	}

	// desc: what to do; amount: "count/goal".
	// With separateAmount false (the town map's list) desc also holds the amount and amount gets the game's name.
	public void getQuestDesc(GAMETYPE game, ref string desc, ref string amount, bool separateAmount) {
		TextRef textref = TextRef.instance;
		questData quest = save_data.townQuests[(int)game];
		int type = GetCurrentGameQuestTypeId(game);

		if (type == (int)QUEST_TYPE.CHEST) {
			desc = textref.GetTextRef("TXID_STORY_CHEST");
			amount = (save_data.hasChest ? 1 : 0) + "/" + quest.goal;
		} else {
			QUESTDEF def = GetQuestList(game)[type];
			desc = textref.GetTextRef(def.verb) + " " + quest.goal + " " + def.text;
			amount = GetTrackedItem(def.item) + "/" + quest.goal;
		}

		if (!separateAmount) {
			desc = desc + " (" + amount + ")";
			if (game == GAMETYPE.SUSHI) {
				amount = textref.GetTextRef("TXID_QUEST_SUSHI");
			} else if (game == GAMETYPE.JUICE) {
				amount = textref.GetTextRef("TXID_QUEST_JUICE");
			} else {
				amount = textref.GetTextRef("TXID_QUEST_BUBBLE");
			}
		}
	}

	// Counts of the quest items (save_data.tracked_info_string/number); other names are not tracked
	public uint GetTrackedItem(string name) {
		int index = Array.IndexOf(save_data.tracked_info_string, name);
		if (index < 0) {
			return 0;
		}
		return save_data.tracked_info_number[index];
	}

	public void AddToTrackedItem(string name, int amount) {
		int index = Array.IndexOf(save_data.tracked_info_string, name);
		if (index >= 0) {
			save_data.tracked_info_number[index] = (uint)Math.Max(0, (int)save_data.tracked_info_number[index] + amount);
		}
	}

	private void SetTrackedItem(string name, uint count) {
		save_data.tracked_info_number[Array.IndexOf(save_data.tracked_info_string, name)] = count;
	}

	// The charms (quest rewards) from the opened quest chest: one QuestItem per charm with its count,
	// in a row below the chest ("QuestSymbol" of the game menu's intro panel) and parented to it
	public void DisplayAllQuestItem() {
		GameObject chest = GameObject.Find("QuestSymbol");
		for (int i = 0; i < quest_items.Length; i++) {
			if (quest_items[i] != null) {
				Destroy(quest_items[i].gameObject);
			}
			GameObject item = (GameObject)Instantiate(questItemPrefab, chest.transform.position, Quaternion.identity);
			PackedSprite sprite = item.GetComponent<PackedSprite>();
			float size = sprite.width * item.transform.localScale.x;
			item.transform.position = chest.transform.position + new Vector3((i - 1.5f) * size * 1.25f, -size, -0.1f);
			item.transform.parent = chest.transform;
			quest_items[i] = item.GetComponent<QuestItem>();
			quest_items[i].Setup((QUEST_REWARD)i, true);
		}
	}

	// The picked charm shows its decor (QuestItem does that itself); unhighlighting hides it
	public void UpdateHighLight(QUEST_REWARD type, bool flag) {
		QuestItem item = quest_items[(int)type];
		if (item != null && !flag) {
			item.HideDecor();
		}
	}

	// Customer colour that gets the charm bonus ("Red", "Green", "Blue", "Yellow"), string.Empty for none
	public void SetActiveCharm(string color) {
		active_charm = color;
	}

	public string GetActiveCharm() {
		return active_charm;
	}
	#endregion

	#region splash
	// The publisher splash "branding/splashN": art is missing, so a blank texture
	public Texture2D LoadTexture(string path) {
		return new Texture2D(1, 1);
	}

	// How many publisher splashes the loading sequence shows
	public int CountLogos() {
		return LOGO_COUNT;
	}
	#endregion
}
