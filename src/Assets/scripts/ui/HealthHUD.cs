using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.ui {
	class HealthHUD : MonoBehaviour {
		private Image target;
		public List<Sprite> catboyHealthHud = new List<Sprite>();
		public List<Sprite> geckoHealthHud = new List<Sprite>();
		public List<Sprite> owletHealthHud = new List<Sprite>();
		private List<Sprite> HUdImages;

		private int maxHealth;
		void Start () {
			target = gameObject.GetComponent<Image>();
			if (GameManager.instance.LM != null) {
			switch (GameManager.instance.LM.CurrentCharacter) {
			case GameCharacter.CATBOY:
				HUdImages = catboyHealthHud;
				break;
			case GameCharacter.OWLET:
				HUdImages = owletHealthHud;
				break;
			case GameCharacter.GECKO:
				HUdImages = geckoHealthHud;
				break;
				}
			} else {
				HUdImages = catboyHealthHud;
			}

			maxHealth = HUdImages.Count;
			updateHUD (maxHealth);
		}

		public void updateHUD (int _health){
			int usedHealth = _health;
			usedHealth = Mathf.Clamp(usedHealth, 1, maxHealth);
			target.sprite = HUdImages[usedHealth-1];
		}
	}
}
