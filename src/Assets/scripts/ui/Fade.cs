/*
 * Drives the alpha of an Image with one-second DOTween fades. fadeOut and flash end fully
 * transparent, and fadeIn ends opaque white. Each call sets fading for the length of its tween and
 * runs the optional callback when it completes. With autoFadeOut on, Awake starts a fade-out
 * straight away.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
namespace Assets.scripts.ui
{
	[RequireComponent(typeof(Image))]
	public class Fade : MonoBehaviour
	{
		private Image fade;
		private bool fading;
		public bool autoFadeOut = true;
		private Color transparent = new Color(1,1,1,0);
		private Color whiteColor = new Color(1,1,1,1);

		public void Awake()
		{
			fade = gameObject.GetComponent<Image>();
			if (autoFadeOut) {
				fadeOut(null);
			}
		}

		public void fadeOut(Action callback)
		{
			fading = true;
			DOTween.ToAlpha (
				()=> fade.color,
				x=> fade.color = x,
				0,
				1).OnComplete(delegate {
					fading = false;
					// The final color is set outright, which resets RGB to white as well as
					// setting alpha.
					fade.color = transparent;
					if (callback != null) callback();
				});
		}
		public void fadeIn(Action callback)
		{
			fading = true;
			DOTween.ToAlpha (
				()=> fade.color,
				x=> fade.color = x,
				1,
				1).OnComplete (delegate {
					fading = false;
					fade.color = whiteColor;
					if (callback != null) callback();
				});
		}
		public void flash(Action callback)
		{
			fading = true;
			// Unlike fadeOut, which starts from the current alpha, flash snaps to opaque white
			// first, so the fade always covers the full range.
			fade.color = whiteColor;
			DOTween.ToAlpha (
				()=> fade.color,
				x=> fade.color = x,
				0,
				1)
				.OnComplete (delegate {
					fading = false;
					fade.color = transparent;
					if (callback != null) callback();
				});
		}

		public void Start()
		{
			
		}
		public void Update()
		{
			
		}
	}
}
