/*
 * Leaves the level for the selected character's level select scene after playing the click sound
 * and toggling the button state. It then logs an exit event keyed by the level manager's ID.
 */
using UnityEngine;
using Assets.scripts;

public class HomeButton : CommonButton {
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
        // Resets time scale because this button can be pressed from a paused game, where it is 0.
        Time.timeScale = 1;
        switch (GameManager.userSelectedCharacter)
        {
            case GameCharacter.CATBOY:
                Application.LoadLevel("LevelSelectCatboy");
                break;
            case GameCharacter.OWLET:
                Application.LoadLevel("LevelSelectOwlet");
                break;
            case GameCharacter.GECKO:
                Application.LoadLevel("LevelSelectGecko");
                break;
        }
        WiseTrack.instance.track(GameManager.instance.LM.ID + "_Exit");
        GameManager.instance.GA.LogEvent("button", "click", GameManager.instance.LM.ID + "_Exit", 0);
        
    }
}
