/*
 * Turns a sprite into a level-select button. A press swaps in the active sprite and plays a
 * bounce, and a release over the button restores the sprite and sends CoverLoadLevel up the
 * hierarchy. Presses are ignored while the settings pane is active or a bounce is still running.
 */
using Assets.scripts.ui;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.ui {
	class LevelSelectButton : MonoBehaviour {
		private bool tweening;
		public Sprite buttonActive;
		private Sprite origSprite;
		private SpriteRenderer targetSprite;
		public GameObject SettingsPane;

		void Start () {
			targetSprite = gameObject.GetComponent<SpriteRenderer>();
			if (targetSprite) {
				origSprite = targetSprite.sprite;
			}
		}

		public void OnMouseExit () {
			if (targetSprite) targetSprite.sprite = origSprite;
		}

		public void OnMouseDown () {
			if (SettingsPane == null || !SettingsPane.activeInHierarchy) {
				if (!tweening && targetSprite) {
					targetSprite.sprite = buttonActive;
					tweening = true;
					var mySequence = DOTween.Sequence();
					// Scales up to 1.36 in 0.1 s, then settles at 1.26 in 0.2 s. The button stays
					// at 1.26 afterwards.
					mySequence.Append(
						gameObject.transform.DOScale(new Vector3(1.36f, 1.36f, 1.36f), 0.1f)
							.SetEase(Ease.InBounce)
						);
					mySequence.Append(
						gameObject.transform.DOScale(new Vector3(1.26f, 1.26f, 1.26f), 0.2f)
							.SetEase(Ease.OutBounce)
						);
					mySequence.OnComplete(delegate {
						tweening = false;
					});
					mySequence.Play();
				}
			}
		}

		public void OnMouseUpAsButton () {
			if (targetSprite) targetSprite.sprite = origSprite;
			// SendMessageUpwards calls a CoverLoadLevel method on this object and on each of its
			// parents.
			SendMessageUpwards("CoverLoadLevel");
		}

	}
}
