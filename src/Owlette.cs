using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Flying hero. Update reads touches each frame: a touch that is not ending, with no touch over UI,
/// while running is allowed, sets _increaseAltitude. FixedUpdate turns that flag into a fixed
/// upward speed while below MaxAltitude, and otherwise keeps the physics vertical speed. It also
/// ramps horizontal speed toward MaxSpeed. The power-up also switches on every NightObject found at
/// Start.
/// </summary>
public class Owlette : HeroController
{
	public float MaxAltitude = 5;
	public float AltitudeBoost = 5;
	private float _flapSoundDelay;
	private bool _userInputLastFrame;
	private bool _increaseAltitude;
	private NightObject[] _nightObjects;

	protected override void Start()
	{
		base.Start();
		_increaseAltitude = false;
		_flapSoundDelay = 0f;
		// Found once at Start; NightObjects created later are not activated by the power-up.
		_nightObjects = FindObjectsOfType(typeof(NightObject)) as NightObject[];
	}

	void FixedUpdate()
	{
		// update velocity
		if (_increaseAltitude && transform.position.y < MaxAltitude)
		{
			// The flap sound plays when its one-second delay has run out or when the owl was
			// falling; Update zeroes the delay on a fresh touch, so a new press sounds on its next
			// physics step.
			if (_flapSoundDelay < 0 || _targetVelocity.y < 0)
			{
				SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_JUMP, 0.5f);
				_flapSoundDelay = 1f;
			}
			_targetVelocity.y = AltitudeBoost;
		}
		else
		{
			// Without a touch, gravity keeps acting because the body's own vertical speed is kept.
			_targetVelocity.y = _body.velocity.y;
		}

		if (_canRun)
		{
			// Time.deltaTime here is the fixed step; e.g. Acceleration 10 with a 0.02 s step adds
			// 0.2 per step until MaxSpeed.
			_targetVelocity.x = Mathf.Min(_targetVelocity.x + Acceleration * Time.deltaTime, MaxSpeed);
		}
		// assign new velocity
		_body.velocity = _targetVelocity;
		// rotation is proportional to the owlette's vertical velocity
		transform.rotation = Quaternion.AngleAxis(_body.velocity.y, Vector3.forward);
	}

	void Update()
	{
		base.Update();
		bool touchedOutsideUI = false;
		// detect touch position
		if (_userHasControl && Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase != TouchPhase.Ended)
			{

				bool pointerOverUI = false;
				// Any active touch over UI cancels the whole frame's input, even if touch 0 is
				// elsewhere.
				for (int z = 0; z < (Input.touchCount); z++)
				{
					if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(z).fingerId))
					{
						pointerOverUI = true;
					}
				}
				if (!pointerOverUI)
				{
					touchedOutsideUI = true;
				}
			}
		}
		// update velocities
		if (touchedOutsideUI && _canRun)
		{

			if (!_userInputLastFrame)
			{
				_flapSoundDelay = 0f;
			}
			_increaseAltitude = true;
			_userInputLastFrame = true;

		}
		else
		{
			_increaseAltitude = false;
			_userInputLastFrame = false;
		}

		_flapSoundDelay -= Time.deltaTime;

	}

	public override void lockHero()
	{
		base.lockHero();
		//stop vertical movement
		_body.velocity = new Vector2(_body.velocity.x, 0);
		// With gravity at zero and vertical speed cleared, the locked owl glides level instead of
		// falling.
		_body.gravityScale = 0;
	}


	public override void startPowerUp()
	{
		base.startPowerUp();
		SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_POWERUP_OWL, 1f);
		foreach (NightObject n in _nightObjects)
		{
			n.Activate();
		}
	}

	protected override void endPowerUp()
	{
		base.endPowerUp();
		foreach (NightObject n in _nightObjects)
		{
			n.Deactivate();
		}
	}

}
