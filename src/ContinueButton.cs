/*
 * Continue button on the level-complete screen: plays a click sound and flips between default and
 * active looks. After any of the three level6 IDs (suffix c, o or g) it loads the GameEnd scene;
 * otherwise it asks GameManager for the next level.
 */
using UnityEngine;
using Assets.scripts.ui;


public class ContinueButton : CommonButton {

	public void onClick()
	{
		SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1f);

		if(state == ButtonState.DEFAULT) {
			onActive();
		} else {
			onDefault();
		}
		if(GameManager.instance.LM.ID == "level6c" || GameManager.instance.LM.ID == "level6o" || GameManager.instance.LM.ID == "level6g") {
			Application.LoadLevel("GameEnd");
		} else {
			GameManager.instance.NextLevel ();
		}
	}
}
