/*
 * Steering vehicle base whose constructors all call reset. Reset restores the SimpleVehicle
 * defaults, then sets speed 5, max force 55 and max speed 13.
 */
using UnityEngine;
using UnitySteer;

namespace UnitySteer.Vehicles
{
	/// <summary>
	/// Base vehicle class for Mighty Pumpkins.
	/// </summary>
	public class MpBase : SimpleVehicle
	{
		public MpBase(Vector3 position, float mass)
			: base(position, mass)
		{
			reset();
		}
		
		public MpBase(Transform transform, float mass)
			: base(transform,mass)
		{
			reset();
		}

		public MpBase(Rigidbody rigidbody)
			: base(rigidbody)
		{
			reset();
		}

		public override void reset()
		{
			// The base reset runs first so these three values replace its defaults.
			base.reset();
			Speed = 5.0f;
			MaxForce = 55.0f;
			MaxSpeed = 13.0f;
		}
	}
}
