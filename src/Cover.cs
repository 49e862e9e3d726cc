using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.scripts.controllers;
using DG.Tweening;

/// <summary>
/// Level-select tile. reset puts the tile into a blank state: stars hidden, score "0", and each
/// bonus icon half transparent, or fully hidden when disabled for this level. The tile is locked
/// unless unlockNow or unlockOverride is set. setup applies saved LevelData on top of that blank
/// state and always unlocks the tile. setActiveState swaps the frame sprite and scales the start
/// button in or out. CoverLoadLevel starts levelId unless the settings pane is open.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class Cover : MonoBehaviour {

	public string levelId;
	public Sprite onSprite;
	public Sprite offSprite;
	public GameObject startButton;
	public GameObject lockIcon;
	public TextMesh score;
	public List<GameObject> stars;
	public SpriteRenderer bonusGecko;
	public SpriteRenderer bonusCatboy;
	public SpriteRenderer bonusOwlet;
	public bool disableBonusGecko;
	public bool disableBonusCatboy;
	public bool disableBonusOwlet;
	public bool unlockOverride;
	public int index;
	private SpriteRenderer coverFrame;

	public bool locked = true;
	public bool _isActive = false;
	public GameObject SettingsPane;

	private Color fullTransparent = new Color(1f, 1f, 1f, 0f);
	private Color semiTransparent = new Color(1f, 1f, 1f, 0.5f);
	private Color opaque = new Color(1f, 1f, 1f, 1f);

	// Use this for initialization
	void Start () {
		
	}

	public void reset(bool unlockNow) {

		// The frame renderer is cached here; updateState also fetches it lazily, so setActiveState
		// works even before reset has run.
		coverFrame = this.gameObject.GetComponent<SpriteRenderer>();
		locked = true;
		if(unlockNow || unlockOverride) {
			locked = false;
		}
		setLockedState();

		for(int i = 0; i < stars.Count; i++ ) {
			stars[i].SetActive(false);
		}

		if(disableBonusGecko) {
			bonusGecko.color = fullTransparent;
		} else {
			bonusGecko.color = semiTransparent;
		}
		
		if(disableBonusCatboy) {
			bonusCatboy.color = fullTransparent;
		} else {
			bonusCatboy.color = semiTransparent;
		}
		
		if(disableBonusOwlet) {
			bonusOwlet.color = fullTransparent;
		} else {
			bonusOwlet.color = semiTransparent;
		}

		score.text = "0";

	}

	public void setup(LevelData _levelData) {
		reset(false);
		// A tile with saved data is always unlocked; reset(false) runs first so stars and bonus
		// colours from earlier data are cleared.
		locked = false;

		for(int i = 0; i < stars.Count; i++) {
			// Lights the first StarRating stars: e.g. rating 2 with three stars turns on indices 0
			// and 1 only.
			if(i + 1 <= _levelData.StarRating) {
				stars[i].SetActive(true);
			}
		}

		// A disabled bonus stays fully transparent even if earned.
		if(_levelData.GekkoBonus && !disableBonusGecko) {
			bonusGecko.color = opaque;
		}

		if(_levelData.CatBonus && !disableBonusCatboy) {
			bonusCatboy.color = opaque;
		}
		
		if(_levelData.OwlBonus && !disableBonusOwlet) {
			bonusOwlet.color = opaque;
		}

		score.text = _levelData.LevelScore.ToString();

		setLockedState();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void setLockedState() {	
		if (locked) {
			lockIcon.SetActive(true);
			startButton.SetActive (false);
		}
		else {
			lockIcon.SetActive(false);
			startButton.SetActive (true);
		}
	
	}

	public void setActiveState(bool isactive) {
		// Only a real change calls updateState, so repeated calls with the same value do not
		// restart the start-button tweens.
		if(_isActive != isactive) 
		{
			_isActive = isactive;
			updateState();

		} 

	}


	public void updateState() {
		if (_isActive) {
			if(coverFrame == null) {
				coverFrame = this.gameObject.GetComponent<SpriteRenderer>();
			}
			coverFrame.sprite = onSprite;
			// The start button is scaled only when unlocked; on a locked tile setLockedState has
			// deactivated it.
			if(!locked) { startButton.transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutBounce); }
			
		} else {
			if(coverFrame == null) {
				coverFrame = this.gameObject.GetComponent<SpriteRenderer>();
			}
			coverFrame.sprite = offSprite;
			if(!locked) { startButton.transform.DOScale(0f, 0.2f).SetEase(Ease.OutBounce); }
		}
	}

	public void OnMouseUpAsButton () {


	}



	public void CoverLoadLevel() {


		// Taps are ignored while the settings pane is showing; a missing pane counts as closed.
		if (!SettingsPane || !SettingsPane.activeInHierarchy) {
			SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1f);
			Debug.Log ("Loading levelid:" + levelId);
			Assets.scripts.WiseTrack.instance.track ("Click_level_select_" + levelId);
			GameManager.instance.GA.LogEvent ("button", "click", "Click_level_select_" + levelId, 0);
			GameManager.instance.createLevelManager (levelId);
		}
	}


}
