/*
 * Exposes this object's UIPanel through a static instance set in Awake.
 */
using UnityEngine;

public class SushiTest : MonoBehaviour
{
	public static SushiTest instance;
	public UIPanel panel;

	void Awake ()
	{
		instance = this;
		panel = GetComponent<UIPanel>();
	}
}
