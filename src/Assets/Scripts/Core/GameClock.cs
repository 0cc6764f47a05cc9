using UnityEngine;

// The game's frame clock: movement per frame is speed * getClockDelta() (seconds of game time).
public class GameClock : MonoBehaviour {

	public static GameClock instance;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// Seconds since the last frame; 0 while the game is paused through Time.timeScale.
	public float getClockDelta() {
		return Time.deltaTime;
	}
}
