/*
 * Pickup that raises the game event for its type when the hero touches it, then disappears, so the
 * game controller can count coins, grant power-ups, heal or tally bonuses. Coins add themselves to
 * the coin total at Start.
 */
using UnityEngine;
using System.Collections;

public class CollectableObject : MonoBehaviour
{

    public enum Collectables
    {
        COIN,
        POWER_UP,
        HEALTH,
        BONUS
    }

    public Collectables Type;

    public bool Collected;
    private Animator _animator;
    private Collider2D _collider;

    void Start()
    {
        _animator = GetComponent<Animator>();
        _collider = GetComponent<Collider2D>();

        if (Type == Collectables.COIN)
        {
            CoinManager.RegisterCoin();
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            switch (Type)
            {
                case Collectables.COIN:
                    triggerCollectableAnimation();
                    EventManager.TriggerEvent(GameEvent.COIN_COLLECTED);
                    break;
                case Collectables.POWER_UP:
                    triggerCollectableAnimation();
                    EventManager.TriggerEvent(GameEvent.POWERUP_COLLECTED);
                    break;
                case Collectables.HEALTH:
                    // Health pickups skip the collect animation and vanish at once.
                    gameObject.SetActive(false);
                    EventManager.TriggerEvent(GameEvent.HEALTH_COLLECTED);
                    break;
                case Collectables.BONUS:
                    triggerCollectableAnimation();
                    EventManager.TriggerEvent(GameEvent.BONUS_COLLECTED);
                    break;
            }

            // Disabling the collider stops the same pickup from firing its event twice.
            _collider.enabled = false;
            Collected = true;
        }
    }
    private void triggerCollectableAnimation()
    {
        _collider.enabled = false;
        // With an animator, the collect animation plays at a random rotation and the object hides
        // 0.5 seconds later; without one it hides immediately.
        if (_animator)
        {
            StartCoroutine("deactivate");
            transform.Rotate(0, 0, Random.Range(0, 360));
            _animator.SetTrigger("collect");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    private IEnumerator deactivate()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
