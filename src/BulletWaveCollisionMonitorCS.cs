using UnityEngine;

[AddComponentMenu("Quorin/B/Bullet Wave Collision Monitor C#")]
public class BulletWaveCollisionMonitorCS : MonoBehaviour {

	#region Unity:Parameter
    [HideInInspector]
    public int weaponId;
    [HideInInspector]
    public float damageQty;
    [HideInInspector]
    public GameObject shooter;

    [HideInInspector]
    public CAventura Aventura;

    public GameObject WaveMesh;
    #endregion

    #region Unity:Prefabs
    public GameObject BulletEnding;
    #endregion

    public float MaxScale = 20000f;
	public float MinScale = 1f;
	public float Speed = 0.1f;
	public float CurrentScale =1f;
	public Color GizmoColor;

    private Vector3 meshSize;
    private float actualSize, actualInner;
    private bool Triggered;
	
  public void Start()
  {
     Aventura = (CAventura)FindObjectOfType(typeof(CAventura));
	 GizmoColor = new Color( Random.value, Random.value, Random.value);
	  MeshFilter Filter  = WaveMesh.GetComponent(typeof(MeshFilter)) as MeshFilter;
	  Mesh mesh = Filter.sharedMesh;
      meshSize = mesh.bounds.size/2;
  }
  
	public void Update ()
	{
		// With Speed 0.1 the scale grows 0.5 units per second; at 60 fps that is about 0.0083 per
		// frame.
		CurrentScale +=  5* Speed * Time.deltaTime;
		
		// Past MaxScale the wave wraps back to MinScale instead of stopping.
		if( CurrentScale > MaxScale )
			CurrentScale = MinScale;
		
		transform.localScale = new Vector3( CurrentScale,1,CurrentScale);
		
		//size of sphere calculation
		actualSize = meshSize.x/4* 3.65f * CurrentScale;
		actualInner = meshSize.x/4* 3.25f * CurrentScale;
		
		// Once it has struck, the wave keeps growing but never checks for hits again.
		if(Triggered) return;
		
		if(Physics.CheckSphere( transform.position, actualSize)){
			//calling trigger method with alll the hit objects
            bool insideInnerSphere = false;
			foreach( Collider col in Physics.OverlapSphere( transform.position, actualSize)){
				
				// Only the player is tested, and the loop stops at the first Player collider
				// found.
				if( col.tag == "Player" ){
					//restrict hitting the player if also in the inner sphere
					foreach( Collider innerHitCol in Physics.OverlapSphere( transform.position, actualInner)){
                        if (innerHitCol.tag == "Player")
                        {
                            insideInnerSphere = true;
					    }
					}
					// The player counts as hit only in the band between the inner and outer
					// spheres, so the wave strikes at its edge rather than its inside.
					if(!insideInnerSphere){
						//make it so that player doesnt overlap the wave much
						if( col.transform.position.y < transform.position.y + meshSize.y * transform.localScale.y ){
							OnTriggerEnter( col );
							Triggered = true;		
						}
					}
				    break;
				}
			}
		}
	}
	
  public void OnDrawGizmos()
  {
      Gizmos.color = GizmoColor;
	  Gizmos.DrawWireSphere( transform.position, actualSize);
	  Gizmos.DrawWireSphere( transform.position, actualInner);
	 
  }
  
  public void OnTriggerEnter ( Collider other  ){
		if( shooter == null){
			//Bullet inválida
			return;
		}
		
		if( other.tag==shooter.tag){
			//proyectil y objetivo serán del mismo equipo
			return;
		}
        if (other.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
        {
            return;
        }
		
		// The impact effect spawns on the target, and it spawns even when the pairing below deals
		// no damage; a scene with no adventure object has no effect to spawn.
		if (Aventura != null)
		{
			BulletEnding = Instantiate(Aventura.WaveEndingTemplate) as GameObject;
		
			if (BulletEnding != null)
				BulletEnding.transform.position = (other.transform.position );
		}
		
        // Damage passes only between Player and Boss, in either direction.
        if (other.tag == "Boss" && shooter.tag == "Player" || other.tag == "Player" && shooter.tag == "Boss")
        {
            other.SendMessage(
                "OnHit",
                new BulletHitInfo(shooter, weaponId, damageQty, new Ray(transform.position, transform.forward)),
                SendMessageOptions.DontRequireReceiver);
        }
    }
}
