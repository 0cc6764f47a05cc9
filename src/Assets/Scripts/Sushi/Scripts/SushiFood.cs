/*
 * Builds the food objects for both the sushi and the juice game: plate items laid out when a round
 * starts, and items held in a chef's hands. A singleton set in Awake lets other code reach it
 * through instance. GenerateFoodItems takes each slot's position from SushiInfo, registers the new
 * item with SushiManager, and shows only a plate marker. GenerateHeldFood creates an item from the
 * same prefab, attaches it to a chef's arm (or to the item already held, for toppings), and stores
 * it on the chef. UpdateFoodPosition re-layers the limb sprites and moves held items to the
 * offsets for the chef's current facing direction, from the tables below.
 */
using UnityEngine;

public class SushiFood : MonoBehaviour {
  
    /// <summary>
    /// Holds one food slot's spawn data (position, side flag, name, chef type). GenerateFoodItems
    /// reads only pos from the instances that SushiInfo.MakeFoodInfoItem returns.
    /// </summary>
    public class MAKEFOODDEF {
        public Vector3 pos;
        public bool side;
        public string name;
        public SushiChef.ChefType cheftype;

        public MAKEFOODDEF( Vector3 p_pos, bool p_side, string p_name, SushiChef.ChefType p_cheftype) {
            pos = p_pos;
            side = p_side;
            name = p_name;
            cheftype = p_cheftype;
        }
    }
    
    /// <summary>
    /// Assigned in Awake, so callers must not use it before this component has woken.
    /// </summary>
    public static SushiFood instance;
    
    public GameObject FoodPrefab;
    
    public Vector3 orig_plate_scale = new Vector3(0.8f, 0.8f, 0.8f);
    
    /// <summary>
    /// Every hand-offset table has four entries, indexed by chef.GetDirectionFacing() in
    /// GetFoodOffset. A direction outside 0 to 3 throws IndexOutOfRangeException. Every entry has z
    /// of -1 relative to the arm it is attached to.
    /// </summary>
    private Vector3[] sushi_chef_left_hand_offset = {
        new Vector3(-35.0f,28.0f,-1.0f), new Vector3(19.0f,36.0f,-1.0f),
        new Vector3(33.0f,30.0f,-1.0f), new Vector3(22.0f,36.0f,-1.0f)
    };
    
	/// <summary>
	/// Right-hand x values roughly mirror the left-hand ones for the same direction, e.g. direction
	/// 0 is -35 on the left and 35 on the right.
	/// </summary>
	private Vector3[] sushi_chef_right_hand_offset = {
		new Vector3(35.0f,28.0f,-1.0f), new Vector3(-17.0f,36.0f,-1.0f),
		new Vector3(-33.0f,30.0f,-1.0f), new Vector3(-17.0f,36.0f,-1.0f)
	};
	
	// ---
	
	private Vector3[] sushi_teppan_left_hand_offset = {
		new Vector3(-22.0f,0.0f,-1.0f), new Vector3(31.0f,9.0f,-1.0f),
		new Vector3(31.0f,9.0f,-1.0f), new Vector3(-22.0f,0.0f,-1.0f)
	};
	
	private Vector3[] sushi_teppan_right_hand_offset = {
		new Vector3(15.0f,10.0f,-1.0f), new Vector3(-22.0f,4.0f,-1.0f),
		new Vector3(-22.0f,4.0f,-1.0f), new Vector3(15.0f,10.0f,-1.0f)
	};
	
	// ---
	
	private Vector3[] sushi_waiter_left_hand_offset = {
		new Vector3(-23.0f,17.0f,-1.0f), new Vector3(17.0f,25.0f,-1.0f),
		new Vector3(17.0f,25.0f,-1.0f), new Vector3(-23.0f,17.0f,-1.0f)
	};
	
	private Vector3[] sushi_waiter_right_hand_offset = {
		new Vector3(23.0f,28.0f,-1.0f), new Vector3(-22.0f,19.0f,-1.0f),
		new Vector3(-22.0f,19.0f,-1.0f), new Vector3(23.0f,28.0f,-1.0f)
	};
	
	// ---
	
	private Vector3[] juice_chef_left_hand_offset = {
		new Vector3(-15.0f,50.0f,-1.0f), new Vector3(15.0f,50.0f,-1.0f),
		new Vector3(15.0f,50.0f,-1.0f), new Vector3(15.0f,50.0f,-1.0f),
	};
	
	private Vector3[] juice_chef_right_hand_offset = {
		new Vector3(15.0f,50.0f,-1.0f), new Vector3(-15.0f,50.0f,-1.0f),
		new Vector3(-15.0f,50.0f,-1.0f), new Vector3(-15.0f,50.0f,-1.0f),
	};
	
