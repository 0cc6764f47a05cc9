/*
 * A plate in the sushi or juice game that carries a food item. Awake sizes the plate sprite on
 * this object and builds children under it through SushiManager.ConnectObjectToParent: a food
 * sprite, a topping sprite on the food and, only in juice mode, a straw. SetItemType loads the
 * food definition and picks its animation. SetItemVisibile, ShowPlateMarker and UpdateSushiOnPlate
 * decide which sprites show and which plate frame is drawn. isMouseInObject hit-tests against a
 * box made from the plate and the food for picking.
 */
using UnityEngine;

public class SushiFoodItem : MonoBehaviour {

    // actual item info 
    public SushiManager.FOODDEF mFood;
    public uint processed;
    public bool held;
    public bool animating;
    
    public GameObject FoodPrefab;
    public GameObject StrawPrefab;
    
    public bool clickable;
    
    // visual components

    public PackedSprite mPlateSprite;
    
    public PackedSprite mFoodSprite;
    
    public PackedSprite mToppingSprite;
    public PackedSprite mStrawSprite;

    // scales
    public Vector3 orig_scale;

	// offsets
	private Vector3 food_offset = new Vector3(0.0f, 0.0f, -0.25f);
	private Vector3 topping_offset = new Vector3(0.0f, 3.0f, -0.25f);
	
    // local offsets
	private Vector3 sushi_offset = new Vector3(1.0f, 2.0f, -1.0f);
	
	private Vector3 side_offset = new Vector3(1.0f, 0.0f, -1.0f);
	
	private Vector3 sushi_fish_offset = new Vector3(0.0f,-5.0f,-1.0f);

	private Vector3 sushi_dessert_offset = new Vector3(0.0f,0.0f,-1.0f);
	
	private Vector3 juice_glass_offset = new Vector3(0.0f,7.0f,-1.0f);
	
