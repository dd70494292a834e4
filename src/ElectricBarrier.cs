using UnityEngine;

// se tiene que poner solo la primera de las clases, para asegurar el codigo
[AddComponentMenu("Mibelio/E/Electric Barrier")]
public class ElectricBarrier : MonoBehaviour  {


	public float StartDelay = 0;
	public float ChangeInterval = 3;
	public Collider ElectroshockZone;
	public Transform RayFrom;
	public Transform RayTo;

	
	public GameObject RayoTemplate;
	private GameObject[] RayoInstance;
	
	void OnTriggerEnter(Collider other) {
		OnTrigger(other);
	}

	// invocada porque hay que llamarla directo desde un machado...
	public void OnTrigger(Collider other) {

		
		
		if (other.tag == "Player" || other.tag == "Enemigo" ) {
				
				// se le envia que recibio un rayo ( shockeando )
				other.SendMessage("OnHit", new BulletHitInfo(gameObject, -1, 1.0f, new Ray( this.transform.position, this.transform.forward  ) ), SendMessageOptions.DontRequireReceiver);
				
                // posarse sobre el arma en el aire
                Vector3 impactForce = Vector3.zero;
				
                float forceVal = 8f;
				// se le aumenta la posicion en -dirDelDisparo de manera que haga el efecto de que lo lanzo a la old
	            CharacterController cc = other.GetComponent(typeof(CharacterController)) as CharacterController;
	            if (cc != null)
	            {
	                // Pushes the target 8 units opposite to its horizontal motion, or backward
	                // from its facing when it stands still.
	                impactForce = new Vector3(cc.velocity.x, 0, cc.velocity.z);
	                if (impactForce == Vector3.zero)
	                    impactForce = other.transform.forward;
				
	                cc.Move(-impactForce.normalized * forceVal);		
	            }
	            else
	            {
	                Rigidbody body = other.attachedRigidbody;
	                impactForce = new Vector3(body.velocity.x, 0, body.velocity.z);
	                body.velocity = -impactForce.normalized * forceVal;
	            }
			
				// agregar al player el componente electroshock, este componente igual se auto destruye
				PortableElectroShock paralizador = other.gameObject.AddComponent(typeof(PortableElectroShock)) as PortableElectroShock;
				// Adds a shock component lasting 3, using the barrier's ray template and audio
				// clip.
				paralizador.Init( 3, RayoTemplate, audio != null ? audio.clip : null );
				
				
				Component[] TriggersAfter = GetComponents(typeof(AfterHitTrigger));
				if(TriggersAfter != null)
				{
					foreach(AfterHitTrigger trigger in TriggersAfter)
					{
						trigger.Fire(gameObject);	
					}
				}
			}
	}
	

		
	
	
    void Start()
    {
		// Toggles the zone every ChangeInterval seconds after StartDelay.
		InvokeRepeating("AlternarEstado", StartDelay, ChangeInterval);
	}
	

	public void AlternarEstado() 
	{
		// alterna estado ( activado o desactivado ) apagando o prendido los nodos y su ElectroshockZone
		ElectroshockZone.gameObject.active = !ElectroshockZone.gameObject.active;

		// si esta activado ponse visible efectos especiales
		if ( ElectroshockZone.gameObject.active ) 
		{
			// Three bolts are spaced 10 units apart vertically, centred on the From and To points:
			// heights -10, 0 and +10.
			RayoInstance = new GameObject[3];
			
			// tiene 3 para achuntarle al durce a costa del rendimiento, 
			Vector3 ClonedFrom = RayFrom.position;
			Vector3 ClonedTo = RayTo.position;
			
			// nunca va a ser el mismo pero igual lo dejamos... :D :S
			float distance = 10;
			ClonedFrom.y -= distance;
			ClonedTo.y -= distance;
			for(int i=0;i<RayoInstance.Length;i++) {
				RayoInstance[i] = Instantiate(RayoTemplate, ClonedFrom , Quaternion.identity) as GameObject;
				// luego lo separa...
		    	LightningBolt2 cloned = RayoInstance[i].GetComponent(typeof(LightningBolt2)) as LightningBolt2;
				cloned.target.position = ClonedTo;
				ClonedFrom.y += distance;
				ClonedTo.y += distance;
			}
			
			
			
			if (audio != null)
			{
	            audio.Play();
			}
			
			// ver si el player quedo por debajo... :)
			OBB ZoneOBB = new OBB( ElectroshockZone.transform, ElectroshockZone.transform.localScale );
			OBB PlayerOBB = new OBB( Utilidades.GetPlayer().transform, Utilidades.GetPlayer().collider.bounds.extents );
			if ( Utilidades.TestIntersection( ZoneOBB, PlayerOBB ) ) {
				OnTrigger( Utilidades.GetPlayer().collider );
			}
			
		} else 
		{
			
			// se apagan los efectos especiales
			if (RayoInstance != null) {
				for(int i=0;i<RayoInstance.Length; i++) {
					// Bolts are destroyed on switch off so each activation creates fresh ones.
					if (RayoInstance[i] != null) DestroyObject( RayoInstance[i]);  // obviamente se puede destruir, el lightningbolt2 no le suscribio destructores implicitos...
				}
			}
			
			if (audio != null && audio.isPlaying)
			{
                audio.Stop(); 
				
			}
		}
	}
	
}
