/*
 * On an external trigger message, plays the first Animation on this object or its children, plus
 * its AudioSource if one exists.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/B/Blanco Trigger Externo C#")]
public class BlancoTriggerExterno : MonoBehaviour
{
	public BlancoTriggerExterno()
	{
	}

	public void OnExternalTrigger(BlancoTriggerExternoInfo info)
	{
		Animation anim = GetComponentInChildren(typeof(Animation)) as Animation;
		anim.Play();
		
		if(audio != null)
			audio.Play();
	}
}
