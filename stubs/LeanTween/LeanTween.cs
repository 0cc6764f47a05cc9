// Stand-in for LeanTween (the tweening library): LeanTween.move along a path, with an ease and an
// on-complete action. Plain replacement written from this game's calls; not LeanTween's code.
// The object moves (transform.position) along the path's points, straight from one to the next at an
// even speed, over `time` scaled seconds, frame by frame; the ease shapes the progress; then onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine, easeInCirc }

public class LTDescr
{
	internal GameObject target;
	internal Vector3[] path;
	internal float time, elapsed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

	float Eased(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) * 0.5f;
			case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
			default: return t;
		}
	}

	// The point a fraction f (0..1) of the way along the path, by length.
	Vector3 PointAt(float f)
	{
		if (path.Length == 1) return path[0];
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += (path[i] - path[i - 1]).magnitude;
		if (total <= 0f) return path[path.Length - 1];
		float want = Mathf.Clamp01(f) * total;
		for (int i = 1; i < path.Length; i++)
		{
			float seg = (path[i] - path[i - 1]).magnitude;
			if (want <= seg && seg > 0f) return path[i - 1] + (path[i] - path[i - 1]) * (want / seg);
			want -= seg;
		}
		return path[path.Length - 1];
	}

	// Advances by dt; true once at the end of the path.
	internal bool Step(float dt)
	{
		elapsed += dt;
		bool done = elapsed >= time;
		target.transform.position = PointAt(done ? 1f : Eased(elapsed / time));
		return done;
	}
}

public static class LeanTween
{
	public static LTDescr move(GameObject gameObject, Vector3[] path, float time)
	{
		LTDescr d = new LTDescr { target = gameObject, path = path ?? new Vector3[0], time = time };
		if (d.path.Length == 0) d.path = new[] { gameObject.transform.position };
		LeanTweenRunner.Add(d);
		return d;
	}
}

// The hidden object that ticks all running tweens, once a frame in its Update.
class LeanTweenRunner : MonoBehaviour
{
	static LeanTweenRunner instance;
	[NonSerialized] readonly List<LTDescr> running = new List<LTDescr>();

	internal static void Add(LTDescr d)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			instance = go.AddComponent<LeanTweenRunner>();
		}
		instance.running.Add(d);
	}

	void Update()
	{
		foreach (LTDescr d in running.ToArray())
		{
			if (d.target == null) { running.Remove(d); continue; }
			if (!d.Step(Time.deltaTime)) continue;
			running.Remove(d);
			if (d.onComplete != null) d.onComplete();
		}
	}
}
