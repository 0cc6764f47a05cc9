// Stand-in for the EZ GUI plug-in (Above and Beyond Software): the sprites (SpriteRoot, SpriteBase,
// PackedSprite, SimpleSprite, Sprite). Plain replacement written from this game's calls; not EZ GUI's code.
// Art is missing: a sprite is a placeholder rectangle (width x height around its anchor) with its own
// Renderer, and every animation is a blank one that ends after AnimLength seconds of scaled time.
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
		UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT,
		MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT,
		BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT,
		TEXTURE_OFFSET, TEXT_ALIGN, TEXT_ALIGNMENT
	}

	// Size in local units (before the transform's scale) and where the transform sits on the rectangle.
	public float width = 1f;
	public float height = 1f;
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
	public Color color = Color.white;

	protected virtual void Awake() { EnsureRenderer(); }

	internal Renderer EnsureRenderer()
	{
		Renderer r = gameObject.GetComponent<Renderer>();
		if (r == null) r = gameObject.AddComponent<Renderer>();
		return r;
	}

	public virtual void Hide(bool hide) { EnsureRenderer().enabled = !hide; }

	public ANCHOR_METHOD Anchor { get { return anchor; } }
	public void SetAnchor(ANCHOR_METHOD a) { anchor = a; }
	public void SetSize(float w, float h) { width = w; height = h; }

	public Color Color { get { return color; } }
	public virtual void SetColor(Color c) { color = c; }

	// Corners relative to the transform, in local units (unscaled), as EZ GUI reports them.
	public Vector3 TopLeft { get { float l, t; Offsets(anchor, width, height, out l, out t); return new Vector3(l, t, 0f); } }
	public Vector3 BottomRight { get { float l, t; Offsets(anchor, width, height, out l, out t); return new Vector3(l + width, t - height, 0f); } }

	internal static void Offsets(ANCHOR_METHOD a, float w, float h, out float left, out float top)
	{
		switch (a)
		{
			case ANCHOR_METHOD.UPPER_LEFT: case ANCHOR_METHOD.MIDDLE_LEFT: case ANCHOR_METHOD.BOTTOM_LEFT: left = 0f; break;
			case ANCHOR_METHOD.UPPER_RIGHT: case ANCHOR_METHOD.MIDDLE_RIGHT: case ANCHOR_METHOD.BOTTOM_RIGHT: left = -w; break;
			default: left = -w * 0.5f; break;
		}
		switch (a)
		{
			case ANCHOR_METHOD.UPPER_LEFT: case ANCHOR_METHOD.UPPER_CENTER: case ANCHOR_METHOD.UPPER_RIGHT: top = 0f; break;
			case ANCHOR_METHOD.BOTTOM_LEFT: case ANCHOR_METHOD.BOTTOM_CENTER: case ANCHOR_METHOD.BOTTOM_RIGHT: top = h; break;
			default: top = h * 0.5f; break;
		}
	}

	// World-space rectangle (x/y only; rotation ignored) from position, lossy scale, size and anchor.
	internal Rect WorldBounds()
	{
		Vector3 p = transform.position, s = transform.lossyScale, tl = TopLeft, br = BottomRight;
		float x1 = p.x + tl.x * s.x, x2 = p.x + br.x * s.x, y1 = p.y + tl.y * s.y, y2 = p.y + br.y * s.y;
		return new Rect(Mathf.Min(x1, x2), Mathf.Min(y1, y2), Mathf.Abs(x2 - x1), Mathf.Abs(y2 - y1));
	}

	internal Vector3 WorldCenter()
	{
		Rect r = WorldBounds();
		return new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, transform.position.z);
	}

	internal bool IsShown()
	{
		Renderer r = gameObject.GetComponent<Renderer>();
		Vector3 s = transform.lossyScale;
		return r != null && r.enabled && gameObject.activeInHierarchy && s.x != 0f && s.y != 0f;
	}

	// Controls (buttons, sliders) take part in the pointer hit test.
	internal virtual bool TakesInput { get { return false; } }
}

// One (blank) animation of a sprite: what GetCurAnim() reports.
public class UVAnimation
{
	public string name;
	public int index;
	public UVAnimation() { }
	public UVAnimation(string name, int index) { this.name = name; this.index = index; }
}

public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	// Every animation plays for this long (scaled seconds), then the anim-complete delegate is called.
	public const float AnimLength = 0.5f;

	// The animations a scene gives the sprite (names by index); any other index or name plays as well.
	public UVAnimation[] animations = new UVAnimation[0];

	[NonSerialized] UVAnimation curAnim;
	[NonSerialized] int curFrame;
	[NonSerialized] bool animating;
	[NonSerialized] bool paused;
	[NonSerialized] float animLeft;
	[NonSerialized] AnimCompleteDelegate animCompleteDelegate;

	// Names the animations by index (for scene builders).
	public void SetAnimations(params string[] names)
	{
		animations = new UVAnimation[names.Length];
		for (int i = 0; i < names.Length; i++) animations[i] = new UVAnimation(names[i], i);
	}

	UVAnimation Lookup(int index)
	{
		if (animations != null && index >= 0 && index < animations.Length && animations[index] != null)
			return new UVAnimation(animations[index].name, index);
		return new UVAnimation("anim" + index, index);
	}

	UVAnimation Lookup(string name)
	{
		if (animations != null)
			for (int i = 0; i < animations.Length; i++)
				if (animations[i] != null && animations[i].name == name) return new UVAnimation(name, i);
		return new UVAnimation(name, -1);
	}

	void Play(UVAnimation anim, int frame)
	{
		curAnim = anim;
		curFrame = frame;
		animating = true;
		paused = false;
		animLeft = AnimLength;
	}

	public void PlayAnim(int index) { Play(Lookup(index), 0); }
	public void PlayAnim(string name) { Play(Lookup(name), 0); }
	public void PlayAnim(string name, int frame) { Play(Lookup(name), frame); }

	// Plays the animation unless it is the one already playing.
	public void DoAnim(string name)
	{
		if (animating && curAnim != null && curAnim.name == name) return;
		PlayAnim(name);
	}

	// Shows one frame of an animation, without playing it.
	public void SetFrame(string name, int frame) { Show(Lookup(name), frame); }
	public void SetFrame(int index, int frame) { Show(Lookup(index), frame); }

	void Show(UVAnimation anim, int frame)
	{
		curAnim = anim;
		curFrame = frame;
		animating = false;
		paused = false;
	}

	// The animation last played (animation 0 if none was).
	public UVAnimation GetCurAnim() { return curAnim ?? Lookup(0); }
	public int GetCurFrame() { return curFrame; }

	public bool IsAnimating() { return animating && !paused; }
	public void PauseAnim() { if (animating) paused = true; }
	public void UnpauseAnim() { paused = false; }
	public void RevertToStatic() { animating = false; paused = false; curFrame = 0; }

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animCompleteDelegate = del; }

	/// <summary>
	/// Every playing animation ends after AnimLength seconds, looping or not; EZ GUI instead steps
	/// through the animation's frames at its frame rate, and a looping one goes on.
	/// </summary>
	protected virtual void Update()
	{
		if (!animating || paused) return;
		animLeft -= Time.deltaTime;
		if (animLeft > 0f) return;
		animating = false;
		if (animCompleteDelegate != null) animCompleteDelegate(this);
	}
}

public class PackedSprite : SpriteBase { }

public class SimpleSprite : SpriteBase { }

public class Sprite : SpriteBase { }
