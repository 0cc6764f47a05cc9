/*
 * Builds the counter items for a level. InitCounterItems walks SushiInfo's counter definitions and
 * skips any that the level info or GameGlobals marks unavailable. For each remaining definition it
 * instantiates the juice or sushi prefab at the definition's position, applies its scale, and
 * stores the new SushiCounterItem back into the definition. Awake stores the component in the
 * static instance field.
 */
using UnityEngine;

public class SushiCounter : MonoBehaviour {

	public class COUNTERDEF
	{
		public string name;
		public Vector3 pos;
		public SushiCounterItem item;
		public bool timer;
		public SushiChef.ChefType cheftype;
		public bool side;
		public bool dessert;
		public bool topping;
		public Vector3 scale;
		
		public COUNTERDEF( string p_name, Vector3 p_pos, SushiCounterItem p_item,
						   bool p_timer, SushiChef.ChefType p_cheftype, bool p_side, bool p_dessert, bool p_topping, Vector3 p_scale )
		{
			name = p_name;
			pos = p_pos;
			item = p_item;
			timer = p_timer;
			cheftype = p_cheftype;
			side = p_side;
			dessert = p_dessert;
			topping = p_topping;
			scale = p_scale;
		}
	};
	
	public
	GameObject					SushiItemPrefab;
	public GameObject JuiceItemPrefab;
	
	public static SushiCounter instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void InitCounterItems( SushiManager.GENINFODEF info )
	{
		SushiInfo si = SushiInfo.instance;
		GameGlobals gg = GameGlobals.instance;
		
		COUNTERDEF cd = null;
		for( int ii=0; ii< si.CounterInfoCount(); ++ii )
		{
			cd = si.CounterInfoItem(ii);
			// && binds tighter than ||, so the Chocolate, Cream, Decoration, Candy and Donuts
			// checks apply only when JuiceGameActive; the Tea, side and dessert checks apply in
			// either mode. For example, in sushi mode with chocolate_available 0, a "Chocolate"
			// definition is not skipped here.
			if( !info.tea_available && cd.name == "Tea" ||
				si.JuiceGameActive && ( ( info.chocolate_available == 0 && cd.name == "Chocolate" ) || ( info.cream_available == 0 && cd.name == "Cream" ) ||
				( info.decoration_available == 0 && cd.name == "Decoration" ) ||  ( info.candy_available == 0 && cd.name == "Candy" ) || ( info.donuts_available == 0 && cd.name == "Donuts" ) ) ||
				( info.sushi_sides_available == 0 && cd.side ) || ( info.dessert_available == 0 && cd.dessert ) )
			{
				continue;
			}
			
			// A zero availability count from GameGlobals also skips the definition.
			int v = gg.GetItemAvailable( si.JuiceGameActive, cd.name );
			if( v == 0 )
			{
				continue;
			}
			
			GameObject item_go;
			if( si.JuiceGameActive )
			{
				item_go = Instantiate( JuiceItemPrefab, cd.pos, Quaternion.identity) as GameObject;
			}
			else
			{
				item_go = Instantiate( SushiItemPrefab, cd.pos, Quaternion.identity) as GameObject;
			}
			// Only created items are written back; a skipped definition keeps whatever item it
			// already held.
			cd.item = item_go.GetComponent<SushiCounterItem>();
			cd.item.transform.localScale = cd.scale;
			// orig_scale records the scale after the definition's scale has been applied.
			cd.item.orig_scale = cd.item.transform.localScale;
			if(!si.JuiceGameActive && cd.name == "Tea")
			{
				PackedSprite ps = cd.item.GetComponent<PackedSprite>();
				ps.SetAnchor(SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET);
			}
			// SetItemType uses the sprite cached in the item's Awake, which Instantiate has
			// already run.
			cd.item.SetItemType( cd.name );
			if( cd.timer )
			{
				cd.item.GenerateTimerDisplay();
			}
		}
	}
}
