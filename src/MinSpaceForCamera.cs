using UnityEngine;

/// <summary>
/// Avoid player to move too close from the walls
/// </summary>
[AddComponentMenu("Studio/M/Min Space For Camera Monitor")]
public class MinSpaceForCamera : MonoBehaviour 
{
	/// <summary>
	/// Contact with WorldSpawn halves velocity on each entry; kinematic or missing bodies are
	/// skipped.
	/// </summary>
	void OnTriggerEnter (Collider other) 
    {
        if (other.tag == "WorldSpawn")
        {
            Rigidbody rb = rigidbody;
            if (rb == null || rb.isKinematic) return;
            rb.velocity *= 0.5f;
        }
	}
}
