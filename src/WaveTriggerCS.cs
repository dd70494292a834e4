/*
 * Receives Unity's trigger enter and stay callbacks, but neither callback runs any code.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/W/Wave Trigger C#")]
public class WaveTriggerCS : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {
	}
        
    void OnTriggerStay (Collider other) {
    }
}
