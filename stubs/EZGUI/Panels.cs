// Stand-in for the EZ GUI plug-in (Above and Beyond Software): panels (UIPanelBase, UIPanel) and the
// panel manager (UIPanelManager). Plain replacement written from this game's calls; not EZ GUI's code.
// A manager's panels are the UIPanelBase components on its child objects, found by object name. Showing
// a panel activates its object; a transition lasts TransitionLength seconds of scaled time, after which a
// dismissed panel's object is deactivated and the transition delegates are called. At the start (its
// Start, or its first use if that comes sooner) a manager deactivates each of its panels whose
// hideAtStart is set (the default): a panel is shown once it is brought in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EZTransition
{
	public string name;
	public EZTransition(string name) { this.name = name; }
}

public class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	// Scaled seconds a bring-in or dismiss transition takes.
	public const float TransitionLength = 0.3f;

	// Deactivated by its manager at the start, until brought in.
	public bool hideAtStart = true;

	[NonSerialized] bool transitioning;
	[NonSerialized] bool dismissing;
	[NonSerialized] float timeLeft;
	[NonSerialized] EZTransition transition;
	[NonSerialized] TransitionCompleteDelegate tempDelegates;

	public bool IsTransitioning { get { return transitioning; } }

	// Called once, when the running (or else the next) transition ends.
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { tempDelegates += del; }

	internal void StartBringIn(bool immediate)
	{
		gameObject.SetActive(true);
		Begin(false, immediate ? "Bring In Immediate" : "Bring In");
		if (immediate) End();
	}

	internal void StartDismiss(bool immediate)
	{
		Begin(true, immediate ? "Dismiss Immediate" : "Dismiss");
		if (immediate) End();
	}

	void Begin(bool dismiss, string name)
	{
		transitioning = true;
		dismissing = dismiss;
		timeLeft = TransitionLength;
		transition = new EZTransition(name);
	}

	void End()
	{
		transitioning = false;
		if (dismissing) gameObject.SetActive(false);
		TransitionCompleteDelegate dels = tempDelegates;
		tempDelegates = null;
		if (dels != null) dels(this, transition);
	}

	protected virtual void Update()
	{
		if (!transitioning) return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f) End();
	}
}

public class UIPanel : UIPanelBase { }

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Auto, Forwards, Backwards }

	[NonSerialized] UIPanelBase current;
	[NonSerialized] bool initialised;

	public UIPanelBase CurrentPanel { get { Init(); return current; } }

	protected virtual void Start() { Init(); }

	void Init()
	{
		if (initialised) return;
		initialised = true;
		foreach (Transform child in transform)
		{
			UIPanelBase panel = child.gameObject.GetComponent<UIPanelBase>();
			if (panel != null && panel.hideAtStart && panel != current) child.gameObject.SetActive(false);
		}
	}

	UIPanelBase Find(string name)
	{
		Transform t = transform.FindChild(name);
		UIPanelBase panel = t != null ? t.gameObject.GetComponent<UIPanelBase>() : null;
		if (panel == null) Debug.Log("UIPanelManager " + this.name + ": no panel named " + name);
		return panel;
	}

	void Show(UIPanelBase panel, bool immediate)
	{
		Init();
		if (panel == null) return;
		// The panel already shown stays as it is.
		if (panel == current && panel.gameObject.activeSelf) return;
		if (current != null && current != panel) current.StartDismiss(immediate);
		current = panel;
		Host.Print("[panel] " + panel.name);
		panel.StartBringIn(immediate);
	}

	public void BringIn(string panelName) { Show(Find(panelName), false); }
	public void BringIn(string panelName, MENU_DIRECTION dir) { Show(Find(panelName), false); }
	public void BringIn(UIPanelBase panel) { Show(panel, false); }
	public void BringIn(UIPanelBase panel, MENU_DIRECTION dir) { Show(panel, false); }
	public void BringInImmediate(string panelName) { Show(Find(panelName), true); }
	public void BringInImmediate(UIPanelBase panel) { Show(panel, true); }

	// Dismisses the current panel; none is current afterwards.
	public void Dismiss() { Dismiss(MENU_DIRECTION.Auto); }
	public void Dismiss(MENU_DIRECTION dir)
	{
		Init();
		if (current == null) return;
		UIPanelBase panel = current;
		current = null;
		panel.StartDismiss(false);
	}
}
