using System;
using System.Reflection;
using UnityEngine;

// The start: creates what the game's boot scene would hold (the persistent objects every level uses),
// registers the level scenes, loads the town map (Main) and hands over to the host's console.
public static class Program {

	public static void Main(string[] args) {
		Boot();
		Host.RunConsole(Console.In);
	}

	public static void Boot() {
		Host.Reset();
		Scenes.Register();
		Host.Build(CreatePersistentObjects);
		Application.LoadLevel("Main");
	}

	static void CreatePersistentObjects() {
		new GameObject("GameHub").AddComponent<GameHub>();
		new GameObject("ScreenFade").AddComponent<ScreenFade>();
		new GameObject("GameClock").AddComponent<GameClock>();
		new GameObject("RandomGen").AddComponent<RandomGen>();
		new GameObject("TextRef").AddComponent<TextRef>();
		GameAudio audio = new GameObject("GameAudio").AddComponent<GameAudio>();
		// Each sound field gets a placeholder sound prefab: an AudioSource with no clip.
		foreach (FieldInfo field in typeof(GameAudio).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (field.FieldType != typeof(GameObject)) continue;
			GameObject sound = Host.Prefab(field.Name);
			sound.AddComponent<AudioSource>().loop = field.Name.EndsWith("MusicPrefab");
			field.SetValue(audio, sound);
		}
		// After GameAudio: GameGlobals wakes loading the last profile and hands its volumes to GameAudio.
		new GameObject("GameGlobals").AddComponent<GameGlobals>();
	}
}
