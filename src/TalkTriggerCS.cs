/*
 * When a collider enters this trigger, asks the adventure object to check contact objectives for
 * the two names, shows the returned message as fading text when the check returns false, and turns
 * the entering object to face the trigger.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/Talk Trigger C#")]
public class TalkTriggerCS : MonoBehaviour {
	void  OnTriggerEnter ( Collider other  ){
		CAventura Aventura = (CAventura)FindObjectOfType(typeof(CAventura));
		string MessageOverride=string.Empty;
		bool ShouldBeRemoved=false;		
		if (! Aventura.ChequearObjetivosDeContacto (other.name, this.name, ref MessageOverride, ref ShouldBeRemoved) )
		{
			Utilidades.PostFadeingText (MessageOverride);			
		}
		other.transform.LookAt(this.transform.position);
	}
}
