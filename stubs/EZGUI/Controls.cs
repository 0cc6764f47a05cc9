// Stand-in for the EZ GUI plug-in (Above and Beyond Software): the controls (UIButton, UIBtnChangePanel,
// UIListItem, UISlider, UIScrollList) and their pointer input. Plain replacement written from this game's
// calls; not EZ GUI's code. A press and release of mouse button 0 inside a visible, enabled control sends
// PRESS and TAP to its input delegates and, on TAP, calls methodToInvoke on scriptWithMethodToInvoke.
// Where controls overlap, only the topmost one (smallest z, then the deepest child) is hit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
}

public interface IUIListObject : IUIObject { }

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, TAP }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public Vector3 devicePos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

// The pointer, worked out once a frame: where the mouse is in the world and which control is on top there.
static class EZPointer
{
	static int frame = -1;
	static SpriteRoot top;
	static Vector3 world;

	static void Refresh()
	{
		if (frame == Time.frameCount && (ReferenceEquals(top, null) || top != null)) return;
		frame = Time.frameCount;
		top = null;
		Camera cam = Camera.main;
		if (cam == null) return;
		Vector3 m = Input.mousePosition;
		world = cam.ScreenToWorldPoint(new Vector3(m.x, m.y, 0f));
		int bestDepth = 0;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(SpriteRoot)))
		{
			SpriteRoot s = (SpriteRoot)o;
			if (!s.TakesInput || !s.enabled || !s.IsShown() || !s.WorldBounds().Contains(world)) continue;
			int depth = 0;
			for (Transform t = s.transform.parent; t != null; t = t.parent) depth++;
			if (top != null)
			{
				float dz = s.transform.position.z - top.transform.position.z;
				if (dz > 1e-4f) continue;
				if (dz >= -1e-4f && depth <= bestDepth) continue;
			}
			top = s;
			bestDepth = depth;
		}
	}

	internal static SpriteRoot Top { get { Refresh(); return top; } }
	internal static Vector3 World { get { Refresh(); return world; } }

	// Calls a method by name (any access, no arguments) as EZ GUI's methodToInvoke does.
	internal static void Invoke(MonoBehaviour script, string method)
	{
		if (string.IsNullOrEmpty(method)) return;
		if (script == null) { Debug.Log("EZ GUI: no scriptWithMethodToInvoke for " + method + "()"); return; }
		MethodInfo m = null;
		for (Type t = script.GetType(); t != null && m == null; t = t.BaseType)
			foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (c.Name == method && c.GetParameters().Length == 0) { m = c; break; }
		if (m == null) { Debug.Log("EZ GUI: " + script.GetType().Name + " has no method " + method + "()"); return; }
		object result;
		try { result = m.Invoke(m.IsStatic ? null : script, null); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); throw; }
		if (result is IEnumerator routine) script.StartCoroutine(routine);
	}
}

public class UIButton : SpriteBase, IUIObject, IHostLook
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	bool isEnabled = true;
	CONTROL_STATE state = CONTROL_STATE.NORMAL;
	[NonSerialized] bool pressed;
	[NonSerialized] EZInputDelegate inputDelegate;

	public bool controlIsEnabled
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			if (!value) { state = CONTROL_STATE.DISABLED; pressed = false; }
			else if (state == CONTROL_STATE.DISABLED) state = CONTROL_STATE.NORMAL;
		}
	}

	public CONTROL_STATE controlState { get { return state; } }

	// DISABLED also disables the control; any other state enables it.
	public void SetControlState(CONTROL_STATE s)
	{
		controlIsEnabled = s != CONTROL_STATE.DISABLED;
		state = s;
	}

	// The look of the control only (0 normal, 1 over, 2 active, 3 disabled).
	public void SetState(int s)
	{
		// This stub only records the state and nothing changes the sprite's look, unlike EZ GUI,
		// where each state shows its own appearance.
		if (s >= 0 && s <= 3 && (isEnabled || s == 3)) state = (CONTROL_STATE)s;
	}

	public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

	internal override bool TakesInput { get { return isEnabled; } }

	protected override void Update()
	{
		base.Update();
		if (!isEnabled) return;
		bool over = EZPointer.Top == this;
		if (Input.GetMouseButtonDown(0) && over)
		{
			pressed = true;
			state = CONTROL_STATE.ACTIVE;
			Send(POINTER_INFO.INPUT_EVENT.PRESS);
			if (this == null || !isEnabled) return;
		}
		if (Input.GetMouseButtonUp(0) && pressed)
		{
			pressed = false;
			state = over ? CONTROL_STATE.OVER : CONTROL_STATE.NORMAL;
			if (over)
			{
				Send(POINTER_INFO.INPUT_EVENT.TAP);
				OnTap();
			}
			return;
		}
		if (!pressed) state = over ? CONTROL_STATE.OVER : CONTROL_STATE.NORMAL;
	}

	void Send(POINTER_INFO.INPUT_EVENT evt)
	{
		if (inputDelegate == null) return;
		POINTER_INFO ptr = new POINTER_INFO { evt = evt, targetObj = this, devicePos = Input.mousePosition };
		inputDelegate(ref ptr);
	}

	protected virtual void OnTap() { EZPointer.Invoke(scriptWithMethodToInvoke, methodToInvoke); }

	public string HostLook()
	{
		if (!IsShown()) return null;
		return isEnabled ? "[button]" : "[button, disabled]";
	}

	public Vector3 HostCenter() { return WorldCenter(); }
}

