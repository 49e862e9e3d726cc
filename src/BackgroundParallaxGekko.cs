/*
 * Slides each child horizontally by a share of MaxOffset that grows with the camera's progress
 * from its start x to the stage end sensor, clamped between 0 and 1. Start records the camera's
 * start, the end and each child's local x. Update sets each child to its start x plus the offset
 * divided by the child's negated local z. Example: with MaxOffset 1 and the camera halfway, a
 * child at z -2 gets 0.25 added, so children further back move less.
 */
using UnityEngine;

public class BackgroundParallaxGekko : MonoBehaviour
{

    private float _totalDistance;
    private float _startPosition;
    private float _endPosition;
    private float _currentOffset;
    private float[] _startPositions;
    private Transform _camera;
    public float MaxOffset = 1.0f;

    // Use this for initialization
    void Start()
    {
        _camera = Camera.main.transform;
        _startPosition = _camera.position.x;
        _endPosition = GameObject.FindGameObjectWithTag("StageEndSensor").transform.position.x;
        _totalDistance = _endPosition - _startPosition;

        _startPositions = new float[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            Debug.Log(transform.GetChild(i).localPosition.x);
            _startPositions[i] = transform.GetChild(i).localPosition.x;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        float distance = _camera.position.x - _startPosition;
        float percentageDistance = Mathf.Clamp(distance / _totalDistance, 0f, 1f);

        _currentOffset = MaxOffset * percentageDistance;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            float cloudOffset = _startPositions[i] + (_currentOffset/(child.localPosition.z*-1));

            child.localPosition = new Vector3(cloudOffset, child.localPosition.y, child.localPosition.z);
        }
    }
}
