/*
 * At scene start, shows only the image for the character stored in
 * GameManager.userSelectedCharacter and hides the other two. A value matching none of the three
 * cases leaves all images as set in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterDetector : MonoBehaviour {

	public Image catboy;
	public Image owlet;
	public Image gecko;

	// Use this for initialization
	void Start () {

		apply(GameManager.userSelectedCharacter);


	}

	private void apply(GameCharacter _char) {

		switch(_char) {
		case GameCharacter.CATBOY:
			catboy.gameObject.SetActive(true);
			owlet.gameObject.SetActive(false);
			gecko.gameObject.SetActive(false);
			break;
		case GameCharacter.OWLET:
			owlet.gameObject.SetActive(true);
			catboy.gameObject.SetActive(false);
			gecko.gameObject.SetActive(false);
			break;
		case GameCharacter.GECKO:
			gecko.gameObject.SetActive(true);
			catboy.gameObject.SetActive(false);
			owlet.gameObject.SetActive(false);
			break;

		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