	// ---
	
	private Vector3[] juice_teppan_left_hand_offset = {
		new Vector3(-29.0f,23.0f,-1.0f), new Vector3(16.0f,33.0f,-1.0f),
		new Vector3(32.0f,30.0f,-1.0f), new Vector3(16.0f,35.0f,-1.0f),
	};
	
	private Vector3[] juice_teppan_right_hand_offset = {
		new Vector3(29.0f,23.0f,-1.0f), new Vector3(-16.0f,35.0f,-1.0f),
		new Vector3(-32.0f,30.0f,-1.0f), new Vector3(-16.0f,33.0f,-1.0f),
	};
	
	// ---
	
	private Vector3[] juice_waiter_left_hand_offset = {
		new Vector3(-10.0f,5.0f,-1.0f), new Vector3(10.0f,5.0f,-1.0f),
		new Vector3(10.0f,5.0f,-1.0f), new Vector3(10.0f,5.0f,-1.0f)
	};
	
	private Vector3[] juice_waiter_right_hand_offset = {
		new Vector3(10.0f,5.0f,-1.0f), new Vector3(-10.0f,5.0f,-1.0f),
		new Vector3(-10.0f,5.0f,-1.0f), new Vector3(-10.0f,5.0f,-1.0f)
	};
	
	// ---
	
	private Vector3 topping_offset_hack = new Vector3(0.0f,12.0f,-1.0f);
	
	/// <summary>
	/// Returned only by GetFoodOffset's "Topping" case. GenerateHeldFood attaches toppings with
	/// topping_offset_hack instead.
	/// </summary>
	private Vector3 topping_offset = new Vector3(0.0f,8.0f,-1.0f);
	
	/// <summary>
	/// Added only for Teppan chefs in the juice game holding Donuts, Candy or Tea. For example,
	/// left hand, direction 0: (-29,23,-1) + (0,-7,0) = (-29,16,-1).
	/// </summary>
	private Vector3 donut_offset = new Vector3(0.0f,-7.0f,0.0f);
	
	// ---
	 
	void Awake() { 
		// Last instance to wake wins if more than one exists.
		instance = this;
	}
	
	// this creates food items that can be selected and then move to other chefs
	public void GenerateFoodItems(SushiManager.GENINFODEF info) {
	
		// All three singletons must already exist, or the lookups below throw on null.
		SushiManager sm = SushiManager.instance;
		SushiInfo si = SushiInfo.instance;
		GameGlobals gg = GameGlobals.instance;

		MAKEFOODDEF mfd = null;
		SushiFoodItem sfi = null;
		
		int plates_avail;
		
		// The plate count comes from GameGlobals for whichever game is active. A count of zero or
		// less creates no items.
		if (si.JuiceGameActive) {
			plates_avail = gg.GetJuiceAvailable("Plates");
		}
		else {
			plates_avail = gg.GetSushiAvailable("Plates");
		}

    	// now makes plates of food
		for (int i = 0; i < plates_avail; i++) {
		
			// SushiInfo supplies the spawn position for slot i. The rest of the returned data is
			// not used here.
			mfd = si.MakeFoodInfoItem(i);
			
			GameObject food_object = (GameObject) Instantiate(FoodPrefab, mfd.pos, Quaternion.identity);
			sfi = food_object.GetComponent<SushiFoodItem>();
			
            // Records the prefab's scale as instantiated, before any later change, in orig_scale.
            sfi.orig_scale = sfi.transform.localScale;
			sm.addToFoodItems(sfi);
			// Every new plate item starts with all four visibility flags off, showing only its
			// plate marker.
			sfi.SetItemVisibile(false, false, false, false);
			sfi.ShowPlateMarker(true);
		}
	}
	
