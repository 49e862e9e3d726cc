/*
 * Lays level covers out in a row along x and scrolls them by touch. currentX is the scroll offset,
 * clamped to 0..maxLength. Each frame, UpdateCoverState places each cover at coverWidth*i minus
 * currentX, sets its depth and scale from that offset, and marks the nearest cover active. A drag
 * sets a speed from the touch delta, and after release that speed decays frame by frame so the row
 * glides to a stop. Input is read only while the settings pane is inactive, and Escape either
 * leaves for character select or closes that pane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoverFlow : MonoBehaviour {
	public Cover[] covers;
	public GameObject SettingsPane;
	public SettingsButton SettingsButton;


	public float currentX;
	float centerArea = 34.0f;
	float coverWidth = 6.0f;
	float offsetZ = 0.5f;
	float maxLength;

	bool startTouchTimer;
	bool touchTimerRunning;

	float directionSpeed;


	int activeCover;

	void Start () {

		// The offset of the last cover. For example, 5 covers give 4*6 = 24.
		maxLength = (covers.Length-1)*coverWidth;
		SoundManager.instance.PlayBackgroundInterfaceLoop(false);
		currentX = 0;
		setupLevels ();
		UpdateCoverState();
		GameManager.instance.GA.LogScreen("LevelSelect"+GameManager.userSelectedCharacter.ToString());
	}

	void Update () {
		//only control cover flow when not busy with other stuff, disables userinput for a moment to stay in control
		if (SettingsPane == null || !SettingsPane.activeInHierarchy) {
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(0).deltaTime != 0) {
				Vector2 direction = Input.GetTouch(0).deltaPosition;
				// The touch delta is rescaled from the touch's own interval to this frame's, then
				// divided by 6. It is negated so dragging left scrolls forward. A -60 pixel move
				// over equal intervals gives speed 10 and adds 0.3 to currentX.
				directionSpeed = (-direction.x*(Time.deltaTime/Input.GetTouch(0).deltaTime)/6);
				currentX += directionSpeed * 0.03f;
				startTouchTimer = true;
				
			} else {
				// After release, the speed loses 8% each frame. Speed 10 becomes 9.2 and adds
				// about 0.74 to currentX on that frame.
				directionSpeed = Mathf.Lerp(directionSpeed, 0, 0.08f);
				currentX += directionSpeed * 0.08f;
				// Starts the 0.5 s timer once per release. While it runs, new requests are dropped
				// rather than queued.
				if (startTouchTimer && !touchTimerRunning) {
					startTouchTimer = false;
					StartCoroutine("touchTimer");
				}
				if (touchTimerRunning) {
					startTouchTimer = false;
				}
			}
			UpdateCoverState();

		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (SettingsPane == null || !SettingsPane.activeInHierarchy) {
				Application.LoadLevel("CharacterSelect");
			} else {
				SettingsButton.onDefault();
				SettingsPane.SetActive(false);
			}
		}

	}
	/// <summary>
	/// Resets each cover and applies saved data to those whose levelId is in the collection. The
	/// cover right after a cover with data gets reset(true) and becomes the start offset, so
	/// scrolling opens just past the last level with data.
	/// </summary>
	void setupLevels () {
		LevelDataCollection ldc = DataManager.loadLevelDataCollection();
		bool makeCurrent = false;
		for (int i = 0; i < covers.Length; i++) {
			covers[i].reset (makeCurrent);
			covers[i].updateState();
			if (makeCurrent) {
				makeCurrent = false;
				currentX = coverWidth * i;
			}
			for (int j = 0; j < ldc.LevelData.Count; j++) {
				if (ldc.LevelData.ContainsKey(covers[i].levelId)) {
					covers[i].setup (ldc.LevelData[covers[i].levelId]);
					makeCurrent = true;

				}
			}
			

		}
	}
	
	IEnumerator touchTimer () {
		touchTimerRunning = true;
		yield return new WaitForSeconds(0.5f);
		touchTimerRunning = false;
	}

	void UpdateCoverState() {
		// The active cover is currentX/6 rounded. For example, currentX 10 gives 1.67, which makes
		// cover 2 active.
		currentX = Mathf.Clamp(currentX, 0, maxLength);
		if (currentX == 0) {
			activeCover = 0;
		} else {
			
			activeCover = Mathf.RoundToInt(currentX / coverWidth);
		}
		for (int i = 0; i < covers.Length; i++) {
			
			// The depth comes from CalcPosZ, and the scale is 0.7 minus that value. The centered
			// cover (x 0) gets z -0.5, so it sits at z -1 with scale 1.2. A neighbour at x 6 gets
			// about -0.15, so scale is about 0.85.
			float x = (coverWidth*i - currentX);
			float z = CalcPosZ(x);
			if (i == activeCover) {
				covers[i].setActiveState(true);
			} else {
				covers[i].setActiveState(false);
			}
			Vector3 pos = new Vector3(x, 0, z*2);
			covers[i].gameObject.transform.position = pos;
			covers[i].gameObject.transform.localScale = new Vector3(0.7f-z,0.7f-z,0.7f-z);
		}
	}

	float CalcPosZ(float offsetx) {
		if (offsetx < -centerArea) {
			return 0;
		} else if (offsetx < 0) {
			return -offsetZ/centerArea*offsetx*4 - offsetZ;
		} else if (offsetx < centerArea) {
			return offsetZ/centerArea*offsetx*4 - offsetZ;
		} else {
			return 0;
		}
	}

	float CalcPosX(float offsetx) {
		if (offsetx >= 1) {
			return Mathf.Sqrt(4*offsetx-1);
		} else if (offsetx <= -1) {
			return -Mathf.Sqrt(-4*offsetx-1);
		} else {
			return offsetx;
		}
	
	}

	void UpdateAnimation (float pos) {
		currentX = pos;
	}
}
