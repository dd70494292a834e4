/*
 * Makes a collider tagged "Player" a child of this object while it is inside the trigger, so it
 * moves with the platform, and detaches it on exit. Entry can also start a delayed animation and a
 * sound, and can save the local scale and rotation that exit restores.
 */
using UnityEngine;

[AddComponentMenu("Alex/M/Moving Platform Trigger")]
public class MovingPlatformTrigger : MonoBehaviour {

	public 	bool     ResetTransformOnExit = false;
	public  bool     PlayAnimationOnEnter = false;
	public string    EnterAnimation       = string.Empty;
	public float     EnterAnimationDelay  = 0f;
	public bool      PlaySoundOnEnter     = false;
	public bool      VerticalPlatform     = false;
	
	public  Vector3     OldScale         = Vector3.zero;
	public  Quaternion  OldRotation      = Quaternion.identity;
	
	void OnTriggerEnter(Collider t)
	{
		if ( t.gameObject.tag == "Player")
		{
			if ( PlayAnimationOnEnter )
				Invoke("PlayOnEnterAnimation", EnterAnimationDelay);
			
			if ( (audio != null) && (PlaySoundOnEnter) )
				audio.Play();
			
			// Only a new entry saves the transform, so a repeated enter cannot overwrite the saved
			// values.
			if ( t.gameObject.transform.parent != this.transform )
			{			
				if ( ResetTransformOnExit )
				{
					OldScale = t.gameObject.transform.localScale;
					OldRotation = t.gameObject.transform.localRotation;
				}
				
				t.gameObject.transform.parent = this.transform;
			}
		}
	}

	void PlayOnEnterAnimation()
	{		
		// An empty name plays the default clip instead.
		if (EnterAnimation != string.Empty)
			animation.CrossFade(EnterAnimation);
		else
			animation.Play();
	}
	
	void OnTriggerExit(Collider t)
	{
		if ( t.gameObject.tag == "Player" )
		{
			// Detaching first means the restored values apply with no parent.
			t.transform.parent = null;
			
			if (ResetTransformOnExit)
			{
				t.gameObject.transform.localScale    = OldScale;
				t.gameObject.transform.localRotation = OldRotation;
			}
		}
	}
}
