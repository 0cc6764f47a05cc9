using UnityEngine;

// Loads the game's levels: every level change goes through LoadNextLevel.
public class GameHub : MonoBehaviour {

	public enum LevelType {
		Main,
		Bubble,
		Sushi,
		Juice,
		Egghouse,
		Shop,
	};

	public static GameHub instance;
	public LevelType currentLevel;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The scene is loaded by the enum's name, so scene names must match exactly: Sushi loads
	/// "Sushi".
	/// </summary>
	public void LoadNextLevel(LevelType level) {
		currentLevel = level;
		Application.LoadLevel(level.ToString());
	}
}
