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

	// ---- building blocks of the scene builders ----
	// An object placed at a local position under its parent (the parent's scale applies as Transform.parent does).
	public static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Sprite<T>(GameObject go, float w, float h) where T : SpriteRoot {
		T sprite = go.AddComponent<T>();
		sprite.width = w;
		sprite.height = h;
		return sprite;
	}

	public static UIButton Button(string name, GameObject parent, float x, float y, float z, float w, float h, MonoBehaviour target, string method) {
		UIButton b = Sprite<UIButton>(Obj(name, parent, x, y, z), w, h);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	public static UIBtnChangePanel ChangePanelButton(string name, GameObject parent, float x, float y, float z, float w, float h,
	                                          UIPanelManager mgr, string panel, MonoBehaviour target, string method) {
		UIBtnChangePanel b = Sprite<UIBtnChangePanel>(Obj(name, parent, x, y, z), w, h);
		b.panelManager = mgr;
		b.panel = panel;
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	public static SpriteText Text(string name, GameObject parent, float x, float y, float z, string text) {
		SpriteText t = Obj(name, parent, x, y, z).AddComponent<SpriteText>();
		t.text = text;
		return t;
	}
}
