/*
 * A singleton, set in Awake, that wraps the sibling UIPanelManager and tracks whether a confirm
 * menu is showing. BringInPanel sets the flag, Dismiss clears it, and hasConfirmOnScreen reports
 * it.
 */
using UnityEngine;

public class UseQuestItemPanel : MonoBehaviour {
    public static UseQuestItemPanel instance;
    
    private UIPanelManager panel_manager;
    private bool isConfirmShown;

	// Use this for initialization
    void Awake() {
        instance= this;
        panel_manager= gameObject.GetComponent<UIPanelManager>();
        isConfirmShown= false;
    }

    public void BringInPanel(string menu_name) {
        isConfirmShown= true;
        panel_manager.BringIn(menu_name);
    }


    public void Dismiss() {
        isConfirmShown= false;
        panel_manager.Dismiss();
    }

    public bool hasConfirmOnScreen() {
        return isConfirmShown;
    }
}
