/*
 * Plays the button sound, toggles the button's visual state, then loads the level select scene for
 * the selected character. No scene loads for any other character value.
 */
using UnityEngine;

public class EndGameButton : CommonButton {
	public void onClick()
	{
		SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1);
		if (state == CommonButton.ButtonState.DEFAULT) {
			onActive();

		} else {
			onDefault();
		}
		switch (GameManager.userSelectedCharacter) {
			case GameCharacter.CATBOY:
			Application.LoadLevel ("LevelSelectCatboy");
		break;
			case GameCharacter.OWLET:
			Application.LoadLevel ("LevelSelectOwlet");
		break;
			case GameCharacter.GECKO:
			Application.LoadLevel ("LevelSelectGecko");
		break;
		}

		
	}
}
