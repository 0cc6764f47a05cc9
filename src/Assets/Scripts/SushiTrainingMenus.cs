/*
 * Controls the sushi game's training panels through a UIPanelManager on the same object. It brings
 * panels in and out, toggles their button and hint arrow, and edits their text. Awake sets a
 * static instance that other scripts use to reach it. A button press is latched in a flag:
 * TrainingButtonPress sets it, and callers poll it with GetButtonPress and clear it with
 * ResetButtonPress.
 */
using UnityEngine;

public class SushiTrainingMenus : MonoBehaviour
{
    public static SushiTrainingMenus instance;

    private UIPanelManager panel_manager;

    private bool button_press;

    /// <summary>
    /// Last arrow found by DisableArrow or PositionArrow; ReEnableArrow shows whichever arrow is
    /// stored when it runs.
    /// </summary>
    private SushiArrow arrow;

    private bool initialised;

    // sets the start values
    private void Awake()
    {
        instance = this;

        panel_manager = gameObject.GetComponent<UIPanelManager>();
    }

    private void Update()
    {
        if (!initialised)
        {
            ScreenFade screen_fade = ScreenFade.instance;

            // Waits for the screen fade to end, then moves the panels to the origin once.
            if (!screen_fade.IsFadeActive())
            {
                panel_manager.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                initialised = true;
            }
        }
    }

    public void ResetButtonPress()
    {
        button_press = false;
    }

    public bool GetButtonPress()
    {
        return button_press;
    }

    public void TrainingButtonPress()
    {
        button_press = true;

        GameAudio.instance.Play2DSound("Beep7", 1.0f);
    }

    /// <summary>
    /// The arrow is hidden while the panel comes in and shown again by the transition callback.
    /// input sets whether the panel's button responds, and the game menu button stays disabled
    /// until DeActivatePanel.
    /// </summary>
    public void ActivatePanel(string name, bool input)
    {
        SushiGameMenu game_menu = SushiGameMenu.instance;

        panel_manager.BringIn(name);

        DisableArrow(name, true);

        DisableInput(name, input);

        game_menu.EnableMenuButton(false);
    }

    public void DeActivatePanel(string name)
    {
        SushiGameMenu game_menu = SushiGameMenu.instance;

        panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);

        DisableArrow(name, false);

        game_menu.EnableMenuButton(true);
    }

    /// <summary>
    /// Passing true enables the button; a panel with no UIButton is left alone.
    /// </summary>
    public void DisableInput(string name, bool active)
    {
        UIButton button = panel_manager.transform.FindChild(name).gameObject.GetComponentInChildren<UIButton>();

        if (button != null)
        {
            button.controlIsEnabled = active;
        }
    }

    public void DisableArrow(string name, bool re_enable)
    {
        arrow = panel_manager.transform.FindChild(name).gameObject.GetComponentInChildren<SushiArrow>();

        if (arrow != null)
        {
            arrow.renderer.enabled = false;

            if (re_enable)
            {
                panel_manager.CurrentPanel.AddTempTransitionDelegate(ReEnableArrow);
            }
        }
    }

    private void ReEnableArrow(UIPanelBase panel, EZTransition transition)
    {
        arrow.renderer.enabled = true;
    }

    public void PositionArrow(string name, Vector2 pos)
    {
        arrow = panel_manager.transform.FindChild(name).gameObject.GetComponentInChildren<SushiArrow>();

        if (arrow != null)
        {
            arrow.SetVec2Position(pos);
        }
    }

    public void ChangeSpriteText(string panel_name, string obj_name, string text)
    {
        UIPanel panel = panel_manager.transform.FindChild(panel_name).gameObject.GetComponentInChildren<UIPanel>();

        GameObject text_background = panel.transform.FindChild("TextBackground").gameObject;

        Debug.Log("Desc " + text_background);

        if (text_background)
        {
            SpriteText text_item = text_background.transform.FindChild(obj_name).gameObject.GetComponent<SpriteText>();

            text_item.Text = text;
        }
    }
}
