/*
 * Makes this object's local Y wander randomly within ±0.2 around its parent, and puts its
 * TrailRenderer on the "Hero" sorting layer at order 0 in both Awake and Start.
 */
using UnityEngine;
using System;

namespace Assets.scripts.game.controllers
{
	class TrailBobber : MonoBehaviour
	{
		TrailRenderer tr;
		float trailPosY;
		Vector3 tmpV;
		float trailDirection = 0.1f;
		bool isDestroyed;
		UnityEngine.Random rand;

		void Awake()
		{
			rand = new UnityEngine.Random();
			tr = GetComponent<TrailRenderer>();
			tr.sortingLayerName = "Hero";
			tr.sortingOrder = 0;

		}
		void Start()
		{
			tr.sortingLayerName = "Hero";
			tr.sortingOrder = 0;

		}

		void Update()
		{
			if (trailPosY > 0.1f)
			{
				trailDirection = -1.0f;
			}

			if (trailPosY < -0.1f)
			{
				trailDirection = 1;
			}
			// Drift per second is the current direction (±1, or 0.1 before the first flip) plus
			// noise in [-2, 2], so noise can briefly push against the direction; e.g. direction -1
			// with noise 1.5 moves up at 0.5 per second.
			trailPosY += (trailDirection + UnityEngine.Random.Range(-2f, 2f)) * Time.deltaTime;
			trailPosY = Mathf.Clamp(trailPosY, -0.2f, 0.2f);
			tmpV = transform.localPosition;
			tmpV.Set(tmpV.x, trailPosY, tmpV.z);
			transform.localPosition = tmpV;
		}
	}
}
