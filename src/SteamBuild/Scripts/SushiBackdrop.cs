/*
 * Configures the level backdrop by hiding or upgrading named child sprites, according to which
 * stations a level offers. The backdrop registers with SushiManager in Start, and
 * InitialiseBackdrop is then called with the level's GENINFODEF. The juice game and the dessert
 * game each have their own children, and random levels keep most stations visible whatever the
 * level info says.
 */
using UnityEngine;

public class SushiBackdrop : MonoBehaviour 
{
	static public SushiBackdrop instance;
		
	public int level_number = 0;

	private void Awake()
	{
		instance = this;
	}
	
	private void Start() 
	{
		SushiManager gSushiManager = SushiManager.instance;
		gSushiManager.addToBackdrops(this);
	}
	
	public void InitialiseBackdrop(SushiManager.GENINFODEF info)
	{
		SushiInfo gSushiInfo = SushiInfo.instance;
		GameGlobals gGameGlobals = GameGlobals.instance;

		SimpleSprite root = GetComponent<SimpleSprite>();
		
		// hide or show elements depending on level
		if(gSushiInfo.JuiceGameActive){
			// The juice table is hidden only when a fixed level offers none of chocolate, cream or
			// decoration.
			if(!gGameGlobals.GetRandomLevel() && info.chocolate_available == 0 && info.cream_available == 0 && info.decoration_available == 0) {
				SimpleSprite temp = root.transform.FindChild("JuiceTable").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}

			// Removes the cover on random levels, or when both the level info and
			// GetJuiceAvailable report a blender.
			if(gGameGlobals.GetRandomLevel() || (info.blender_available != 0 && gGameGlobals.GetJuiceAvailable("Blender") != 0)) {
				SimpleSprite temp = root.transform.FindChild("JuiceCover").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}

			// Random levels always keep the fire; fixed levels drop it if either the level info or
			// GetJuiceAvailable lacks an oven.
			if(!gGameGlobals.GetRandomLevel()) {
				if(info.oven_available == 0 || gGameGlobals.GetJuiceAvailable("Oven") == 0) {
					SimpleSprite temp = root.transform.FindChild("JuiceFire").gameObject.GetComponent<SimpleSprite>();
					temp.Hide(true);
				}
			}

			// The carpets depend only on GetJuiceAvailable, not on the random level setting or the
			// level info.
			if(gGameGlobals.GetJuiceAvailable("StrawberryCarpet") == 0) {
				SimpleSprite temp = root.transform.FindChild("JuiceCarpet").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}
			if(gGameGlobals.GetJuiceAvailable("AppleCarpet") == 0) {
				SimpleSprite temp = root.transform.FindChild("JuiceCarpet2").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}
			if(gGameGlobals.GetJuiceAvailable("OrangeCarpet") == 0) {
				SimpleSprite temp = root.transform.FindChild("JuiceCarpet3").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}

			// Counts above these thresholds switch the wall machines to their Upgrade animation:
			// Plates at 3 or more, Blender at 2 or more.
			if(gGameGlobals.GetJuiceAvailable("Plates") > 2) {
				SimpleSprite temp = root.transform.FindChild("JuiceWall").gameObject.GetComponent<SimpleSprite>();
				PackedSprite juiceMachine = temp.transform.FindChild("JuiceMachine").gameObject.GetComponent<PackedSprite>();
				juiceMachine.PlayAnim("Upgrade");
			}

			if(gGameGlobals.GetJuiceAvailable("Blender") > 1) {
				SimpleSprite temp = root.transform.FindChild("JuiceWall").gameObject.GetComponent<SimpleSprite>();
				PackedSprite iceMachine = temp.transform.FindChild("IceMachine").gameObject.GetComponent<PackedSprite>();
				iceMachine.PlayAnim("Upgrade");
			}

		} else {//DessertGame
			// When a fixed level has no desserts, the table and all three barrel sprites are
			// hidden together.
			if(!gGameGlobals.GetRandomLevel() && info.dessert_available == 0) {
				SimpleSprite temp = root.transform.FindChild("DessertTable").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);			

				PackedSprite greenpouch = root.transform.FindChild("GreenBarrel").gameObject.GetComponent<PackedSprite>();
				greenpouch.Hide(true);
				PackedSprite purplepouch = root.transform.FindChild("PurpleBarrel").gameObject.GetComponent<PackedSprite>();
				purplepouch.Hide(true);
				PackedSprite redpouch = root.transform.FindChild("RedBarrel").gameObject.GetComponent<PackedSprite>();
				redpouch.Hide(true);
			}
			
			// tea_available is a bool, unlike the integer flags checked elsewhere.
			if(!gGameGlobals.GetRandomLevel() && !info.tea_available) {
				SimpleSprite temp = root.transform.FindChild("TeaTable").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}

			if(!gGameGlobals.GetRandomLevel() && info.sushi_sides_available == 0) {
				SimpleSprite temp = root.transform.FindChild("SideBarrels").gameObject.GetComponent<SimpleSprite>();
				temp.Hide(true);
			}

			if(!gGameGlobals.GetRandomLevel() && info.sushi_change_table == 0) {
				PackedSprite temp = root.transform.FindChild("Carpet").gameObject.GetComponent<PackedSprite>();
				temp.Hide(true);
			}
		}
	}
}
