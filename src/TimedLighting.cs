/*
 * Alternates a light between an off phase of ChangeInterval1 and an on phase of ChangeInterval2
 * seconds, and over each phase lerps its local position from SourcePosition to TargetPosition.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/Timed Lighting C#")]
public class TimedLighting : MonoBehaviour  {
	public Light LuzResaltadora;
	public float ChangeInterval1=3.0f;
	public float ChangeInterval2=0.5f;
	float Timer=0;
	float Timeout=1;

	public Vector3 SourcePosition=new Vector3(0,0,0);
	public Vector3 TargetPosition=new Vector3(0,0,0);
	Vector3 CurrentPosition;
	int CurrentInterval=1;
	void Start()
	{
		LuzResaltadora.transform.localPosition=SourcePosition;
	}
	void FixedUpdate () {
		// The frame that switches phases skips the position update, and the first switch, to the
		// lit phase, comes after Timeout's starting value of 1 s.
		if (Timer>Timeout)
		{
			if (CurrentInterval==1)
			{
				ChangeTo2();
			} else
			{
				ChangeTo1();
			}
		} else
		{
			// Timer / Timeout runs from 0 to 1, so halfway through a 0.5 s phase the light sits at
			// the midpoint.
			CurrentPosition=Vector3.Lerp (SourcePosition, TargetPosition, Timer/Timeout);
			LuzResaltadora.transform.localPosition=CurrentPosition;
		}
		Timer+=Time.deltaTime;		
	}

	
	public void ChangeTo1()
	{
		LuzResaltadora.enabled = false;
		CurrentInterval=1;
		Timer=0;
		Timeout=ChangeInterval1;
	}
	public void ChangeTo2()
	{
		LuzResaltadora.transform.localPosition=SourcePosition;
		LuzResaltadora.enabled=true;
		CurrentInterval=2;
		Timer=0;
		Timeout=ChangeInterval2;
	}
}
