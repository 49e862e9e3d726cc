/*
 * Obstacle that reports a hazard hit when the hero enters it, then plays the impact sound for its
 * type and its collide animation.
 */
using UnityEngine;
using System;

public class HazardObject : MonoBehaviour
{
    public enum Hazards
    {
        GENERIC,
        MOTH,
        SPLAT,
        GREEN_CLOUD
    }

    public Hazards Type;

    private Animator _animator;
    private Collider2D _collider;
    public bool DisableOnCollision;

	void Start ()
    {
        _animator = GetComponent<Animator>();
        _collider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only the hero raises the damage event, but the sound and animation below play for any
        // collider that enters.
        if(collider.tag == "Hero")
        {
            EventManager.TriggerEvent(GameEvent.HAZARD_COLLECTED);
        }
        switch (Type)
        {
            case Hazards.GENERIC:
                SoundManager.instance.PlaySoundEffect(SoundManager.instance.SOUND_IMPACT, 1f);
                break;
            case Hazards.MOTH:
                SoundManager.instance.PlaySoundEffect(SoundManager.instance.MOTH_IMPACT, 1f);
                break;
            case Hazards.SPLAT:
                SoundManager.instance.PlaySoundEffect(SoundManager.instance.SPLAT_IMPACT, 1f);
                break;
            case Hazards.GREEN_CLOUD:
                SoundManager.instance.PlaySoundEffect(SoundManager.instance.CLOUD_IMPACT, 1f);
                break;
        }

        _animator.SetTrigger("collide");
        // With DisableOnCollision set, the hazard can hit only once.
        if (DisableOnCollision)
        {
            _collider.enabled = false;
        }
    }
}
