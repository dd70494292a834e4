/*
 * Each frame, places the camera at the target, raises it, turns its yaw by Speed times the fixed
 * timestep, then moves it along its own rotated axes so it circles the target.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/C/Camera Orbit")]
public class CameraOrbit : MonoBehaviour {
	public Transform TargetTransform;
	public float CameraXoffset = -19;
	public float CameraYoffset = 16 ;
	public float CameraZoffset = - 50;
	public float Speed = 5;
	
	Vector3 CameraAngles = Vector3.zero;

	
	void  Start (){
	CameraAngles = transform.rotation.eulerAngles;
		
	}
	
	void  Update (){
	
	transform.position = TargetTransform.position;
	transform.Translate (0, CameraYoffset, 0);
	
	CameraAngles.y += Speed * Time.fixedDeltaTime;
	transform.eulerAngles = CameraAngles;
	
	transform.Translate (CameraXoffset, 0 , CameraZoffset);
	}
}