	// this makes food items held by chefs, can also place on a plate
	public void GenerateHeldFood(SushiChef chef, string hand, string food, bool topping) {

		SushiInfo si = SushiInfo.instance;
		SushiManager sm = SushiManager.instance;
		
		// Created at the origin. ConnectObjectToParent then sets its real parent, offset and
		// scale.
		GameObject food_object = (GameObject) Instantiate(FoodPrefab, new Vector3(0,0,0), Quaternion.identity);
		
        // The juice game uses 0.9 for every chef type. The sushi game uses 2.2 for waiters, 1.6
        // for Teppan and 1.4 for any other type. Toppings ignore this scale and get Vector3.one.
        Vector3 scale;
        
        if (si.JuiceGameActive) {
            scale = new Vector3(0.9f,0.9f,0.9f);
        }
        else if (chef.mChefType == SushiChef.ChefType.Waiter) {
            scale = new Vector3(2.2f,2.2f,2.2f);
        }
        else if (chef.mChefType == SushiChef.ChefType.Teppan) {
            scale = new Vector3(1.6f,1.6f,1.6f);
        }
        else {
            scale = new Vector3(1.4f,1.4f,1.4f);
        }
		
		// toppings use a different system
		if (topping) { 
		
			// Any hand string other than "Left" is treated as the right hand.
			if (hand == "Left") {
			
				// ConnectObjectToParent() does not properly apply rotation if parent is rotated, so offset fix
				sm.ConnectObjectToParent(food_object.transform, chef.left_hand_item.transform, topping_offset_hack, Quaternion.identity, Vector3.one);
				// Replaces whatever was in left_hand_extra_item without destroying it.
				chef.left_hand_extra_item = food_object.GetComponent<SushiFoodItem>();
				chef.left_hand_extra_item.SetItemType(food);
				
				// for juice game, toppings have same holding x/y, scaled down
				if (si.JuiceGameActive) {
					// The juice game sets only the second visibility flag for toppings. The sushi
					// game sets the first three.
					chef.left_hand_extra_item.SetItemVisibile(false, true, false, false);
				}
				else {
					chef.left_hand_extra_item.SetItemVisibile(true, true, true, false);
				}
				chef.left_hand_extra_item.held = true;
			}
			else {
				
				// ConnectObjectToParent() does not properly apply rotation if parent is rotated, so offset fix
				sm.ConnectObjectToParent(food_object.transform, chef.right_hand_item.transform, topping_offset_hack, Quaternion.identity, Vector3.one);
				chef.right_hand_extra_item = food_object.GetComponent<SushiFoodItem>();
				chef.right_hand_extra_item.SetItemType(food);
				
				// for juice game, toppings have same holding x/y, scaled down
				if (si.JuiceGameActive) {
					chef.right_hand_extra_item.SetItemVisibile(false, true, false, false);
				}
				else {
					chef.right_hand_extra_item.SetItemVisibile(true, true, true, false);
				}
				chef.right_hand_extra_item.held = true;
			}
		}
		else {
		
			// Non-topping items attach directly to the arm sprite, using the direction-based
			// offset from GetFoodOffset and the scale chosen above.
			if (hand == "Left") {
				
				sm.ConnectObjectToParent(food_object.transform, chef.GetLeftArmPtr().transform, GetFoodOffset(chef, hand, food), Quaternion.identity, scale);
				// Overwrites any previous left_hand_item reference without destroying the old
				// object.
				chef.left_hand_item = food_object.GetComponent<SushiFoodItem>();
				chef.left_hand_item.SetItemType(food);
			
				// need to turn off visibilty
				switch (food) { 
					// Fruit and dessert ingredients keep only the second visibility flag and no
					// plate.
					case "Orange": case "Strawberry":
					case "Apple": case "Grape":
					case "Pineapple": case "Chocolate":
					case "Cream": case "Decoration": {
						chef.left_hand_item.SetItemVisibile(false, true, false, false);
						break;
					}
					// serving trays do not use plate of the item, and different sized food
					case "Salad": case "Rice": 
					case "Tea": case "Pie":
					case "Ice Cream": case "Sake":
					  {
						// service tray
						chef.left_hand_item.mPlateSprite.SetFrame("ServingTray", 0);
						chef.left_hand_item.SetItemVisibile(true, true, false, false);
						chef.left_hand_item.mFoodSprite.transform.localPosition = chef.left_hand_item.GetDessertOffset();
						break;
					}
					case "Candy": case "Donuts":
					  {
						// small plate
						chef.left_hand_item.mPlateSprite.SetFrame("SmallPlate", 0);
						chef.left_hand_item.SetItemVisibile(true, true, false, false);
						chef.left_hand_item.mFoodSprite.transform.localPosition = chef.left_hand_item.GetDessertOffset();
						break;
					}
					default: {
						// Any food name not listed above, such as a sushi type, is shown on a
						// regular plate at 100 and placed at the fish offset.
						chef.left_hand_item.UpdateSushiOnPlate(100);
						chef.left_hand_item.SetItemVisibile(true, true, false, false);
						chef.left_hand_item.mFoodSprite.transform.localPosition = chef.left_hand_item.GetFishOffset();
						break;
					}
				} // switch
				// Marks the item as held so it is treated as in a hand, not on the counter.
				chef.left_hand_item.held = true;
			}
			else {

				
				// Same steps as the left hand, writing into right_hand_item.
				sm.ConnectObjectToParent(food_object.transform, chef.GetRightArmPtr().transform, GetFoodOffset(chef, hand, food), Quaternion.identity, scale);
				chef.right_hand_item = food_object.GetComponent<SushiFoodItem>();
				chef.right_hand_item.SetItemType(food);
				
				// need to turn off visibilty
				switch (food) { 
					case "Orange": case "Strawberry":
					case "Apple": case "Grape":
					case "Pineapple": case "Chocolate":
					case "Cream": case "Decoration": {
						chef.right_hand_item.SetItemVisibile(false, true, false, false);
						break;
					}
					// Same tray handling as the left hand, with the same food names.
					case "Salad": case "Rice": 
					case "Tea": case "Pie":
					case "Ice Cream": case "Sake":
					  {
						// service tray
						chef.right_hand_item.mPlateSprite.SetFrame("ServingTray", 0);
						chef.right_hand_item.SetItemVisibile(true, true, false, false);
						chef.right_hand_item.mFoodSprite.transform.localPosition = chef.right_hand_item.GetDessertOffset();
						break;
					}
					case "Candy": case "Donuts":
					  {
						// small plate
						chef.right_hand_item.mPlateSprite.SetFrame("SmallPlate", 0);
						chef.right_hand_item.SetItemVisibile(true, true, false, false);
						chef.right_hand_item.mFoodSprite.transform.localPosition = chef.right_hand_item.GetDessertOffset();
						break;
					}
					default: {
						chef.right_hand_item.UpdateSushiOnPlate(100);
						chef.right_hand_item.SetItemVisibile(true, true, false, false);
						chef.right_hand_item.mFoodSprite.transform.localPosition = chef.right_hand_item.GetFishOffset();
						break;
					}
				} // switch
				chef.right_hand_item.held = true;
			}
		}  // non topping
	}  // generateheldfood
	
