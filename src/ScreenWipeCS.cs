using UnityEngine;
using System.Collections;

/// <summary>
/// Cross fade between two cameras over a time in seconds; both render while it runs.
/// </summary>
[AddComponentMenu("Mibelio/S/Screen Wipe C#")]
public class ScreenWipeCS : MonoBehaviour
{
	// 0 shows only the first camera, 1 only the second one.
	public float FadeAlpha;

	public void CrossFade(Camera cam1, Camera cam2, float time)
	{
		StartCoroutine(DoCrossFade(cam1, cam2, time));
	}

	IEnumerator DoCrossFade(Camera cam1, Camera cam2, float time)
	{
		cam2.enabled = true;
		FadeAlpha = 0;
		while (FadeAlpha < 1 && time > 0)
		{
			yield return 0;
			FadeAlpha += Time.deltaTime / time;
		}
		FadeAlpha = 1;
		cam1.enabled = false;
	}
}
