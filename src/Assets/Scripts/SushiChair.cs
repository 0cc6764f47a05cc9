/*
 * Places a chair in the restaurant and tests whether the mouse is over it. Awake caches the sprite
 * and registers the chair with SushiManager, and it must run before InitChairInfo or UpdateColor
 * because both use mSprite. InitChairInfo then sets id, name, position, color and the starting
 * animation, and mirrors teppan chairs. UpdateColor swaps the stool animation to another color.
 * isMouseInObject hit-tests a fixed box and reports a squared distance.
 */
using UnityEngine;

public class SushiChair : MonoBehaviour {
    public class CHAIRDEF {
        public Vector3 pos;
        public bool teppan;

        public CHAIRDEF(Vector3 p_pos, bool p_teppan) {
            pos = p_pos;
            teppan = p_teppan;
        }
    }

    public int chair_id = -1;
    public bool teppan;
    public string color;

    public PackedSprite mSprite;
    public Vector3 orig_scale; 

    void Awake() {
        SushiManager sushiManager = SushiManager.instance;
        mSprite = GetComponent<PackedSprite>();

        sushiManager.addToChairs(this);
    }

    public void InitChairInfo(int id, CHAIRDEF chair) {
        SushiManager sushiManager = SushiManager.instance;
        SushiInfo sushiInfo = SushiInfo.instance;
        GameGlobals globalInfo = GameGlobals.instance;

        // The incoming id is zero-based and chair_id is one-based, so id 0 gives chair_id 1 and
        // the name "SushiChair1".
        chair_id = id+1;
        name = "SushiChair"+chair_id;

        teppan = chair.teppan;
        color = sushiManager.ChooseChairColor(teppan);

        transform.position = chair.pos;
        if (sushiInfo.JuiceGameActive) {
            mSprite.PlayAnim("Stump", globalInfo.GetJuiceAvailable("Restaurant"));
        } else if (teppan) {
            mSprite.PlayAnim("Stool_"+color, globalInfo.GetSushiAvailable("DessertChairUpgrade"));

            // Negating x mirrors teppan chairs, and isMouseInObject reads this sign to place its
            // hit box on the other side.
            Vector3 scale = transform.localScale;
            scale.x = -scale.x;
            transform.localScale = scale;
        } else {
            mSprite.PlayAnim("Stool_"+color, globalInfo.GetSushiAvailable("SushiChairUpgrade"));
        }

        // Taken after the flip, because mSprite sits on this same GameObject, so a teppan chair
        // stores a negative x here.
        orig_scale = mSprite.transform.localScale;

        mSprite.SetColor(new Color(.5f,.5f,.5f,1f));
    }

    public void UpdateColor(string new_color) {
        SushiInfo sushiInfo = SushiInfo.instance;
        GameGlobals globalInfo = GameGlobals.instance;

        // Chairs in the juice game keep their "Stump" animation, so color changes are ignored.
        if (sushiInfo.JuiceGameActive)
            return;

        // Any name other than these four leaves color and animation unchanged.
        switch (new_color) {
        case "Red":
        case "Green":
        case "Blue":
        case "Yellow":
            color = new_color;
            if (teppan) 
                mSprite.PlayAnim("Stool_"+color, globalInfo.GetSushiAvailable("DessertChairUpgrade"));
            else
                mSprite.PlayAnim("Stool_"+color, globalInfo.GetSushiAvailable("SushiChairUpgrade"));
            break;
        }
    }

    public bool isMouseInObject(Vector3 mousePosition, out float distance) {
        bool is_over = false;
        distance = 0.0f;

        float minx;
        float maxx;
        float maxy;
        float miny;

        float cwidth = mSprite.width / 2.0f;
        float cheight = mSprite.height / 2.0f;
        float actualwidth = 14.0f;
        float actualheight = 12.0f;

        // The box always spans 14 by 12 and hangs down from the sprite's top edge. For example,
        // with x 100 and width 20, an unflipped chair spans 90 to 104, while a flipped one spans
        // 96 to 110.
        if (transform.localScale.x > 0) {
            minx = transform.position.x - cwidth;
            maxx = minx + actualwidth;
            maxy = transform.position.y + cheight;
            miny = maxy - actualheight;
        }
        else {
            maxx = transform.position.x + cwidth;
            minx = maxx - actualwidth;
            maxy = transform.position.y + cheight;
            miny = maxy - actualheight;
        }

        // The bounds are strict, so a point exactly on an edge counts as outside.
        if ((mousePosition.x > minx) && (mousePosition.x < maxx) && (mousePosition.y < maxy) && (mousePosition.y > miny)) {
            float xdiff = transform.position.x - mousePosition.x;
            float ydiff = transform.position.y - mousePosition.y;

            // This is a squared distance with no square root. An offset of 3 and 4 gives 25.
            distance = Mathf.Abs((xdiff*xdiff) + (ydiff*ydiff));
            is_over = true;
        }
        return is_over;
    }
}
