/*
 * Drives a boss enemy whose behaviour is a stack of goals: each physics step FixedUpdate peeks at
 * the top goal, runs the matching routine, and pops the goal when that routine returns true.
 * Recomenzar fills the stack so that an attack, chosen by the energy left, sits above
 * ObjRecomenzar, so finishing an attack leads straight to a rebuild. Start adds animation events
 * that call OnAnimationEnd and raise a shared flag, and the attack routines wait for that flag
 * before spawning projectiles. OnHit lowers energy and either pushes a pain goal or, at zero,
 * plays the death and calls Kill. The path-following goals read path and destination, which
 * OnSearchCompleted fills from a Dijkstra seeker.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mibelio/E/Enemy Boss AI C#")]
public class EnemyBossAI : MonoBehaviour {
	public CPathFindNetwork Network;
	/// <summary>
	/// Distance within which a path node counts as reached and is dropped, and within which the
	/// final destination ends travel.
	/// </summary>
	public float arrivalRadius = 25;
	/// <summary>
	/// Downward acceleration applied by hand in FixedUpdate, since Start turns off the rigidbody's
	/// built-in gravity; it is multiplied by mass there.
	/// </summary>
	public float gravity = 10;
	public float maxFrameTime = 0.010f;
	/// <summary>
	/// Per-axis cap on the velocity change applied each step in MyFixedUpdate, narrowed by
	/// turnSpeedFactor.
	/// </summary>
	public float maxVelocityChange = 10;
	public float radius = 3;
	public float speed = 20;
	/// <summary>
	/// Scales how much a sharp turn slows the boss: UpdateTravel multiplies the gap between facing
	/// and new heading by this.
	/// </summary>
	public float turnEffect = 100;
	public float turnSpeed = 2;
	/// <summary>
	/// Recomputed in UpdateTravel on every travel step; it is subtracted from speed and from the
	/// velocity-change cap, so the boss slows while turning.
	/// </summary>
	public float turnSpeedFactor;
	/// <summary>
	/// Point being steered toward, set in UpdateTravel to the first remaining path node or, when
	/// none remain, to the destination.
	/// </summary>
	[HideInInspector]
	public Vector3 targetVector = Vector3.zero;
	public enum ObjetivoVehiculo{ObjPerseguir, ObjPerseguirConPath, ObjEscapar, ObjExplorar, ObjBuscar, ObjAtacar, ObjAtacarConOndaExpansiva, ObjAtacarConBombasAereas, ObjAtacarConLineaDeFuego, ObjDescansar, ObjRecomenzar, ObjEscaparConPath, ObjMonitorearZona, ObjDie, ObjPain};
	public CharacterInfo characterInfo;
	public TPSPlayerCharacterCS Target;
	public string Idle1AnimationName = "idle";
	public string WaveAnimationName = "wave";
	public string RainAnimationName = "rain";
	public string FirelineAnimationName = "fireline";
	public string HurtAnimationName = "hurt";
	public string Death1AnimationName = "death";
	public string WalkAnimationName = "walk";
	/// <summary>
	/// Fraction of each attack clip at which Start places the event that releases the projectile;
	/// OnHit also accepts damage once the clip has passed it. A value of 1 puts the event at the
	/// clip's end.
	/// </summary>
	public float WavePayloadNormalizedTime = 1f;
	public float RainPayloadNormalizedTime = 1f;
	public float FirelinePayloadNormalizedTime = 1f;

	/// <summary>
	/// Goal stack read by FixedUpdate, where the top entry is the active goal; Recomenzar creates
	/// and refills it, so it stays null until Start has run.
	/// </summary>
	[HideInInspector]
	public Stack Objetivos;
	/// <summary>
	/// Indices into PathFinder.Network.NodeList still to visit, with the next node first; null
	/// means no travel is in progress.
	/// </summary>
	ArrayList path;
	CDijkstra PathFinder;

	/// <summary>
	/// End point of the current search, copied from the seeker's To.
	/// </summary>
	Vector3 destination;
	/// <summary>
	/// Flattened, normalized heading the boss moves along, eased toward targetVector in
	/// UpdateTravel.
	/// </summary>
	Vector3 lineOfSight;

	/// <summary>
	/// Set by OnAnimationEnd for every clip that has an added event, hurt and death included; the
	/// attack routines clear it when they start their clip and again after firing, so true means
	/// the clip reached its event.
	/// </summary>
	bool AnimationEndCalled = false;

	/// <summary>
	/// Becomes true the first time FixedUpdate meets an active goal, after it has searched for the
	/// player object again.
	/// </summary>
	bool haveTargetVehicle = false;

	/// <summary>
	/// Half of the player's CharacterController center, used as the height offset of the
	/// IsCleanShot ray.
	/// </summary>
	Vector3 TargetCenter = Vector3.zero;

	/// <summary>
	/// Player's distance to the destination when the search finished; MyFixedUpdate compares the
	/// current distance with it to notice the player moving away.
	/// </summary>
	float PlayerDistanceToPathNode = 0;
	bool Dead = false;

	CAventura Aventura;

	/// <summary>
	/// Mirrors the boss energy into the shared energy display, falls back to the player object when
	/// no Target is assigned, and must finish before the first FixedUpdate because it creates the
	/// goal stack that FixedUpdate peeks at.
	/// </summary>
	public void Start() {
		Aventura = Utilidades.GetAventura();
		Aventura.BossEnergy.Energy = characterInfo.Energy; 
		Aventura.BossEnergy.TotalEnergy = characterInfo.TotalEnergy; 

		if (Target == null) {
			GameObject player = Utilidades.GetPlayer();
			Target = player.GetComponent(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
		}
		InitPath();

		// Gravity is added by hand in FixedUpdate, and turning happens only through
		// transform.LookAt, so the physics engine must not rotate the body.
		rigidbody.useGravity = false;
		rigidbody.freezeRotation = true;
		
		lineOfSight = transform.forward;

		// Each event calls OnAnimationEnd with the clip name; its time is the clip length times
		// the payload fraction, e.g. a 2 s wave clip with fraction 0.5 fires at 1 s.
		// DontRequireReceiver keeps Unity from raising an error when nothing handles the message.
		AnimationClip clip = animation.GetClip(WaveAnimationName);
		AnimationEvent Event = new AnimationEvent();
		Event.time = clip.length * WavePayloadNormalizedTime;
		Event.functionName = "OnAnimationEnd";
		Event.messageOptions = SendMessageOptions.DontRequireReceiver;
		Event.stringParameter = WaveAnimationName;
		clip.AddEvent(Event);

		clip = animation.GetClip(RainAnimationName);
		Event = new AnimationEvent();
		Event.time = clip.length * RainPayloadNormalizedTime;
		Event.functionName = "OnAnimationEnd";
		Event.messageOptions = SendMessageOptions.DontRequireReceiver;
		Event.stringParameter = RainAnimationName;
		clip.AddEvent(Event);

		clip = animation.GetClip(FirelineAnimationName);
		Event = new AnimationEvent();
		Event.time = clip.length * FirelinePayloadNormalizedTime;
		Event.functionName = "OnAnimationEnd";
		Event.messageOptions = SendMessageOptions.DontRequireReceiver;
		Event.stringParameter = FirelineAnimationName;
		clip.AddEvent(Event);

		// The hurt and death events sit at the very end of their clips; the hurt one lets
		// OnAnimationEnd pop ObjPain.
		clip = animation.GetClip(HurtAnimationName);
		Event = new AnimationEvent();
		Event.time = clip.length;
		Event.functionName = "OnAnimationEnd";
		Event.messageOptions = SendMessageOptions.DontRequireReceiver;
		Event.stringParameter = HurtAnimationName;
		clip.AddEvent(Event);

		clip = animation.GetClip(Death1AnimationName);
		Event = new AnimationEvent();
		Event.time = clip.length;
		Event.functionName = "OnAnimationEnd";
		Event.messageOptions = SendMessageOptions.DontRequireReceiver;
		Event.stringParameter = Death1AnimationName;
		AnimationState anim = animation[Death1AnimationName];
		// Death plays at quarter speed, so its end event arrives four clip lengths after the clip
		// starts.
		anim.speed = 0.25f;
		clip.AddEvent(Event);
    
		CharacterController TargetCenterCont = Target.GetComponent(typeof(CharacterController)) as CharacterController;
		TargetCenter = TargetCenterCont.center / 2;
	
		// Builds the first goal stack; without it FixedUpdate would peek at a null stack.
		Recomenzar();
	}
	
	void InitPath() {
		PathFinder = new CDijkstra(Network);
	}

	/// <summary>
	/// Stops the seeker, starts a full-screen fade, schedules the end-of-level trigger, parks the
	/// goal stack on ObjDie and removes the collider after 10 seconds. OnHit calls it for a counted
	/// kill, and MyFixedUpdate calls it when the body falls below -200.
	/// </summary>
	public void Kill() {
		if (PathFinder != null) {
			PathFinder.Stop();
			PathFinder.Kill();
		}
		// The fade object is looked up by name; its GUITexture starts as transparent black
		// stretched over the whole screen before the clip plays.
		GameObject FadeoutContainer = GameObject.Find("FadeoutContainer");
		AnimationState anim1 = FadeoutContainer.animation["FadeoutTrick"];
		anim1.speed = 0.25f;
		
		GUITexture gui1 = FadeoutContainer.GetComponent(typeof(GUITexture)) as GUITexture;
		gui1.color = new Color(0, 0, 0, 0);
		gui1.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		
		FadeoutContainer.animation.Play("FadeoutTrick");
		
		EndOfLevelTrigger levelTrigger = GetComponent(typeof(EndOfLevelTrigger)) as EndOfLevelTrigger;
		if (levelTrigger != null) {
			// The fade runs at quarter speed, so it lasts four clip lengths; a 2 s clip plays for
			// 8 s, and the trigger fires when the fade ends.
			levelTrigger.FireWithDelay(anim1.length * 4);
		}

		// FixedUpdate does not act on ObjDie, so from here on it only adds the gravity force.
		Objetivos.Clear();
		Objetivos.Push(ObjetivoVehiculo.ObjDie); 

		Object.DestroyObject (gameObject.collider, 10);
	}

	/// <summary>
	/// Goals outside the listed set, such as ObjDescansar, ObjPain and ObjDie, run nothing, which
	/// is how pain and death freeze behaviour; gravity is still added at the end of every step.
	/// </summary>
	public void FixedUpdate() {
		ObjetivoVehiculo actual = (ObjetivoVehiculo)Objetivos.Peek();
		
		if (actual == ObjetivoVehiculo.ObjPerseguir || actual == ObjetivoVehiculo.ObjPerseguirConPath ||	actual == ObjetivoVehiculo.ObjEscapar || actual == ObjetivoVehiculo.ObjAtacar || actual == ObjetivoVehiculo.ObjAtacarConOndaExpansiva || actual == ObjetivoVehiculo.ObjAtacarConBombasAereas || actual == ObjetivoVehiculo.ObjAtacarConLineaDeFuego || actual == ObjetivoVehiculo.ObjEscaparConPath || actual == ObjetivoVehiculo.ObjMonitorearZona) {
			// The player is found again by type once, the first time an active goal is seen, and
			// replaces any Target set in Start.
			if (!haveTargetVehicle) {
				Target = (TPSPlayerCharacterCS) FindObjectOfType(typeof(TPSPlayerCharacterCS));
				haveTargetVehicle = true;
			}
			if (haveTargetVehicle) {
				switch (actual) {
				case ObjetivoVehiculo.ObjPerseguir:
				case ObjetivoVehiculo.ObjPerseguirConPath:
					if (PerseguirConPath()) {
						Objetivos.Pop(); 
                        animation.CrossFade(Idle1AnimationName);
					}
					break;
				case ObjetivoVehiculo.ObjEscapar:
				case ObjetivoVehiculo.ObjEscaparConPath:
					if (EvadirConPath()) {
						Objetivos.Pop(); 
                        animation.CrossFade(Idle1AnimationName);
					}
					break;
				case ObjetivoVehiculo.ObjAtacar:
					if (Atacar()) {
						Objetivos.Pop(); //FireLine end - recomenzar
                        animation.CrossFade(Idle1AnimationName);
					}
					break;
				// When an attack goal pops, the ObjRecomenzar that Recomenzar pushed beneath it
				// becomes the top, so the next step rebuilds the stack.
				case ObjetivoVehiculo.ObjAtacarConOndaExpansiva:
					if (AtacarConOndaExpansiva()) {
						Objetivos.Pop(); //Wave end - recomenzar
                        animation.CrossFade(Idle1AnimationName);
					}
					break;
				case ObjetivoVehiculo.ObjAtacarConBombasAereas:
					if (AtacarConBombasAereas()) {
						Objetivos.Pop(); //Air bombs end - recomenzar
                        animation.CrossFade(Idle1AnimationName);
					}
					break;
				case ObjetivoVehiculo.ObjAtacarConLineaDeFuego:
					if (AtacarConLineaDeFuego()) {
						Objetivos.Pop(); //Fire Line end - recomenzar
                        animation.CrossFade(Idle1AnimationName);
					}
					break;
				case ObjetivoVehiculo.ObjMonitorearZona:
					if (MonitorearZona())
						Objetivos.Pop(); 
					break;
				}
			}
		}
		
		// Rebuilding here picks the next attack from the energy left at this moment.
		if (actual == ObjetivoVehiculo.ObjRecomenzar) {
            Recomenzar();
		}

        // Uses the default force mode, so mass times gravity gives an acceleration of gravity
        // units per second squared whatever the mass.
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
    }

	/// <summary>
	/// Moves the boss one physics step along path and returns true only when it comes within
	/// arrivalRadius of destination; the callers pop their goal on true.
	/// </summary>
	public bool MyFixedUpdate() {
		if (rigidbody.position.y < -200) {
			Kill ();
			return false;
		}

		bool arrived = false;

		if (path != null) {
    		if (path.Count > 0 && Vector3.Distance(PathFinder.Network.NodeList[(int)path[0]], transform.position) <= arrivalRadius) {
				path.RemoveAt(0);

				// If the player now stands farther from the destination, rounded to whole units,
				// than when the search finished, the chase is given up: 40 units then and 46 now
				// sets pathFinderDistance to 0.
				float pathFinderDistance = Vector3.Distance(transform.position, destination);
				if (Mathf.Round(Vector3.Distance(Target.transform.position, destination)) > Mathf.Round(PlayerDistanceToPathNode)) {
					pathFinderDistance = 0;
				}
				// When the player is closer than the remaining distance to the destination, a ray
				// goes from the body's center toward the player, and a Player-tagged hit sends
				// OnHit with the current weapon's damage to that object's root.
				if (pathFinderDistance > Vector3.Distance(transform.position, Target.transform.position)) {
					Vector3 centerVector;
					if (rigidbody) {
						centerVector = rigidbody.centerOfMass;
					} else {
						CharacterController mycontroller = GetComponent(typeof(CharacterController)) as CharacterController;
						centerVector = mycontroller.center;
					}

					Ray ray = new Ray(transform.position + centerVector, Target.transform.position - transform.position);        
					
					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(ray, out hit, 10000)) {
						if (hit.transform.gameObject.tag == "Player") { 
							hit.transform.root.SendMessage("OnHit", new BulletHitInfo(gameObject, characterInfo.CurrentWeapon, characterInfo.GetWeaponDamageQty(characterInfo.CurrentWeapon), ray), SendMessageOptions.DontRequireReceiver); 
						}
					}
				} else if (pathFinderDistance == 0) {
					// Giving up clears the path and stops the body; arrived stays false here,
					// though the distance check below may still set it.
					PathFinder.Kill();
					path = null;
					rigidbody.velocity = new Vector3(0, 0, 0);
					arrived = false;
				}
			}

			// Reaching the destination stops the body and releases the seeker, so the calling goal
			// can pop.
			if (Vector3.Distance(destination, transform.position) < arrivalRadius) {
				PathFinder.Kill();
				path = null;
				rigidbody.velocity = new Vector3(0, 0, 0);
				arrived = true;
			} else {
				// Velocity change needed to reach the desired velocity along lineOfSight, where
				// the speed is reduced by the turn factor.
				Vector3 velocityTarget = lineOfSight * (speed - turnSpeedFactor) - rigidbody.velocity;
				
				// The clamp range shrinks as turnSpeedFactor grows and never crosses zero:
				// maxVelocityChange 10 with factor 4 gives [-6, 6]; factor 12 gives 2 and -2, both
				// pulled to 0, so nothing changes that step.
				float minVel = -maxVelocityChange + turnSpeedFactor;
				float maxVel = maxVelocityChange - turnSpeedFactor;
				minVel = ((minVel > 0) ? 0 : minVel);
				maxVel = ((maxVel < 0) ? 0 : maxVel);
				
				velocityTarget.x = Mathf.Clamp (velocityTarget.x, minVel, maxVel);
				velocityTarget.z = Mathf.Clamp (velocityTarget.z, minVel, maxVel);
				// The vertical part is zeroed so steering never works against the manual gravity.
				velocityTarget.y = 0;
				rigidbody.AddForce (velocityTarget, ForceMode.VelocityChange);
			}
		}
		return arrived;
	}
	
	/// <summary>
	/// Takes the node list and end point from the finished seeker and records the player's distance
	/// to that end point for the give-up test in MyFixedUpdate.
	/// </summary>
	public void OnSearchCompleted(CDijkstra seeker) {
		path = seeker.Solution;
		destination = seeker.To;

		PlayerDistanceToPathNode = Vector3.Distance(Target.transform.position, destination);

		if (path.Count == 0)
			return;
	}
	
	public void OnSearchFailed(CDijkstra seeker) {
	}
	
	/// <summary>
	/// Starts a new search to the same end point from the boss's current position.
	/// </summary>
	public void OnSeekerInvalidated(CDijkstra seeker) {
		GoTo(seeker.To, false);
	}
	
	public void GoTo(Vector3 destination) {
		GoTo(destination, true);
	}
	
	/// <summary>
	/// Both ends snap to the nearest network nodes; the search runs as a coroutine on this
	/// component, so travel starts only once path is set.
	/// </summary>
	public void GoTo(Vector3 destination, bool doCache) {
		int fromNode = PathFinder.ScanForNearestNode(transform.position);
		int toNode = PathFinder.ScanForNearestNode(destination);
		StartCoroutine(PathFinder.AsyncDijkstraPathFinding(gameObject, fromNode, toNode));
	}
	
	/// <summary>
	/// Stack from bottom to top: ObjDescansar, ObjRecomenzar, then one attack. Energy as a
	/// percentage of the total picks it: above 80 the wave, above 50 up to 80 the air bombs,
	/// otherwise the fire line.
	/// </summary>
	public void Recomenzar() {
		if (Objetivos == null) {
			Objetivos = new Stack();
		}
		Objetivos.Clear();
		Objetivos.Push(ObjetivoVehiculo.ObjDescansar);
		Objetivos.Push(ObjetivoVehiculo.ObjRecomenzar);

		float EnergyRatio = (characterInfo.GetEnergy() / characterInfo.TotalEnergy) * 100;
		if (EnergyRatio > 80) { //Alto
			Objetivos.Push(ObjetivoVehiculo.ObjAtacarConOndaExpansiva);
		} else if (EnergyRatio > 50) { //Mediano
			Objetivos.Push(ObjetivoVehiculo.ObjAtacarConBombasAereas);
		} else { //Bajo
			Objetivos.Push(ObjetivoVehiculo.ObjAtacarConLineaDeFuego);
		}
	}

	/// <summary>
	/// With no path the boss idles, and it starts a search toward the player only when the player
	/// is within MaxVisibleDistance and the seeker neither holds a path nor is searching; it
	/// returns false until travel reaches the destination.
	/// </summary>
	public bool PerseguirConPath() {
		if (path == null) {
			animation.CrossFade(Idle1AnimationName);
			if (Vector3.Distance(Target.transform.position, transform.position) < characterInfo.MaxVisibleDistance) {
				if (!PathFinder.HavePath() && !PathFinder.Seeking) {
					GoTo(Target.transform.position);
				}
			}
			return false;
		} else {
			UpdateTravel();
			
			return MyFixedUpdate();
		}
	}
	
	/// <summary>
	/// Eases the heading part of the way from the current facing toward the target point, a
	/// fraction of Time.deltaTime times turnSpeed, then slows the boss by how far it turned. E.g. a
	/// gap of 0.1 with turnEffect 100 gives turnSpeedFactor 10, so at speed 20 the boss moves at 10
	/// and the walk clip plays at 0.5.
	/// </summary>
	private void UpdateTravel() {
		if (path.Count > 0) {
			targetVector = PathFinder.Network.NodeList[(int)path[0]];
		} else {
			targetVector = destination;
		}
		
		DrawCurrentPath();
		
		lineOfSight = targetVector - transform.position;
		// The height difference is dropped so the boss turns only about the vertical axis.
		lineOfSight.y = 0;
		lineOfSight.Normalize();
		
		
		lineOfSight = Vector3.Lerp (transform.forward, lineOfSight, Time.deltaTime * turnSpeed);
		
		turnSpeedFactor = (transform.forward - lineOfSight).magnitude * turnEffect;
		
		Vector3 lookAtTarget = transform.position + lineOfSight;
		
		transform.LookAt (lookAtTarget);    
		
		animation[WalkAnimationName].speed = (speed - turnSpeedFactor) / speed;
		animation.CrossFade(WalkAnimationName);
	}

	public bool Perseguir() {
		return false;
	}

	public bool Evadir() {
		return false;
	}

	/// <summary>
	/// Has no cooldown: it waits on the shared flag and fires through Utilidades.Shoot once for
	/// each end event.
	/// </summary>
	public bool Atacar() {
		faceTarget();
		
		if (!animation.IsPlaying(FirelineAnimationName)) {
			animation.Play(FirelineAnimationName);
		}
		
		if (AnimationEndCalled) {
			Utilidades.Shoot(gameObject);
			AnimationEndCalled = false;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Starts the wave clip only when the cooldown has passed and IsCleanShot sees the player
	/// ahead, and restarts it when the hurt clip is playing. Once the clip's event has fired and
	/// the cooldown still allows it, the projectile spawns at the boss's own position and the next
	/// shot time moves on by the retrigger delay.
	/// </summary>
	public bool AtacarConOndaExpansiva() {
		characterInfo.CurrentWeapon = (int)WeaponEnum.Boss1Wave;
		
		faceTarget();
		
		if (Time.time >= characterInfo.GetWeaponNextShootTime(characterInfo.CurrentWeapon)) {
			if (IsCleanShot()) {
				if (!animation.IsPlaying(WaveAnimationName) || animation.IsPlaying(HurtAnimationName)) {
					AnimationEndCalled = false;
					animation.CrossFade(WaveAnimationName);
				}
			} else {
				// A blocked line of fire ends this step without firing, even when the flag is
				// already set.
				return false;
			}
		}
		
		if (AnimationEndCalled && Time.time >= characterInfo.GetWeaponNextShootTime(characterInfo.CurrentWeapon)) {
			float charateristicDelay = characterInfo.GetWeaponRetriggerDelay(characterInfo.CurrentWeapon);
			characterInfo.SetWeaponNextShootTime(characterInfo.CurrentWeapon, Time.time + charateristicDelay);

			Vector3 bulletStart = Vector3.zero;
			GameObject bullet1 = Instantiate(Aventura.WaveBulletTemplate, transform.position + bulletStart, new Quaternion()) as GameObject;

			BulletWaveCollisionMonitorCS monitor = bullet1.GetComponent(typeof(BulletWaveCollisionMonitorCS)) as BulletWaveCollisionMonitorCS;
			monitor.weaponId = characterInfo.CurrentWeapon;
			monitor.shooter = gameObject;
			monitor.damageQty = characterInfo.GetWeaponDamageQty(characterInfo.CurrentWeapon);

			AnimationEndCalled = false;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Needs no clear line of fire. Each volley drops six bombs, 200 to 300 units above the player;
	/// the first five are scattered up to 50 units either way in x and z, and the sixth (i = 5)
	/// falls straight over the player.
	/// </summary>
	public bool AtacarConBombasAereas() {
		characterInfo.CurrentWeapon = (int)WeaponEnum.Boss1AirBomb;

		faceTarget();
		
		if (Time.time >= characterInfo.GetWeaponNextShootTime(characterInfo.CurrentWeapon)) {
			if (!animation.IsPlaying(RainAnimationName) || animation.IsPlaying(HurtAnimationName)) {
				AnimationEndCalled = false;
				animation.CrossFade(RainAnimationName);
			}
		}
		
		if (AnimationEndCalled && Time.time >= characterInfo.GetWeaponNextShootTime(characterInfo.CurrentWeapon)) {
			float charateristicDelay = characterInfo.GetWeaponRetriggerDelay(characterInfo.CurrentWeapon);
			characterInfo.SetWeaponNextShootTime(characterInfo.CurrentWeapon, Time.time + charateristicDelay);

			Vector3 bulletStart = Vector3.zero;
			for (int i = 0; i <= 5; i++) {
				bulletStart = new Vector3(Target.transform.position.x, Target.transform.position.y + 200 + (Random.value * 100), Target.transform.position.z);

				if (i < 5) {
					bulletStart.x += 50 - (Random.value*100);
					bulletStart.z += 50 - (Random.value*100);				
				}

				GameObject bullet1 = Instantiate(Aventura.AirBombBulletTemplate, bulletStart, new Quaternion()) as GameObject;
				// Each bomb gets a strong downward push with a small random sideways part between
				// 0 and 1.
				bullet1.rigidbody.AddForce(new Vector3(Random.value, -10000, Random.value));
				
				BulletAirBombCollisionMonitorCS monitor = bullet1.GetComponent(typeof(BulletAirBombCollisionMonitorCS)) as BulletAirBombCollisionMonitorCS;
				monitor.weaponId = characterInfo.CurrentWeapon;
				monitor.shooter = gameObject;
				monitor.damageQty = characterInfo.GetWeaponDamageQty(characterInfo.CurrentWeapon);

				AnimationEndCalled = false;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Works like the wave attack, but the idle clip is queued after the fire clip, and the
	/// projectile starts at WeaponPosition converted from the boss's local space to world space and
	/// is pushed toward the player.
	/// </summary>
	public bool AtacarConLineaDeFuego() {
		characterInfo.CurrentWeapon = (int)WeaponEnum.Boss1FireLine;
		
		faceTarget();
		
		if (Time.time >= characterInfo.GetWeaponNextShootTime(characterInfo.CurrentWeapon)) {
			if (IsCleanShot()) {
				if (!animation.IsPlaying(FirelineAnimationName) || animation.IsPlaying(HurtAnimationName)) {
						AnimationEndCalled = false;
						animation.CrossFade(FirelineAnimationName);
						animation.CrossFadeQueued(Idle1AnimationName);
				}
			} else {
				return false;
			}
		}
		
		if (AnimationEndCalled && Time.time >= characterInfo.GetWeaponNextShootTime(characterInfo.CurrentWeapon)) {
			float charateristicDelay = characterInfo.GetWeaponRetriggerDelay(characterInfo.CurrentWeapon);
			characterInfo.SetWeaponNextShootTime(characterInfo.CurrentWeapon, Time.time + charateristicDelay);

			Vector3 bulletStart = Vector3.zero;
			Vector3 weaponPosition = transform.TransformPoint(bulletStart.x + characterInfo.WeaponPosition.x, bulletStart.y + characterInfo.WeaponPosition.y, bulletStart.z + characterInfo.WeaponPosition.z);
			GameObject bullet1 = Instantiate(Aventura.FireLineBulletTemplate, weaponPosition, new Quaternion()) as GameObject;
			if (Target != null) {
				bullet1.transform.LookAt(Target.transform.position);
			} else {
				bullet1.transform.forward = transform.forward;
			}
			bullet1.rigidbody.AddForce(bullet1.transform.forward * 5000);

			BulletFireLineCollisionMonitorCS monitor = bullet1.GetComponent(typeof(BulletFireLineCollisionMonitorCS)) as BulletFireLineCollisionMonitorCS;
			monitor.weaponId = characterInfo.CurrentWeapon;
			monitor.shooter = gameObject;
			monitor.damageQty = characterInfo.GetWeaponDamageQty(characterInfo.CurrentWeapon);

			AnimationEndCalled = false;
			return true;
		}
		
		return false;
	}

	void faceTarget() {
		transform.LookAt(Target.transform.position);
	}

	/// <summary>
	/// Casts from the boss position raised by TargetCenter along the boss's facing and skips layer
	/// 2, Unity's Ignore Raycast layer; it returns true only when the first hit carries the
	/// player's tag. Callers run faceTarget first so the facing points at the player.
	/// </summary>
	private bool IsCleanShot() {
		Vector3 fromPosition = transform.position + TargetCenter;
		RaycastHit hitInfo;
		int collisionMask = 1 << 2;
		collisionMask = ~collisionMask;

		if (Physics.Raycast(fromPosition, transform.forward, out hitInfo, Mathf.Infinity, collisionMask)) {
			if (hitInfo.transform.tag == Target.tag) {
				return true;
			} else {
				return false;
			}
		} else {
            return false;
		}
	}

	/// <summary>
	/// With no path the boss idles and, when no search is running, heads for the network node
	/// farthest from the player; after that it travels the same way as the chase.
	/// </summary>
	public bool EvadirConPath() {
		if (path == null) {
			animation.CrossFade(Idle1AnimationName);
			if (!PathFinder.Seeking) {
				int mostDistantNode = PathFinder.ScanForMostDistantNode(Target.transform.position);
				GoTo(PathFinder.Network.NodeList[mostDistantNode]);
			}
			return false;
		} else {
			UpdateTravel();
			
			return MyFixedUpdate();
		}
	}

	public bool MonitorearZona() {
		return false;
	}

	void OnHit(BulletHitInfo rayAndHit) {
		// A dead boss takes no more hits.
		if (Dead) {
			return;
		}
		// Damage is taken only while idle or once an attack clip is past its payload fraction.
		if (animation.IsPlaying(Idle1AnimationName)
            || (animation.IsPlaying(WaveAnimationName) && animation[WaveAnimationName].normalizedTime > WavePayloadNormalizedTime)
            || (animation.IsPlaying(RainAnimationName) && animation[RainAnimationName].normalizedTime > RainPayloadNormalizedTime)
            || (animation.IsPlaying(FirelineAnimationName) && animation[FirelineAnimationName].normalizedTime > FirelinePayloadNormalizedTime)) {
			// The boss energy display follows every accepted hit.
			characterInfo.SetEnergy(characterInfo.GetEnergy() - rayAndHit.weaponDamage);
			Aventura.BossEnergy.Energy = characterInfo.Energy;
			// Energy is checked after the subtraction; reaching zero kills.
			if (characterInfo.Energy <= 0) {
				characterInfo.Energy = 0;
				Aventura.BossEnergy.Energy = 0;
				string AccionFallida = string.Empty;
				bool ShouldBeRemoved = false;
				// Dead makes the death animation and camera change happen once.
				if (!Dead) {
					animation.CrossFade(Death1AnimationName);
					// Death hands the view to the object named DoorCamera over one second and
					// plays that object's animation; if the player's dead state is active, it is
					// cleared and the player is left with 1 energy.
					GameObject doorCamera = GameObject.Find("DoorCamera");
					CrossFadeCamera crossFade = doorCamera.AddComponent(typeof(CrossFadeCamera)) as CrossFadeCamera;
					crossFade.camera1 = Camera.main;
					crossFade.camera2 = doorCamera.camera;
					crossFade.fadeTime = 1;
					doorCamera.animation.Play();
					Dead = true;

					if (Utilidades.GetAventura().Game.PlayerDeadActive) {
						Utilidades.GetAventura().SetPlayerDeadActive(false);
						Utilidades.GetAventura().PlayerCharacter.Energy = 1;
					}
				}
				int acto = Aventura.NumeroActo;
				
				// The kill counts only if the action objectives accept this shooter and this boss;
				// then it adds to the global and current-act kill totals and calls Kill, otherwise
				// the returned message is shown as fading text.
				if (Aventura.ChequearObjetivosDeAccion(rayAndHit.shooter.name, name, ref AccionFallida, ref ShouldBeRemoved)) {
					Aventura.GlobalScore.totalKills++;
					Aventura.Acts[acto].PlayerScore.totalKills++;
					Kill();
				} else {
					Utilidades.PostFadeingText(AccionFallida);
				}
			} else {
				animation.CrossFade(HurtAnimationName);
				// ObjPain stops the attacks until the hurt clip's end event pops it; a hit while
				// it is on top adds no second one.
				if ((ObjetivoVehiculo) Objetivos.Peek() != ObjetivoVehiculo.ObjPain)
					Objetivos.Push(ObjetivoVehiculo.ObjPain); 
			}
		}
	}
	
	/// <summary>
	/// Receives the clip name that Start stored as stringParameter; any clip sets the shared flag.
	/// </summary>
	public void OnAnimationEnd(string SomeValue) {
		AnimationEndCalled = true;
		if (SomeValue == Death1AnimationName) {
		} else if (SomeValue == HurtAnimationName) {
			if ((ObjetivoVehiculo) Objetivos.Peek() == ObjetivoVehiculo.ObjPain)
				Objetivos.Pop(); 
		}	
	}
	
	/// <summary>
	/// Draws the remaining path as white lines between consecutive nodes in the Scene view.
	/// </summary>
	public void DrawCurrentPath() {
		if (path != null) {
			for (int i=1;i<path.Count;i++)
			{
				Debug.DrawLine(PathFinder.Network.NodeList[(int) path[i-1]],PathFinder.Network.NodeList[(int) path[i]], Color.white);
			}
		}
	}

	/// <summary>
	/// The cyan sphere and ray start at the boss position offset by the full center of the player's
	/// controller; the green sphere marks WeaponPosition added to the boss position.
	/// </summary>
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Vector3 TargetCenter = Vector3.zero;
		if (Target != null) {
			CharacterController TargetCenterCont = Target.GetComponent(typeof(CharacterController)) as CharacterController;
			TargetCenter = TargetCenterCont.center;
		}
		Gizmos.DrawWireSphere(transform.position + TargetCenter, 10);
		Gizmos.DrawRay(transform.position + TargetCenter, transform.forward * 100);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position + characterInfo.WeaponPosition, 10);
	}

}
