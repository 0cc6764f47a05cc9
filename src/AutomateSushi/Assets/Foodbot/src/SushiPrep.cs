/*
 * Runs a dish-picking step for a chef. InitPrepList shuffles the store's teppan or sushi items
 * into pages and shows the overlay. The left and right buttons cycle the pages, and the chop
 * button checks the shown page against the requested dish. After a short delay it records a pass
 * or fail and hides the overlay again. The list, the current page, the requested dish and the chef
 * are shared fields, so InitPrepList must run before paging, selecting or exiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameName.Serializable;

public class SushiPrep : MonoBehaviour
{

    /// <summary>
    /// Singleton reference assigned in Awake and used by other scripts to reach this component.
    /// </summary>
    public static SushiPrep instance;

    List<SushiManager.FOODDEF> preplist = new List<SushiManager.FOODDEF>();
    int current_page = 0;
    /// <summary>
    /// Set by paging and by selecting; callers poll it with GetPageChanged and clear it with
    /// ResetPageChanged.
    /// </summary>
    bool page_change = false;
    /// <summary>
    /// Seconds the pass or fail result stays on screen before the status is recorded and the
    /// overlay closes.
    /// </summary>
    private float PrepEndDelay = 1.0f;

    private SushiChef prepchef;
    private SushiManager.FOODDEF prepdish;


    void Awake()
    {
        instance = this;
        // Starts hidden, which also disables the three prep buttons.
        ToggleVisibility(false);
    }

    // InitPrepList: builds the shuffled list of dishes shown on the prep pages
    public void InitPrepList(SushiChef chef, SushiManager.FOODDEF dish)
    {
        SushiStore gSushiStore = SushiStore.instance;
        GlobalData gGlobalData = GlobalData.instance;
        SushiTraining gSushiTraining = SushiTraining.instance;

        gGlobalData.setPrepActive(true);

        prepchef = chef;
        prepdish = dish;
        preplist.Clear();

        int count;

        if (chef.mChefType == SushiChef.ChefType.Teppan)
        {
            count = gSushiStore.getTeppanCount();

            List<SushiManager.FOODDEF> teppan_cache = new List<SushiManager.FOODDEF>();

            for (int i = 0; i < count; i++)
            {
                teppan_cache.Add(gSushiStore.getTeppanItem(i));
            }

            while (teppan_cache.Count > 0)
            {
                // The integer overload of Random.Range excludes the upper bound, so r falls in
                // 0..Count-1; Floor leaves it unchanged.
                int r = (int)Mathf.Floor(UnityEngine.Random.Range(0, teppan_cache.Count));
                
                // The requested dish is rejected while four or more items remain, so it lands in
                // one of the last three pages. With 6 items, for example, it ends up at index 3, 4
                // or 5.
                if (teppan_cache.Count < 4 || prepdish.name != teppan_cache[r].name)
                {
                    preplist.Add(teppan_cache[r]);
                    teppan_cache.RemoveAt(r);
                }
            }
        }
        else
        {
            count = gSushiStore.getSushiCount();

            List<SushiManager.FOODDEF> sushi_cache = new List<SushiManager.FOODDEF>();

            for (int i = 0; i < count; i++)
            {
                sushi_cache.Add(gSushiStore.getSushiItem(i));
            }

            while (sushi_cache.Count > 0)
            {
                int r = (int)Mathf.Floor(UnityEngine.Random.Range(0, sushi_cache.Count));

                if (gSushiTraining.getTutorialMode())
                {
                    // In tutorial mode the requested dish is taken as soon as exactly three items
                    // remain. With 5 items it always sits at index 2, so it is third from the end.
                    if(sushi_cache.Count == 3)
                    {
                        //always put correct answer in list if 3 items remain
                        for (int i = 0; i < sushi_cache.Count; i++)
                        {
                            if (prepdish.name == sushi_cache[i].name)
                            {
                                preplist.Add(sushi_cache[i]);
                                sushi_cache.RemoveAt(i);
                                break;
                            }
                        }
                        
                    }
                    else if (prepdish.name != sushi_cache[r].name)
                    {
                        preplist.Add(sushi_cache[r]);
                        sushi_cache.RemoveAt(r);
                    }
                }
                else if (sushi_cache.Count < 4 || prepdish.name != sushi_cache[r].name)
                {
                    preplist.Add(sushi_cache[r]);
                    sushi_cache.RemoveAt(r);
                }
            }
        }

       

        // reset current page
        current_page = 0;

        // Runs after the page reset so that page 0 is the first one displayed.
        UpdatePrepDisplay();

        ToggleVisibility(true);
        // ToggleVisibility(true) turns on every child renderer, so the result sprite is hidden
        // again until a dish is chosen.
        SushiPrepObject.instance.PrepResult.renderer.enabled = false;
	}

	public void ToggleVisibility(bool visible)
	{
		// Collects every renderer under the prep object, including the result sprite.
		Component[] components = SushiPrepObject.instance.GetComponentsInChildren(typeof(Renderer));
		for (int i =0; i < components.Length;i++)
			((Renderer)components[i]).renderer.enabled = visible;

		SushiPrepObject.instance.PrepLeft_Button.controlIsEnabled = visible;
		SushiPrepObject.instance.PrepRight_Button.controlIsEnabled = visible;
		SushiPrepObject.instance.PrepChop_Button.controlIsEnabled = visible;
	}

	//bool = true if correct, false if incorrect
	public bool CorrectDishSelected()
	{
		// Compares by name, so a different item with the same name counts as correct; a null
		// requested dish always gives false.
		if (prepdish != null && prepdish.name == preplist[current_page].name)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void UpdatePrepDisplay()
	{
		SushiPrepObject prep_object = SushiPrepObject.instance;
		// set toggle the mCurrentAnim in PrepFood Animation 
		prep_object.PrepFood_Sprite.PlayAnim(preplist[current_page].name);

		// set the text
		prep_object.PrepName_Sprite.Text = preplist[current_page].name;

		// check if correct or incorrect
		if (CorrectDishSelected())
		{ prep_object.PrepHint_Sprite.PlayAnim("Correct"); }
		else
		{ prep_object.PrepHint_Sprite.PlayAnim("Incorrect"); }
	}

	public bool GetPageChanged()
	{
		return page_change;
	}

	public void ResetPageChanged()
	{
		page_change = false;
	}

	public void PrepPageLeft()
	{
		SushiTraining gSushiTraining = SushiTraining.instance;

		// In the tutorial, paging stops once the correct dish is shown, leaving chop as the only
		// action.
		if (gSushiTraining.getTutorialMode())
		{
			if (CorrectDishSelected())
			{
				return;
			}
		}

		current_page--;

		// Wraps around, so moving left from page 0 goes to the last page.
		if (current_page < 0)
		{
			current_page = preplist.Count - 1;
		}

		page_change = true;

		UpdatePrepDisplay();

		//Play the Sound
		GameAudio.instance.Play2DSound("Beep1", 1.0f);
	}

	public void PrepPageRight()
	{

		SushiTraining gSushiTraining = SushiTraining.instance;

		if (gSushiTraining.getTutorialMode())
		{
			if (CorrectDishSelected())
			{
				return;
			}
		}

		current_page++;

		// Wraps around, so moving right from the last page goes to page 0.
		if (current_page == preplist.Count)
		{
			current_page = 0;
		}

		page_change = true;
		UpdatePrepDisplay();

		//Play the Sound
		GameAudio.instance.Play2DSound("Beep1", 1.0f);
	}

    public void PrepSelect()
    {
        SushiTraining gSushiTraining = SushiTraining.instance;

        // In the tutorial, a wrong choice is ignored with no sound or result.
        if(gSushiTraining.getTutorialMode())
        {
            if(!CorrectDishSelected())
            {
                return;
            }
        }

        page_change = true;

        SushiPrepObject prep_object = SushiPrepObject.instance;
        // Disabling chop during the delay stops a second press from starting another coroutine and
        // recording the status twice.
        prep_object.PrepChop_Button.controlIsEnabled = false;
        if (CorrectDishSelected())
        {
            prep_object.PrepResult_Sprite.PlayAnim("Correct");
			SushiPrepObject.instance.PrepResult.renderer.enabled = true;

            GameAudio.instance.Play2DSound("Beep4", 1.0f);
            StartCoroutine(PrepPassed());
        }
        else
        {
            prep_object.PrepResult_Sprite.PlayAnim("Incorrect");
			SushiPrepObject.instance.PrepResult.renderer.enabled = true;

            GameAudio.instance.Play2DSound("Beep6", 1.0f);
            StartCoroutine(PrepFailed());
        }
    }

	private IEnumerator PrepFailed()
	{
        SushiLevelDef gSushiLevelDef = SushiLevelDef.instance;
        SushiInit gSushiInit = SushiInit.instance;

		// Waits so the result animation can be seen before the level status changes.
		yield return new WaitForSeconds(PrepEndDelay);
		gSushiLevelDef.UpdateStatus(gSushiInit.GetCurrentLevel(), "PrepFail", 1);

		ExitPrep();
	}

    private IEnumerator PrepPassed()
    {
        GameGlobals gGameGlobals = GameGlobals.instance;
        SushiLevelDef gSushiLevelDef = SushiLevelDef.instance;
        SushiInit gSushiInit = SushiInit.instance;

		yield return new WaitForSeconds(PrepEndDelay);

		// The dish's servings are refreshed from the global availability for its name before the
		// pass is recorded.
		prepdish.servings = gGameGlobals.GetSushiAvailable(prepdish.name);

		gSushiLevelDef.UpdateStatus(gSushiInit.GetCurrentLevel(), "PrepPass", 1);

		ExitPrep();
        
    }

	private void ExitPrep()
	{
        GlobalData gGlobalData = GlobalData.instance;

		ToggleVisibility(false);
		gGlobalData.setPrepActive(false);

		// Needs the chef set by InitPrepList; the field is cleared afterwards, so each exit
		// requires a new InitPrepList.
		prepchef.ResetFacingAfterPrep();
		prepchef = null;
	}


}
