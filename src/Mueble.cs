/*
 * Breakable prop that loses one unit of Energy per OnHit. At zero or below it spawns the broken
 * replacement and an optional coin, fires every AfterHitTrigger on the object, broadcasts
 * OnBeforeDestroy and destroys itself; otherwise it shows and shrinks an energy bar.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/M/Mueble Breakable C#")]
public class Mueble : MonoBehaviour {
	
	[HideInInspector]
	public CAventura Aventura;
	
	public GameObject BreakableTemplate;

	public GameObject EnergyBillboard;
	public GameObject EnergyMaxBillboard;
	/// <summary>
	/// Full width of the max-energy bar, read in Start. It stays 0 when no max billboard is set,
	/// which turns bar scaling off.
	/// </summary>
	float MaxEnergyWidth;

	public bool GiveCoin=true;
	
	public float Energy=1;
	public float MaxEnergy=1;
	
	// Use this for initialization
	public void Start () {
		Aventura= Utilidades.GetAventura();
		if(EnergyMaxBillboard!=null)
		{
			MaxEnergyWidth=EnergyMaxBillboard.transform.localScale.x;
		}
		
	}
	
	public void OnHit(BulletHitInfo rayAndHit)
	{    
		Energy--;
		if(Energy<=0)
		{
			if(BreakableTemplate!=null)
			{
				Instantiate(BreakableTemplate,transform.position,transform.rotation);
			}

			if(GiveCoin)
			{
			    // The coin spawns at the transform position plus twice the rigidbody's
			    // centerOfMass, or with no offset when there is no rigidbody.
			    Vector3 offset=Vector3.zero;
			    if(rigidbody!=null)
			    {
			    	offset=rigidbody.centerOfMass*2;
			    }
				Instantiate(Aventura.CoinTemplate,transform.position+ offset ,transform.rotation);
			}
			
		    //look for a trigger script attached to this game object
		    Component[] eventFirers=gameObject.GetComponents(typeof(AfterHitTrigger));
		    if(eventFirers!=null)
		    {
		        foreach(AfterHitTrigger firer in eventFirers)
		        {
		            firer.Fire(gameObject);// send the destruted object as param
		        }
		    }
			
	        //inform other components of the object death
	        SendMessage("OnBeforeDestroy",SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);		
		}
		else
		{
	        if((EnergyMaxBillboard!=null)&&(!EnergyMaxBillboard.renderer.enabled))
	        {
	            EnergyMaxBillboard.renderer.enabled=true;
	        }
	        
	        if(EnergyBillboard!=null)
	        {
	        	if(!EnergyBillboard.renderer.enabled)
	        	{
		            EnergyBillboard.renderer.enabled=true;
	                
	        	} 
	        	if(MaxEnergyWidth!=0)
	        	{
			        // Bar width is the energy fraction of the full width. For example, MaxEnergy 4
			        // after one hit leaves Energy 3, so f is 0.75 and the bar is 0.75 of
			        // MaxEnergyWidth.
			        float f=Energy/MaxEnergy;
			        
			        EnergyBillboard.transform.localScale=new Vector3(f*MaxEnergyWidth,EnergyBillboard.transform.localScale.y,EnergyBillboard.transform.localScale.z);
	        	}
	        }
		}
	}	
}
