/*
 * Object that starts hidden and non-solid; Activate shows it and turns its collider on, and
 * Deactivate hides it again.
 */
using UnityEngine;

public class NightObject : MonoBehaviour
{

    private Renderer _renderer;
    private Collider2D _collider;

	void Start ()
    {
        _renderer = GetComponent<Renderer>();
        _collider = GetComponent<Collider2D>();

        _renderer.enabled = false;
        _collider.enabled = false;
    }

    public void Activate()
    {
        _renderer.enabled = true;
        _collider.enabled = true;
    }

    public void Deactivate()
    {
        _renderer.enabled = false;
        _collider.enabled = false;
    }
}
