/*
 * Forwards a hit to ObjectToTrigger as an OnExternalTrigger message. With no HitCounter every hit
 * forwards; with one, each hit adds to the shared count.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/A/After Hit Trigger C#")]
public class AfterHitTrigger : MonoBehaviour {
	public				GameObject				ObjectToTrigger;
	public				TargetCounter			HitCounter;

	// Un trigger dispara sólo cuando recibe X hits
	public void Fire(GameObject Sender)
	{
		bool ShouldFireTrigger							= false;		
		if(HitCounter != null)
		{
			HitCounter.CurrentQuantity					+= 1;			
			// Equality means it forwards once only. With a target of 3 it fires on the third hit
			// but not the fourth.
			if(HitCounter.CurrentQuantity == HitCounter.TargetQuantity)
			{
				ShouldFireTrigger						= true;
			}
		}
		else
			ShouldFireTrigger							= true;
		
		if(ShouldFireTrigger && ObjectToTrigger != null)
			ObjectToTrigger.SendMessage("OnExternalTrigger", new BlancoTriggerExternoInfo(this.gameObject), SendMessageOptions.DontRequireReceiver);
	}
}
