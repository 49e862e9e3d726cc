/*
 * Smoothly moves the camera so the Hero sits near the left edge of the view. Each LateUpdate
 * measures how far the hero is from the viewport point at 10 percent across and, while vertical
 * follow is on, halfway up. It then damps toward that shift, and the destination never goes below
 * y 0. StopFollowingHorizontal and StopFollowingVertical turn either axis off, and nothing here
 * turns them back on.
 */
using UnityEngine;
public class CameraFollow : MonoBehaviour
{
	public Transform _target;

    private bool _followHorizontal;
    private bool _followVertical;

	public float dampTime = 0.15f; //Smooth Damp Value for the camera lag.
	private Vector3 velocity = Vector3.zero;
	
	void Awake()
	{   
        _target = GameObject.FindGameObjectWithTag("Hero").transform;

        _followHorizontal = true;
        _followVertical = true;
	}
    

	void LateUpdate()
	{
        if (_target)
        {
            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(_target.position);
            Vector3 delta = _target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.1f, _followVertical?0.5f:point.y, point.z));
            Vector3 destination = transform.position + delta;
            if (destination.y < 0f)
                destination.y = 0f;

            if (!_followHorizontal) //<- if the horizontal follow is set to false, set it back to it's original state
                destination.x = transform.position.x; 
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
	}

    public void StopFollowingHorizontal()
    {
        _followHorizontal = false;
    }
    public void StopFollowingVertical()
    {
        _followVertical = false;
    }
}
