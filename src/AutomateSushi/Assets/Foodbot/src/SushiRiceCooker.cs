/*
 * Tracks a rice cooker: SetRiceCooking starts a countdown that MakeRice, called each Update,
 * reduces by game clock ticks while the game is unpaused. When the countdown runs out, MakeRice
 * refills riceCount according to the store's cooker level.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiRiceCooker : MonoBehaviour
{
    public static SushiRiceCooker instance;

    private bool mRiceCooking = false;
    private int timer = 0;
    private int riceCount = 0;


    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        MakeRice();
    }

    public void SetRiceCount(int count)
    {
        riceCount = count;
    }

    public int GetRiceCount()
    {
        return riceCount;
    }

    public void AdjustRiceCount(int number)
    {
        riceCount += number;
    }

    public void SetRiceCooking(bool flag, int time)
    {
        mRiceCooking = flag;
        timer = time;
    }

    public bool IsRiceCooking()
    {
        return mRiceCooking;
    }

    public void MakeRice()
    {
        GlobalData gGlobalData = GlobalData.instance;

        if (gGlobalData.getGamePause())
            return;

        if (mRiceCooking)
        {
            SushiStore gSushiStore = SushiStore.instance;
            int clockTicks = gGlobalData.getClockTicks();

            if (clockTicks == 0)
                return;

            if (timer > 0)
                timer = timer - clockTicks;
            else if (timer <= 0)
            {
                mRiceCooking = false;
                // The refill happens on the first ticking frame after timer reaches zero or below
                // and replaces riceCount; cooker 0 gives 4 and cooker 2 gives 12.
                riceCount = (gSushiStore.cooker + 1) * 4;
            }
        }
    }
}
