/*
 * Steps this object through Positions, one entry per external trigger, starting from
 * CurrentPositionIndex in Start; stepping past the last entry destroys the object.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/N/Navigation Arrow Relocator")]
public class NavigationArrowRelocator : MonoBehaviour {
	
	public Vector3[] Positions;

	public int CurrentPositionIndex;
		// Use this for initialization
	public void Start () {
		
		if(Positions!=null)
		{
			transform.position=Positions[CurrentPositionIndex];
		}
	}
	
	public void OnExternalTrigger(BlancoTriggerExternoInfo info)
	{
		if(Positions!=null)
		{
			CurrentPositionIndex++;
			if(CurrentPositionIndex>=Positions.Length)
			{
				DestroyObject(gameObject);
			}
			else
			{
				transform.position=Positions[CurrentPositionIndex];
			}
		}
	}
}
