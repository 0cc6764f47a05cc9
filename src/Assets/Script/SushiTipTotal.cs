/*
 * Each unpaused frame shows the current level's Goal_Status Earnings value as text; while the game
 * is paused, the last value stays.
 */
using UnityEngine;

public class SushiTipTotal : MonoBehaviour
{
	SpriteText mText;

	void Awake ()
	{
		mText = GetComponent<SpriteText>();
	}

	void Update ()
	{
		GlobalData			globalInit	= GlobalData.instance;
		SushiInit			infoInit	= SushiInit.instance;
		SushiLevelDef		levelInit	= SushiLevelDef.instance;
		
		if (globalInit.getGamePause())
			return;
		uint value = levelInit.GetItemValue(infoInit.GetCurrentLevel(), "Goal_Status", "Earnings");
		mText.Text = value.ToString();
	}
}
