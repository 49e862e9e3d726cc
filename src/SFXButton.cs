/*
 * Shows and toggles the sound-effects setting. Awake mirrors AllowSoundEffects in the button
 * state, and each click flips both the button and the setting and logs an on or off event.
 */
using UnityEngine;

public class SFXButton : CommonButton {
	public void Awake() {
		if (SoundManager.instance.AllowSoundEffects) {
			onActive ();
		} else {
			onDefault();
		}
	}
	public void onClick()
	{
		if (state == CommonButton.ButtonState.DEFAULT) {
			onActive();
			SoundManager.instance.AllowSoundEffects = true;
			Assets.scripts.WiseTrack.instance.track("Click_settings_sfx_on");
		GameManager.instance.GA.LogEvent ("button", "click", "Click_settings_sfx_on", 0);
		} else {
			onDefault();
			SoundManager.instance.AllowSoundEffects = false;
			Assets.scripts.WiseTrack.instance.track("Click_settings_sfx_off");
		GameManager.instance.GA.LogEvent ("button", "click", "Click_settings_sfx_off", 0);
		}
		// Unlike the other buttons, this one plays its click sound after the setting has changed.
		SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_BUTTON, 1f);
	}
}
