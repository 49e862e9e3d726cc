/*
 * Shows and toggles the music setting. Awake mirrors SoundManager's AllowMusic in the button
 * state, and each click flips both the button and AllowMusic and logs an on or off event.
 */
using UnityEngine;

public class MusicButton : CommonButton {
	public void Awake() {
		if (SoundManager.instance.AllowMusic) {
			onActive ();
		} else {
			onDefault();
		}
	}
	public void onClick()
	{
		SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1f);
		// DEFAULT stands for music off, so a click from DEFAULT turns music on.
		if (state == CommonButton.ButtonState.DEFAULT) {
			onActive();
			SoundManager.instance.AllowMusic = true;
			Assets.scripts.WiseTrack.instance.track("Click_settings_music_on");
		GameManager.instance.GA.LogEvent ("button", "click", "Click_settings_music_on", 0);
		} else {
			onDefault();
			SoundManager.instance.AllowMusic = false;
			Assets.scripts.WiseTrack.instance.track("Click_settings_music_off");
		GameManager.instance.GA.LogEvent ("button", "click", "Click_settings_music_off", 0);
		}
	}
}
