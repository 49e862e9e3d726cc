using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.scripts.ui;

/// <summary>
/// Plays the transition into a level. It stops the interface loop music and spins the vortex
/// forever. After 0.7 s it moves the character to the centre and shrinks it to 0.6 over 3 s,
/// playing that character's power-up sound and fading out the whiteout. The mask's 4 s grow sets
/// the length of the transition: when it finishes, the fade plays and then the level manager is
/// told the transition ended.
/// </summary>
public class TransitionController : MonoBehaviour {

	public Image mask;
	public Image whiteout;
	public GameObject character;
	public GameCharacter gameCharacter;
	public GameObject vortexSpinner;
	public Fade fade;
	private Vector3 centerPos = new Vector3(0.0f,0.0f,0.0f);

	// Use this for initialization
	public void Start () {

		SoundManager.instance.PlayBackgroundInterfaceLoop(false);

		// OnStart fires when the 0.7 s delay ends, so centring, the sound and the whiteout fade
		// all begin with the shrink.
		character.gameObject.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 3.0f).SetDelay(0.7f).OnStart(() => {

				character.transform.localPosition = centerPos;
				switch(gameCharacter) {
					case GameCharacter.CATBOY:
						SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_POWERUP_CAT, 1f);
						break;
					case GameCharacter.GECKO:
						SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_POWERUP_GEKKO, 1f);
						break;
					case GameCharacter.OWLET:
						SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_POWERUP_OWL, 1f);
						break;
				}

				DOTween.ToAlpha(() => whiteout.color, x => whiteout.color = x, 0f, 1f).SetDelay(0.2f);

			});

		// Adds 360° about the local axis every 3 s, linear and looping without end (-1).
		vortexSpinner.gameObject.transform.DORotate(new Vector3(0f,0f,360f), 3.0f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);


		mask.gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 4.0f).OnComplete(()=> {
				endTransition();
			});

	
	}

	public void endTransition() {

		fade.fadeIn(() =>
			{
				// Requires GameManager.instance.LM to exist when the fade completes.
				GameManager.instance.LM.EndTransition();
			});

	}
	

	
}
