/*
 * Swaps the renderer's material between Material1 for ChangeInterval1 and Material2 for
 * ChangeInterval2 seconds, counting time in FixedUpdate.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/Timed Material C#")]
public class TimedMaterial : MonoBehaviour 
{
	public Material Material1;
	public Material Material2;
	[HideInInspector] public int CurrentMaterial=1;
	public float Timer=0;
	float Timeout=0;
	public float ChangeInterval1=1.0f;
	public float ChangeInterval2=1.0f;
	void FixedUpdate () {
		// Because Timeout starts at 0, Material2 is applied on the second fixed step, or on the
		// first if Timer starts above 0.
		if (Timer>Timeout)
		{
			if (CurrentMaterial==1)
			{
				ChangeTo2();
			} else
			{
				ChangeTo1();
			}
		}
		Timer+=Time.deltaTime;		
	}
	
	public void ChangeTo1()
	{
		renderer.material=Material1;
		CurrentMaterial=1;
		Timer=0;
		Timeout=ChangeInterval1;
	}
	public void ChangeTo2()
	{
		renderer.material=Material2;
		CurrentMaterial=2;
		Timer=0;
		Timeout=ChangeInterval2;
	}
}
