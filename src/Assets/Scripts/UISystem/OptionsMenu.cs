/*
 * Opens and closes the options panel and keeps its two volume sliders tied to the stored settings
 * in GameGlobals. Opening loads the saved SFX and music volumes into the sliders, darkens the
 * screen and brings the panel in. The slider callbacks apply volumes live through GameAudio, and
 * dismissing writes the slider values back, saves, and fades the screen clear. Awake looks up
 * child controls by name, so the panel hierarchy must contain those names.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {
	public static OptionsMenu instance;
	
	private UIPanelManager options_manager;
	private UIPanel options_panel;
	private UISlider sfx_slider;
	private UISlider music_slider;
	private SpriteText fullscreen_text;
	private PackedSprite fullscreen_sprite;
	
	private bool options_active = false;
	
	/// <summary>
	/// Handle to the last preview sound, kept so a new preview plays only when none is playing.
	/// </summary>
	private GameAudio.AUDIODEF sfx = null;
	
	void Awake () {
		instance = this;
		options_manager = this.gameObject.GetComponent<UIPanelManager>();
		options_panel = options_manager.transform.FindChild("Option Panel").gameObject.GetComponent<UIPanel>();
		sfx_slider = options_panel.transform.FindChild("EffectVolume").gameObject.GetComponent<UISlider>();
		music_slider = options_panel.transform.FindChild("MusicVolume").gameObject.GetComponent<UISlider>();
		UIButton FullScreen = options_panel.transform.FindChild("FullScreen").gameObject.GetComponent<UIButton>();
		fullscreen_text = FullScreen.transform.FindChild("Text").gameObject.GetComponent<SpriteText>();
		fullscreen_sprite = FullScreen.transform.FindChild("CheckBox").gameObject.GetComponent<PackedSprite>();
	}
	
	public bool OptionsActive() {
		return options_active;
	}
	
	public void BringinOptionsMenu() {
		GameGlobals gGameGlobals = GameGlobals.instance;
		// The sliders are filled before the panel appears, so they open at the saved values.
		sfx_slider.Value = gGameGlobals.GetSFXVolume();
		music_slider.Value = gGameGlobals.GetMusicVolume();
		ScreenFade gFade = ScreenFade.instance;
		gFade.SetScreenDepth(new Vector3(0f, 0f, -9f));
		gFade.FadeOut(1f, 0.7f);
		options_manager.BringIn("Option Panel", UIPanelManager.MENU_DIRECTION.Forwards);
		options_active = true;
	}
	
	public void UpdateSFXVolume() {
		// Slider changes are ignored while the panel is animating in or out.
		if (!options_panel.IsTransitioning) {
			GameAudio gGameAudio = GameAudio.instance;
			gGameAudio.ChangeSoundVolume(sfx_slider.Value);
			if (sfx == null || sfx.sound == null || !sfx.sound.isPlaying) {
				sfx = gGameAudio.Play2DSound("FoodOrder", 1f);
			}
		}
	}
	
	public void UpdateMusicVolume() {
		if (!options_panel.IsTransitioning) {
			GameAudio gGameAudio = GameAudio.instance;
			gGameAudio.ChangeMusicVolume(music_slider.Value);
		}
	}
	
	public void DismissOptions() {
		GameGlobals gGameGlobals = GameGlobals.instance;
		// Volume changes reach the saved data only here; while the menu is open they are applied
		// to GameAudio but not saved.
		gGameGlobals.SetSFXVolume(sfx_slider.Value);
		gGameGlobals.SetMusicVolume(music_slider.Value);
		gGameGlobals.SaveGameData();
		ScreenFade gFade = ScreenFade.instance;
		gFade.SetScreenDepth(new Vector3(0f, 0f, -9f));
		gFade.FadeIn(1f, 0f);
		options_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		options_active = false;
	}
	
	/// <summary>
	/// Only the checkbox animation changes: false plays "off" and true plays "on".
	/// </summary>
	public void FullScreenButtonText (bool flag) {
		if (!flag) {
			fullscreen_sprite.PlayAnim("off");
		} else {
			fullscreen_sprite.PlayAnim("on");
		}
	}
}