// A button that also brings in (or dismisses) a panel of a panel manager when tapped.
public class UIBtnChangePanel : UIButton
{
	public enum ChangeType { BringIn, BringInImmediate, Dismiss }

	public UIPanelManager panelManager;
	public string panel = "";
	public ChangeType changeType = ChangeType.BringIn;

	protected override void OnTap()
	{
		base.OnTap();
		if (panelManager == null) return;
		if (changeType == ChangeType.Dismiss) panelManager.Dismiss();
		else if (string.IsNullOrEmpty(panel)) return;
		else if (changeType == ChangeType.BringInImmediate) panelManager.BringInImmediate(panel);
		else panelManager.BringIn(panel);
	}
}

public class UIListItem : UIButton, IUIListObject { }

public class UISlider : SpriteBase, IUIObject, IHostLook
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;

	// 0 at the left edge of the slider, 1 at the right.
	public float defaultValue;
	[NonSerialized] float value;
	[NonSerialized] bool valueSet;
	[NonSerialized] bool dragging;

	public float Value
	{
		get { return valueSet ? value : Mathf.Clamp01(defaultValue); }
		set { this.value = Mathf.Clamp01(value); valueSet = true; }
	}

	internal override bool TakesInput { get { return controlIsEnabled; } }

	protected override void Update()
	{
		base.Update();
		if (!controlIsEnabled) { dragging = false; return; }
		if (Input.GetMouseButtonDown(0) && EZPointer.Top == this) dragging = true;
		if (dragging && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Rect r = WorldBounds();
			float v = r.width > 0f ? Mathf.Clamp01((EZPointer.World.x - r.x) / r.width) : 0f;
			if (!valueSet || v != value)
			{
				Value = v;
				EZPointer.Invoke(scriptWithMethodToInvoke, methodToInvoke);
			}
		}
		if (!Input.GetMouseButton(0)) dragging = false;
	}

	public string HostLook()
	{
		if (!IsShown()) return null;
		return controlIsEnabled ? "[slider]" : "[slider, disabled]";
	}

	public Vector3 HostCenter() { return WorldCenter(); }
}

/// <summary>
/// This stub only places and counts items and neither scrolls nor clips them, unlike EZ GUI's
/// scroll list.
/// </summary>
public class UIScrollList : MonoBehaviour
{
	public enum ORIENTATION { HORIZONTAL, VERTICAL }

	// Items are laid out from the list's origin: left to right, or top to bottom.
	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;
	public float itemSpacing;

	[NonSerialized] List<IUIListObject> items = new List<IUIListObject>();
	[NonSerialized] float nextOffset;
	[NonSerialized] int selectedIndex = -1;

	// Clones the prefab as the next item, under the child "Mover" if the list has one.
	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		Transform mover = transform.FindChild("Mover");
		go.transform.parent = mover != null ? mover : transform;
		SpriteRoot sprite = go.GetComponent<SpriteRoot>();
		Vector3 s = go.transform.localScale;
		float w = sprite != null ? sprite.width * Mathf.Abs(s.x) : 0f, h = sprite != null ? sprite.height * Mathf.Abs(s.y) : 0f;
		float along = orientation == ORIENTATION.HORIZONTAL ? w : h;
		float mid = nextOffset + along * 0.5f;
		go.transform.localPosition = orientation == ORIENTATION.HORIZONTAL ? new Vector3(mid, 0f, 0f) : new Vector3(0f, -mid, 0f);
		nextOffset += along + itemSpacing;
		IUIListObject item = go.GetComponent<IUIListObject>();
		items.Add(item);
		return item;
	}

	public void SetSelectedItem(int index) { selectedIndex = index; }
	public int SelectedIndex { get { return selectedIndex; } }
	public int Count { get { return items.Count; } }
	public IUIListObject GetItem(int index) { return items[index]; }
}
