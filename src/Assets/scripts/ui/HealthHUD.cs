/*
 * Shows health as one sprite from a per-character list. Start picks the list for the level
 * manager's current character, or the catboy list when there is no level manager. The list length
 * becomes the maximum health, and the last sprite is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.ui {
	class HealthHUD : MonoBehaviour {
		private Image target;
		public List<Sprite> catboyHealthHud = new List<Sprite>();
		public List<Sprite> geckoHealthHud = new List<Sprite>();
		public List<Sprite> owletHealthHud = new List<Sprite>();
		private List<Sprite> hudImages;

		private int maxHealth;
		void Start () {
			target = gameObject.GetComponent<Image>();
			if (GameManager.instance.LM != null) {
			switch (GameManager.instance.LM.CurrentCharacter) {
			case GameCharacter.CATBOY:
				hudImages = catboyHealthHud;
				break;
			case GameCharacter.OWLET:
				hudImages = owletHealthHud;
				break;
			case GameCharacter.GECKO:
				hudImages = geckoHealthHud;
				break;
				}
			} else {
				hudImages = catboyHealthHud;
			}

			maxHealth = hudImages.Count;
			updateHUD (maxHealth);
		}

		public void updateHUD (int _health){
			// Health is clamped to 1..maxHealth before indexing. With 3 sprites, health 0 or less
			// shows index 0 and health 5 shows index 2.
			int usedHealth = Mathf.Clamp(_health, 1, maxHealth);
			target.sprite = hudImages[usedHealth-1];
		}
	}
}
