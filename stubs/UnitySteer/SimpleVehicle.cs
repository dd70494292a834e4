// Stand-in for the UnitySteer library's SimpleVehicle: a point-mass steering vehicle with just what
// the game's vehicles call (seek by pursuit, wander, obstacle avoidance, applying a steering force).
using System.Collections.Generic;
using UnityEngine;

namespace UnitySteer
{
	public class SimpleVehicle
	{
		Transform transform;
		Rigidbody body;
		Vector3 position;
		Vector3 forward = Vector3.forward;
		float wanderSide;
		float wanderUp;

		public float Mass = 1f;
		public float Speed;
		public float MaxForce;
		public float MaxSpeed;
		public bool MovesVertically;
		public float Radius = 1f;
		public List<Collider> Obstacles = new List<Collider>();

		public SimpleVehicle(Vector3 position, float mass)
		{
			this.position = position;
			Mass = mass;
			reset();
		}

		public SimpleVehicle(Transform transform, float mass)
		{
			this.transform = transform;
			forward = transform.forward;
			Mass = mass;
			reset();
		}

		// The rigidbody may be null: the vehicle then has a position of its own.
		public SimpleVehicle(Rigidbody rigidbody)
		{
			body = rigidbody;
			if (rigidbody != null)
			{
				forward = rigidbody.transform.forward;
				Mass = rigidbody.mass;
			}
			reset();
		}

		// Default limits, at rest.
		public virtual void reset()
		{
			Speed = 0f;
			MaxForce = 0.1f;
			MaxSpeed = 1f;
		}

		public Vector3 Position
		{
			get { return body != null ? body.position : transform != null ? transform.position : position; }
			set
			{
				if (body != null)
				{
					body.position = value;
				}
				else if (transform != null)
				{
					transform.position = value;
				}
				else
				{
					position = value;
				}
			}
		}

		public Vector3 Velocity
		{
			get { return forward * Speed; }
		}

		Vector3 Side
		{
			get { return Vector3.Cross(Vector3.up, forward).normalized; }
		}

		Vector3 steerForSeek(Vector3 target)
		{
			return (target - Position).normalized * MaxSpeed - Velocity;
		}

		// Seeks where the quarry will be, looking ahead at most maxPredictionTime.
		public Vector3 steerForPursuit(SimpleVehicle quarry, float maxPredictionTime)
		{
			float distance = Vector3.Distance(Position, quarry.Position);
			float time = Speed > 0f ? Mathf.Min(distance / Speed, maxPredictionTime) : maxPredictionTime;
			return steerForSeek(quarry.Position + quarry.Velocity * time);
		}

		// A random walk of the heading, steered sideways (and up and down when it moves vertically).
		public Vector3 steerForWander(float elapsedTime)
		{
			float rate = elapsedTime * 12f;
			wanderSide = Mathf.Clamp(wanderSide + Random.Range(-rate, rate), -1f, 1f);
			wanderUp = Mathf.Clamp(wanderUp + Random.Range(-rate, rate), -1f, 1f);
			Vector3 steer = forward + Side * wanderSide;
			if (MovesVertically)
			{
				steer += Vector3.up * wanderUp;
			}
			return steer * MaxForce;
		}

		// Steers away from the nearest obstacle in the path of the next minTimeToCollision seconds;
		// exactly zero when nothing is in the way.
		public Vector3 steerToAvoidObstacles(float minTimeToCollision, List<Collider> obstacles)
		{
			float reach = Mathf.Max(Speed, 1f) * minTimeToCollision;
			float nearest = float.MaxValue;
			Vector3 steer = Vector3.zero;
			foreach (Collider obstacle in obstacles)
			{
				Vector3 extents = obstacle.bounds.extents;
				Vector3 offset = obstacle.bounds.center - Position;
				float ahead = Vector3.Dot(offset, forward);
				float lateral = Vector3.Dot(offset, Side);
				float radius = Mathf.Max(extents.x, extents.z) + Radius;
				if (ahead > 0f && ahead < reach + radius && Mathf.Abs(lateral) < radius && ahead < nearest)
				{
					nearest = ahead;
					steer = Side * (lateral > 0f ? -MaxForce : MaxForce);
				}
			}
			return steer;
		}

		public void applySteeringForce(Vector3 force, float elapsedTime)
		{
			if (!MovesVertically)
			{
				force.y = 0f;
			}
			if (force.magnitude > MaxForce)
			{
				force = force.normalized * MaxForce;
			}
			Vector3 velocity = Velocity + force / Mass * elapsedTime;
			if (!MovesVertically)
			{
				velocity.y = 0f;
			}
			if (velocity.magnitude > MaxSpeed)
			{
				velocity = velocity.normalized * MaxSpeed;
			}
			Speed = velocity.magnitude;
			if (Speed > 0f)
			{
				forward = velocity / Speed;
			}
			Position += velocity * elapsedTime;
		}
	}
}
