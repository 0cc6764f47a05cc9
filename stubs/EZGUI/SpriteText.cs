// Stand-in for the EZ GUI plug-in (Above and Beyond Software): SpriteText, a line (or block) of text in
// the scene. Plain replacement written from this game's calls; not EZ GUI's code. It brings its own
// Renderer (Hide sets it) and shows itself to the console's `look` as its quoted text.
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SpriteText : MonoBehaviour, IHostLook
{
	public enum Alignment_Type { Left, Center, Right }

	public string text = "";
	public Color color = Color.white;
	public Alignment_Type alignment = Alignment_Type.Left;
	public float maxWidth;
	public bool maxWidthInPixels;
	public bool multiline = true;

	protected virtual void Awake() { EnsureRenderer(); }

	Renderer EnsureRenderer()
	{
		Renderer r = gameObject.GetComponent<Renderer>();
		if (r == null) r = gameObject.AddComponent<Renderer>();
		return r;
	}

	public string Text
	{
		get { return text ?? ""; }
		set { text = value ?? ""; }
	}

	public void Hide(bool hide) { EnsureRenderer().enabled = !hide; }

	public Color Color { get { return color; } }
	public void SetColor(Color c) { color = c; }

	public void SetMaxWidth(float w) { maxWidth = w; }

	// The text as a player reads it: colour tags such as [#6e5926] dropped, line breaks shown as \n.
	public string HostLook()
	{
		Renderer r = gameObject.GetComponent<Renderer>();
		if (r == null || !r.enabled || !gameObject.activeInHierarchy || color.a <= 0.01f) return null;
		Vector3 s = transform.lossyScale;
		if (s.x == 0f || s.y == 0f) return null;	// scaled to nothing (a panel shrunk away), as SpriteRoot.IsShown
		string shown = Regex.Replace(Text, @"\[#[0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?\]", "").Replace("\r", "").Replace("\n", "\\n");
		if (shown.Trim().Length == 0) return null;
		return "\"" + shown + "\"";
	}

	public Vector3 HostCenter() { return transform.position; }
}
