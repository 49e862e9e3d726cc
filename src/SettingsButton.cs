/*
 * Opens the settings pane on a click from DEFAULT. From the active state, a click closes the
 * parental gate if it is showing, and otherwise closes the pane and returns the button to DEFAULT.
 */
using UnityEngine;

public class SettingsButton : CommonButton {
	public GameObject settingsPane;
	public GameObject parentalGate;
	public void onClick()
	{
		SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_BUTTON, 1f);
		if (state == CommonButton.ButtonState.DEFAULT) {
			onActive();
			settingsPane.SetActive(true);
		} else {
			if (parentalGate.activeInHierarchy) {
				parentalGate.SetActive(false);
			} else {
				onDefault();
				settingsPane.SetActive(false);
			}
		}
	}
}
