/*
 * Returns a float named outside together with a tangent vector.
 */
using UnityEngine;

namespace UnitySteer
{
	public struct mapReturnStruct {
		public float outside;
		public Vector3 tangent;
	}
}
