using UnityEngine;

// The level scenes, built in code under the names that GameHub.LoadNextLevel loads.
public static class Scenes {

	public static void Register() {
		Host.RegisterScene("Main", MainScene.Build);
		Host.RegisterScene("Bubble", BubbleScene.Build);
		Host.RegisterScene("Sushi", SushiScene.BuildSushi);
		Host.RegisterScene("Juice", SushiScene.BuildJuice);
		Host.RegisterScene("Egghouse", EgghouseScene.Build);
		Host.RegisterScene("Shop", ShopScene.Build);
	}

	// A camera tagged MainCamera, as every level has; it sees the 10 units high that the levels lay out.
	public static Camera MainCamera() {
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = 5f;
		go.transform.position = new Vector3(0f, 0f, -10f);
		return camera;
	}
}
