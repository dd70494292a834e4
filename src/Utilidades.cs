/*
 * Holds shared gameplay helpers and the small data types they pass around. Utilidades is a struct
 * used only through its static members. It finds and caches the player, the CAventura object and
 * the two cameras, and it keeps one HUD fading-text slot and a list of GUI rectangles for mouse
 * hit-testing. StartMission starts a level load and posts a flag, and ShouldSetMenuOff consumes
 * that flag once the named level has loaded. Shoot applies the retrigger delay and the charge
 * rules, then either spawns a projectile or raycasts and sends OnHit with a BulletHitInfo. The
 * other helpers play one-shot sounds, choose a running clock, and test two OBB snapshots for
 * overlap.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shoot sends this as the argument of "OnHit" to the root of an object its hitscan ray has hit.
/// </summary>
public class BulletHitInfo
{
	public Ray ray;
	public int weaponId;
	public float weaponDamage;
	public GameObject shooter;
	
	public BulletHitInfo(GameObject shooter, int weaponId, float weaponDamage, Ray ray)
	{
		this.weaponId = weaponId;
		this.shooter = shooter;
		this.ray = ray;
		this.weaponDamage = weaponDamage;
	}
}

/// <summary>
/// Copies the transform's position and axes when it is constructed, so later movement of the
/// transform does not update it. size is the full extent along right (x), up (y) and forward (z).
/// </summary>
public class OBB
{
    public readonly Vector3 pos;
    public readonly Vector3 forward;
    public readonly Vector3 right;
    public readonly Vector3 up;
    public readonly Vector3 size;
    public readonly float len;
	
    public OBB(Transform ts, Vector3 sizeValue)
    {
        this.pos = ts.position;
        this.forward = ts.forward;
        this.right = ts.right;
        this.up = ts.up;
        this.size = sizeValue;
        // This is the diagonal length of the full size. For example, a size of (2,2,1) gives a len
        // of 3. TestIntersection does not read it.
        this.len = sizeValue.magnitude;
    }
	
}

public class BlancoTriggerExternoInfo {
    public GameObject sender;
  
    public BlancoTriggerExternoInfo(GameObject sender) {
        this.sender = sender;
    }
   
}

/// <summary>
/// Static fields live outside any scene, so they keep their values across level loads. Unity's ==
/// treats a destroyed object as null, so a cached scene object from an unloaded level triggers a
/// fresh lookup.
/// </summary>
public struct Utilidades {
	private static GameObject PlayerInstance;
	private static CAventura AventuraInstance;
	
	private static Camera MenuCamera;
	private static Camera MainCamera;
	
	///////////////////////////////////////////////////////////////////////////////////////
	// STUFF IN THE HUD /////////////////////////
	public static string TEXT_AGOTADO = "";
	/// <summary>
	/// There is only one slot. Each PostFadeingText call overwrites every field, so a new text
	/// replaces the one already showing.
	/// </summary>
	public static FadeingText_t FadeingText;
	public struct FadeingText_t {
		public bool active;
		public string Caption;
		public float alpha;
		public float DeathTime;
		public float timer;
		public float Speed;
		public Vector2 position;
		public bool WithMovement;
		public int IconIndex;

	}
	
	public static void PostFadeingText(string Texto){
		// Posts the text with no movement and an icon index of -1.
		PostFadeingText(Texto, false, -1);
	}
	
	public static void PostFadeingText(string Texto, bool WithMovement, int IconIndex){
		// timer and DeathTime start at the same value, so the countdown begins full. alpha starts
		// at 2.
		float DefaultDeathTime = 5000.0f;
		
		Utilidades.FadeingText.Speed = .02f;
		Utilidades.FadeingText.Caption = Texto;
		Utilidades.FadeingText.active = true;
		Utilidades.FadeingText.alpha = 2;
		Utilidades.FadeingText.timer = DefaultDeathTime;
		Utilidades.FadeingText.DeathTime = DefaultDeathTime;
		Utilidades.FadeingText.position = new Vector2(0,0);

		Utilidades.FadeingText.WithMovement = false;
		Utilidades.FadeingText.WithMovement = WithMovement;
		
		Utilidades.FadeingText.IconIndex = IconIndex;

	}
	
	// This function must be called at OnLevelWasLoaded()
	public static void OnLevelWasLoaded(int Level){
		// Refreshes the cache after a scene change, because the previous player object belonged to
		// the old scene.
		PlayerInstance = GameObject.FindGameObjectWithTag("Player");
	}
	
	public static GameObject GetPlayer()
	{

		// The search runs again until an object tagged "Player" exists. Until then the method
		// returns null.
		if (PlayerInstance == null) 
			PlayerInstance = GameObject.FindGameObjectWithTag("Player");
		
		return PlayerInstance;

	}
	
	/////////////////////////////////////////////////////////////////////////////
	/// CAMERA MENUS & STUFF
	public static Camera GetMenuCamera(){
		
		
		// The name must match exactly. If no such object exists, the method returns null and
		// searches again on the next call.
		if (MenuCamera == null){
			GameObject obj = GameObject.Find("Menu_Camera");
			if (obj != null)
				MenuCamera = obj.GetComponent(typeof(Camera)) as Camera;
			
		}
		return MenuCamera;
	}
	
	public static Camera GetMainCamera(){
		
		if (MainCamera == null){
			GameObject obj = GameObject.Find("Main Camera");
			if (obj != null)
				MainCamera = obj.GetComponent(typeof(Camera)) as Camera;
			
		}
		return MainCamera;
	}
	
	public static void SetMenuCameraActive(bool Active){
		// Uses the same lazy lookup as GetMenuCamera. If the camera is missing, the call has no
		// effect.
		if (MenuCamera == null){
			GameObject obj = GameObject.Find("Menu_Camera");
			if (obj != null)
				MenuCamera = obj.GetComponent(typeof(Camera)) as Camera;
			
		}
		
		if (MenuCamera != null){
			MenuCamera.enabled = Active;
		}
	}

	public static void SetMainCameraActive(bool Active){
		if (MainCamera == null){
			GameObject obj = GameObject.Find("Main Camera");
			if (obj != null)
				MainCamera = obj.GetComponent(typeof(Camera)) as Camera;
			
		}
		
		// Besides the camera, the particle emitters on it and its children are switched so that
		// their emission follows Active.
		if (MainCamera != null){
			MainCamera.enabled = Active;
			
			ParticleEmitter[] pEmitters = MainCamera.GetComponentsInChildren(typeof(ParticleEmitter)) as ParticleEmitter[];
			
			if (pEmitters != null)
				if (pEmitters.Length > 0)
				foreach(ParticleEmitter pe in pEmitters)
					pe.emit = Active;
		}
	}
	
	public static void SetDoorCameraActive(bool Active){
		// This camera is not cached, so each call searches by name. The object must carry a Camera
		// component.
		GameObject DoorCameraObj = GameObject.Find("DoorCamera");
		if (DoorCameraObj != null){
			Camera DoorCamera = DoorCameraObj.GetComponent(typeof(Camera)) as Camera;
			DoorCamera.enabled = Active;
		
			ParticleEmitter[] pEmitters = DoorCameraObj.GetComponentsInChildren(typeof(ParticleEmitter)) as ParticleEmitter[];
		
			if (pEmitters != null)
				if (pEmitters.Length > 0)
				foreach(ParticleEmitter pe in pEmitters)
					pe.emit = Active;
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////
	/// LEVELS, SCENES & ADVENTURE stuff
	public static CAventura GetAventura()
	{
		
		// Finds the first CAventura in the loaded scenes and keeps it until it is destroyed.
		if (AventuraInstance == null)
			AventuraInstance = Object.FindObjectOfType(typeof(CAventura)) as CAventura;
		
		return AventuraInstance;

	}
	
	/// This should be what to call if the player wants to start a mission.
	public static bool SetMenuActiveWhenLoadEndsPosted = false;
	public static string waitingLevelNameIsLoaded = "";
	/// <summary>
	/// Acts only when a different level is requested, that level is streamable and fully streamed
	/// (progress exactly 1.0), and no load is in progress. In any other case it returns without
	/// doing anything and without telling the caller.
	/// </summary>
	public static void StartMission(string targetLevel)
	{

		// If we are on the right level, do nothing.
		if (Application.loadedLevelName != targetLevel){
			// If the target level is loaded and we currently aren't loading a Level, load teh mision...
			if (Application.CanStreamedLevelBeLoaded(targetLevel) && Application.GetStreamProgressForLevel(targetLevel) == 1.0f && !Application.isLoadingLevel)
			{	
				// These two statics survive the load, and ShouldSetMenuOff compares them with the
				// loaded level to finish the switch.
				SetMenuActiveWhenLoadEndsPosted = true;
				waitingLevelNameIsLoaded = targetLevel;
				
				CAventura adv = GetAventura();
				// Adds the time spent in the level being left to the running total, for example
				// 95.5 s, before the load resets timeSinceLevelLoad.
				adv.GlobalScore.totalTime += Time.timeSinceLevelLoad;
				adv.ScoreAct = adv.NumeroActo;
				
				GameObject obj = GameObject.Find("FadeoutContainer");
				if (obj != null)
				{
					// Covers the left half of the screen with opaque black, for example a rect of
					// 0,0,640,720 on a 1280x720 screen. The object must have a GUITexture.
					GUITexture Fadeout = obj.GetComponent(typeof(GUITexture)) as GUITexture;
					
					Fadeout.color = new Color (0, 0, 0, 1);
					Fadeout.pixelInset = new Rect (0, 0, Screen.width / 2f, Screen.height);
				}
				

				// Everything from StartMission up to here runs in the same call, before the old
				// scene is unloaded.
				Application.LoadLevel(targetLevel);
			}
			
			
		}
	}
	
	public static void ShouldSetMenuOff()
	{
		// Does anything only once after each successful StartMission. Clearing the flag makes
		// later calls return at once until the next mission starts.
		if (SetMenuActiveWhenLoadEndsPosted){
			if (Utilidades.waitingLevelNameIsLoaded == Application.loadedLevelName){
				CAventura adv = GetAventura();
				adv.SetSequenceActiveWithTimeout(2);
				
				SetMenuActiveWhenLoadEndsPosted = false;
			}
		}
	}

	
	/////////////////////////////////////////////////////////////////////////////
	/// SOUND STUFF
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float MinDistance, float MaxDistance, float Pitch)
    {
		// Each call creates its own audio object, which is destroyed once the clip has played at
		// its pitch.
		GameObject obj = new GameObject ("One shot audio" );
		obj.transform.position = position;

		AudioSource source = obj.AddComponent(typeof(AudioSource)) as AudioSource;

		source.clip = clip;
		source.volume = volume;
		source.minDistance = MinDistance;
		source.maxDistance = MaxDistance;
		// Linear rolloff makes the volume fall from full at MinDistance to silent at MaxDistance.
		source.rolloffMode = AudioRolloffMode.Linear;
		source.pitch = Pitch;
		
		source.playOnAwake = false;
		
		source.Play ();

		// A higher pitch plays the clip faster. For example, a 3 s clip at pitch 1.5 is destroyed
		// after 2 s, and at pitch 0.5 after 6 s.
		Object.Destroy (obj, clip.length / Pitch);
    }
	
	
	/// <summary>
	/// Plays at a fixed pitch of 1 with the AudioSource's default distance settings. The object
	/// lives for exactly the length of the clip.
	/// </summary>
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float rolloffFactor)
    {
		GameObject obj = new GameObject ("One shot audio" );
		obj.transform.position = position;

		AudioSource source = obj.AddComponent(typeof(AudioSource)) as AudioSource;

		source.clip = clip;
		source.volume = volume;
		source.pitch = 1;
		
		source.playOnAwake = false;
		
		source.Play ();

		Object.Destroy (obj, clip.length);
    }
	
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float rolloffFactor, float pitch)
    {
		GameObject obj = new GameObject ("One shot audio" );
		obj.transform.position = position;

		AudioSource source = obj.AddComponent(typeof(AudioSource)) as AudioSource;

		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		
		source.playOnAwake = false;
		
		source.Play ();

		// The lifetime is scaled by the pitch, as in the distance-based overload.
		Object.Destroy (obj, clip.length / pitch);
    }
	
	public static void PlayClipAtPoint(AudioClip clip)
    {
		GameObject obj = new GameObject ("One shot audio" );
		// Placed at the world origin, using the AudioSource's default volume and pitch.
		obj.transform.position = Vector3.zero;

		AudioSource source = obj.AddComponent(typeof(AudioSource)) as AudioSource;

		source.clip = clip;

		source.Play ();

		Object.Destroy (obj, clip.length);
    }
	
	public static void PlayClipAtPoint(AudioClip clip, Transform parent)
    {
		GameObject obj = new GameObject ("One shot audio");
		// Parented so that the sound follows the parent. It is also destroyed if the parent is
		// destroyed first.
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;

		AudioSource source = obj.AddComponent(typeof(AudioSource)) as AudioSource;

		source.clip = clip;

		source.Play ();

		Object.Destroy (obj, clip.length);
    }
	
	/////////////////////////////////////////////////////////////////////////////
	/// SHOOT sgoggator
	
	public static bool IsCleanShot( GameObject shooter, GameObject target )
	{
		// The shooter must have a Rigidbody or a CharacterController. Its local center is added to
		// both points without rotation, so both ends of the line are raised by the same offset.
		Vector3 center;
		
		if (shooter.rigidbody)
			center = shooter.rigidbody.centerOfMass;
		else 
			center = ((CharacterController)shooter.GetComponent(typeof(CharacterController))).center;
		
		RaycastHit outTest = new RaycastHit();
		
        
		Vector3 bodyTarget = target.transform.position + center;
		
		Vector3 origen = shooter.transform.position + center;
		
		// True when nothing lies between the two points, or the first thing on the line is the
		// target itself.
		if (!Physics.Linecast(origen, bodyTarget, out outTest))
        {
			// When Linecast hits nothing, the hit stays empty and its transform is null, so the
			// shot counts as clear.
			if (outTest.transform == null)
				return true;
		}
		else if (outTest.transform.root == target.transform.root)
			return true;
		
		
		
		// Reached when something other than part of the target's hierarchy lies first on the line.
		return false;
		
	}
	
	public static void Shoot( GameObject shooter )
	{
				
		// The player's CharacterInfo comes from the adventure object. Any other shooter must carry
		// its own CharacterInfo component.
		CAventura adv = GetAventura();
		CharacterInfo shooterInfo;
		
		if (shooter.tag == "Player")
			shooterInfo = adv.PlayerCharacter;
		else 
			shooterInfo = (CharacterInfo)shooter.GetComponent(typeof(CharacterInfo));
		
		Vector3 forward = shooter.transform.forward;
		
		// pilla el centro del g.o. para lanzar desde ahi y no desde sus pies -> magic !!
		Vector3 center;
		
		if (shooter.rigidbody)
			center = shooter.rigidbody.centerOfMass;
		else 
			center = ((CharacterController)shooter.GetComponent(typeof(CharacterController))).center;
		

		// The muzzle point is center plus WeaponPosition in the shooter's local space, turned to
		// world space so that it rotates with the shooter. For example, center (0,1,0) plus weapon
		// (0.3,0,0.5) gives the local point (0.3,1,0.5).
		Vector3 BulletSource = shooter.transform.TransformPoint(
		        center.x + shooterInfo.WeaponPosition.x,
		        center.y + shooterInfo.WeaponPosition.y,
		        center.z + shooterInfo.WeaponPosition.z);

		
		
		// While the weapon is still cooling down, the call does nothing.
		if (Time.time < shooterInfo.GetWeaponNextShootTime(shooterInfo.CurrentWeapon))
		{
			return;
		}
		
		float retriggerDelay = shooterInfo.GetWeaponRetriggerDelay(shooterInfo.CurrentWeapon);
		// The next allowed time is set before the charge check, so a try with an empty weapon also
		// starts the retrigger delay.
		shooterInfo.SetWeaponNextShootTime(shooterInfo.CurrentWeapon, Time.time + retriggerDelay);
	
		// CHEQUEO DE CARGA
		if (!shooterInfo.GetWeaponCargaInfinita(shooterInfo.CurrentWeapon))
		{
			if (shooterInfo.GetWeaponCharge(shooterInfo.CurrentWeapon) <= 0)
			{
				// Only indices 0 to 2 are searched. The first one with charge or infinite charge
				// becomes current, but nothing is fired on this call. If none qualifies, the
				// weapon stays as it is.
				for (int i = 0; i < 3; i++)
				{
				if (shooterInfo.GetWeaponCharge(i) > 0 || shooterInfo.GetWeaponCargaInfinita(i))
					{
						shooterInfo.CurrentWeapon = i;
						break;
					}
				}
				return;
			}
			// Uses one unit of charge. If the result drops below zero, it is clamped back to 0.
			shooterInfo.SetWeaponCharge(shooterInfo.CurrentWeapon, shooterInfo.GetWeaponCharge(shooterInfo.CurrentWeapon)-1);
			
			if (shooterInfo.GetWeaponCharge(shooterInfo.CurrentWeapon) < 0)
				shooterInfo.SetWeaponCharge(shooterInfo.CurrentWeapon, 0);
		}
		
			// Projectile mode: a per-weapon prefab is spawned at the muzzle point and pushed along
			// the shooter's forward direction. The prefab needs a Rigidbody and a
			// BulletCollisionMonitorCS.
			if (shooterInfo.GetWeaponSmartBullets(shooterInfo.CurrentWeapon)){
				GameObject objBullet = null;
				switch((WeaponEnum)shooterInfo.CurrentWeapon){
				case WeaponEnum.Viento: // Viento
					objBullet = Object.Instantiate(adv.VientoBulletTemplate, BulletSource, new Quaternion() ) as GameObject;
					break;
				case WeaponEnum.Fuego: // Fuego
					objBullet = Object.Instantiate(adv.FuegoBulletTemplate, BulletSource, new Quaternion() ) as GameObject;
					break;
				case WeaponEnum.Trueno: // Trueno
					objBullet = Object.Instantiate(adv.TruenoBulletTemplate, BulletSource, new Quaternion() ) as GameObject;
					break;
				case WeaponEnum.Boss1Wave: // Boss Wave
					objBullet = Object.Instantiate(adv.WaveBulletTemplate, BulletSource, new Quaternion() ) as GameObject;
					break;
				case WeaponEnum.Boss1AirBomb: // Boss Air Bomb
					objBullet = Object.Instantiate(adv.AirBombBulletTemplate, BulletSource, new Quaternion() ) as GameObject;
					break;
				case WeaponEnum.Boss1FireLine: // Boss FireLine
					objBullet = Object.Instantiate(adv.FireLineBulletTemplate, BulletSource, new Quaternion() ) as GameObject;
					break;
				}
				
				objBullet.transform.forward = shooter.transform.forward;
			
				objBullet.rigidbody.AddForce(objBullet.transform.forward * 10000);
			
				
				// Passes the weapon, the shooter and the damage to the projectile's monitor,
				// because damage is handled there when it hits.
				BulletCollisionMonitorCS BlComponent = (BulletCollisionMonitorCS)objBullet.GetComponent(typeof(BulletCollisionMonitorCS));
				
				BlComponent.weaponId = shooterInfo.CurrentWeapon;
				BlComponent.shooter = shooter;
				BlComponent.damageQty = shooterInfo.GetWeaponDamageQty(shooterInfo.CurrentWeapon);
                
				
			}else{
				// Hitscan mode: the ray starts at position + center with no rotation of the
				// offset, not at the muzzle point, and it reaches 1000 units.
				Ray FireRay = new Ray(shooter.transform.position + center, forward);
				
				RaycastHit tempRayCast = new RaycastHit();
				if (Physics.Raycast(FireRay, out tempRayCast, 1000))
				{
					switch((WeaponEnum)shooterInfo.CurrentWeapon){
					case WeaponEnum.Viento: // Viento
						Object.Instantiate(adv.VientoEndingTemplate, tempRayCast.point, new Quaternion() );
						break;
					case WeaponEnum.Fuego: // Fuego
						Object.Instantiate(adv.FuegoEndingTemplate, tempRayCast.point, new Quaternion() );
						break;
					case WeaponEnum.Trueno: // Trueno
						Object.Instantiate(adv.TruenoEndingTemplate, tempRayCast.point, new Quaternion() );
						break;
					case WeaponEnum.Boss1Wave: // Boss Wave
						Object.Instantiate(adv.WaveEndingTemplate, tempRayCast.point, new Quaternion() );
						break;
					case WeaponEnum.Boss1AirBomb: // Boss Air Bomb
						Object.Instantiate(adv.AirBombEndingTemplate, tempRayCast.point, new Quaternion() );
						break;
					case WeaponEnum.Boss1FireLine: // Boss FireLine
						Object.Instantiate(adv.FireLineEndingTemplate, tempRayCast.point, new Quaternion() );
						break;
					}
					
						// The end effect is spawned on any hit, but OnHit is sent only for
						// player-versus-"Enemigo" hits in either direction. The tag is read on the
						// hit collider's object, and the message goes to its root.
						if (((tempRayCast.transform.gameObject.tag == "Enemigo") && (shooter.tag == "Player")) || ((tempRayCast.transform.gameObject.tag == "Player") && (shooter.tag == "Enemigo")))
						tempRayCast.transform.root.SendMessage("OnHit",
							new BulletHitInfo(shooter, shooterInfo.CurrentWeapon, shooterInfo.GetWeaponDamageQty(shooterInfo.CurrentWeapon), FireRay),
							SendMessageOptions.DontRequireReceiver);
				}
			}
	}
	
	/// <summary>
	/// Time.time stops while timeScale is 0, so real time since startup is used instead. The two
	/// clocks differ, so a value taken before a pause should not be compared with one taken during
	/// it.
	/// </summary>
	public static float GetAvailTime()
	{
        if (Time.timeScale > 0.0f)
            return Time.time;

        return Time.realtimeSinceStartup;
    }
	
	/// <summary>
	/// Separating-axis test for two oriented boxes. The candidate axes are the three face axes of
	/// each box plus the nine cross products of their edge axes. The boxes overlap unless one of
	/// these axes separates them.
	/// </summary>
	public static bool TestIntersection(OBB obb1, OBB obb2)
    {
        Vector3[] test = new Vector3[15]
        {
            obb1.forward,
            obb1.right,
            obb1.up,
            obb2.forward,
            obb2.right,
            obb2.up,
            Vector3.Cross(obb1.forward, obb2.forward).normalized,
            Vector3.Cross(obb1.forward, obb2.right).normalized,
            Vector3.Cross(obb1.forward, obb2.up).normalized,
            Vector3.Cross(obb1.right, obb2.forward).normalized,
            Vector3.Cross(obb1.right, obb2.right).normalized,
            Vector3.Cross(obb1.right, obb2.up).normalized,
            Vector3.Cross(obb1.up, obb2.forward).normalized,
            Vector3.Cross(obb1.up, obb2.right).normalized,
            Vector3.Cross(obb1.up, obb2.up).normalized,
        };

        Vector3 d = obb1.pos - obb2.pos;
        // The three half-size axes of each box; a box reaches along a test axis as far as the sum
        // of their projections.
        Vector3[] halfOBB1 = { 0.5f * obb1.size.x * obb1.right, 0.5f * obb1.size.y * obb1.up, 0.5f * obb1.size.z * obb1.forward };
        Vector3[] halfOBB2 = { 0.5f * obb2.size.x * obb2.right, 0.5f * obb2.size.y * obb2.up, 0.5f * obb2.size.z * obb2.forward };

        float d1;
        float ra;
        float rb;
        for (uint i = 0; i < 15; i++)
        {
            // Parallel edge axes give a zero cross product, which stays zero when normalized. Such
            // an axis cannot separate the boxes, so it is skipped.
            if (test[i] == Vector3.zero)
                continue;

            d1 = Vector3.Dot(d, test[i]);

            // For two axis-aligned boxes of size 2 on the x axis, ra and rb are both 1. With
            // centers 3 apart, 3 > 2 and the boxes are separate. With centers 1.5 apart this axis
            // does not separate them.
            ra = Mathf.Abs(Vector3.Dot(halfOBB1[0], test[i])) + Mathf.Abs(Vector3.Dot(halfOBB1[1], test[i])) + Mathf.Abs(Vector3.Dot(halfOBB1[2], test[i]));
            rb = Mathf.Abs(Vector3.Dot(halfOBB2[0], test[i])) + Mathf.Abs(Vector3.Dot(halfOBB2[1], test[i])) + Mathf.Abs(Vector3.Dot(halfOBB2[2], test[i]));
			
			// The boxes are separate if the distance exceeds their summed reaches on some axis.
			if (Mathf.Abs(d1) > ra + rb)
			{
				return false;
			}
        }

        return true;
    }

	
	
	/////////////////////////////////////////////////////////////////////////////
	/// GUI RECTANGLES STUFF
	
	public static ArrayList guiRects = new ArrayList();

	// This function should be called in OnGui()
	public static void ClearGUIRects()
	{
		// Must run at the start of each OnGUI pass; otherwise the rectangles from earlier frames
		// would pile up.
		guiRects.Clear();
	}
	
	// This should be called in in OnGUI, before DoSomething2D
	public static void AddGuiRect(Rect r){
		// Stores the rectangle boxed in the ArrayList. It is unboxed when read.
		guiRects.Add(r);
	}
	
	
	// Should be called in OnGUI, AFTER .. DoSomething2D
	public static bool IsMouseOver2Dgui()
	{
		
		// Input.mousePosition has its origin at the bottom left and GUI rectangles have theirs at
		// the top left, so y is flipped. For example, on a 720-pixel-high screen a mouse y of 700
		// becomes 20.
		Vector2 MousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			
		for(int i=0; i < guiRects.Count;i++){
			if ( ((Rect) guiRects[i] ).Contains(MousePos ) )
				return true;
		}
		
		return false;
	}
	
	public static void DrawGuiRects()
	{
		for(int i=0; i < guiRects.Count;i++){
			// Draws each registered rectangle as a labelled box, which shows the areas being
			// hit-tested.
			GUI.Label((Rect)guiRects[i],"GUI", GUI.skin.GetStyle("Box"));
		}
	}
	
}

/// <summary>
/// The values match the integer weapon indices that Shoot casts. Only 0 to 2 can be picked when
/// Shoot switches weapons because the current one is empty.
/// </summary>
public enum WeaponEnum {
    Viento = 0,
    Fuego = 1,
    Trueno = 2,
    Boss1Wave = 3,
    Boss1AirBomb = 4,
    Boss1FireLine = 5,
}

/// <summary>
/// Groups a weapon's charge values (Charge, MaxCharge, CargaInfinita), its timing (NextShootTime,
/// RetriggerDelay), its projectile mode and damage, and the names of its visual and sound
/// resources.
/// </summary>
public struct InstanceWeapon_t
{
	public float Charge;
	public float MaxCharge;
	public float NextShootTime;
	
	public string Name;
	public bool CargaInfinita; 
	public float MaxDistance;
	public string Texture;
	public float BillWidth;
	public float BillHeight;
	public string Mesh;
	public string MeshSkin;
	public Vector3 MeshSpin;
	public Vector3 MeshScale;
	public Vector3 MeshPosition;
	public Vector3 MeshRotation;
	public string SoundFileName;
	public string EndSoundFileName;
	public float RetriggerDelay;
	public bool SmartBullets;
	public float Speed;
	public bool TexAnimation;
	public int TexAnimCount;
	public float DamageQty;
}

///////////////////////////////////////////////////////////////////////////////////////
// A* Stuff 
	
public struct treeNode_t {
	public int CurrNode;
	public int[] NextNode;
	public float[] Dist;
	public int VisitNumber;
	public float Distance;
	public float TentativeDistance;
}
