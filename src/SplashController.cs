using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SplashController : MonoBehaviour {

	public Image eOne;

	// Use this for initialization
	void Start () {

		var s = DOTween.Sequence();

		s.Append(DOTween.ToAlpha(() => eOne.color, x => eOne.color = x, 0f, 1f).SetDelay(2f));

		s.OnComplete (() => {
			Debug.Log("LoadLevel(Landing)");
			Application.LoadLevel("Landing");
		});

		GameManager.instance.GA.LogScreen ("Splash");
		

	
	}
	

	
	// Update is called once per frame
	void Update () {
	
	}
}
