/*
 * Spins the object about the enabled axes at Speed degrees per second, rewriting its whole Euler
 * rotation each frame; for example, 500 over a 0.02 s frame adds 10 degrees. A timeout from
 * SetTimeout, or from Awake when AutoStart is set, removes only this component and leaves the
 * object at its last angle.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/R/Rotator")]
public class Rotator : MonoBehaviour 
{
	public bool RotateX;
	public bool RotateZ;
	public float Speed=500;
	public bool RotateY=true;
	public float timeOut;
	public bool AutoStart;
	Vector3 RotationAngles=Vector3.zero;
	
	// Use this for initialization
	private void Start () 
	{
		RotationAngles=transform.rotation.eulerAngles;
	}

	// Update is called once per frame
	private void Update () 
	{

		if(RotateX)
		{
			RotationAngles.x+=Speed*Time.deltaTime;
		}
		if(RotateY)
		{
			RotationAngles.y+=Speed*Time.deltaTime;
		}
		if(RotateZ)
		{
			RotationAngles.z+=Speed*Time.deltaTime;
		}
		transform.eulerAngles=RotationAngles;
	}
	
	public void SetTimeout(float seconds)
	{
		timeOut=seconds;
		Invoke("DestroyNow",timeOut);
	}
	
	public void Awake()
	{
		if(AutoStart &&(timeOut > 0))
		{
			Invoke("DestroyNow",timeOut);
		}		
	}
	
	public void DestroyNow()
	{
		DestroyObject(this);
	}
}
