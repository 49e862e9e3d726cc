/*
 * Scene-level coordinator for character select: logs the screen on start, and maps the Escape
 * (Android back) key to closing an open settings pane or, if none is open, returning to the
 * Landing scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.scripts.ui;


namespace Assets.scripts.ui
{
	class CharSelectButtonMediator : MonoBehaviour
	{
		public List<CharSelectButton> charButtonList;
		public GameObject SettingsPane;
		public SettingsButton SettingsButton;

		void Start ()
		{

			GameManager.instance.GA.LogScreen ("CharacterSelect");
		}

		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Escape)) {


				// A missing pane or a hidden one both count as closed, so Escape leaves the scene.
				if (!SettingsPane || !SettingsPane.activeInHierarchy) {
					Application.LoadLevel ("Landing");
				} else {
					SettingsButton.onDefault ();
					SettingsPane.SetActive (false);
				}
			}

		}

		/// <summary>
		/// Called by a button on its first click; marking every button clicked blocks any further
		/// selections.
		/// </summary>
		public void notify ()
		{
			for (int i = 0; i < charButtonList.Count; i++) {
				charButtonList [i].clicked = true;
			}
		}
	}
}
