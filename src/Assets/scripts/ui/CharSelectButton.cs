/*
 * Character-select button: the first tap plays a click sound and locks every button through the
 * mediator. It then logs analytics, stores the chosen character in GameManager, and optionally
 * plays a highlight and a fade flash. Only after that flash does it route the player. launchLevel
 * looks at saved level data to decide whether the character already has progress. If it has, it
 * opens that character's level-select scene; otherwise it starts the character's tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Assets.scripts.ui;

namespace Assets.scripts.ui
{
	class CharSelectButton : MonoBehaviour 
	{


		public CharSelectButtonMediator mediator;
		public GameObject character;
		public Image characterHighlighted;
		public Fade fade;
		public GameCharacter CharacterType;
		public bool clicked;


	

		public void onPressed()
		{


		}


		public void onClick () {
			// The clicked flag makes later taps on this button do nothing; mediator.notify sets
			// the same flag on every listed button, so a second character cannot be launched while
			// the first transition runs.
			if(!clicked) {
				SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1f);
				clicked = true;

				if (mediator != null) {
					mediator.notify ();
				}

				WiseTrack.instance.track ("Click_character_select_" + CharacterType.ToString());
				GameManager.instance.GA.LogEvent ("button", "click", "Click_character_select_" + CharacterType.ToString(), 0);
				GameManager.userSelectedCharacter = CharacterType;
				if (fade != null) {
					if (characterHighlighted != null) {
						// The scale and alpha tweens run alongside the flash; the level is
						// launched only from the flash callback, not when these tweens finish.
						character.transform.DOScale (1.15f, 1f);
						DOTween.ToAlpha (() => characterHighlighted.color, x => characterHighlighted.color = x, 1f, 1f);
							fade.flash(() => {
								launchLevel();
								});
					} else {
						fade.flash(() => {
							launchLevel();
						});
					}
				} else {
					launchLevel();
				}

				
			}
		}

		private void launchLevel() {
			LevelDataCollection data = DataManager.loadLevelDataCollection();
			bool hasCatboy = false;
			bool hasOwlet = false;
			bool hasGecko = false;

			// A character counts as started when any saved level ID ends with its letter: e.g.
			// "level3o" ends in "o", which sets hasOwlet.
			if(data.LevelData.Count > 0) {
				foreach(KeyValuePair<string, LevelData> entry in data.LevelData)
				{
					if(entry.Value.ID.Substring(entry.Value.ID.Length -1, 1) == "c") {
						hasCatboy = true;
					} else if (entry.Value.ID.Substring(entry.Value.ID.Length -1, 1) == "o") {
						hasOwlet = true;
					} else if (entry.Value.ID.Substring(entry.Value.ID.Length -1, 1) == "g") {
						hasGecko = true;
					}

				}
			}
			// A selected value other than the three listed characters matches no case, so nothing
			// is loaded.
			switch(GameManager.userSelectedCharacter){
			case GameCharacter.CATBOY:
				if(hasCatboy) {
					Application.LoadLevel ("LevelSelectCatboy");	
				} else {
						GameManager.instance.createLevelManager ("Tutorialc");
				}
				break;
			case GameCharacter.OWLET:
				if(hasOwlet) {
					Application.LoadLevel ("LevelSelectOwlet");
				} else {
					GameManager.instance.createLevelManager("Tutorialo");			
				}
				break;
			case GameCharacter.GECKO:
				if(hasGecko) {
					Application.LoadLevel ("LevelSelectGecko");
				} else {
					GameManager.instance.createLevelManager("Tutorialg");
				}
				break;
			}

		}
	}
}
