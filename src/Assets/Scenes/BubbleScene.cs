using UnityEngine;

// Level Bubble: the fruit garden day (GardenCamera, the cart, the calendar, the stores).
public static class BubbleScene {

	public static void Build() {
		Scenes.MainCamera();
	}
}
