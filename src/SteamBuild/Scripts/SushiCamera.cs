/*
 * Sets the display resolution and letterboxes this camera to a 4:3 viewport. A black background
 * camera fills the bars.
 */
using UnityEngine;

public class SushiCamera : MonoBehaviour {

	static public SushiCamera	instance;
	
	private static Camera		backgroundCam;

	private Resolution			screen_resolution;
	private Resolution			window_resolution;
	private float				target_aspect_ratio = 4.0f / 3.0f;

	private void Awake() {
		instance = this;

		GameGlobals.instance.SetFullScreen(Screen.fullScreen);

		screen_resolution = Screen.currentResolution;		
		window_resolution = screen_resolution;
		// Window height is the screen height rounded down to a multiple of 128, then one 128 step
		// smaller. For example, 1080 gives (8-1)*128 = 896, and width follows at 4:3 as 1194.
		window_resolution.height = ( window_resolution.height / 128 - 1 ) * 128;
		window_resolution.width = (int)( window_resolution.height * target_aspect_ratio );

		SetScreenMode(GameGlobals.instance.GetFullScreen());		
		QualitySettings.SetQualityLevel(5, true);
	}

	void Start() {
		AdjustAspectRatio();
	}

	public void SetScreenMode(bool flag) {
		if(flag) {
			Screen.SetResolution(screen_resolution.width, screen_resolution.height, flag, screen_resolution.refreshRate);
		} else {
			Screen.SetResolution(window_resolution.width, window_resolution.height, flag, window_resolution.refreshRate);
		}
	}

	public float GetOrthoSize() {
		return camera.orthographicSize;
	}

	public void AdjustAspectRatio() {
		float currentAspect;

		if(GameGlobals.instance.GetFullScreen()) {
			currentAspect = ((float)screen_resolution.width / (float)screen_resolution.height);
		} else {
			currentAspect = ((float)window_resolution.width / (float)window_resolution.height);
		}

		// A ratio below 1 means the screen is narrower than 4:3, so bars go top and bottom; above
		// 1 they go at the sides. A 16:9 screen gives 1.333, so the width is 0.75, centred at x
		// 0.125.
		float aspectRatio = currentAspect / target_aspect_ratio;
		

		Camera cam = GetComponent<Camera>();
		if(aspectRatio < 1.0f) {
			Rect tempRect = cam.rect;
			tempRect.width = 1.0f;
			tempRect.height = aspectRatio;
			tempRect.x = 0;
			tempRect.y = (1.0f - aspectRatio) / 2.0f;
			cam.rect = tempRect;
		} else {
			float scaleHeight = 1.0f / aspectRatio;
			Rect tempRect = cam.rect;
			tempRect.width = scaleHeight;
			tempRect.height = 1.0f;
			tempRect.x = (1.0f - scaleHeight) / 2.0f;
			tempRect.y = 0;
			cam.rect = tempRect;
		}

		// The field is static, so one background camera is shared and created only once.
		if(backgroundCam == null)
		{
			backgroundCam = new GameObject("BackgroundCam",
				typeof(Camera)).camera;
		}
		
		
		// The lowest depth renders it first, clearing the whole screen to black behind the
		// viewport.
		backgroundCam.depth = int.MinValue;
		backgroundCam.clearFlags = CameraClearFlags.SolidColor;
		backgroundCam.backgroundColor = Color.black;
		
		// no layers will be visible, ignored anyway.
		backgroundCam.cullingMask = 0;
	}
}
