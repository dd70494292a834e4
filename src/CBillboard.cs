/*
 * Each frame, turns the object toward the main camera, then tilts it 90 degrees on its local X.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/C/Billboard C#")]
public class CBillboard : MonoBehaviour {


	void  Update (){
		if( Camera.main!=null)
		{	transform.LookAt( Camera.main.transform );
			transform.Rotate( new Vector3( 1, 0, 0 ), 90 );
		}
	}
}