	/// <summary>
	/// name selects "Left", "Right" or "Topping". An unmatched name or chef type returns
	/// Vector3.zero. The facing direction picks the table entry.
	/// </summary>
	public Vector3 GetFoodOffset(SushiChef chef, string name, string food) {
	
		Vector3 offset = Vector3.zero;
		
		SushiInfo si = SushiInfo.instance;
		int dir = chef.GetDirectionFacing();
	
		switch (name) {
			case "Left": {
				// In the juice game, only Teppan offsets depend on the food.
				if (si.JuiceGameActive) {
					
					switch (chef.mChefType) {
						case SushiChef.ChefType.Sushi: {
							offset = juice_chef_left_hand_offset[dir];
							break;
						}
						case SushiChef.ChefType.Teppan: {
							
							offset = juice_teppan_left_hand_offset[dir];
							// Only these three foods get the donut_offset shift, lowering y by 7.
							if (food == "Donuts" || food == "Candy" || food == "Tea") {
								offset += donut_offset;
							}
							break;
						}
						case SushiChef.ChefType.Waiter: {
							offset = juice_waiter_left_hand_offset[dir];
							break;
						}
					}
				}
				else { // sushi
					// The sushi game uses the sushi tables with no per-food adjustments.
					switch (chef.mChefType) {
						case SushiChef.ChefType.Sushi: {
							offset = sushi_chef_left_hand_offset[dir];
							break;
						}
						case SushiChef.ChefType.Teppan: {
							offset = sushi_teppan_left_hand_offset[dir];
							break;
						}
						case SushiChef.ChefType.Waiter: {
							offset = sushi_waiter_left_hand_offset[dir];
							break;
						}
					} // switch
				} // sushi
				break;
			}
			case "Right": {
				// Mirrors the "Left" branch, using the right-hand tables.
				if (si.JuiceGameActive) {
					switch (chef.mChefType) {
						case SushiChef.ChefType.Sushi: {
							offset = juice_chef_right_hand_offset[dir];
							break;
						}
						case SushiChef.ChefType.Teppan: {
							offset = juice_teppan_right_hand_offset[dir];
							if (food == "Donuts" || food == "Candy" || food == "Tea") {
								offset += donut_offset;
							}
							break;
						}
						case SushiChef.ChefType.Waiter: {
							offset = juice_waiter_right_hand_offset[dir];
							break;
						}
					}
				}
				else {
					switch (chef.mChefType) {
						case SushiChef.ChefType.Sushi: {
							offset = sushi_chef_right_hand_offset[dir];
							break;
						}
						case SushiChef.ChefType.Teppan: {
							offset = sushi_teppan_right_hand_offset[dir];
							break;
						}
						case SushiChef.ChefType.Waiter: {
							offset = sushi_waiter_right_hand_offset[dir];
							break;
						}
					} // switch
				} // sushi
				break;
			}
			case "Topping": {
				// This does not depend on direction or chef type.
				offset = topping_offset;
				break;
			}
		}  // switch
		
		return offset;
	}
	
