/*
 * Shows the level-complete pane. renderPane kills any running sequence, resets the pane and moves
 * it into view. It then builds one DOTween sequence that pops in a star for each earned rating,
 * fades in each earned bonus item and counts the score text up to the level score. It also hides
 * the pause UI, sets time scale to 1 and logs star and amulet counts. The tweening flag and
 * mySequence persist between calls, so a second renderPane stops the first animation before
 * restarting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.scripts.ui {
    class EndLevelPane : MonoBehaviour {

		public List<GameObject> stars;
		public Image bonusItem1;
		public Image bonusItem2;
		public Image bonusItem3;
		public Text score;
		public GameObject pausePanel;
		public GameObject pauseButton;

		Color semiTransparent = new Color(1,1,1,0.5f);
		Color opaque = new Color(1,1,1,1);
		/// <summary>
		/// The pane is parked at this large x offset to keep it out of view until renderPane moves
		/// it to visiblePos.
		/// </summary>
		Vector3 hiddenPos = new Vector3(5000000, 1, 1);
		Vector3 visiblePos = new Vector3(0, 0, 0);
		/// <summary>
		/// True from the start of a sequence until its OnComplete runs, so renderPane knows whether
		/// mySequence must be killed.
		/// </summary>
		bool tweening;
		Sequence mySequence;
		int animatedCount;

		void Awake () {

		}

    	/// <summary>
    	/// Shrinks every star to zero and dims all bonus items to half alpha. It then hides two of
    	/// the three items by character: CATBOY keeps bonusItem2, OWLET keeps bonusItem3 and GECKO
    	/// keeps bonusItem1.
    	/// </summary>
    	void reset () {

			this.gameObject.transform.localPosition = hiddenPos;
			for (int i = 0; i < stars.Count; i++) {
				stars[i].transform.localScale = Vector3.zero;
			}
			bonusItem1.color = semiTransparent;
			bonusItem2.color = semiTransparent;
			bonusItem3.color = semiTransparent;

			switch (GameManager.userSelectedCharacter) {
				case GameCharacter.CATBOY:
					bonusItem1.gameObject.SetActive(false);
					bonusItem3.gameObject.SetActive(false);
					break;
				case GameCharacter.OWLET:
					bonusItem1.gameObject.SetActive(false);
					bonusItem2.gameObject.SetActive(false);
					break;
				case GameCharacter.GECKO:
					bonusItem2.gameObject.SetActive(false);
					bonusItem3.gameObject.SetActive(false);
					break;
			}
			// Cleared so the score count-up always starts from 0.
			animatedCount = 0;

		}

		public void renderPane (LevelData _levelData) {
			int amulets = 0;
			pausePanel.SetActive(false);
			pauseButton.SetActive(false);
			// DOTween tweens run on scaled time by default, so this lets the sequence play even if
			// the game was paused at time scale 0.
			Time.timeScale = 1;
			if (tweening) {
				mySequence.Kill();
			}
			reset ();
			this.gameObject.transform.localPosition = visiblePos;
			tweening = true;
			mySequence = DOTween.Sequence();
			for (int i = 0; i < stars.Count; i++) {
				// Stars are appended one after another. For example, with three stars and
				// StarRatingLast 2, stars 1 and 2 each wait 0.3 s, scale up over 0.2 s and play
				// the orb sound, while star 3 stays at zero scale.
				if (i+1 <= _levelData.StarRatingLast)
				mySequence.Append (stars[i].transform.DOScale (new Vector3(1.15f,1.15f,1.15f), 0.2f).SetEase(Ease.InBounce).SetDelay(0.3f).OnComplete(delegate { SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_COLLECT_ORB, 1f); }));
			}
			// amulets counts all three bonus flags, whichever character is selected, and that
			// count is what gets logged.
			if (_levelData.GekkoBonusLast) {
				amulets++;
				mySequence.Append (DOTween.ToAlpha (() => bonusItem1.color, x => bonusItem1.color = x, 1, 0.2f));
			}
			if (_levelData.CatBonusLast) {
				amulets++;
				mySequence.Append (DOTween.ToAlpha (() => bonusItem2.color, x => bonusItem2.color = x, 1, 0.2f));
			}
			if (_levelData.OwlBonusLast) {
				amulets++;
				mySequence.Append (DOTween.ToAlpha (() => bonusItem3.color, x => bonusItem3.color = x, 1, 0.2f));
			}

			// Runs last in the sequence. animatedCount goes from 0 to the score over 2 s, and
			// tweenUpdate copies it to the text on every tween update.
			mySequence.Append (
				DOTween.To(()=> animatedCount, x=> animatedCount = x, _levelData.LevelScoreLast, 2).OnUpdate(tweenUpdate)
			);
			mySequence.OnComplete(delegate { tweening = false; });
			WiseTrack.instance.track (_levelData.ID + "_Complete_stars_" + _levelData.StarRatingLast);
			WiseTrack.instance.track (_levelData.ID + "_Complete_Amulets_" + amulets);
			GameManager.instance.GA.LogEvent ("level", "end", _levelData.ID + "_Complete_stars_" + _levelData.StarRatingLast, _levelData.StarRatingLast);
			GameManager.instance.GA.LogEvent ("level", "end", _levelData.ID + "_Complete_Amulets_" + amulets, amulets);
			GameManager.instance.GA.LogScreen ("EndLevel" + GameManager.userSelectedCharacter);
		}

		void tweenUpdate () {
			score.text = animatedCount.ToString();
		}
	}
}
