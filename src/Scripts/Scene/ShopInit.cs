using UnityEngine;

public class ShopInit : MonoBehaviour {
	public static ShopInit instance;

	private bool active_f;

	void Awake () {
		// Latest Awake wins the static reference, so any other ShopInit set up later replaces it.
		instance = this;
	}

	void Update () {
		// Runs only on the first frame, after every Awake, so StoreData and ScreenFade instances
		// should already be assigned.
		if (!active_f) {
			StoreData data = StoreData.instance;
			data.ActivatePanel (StoreData.StoreType.General);
			
			ScreenFade fade = ScreenFade.instance;
			fade.SetScreenDepth (new Vector3 (0, 1, -90));
			fade.FadeIn ();
			
			// Without this flag, the panel would be reactivated and the fade restarted every
			// frame.
			active_f = true;
		}
	}
}
