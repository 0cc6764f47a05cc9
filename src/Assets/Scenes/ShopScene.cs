using UnityEngine;

// Level Shop: the general store (StoreData's Sushi, Juice, Bubble and Creature tabs).
public static class ShopScene {

	public static void Build() {
		Scenes.MainCamera();
	}
}
