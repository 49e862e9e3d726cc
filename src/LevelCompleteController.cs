using UnityEngine;
using Assets.scripts.ui;
using DG.Tweening;

public class LevelCompleteController : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