	/// <summary>
	/// Sets each arm and leg sprite's local z from the facing direction, so the limbs change
	/// layering when the chef turns, then moves held items to the offsets for that direction. Sushi
	/// chefs in the sushi game and Teppan chefs in the juice game share one z table. All others
	/// share another.
	/// </summary>
	public void UpdateFoodPosition(SushiChef chef) {
	
		SushiInfo si = SushiInfo.instance;

		// These stay 0 if the direction is outside 0 to 3.
		float left_arm = 0.0f;
		float right_arm = 0.0f;
		float left_leg = 0.0f;
		float right_leg = 0.0f;
		
		Vector3 loc;
		
		PackedSprite left_arm_ptr = chef.GetLeftArmPtr();
		PackedSprite left_leg_ptr = chef.GetLeftLegPtr();
		PackedSprite right_arm_ptr = chef.GetRightArmPtr();
		PackedSprite right_leg_ptr = chef.GetRightLegPtr();
		
		switch (chef.GetDirectionFacing()) {
			case 0: {
				if ((!si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Sushi) ||
					(si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Teppan)) {
					left_arm=5.0f; right_arm=5.0f;					
					left_leg=5.0f; right_leg=5.0f;
				}
				else {
					// Other chefs facing direction 0 get -1 on the left arm and leg and 5 on the
					// right side.
					left_arm=-1.0f;	right_arm=5.0f;
					left_leg=-1.0f;	right_leg=5.0f;
				}
				break;
			}
			case 1: {
				if ((!si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Sushi) ||
					(si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Teppan)) {
					left_arm=5.0f;	right_arm=-1.0f;
					// In direction 1 this group's right leg gets 4 while its right arm gets -1, so
					// the two limbs are layered apart.
					left_leg=5.0f;	right_leg=4.0f;
				}
				else {
					left_arm=5.0f;	right_arm=-1.0f;
					left_leg=5.0f;	right_leg=-1.0f;
				}
				break;
			}
			case 2: {
				if ((!si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Sushi) ||
					(si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Teppan)) {
					left_arm=5.0f;	right_arm=5.0f;
					left_leg=5.0f;	right_leg=5.0f;
				}
				else {
					left_arm=5.0f;	right_arm=-1.0f;
					left_leg=5.0f;	right_leg=-1.0f;
				}
				break;
			}
			case 3: {
				if ((!si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Sushi) ||
					(si.JuiceGameActive && chef.mChefType == SushiChef.ChefType.Teppan)) {
					left_arm=-1.0f; right_arm=5.0f;
					// In direction 3 the left leg gets 4 while the left arm gets -1.
					left_leg=4.0f;	right_leg=5.0f;
				}
				else {
					left_arm=-1.0f;	right_arm=5.0f;
					left_leg=-1.0f;	right_leg=5.0f;
				}
				break;
			}
		} // switch
		
		// first arm
		if (left_arm_ptr != null) {
			// Only z changes; the limb keeps its x and y.
			loc = left_arm_ptr.transform.localPosition;
			loc.z = left_arm;
			left_arm_ptr.transform.localPosition = loc;
		}
		
		// left hand item changes
		if (chef.left_hand != null) {
			// Passes the name of chef.left_hand as the food key, so donut adjustments still apply.
			// Without this, the held item would keep the previous direction's offset.
			loc = GetFoodOffset(chef, "Left", chef.left_hand.name);
			chef.left_hand_item.transform.localPosition = loc;
		}
		
		// leg
		if (left_leg_ptr != null) {
			loc = left_leg_ptr.transform.localPosition;
			loc.z = left_leg;
			left_leg_ptr.transform.localPosition = loc;
		}
		
		// other arm
		if (right_arm_ptr != null) {
			loc = right_arm_ptr.transform.localPosition;
			loc.z = right_arm;
			right_arm_ptr.transform.localPosition = loc;
		}
			
		// right hand item changes
		if (chef.right_hand != null) {
			// Same recomputation as the left hand, for the right-hand item.
			loc = GetFoodOffset(chef, "Right", chef.right_hand.name);
			chef.right_hand_item.transform.localPosition = loc;
		}
		
		// other leg
		if (right_leg_ptr != null) {
			// The right leg is updated last; its z does not depend on the other limbs.
			loc = right_leg_ptr.transform.localPosition;
			loc.z = right_leg;
			right_leg_ptr.transform.localPosition = loc;
		}
	}
} // class
