// Stand-in for the EZ GUI plug-in (Above and Beyond Software): EZAnimation and the animations this game
// starts (AnimateScale, AnimatePosition, FadeSprite, FadeText, FadeTextAlpha). Plain replacement written
// from this game's calls; not EZ GUI's code. Do(...) starts an animation that waits `delay`, then moves
// its subject from the start value to the end value over `duration` (scaled seconds, frame by frame,
// shaped by the interpolator), then calls the completion delegate. Modes: FromTo and To go to the given
// value (To without a start value starts from the current one); By without a start value goes to the
// current value + the given amount, and with one goes from that start to the given end, as the callers
// comment their arguments ("Start Value", "End Value").
// One hidden runner object ticks every animation, so they go on while their subject is inactive.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE { By, To, FromTo }

	public delegate void CompletionDelegate(EZAnimation anim);
	public delegate void StartDelegate(EZAnimation anim);
	public delegate float Interpolator(float time, float start, float delta, float duration);

	// Easing curves: value at `time` of a change from `start` by `delta` over `duration`.
	public static float linear(float time, float start, float delta, float duration)
	{
		return duration <= 0f ? start + delta : delta * time / duration + start;
	}
	public static float cubicIn(float time, float start, float delta, float duration)
	{
		if (duration <= 0f) return start + delta;
		float t = time / duration;
		return delta * t * t * t + start;
	}
	public static float expIn(float time, float start, float delta, float duration)
	{
		if (duration <= 0f) return start + delta;
		return time <= 0f ? start : delta * (float)Math.Pow(2.0, 10.0 * (time / duration - 1.0)) + start;
	}
	public static float expOut(float time, float start, float delta, float duration)
	{
		if (duration <= 0f) return start + delta;
		return time >= duration ? start + delta : delta * (1f - (float)Math.Pow(2.0, -10.0 * time / duration)) + start;
	}

	protected ANIM_MODE mode;
	protected bool hasStart;
	Interpolator interpolator;
	float duration, delay, elapsed;
	bool begun;
	StartDelegate startDelegate;
	CompletionDelegate completionDelegate;

	public abstract object GetSubject();
	internal abstract bool SubjectAlive { get; }
	// Fixes the start and end values (when the delay is over).
	protected abstract void Begin();
	// Puts the subject at fraction f (0 start .. 1 end) of the way.
	protected abstract void Apply(float f);

	protected void Run(ANIM_MODE mode, bool hasStart, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		this.mode = mode;
		this.hasStart = hasStart;
		interpolator = interp ?? linear;
		this.duration = Mathf.Max(0f, duration);
		this.delay = Mathf.Max(0f, delay);
		startDelegate = startDel;
		completionDelegate = del;
		EZAnimator.Add(this);
	}

	// Advances by dt; true once at the end value (then the runner drops it and calls Complete).
	internal bool Step(float dt)
	{
		elapsed += dt;
		if (elapsed < delay) return false;
		if (!begun)
		{
			begun = true;
			Begin();
			if (startDelegate != null) startDelegate(this);
		}
		float t = elapsed - delay;
		if (t < duration)
		{
			Apply(interpolator(t, 0f, 1f, duration));
			return false;
		}
		Apply(1f);
		return true;
	}

	internal void Complete() { if (completionDelegate != null) completionDelegate(this); }
}

// Scales a GameObject (localScale).
public class AnimateScale : EZAnimation
{
	GameObject subject;
	Vector3 start, end, given;

	public override object GetSubject() { return subject; }
	internal override bool SubjectAlive { get { return subject != null; } }

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 scale, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		AnimateScale a = new AnimateScale { subject = sub, given = scale };
		a.Run(mode, false, interp, duration, delay, startDel, del);
		return a;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 scale, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		AnimateScale a = new AnimateScale { subject = sub, start = begin, given = scale };
		a.Run(mode, true, interp, duration, delay, startDel, del);
		return a;
	}

	protected override void Begin()
	{
		if (!hasStart) start = subject.transform.localScale;
		end = mode == ANIM_MODE.By && !hasStart ? start + given : given;
	}

	protected override void Apply(float f) { subject.transform.localScale = start + (end - start) * f; }
}

// Moves a GameObject (localPosition).
public class AnimatePosition : EZAnimation
{
	GameObject subject;
	Vector3 start, end, given;

