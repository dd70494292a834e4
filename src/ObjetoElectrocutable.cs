/*
 * Prop that reacts only to the Trueno weapon. It spawns four lightning bolts toward WorldSpawn
 * geometry, one tileable bolt per segment of each linked line renderer and an optional single
 * coin, then propagates to the next line nodes and fires AfterHitTrigger components. Other weapons
 * only post a wrong-spell message. Cleanup runs in two timed stages: OnDelete stops particle
 * emission after DestroyDelay, and OnDelete2 destroys the bolts and restores the tag another
 * DestroyDelay later.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/O/Objeto Electrocutable")]
public class ObjetoElectrocutable : MonoBehaviour {
	
	public GameObject RayoTemplate;
	public GameObject RayoTileableTemplate;
	public AccessibleLineRenderer[] LineasDeCorriente;
	public float PropagationDelay;
	
	/// <summary>
	/// Has five slots, but OnHit fills only indices 0 to 3, and cleanup skips null entries.
	/// </summary>
	private GameObject[] RayoInstance;
	private GameObject[] RayosTileables;
	/// <summary>
	/// Holds the tag from before the effect so that OnDelete2 can restore it.
	/// </summary>
	private string oldTag;
	
	public bool GiveCoin=true;
	public float DestroyDelay=5.0f;
	
	public void OnHit(BulletHitInfo rayAndHit)
	{
		if(rayAndHit.weaponId==(int)WeaponEnum.Trueno)//Assume 2 = spell electrico
		{
			// Raycasts only hit colliders on the WorldSpawn layer.
			LayerMask mask=1 << LayerMask.NameToLayer("WorldSpawn");
			
			
			oldTag=tag;
			// The tag stays "Untagged" from the hit until OnDelete2 runs.
			tag="Untagged";
			
			RayoInstance =new GameObject[5];
			Vector3 auxPosition=transform.position;
			// Each bolt aims at a point 10 units below and 10 out on x and z; the four sign
			// combinations cover the four diagonals beneath the prop.
			auxPosition.x-=10;
			auxPosition.y-=10;
			auxPosition.z-=10;
			RayoInstance[0] = Instantiate(RayoTemplate,transform.position,Quaternion.identity) as GameObject;
			RayoInstance[0].transform.LookAt(auxPosition);
			Ray ray1=new Ray(transform.position,RayoInstance[0].transform.forward);
			RaycastHit hit;
			// If the ray finds geometry within 1000 units, the bolt's target moves to the hit
			// point; otherwise the target is left as instantiated.
			if (Physics.Raycast (ray1, out hit,1000,mask)) 
			{
				LightningBolt2 bolt=RayoInstance[0].GetComponent(typeof(LightningBolt2)) as LightningBolt2;  	    		
				bolt.target.position=hit.point;
			}

			auxPosition=transform.position;
			auxPosition.x+=10;
			auxPosition.y-=10;
			auxPosition.z-=10;
			RayoInstance[1] = Instantiate(RayoTemplate,transform.position,Quaternion.identity) as GameObject;
			RayoInstance[1].transform.LookAt(auxPosition);
			ray1=new Ray(transform.position,RayoInstance[1].transform.forward);
			if (Physics.Raycast (ray1, out hit,1000,mask)) 
			{
				LightningBolt2 bolt=RayoInstance[1].GetComponent(typeof(LightningBolt2)) as LightningBolt2;  	    		
				bolt.target.position=hit.point;
			}

			auxPosition=transform.position;
			auxPosition.x-=10;
			auxPosition.y-=10;
			auxPosition.z+=10;
			RayoInstance[2] = Instantiate(RayoTemplate,transform.position,Quaternion.identity) as GameObject;
			RayoInstance[2].transform.LookAt(auxPosition);
			ray1=new Ray(transform.position,RayoInstance[2].transform.forward);
			if (Physics.Raycast (ray1, out hit,1000,mask)) 
			{
				LightningBolt2 bolt=RayoInstance[2].GetComponent(typeof(LightningBolt2)) as LightningBolt2;  	    		
				bolt.target.position=hit.point;
			}

			auxPosition=transform.position;
			auxPosition.x+=10;
			auxPosition.y-=10;
			auxPosition.z+=10;
			RayoInstance[3] = Instantiate(RayoTemplate,transform.position,Quaternion.identity) as GameObject;
			RayoInstance[3].transform.LookAt(auxPosition);
			ray1=new Ray(transform.position,RayoInstance[3].transform.forward);
			if (Physics.Raycast (ray1, out hit,1000,mask)) 
			{
				LightningBolt2 bolt=RayoInstance[3].GetComponent(typeof(LightningBolt2)) as LightningBolt2;  	    		
				bolt.target.position=hit.point;
			}
			
			if(audio!=null)
			{
    	        audio.Play();
			}			

			// The array is sized by total points, but a line with n points yields n-1 segments, so
			// trailing slots stay null and OnDelete2 skips them.
			int efectosTotales=0;
			foreach(AccessibleLineRenderer lineRenderer in LineasDeCorriente)
			{
				 efectosTotales+=lineRenderer.Positions.Length;
			}
			RayosTileables= new GameObject[efectosTotales];
			int currentEffect=0;
			foreach(AccessibleLineRenderer lineRenderer in LineasDeCorriente)
			{
			   for(int x=1;x<lineRenderer.Positions.Length;x++)
			   {
				// Each segment bolt starts at point x-1 and targets point x, both converted from
				// the line renderer's local space to world space.
				RayosTileables[currentEffect] = Instantiate(RayoTileableTemplate,lineRenderer.transform.TransformPoint(lineRenderer.Positions[x-1]),transform.rotation ) as GameObject;	
				LightningBolt2 bolt=RayosTileables[currentEffect].GetComponent(typeof(LightningBolt2)) as LightningBolt2;  	    		
				bolt.target.position=lineRenderer.transform.TransformPoint(lineRenderer.Positions[x]);
				currentEffect++;
			   }			  
			}
			
		    if(GiveCoin)
		    {
		        Vector3 offset=Vector3.zero;
		        if(rigidbody!=null)
		        {
		        	offset=rigidbody.centerOfMass*2;
		        }
		        Instantiate(Utilidades.GetAventura().CoinTemplate,transform.position + offset, transform.rotation);
		        // One coin per prop: later hits give none.
		        GiveCoin=false;
		    }
			
			// With DestroyDelay 5, emitters stop at 5 s and OnDelete2 destroys the bolts at 10 s.
			Invoke("OnDelete",DestroyDelay);
			// A zero delay propagates within this call; any other value defers OnPropagate by that
			// many seconds.
			if(PropagationDelay==0)
			{
				OnPropagate();
			}
			else
			{
				Invoke("OnPropagate",PropagationDelay);
			}
				
		}
		else
		{
			Utilidades.PostFadeingText(Utilidades.GetAventura().TEXT_WRONG_SPELL.Replace("%",Utilidades.GetAventura().TEXT_TRUENO));
		}
	}
	
	public void OnPropagate()
	{
		foreach(AccessibleLineRenderer lr in LineasDeCorriente)
		{
			if(lr.NextNodes.Length>0)
			{
				foreach(AccessibleLineRenderer nextLr in lr.NextNodes)
				{
					// Each downstream node is fired with this object's PropagationDelay.
					nextLr.Fire(PropagationDelay);
				}
			}
		}
		//look for a trigger script attached to this game object
	    Component[] eventFirers=GetComponents(typeof(AfterHitTrigger));
	    if(eventFirers!=null)
	    {
	        foreach(AfterHitTrigger firer in eventFirers)
	        {
	            firer.Fire(gameObject);// send the destruted object as param
	        }
	    }		
	}

	public void OnDelete()
	{
		for(int x=0;x<RayoInstance.Length;x++)
		{
			if(RayoInstance[x]!=null)
			{
				// Emission is switched off on children and grandchildren only, so live particles
				// can fade out before OnDelete2 removes the objects.
				for(int i=0;i<RayoInstance[x].transform.childCount;i++)
				{
					GameObject child=RayoInstance[x].transform.GetChild(i).gameObject;
					ParticleEmitter emitter=child.particleEmitter;
					if(emitter!=null)
					{
						emitter.emit=false;
					}
					for(int nested=0;nested < child.transform.childCount;nested++)
					{
						emitter=child.transform.GetChild(nested).particleEmitter;
						if(emitter!=null)
						{
							emitter.emit=false;
						}				
					}
				}
		    }
		}
		Invoke("OnDelete2",DestroyDelay);	
	}
	
	public void OnDelete2()
	{
		for(int x=0;x<RayoInstance.Length;x++)
		{
			if(RayoInstance[x]!=null)
			{
		       Destroy(RayoInstance[x]);
			}
		}
		for(int x=0;x<RayosTileables.Length;x++)
		{
			if(RayosTileables[x]!=null)
			{
		       Destroy(RayosTileables[x]);
			}
		}
		
		if((audio!=null)&&(audio.isPlaying))
		{
			audio.Stop();
		}
		tag=oldTag;
	}
}
