/*
 * Handles a projectile touching a trigger collider. It first screens out contacts that cannot
 * count: a bullet with no shooter, a collider with the shooter's own tag, or a collider on the
 * Ignore Raycast layer. Any other contact spawns the impact effect for the weapon at the bullet's
 * position, using templates from the adventure object that Start looks up. It then sends OnHit to
 * targets with a damageable tag and destroys the bullet. weaponId, damageQty and shooter are
 * hidden from the inspector and must be set before the first contact.
 */
using UnityEngine;

[AddComponentMenu("Quorin/B/Bullet Collision Monitor C#")]
public class BulletCollisionMonitorCS : MonoBehaviour {
	
	/// <summary>
	/// Cast to WeaponEnum to choose the impact effect, and also passed on unchanged inside the hit
	/// info.
	/// </summary>
	[HideInInspector]
	public int weaponId;
	[HideInInspector]
	public float damageQty;
	[HideInInspector]
	public GameObject shooter;
	
    [HideInInspector]
	public CAventura Aventura;

	/// <summary>
	/// Holds the effect instance spawned by the latest hit; nothing here ever destroys it.
	/// </summary>
	private GameObject BulletEnding;
	
	public void Start()
	{
		Aventura = Utilidades.GetAventura();
	}
	 
	void OnTriggerEnter ( Collider other  ){
		// Without a shooter there is no team to compare, so the bullet is removed with no effect
		// and no damage.
		if( shooter == null){
			//Bullet inválida
			Destroy( gameObject);
			return;
		}
		
		// A matching tag means the same team; the return leaves the bullet alive, so it flies on
		// through its allies.
		if( other.tag==shooter.tag){
			//proyectil y objetivo serán del mismo equipo
			return;
		}
        // Colliders on this layer are passed through as well, without effect or damage.
        if (other.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
        {
            return;
        }

        // The effect spawns for every contact that gets past the filters, even targets that take
        // no damage below, such as an untagged wall.
        if( Aventura !=null ){
            switch ((WeaponEnum)weaponId)
            {
                case WeaponEnum.Viento:
                    BulletEnding = Instantiate(Aventura.VientoEndingTemplate) as GameObject;
                    break;
                case WeaponEnum.Fuego:
                    BulletEnding = Instantiate(Aventura.FuegoEndingTemplate) as GameObject;
                    break;
                case WeaponEnum.Trueno:
                    BulletEnding = Instantiate(Aventura.TruenoEndingTemplate) as GameObject;
                    break;
                case WeaponEnum.Boss1Wave:
                    BulletEnding = Instantiate(Aventura.WaveEndingTemplate) as GameObject;
                    break;
                case WeaponEnum.Boss1AirBomb:
                    BulletEnding = Instantiate(Aventura.AirBombEndingTemplate) as GameObject;
                    break;
                case WeaponEnum.Boss1FireLine:
                    BulletEnding = Instantiate(Aventura.FireLineEndingTemplate) as GameObject;
                    break;
                // A weapon with no ending template gets no effect, and the position step is
                // skipped.
                default:
                    BulletEnding = null;
                    break;
            }
            if (BulletEnding !=null)
                BulletEnding.transform.position = (transform.position);
        }
        // Only these three shooter teams deal damage, but a bullet from any other team is still
        // destroyed at the end.
        switch (shooter.tag)
        {
            case "Enemigo":
            case "Player":
            case "Boss":
                switch (other.tag)
                {
                    case "Enemigo":
                    case "Player":
                    case "Boss":
                    case "Mueble":
                    case "Flamable":
                    case "Electrocutable":
                        // DontRequireReceiver lets a tagged target without an OnHit method ignore
                        // the hit. The ray from the bullet's position along its forward axis
                        // carries the direction of the hit.
                        other.SendMessage(
                            "OnHit",
                            new BulletHitInfo(shooter, weaponId, damageQty, new Ray(transform.position, transform.forward)),
                            SendMessageOptions.DontRequireReceiver);
                        break;
                    default:
                        //object's not damageable
                        break;
                }//switch-other.tag
                break;
            default:
                //Bullet team not has an enemy team
                break;
        }//switch shooter.tag
        // Every path past the filters reaches this line, so a bullet lands at most one hit.
        Destroy(gameObject);
	}
}
