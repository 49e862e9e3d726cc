using UnityEngine;

/// <summary>
/// Base hero: holds health, a stumble timer and a power-up timer, and both timers flash the
/// renderer's alpha while they run. Subclasses set _targetVelocity and apply it to the body; a
/// stumble overwrites its x with a push-back value. Update counts the timers down only while
/// Time.timeScale is above zero, so pausing freezes them. Start must run before ResetHero or
/// ResumePlay, since those use the cached _animator and _body. Death deactivates the object and
/// raises GameEvent.HERO_DEAD.
/// </summary>
public class HeroController : MonoBehaviour
{
	public int MaxHealth = 3;
	public float MaxSpeed = 10f;
	public float Acceleration = 10f;
	public float Deceleration = 10f;
	public float StumblePushBack = -6f;
	public float StumbleTime = 1f;
	public float PowerTime = 10f;
	public int currentHealth;
	private float _stumbleTime = 0f;
	protected float _powerTime = 0f;
	protected Rigidbody2D _body;
	protected Animator _animator;
	protected Renderer _renderer;
	protected Vector2 _targetVelocity;
	public LayerMask _layermask;
	public GameObject _TrailRendererObject;
	public Animator ItemCollectEffect;
	protected bool _userHasControl;
	protected bool _canRun;

	public bool IsBelowCamera()
	{
		// The point tested is the top of the sprite (centre plus half height); true only when even
		// that top is below the bottom of the viewport (y < 0).
		Vector3 pos = new Vector3(transform.position.x, transform.position.y + _renderer.bounds.size.y / 2f, transform.position.z);
		Vector3 viewPos = Camera.main.WorldToViewportPoint(pos);

		return viewPos.y < 0;
	}



	protected virtual void Start()
	{
		_body = GetComponent<Rigidbody2D>();
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<Renderer>();
		_userHasControl = true;
		currentHealth = MaxHealth;
		_canRun = true;
		_targetVelocity = new Vector2();

	}

	/// <summary>
	/// Freezes the hero for a restart: no running, a kinematic body, and the animator slowed to
	/// 0.3; ResumePlay undoes these three.
	/// </summary>
	public virtual void ResetHero()
	{
		_powerTime = 0f;
		_stumbleTime = 0f;
		currentHealth = MaxHealth;
		_targetVelocity = new Vector2();
		_canRun = false;
		_animator.speed = 0.3f;
		_body.isKinematic = true;
	}

	public virtual void ResumePlay()
	{
		_canRun = true;
		_animator.speed = 1f;
		_body.isKinematic = false;
	}

	protected virtual void Update()
	{

		if (Time.timeScale > 0)
		{
			if (_stumbleTime > 0)
			{
				updateStumbleTime();
			}
			if (_powerTime > 0)
			{
				updatePowerTime();
			}
		}
	}

	public virtual void handleUserInput()
	{
	}

	protected virtual void OnTriggerEnter2D(Collider2D collider)
	{
		switch (collider.gameObject.tag)
		{
			case "Object":
				// The obstacle's collider is a trigger while the hero overlaps it, and
				// OnTriggerExit2D turns it back into a solid collider.
				collider.isTrigger = true;
				// Hitting another obstacle while already stumbling does not restart the timer or
				// the push-back.
				if (_stumbleTime <= 0)
				{
					StumbleCharacter(false);
				}
				break;

		}
	}

	protected virtual void OnTriggerExit2D(Collider2D collider)
	{
		switch (collider.gameObject.tag)
		{
			case "Object":
				collider.isTrigger = false;
				break;
		}
	}

	public virtual int TakeDamage(int value)
	{
		// E.g. with MaxHealth 3, TakeDamage(1) leaves 2 and stumbles silently; TakeDamage(2) from
		// 2 leaves 0 and kills. The result is not clamped and can go negative.
		currentHealth -= value;
		if (currentHealth <= 0)
		{
			KillHero();
		}
		else
		{
			StumbleCharacter(true);
		}
		return currentHealth;
	}

	public virtual int AddHealth(int value)
	{
		// Clamped to 0..MaxHealth: e.g. 2 + 5 with MaxHealth 3 gives 3.
		currentHealth = Mathf.Clamp(currentHealth + value, 0, MaxHealth);
		return currentHealth;
	}

	public virtual int SetHealth(int value)
	{
		currentHealth = Mathf.Clamp(value, 0, MaxHealth);
		return currentHealth;
	}

	public virtual void lockHero()
	{
		_userHasControl = false;
	}

	public void KillHero()
	{
		gameObject.SetActive(false);
		// Tracking happens only when both the tracker and a level manager exist, so a death
		// outside a level still ends the timers and raises the event.
		if (Assets.scripts.WiseTrack.instance != null && GameManager.instance.LM != null)
		{
			Assets.scripts.WiseTrack.instance.track(GameManager.instance.LM.ID + "_Fail");
			GameManager.instance.GA.LogEvent("level", "death", GameManager.instance.LM.ID + "_Fail", 0);
		}
		if (_powerTime > 0)
		{
			endPowerUp();
		}
		if (_stumbleTime > 0)
		{
			endStumbleCharacter();
		}
		EventManager.TriggerEvent(GameEvent.HERO_DEAD);
	}

	public virtual void startPowerUp()
	{

		// Weight 1 on animator layer 1 turns on the power-up animation layer; endPowerUp sets it
		// back to 0.
		_animator.SetLayerWeight(1, 1f);
		_powerTime = PowerTime;
		if (_TrailRendererObject != null)
		{
			_TrailRendererObject.SetActive(true);
		}
	}

	private void updatePowerTime()
	{
		_powerTime -= Time.deltaTime;

		if (_powerTime <= 0)
		{
			endPowerUp();
		}
		else if (_powerTime <= 1.5)
		{
			Color tmpColor = _renderer.material.color;
			tmpColor.a = _renderer.material.color.a == 1 ? 0.5f : 1f;
			_renderer.material.color = tmpColor;
		}
	}

	protected virtual void endPowerUp()
	{
		_powerTime = 0f;
		_animator.SetLayerWeight(1, 0);
		if (_TrailRendererObject != null)
		{
			_TrailRendererObject.SetActive(false);
		}
		Color tmpColor = _renderer.material.color;
		tmpColor.a = 1;
		_renderer.material.color = tmpColor;
	}

	private void StumbleCharacter(bool noSound = false)
	{
		if (!noSound)
		{
			SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_IMPACT, 0.5f);
		}
		// Negated, so with the default StumblePushBack of -6 the target x velocity becomes +6.
		_targetVelocity.x = -StumblePushBack;
		_animator.SetTrigger("stumble");
		_stumbleTime = StumbleTime;
	}

	private void updateStumbleTime()
	{
		_stumbleTime -= Time.deltaTime;


		if (_stumbleTime <= 0)
		{
			endStumbleCharacter();
		}
		else
		{
			Color tmpColor = _renderer.material.color;
			tmpColor.a = _renderer.material.color.a == 1 ? 0.5f : 1f;
			_renderer.material.color = tmpColor;
		}
	}

	private void endStumbleCharacter()
	{
		// Resetting alpha to 1 also ends any flicker, whichever timer started it.
		_stumbleTime = 0;
		Color tmpColor = _renderer.material.color;
		tmpColor.a = 1;
		_renderer.material.color = tmpColor;
	}

}
