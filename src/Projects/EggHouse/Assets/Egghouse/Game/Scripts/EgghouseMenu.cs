/*
 * Gives game code a static handle for UI panels: opening and dismissing them, enabling the pause
 * button and filling in the sell confirmation text. Awake stores the instance and looks up child
 * panels by name. Start hides the shop button when the house runs a story line.
 */
using UnityEngine;

public class EgghouseMenu : MonoBehaviour {
	UIPanelManager panel_manager;
	public static EgghouseMenu instance;
	UIPanel confirm_panel;
	UIButton pause_btn;
	
	void Awake(){		
		instance = this;
		panel_manager = gameObject.GetComponent<UIPanelManager>();
		
		GameObject confirm_panel_go = panel_manager.transform.FindChild("ConfirmPanel").gameObject;
		confirm_panel = confirm_panel_go.GetComponent<UIPanel>();
		
		GameObject menu_panel_go = panel_manager.transform.FindChild("MenuPanel1").gameObject;
		if(menu_panel_go != null){
			pause_btn = menu_panel_go.transform.FindChild("MenuButton").gameObject.GetComponent<UIButton>();
		}
	}
	
	// Use this for initialization
	void Start () {
		// remove menu for story mode
		if(panel_manager != null){
			GameObject menu_panel_go = panel_manager.transform.FindChild("MenuPanel1").gameObject;
			if(menu_panel_go != null){
				GameObject shopbutton = menu_panel_go.transform.FindChild("ShopButton").gameObject;
				if(EgghouseGame.egghouseHasStoryLine){
					shopbutton.renderer.enabled = false;
				}else{
					shopbutton.renderer.enabled = true;
				}
			}
		}
	}
	
	public void BringInSellPanel(string panel_name, EGG_STATE state){
		GameObject p = panel_manager.transform.FindChild("ConfirmPanel").gameObject;
		GameObject t = p.transform.FindChild("Text").gameObject;
		SpriteText st = t.GetComponent<SpriteText>();
		
		// fill string
		st.Text = "Are you sure you want to sell it for $";
		
		// Price by egg state: state values 0 and 1 give 120, BABY gives 200 and any other state
		// gives 400. The text always goes into ConfirmPanel, whichever panel_name is then brought
		// in.
		if((int)state <= 1){
			st.Text = st.Text + "120";
		}else if(state == EGG_STATE.BABY){
			st.Text = st.Text + "200";
		}else{
			st.Text = st.Text + "400";
		}
		
		// up to confirm panel to do the rest
		panel_manager.BringIn(panel_name);
	}
	
	public void BringInPanel(string panel_name){
		panel_manager.BringIn(panel_name);
	}
	
	public void DismissCurrentPanel(){
		panel_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
	}
	
	public void EnablePauseButton(bool enabled){
		pause_btn.controlIsEnabled = enabled;
	}
}
