/*
 * Runner hero that jumps on tap. Update turns a fresh screen touch into a jump request.
 * FixedUpdate applies the jump only while the ground sensor overlaps the layer mask, then
 * accelerates toward MaxSpeed. A power-up scales both jump height and top speed until endPowerUp
 * restores them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Catboy : HeroController
{
    protected bool _triggerJump;

    public float JumpForce = 18;
    public float SpeedBoost = 1.5f;
    public float JumpBoost = 1.25f;

    private float _speedBoost = 1f;
    private float _jumpBoost = 1f;

    private Transform _groundSensor;
    private bool _isGrounded;
    
    protected override void Start()
    {
        base.Start();
        _groundSensor = transform.Find("GroundSensor");
        _isGrounded = true;
    }

    public override void ResetHero()
    {
        base.ResetHero();

        _triggerJump = false;
        _speedBoost = 1f;
        _jumpBoost = 1f;
    }

    void FixedUpdate ()
    {
        // The sensor circle has radius 0.1 around the GroundSensor child. A request queued just
        // before leaving the ground stays pending and fires on the next grounded physics step.
        _isGrounded = (Physics2D.OverlapCircle(_groundSensor.position, 0.1f, _layermask)) ? true : false;

        if (_triggerJump && _isGrounded)
        {
            // With the defaults, a normal jump sets 18 upward; a powered-up jump sets 18 × 1.25 =
            // 22.5.
            _targetVelocity.y = JumpForce * _jumpBoost;
            _animator.SetTrigger("jump");
            _triggerJump = false;
            SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_JUMP, 0.5f);
        }
        else
        {
            // Without a jump, the body's own vertical velocity is kept so gravity keeps acting.
            _targetVelocity.y = _body.velocity.y;
        }

        if (_canRun)
        {
            // Speed grows by Acceleration × boost per second and is capped at MaxSpeed × boost, so
            // with the defaults a powered-up cap is 1.5 × MaxSpeed.
            _targetVelocity.x = Mathf.Min(_targetVelocity.x + Acceleration * Time.deltaTime * _speedBoost, MaxSpeed * _speedBoost);
        }
        _body.velocity = _targetVelocity;
    }

    protected override void Update ()
    {
        base.Update();

        if (_userHasControl && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Touches that start on a UI element are ignored, so on-screen buttons don't cause
                // jumps.
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    handleUserInput();
                }
            }
        }
        _animator.SetBool("grounded", _isGrounded);
    }

    public override void handleUserInput()
    {
        if (_isGrounded && _canRun)
        {
            _triggerJump = true;
        }
    }

    public override void startPowerUp()
    {
        base.startPowerUp();

        SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_POWERUP_CAT, 1f);

        _jumpBoost = JumpBoost;
        _speedBoost = SpeedBoost;
        // Jumps straight to the boosted top speed instead of accelerating up to it.
        _targetVelocity.x = MaxSpeed * _speedBoost;
        _animator.SetTrigger("powerup");
    }

    protected override void endPowerUp()
    {
        base.endPowerUp();
        _jumpBoost = 1f;
        _speedBoost = 1f;
    }
}
