/*
 * Drives a collectible coin that first rises above where it spawned, then homes in on the player
 * and is collected on arrival. Its behaviour is a stack of goals built by Recomenzar and read each
 * physics step by FixedUpdate. The top goal decides whether Elevarse or Perseguir runs, and a goal
 * is popped once its step reports arrival. Both movements steer by blending the current facing
 * toward the destination and pushing the rigidbody with clamped velocity changes. Kill adds to the
 * score, spawns the ending effect and destroys the coin.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mibelio/C/Coin AI")]
public class CoinAI : MonoBehaviour {

    public enum ObjetivoVehiculo
    {
		ObjElevarse,
        ObjPerseguir,
        ObjRecomenzar,
		ObjDie,
    }

    public float arrivalRadius = 2.5f;
    public float gravity = 10.0f; 
    public float maxFrameTime = 0.01f;    
    public float maxVelocityChange = 10.0f;
    public float radius = 3.0f;    
    public float speed = 50;     
    public TPSPlayerCharacterCS Target;
    public float turnEffect = 4.0f;
    public float turnSpeed = 8.0f;
    public float turnSpeedFactor;

    /// <summary>
    /// The goal stack. FixedUpdate peeks it every step, so it must not be empty while the coin is
    /// alive, because an empty System.Collections.Stack throws on Peek.
    /// </summary>
    [HideInInspector]
    public System.Collections.Stack Objetivos;
    [HideInInspector]
    public Vector3 targetVector = Vector3.zero;

    private Vector3 destination;
    private Vector3 lineOfSight;

    private bool haveTargetVehicle = false;
    private CAventura Aventura;
    private GameObject CoinEnding;

    public void Start()
    {
        lineOfSight = transform.forward;

        Aventura = FindObjectOfType(typeof(CAventura)) as CAventura;

        // Each coin plays its animation at a random speed between 1 and 2. This needs an Animation
        // component in the children with a default clip.
        Animation myAnimation = (Animation)GetComponentInChildren(typeof(Animation));
        AnimationState myAnimationState = myAnimation[myAnimation.clip.name];
        myAnimationState.speed = Random.Range(1f, 2f);

        Recomenzar();

    }


    public void Kill()
    {
        Aventura.GlobalScore.totalMoney += 10;
        
		// The stack is reset to the single ObjDie goal, which FixedUpdate does not act on. Any
		// physics step that runs before the deferred destruction still peeks a valid goal.
		Objetivos.Clear();
		Objetivos.Push( CoinAI.ObjetivoVehiculo.ObjDie );

        CoinEnding = Instantiate(Aventura.CoinEndingTemplate, transform.position, transform.rotation) as GameObject;
        if (CoinEnding != null)
        {
            // The collection sound's pitch varies between 0.75 and 1.25, which needs an
            // AudioSource on the spawned template.
            CoinEnding.audio.pitch = Random.Range(0.75f, 1.25f);
        }

        DestroyObject(gameObject);
    }


    public void FixedUpdate()
    {
        
        CoinAI.ObjetivoVehiculo Objetivo = (CoinAI.ObjetivoVehiculo)Objetivos.Peek();
        if (Objetivo == ObjetivoVehiculo.ObjElevarse)
        {
            if (Elevarse())
            {
                Objetivos.Pop();
            }

        }
        else if (Objetivo == CoinAI.ObjetivoVehiculo.ObjPerseguir)
        {
            if (!haveTargetVehicle)
            {
                // primero identifica al target ( el jugador no va a ser necesariamente siempre el primero en la lista de CharacterController )
                Target = FindObjectOfType(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
                haveTargetVehicle = true;
            }

            if (haveTargetVehicle)
            {
                switch (Objetivo)
                {
                    case CoinAI.ObjetivoVehiculo.ObjPerseguir:
                        if (Perseguir())
                        {
                            Objetivos.Pop();
                            haveTargetVehicle = false;
							Kill();

                        }
                        break;
                }
            }
            else
            {
                // no encontro el vehiculo que tiene que perseguir
            }
        }

        switch (Objetivo)
        {
            case CoinAI.ObjetivoVehiculo.ObjRecomenzar:
                break;
        }
    }

    // don't use monobehaiv
    public bool MyFixedUpdate()
    {

        bool val = false;

        if (Vector3.Distance(destination, transform.position) < arrivalRadius)
        {
            rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
            val = true;
        }
        else
        {

            // The force is the desired velocity minus the current one, applied as a
            // mass-independent velocity change. Sharper turns lower both the target speed and the
            // clamp. With maxVelocityChange 10 and turnSpeedFactor 2, each axis is clamped to
            // -8..8; with turnSpeedFactor 12, both bounds become 0 and no force is added.
            Vector3 velocity = lineOfSight * (speed - turnSpeedFactor) - rigidbody.velocity;
            float minx = -maxVelocityChange + turnSpeedFactor;
            float maxx = maxVelocityChange - turnSpeedFactor;
            minx = (minx > 0.0f ? 0.0f : minx);
            maxx = (maxx < 0.0f ? 0.0f : maxx);
            velocity.x = Mathf.Clamp(velocity.x, minx, maxx);
            velocity.z = Mathf.Clamp(velocity.z, minx, maxx);
            velocity.y = Mathf.Clamp(velocity.y, minx, maxx);
            rigidbody.AddForce(velocity, ForceMode.VelocityChange);

        }

        return val;
    }

    public void Recomenzar()
    {
        if (Objetivos == null)
        {
            Objetivos = new System.Collections.Stack();
        }

        // Pushed in reverse order, so ObjElevarse is on top and runs first, then ObjPerseguir.
        // ObjRecomenzar stays at the bottom, and FixedUpdate does nothing for it.
        Objetivos.Clear();
        Objetivos.Push(CoinAI.ObjetivoVehiculo.ObjRecomenzar);
        Objetivos.Push(CoinAI.ObjetivoVehiculo.ObjPerseguir);
        Objetivos.Push(CoinAI.ObjetivoVehiculo.ObjElevarse);
    }

    private void UpdateTravel()
    {
        // destino por defecto
        destination = Target.transform.position;

        targetVector = destination;

        lineOfSight = targetVector - transform.position;
        // Aims a quarter of the target's CharacterController center height above its position, so
        // the target must carry a CharacterController.
        lineOfSight.y += ((CharacterController)Target.GetComponent(typeof(CharacterController))).center.y / 4;
        lineOfSight.Normalize();
        // Turns only part of the way each step. In FixedUpdate, Time.deltaTime is the fixed step,
        // so with a step of 0.02 and turnSpeed 8 the facing moves 16% toward the target direction.
        lineOfSight = Vector3.Lerp(transform.forward, lineOfSight, Time.deltaTime * turnSpeed);
        turnSpeedFactor = (transform.forward - lineOfSight).magnitude * turnEffect;

        transform.LookAt(transform.position + lineOfSight);
    }


    public bool Perseguir()
    {
        UpdateTravel();
        return MyFixedUpdate();
    }

    public bool Elevarse()
    {

        // A zero destination means no climb point has been set yet. It is set once to 50 units
        // straight above the current position and kept until UpdateTravel overwrites it.
        if (destination == Vector3.zero)
        {
            destination = transform.position;
            destination.y += 50;
        }

        targetVector = destination;

        lineOfSight = targetVector - transform.position;
        lineOfSight.Normalize();
        lineOfSight = Vector3.Lerp(transform.forward, lineOfSight, Time.deltaTime * turnSpeed);
        turnSpeedFactor = (transform.forward - lineOfSight).magnitude * turnEffect;

        transform.LookAt(transform.position + lineOfSight);

        bool val = false;

        if (Vector3.Distance(destination, transform.position) < arrivalRadius)
        {
            rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
            val = true;
        }
        else
        {

            Vector3 velocity = lineOfSight * (speed - turnSpeedFactor) - rigidbody.velocity;
            float minx = -maxVelocityChange + turnSpeedFactor;
            float maxx = maxVelocityChange - turnSpeedFactor;
            minx = (minx > 0.0f ? 0.0f : minx);
            maxx = (maxx < 0.0f ? 0.0f : maxx);
            velocity.x = Mathf.Clamp(velocity.x, minx, maxx);
            velocity.z = Mathf.Clamp(velocity.z, minx, maxx);
            velocity.y = Mathf.Clamp(velocity.y, minx, maxx);
            rigidbody.AddForce(velocity, ForceMode.VelocityChange);
        }

        return val;
        
    }

    private void faceTarget()
    {
        // Uses the coin's own height so the look direction stays horizontal.
        transform.LookAt(new Vector3(Target.transform.position.x, transform.position.y, Target.transform.position.z));
    }

    private void OnHit(BulletHitInfo rayAndHit)
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "WorldSpawn")
        {
        }

    }

}