	private Vector3 juice_straw_offset = new Vector3(0.0f,0.0f,-2.0f);

    
	void Awake() {

        SushiManager sm = SushiManager.instance;
        SushiInfo si = SushiInfo.instance;
        
		mPlateSprite = base.GetComponent<PackedSprite>();
        
        // plate size
        if (si.JuiceGameActive) {
            // Juice mode uses a smaller plate than the sushi game.
            mPlateSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else {
            mPlateSprite.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        }

		// 0 plate, 1 food, 2 topping, 3 strawspr
		GameObject foo = (GameObject) Instantiate(FoodPrefab, Vector3.zero, Quaternion.identity);
        
        Vector3 fpos, fscale;
		
        // Both modes place the food at the same offset and differ only in its scale.
        if (si.JuiceGameActive) { //glass
            fpos = food_offset;
            fscale = new Vector3(1.5f,1.5f,1.5f);
        }
        else {
            fpos = food_offset;
            fscale = new Vector3(0.9f,0.9f,0.9f);
        }
		
		sm.ConnectObjectToParent(foo.transform, transform, fpos, Quaternion.identity, fscale);
		
		mFoodSprite = foo.GetComponent<PackedSprite>();
		
		GameObject placeOb = (GameObject) Instantiate(FoodPrefab, Vector3.zero, Quaternion.identity);

		mToppingSprite = placeOb.GetComponent<PackedSprite>();
		
		// The topping is parented to the food rather than to the plate, so it moves and scales
		// along with the food.
		sm.ConnectObjectToParent(placeOb.transform, foo.transform, topping_offset, Quaternion.identity, Vector3.one);
		
		// The straw exists only in juice mode; otherwise mStrawSprite stays null, which is why
		// SetItemVisibile checks it.
		if (si.JuiceGameActive) {
			GameObject plor = (GameObject) Instantiate(StrawPrefab, Vector3.zero, Quaternion.identity);

			mStrawSprite = plor.GetComponent<PackedSprite>();
		
			sm.ConnectObjectToParent(plor.transform, foo.transform, juice_straw_offset, Quaternion.identity, Vector3.one);
		}
		
	} 
	
    public Vector3 GetSushiOffset() {
        return sushi_offset;
    }
    
    public Vector3 GetSideOffset() {
        return side_offset;
    }

    public Vector3 GetFishOffset() {
        return sushi_fish_offset;
    }
    
    public Vector3 GetDessertOffset() {
        return sushi_dessert_offset;
    }
    
    public Vector3 GetGlassOffset() {
        return juice_glass_offset;
    }

    // change item name
	public void SetItemType(string name) {
    
        SushiManager sm = SushiManager.instance;
        SushiInfo si = SushiInfo.instance;
		
		mFood = sm.FindFoodInfo(name);
		// A newly set type always starts unprocessed.
		processed = 0;
        
        // In juice mode a food named X plays "XCup" if it needs a cup, or else "XTopping" if it is
        // a topping. The cup test is made first, so it wins when both apply.
        if (si.JuiceGameActive && mFood.needs_cup) {
            mFoodSprite.PlayAnim(name + "Cup");
        }
        else if (si.JuiceGameActive && mFood.topping) {
            mFoodSprite.PlayAnim(name + "Topping");
        }
        else {
            mFoodSprite.PlayAnim(name);
        }
	}

    public void SetItemProcessed(string name) {
		// The name argument is not used; this only marks the item as processed.
		processed = 1;
    }
    
    // visibilty for all
	public void SetItemVisibile(bool flag1, bool flag2, bool flag3, bool flag4) {
        
        // The flags mean "show" for plate, food, topping and straw in that order. Each is inverted
        // because Hide takes true to hide.
        if (flag1) {flag1=false;}
        else {flag1=true;}
        
        if (flag2) {flag2=false;}
        else {flag2=true;}
        
        if (flag3) {flag3=false;}
        else {flag3=true;}
        
        if (flag4) {flag4=false;}
        else {flag4=true;}

		mPlateSprite.Hide(flag1);
		mFoodSprite.Hide(flag2);
		mToppingSprite.Hide(flag3);
		
		if (mStrawSprite != null) {
			mStrawSprite.Hide(flag4);
		}
    }
    
    public void ShowPlateMarker(bool flag) {
        
        SushiInfo si = SushiInfo.instance;

        // In juice mode a dim small plate is always shown, whatever the flag.
        if (si.JuiceGameActive) {
            mPlateSprite.Hide(false);
            mPlateSprite.SetFrame("SmallPlate", 0);
            mPlateSprite.SetColor(new Color(0.4f,0.4f,0.4f,0.4f));
        }
        else if (flag) {
            mPlateSprite.Hide(false);
            mPlateSprite.SetFrame("Plate", 0);
            mPlateSprite.SetColor(new Color(0.5f, 0.5f, 0.5f, 0.4f));
        }
        else {
            mPlateSprite.Hide(false);
            // With the flag false the current frame is kept and only full opacity is restored.
            mPlateSprite.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        }
    }
    
    public void UpdateSushiOnPlate(int val) {

        SushiInfo si = SushiInfo.instance;
        
        if (!si.JuiceGameActive) { // no food on plate in juice
            // A 0 to 100 value becomes an integer step from 0 to 8 by truncating division. For
            // example, 50 gives 4, so only the plate shows with frame 4, while 90 gives 7, which
            // also shows the food and uses frame 6.
            val = (8 * val) / 100;
            
            if (val >= 7) {
                SetItemVisibile(true, true, false, false);
                mPlateSprite.SetFrame("Plate", 6);
            }
            else {
                SetItemVisibile(true, false, false, false);
                if (val > 6) {val = 6;}
                mPlateSprite.SetFrame("Plate", val);
            }
        }
    }

    /// <summary>
    /// Returns true when the point is strictly inside the box, and sets distance to the squared
    /// distance from this object's centre, for comparing candidates.
    /// </summary>
    public bool isMouseInObject(Vector3 mousePosition, out float distance) {
		
        float val;
        float temp;
		
        // The box starts as a point at this object's position. If neither sprite is rendered it
        // has no size and the test always fails.
        float max_X = transform.position.x;
        float min_X = transform.position.x;
        float max_Y = transform.position.y;
        float min_Y = transform.position.y;
		
        bool flag = false;
		
        distance = 0.0f;
        
        // build bounding box out of plate and food
        if (mPlateSprite.renderer.enabled) {
            // The plate box is centred on this transform, but the food box is centred on the
            // food's own transform.
            val = mPlateSprite.width / 2;
            temp = mPlateSprite.height / 2;
            
            min_X -= val;
            max_X += val;
            max_Y += temp;
            min_Y -= temp;
        }
        
		if (mFoodSprite.renderer.enabled) {
            val = mFoodSprite.width / 2;
            temp = mFoodSprite.height / 2;

            // left food edge
			float xx = mFoodSprite.transform.position.x - val;
            if (min_X > xx) {min_X = xx;}
            
            // right food edge
            xx = mFoodSprite.transform.position.x + val;
            if (max_X < xx) {max_X = xx;}
            
            // top food edge
            xx = mFoodSprite.transform.position.y + temp;
            if (max_Y < xx) {max_Y = xx;}
            
            // bottom food edge
            xx = mFoodSprite.transform.position.y - temp;
            if (min_Y > xx) {min_Y = xx;}
		}
        
        // is the mouse in the bounding box?
        if (mousePosition.x > min_X && mousePosition.x < max_X &&
            mousePosition.y < max_Y && mousePosition.y > min_Y) {
            
            float i = transform.position.x - mousePosition.x;
            float j = transform.position.y - mousePosition.y;
			
            // The distance is left squared; no square root is taken, which is enough for ranking.
            distance = Mathf.Abs((i*i) + (j*j));
            flag = true;
        }
		
		return flag;
 	}
}
