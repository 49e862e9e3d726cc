/*
 * Restarts the current level through the level manager after playing the click sound, toggling the
 * button state and setting time scale to 1 so a paused game runs again. It then logs a restart
 * event.
 */
using UnityEngine;
using Assets.scripts;

public class RestartButton : CommonButton {
    public void onClick()
    {
        SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_BUTTON, 1f);
        if (state == CommonButton.ButtonState.DEFAULT)
        {
            onActive();
        }
        else
        {
            onDefault();
        }
		Time.timeScale = 1;
		GameManager.instance.LM.RestartLevel();
		WiseTrack.instance.track(GameManager.instance.LM.ID + "_Restart");
		GameManager.instance.GA.LogEvent ("button", "click", GameManager.instance.LM.ID + "_Restart", 0);
    }
}
