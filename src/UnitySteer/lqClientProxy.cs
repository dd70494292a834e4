using System.Collections;
using UnityEngine;

namespace UnitySteer
{
	/// <summary>
	/// Class that Binner uses to keep track of clients.
	/// </summary>
	public class lqClientProxy
	{
		public lqBin bin;
		public System.Object clientObject;
		public float x;
		public float y;
		public float z;

		/// <summary>
		/// Coordinates start at zero, and bin stays null until set elsewhere.
		/// </summary>
		public lqClientProxy(System.Object tClientObject)
		{
			clientObject = tClientObject;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
	}
	
	/// <summary>
	/// Class that Binner uses to know about its bins.
	/// </summary>
	/// <remarks>
	/// It's addded to this folder because it needs that UnityEngine Vector3...
	/// </remarks>
	public class lqBin
	{
		public ArrayList clientList;
		public Vector3 center;
	
		/// <summary>
		/// Each bin starts with an empty client list, never null.
		/// </summary>
		public lqBin(Vector3 binCenter)
		{
			clientList = new ArrayList();
			center = binCenter;
		}
	}
}
