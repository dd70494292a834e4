/*
 * Wanders at random each step unless obstacle avoidance with lookahead 3 returns a force. In that
 * case the wander force is dropped for the step and twice the avoidance force is applied instead.
 */
using UnityEngine;
using UnitySteer;

namespace UnitySteer.Vehicles
{
	/// <summary>
	/// Mighty Pumpkin wanderer vehicle.
	/// </summary>
	public class MpWanderer : MpBase
	{
		public MpWanderer(Transform transform, float mass, bool movesVertically)
			: base(transform, mass)
		{
			// The base constructor already ran reset, so reset runs again once MovesVertically is
			// set.
			MovesVertically = movesVertically;
			reset();
		}

		public MpWanderer(Rigidbody rigidbody, bool movesVertically)
			: base(rigidbody)
		{
			MovesVertically = movesVertically;
			reset();
		}
		
		public void Update(float elapsedTime)
		{
			Vector3 wander = steerForWander(elapsedTime);
			Vector3 avoidance = steerToAvoidObstacles(3.0f, Obstacles);
			Vector3 steeringForce = Vector3.zero;
			
			// Unity's Vector3 equality allows a tiny tolerance, so a near-zero avoidance force
			// also counts as none.
			if(avoidance == Vector3.zero)
				steeringForce = wander;
			else
				steeringForce = 2f * avoidance;

			applySteeringForce(steeringForce, elapsedTime);
		}
	}
}
