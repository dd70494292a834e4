/*
 * On each physics step, with even odds, toggles this object's light on or off, giving an irregular
 * flicker.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/F/Flashing Light C#")]
public class FlashingLight : MonoBehaviour
{
	public float MaxRange = 2000f;
	public float MinRange = 100f;

    /*-----------------------------------------------------------------------------------*/
	private void FixedUpdate()
	{
		if (Random.value > 0.5)
		{
				light.enabled = !light.enabled;
		}
	}
}
