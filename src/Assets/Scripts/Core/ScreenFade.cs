using UnityEngine;

// A full-screen sheet in front of the camera that fades the picture out (to dark) and back in.
// Art is missing: the sheet is a blank renderer whose colour carries the fade's alpha.
public class ScreenFade : MonoBehaviour {

	public static ScreenFade instance;
	private GameObject mySheet;
	private float myFrom, myTo, myStartTime, myDuration;
	private bool myActive;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		mySheet = new GameObject("FadeSheet");
		mySheet.transform.parent = transform;
		mySheet.AddComponent<Renderer>();
		SetAlpha(0f, Color.black);
	}

	// Fade the picture back in, after delay seconds, over duration seconds.
	// fromWhite starts from a white sheet (lightning flash); fromFull starts from an opaque one.
	public void FadeIn(float duration = 1f, float delay = 0f, bool fromFull = false, bool fromWhite = false) {
		// Without fromFull, the fade starts from whatever alpha the sheet has now.
		float from = fromFull ? 1f : mySheet.renderer.material.color.a;
		StartFade(from, 0f, duration, delay, fromWhite ? Color.white : mySheet.renderer.material.color);
	}

	public void FadeIn(bool fromFull) {
		FadeIn(1f, 0f, fromFull, false);
	}

	// Fade the picture out, after delay seconds, over duration seconds; white fades to a white sheet.
	public void FadeOut(float duration = 1f, float delay = 0f, bool white = false, bool levelChange = false, bool fromClear = false) {
		float from = fromClear ? 0f : mySheet.renderer.material.color.a;
		StartFade(from, 1f, duration, delay, white ? Color.white : Color.black);
	}

	/// <summary>
	/// Only one fade runs at a time; a new one replaces the current target and timing. The start
	/// alpha shows at once and holds through the delay.
	/// </summary>
	private void StartFade(float from, float to, float duration, float delay, Color colour) {
		myFrom = from;
		myTo = to;
		myDuration = duration;
		myStartTime = Time.time + delay;
		myActive = true;
		SetAlpha(from, colour);
	}

	public void SetScreenDepth(Vector3 depth) {
		mySheet.transform.localPosition = depth;
	}

	public bool IsFadeActive() {
		return myActive;
	}

	void Update() {
		if (!myActive || Time.time < myStartTime) return;
		// A zero or negative duration jumps straight to the target. Example: 1 to 0 over 2 s, 0.5
		// s in, gives alpha 0.75.
		float t = myDuration <= 0f ? 1f : (Time.time - myStartTime) / myDuration;
		SetAlpha(Mathf.Lerp(myFrom, myTo, t), mySheet.renderer.material.color);
		if (t >= 1f) myActive = false;
	}

	private void SetAlpha(float alpha, Color colour) {
		colour.a = alpha;
		mySheet.renderer.material.color = colour;
		// A fully clear sheet stops drawing.
		mySheet.renderer.enabled = alpha > 0f;
	}
}
