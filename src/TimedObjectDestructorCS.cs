/*
 * Destroys its GameObject timeOut seconds after Awake, detaching children first when
 * detachChildren is set so that they survive.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/Timed Object Destructor C#")]
public class TimedObjectDestructorCS : MonoBehaviour {

	public bool detachChildren = false;
	public float timeOut = 1.0f;
	
	public void Awake () {
         Invoke("DestroyNow", timeOut);
	}

	public void DestroyNow(){
		if(detachChildren){
			transform.DetachChildren();
		}
        DestroyObject(gameObject);
      }
}