	public override object GetSubject() { return subject; }
	internal override bool SubjectAlive { get { return subject != null; } }

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 pos, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		AnimatePosition a = new AnimatePosition { subject = sub, given = pos };
		a.Run(mode, false, interp, duration, delay, startDel, del);
		return a;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 pos, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		AnimatePosition a = new AnimatePosition { subject = sub, start = begin, given = pos };
		a.Run(mode, true, interp, duration, delay, startDel, del);
		return a;
	}

	protected override void Begin()
	{
		if (!hasStart) start = subject.transform.localPosition;
		end = mode == ANIM_MODE.By && !hasStart ? start + given : given;
	}

	protected override void Apply(float f) { subject.transform.localPosition = start + (end - start) * f; }
}

// Base of the colour fades: start and end colours, By adds.
public abstract class EZColorAnimation : EZAnimation
{
	protected Color start, end, given;

	protected abstract Color Current { get; }
	protected abstract void Set(Color c);

	protected override void Begin()
	{
		if (!hasStart) start = Current;
		end = mode == ANIM_MODE.By && !hasStart ? start + given : given;
	}

	protected override void Apply(float f)
	{
		Set(new Color(start.r + (end.r - start.r) * f, start.g + (end.g - start.g) * f, start.b + (end.b - start.b) * f, start.a + (end.a - start.a) * f));
	}
}

// Fades a sprite's colour (SetColor).
public class FadeSprite : EZColorAnimation
{
	SpriteRoot subject;

	public override object GetSubject() { return subject; }
	internal override bool SubjectAlive { get { return subject != null; } }
	protected override Color Current { get { return subject.Color; } }
	protected override void Set(Color c) { subject.SetColor(c); }

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color color, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		FadeSprite a = new FadeSprite { subject = sprite, given = color };
		a.Run(mode, false, interp, duration, delay, startDel, del);
		return a;
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color begin, Color color, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		FadeSprite a = new FadeSprite { subject = sprite, start = begin, given = color };
		a.Run(mode, true, interp, duration, delay, startDel, del);
		return a;
	}
}

// Fades a text's colour (SetColor).
public class FadeText : EZColorAnimation
{
	SpriteText subject;

	public override object GetSubject() { return subject; }
	internal override bool SubjectAlive { get { return subject != null; } }
	protected override Color Current { get { return subject.Color; } }
	protected override void Set(Color c) { subject.SetColor(c); }

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color color, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		FadeText a = new FadeText { subject = text, given = color };
		a.Run(mode, false, interp, duration, delay, startDel, del);
		return a;
	}

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color begin, Color color, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		FadeText a = new FadeText { subject = text, start = begin, given = color };
		a.Run(mode, true, interp, duration, delay, startDel, del);
		return a;
	}
}

// Fades only a text's alpha; its red, green and blue stay as they are.
public class FadeTextAlpha : EZColorAnimation
{
	SpriteText subject;

	public override object GetSubject() { return subject; }
	internal override bool SubjectAlive { get { return subject != null; } }
	protected override Color Current { get { return subject.Color; } }
	protected override void Set(Color c) { Color now = subject.Color; subject.SetColor(new Color(now.r, now.g, now.b, c.a)); }

	public static FadeTextAlpha Do(SpriteText text, ANIM_MODE mode, Color color, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		FadeTextAlpha a = new FadeTextAlpha { subject = text, given = color };
		a.Run(mode, false, interp, duration, delay, startDel, del);
		return a;
	}

	public static FadeTextAlpha Do(SpriteText text, ANIM_MODE mode, Color begin, Color color, Interpolator interp, float duration, float delay, StartDelegate startDel, CompletionDelegate del)
	{
		FadeTextAlpha a = new FadeTextAlpha { subject = text, start = begin, given = color };
		a.Run(mode, true, interp, duration, delay, startDel, del);
		return a;
	}
}

// The hidden object that ticks all running EZ animations, once a frame in its Update.
class EZAnimator : MonoBehaviour
{
	static EZAnimator instance;
	[NonSerialized] readonly List<EZAnimation> running = new List<EZAnimation>();

	internal static void Add(EZAnimation anim)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("EZAnimator");
			UnityEngine.Object.DontDestroyOnLoad(go);
			instance = go.AddComponent<EZAnimator>();
		}
		instance.running.Add(anim);
	}

	void Update()
	{
		foreach (EZAnimation anim in running.ToArray())
		{
			if (!anim.SubjectAlive) { running.Remove(anim); continue; }
			if (!anim.Step(Time.deltaTime)) continue;
			running.Remove(anim);
			anim.Complete();
		}
	}
}
