using UnityEngine;

// Levels Sushi and Juice: the restaurant day (one script set; SushiInfo.JuiceGameActive tells them apart).
public static class SushiScene {

	public static void BuildSushi() {
		Build(false);
	}

	public static void BuildJuice() {
		Build(true);
	}

	static void Build(bool juice) {
		Scenes.MainCamera();
	}
}
