/*
 * Opens the privacy page only after the parental gate is passed. The click stores a callback that
 * logs and opens the page, then shows the gate with a fresh question.
 */
using UnityEngine;

public class PrivacyButton : CommonButton {
	public ParentalGate pGate;
	public void onClick()
	{
		SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_BUTTON, 1f);
		// Set before the gate is shown, because the gate runs whatever currentCallback holds when
		// it is answered correctly.
		pGate.currentCallback =
			delegate {
				Assets.scripts.WiseTrack.instance.track("Exit_settings_privacy");
		GameManager.instance.GA.LogEvent ("button", "click", "Exit_settings_privacy", 0);
				Application.OpenURL("http://kidsbrand.example/grown-ups/privacy-policy");

		};
		pGate.gameObject.SetActive(true);
		pGate.generateQuestion();
	}
}
