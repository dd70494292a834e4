using UnityEngine;

[AddComponentMenu("Mibelio/B/Bullet Air Bomb Collision Monitor C#")]
public class BulletAirBombCollisionMonitorCS : MonoBehaviour {
	[HideInInspector] public int			weaponId;
	[HideInInspector] public float			damageQty;
	[HideInInspector] public GameObject		shooter;
	[HideInInspector] public CAventura		Aventura;
	
	private			  GameObject			BulletEnding;
	
	public void Start()
	{
		// Looked up once; if none exists, no ending effect is spawned.
		Aventura		= FindObjectOfType(typeof(CAventura)) as CAventura;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		// With no shooter, contacts are ignored, and objects sharing the shooter's tag never count
		// as hits.
		if(shooter == null) return;
		if(other.tag == shooter.tag) return;
		
		// Instanciar BulletEnding
		if(Aventura != null && Aventura.AirBombEndingTemplate != null)
		{
			BulletEnding = Instantiate(Aventura.AirBombEndingTemplate) as GameObject;
			if(BulletEnding != null)
				BulletEnding.transform.position = this.transform.position;
		}
		
		// Si el jugador colisiona contra el boss y viceversa, entonces aplicar daño
		if((other.tag == "Boss" && shooter.tag == "Player") ||
		   (other.tag == "Player" && shooter.tag == "Boss"))
		{
			other.SendMessage("OnHit", new BulletHitInfo(shooter, weaponId, damageQty, new Ray(transform.position, transform.forward)), SendMessageOptions.DontRequireReceiver);
		}
		
		// Siempre destruir la bullet cuando se encuentre una colisión - este mensaje lo recibe este mismo script, debrebe tomarlo el último
		DestroyObject(this.gameObject);
	}
}
