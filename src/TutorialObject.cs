/*
 * Tutorial hint that hides itself once the hero's x passes its own.
 */
using UnityEngine;

public class TutorialObject : MonoBehaviour
{
    private Transform _hero;

	void Start ()
    {
        _hero = GameObject.FindGameObjectWithTag("Hero").transform;
	}

    void Update()
    {
        if (_hero.position.x>transform.position.x)
        {
            gameObject.SetActive(false);
        }
    }
}
