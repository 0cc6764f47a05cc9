/*
 * A menu sprite that carries a hidden food item and, once awarded, drifts upward while fading
 * until it sets delete_me. Awake caches the sprite, spawns the food from FoodPrefab under this
 * object and records the resulting scale. AwardMoney starts a ten-frame animation that Update
 * runs. isMouseInObject hit-tests a point against the sprite's bounds.
 */
using System;
using UnityEngine;
using GameName.Serializable;

public class SushiMenu : MonoBehaviour
{
    public GameObject FoodPrefab = null;
    public SushiCustomer owner = null;
    private Vector3 food_offset = new Vector3(0.0f, 0.0f, -1.0f);

    public PackedSprite mSprite = null;
    public SushiFoodItem mFood = null;
    public Vector3 orig_scale = new Vector3(0, 0, 0);

    public int award_active = 0;
    public bool delete_me = false;
    private float color_scale = 0.0f;

    void Awake()
    {
        SushiManager gSushiManager = SushiManager.instance;

        mSprite = this.GetComponent("PackedSprite") as PackedSprite;
        SushiInfo gSushiInfo = SushiInfo.instance;
        if (gSushiInfo.JuiceGameActive)
        {
            mSprite.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else
        {
            mSprite.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        // FoodPrefab must be assigned before Awake runs. The new item is handed to
        // SushiManager.ConnectObjectToParent with offset z -1, and with scale 0.66 in the juice
        // game or 0.9 otherwise.
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(FoodPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        mFood = item.GetComponent("SushiFoodItem") as SushiFoodItem;
        Vector3 scale;
        if (gSushiInfo.JuiceGameActive)
        {
            scale = new Vector3(0.66f, 0.66f, 0.66f);
        }
        else
        {
            scale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        gSushiManager.ConnectObjectToParent(item.transform, transform, food_offset, Quaternion.identity, scale);

        // save off the scale of the object
        orig_scale = transform.localScale;

        mFood.SetItemVisibile(false, false, false, false);
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame raises the sprite 0.5 units and sets alpha to color_scale times the remaining
        // count. After AwardMoney that gives 0.5, 0.45 and so on down to 0.05, and then delete_me
        // is set; nothing here destroys the object.
        if (award_active > 0)
        {
            // move the object up
            Vector3 pos = mSprite.transform.position;
            pos.y += 0.5f;
            mSprite.transform.position = pos;

            // fade the alpha of the object
            Color color = mSprite.color;
            color.a = (color_scale * award_active);
            mSprite.SetColor(color);

            award_active--;

            if (award_active == 0)
            {
                delete_me = true;
            }
        }
    }

    public bool isMouseInObject(Vector3 mousePosition, out float distance)
    {
        bool isInObject = false;
        distance = 0.0f;

        float width = mSprite.width / 2.0f;
        float height = mSprite.height / 2.0f;
        float min_bound_x = this.transform.position.x - width;
        float max_bound_x = this.transform.position.x + width;
        float max_bound_y = this.transform.position.y + height;
        float min_bound_y = this.transform.position.y - height;

        if (mousePosition.x > min_bound_x &&
            mousePosition.x < max_bound_x &&
            mousePosition.y < max_bound_y &&
            mousePosition.y > min_bound_y)
        {

            float x = this.transform.position.x - mousePosition.x;
            float y = this.transform.position.y - mousePosition.y;

            // Stores the squared distance from the centre, for example 25 for a point offset by
            // (3, 4). Only points strictly inside the half-width by half-height box get a value.
            distance = (float)Mathf.Abs((x * x) + (y * y));

            isInObject = true;
        }

        return isInObject;
    }

    public void AwardMoney()
    {
        // Calling this mid-animation resets the count to 10; color_scale of 0.05 makes the first
        // faded frame's alpha 0.5.
        award_active = 10;
        color_scale = 0.5f / award_active;
        GameAudio.instance.Play2DSound("Beep16", 1.0f);

    }

}
