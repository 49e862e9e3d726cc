/*
 * Parents this object to the main camera at Start so it moves with the camera, and records its
 * horizontal and vertical offset from it.
 */
using UnityEngine;

public class BackgroundCameraChase : MonoBehaviour {

    private Transform _target;
    private Vector3 _nextPosition;
    private Vector3 _offset;

    // Use this for initialization
    void Start () {
        _target = Camera.main.transform;
        transform.parent = _target;
        _offset = transform.position - _target.position;
        _offset.z = 0f; //We dont need to do parallax on depth
    }
}
