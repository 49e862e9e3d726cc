using UnityEngine;
using UnityEngine.UI;
using Assets.scripts.ui;
using DG.Tweening;

/// <summary>
/// Generic four-image button: exactly one of the default, default-pressed, active and
/// active-pressed images is made visible by setting it to alpha 1, and the others are set to alpha
/// 0. The state field, DEFAULT or ACTIVE, picks which pressed image onPressed shows and which
/// resting image onExit restores. Each visual method ends by calling an empty *Action hook. Any
/// image left unassigned is skipped.
/// </summary>
public class CommonButton : MonoBehaviour, IButton {

	public GameObject button;
	public Image buttonDefault;
	public Image buttonDefaultPressed;
	public Image buttonActive;
	public Image buttonActivePressed;
	protected bool depressed;
	protected bool tweening;
	private Color offColor = new Color(1f, 1f, 1f, 0f);
	private Color onColor = new Color(1f, 1f, 1f, 1f);
	public ButtonState state;

	public enum ButtonState
	{
		DEFAULT,
		ACTIVE
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void onClick()
	{
		SoundManager.instance.PlaySoundEffect (SoundManager.instance.SOUND_BUTTON, 1f);
	}

	public void onDefault()
	{
		state = ButtonState.DEFAULT;
		if(buttonDefault != null) {
			buttonDefault.color = onColor;
		}
		if (buttonDefaultPressed != null) {
			buttonDefaultPressed.color = offColor;
		}
		if(buttonActive != null) {
			buttonActive.color = offColor;
		}
		if(buttonActivePressed != null) {
			buttonActivePressed.color = offColor;
		}

		onDefaultAction();
	}

	public void onDefaultAction(){

	}

	public void onPressed()
	{
		if (buttonDefault != null) {
			buttonDefault.color = offColor;
		}
		if (buttonActive != null) {
			buttonActive.color = offColor;
		}

		// The pressed look depends on the resting state: a DEFAULT button shows
		// buttonDefaultPressed, an ACTIVE one shows buttonActivePressed.
		if (state == ButtonState.DEFAULT) {
			if(buttonDefaultPressed != null) {
				buttonDefaultPressed.color = onColor;
			}
			if(buttonActivePressed != null) {
				buttonActivePressed.color = offColor;
			}
		} else {
			if(buttonDefaultPressed != null) {
				buttonDefaultPressed.color = offColor;
			}
			if(buttonActivePressed != null) {
				buttonActivePressed.color = onColor;
			}
		}

		// The tweening flag stops a second press from starting another bounce while one is
		// running; such presses still swap images. OnComplete clears the flag after the whole 0.3
		// s sequence.
		if (!tweening && button) {
			tweening = true;

			var s = DOTween.Sequence();
			// Grows to 1.1 over 0.1 s, then settles back to 1 over 0.2 s.
			s.Append(button.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f).SetEase(Ease.InBounce));
			s.Append(button.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(Ease.OutBounce));
			s.OnComplete(()=> {
				tweening = false;
			});
		}

		onPressedAction();
	}

	public void onPressedAction(){
		
	}

	public void onActive()
	{
		state = ButtonState.ACTIVE;
		if (buttonDefault != null) {
			buttonDefault.color = offColor;
		}
		if (buttonDefaultPressed != null) {
			buttonDefaultPressed.color = offColor;
		}
		if(buttonActive != null) {
			buttonActive.color = onColor;
		}
		if(buttonActivePressed != null) {
			buttonActivePressed.color = offColor;
		}

		onActiveAction();
	}

	/// <summary>
	/// Restores the resting image for the current state after a press, without changing state.
	/// </summary>
	public void onExit() {
		if(state == ButtonState.ACTIVE) {
			onActive();
		} else {
			onDefault();
		}


	}

	public void onActiveAction(){

	}
}
