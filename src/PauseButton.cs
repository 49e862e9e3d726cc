/*
 * Pauses and resumes play. A click and Escape run the same toggle, which shows or hides the pause
 * pane, switches between interface and game background loops, logs the change and sets time scale
 * to 0 or 1. The button's DEFAULT state means the game is running.
 */
using UnityEngine;
using Assets.scripts;


	public class PauseButton : CommonButton {
		public GameObject pausePane;
		public void onClick()
		{
			SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1f);
			if (state == CommonButton.ButtonState.DEFAULT) {
				onActive();
				pausePane.SetActive(true);
				SoundManager.instance.PlayBackgroundInterfaceLoop(false);
				WiseTrack.instance.track("Click_button_pause_on");
				GameManager.instance.GA.LogEvent ("button", "click", "Click_button_pause_on", 0);
				// Time scale 0 stops scaled-time updates such as physics, so gameplay freezes
				// while the pane is open.
				Time.timeScale = 0;


			} else {
				onDefault();
				pausePane.SetActive(false);
				SoundManager.instance.PlayBackgroundGameLoop(false);
				WiseTrack.instance.track("Click_button_pause_off");
				GameManager.instance.GA.LogEvent ("button", "click", "Click_button_pause_off", 0);
				Time.timeScale = 1;

			}
		}

		void Update () {
			// Same toggle as onClick, without the button sound.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (state == CommonButton.ButtonState.DEFAULT) {
					onActive();
					pausePane.SetActive(true);
					SoundManager.instance.PlayBackgroundInterfaceLoop(false);
				WiseTrack.instance.track("Click_button_pause_on");
				GameManager.instance.GA.LogEvent ("button", "click", "Click_button_pause_on", 0);
					Time.timeScale = 0;

				} else {
					onDefault();
					pausePane.SetActive(false);
					SoundManager.instance.PlayBackgroundGameLoop(false);
					WiseTrack.instance.track("Click_button_pause_off");
				GameManager.instance.GA.LogEvent ("button", "click", "Click_button_pause_off", 0);
					Time.timeScale = 1;

				}
			}
		}
         //Called when Unity is paused (= home button pressed).
        void OnApplicationPause(bool paused){
         
             // Only the paused case is handled. When the app resumes it stays paused until the
             // player resumes, and this path logs no event.
             if(paused){
				//Paused

				onActive();
				pausePane.SetActive(true);
				SoundManager.instance.PlayBackgroundInterfaceLoop(false);
					Time.timeScale = 0;
             }
         }
	}
