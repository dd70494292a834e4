/*
 * Destroys its GameObject after timeOut seconds, detaching children first when detachChildren is
 * set. The timer starts in Awake only if AutoStart is set; otherwise it starts when SetTimeout is
 * called.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/Timed Object Destructor 2 (with autostart option disabled)")]
public class TimedObjectDestructor2 : MonoBehaviour {

	public bool detachChildren = false;
	public float timeOut = 1.0f;
	public bool AutoStart = false;
	
	public void SetTimeout(float seconds) {
		timeOut = seconds;
		// Each call schedules another DestroyNow and leaves earlier ones scheduled.
		Invoke("DestroyNow", timeOut);
	}
	
	public void Awake() {
		if (AutoStart)
		{
			Invoke("DestroyNow", timeOut);
		}
	}

	public void DestroyNow(){
		if(detachChildren){
			transform.DetachChildren();
		}
        DestroyObject(gameObject);
   }  
}
