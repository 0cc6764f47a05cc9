/*
 * Draws a timer bar as a child sprite named TimerBar, which must exist under the background sprite
 * when Awake runs.
 */
using UnityEngine;

public class SushiTimer : MonoBehaviour
{
    PackedSprite mBackgroundSprite;
    PackedSprite mBarSprite;

    void Awake()
    {
        mBackgroundSprite = GetComponent<PackedSprite>();
        mBarSprite = mBackgroundSprite.transform.FindChild("TimerBar").gameObject.GetComponent<PackedSprite>();
    }

    /// <summary>
    /// timer is a fraction of the full width: 0.5 gives a bar half as wide as the background, at
    /// the same height.
    /// </summary>
    public void SetTimerValue(float timer)
    {
        mBarSprite.SetSize(mBackgroundSprite.width * (timer), mBackgroundSprite.height);
    }

    public void SetTimerVisibile(bool flag1, bool? flag2 = null)
    {
        mBackgroundSprite.renderer.enabled = flag1;
        mBarSprite.renderer.enabled = flag2 ?? flag1; // no flag2: the bar follows the background
    }
}
