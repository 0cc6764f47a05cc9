using UnityEngine;

// Level Egghouse: the egg house (pet care, selling, graduation, the creature store).
public static class EgghouseScene {

	public static void Build() {
		Scenes.MainCamera();
	}
}
