using UnityEngine;

[AddComponentMenu("Mibelio/O/Objeto Flamable")]
public class ObjetoFlamable : MonoBehaviour {
	
	public GameObject FlamesTemplate;
	public Vector3 FlameSpawnPosition=Vector3.zero;
	public Vector3 FlameSpawnEulerAngles=Vector3.zero;
	private GameObject FlameInstance;
    public float DestroyDelay;
    
    public bool GiveCoin=true;

	
	public void OnHit(BulletHitInfo rayAndHit)
	{
		if(rayAndHit.weaponId==(int)WeaponEnum.Fuego)//Assume 1 = spell de fuego y que este objeto reacciona unicamente a fuego
		{
			// FlameSpawnPosition is used as a world position, not as one relative to this object.
			FlameInstance = Instantiate(FlamesTemplate,FlameSpawnPosition,Quaternion.Euler(FlameSpawnEulerAngles))as GameObject;
			
			if(audio!=null)
			{
    	        audio.Play();
			}
			
		    if(GiveCoin)
		    {
			    Vector3 offset=Vector3.zero;
			    if(rigidbody!=null)
			    {
			    	offset=rigidbody.centerOfMass*2;
			    }
		        Instantiate(Utilidades.GetAventura().CoinTemplate,transform.position + offset, transform.rotation);
		    }
			// The flames appear on the hit; after DestroyDelay, emission stops and this object is
			// destroyed.
			Invoke("OnDelete",DestroyDelay);
		}
		else
		{
			Utilidades.PostFadeingText(Utilidades.GetAventura().TEXT_WRONG_SPELL.Replace("%",Utilidades.GetAventura().TEXT_FUEGO));
		}
	}
	
	public void OnDelete()
	{
		// FlameInstance is only set by a fire hit, so this relies on an earlier weapon 1 hit.
		for(int i=0;i<FlameInstance.transform.childCount;i++)
		{
			GameObject child=FlameInstance.transform.GetChild(i).gameObject;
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
		
		// Destroy takes effect at the end of the frame, so the trigger calls below still receive
		// this object. The flames go half a delay later, on their own timer, since this object's
		// invokes end with it.
		Destroy(gameObject);
		Destroy(FlameInstance,DestroyDelay/2);	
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
	
	public void OnDelete2()
	{
		Destroy(FlameInstance);
	}
}
