using UnityEngine;

[AddComponentMenu("Mibelio/S/Spawner")]
public class Spawner : MonoBehaviour
{
    public float SpawnInterval = 30;
    public GameObject TemplateToSpawn;
    public GameObject SpawnFxTemplate;
    public string SpawnWithName = string.Empty;
    /// <summary>
    /// Negative values also mean no cap, since only values above zero are checked.
    /// </summary>
    public int MaxSpawns = 0;// zero mean infinite
    public bool SpawnPaused = false;
    private int SpawnCount = 0;
    public bool Unique = true;
    private GameObject newEntity = null;
    public bool AutomaticTimedSpawn = false;
    public bool FirstSpawnImmediate = false;
    public CPathFindNetwork DefaultPathFindNetwork;

    public void Start()
    {
        if (AutomaticTimedSpawn)
        {
            SetAutomaticTimedSpawn(true);
        }
    }

    /// <summary>Param=> bool activated (true/false)</summary>
    public void SetAutomaticTimedSpawn(bool activated)
    {
        AutomaticTimedSpawn=activated;
        if (activated)
        {
            if (FirstSpawnImmediate)
            {
                // InvokeRepeating looks up the method by name, so renaming SpawnNow breaks the
                // timer.
                InvokeRepeating("SpawnNow", 0, SpawnInterval);// Spawn at the start then every SpawnInterval
            }
            else
            {
                InvokeRepeating("SpawnNow", SpawnInterval, SpawnInterval); // First spawn after SpawnInterval then periodically every SpawnInterval
            }
        }
        else
        {
            CancelInvoke("SpawnNow");
        }
    }

    public void SpawnNow()
    {
        if (!SpawnPaused)
        {
            // The count goes up before the uniqueness check, so a skipped duplicate still uses a
            // slot. With MaxSpawns=3, the fourth call stops the timer.
            if (MaxSpawns > 0)// zero mean infinite
            {
                // stop the repetitive spawn when has spawned enough
                if (SpawnCount >= MaxSpawns) 
                {
                    // Once paused, later SpawnNow calls do nothing until SpawnPaused is cleared.
                    SpawnPaused = true;
                    CancelInvoke("SpawnNow");
                    return;
                }
                SpawnCount++;
            }

            float deltaY = 0;

            if (TemplateToSpawn != null)
            {
                // the following is use only when spawning with a prefix , in not used otherwise
                //if spawning unique
                if (SpawnWithName != string.Empty)
                    if (Unique)
                        if (GameObject.Find(SpawnWithName) !=null)
                            return;

                // newEntity keeps only the latest spawn, so OnLerpTransformTimeout re-enables only
                // that one; spawning again before the lift ends replaces the reference.
                newEntity = Instantiate(TemplateToSpawn, transform.position, Quaternion.identity) as GameObject;

                // the following is use only when spawning with a prefix , in not used otherwise
                if(SpawnWithName != string.Empty)
                {
                    newEntity.name = SpawnWithName;
                }

                //Enable pathfinding?
                EnemyAI ai = newEntity.GetComponent(typeof(EnemyAI)) as EnemyAI;

                if (ai != null)
                {
                    // Enemies rise 40 units from the spawner, for example y=5 to y=45. The effect
                    // then appears at the raised height, while other objects get deltaY 0 and the
                    // effect at the spawner.
                    deltaY = 40;
                    ai.Network = DefaultPathFindNetwork; //Set network from the spawner's public reference
                    // Path-following stays off while lifting; OnLerpTransformTimeout turns it back
                    // on.
                    ai.enabled = false;
                    // assign a special rigid body physics during the translation for smooth and no collisions
                    Rigidbody rigid_body=newEntity.collider.attachedRigidbody;
                    if(rigid_body!=null)
                        rigid_body.isKinematic=true;

                    LerpTransform lerptr = newEntity.AddComponent(typeof(LerpTransform)) as LerpTransform;
                    lerptr.SourcePosition = transform.position;
                    lerptr.TargetPosition = lerptr.SourcePosition;
                    lerptr.TargetPosition.y += deltaY;
                    lerptr.NotifyTo = gameObject;
                }

                if (SpawnFxTemplate != null)
                {
                    Instantiate(SpawnFxTemplate, new Vector3 (transform.position.x,transform.position.y+deltaY,transform.position.z), Quaternion.identity);
                }
            }

        }
    }
    
    public void OnBeforeDestroy()
    {
        // Restores the lifted entity so it is not left kinematic with its AI off.
        OnLerpTransformTimeout();
    }

    public void OnLerpTransformTimeout()
    {
        if (newEntity != null)
        {
            //Enable pathfinding?
            EnemyAI ai = newEntity.GetComponent(typeof(EnemyAI)) as EnemyAI;
            if (ai != null)
                ai.enabled=true;
            Rigidbody rigid_body=newEntity.collider.attachedRigidbody;
            if(rigid_body!=null)
                rigid_body.isKinematic=false;
            newEntity=null;
        }
    }
} // Class
