/*
 * Init spawns one lightning bolt 20 units above this object, aimed straight down at it, and
 * targets it at the first collider hit on any layer. It then parents the bolt so it moves with the
 * object, plays the sound and schedules DestroyMe after the delay.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/P/Portable Electro Shock")]
public class PortableElectroShock : MonoBehaviour {
	
	public GameObject RayoTemplate;
	public AudioClip SoundFx;
	
	private GameObject[] RayoInstance;
	public float DestroyDelay=5.0f;

	private void Start () 
	{
	}
	
	public void Init(float destroyDelay, GameObject rayoTemplate, AudioClip soundFx)
	{
		DestroyDelay=destroyDelay;
		RayoTemplate=rayoTemplate;
		SoundFx=soundFx;
			RayoInstance =new GameObject[1];
			
			Vector3 auxPosition=transform.position;
			Vector3 target =transform.position;
			auxPosition.y+=20;
			RayoInstance[0] = Instantiate(RayoTemplate,auxPosition,Quaternion.identity) as GameObject;
			RayoInstance[0].transform.LookAt(target);
			Ray ray1=new Ray(auxPosition,RayoInstance[0].transform.forward);
			RaycastHit hit;
			if (Physics.Raycast (ray1, out hit,1000)) 
			{
				LightningBolt2 bolt=RayoInstance[0].GetComponent(typeof(LightningBolt2)) as LightningBolt2;  	    		
				bolt.target.position=hit.point;
			}

			RayoInstance[0].transform.parent=transform;
			if (SoundFx != null)
				Utilidades.PlayClipAtPoint(SoundFx,transform);

		Invoke("DestroyMe",DestroyDelay);
	}

	public void DestroyMe()
	{
		if(RayoInstance!=null)
		{
			for(int x=0;x<RayoInstance.Length;x++)
			{
				if(RayoInstance[x]!=null)
				{
					DestroyObject(RayoInstance[x]);
				}
			}
		}		
		// Removes only this component; the game object it sits on remains.
		DestroyObject(this);
	}
}
