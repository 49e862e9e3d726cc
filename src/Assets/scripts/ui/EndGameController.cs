/*
 * Runs the end-of-game screen. Start logs completion to two trackers and starts a coroutine that
 * fades the fly-in image out and slides the characters group to y 0. When the slide finishes, it
 * starts the three splash animators and flashes a highlight. Escape returns to the level select
 * scene of the selected character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.scripts.ui {
	class EndGameController : MonoBehaviour {
		public Animator geckoSplashAnimation;
		public Animator owletSplashAnimation;
		public Animator catboySplashAnimation;

		public Image flyin;
		public GameObject characters;
		public Image charactersHighlight;
		private Color fullwhite = new Color (1, 1, 1, 1);
		
		void Start () {
			WiseTrack.instance.track ("Game_Compelete");
			GameManager.instance.GA.LogEvent ("level", "end", "Game_Compelete", 0);
			GameManager.instance.GA.LogScreen ("GameEnd");
			StartCoroutine (startAnimations ());
		}

		IEnumerator startAnimations ()
		{
			// The fade starts 0.2 s after Start (0.1 s wait plus 0.1 s delay), and the slide
			// starts 0.7 s after Start.
			yield return new WaitForSeconds (0.1f);

			DOTween.ToAlpha (() => flyin.color, x => flyin.color = x, 0, 1)
				.SetDelay (0.1f);
			
			characters.transform.DOMoveY (0, 0.3f).SetDelay (0.6f)
				.OnComplete(delegate {
					geckoSplashAnimation.SetFloat ("anim_speed", 1);
					owletSplashAnimation.SetFloat ("anim_speed", 1);
					catboySplashAnimation.SetFloat ("anim_speed", 1);
					// The highlight is set to opaque white first so the half-second tween that
					// follows has full alpha to fade from.
					charactersHighlight.color = fullwhite;
					DOTween.ToAlpha (() => charactersHighlight.color, x => charactersHighlight.color = x, 0, 0.5f);

				});

		}
		
		void Update () {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				// Only the three listed characters have a target scene, so for any other value
				// Escape loads nothing.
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

		void Awake () {

		}
	}
}
