/*
 * When something enters the trigger, plays the AlSueloAudio clip twice, at volumes 1 and 0.5, for
 * objects tagged WorldSpawn, or the HuesosQuebrados clip at 0.4 for anything else. It then spawns
 * a copy of FireLineEndingTemplate at the point on the other collider's bounds closest to this
 * object.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/E/Enemy Boss Muerto AI C#")]
public class EnemyBossMuertoAI : MonoBehaviour {
	public AudioSource AlSueloAudio;
	public AudioSource HuesosQuebrados;

	GameObject BulletEnding;

	void OnTriggerEnter (Collider other) {
		if (other.tag == "WorldSpawn") {
			AudioSource.PlayClipAtPoint(AlSueloAudio.clip, transform.position, 1);
			AudioSource.PlayClipAtPoint(AlSueloAudio.clip, transform.position, 0.5f);
		} else {
			AudioSource.PlayClipAtPoint(HuesosQuebrados.clip, transform.position, 0.4f);
		}
		// Instantiate a fireline ending
		CAventura Aventura = FindObjectOfType(typeof(CAventura)) as CAventura;
		BulletEnding = Instantiate(Aventura.FireLineEndingTemplate) as GameObject;
		if (BulletEnding != null) {
			BulletEnding.transform.position = other.collider.ClosestPointOnBounds(transform.position);
		}
	}
}
