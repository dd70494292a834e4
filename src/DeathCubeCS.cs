using UnityEngine;

[AddComponentMenu("Mibelio/D/Death Cube C#")]
public class DeathCubeCS : MonoBehaviour {
	
	[HideInInspector]
	public CAventura Aventura = null;
	
	public void Start() {
		
		Aventura = FindObjectOfType(typeof(CAventura)) as CAventura;
	}


    // actualiza el sistema ( que se dente en un determinado lugar )
    private void OnTriggerEnter ( Collider other ) {
		// Any collider tagged "Player" entering marks the player dead through the adventure.
		if (other.tag == "Player") {
			Aventura.SetPlayerDeadActive( true );
		}
	}
}
