using UnityEngine;

[AddComponentMenu("Mibelio/C/Cross Fade 2 Cameras")]
public class CrossFadeCamera : MonoBehaviour {
	
	public Camera camera1;
	public Camera camera2;
	public float fadeTime = 2; // the alpha color value times the transition seconds
	ScreenWipeCS sw;
	
	/// <summary>
	/// Adds its own screen wipe and fades at once, so the cameras and fadeTime must be set in the
	/// same frame the component is added.
	/// </summary>
	void Start() {
		sw = gameObject.AddComponent(typeof(ScreenWipeCS)) as ScreenWipeCS;
		DoFade();
	}

	
	void DoFade(){
		sw.CrossFade(camera1, camera2, fadeTime );
	}
}
