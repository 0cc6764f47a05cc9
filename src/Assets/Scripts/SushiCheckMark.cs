/*
 * Holds the placement, owner and schedule data for one check mark. Awake caches its sprite and the
 * SpriteText of the child named "ScheduleText".
 */
using UnityEngine;

public class SushiCheckMark : MonoBehaviour {
    public GameObject mObject;
    public GameObject mParent;
    public PackedSprite mSprite;
    public SpriteText mText;

    public float xpos;
    public float zpos;
    public bool waiter;
    public bool teppan;
    public SushiManager.SCHEDULEDEF schedule;

    void Awake() {
        mSprite = GetComponent<PackedSprite>();
        mText = mSprite.transform.FindChild("ScheduleText").gameObject.GetComponent<SpriteText>();;
    }
}
