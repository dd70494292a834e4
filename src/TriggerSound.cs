/*
 * Plays the clip of TheSoundToTrigger as a one-shot sound at this object's position when a trigger
 * overlap or collision begins with an object whose tag or layer name equals TagFilter.
 */
using UnityEngine;
	
[AddComponentMenu("Mibelio/T/Trigger a Sound C#")]
public class TriggerSound : MonoBehaviour {
	
	public AudioSource TheSoundToTrigger;
	public string TagFilter = "WorldSpawn";
	
	// called when the trigger is triggered
	void OnTriggerEnter (Collider other) {
		// An emptied filter is reset to "WorldSpawn" on the first contact, so it then behaves like
		// the default.
		if (TagFilter == string.Empty)
			TagFilter = "WorldSpawn";

		// NameToLayer returns -1 for an unknown layer name, so a filter that names no layer can
		// match only by tag.
		if ((other.tag == TagFilter) || (other.gameObject.layer == LayerMask.NameToLayer(TagFilter)))
		{
			// Volume is random in 0..1 and pitch is random in 0..2. The sound fades linearly
			// between 50 and 150 units.
			Utilidades.PlayClipAtPoint(TheSoundToTrigger.clip, transform.position, Random.value, 50, 150, Random.value * 2);
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (TagFilter == string.Empty)
			TagFilter = "WorldSpawn";

		if ((collision.collider.tag == TagFilter) || (collision.collider.gameObject.layer == LayerMask.NameToLayer(TagFilter)))
		{
			Utilidades.PlayClipAtPoint(TheSoundToTrigger.clip, transform.position, Random.value, 50, 150, Random.value * 2);
		}
	}
	
}
