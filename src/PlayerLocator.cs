/*
 * At Start, moves the player to the position and rotation of the object tagged PlayerSpawn and
 * resets its move direction to the new facing; both objects must exist.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/P/Player Locator")]
public class PlayerLocator : MonoBehaviour {

	
	// Use this for initialization
	public void Start () {
		GameObject oSpawner=GameObject.FindGameObjectWithTag("PlayerSpawn");
		GameObject oPlayer=Utilidades.GetPlayer();	
		TPSPlayerCharacterCS playerCS=oPlayer.GetComponent(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
		oPlayer.transform.position = oSpawner.transform.position;
		oPlayer.transform.rotation=oSpawner.transform.rotation;
		playerCS.JakAndDexterData.moveDirection = oPlayer.transform.forward;
	}
}
