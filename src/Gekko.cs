/*
 * Gravity-flipping runner: a tap while grounded flips gravity and mirrors the sprite vertically,
 * switching the hero between floor and ceiling. FixedUpdate pushes it toward its current surface
 * and accelerates it toward MaxSpeed. While powered up it smashes destructible objects instead of
 * reacting to them as the base hero does.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Gekko : HeroController {

    private bool _jump, _isBottom;
    private bool _isGrounded;
    private Transform _groundSensor;

    public Gekko()
    {

    }

    protected override void Start ()
    {
        base.Start();
        _isBottom = true;
        _isGrounded = false;
        _groundSensor = transform.Find("GroundSensor");
        // The camera stops following vertically, so floor-to-ceiling flips don't move the view.
        Camera.main.GetComponent<CameraFollow>().StopFollowingVertical();
    }

    public override void ResetHero()
    {
        base.ResetHero();
        _isBottom = true; 
        // Undoes any flip left from the previous life: normal gravity, upright sprite, on the
        // floor.
        _body.gravityScale = 1;
        transform.localScale = new Vector2(transform.localScale.x, 1);
        _jump = false;
    }

    void FixedUpdate ()
    {
        if (_jump && _isGrounded)
        {
            _body.gravityScale *= -1;
            transform.localScale = new Vector2(transform.localScale.x, -transform.localScale.y);
            _jump = false;
            _isBottom = !_isBottom;
            SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_JUMP, 0.5f);
        }

        if (_canRun)
        {
            // A fixed vertical speed of 25 toward the current surface keeps the hero pressed to
            // it: down on the floor, up on the ceiling.
            _targetVelocity.y = _isBottom ? -25 : 25;
            _targetVelocity.x = Mathf.Min(_targetVelocity.x + Acceleration * Time.deltaTime, MaxSpeed);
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
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    handleUserInput();
                }
            }
        }

        // The ground check looks 1 unit down and, if nothing is found, 1 unit up, so standing on
        // the ceiling also counts as grounded.
        _isGrounded = Physics2D.Raycast(_groundSensor.position, -Vector2.up, 1f, _layermask) ? true : false;
        if (!_isGrounded)
        {
            _isGrounded = Physics2D.Raycast(_groundSensor.position, Vector2.up, 1f, _layermask) ? true : false;
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Object")
        {
            // While a power-up is running, the object's collider becomes a trigger and the object
            // is destroyed, so the hero passes through. Colliders with other tags are ignored
            // here.
            if (_powerTime>0)
            {
                collider.isTrigger = true;
                DestructableObject obj = collider.gameObject.GetComponent<DestructableObject>();
                if (obj)
                {
                    obj.DestroyObject();
                }
            }
            else
            {
                base.OnTriggerEnter2D(collider);
            }
        }
    }

    /// <summary>
    /// Left empty, so leaving a trigger does nothing for this hero.
    /// </summary>
    protected override void OnTriggerExit2D(Collider2D collider)
    {
    }

    public override void startPowerUp()
    {
        base.startPowerUp();
        SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_POWERUP_GEKKO, 1f);
    }

    public override void handleUserInput()
    {
        if (_isGrounded && _canRun)
        {
            _jump = true;
        }
    }
}
