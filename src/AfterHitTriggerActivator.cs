/*
 * When a Player-tagged collider enters, fires every AfterHitTrigger on this object and can then
 * destroy itself. When triggered externally, it enables its Hint.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/A/After Hit Trigger Activator")]
public class AfterHitTriggerActivator : MonoBehaviour {
	public		Hint			MyHint;
	public		bool			DestroyAfterTrigger;

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Component[] Triggers		= GetComponents(typeof(AfterHitTrigger));
			if(Triggers != null)
			{
				foreach(AfterHitTrigger T in Triggers)
				{
					T.Fire(this.gameObject);
				}
			}
			
			// Destruction comes after the triggers, so they still receive this object as sender.
			if(DestroyAfterTrigger)
				DestroyObject(this.gameObject);
		}
	}
	
	// Este método cuando el trigger externo actúa sobre nosotros
	public void OnExternalTrigger(BlancoTriggerExternoInfo info)
	{
		// MOSTRAR HINTS
		if(MyHint != null)
			MyHint.enabled			= true;
	}
}
