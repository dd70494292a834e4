/*
 * Drives an enemy character through a stack of goals: each physics step FixedUpdate peeks at the
 * top goal, runs the matching behaviour, and pops the goal once that behaviour returns true.
 * Recomenzar fills the stack with a fixed chase, attack and flee sequence and runs again when its
 * own goal reaches the top, so the sequence loops. Path-following behaviours start an asynchronous
 * Dijkstra search through GoTo, and OnSearchCompleted stores the resulting node list, which
 * UpdateTravel steers toward and MyFixedUpdate consumes. Animation events added in Start call
 * OnAnimationEnd, which releases attacks, clears the pain goal and removes the dead enemy, while
 * OnHit applies damage.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu ("Mibelio/E/Enemy AI C#")]
public class EnemyAI : MonoBehaviour
{
	/// <summary>
	/// Goal values held on the Objetivos stack. FixedUpdate has branches only for the chase, flee,
	/// attack, monitor and restart goals, so any other goal on top leaves the enemy doing nothing
	/// except falling under gravity.
	/// </summary>
	public enum ObjetivoVehiculo
	{
		ObjPerseguir,
		ObjPerseguirConPath,
		ObjEscapar,
		ObjExplorar,
		ObjBuscar,
		ObjAtacar,
		ObjAtacarConOndaExpansiva,
		ObjAtacarConBombasAereas,
		ObjAtacarConLineaDeFuego,
		ObjDescansar,
		ObjRecomenzar,
		ObjEscaparConPath,
		ObjMonitorearZona,
		ObjDie,
		ObjPain,
	}

	public CPathFindNetwork 	Network; //La red
	/// <summary>
	/// In world units. Used both to decide that the next path node is reached and to decide that
	/// the final destination is reached.
	/// </summary>
	public float 				arrivalRadius 		= 25f; //Radio de aterrizaje, es decir cuando se detiene al llegar.
	public float 				gravity 			= 10.0f; //Gravedad del objeto.
	public float 				maxFrameTime 		= 0.01f; //Tiempo máximo del frame
	/// <summary>
	/// Upper bound on the horizontal velocity change per physics step in MyFixedUpdate, narrowed
	/// further by turnSpeedFactor.
	/// </summary>
	public float 				maxVelocityChange 	= 10.0f; //Velocidad máxima de cambio
	public float 				radius 				= 3.0f; //Rádio en unidades
	public float 				speed 				= 20.0f; //Velocidad máxima
	/// <summary>
	/// Multiplies the gap between the current forward direction and lineOfSight to give
	/// turnSpeedFactor.
	/// </summary>
	public float 				turnEffect 			= 100.0f;
	public float 				turnSpeed 			= 2.0f;
	/// <summary>
	/// Recomputed in every UpdateTravel call and subtracted from speed and from the velocity-change
	/// limits, so the enemy slows down in sharp turns.
	/// </summary>
	public float 				turnSpeedFactor;

	public string FireAnimationName 	= "fire";
	public string Idle1AnimationName 	= "idle";
	public string WalkAnimationName 	= "walk";
	public string Death1AnimationName 	= "death";
	public string HurtAnimationName 	= "hurt";
	/// <summary>
	/// Fraction of the fire clip's length at which its OnAnimationEnd event fires: for a 2 s clip,
	/// 0.5 gives 1 s and 1 gives the clip's end.
	/// </summary>
	public float FirePayloadNormalizedTime = 1f;
	public bool GiveCoin = true;

	public CharacterInfo characterInfo;

	public TPSPlayerCharacterCS Target;
	public AudioSource StepsAudio;
	public AudioSource DeathAudio;
	public AudioSource HurtAudio;

	/// <summary>
	/// Once true, chasing no longer needs a clear line of sight to the player.
	/// </summary>
	public bool PlayerSeen = false;
	/// <summary>
	/// Stack con el estado actual del enemigo, listado en ObjetivoVehiculo
	/// </summary>
	[HideInInspector]
	public Stack Objetivos; //Lo que está haciendo, de pila, con estado actual
							//y el arbol de objetivos de abajo

	private System.Collections.ArrayList path;
	/// <summary>
	/// Point currently steered toward: the next path node, or the destination once no nodes remain.
	/// </summary>
	[HideInInspector]
	public	Vector3 targetVector 			= Vector3.zero;

	private CDijkstra PathFinder;
	private Vector3 destination;
	private Vector3 lineOfSight;
	/// <summary>
	/// Set by the fire clip's event and reset by Atacar when it fires the shot.
	/// </summary>
	private bool AnimationEndCalled = false;
	/// <summary>
	/// Cleared whenever a goal completes, so Target is looked up again for the next goal.
	/// </summary>
	private bool haveTargetVehicle = false;
	/// <summary>
	/// Distance from the player to the search destination, recorded when the search completed;
	/// MyFixedUpdate compares it against the current distance to tell whether the player has moved
	/// away.
	/// </summary>
	private float PlayerDistanceToPathNode = 0f;
	private bool Dead = false;
	private CAventura Aventura;
	private GameObject BulletEnding;

	// ########################################################################################
	public void Start()
	{
		// PathFinder must exist before Recomenzar and any GoTo call use it.
		InitPath ();
		// Built-in gravity is replaced by the force FixedUpdate applies, and rotation is frozen
		// because facing is set only through LookAt.
		rigidbody.useGravity = false;
		rigidbody.freezeRotation = true;
		lineOfSight = transform.forward;

		// The fire event fires at FirePayloadNormalizedTime of the clip, while the death and hurt
		// events fire at their clips' ends.
		AnimationClip clip = animation.GetClip(FireAnimationName);
		AnimationEvent evt = new AnimationEvent();
		evt.time = clip.length * FirePayloadNormalizedTime;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter = FireAnimationName;
		clip.AddEvent(evt);
		
		clip = animation.GetClip(Death1AnimationName);
		evt = new AnimationEvent();
		evt.time = clip.length;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter = Death1AnimationName;
		clip.AddEvent(evt);
		
		clip = animation.GetClip(HurtAnimationName);
		evt = new AnimationEvent();
		evt.time = clip.length;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter = HurtAnimationName;
		clip.AddEvent(evt);

		// The enabled flag of each audio source doubles as its "playing" marker in the rest of the
		// class, so all of them start stopped and disabled.
		StepsAudio.Stop();
		StepsAudio.enabled = false;
		
		DeathAudio.Stop();
		DeathAudio.enabled = false;
		
		HurtAudio.Stop();
		HurtAudio.enabled = false;

		Aventura = GameObject.FindObjectOfType(typeof(CAventura)) as CAventura;

		// FixedUpdate peeks at Objetivos, so the stack is filled here, before any physics step
		// reads it.
		Recomenzar();
	}

	/// <summary>
	/// Inicializar el Pathfinder para un enemigo
	/// </summary>
	private void InitPath ()
	{
		PathFinder = new CDijkstra (this.Network);
	}

	/// <summary>
	/// Eliminar al Enemigo
	/// </summary>
	public void Kill()
	{
		// Stops pathfinding and replaces every goal with ObjDie, which has no FixedUpdate branch,
		// so the enemy stops acting.
		if (PathFinder != null)
		{
			PathFinder.Stop ();
			PathFinder.Kill ();
		}

		Objetivos.Clear ();
		Objetivos.Push (ObjetivoVehiculo.ObjDie);

		if (GiveCoin)
		{
			Vector3 CenterOfMassOverride = Vector3.zero;
			if (rigidbody != null)
			{
				// The coin is spawned at the enemy's position offset by twice the rigidbody's
				// centre of mass.
				CenterOfMassOverride = rigidbody.centerOfMass * 2f;
			}
			Instantiate (Utilidades.GetAventura ().CoinTemplate, transform.position + CenterOfMassOverride, transform.rotation); //Instanciar token de la moneda
		}

		// Only the collider is removed, after 1 s; the game object itself is destroyed by the
		// death clip's event.
		Destroy (gameObject.collider, 1f);
	}

	/// <summary>
	/// Rigidbody Update
	/// </summary>
	void FixedUpdate ()
	{
		// The goal is read without being removed; it is popped only when its behaviour reports
		// completion.
		ObjetivoVehiculo obj = (ObjetivoVehiculo)Objetivos.Peek();

		if (obj == ObjetivoVehiculo.ObjPerseguir ||
		    obj == ObjetivoVehiculo.ObjPerseguirConPath ||
		    obj == ObjetivoVehiculo.ObjEscapar ||
		    obj == ObjetivoVehiculo.ObjAtacar ||
		    obj == ObjetivoVehiculo.ObjEscaparConPath ||
		    obj == ObjetivoVehiculo.ObjMonitorearZona)
		{
			// The player is looked up once per goal, so the check that follows is always true
			// after this block.
			if (!haveTargetVehicle)
			{
				Target = GameObject.FindObjectOfType(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
				haveTargetVehicle = true;
			}

			if (haveTargetVehicle)
			{
				switch (obj)
				{
				case ObjetivoVehiculo.ObjPerseguir:
				case ObjetivoVehiculo.ObjPerseguirConPath:
					// Both chase goals use the same path routine, which returns true once the
					// destination is reached.
					if (PerseguirConPath ())
					{
						Objetivos.Pop ();
						haveTargetVehicle = false;
						animation.CrossFade(Idle1AnimationName);
						if (StepsAudio.enabled)
						{
							StepsAudio.Stop();
							StepsAudio.enabled = false;
						}
					}
					break;
				case ObjetivoVehiculo.ObjEscapar:
				case ObjetivoVehiculo.ObjEscaparConPath:
					if (EvadirConPath ())
					{
						Objetivos.Pop ();
						haveTargetVehicle = false;
						animation.CrossFade(Idle1AnimationName);
						if (StepsAudio.enabled)
						{
							StepsAudio.Stop();
							StepsAudio.enabled = false;
						}
					}
					break;
				case ObjetivoVehiculo.ObjAtacar:
					if (Atacar ())
					{
						Objetivos.Pop ();
						haveTargetVehicle = false;
						animation.CrossFade(Idle1AnimationName);
						if (StepsAudio.enabled)
						{
							StepsAudio.Stop();
							StepsAudio.enabled = false;
						}
					}
					break;
				case ObjetivoVehiculo.ObjMonitorearZona:
					if (MonitorearZona ())
					{
						Objetivos.Pop ();
					}
					break;
				}
			}
		}

		// Rebuilds the whole stack, so the goal sequence repeats.
		if (obj == ObjetivoVehiculo.ObjRecomenzar) Recomenzar();

		// Force scaled by mass so the acceleration equals gravity whatever the mass: with mass 2
		// and gravity 10, the force is 20 downward.
		rigidbody.AddForce (new Vector3 (0.0f, -gravity * rigidbody.mass, 0.0f));
	}

	public bool MyFixedUpdate()
	{
		// An enemy that falls below y = -2000 is killed.
		if (rigidbody.position.y < -2000)
		{
			Kill();
			return false;
		}

		bool 	Result = false;

		if (path != null)
		{
			// Path holds node indices into Network.NodeList; the front node is dropped once the
			// enemy is within arrivalRadius of it.
			if (path.Count > 0 && (Vector3.Distance(this.PathFinder.Network.NodeList[(int)path[0]], transform.position) <= arrivalRadius))
			{
				path.RemoveAt (0);
				
				float pathFinderDistance = Vector3.Distance(transform.position, destination); 
				
				// Distances are rounded before comparing, so a change under about one unit is
				// ignored: 30.4 against 30.6 both round to 30, while 30.4 against 31.0 becomes 30
				// against 31, which zeroes pathFinderDistance.
				if (Mathf.Round (Vector3.Distance(Target.transform.position, destination)) > Mathf.Round(PlayerDistanceToPathNode))
				{
					pathFinderDistance = 0;
				}
				
				// If the enemy is now closer to the player than to its destination, it casts a ray
				// at the player and sends OnHit with its current weapon's damage when the hit
				// object is tagged Player.
				if (pathFinderDistance > Vector3.Distance(transform.position, Target.transform.position))
				{
					Vector3 CenterOfMassOverride;
					if (rigidbody)
					{
						CenterOfMassOverride = rigidbody.centerOfMass;
					}
					else 
					{
						CenterOfMassOverride = ((CharacterController)GetComponent(typeof(CharacterController))).center;
					}
					
					// The ray points from this enemy towards the player.
					Ray ray = new Ray (transform.position + CenterOfMassOverride, Target.transform.position - transform.position);
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 10000f))
					{
						if (hit.transform.gameObject.tag == "Player")
						{
							hit.transform.root.SendMessage("OnHit", 
							                               new BulletHitInfo (this.gameObject, characterInfo.CurrentWeapon, characterInfo.GetWeaponDamageQty(characterInfo.CurrentWeapon), ray), SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				else if (pathFinderDistance == 0)
				{
					// The player moved away from the searched destination, so the path is dropped;
					// the next PerseguirConPath call then starts a new search.
					PathFinder.Kill ();
					path = null;
					rigidbody.velocity = new Vector3 (0f, 0f, 0f);
					Result = false;
				}
			}
			
			
			// Reaching the final destination returns true, which makes FixedUpdate pop the goal.
			if (Vector3.Distance(destination, transform.position) < arrivalRadius) 
			{ //La distancia entre el destino y el nodo actual es menor a un radio?
				PathFinder.Kill ();
				path = null;
				rigidbody.velocity = new Vector3 (0f, 0f, 0f);
				return true; //Termina!!!
			}
			else
			{
				// Velocity change needed to reach the turn-reduced speed along lineOfSight.
				Vector3 targetVelocity = (lineOfSight * (speed - turnSpeedFactor)) - rigidbody.velocity;
				
				float minVelocityChange = (-this.maxVelocityChange + turnSpeedFactor);
				float maxVelocityChange = this.maxVelocityChange - turnSpeedFactor;
				
				// With maxVelocityChange 10 and turnSpeedFactor 4 the range is -6 to 6; with
				// turnSpeedFactor 12 both bounds become 0 and no horizontal change is applied.
				minVelocityChange = (minVelocityChange > 0) ? 0 : minVelocityChange;
				maxVelocityChange = (maxVelocityChange < 0) ? 0 : maxVelocityChange;
				
				targetVelocity.x = Mathf.Clamp (targetVelocity.x, minVelocityChange, maxVelocityChange);
				targetVelocity.z = Mathf.Clamp (targetVelocity.z, minVelocityChange, maxVelocityChange);
				// Vertical motion is left to the gravity force.
				targetVelocity.y = 0.0f;
				
				transform.rigidbody.AddForce (targetVelocity, ForceMode.VelocityChange);
			}
		}
		return Result;
	}

	/// <summary>
	/// On search completed.
	/// </summary>
	public void OnSearchCompleted (CDijkstra seeker)
	{
		// Called with the finished search; destination becomes the searched end point, and the
		// player's distance to it is recorded for MyFixedUpdate.
		path = seeker.Solution;
		destination = seeker.To;
		PlayerDistanceToPathNode = Vector3.Distance (Target.transform.position, destination);
		
		if (path.Count == 0)
		{
			return;
		}
	}

	/// <summary>
	/// On search failed.
	/// </summary>
	public void OnSearchFailed (CDijkstra seeker)
	{ 
	}

	/// <summary>
	/// On seeker invalidated.
	/// </summary>
	public void OnSeekerInvalidated (CDijkstra seeker)
	{
		// Runs the search again toward the same end point.
		GoTo (seeker.To, false);
	}

	/// <summary>
	/// Go to the specified destination and cache results.
	/// </summary>
	public void GoTo (Vector3 destination)
	{
		GoTo (destination, true);
	}

	/// <summary>
	/// Go to the specified destination and cache results.
	/// </summary>
	public void GoTo (Vector3 destination, bool doCache)
	{
		int currentnodenumber = PathFinder.ScanForNearestNode (gameObject);
		// The path search runs from the node nearest this enemy to the node nearest the
		// destination.
		int destinationnodenumber = PathFinder.ScanForNearestNode (destination);
		// The search runs as a coroutine across frames, so no path is available yet when GoTo
		// returns.
		StartCoroutine (PathFinder.AsyncDijkstraPathFinding (gameObject, currentnodenumber, destinationnodenumber));
	}

	/// <summary>
	/// Recomenzar este instance.
	/// </summary>
	public void Recomenzar ()
	{
		if (Objetivos == null)
		{
			Objetivos = new Stack();
		}
		Objetivos.Clear ();
		// Pushed in reverse order, so ObjPerseguirConPath ends on top. ObjRecomenzar rebuilds the
		// stack before ObjDescansar beneath it can surface.
		Objetivos.Push(ObjetivoVehiculo.ObjDescansar);
		Objetivos.Push(ObjetivoVehiculo.ObjRecomenzar);
		Objetivos.Push(ObjetivoVehiculo.ObjEscaparConPath);
		Objetivos.Push(ObjetivoVehiculo.ObjAtacar);
		Objetivos.Push(ObjetivoVehiculo.ObjPerseguir); 
		Objetivos.Push(ObjetivoVehiculo.ObjAtacar);
		Objetivos.Push(ObjetivoVehiculo.ObjPerseguir);
		Objetivos.Push(ObjetivoVehiculo.ObjPerseguirConPath);
	}

	/// <summary>
	/// Perseguirs the con path.
	/// </summary>
	public bool PerseguirConPath ()
	{
		// Chasing is suspended while a dialog or sequence is active.
		if (Aventura.Game.DialogActive || Aventura.Game.SequenceActive)
		{
			return false;
		}

		// Without a path the enemy idles and only starts a search if the player is within visible
		// distance and either in clear view or already seen.
		if (path == null)
		{
			animation.CrossFade(Idle1AnimationName);
			if (StepsAudio.enabled)
			{
				StepsAudio.Stop();
				StepsAudio.enabled = false;
			}
			
			if (Vector3.Distance (Target.transform.position, transform.position) < characterInfo.MaxVisibleDistance)
			{
				if (Utilidades.IsCleanShot (gameObject, Target.gameObject) || PlayerSeen)
				{
					// Prevents a second search while one is running or a path already exists.
					if (!PathFinder.HavePath() && !PathFinder.Seeking)
					{
						PlayerSeen = true;
						GoTo (Target.transform.position);
					}
				}
			}
			return false;
		} 
		// Steer first so MyFixedUpdate pushes along the updated lineOfSight.
		UpdateTravel();
		return (MyFixedUpdate ());
	}

	private void UpdateTravel()
	{
		if(path.Count > 0)
		{
			targetVector = PathFinder.Network.NodeList[(int)path[0]];
		} else { 
			targetVector = destination;
		}
		
		DrawCurrentPath ();
		
		lineOfSight = targetVector - transform.position;
		lineOfSight.y = 0;
		lineOfSight.Normalize();
		
		// Turns only part of the way each step: with turnSpeed 2 and a 0.02 s step, lineOfSight
		// moves 4% toward the new direction.
		lineOfSight = Vector3.Lerp(transform.forward, lineOfSight, Time.deltaTime * turnSpeed);
		
		// A direction gap of magnitude 0.05 with turnEffect 100 gives 5, so speed 20 drops to 15
		// and the walk clip plays at 0.75 speed.
		turnSpeedFactor = (transform.forward - lineOfSight).magnitude * turnEffect;
		
		Vector3 temporalForward = transform.position + lineOfSight;
		
		transform.LookAt(temporalForward);
		
		animation[WalkAnimationName].speed = (speed - turnSpeedFactor) / speed;
		animation.CrossFade(WalkAnimationName);
		if (!StepsAudio.enabled)
		{
			StepsAudio.Play();
			StepsAudio.enabled = true;
		}
	}

	/// <summary>
	/// Perseguir este objeto
	/// </summary>
	public bool Perseguir()
	{
		return false;
	}

	/// <summary>
	/// Escapar de este objeto
	/// </summary>
	public bool Evadir()
	{
		return false;
	}

	/// <summary>
	/// Atacar al objetivo
	/// </summary>
	public bool Atacar ()
	{
		// Out of range or without a clear shot, the method returns false and the attack goal stays
		// on the stack.
		if (Vector3.Distance (Target.transform.position, transform.position) < characterInfo.MaxVisibleDistance && 
		    Utilidades.IsCleanShot (gameObject, Target.gameObject))
		{
			Vector3 distanciaPursuit = Vector3.zero;
			UnitySteer.SimpleVehicle veh = new UnitySteer.SimpleVehicle(Target.rigidbody);
			UnitySteer.SimpleVehicle veh1 = new UnitySteer.SimpleVehicle(rigidbody);

			distanciaPursuit += veh1.steerForPursuit(veh, 5f);

			// The enemy's position is taken from the steering vehicle built on its own rigidbody.
			transform.position = veh1.Position;
			Vector3 temp = distanciaPursuit;
			temp *= 10;
			temp += transform.position;

			faceTarget ();

			if (!animation.IsPlaying(FireAnimationName))
			{
				animation.CrossFade(FireAnimationName);
				if (StepsAudio.enabled)
				{
					StepsAudio.Stop();
					StepsAudio.enabled = false;
				}
			}
			
			// The shot fires only after the fire clip's event has set the flag, and true then pops
			// the attack goal.
			if (AnimationEndCalled)
			{
				AnimationEndCalled = false;
				Utilidades.Shoot(gameObject);
				return true;
			}
			return false;
		}
		return false;
	}

	private void faceTarget()
	{
		transform.LookAt(new Vector3(Target.transform.position.x, transform.position.y, Target.transform.position.z));
	}

	/// <summary>
	/// Escapar de este objeto
	/// </summary>
	public bool EvadirConPath()
	{
		// Without a path the enemy searches toward the network node farthest from the player; once
		// it arrives, the method returns true.
		if (path == null)
		{
			animation.CrossFade(Idle1AnimationName);
			if (!PathFinder.Seeking) 
			{ //Si no esta buscando en estos momentos
				int mostDistantNode = PathFinder.ScanForMostDistantNode (Target.transform.position); //Busqueme el nodo más alejado al objetivo
				GoTo (PathFinder.Network.NodeList[mostDistantNode]); //Vaya al nodo más alejado
			}
			return false;
		} 
		UpdateTravel();
		return (MyFixedUpdate ());
	}

	public bool MonitorearZona()
	{
		return false;
	}

	#region Eventos
	/// <summary>
	/// Evento llamado al recibir Daño
	/// </summary>
	/// <param name='rayAndHit'>bala acertando con el</param>
	private void OnHit (BulletHitInfo rayAndHit)
	{
		// A disabled component ignores hits.
		if (!enabled)
		{
			return;
		}

		characterInfo.SetEnergy (characterInfo.GetEnergy () - rayAndHit.weaponDamage);
		
		Utilidades.PlayClipAtPoint (HurtAudio.clip, this.transform.position, 1f, 50f, 150f, 1f);
		 
		// Reaching zero energy kills. Dead makes sure the death handling runs only once.
		if (characterInfo.Energy <= 0)
		{
			characterInfo.Energy = 0;
			if (!Dead)
			{
				animation.CrossFade(Death1AnimationName);
				Dead = true;

				string CancelCause = string.Empty;
				bool ShouldBeRemoved = false;

				int NumeroActo = Aventura.NumeroActo;
				
				// The adventure may veto the kill, in which case its cause text is shown and no
				// score is added and Kill is not called.
				bool KillVetoed = !Aventura.ChequearObjetivosDeAccion (rayAndHit.shooter.name, name, ref CancelCause, ref ShouldBeRemoved);
				if (KillVetoed)
				{
					Utilidades.PostFadeingText (CancelCause);
				}
				else
				{
					Aventura.GlobalScore.totalKills++;
					Aventura.Acts [NumeroActo].PlayerScore.totalKills++;
					
					Kill();
				}
			}
		}
		else
		{
			animation.CrossFade(HurtAnimationName);
			// Pain is pushed only once however many hits land, and it is popped when the hurt clip
			// ends. While it is on top, FixedUpdate runs no behaviour.
			if (((ObjetivoVehiculo)Objetivos.Peek()) != ObjetivoVehiculo.ObjPain) Objetivos.Push(ObjetivoVehiculo.ObjPain);
		}
	}

	public void OnAnimationEnd(String SomeValue)
	{
		// Only the fire clip's event completes a pending attack.
		if (SomeValue == FireAnimationName)
			AnimationEndCalled = true;
		if (SomeValue == Death1AnimationName)
		{
			// Spawns the ending effect at the enemy's position and then destroys the enemy.
			BulletEnding = Instantiate(Aventura.FireLineEndingTemplate) as GameObject;
			if (BulletEnding != null)
			{
				BulletEnding.transform.position = this.transform.position;
			}
			Destroy(this.gameObject);
		}
		else if (SomeValue == HurtAnimationName)
		{
			// Pops only a pain goal, so the hurt clip's end cannot remove another goal.
			if (((ObjetivoVehiculo)Objetivos.Peek()) == ObjetivoVehiculo.ObjPain)
				Objetivos.Pop ();
		}
	}
	#endregion

	#region Triggers

	public void OnTriggerEnter (Collider other)
	{
		if (other.tag == "WorldSpawn")
		{
		}
	}
	#endregion

	public void DrawCurrentPath ()
	{
		if (this.path != null)
		{
			// Starts at 1 so each debug line joins node i-1 to node i in the scene view.
			for (int i=1; i<this.path.Count; i++)
			{
				Debug.DrawLine (this.PathFinder.Network.NodeList[(int)this.path[(i - 1)]],
				                this.PathFinder.Network.NodeList[(int)this.path[i]], Color.white);
			}
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		if (path != null)
		{
			if (path.Count > 0)
			{
				Gizmos.DrawWireSphere (PathFinder.Network.NodeList[(int)path[0]], 25f);
				Gizmos.DrawLine (transform.position, PathFinder.Network.NodeList[(int)path[0]]);
				GameObject tempCDSPathCast = new GameObject ("_TempCDijkstraScanner");
				tempCDSPathCast.transform.position = transform.position;
				tempCDSPathCast.transform.LookAt (PathFinder.Network.NodeList[(int)path[0]]);
				
				float width = 12.5f;
				float distance = Vector3.Distance (PathFinder.Network.NodeList[(int)path[0]], transform.position);
		
				Vector3[] ind = {new Vector3(width, 0, 0), new Vector3(-width, 0, 0)};
				
				foreach (Vector3 v in ind)
				{
					Vector3 direction = tempCDSPathCast.transform.TransformDirection(v);
					Gizmos.DrawLine (tempCDSPathCast.transform.position + direction, tempCDSPathCast.transform.position + direction + (tempCDSPathCast.transform.forward * distance));
				}
				
				DestroyImmediate (tempCDSPathCast);
			}
		}
	}
}
