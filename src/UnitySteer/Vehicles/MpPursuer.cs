/*
 * Chases another SimpleVehicle: each Update applies a pursuit force with prediction 20 while the
 * two are farther apart than their summed radii. The target comes from the constructor or
 * TargetVehicle and must be set before randomizeStartingPositionAndHeading.
 */
using UnityEngine;

namespace UnitySteer.Vehicles
{
	/// <summary>
	/// Mighty Pumpkins pursuer class.
	/// </summary>
	public class MpPursuer : MpBase
	{
		private SimpleVehicle targetVehicle;
		
		public MpPursuer(Vector3 position, float mass, SimpleVehicle w)
			: base(position, mass)			
		{
			targetVehicle = w;
			reset();
		}

		public MpPursuer(Transform transform, float mass, SimpleVehicle w)
			: base(transform,mass)
		{
			targetVehicle = w;
			reset();
		}
		
		public MpPursuer(Rigidbody rigidbody, SimpleVehicle w)
			: base(rigidbody)
		{
			targetVehicle = w;
			reset();
		}

		public SimpleVehicle TargetVehicle
		{
			get { return targetVehicle; }
			set { targetVehicle = value; }
		}
		
		public void Update(float elapsedTime)
		{
			if(targetVehicle == null)
				return;

			float currentDistance = Vector3.Distance(Position, targetVehicle.Position);
       
			float radii = Radius + targetVehicle.Radius;
       
			// With radii 1 and 1.5, steering stops once the distance drops below 2.5, and no force
			// is applied that step.
			if(currentDistance >= radii)
			{
				float pursuitPrediction = 20.0f;
				
				Vector3 steeringForce =	steerForPursuit(targetVehicle, pursuitPrediction);
				applySteeringForce(steeringForce, elapsedTime);
			}
		}
		
		public void randomizeStartingPositionAndHeading()
		{
			float minStartDistance = 20.0f;
			float maxStartDistance = 30.0f;
			float startDistance = Random.Range(minStartDistance, maxStartDistance);

        	// The sphere sample with y zeroed has length below 1, so the real offset can be under
        	// 20. For example, (0.3, 0.8, 0.4) becomes (0.3, 0, 0.4) of length 0.5, and with
        	// startDistance 25 the offset is 12.5.
        	Vector3 result = Random.insideUnitSphere;
			result.y = 0f;								// we don't want to move our pursuer vertically
			Vector3 offset = result * startDistance;	// in a random direction.
			// Only Position is assigned here.
			Position = targetVehicle.Position + offset;
		}
	}
}
