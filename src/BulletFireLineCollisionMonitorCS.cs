/*
 * Handles trigger contacts for a fire-line projectile. It applies the same shooter, team and layer
 * filters as an ordinary bullet. It damages only Enemigo, Player or Boss targets, and only when
 * the shooter has one of those tags. It never destroys itself on contact, so it can hit every
 * collider it enters.
 */
using UnityEngine;

[AddComponentMenu("Quorin/B/Bullet Fire Line Collision Monitor C#")]
public class BulletFireLineCollisionMonitorCS : MonoBehaviour
{
    #region Unity:Parameter
    [HideInInspector]
    public int weaponId;
    [HideInInspector]
    public float damageQty;
    [HideInInspector]
    public GameObject shooter;

    [HideInInspector]
    public CAventura Aventura;
    #endregion

    #region Unity:Prefabs
    private GameObject BulletEnding;
    #endregion

    public void Start()
    {
        // Finds the adventure object by type search and does not go through Utilidades.
        Aventura = (CAventura)FindObjectOfType(typeof(CAventura));
        BulletEnding = null;
    }
     
    void OnTriggerEnter(Collider other)
    {
        // Unlike the ordinary bullet, a fire line without a shooter only ignores the contact and
        // stays in the scene.
        if (shooter == null)
        {
            //Bullet inválida
            return;
        }
        
        if (other.tag == shooter.tag)
        {
            //proyectil y objetivo serán del mismo equipo
            return;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
        {
            return;
        }
        if (BulletEnding != null)
        {
            try
            {
                BulletEnding.transform.position = (transform.position);
            } catch
            {
            }
            ParticleRenderer PR = (ParticleRenderer)BulletEnding.GetComponent(typeof(ParticleRenderer));
            PR.enabled = true;
            TimedObjectDestructorCS TOD = (TimedObjectDestructorCS)BulletEnding.AddComponent(typeof(TimedObjectDestructorCS));
            TOD.timeOut = 1.25f;
            TOD.enabled = true;
        }

        switch (shooter.tag)
        {
            case "Enemigo":
            case "Player":
            case "Boss":
                // Furniture, flammable and electrocutable tags receive nothing from a fire line.
                switch (other.tag)
                {
                    case "Enemigo":
                    case "Player":
                    case "Boss":
                        other.SendMessage(
                            "OnHit",
                            new BulletHitInfo(shooter, weaponId, damageQty, new Ray(transform.position, transform.forward)),
                            SendMessageOptions.DontRequireReceiver);
                        break;
                }
                // No Destroy follows, so the line stays alive after dealing damage.
                break;
        }
    }
}
