/*
 * Draws a chain of bolts along a list of local points and passes the hit on to linked nodes and to
 * this object's AfterHitTrigger components. Fire spawns one bolt per segment, then calls
 * OnPropagate either at once or after PropagationDelay, and schedules OnDelete after DestroyDelay.
 * OnPropagate fires each non-null NextNodes entry with the same delay, so the chain spreads node
 * by node. OnDelete destroys the bolts, clears Conducting and fires the triggers a second time.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/A/Accessible Line Renderer")]
public	class AccessibleLineRenderer : MonoBehaviour {
	public	Vector3[]				Positions;
	public	AccessibleLineRenderer[]NextNodes;
	public	GameObject				RayoTileableTemplate;
	public	float					PropagationDelay;
	private	GameObject[]    		RayosTileables;
	public	bool					Conducting;
	public	float					DestroyDelay	= 10f;
	
	public void Fire(float PropSpeed)
	{
		PropagationDelay	= PropSpeed;
		int Conductores		= Positions.Length;

		// Reseteamos los rayos ANTES de actualizar el valor de Conducting
		// Sino no pasa ninguna vez por el if de Conducting y no se reinician los rayos
        DeleteRayos();
		
		Conducting			= true;
		// The array has one slot per point, but only Length-1 segments get a bolt. For example, 3
		// points give 2 bolts and slot 2 stays null, which DeleteRayos skips.
		RayosTileables		= new GameObject[Conductores];		
		int Index			= 0;
		for(int i = 1; i < Positions.Length; i++)
		{
			// Each bolt starts at world point i-1, and its LightningBolt2 target is moved to world
			// point i. So segment i spans two neighbouring points after the local-to-world
			// conversion.
			RayosTileables[Index]				= Instantiate(RayoTileableTemplate,
															  transform.TransformPoint(Positions[i - 1]),
															  transform.rotation) as GameObject;
			LightningBolt2 Rayo					= RayosTileables[Index].GetComponent(typeof(LightningBolt2)) as LightningBolt2;
			Rayo.target.position				= transform.TransformPoint(Positions[i]);
			Index++;
		}
		
		// With zero delay the next nodes fire in the same call, so a whole zero-delay chain lights
		// up in one frame.
		if(PropagationDelay == 0.0f)
			OnPropagate();
		else
			Invoke("OnPropagate", PropagationDelay);
		
		Invoke("OnDelete", DestroyDelay);
	}

    public void OnPropagate()
    {
	    // Invocamos la siguiente
	    if(NextNodes.Length > 0)
	    {
		    foreach(AccessibleLineRenderer T in NextNodes)
		    {
			    if(T != null)
				    T.Fire(PropagationDelay);
		    }
	    }
		
		// Invocamos los triggers adjuntos
		Component[] Triggers = GetComponents(typeof(AfterHitTrigger));
		if(Triggers != null)
	    {
		    foreach(AfterHitTrigger T in Triggers)
		    {
			    T.Fire(this.gameObject);
		    }
	    }
		
		Conducting		= true;
    }
	
	private void DeleteRayos()
	{
		if(RayosTileables != null)
		{
			for(int i = 0; i < RayosTileables.Length; i++)
			{
				if(RayosTileables[i] != null)
					Destroy(RayosTileables[i]);
			}
		}
	}
	
	public void OnDelete()
	{
		DeleteRayos();
		
		Conducting		= false;
		
		Component[] Triggers = GetComponents(typeof(AfterHitTrigger));
		if(Triggers != null)
	    {
		    foreach(AfterHitTrigger T in Triggers)
		    {
			    T.Fire(this.gameObject);
		    }
	    }
	}
}
