/*
 * Opens and closes story panels through the UIPanelManager on the same object, pairing each with a
 * screen fade. Bringing a panel in fades the screen out. Dismissing fades it back in or hands
 * control back to the town map.
 */
using UnityEngine;

public class StoryMenu : MonoBehaviour {
    public static StoryMenu instance = null;
    
    private UIPanelManager story_manager;
    
    void Awake() {
        instance = this;
        story_manager = GetComponent<UIPanelManager>();
    }
    
    public void BringinStoryMenu() {
        ScreenFade.instance.SetScreenDepth(new Vector3(0,0,-9));		// in front of the nav
        ScreenFade.instance.FadeOut(1f, 0.8f, false, false, false);

		// Opens on the first story panel, moving forwards.
		story_manager.BringIn("StoryPanel1", UIPanelManager.MENU_DIRECTION.Forwards);
    }
	
	public void DismissStory(bool noFade) {
		story_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		// Returns to the map panel, passing noFade through.
		TownMapMenu.instance.BringBackMapPanel(noFade);
	}
	
	public void DismissPanel(){
		Debug.Log("Dismiss Panel");
		GameGlobals gg = GameGlobals.instance;
		
		ScreenFade.instance.SetScreenDepth(new Vector3(0,0,-9));		// in front of the nav
		ScreenFade.instance.FadeIn(1f, 0f, false, false);		// 1 second
		
		story_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	public void BringinEndStoryMenu() {
		ScreenFade.instance.SetScreenDepth(new Vector3(0,0,-9));		// in front of the nav
        ScreenFade.instance.FadeOut(1f, 0.8f, false, false, false);

		story_manager.BringIn("StoryPanelEnd1", UIPanelManager.MENU_DIRECTION.Forwards);		
	}
	
	public void BringinStoryLast() {
        // No depth is set here, so the fade uses whatever depth the last call left.
        ScreenFade.instance.FadeIn(1f);
	
		story_manager.BringIn("StoryPanel5", UIPanelManager.MENU_DIRECTION.Forwards);		
	}
	
}
