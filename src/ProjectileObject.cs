/*
 * Pooled projectile that flies left at Speed units per second. It deactivates itself once far
 * enough off the left of the screen, or one second after touching any trigger.
 */
using UnityEngine;
using System.Collections;

public class ProjectileObject : MonoBehaviour
{
    public float Speed = 10f;
    private Collider2D _collider;
    private Animator _animator;

    private Vector3 _targetPosition;
    private bool _isActive;

	void Start ()
    {
	}

    /// <summary>
    /// Setup lives in OnEnable because pooled projectiles are re-enabled for each use, so position,
    /// collider and animation reset every time.
    /// </summary>
    void OnEnable()
    {
        _collider = GetComponent<Collider2D>();
        _animator = GetComponent<Animator>();

        _targetPosition = transform.position;
        _isActive = true;

        _collider.enabled = true;
        _animator.Play("Anim_Splat");
    }

	void FixedUpdate ()
    {
        if (_isActive)
        {
            _targetPosition.x -= Speed * Time.fixedDeltaTime;
            transform.position = _targetPosition;

            if (transform.position.x < Camera.main.transform.position.x)
            {
                Vector3 position = Camera.main.WorldToViewportPoint(transform.position);

                // A viewport x below −0.5 means half a screen width past the left edge.
                if (position.x < -0.5)
                {
                    gameObject.SetActive(false);
                }
            }
        }
	}

    void OnTriggerEnter2D (Collider2D collider)
    {
        StartCoroutine(DeactivateProjectile());
    }

    private IEnumerator DeactivateProjectile()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
