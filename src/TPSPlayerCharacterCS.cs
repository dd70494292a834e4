/*
 * Drives the player through a CharacterController with one of two control schemes, chosen each
 * frame by Mode. Mode 1 is tank-style: the vertical axis moves along the facing and the horizontal
 * axis turns. Mode 2 is camera-relative, with walk, trot and run states, smoothed speed, gravity,
 * and buffered and mid-air extra jumps. Start moves the player to the named spawn point, adds
 * animation events that later call OnAnimationEnd (shooting, opening the door, leaving the jump
 * pose), and loads tuning values, which persistent data can override. In Mode 2 each frame reads
 * input, then runs direction, gravity, jumping and animation in that order before calling Move and
 * resetting the landing flags.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/TPS Player Character Controller CS")]
public class TPSPlayerCharacterCS : MonoBehaviour {
	/// <summary>
	/// Mode 2 locomotion state: UpdateSmoothedMovementDirection picks Walking, Trotting or Running
	/// from elapsed time, DidJump sets Jumping, and SetIdleState or low velocity sets Idle.
	/// </summary>
	public enum JakAndDexter_CharacterStates
	{
		Idle,
		Walking,
		Trotting,
		Running,
		Jumping,
	}

    /// <summary>
    /// Mode 1 data: moveDirection is rebuilt on each grounded frame, and the whole vector, gravity
    /// included, is scaled by walkSpeed * deltaTime at Move; power also sets the rigidbody push
    /// speed in both modes.
    /// </summary>
    public struct FollowBehindCC_t
    {
        public Vector3 moveDirection;
        public float defWalkSpeed;
        public float walkSpeed;
        public float gravity;
        public float jumpSpeed;
        public float power;
    }
    public CharacterController charController;
	public AudioSource StepsAudio;
	public AudioClip WalkClip;
	public AudioClip RunClip;
    /// <summary>
    /// 1 selects the tank-style scheme and 2 the camera-relative one; any other value leaves the
    /// character without movement updates.
    /// </summary>
    public int Mode = 2;
    /// <summary>
    /// Degrees per second for RotateTowards, replaced from the game options in Start and again on
    /// every Update.
    /// </summary>
    public float RotateSpeed = 200;
    public float FastRotateSpeed = 800;
    public FollowBehindCC_t Mode1Data;
    public JakAndDexterCC_t JakAndDexterData;
    public GameObject CurrentTarget;
    public GameObject SelectionGizmo;

	public Texture2D Icon;

    CAventura Aventura;

    public GameObject SelfProtectShield;
	
	void Start() {
        Aventura = Utilidades.GetAventura();
		charController = GetComponent(typeof(CharacterController)) as CharacterController;
		
		// The player only moves when a spawn name is set and an object with that name exists;
		// otherwise it keeps its scene position.
		if (Aventura.Game.CurrentPlayerSpawnPoint != string.Empty)
		{
			GameObject SpawnPoint = GameObject.Find(Aventura.Game.CurrentPlayerSpawnPoint);
			if (SpawnPoint!=null)
			{
				transform.position=SpawnPoint.transform.position;
			}			
		}
		
		// Each event calls OnAnimationEnd with the clip name; for wcfire1 the time is 7/14, which
		// is half the clip length, and that is when the shot is fired.
		AnimationClip clip = animation.GetClip("wcfire1");		
		AnimationEvent evt=new AnimationEvent();
		evt.time = (clip.length / 14.0f) * 7.0f;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter="wcfire1";
		clip.AddEvent(evt);

		clip = animation.GetClip("wcpick");
		evt=new AnimationEvent();
		
		// For example, a 2 s wcpick clip fires at 2 / 140 * 57 ≈ 0.81 s to open the door, and a
		// second event at the clip end returns to idle.
		evt.time = (clip.length / 140.0f) * 57.0f;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter="wcpick";
		clip.AddEvent(evt);

		evt.time = clip.length;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter="wcpick_end";
		clip.AddEvent(evt);

		clip = animation.GetClip("wcjump");
		evt=new AnimationEvent();
		evt.time = (clip.length / 22.0f) * 19.0f;
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter="wcjump";
		clip.AddEvent(evt);
		
		clip = animation.GetClip("wcjump2");
		evt=new AnimationEvent();
		// The wcjump2 clip may be missing, so its event is only added when the clip exists.
		if (clip!=null)
		{
			evt.time = (clip.length);
		}
		evt.functionName = "OnAnimationEnd";
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.stringParameter="wcjump2";
		if (clip!=null)
		{
			clip.AddEvent(evt);
		}
		
		// StepsAudio.enabled works as an is-playing flag: each Play is paired with enabled = true
		// and each Stop with false, and callers test it so the step sound isn't restarted every
		// frame.
		StepsAudio.Stop();
		StepsAudio.enabled=false;
		
		
        
        Mode1Data.defWalkSpeed = 75.0f;
        Mode1Data.walkSpeed = 75.0f;
        Mode1Data.gravity = 200f;
        Mode1Data.jumpSpeed = 1.0f;
        Mode1Data.power = 12.0f;
        
        Mode1Data.moveDirection = Vector3.zero;

        JakAndDexterData.isControllable = true;

        
        RotateSpeed= Aventura.Game.Options.PlayerRotateSpeed;
        FastRotateSpeed = Aventura.Game.Options.PlayerFastRotateSpeed;
        
        // speedSmoothing 100 makes the Lerp factor 100 * deltaTime reach 1 once deltaTime is 0.01
        // or more, so moveSpeed snaps to its target at usual frame rates.
        JakAndDexterData.speedSmoothing = 100;
        JakAndDexterData.walkSpeed = 15;
        JakAndDexterData.trotSpeed = 55;
        // Running is no faster than trotting and is disabled until the persistent data below
        // changes it.
        JakAndDexterData.runSpeed = JakAndDexterData.trotSpeed;
		JakAndDexterData.CanRun = false;
		JakAndDexterData.CanProtect = false;        
        JakAndDexterData.ProtectLimit = 0;
        JakAndDexterData.verticalSpeed = -10.0f;
        JakAndDexterData.runAfterSeconds = 2;
        // With a value of 0, the trot branch is taken whenever Time.time has advanced past
        // walkTimeStart.
        JakAndDexterData.trotAfterSeconds = 0;
        JakAndDexterData.lockCameraTimer = 0.0f;
        JakAndDexterData.moveDirection = transform.forward;
        JakAndDexterData.moveSpeed = 0.0f;
        JakAndDexterData.movingBack = false;
        JakAndDexterData.isMoving = false;
        JakAndDexterData.walkTimeStart = 0.0f;
        JakAndDexterData.canJump = true;
        JakAndDexterData.groundedTimeout = 0.25f;
        JakAndDexterData.jumping = false;
        JakAndDexterData.jumpingReachedApex = false;
        JakAndDexterData.jumpHeight = 12;
        JakAndDexterData.extraJumpHeight = 12;
        JakAndDexterData.gravity = 400;
        JakAndDexterData.jumpRepeatTime = 0.0f;
        JakAndDexterData.jumpTimeout = 0.15f;        
        // -10 keeps any jump from being buffered at start, because Time.time < -10 + 0.15 is
        // false; with jumpRepeatTime at 0, lastJumpTime never blocks a jump.
        JakAndDexterData.lastJumpButtonTime = -10.0f;
        JakAndDexterData.lastJumpTime = -1.0f;
        JakAndDexterData.lastJumpStartHeight = 0.0f;
        JakAndDexterData.touchWallJumpTime = -1.0f;
        JakAndDexterData.inAirVelocity = Vector3.zero;
        JakAndDexterData.lastGroundedTime = 0.0f;
        JakAndDexterData.inAirControlAcceleration = 1.0f;
        JakAndDexterData.fireing = false;
		
		// Values saved in the player state replace the running, step sound and protection settings
		// set above.
		if (Aventura.PlayerCharacter.Persistent_ValidData)
		{
			JakAndDexterData.CanRun = Aventura.PlayerCharacter.Persistent_CanRun;
			JakAndDexterData.runAfterSeconds = Aventura.PlayerCharacter.Persistent_runAfterSeconds;
			JakAndDexterData.runSpeed = Aventura.PlayerCharacter.Persistent_runSpeed;
			StepsAudio.clip = Aventura.PlayerCharacter.Persistent_StepsAudio;
			JakAndDexterData.CanProtect = Aventura.PlayerCharacter.Persistent_CanProtect;
			JakAndDexterData.ProtectLimit = Aventura.PlayerCharacter.Persistent_ProtectLimit;			
		}

	}
	
	/// <summary>
	/// Mode 2 tuning and per-frame state; speeds are units per second and the time fields are
	/// compared against Time.time.
	/// </summary>
	public struct JakAndDexterCC_t
	{
		public JakAndDexter_CharacterStates State;
		public float speedSmoothing;
		public float walkSpeed;
		public float trotSpeed;
		public float runSpeed;
		public float trotAfterSeconds;
		public float runAfterSeconds;
		public float inAirControlAcceleration;
		
		
		public bool movingBack;
		public bool isMoving;
		public float lockCameraTimer;
		public float moveSpeed;
		public float walkTimeStart;
		public Vector3 inAirVelocity;
		
		public bool isControllable;
		public float lastJumpButtonTime;
		
		public float verticalSpeed;
		public float lastGroundedTime;
		
	    public Vector3 moveDirection;
		public bool fireing;
		public bool protecting;
	    public bool jumping;
	    public bool extraJumping;
	    
		public bool jumpingReachedApex;
	
	    public float lastJumpTime;
		public float lastJumpStartHeight;
	    public float touchWallJumpTime;
	
		public bool canJump;
	    public float jumpHeight;
	    public float extraJumpHeight;
		public float gravity;
		public float jumpRepeatTime;
		public float jumpTimeout;
		public float groundedTimeout;

		public CollisionFlags collisionFlags;
		
		public bool CanRun;
		public bool CanProtect;
		public float ProtectLimit;
	}
	/// <summary>
	/// Reports the result of the controller's most recent Move, so it can change after Move within
	/// the same frame.
	/// </summary>
	bool IsGrounded() {
		return charController.isGrounded;
	}
	
	void UpdateSmoothedMovementDirection() {
		if (!JakAndDexterData.isControllable)
		{
			return;
		}
		// Camera.main must exist here; UpdateMode2 clears isControllable when it is null, and that
		// makes this method return early.
		Transform cameraTransform = Camera.main.transform;
		bool grounded = IsGrounded();
		
		Vector3 cForward = cameraTransform.TransformDirection(Vector3.forward);
		cForward.y = 0;
		cForward = cForward.normalized;
		// This is the flat forward vector turned 90° clockwise: a forward of (0,0,1) gives a right
		// of (1,0,0).
		Vector3 cRight = new Vector3(cForward.z, 0, -cForward.x);
		float v = Input.GetAxisRaw("Vertical");
		float h = Input.GetAxisRaw("Horizontal");
		
		if (v < -0.2f) 
		{
			JakAndDexterData.movingBack = true;
		} else
		{
			JakAndDexterData.movingBack = false;
		}

		bool wasMoving = JakAndDexterData.isMoving;
		JakAndDexterData.isMoving = (Mathf.Abs (h) > 0.1f) || (Mathf.Abs (v) > 0.1f);
		
		// For example, full right with no forward gives cRight itself, and diagonal input gives a
		// vector of length ≈1.414.
		Vector3 targetDirection = h * cRight + v * cForward;
		
		if (grounded) {
			// lock camera for short period when transitioning moving & standing still
			JakAndDexterData.lockCameraTimer += Time.deltaTime;
			if (JakAndDexterData.isMoving != wasMoving)
			{
				JakAndDexterData.lockCameraTimer = 0.0f;
			}
			if (targetDirection != Vector3.zero)
			{
				// Below 13.5 (walkSpeed × 0.9), that is when nearly stopped, the character turns
				// at FastRotateSpeed; the vector is normalized afterwards so moveSpeed alone sets
				// the pace.
				if (JakAndDexterData.moveSpeed<JakAndDexterData.walkSpeed*0.9f && grounded)
				{
					JakAndDexterData.moveDirection = Vector3.RotateTowards(JakAndDexterData.moveDirection, targetDirection, FastRotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
					JakAndDexterData.moveDirection = JakAndDexterData.moveDirection.normalized;
				} else
				{
					JakAndDexterData.moveDirection = Vector3.RotateTowards(JakAndDexterData.moveDirection, targetDirection, RotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
					JakAndDexterData.moveDirection = JakAndDexterData.moveDirection.normalized;
				}
			}

			// Clamping keeps diagonals from being faster: with h = v = 1 the magnitude 1.414
			// becomes 1, so trotting gives 55. With no input, targetSpeed is 0 but the state is
			// still chosen from the timer.
			float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);

			JakAndDexterData.State = JakAndDexter_CharacterStates.Idle;
			// Running needs CanRun and more than runAfterSeconds (2 by default) since
			// walkTimeStart.
			if (JakAndDexterData.CanRun && (Time.time - JakAndDexterData.runAfterSeconds > JakAndDexterData.walkTimeStart))
			{
			 	targetSpeed *= JakAndDexterData.runSpeed;
				JakAndDexterData.State = JakAndDexter_CharacterStates.Running;
			}
			else if (Time.time - JakAndDexterData.trotAfterSeconds > JakAndDexterData.walkTimeStart)
			{
				targetSpeed *= JakAndDexterData.trotSpeed;
				JakAndDexterData.State = JakAndDexter_CharacterStates.Trotting;
			}
			else
			{
				targetSpeed *= JakAndDexterData.walkSpeed;
				JakAndDexterData.State = JakAndDexter_CharacterStates.Walking;
			}
			
			JakAndDexterData.moveSpeed = Mathf.Lerp(JakAndDexterData.moveSpeed, targetSpeed, JakAndDexterData.speedSmoothing * Time.deltaTime);

			// While the speed stays under 4.5 (walkSpeed 15 × 0.3), the run timer keeps
			// restarting, so it counts from when the character really started moving.
			if (JakAndDexterData.moveSpeed < (JakAndDexterData.walkSpeed * 0.3f))
			{
				JakAndDexterData.walkTimeStart = Time.time;
			}
			
			// While firing the character stands still, and during the jump clip it moves at a
			// quarter of its speed.
			if (animation.IsPlaying("wcfire1"))
			{
				JakAndDexterData.moveSpeed=0;
			} else if (animation.IsPlaying("wcjump"))
			{
				JakAndDexterData.moveSpeed*=0.25f;
			}
		}
		else {
			if (JakAndDexterData.jumping)
			{
				JakAndDexterData.lockCameraTimer = 0.0f;
			} 
			
			if (JakAndDexterData.isMoving)
			{
				// Air control adds inAirControlAcceleration (1) units per second of velocity
				// toward the input; UpdateMode2 clears it on landing.
				JakAndDexterData.inAirVelocity += targetDirection.normalized * Time.deltaTime * JakAndDexterData.inAirControlAcceleration;
			}
		}
	}

	void Update() {

		// Options are read every frame, so rotate speed changes apply at once.
		OnSettingsChanged();
        
        if (Mode == 1)
        {
            UpdateMode1();
        } else if (Mode == 2)
        {
            UpdateMode2();
        }
	
        FindTargetEnemy();
    }

    void FindTargetEnemy()
    {

    }

    /// <summary>
    /// Destroys every active object tagged SelectionMark.
    /// </summary>
    void RemoveSelectionMarks()
    {
        GameObject [] TargetMarks = GameObject.FindGameObjectsWithTag("SelectionMark");
        for (int n = 0; n < TargetMarks.Length; ++n)
        {
            GameObject.DestroyObject(TargetMarks[n].gameObject);
        }
    }

	void UpdateMode1()
	{
		if (charController.isGrounded) {
		    // While the pick clip plays, the method returns before gravity, weapon selection and
		    // Move, so the character is frozen in place.
		    if (animation.IsPlaying("wcpick"))
		    {
				if (StepsAudio.enabled)
				{
					StepsAudio.Stop();
					StepsAudio.enabled = false;
				}
				return;
            }
		    Mode1Data.gravity = 100.0f;
			if (Input.GetButton("Fire")) {
		        animation.Play("wcfire1");
				if (StepsAudio.enabled)
				{
					StepsAudio.Stop();
					StepsAudio.enabled = false;
				}
			} else {
		        if (Input.GetAxis("Vertical") > 0.1)
				{
					animation.CrossFade("wcwalk");
	        	    Mode1Data.walkSpeed = Mode1Data.defWalkSpeed;
					if (!StepsAudio.enabled)
					{
						StepsAudio.Play();
						StepsAudio.enabled = true;
					}
				} else if (Input.GetAxis("Vertical") < -0.1)
				{
					animation.CrossFade("wcwalk");
	        	    Mode1Data.walkSpeed = Mode1Data.defWalkSpeed;
					if (!StepsAudio.enabled)
					{
						StepsAudio.enabled = true;
						StepsAudio.Play();
					}
				} else
				{
					SetIdleState();
				}
			}
			// Move Side to Side
			if (Input.GetAxis("Horizontal") != 0.0f && Input.GetAxis("Vertical") == 0.0f && !Input.GetButton("Fire")) {
				animation.CrossFade("wcwalk");
				if (!StepsAudio.enabled)
				{
					StepsAudio.enabled = true;
					StepsAudio.Play();
				}
			}
		
			if (!Input.GetButton("Fire")) {
			    // At full horizontal input the character turns 2 degrees per frame.
			    transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + Input.GetAxis ("Horizontal") * 2, transform.eulerAngles.z);
			}
		
			// y is reset to 0 on each grounded frame, so the gravity below only builds up while
			// airborne.
			Mode1Data.moveDirection = new Vector3(0, 0, Input.GetAxis("Vertical"));
			Mode1Data.moveDirection = transform.TransformDirection (Mode1Data.moveDirection);
		
			if (Input.GetButton("Jump")) {
				animation.CrossFade("wcjump");
			    // Jumping lowers gravity from 100 to 20, and jumpSpeed 1 becomes 75 units/s upward
			    // once scaled by walkSpeed.
			    Mode1Data.gravity = 20.0f;
			    Mode1Data.moveDirection.y = Mode1Data.jumpSpeed;
				if (StepsAudio.enabled)
				{
					StepsAudio.Stop();
					StepsAudio.enabled = false;
				}
			}
		
			if (Input.GetButton("Fire")) {
				// Firing cancels horizontal motion, but gravity is still applied below.
				Mode1Data.moveDirection=Vector3.zero;
			}
		}
		// Weapon keys sit outside the grounded check, so they also work in the air.
		if (Input.GetButton("SelectWeapon1")) {
	        Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Viento;
		}
		if (Input.GetButton("SelectWeapon2")) {
	        Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Fuego;
		}		
        if (Input.GetButton("SelectWeapon3"))
        {
            Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Trueno;
        }

        Mode1Data.moveDirection.y -= Mode1Data.gravity * Time.deltaTime;
		charController.Move(Mode1Data.moveDirection * (Time.deltaTime * Mode1Data.walkSpeed));		
		
	}
	
	void SetAnimationAndSound()
	{
		// The shield is only deactivated when it is active, which avoids a recursive call on every
		// frame.
		if (JakAndDexterData.protecting)
		{
			SelfProtectShield.SetActiveRecursively(true);
		} else
		{
			if (SelfProtectShield.active)
			{
				SelfProtectShield.SetActiveRecursively(false);
			}
		}
		
		// The jump clip keeps playing until the jump ends, even if State has changed; extra jumps
		// use wcjump2.
		if (JakAndDexterData.State == JakAndDexter_CharacterStates.Jumping || animation.IsPlaying("wcjump"))
		{
			if (StepsAudio.enabled)
			{
				StepsAudio.Stop();
				StepsAudio.enabled = false;
			}
			if (JakAndDexterData.extraJumping)
			{
				if (!animation.IsPlaying("wcjump2"))
					animation.CrossFade("wcjump2");
			} else
			{
				if (!animation.IsPlaying("wcjump"))
					animation.CrossFade("wcjump");
			}
		    // A sqrMagnitude under 0.1 means a speed under about 0.32; this is how a landed,
		    // stationary jump returns to Idle.
		    if (charController.velocity.sqrMagnitude < 0.1f)
		    {
		        JakAndDexterData.State = JakAndDexter_CharacterStates.Idle;
		    }
		}  else if (JakAndDexterData.fireing && !animation.IsPlaying("wcfire1"))
		{
			// The clip is only started when it isn't already playing, so holding fire doesn't
			// restart it; the shot comes from its halfway event.
			animation.Play("wcfire1");
			if (StepsAudio.enabled)
			{
				StepsAudio.Stop();
				StepsAudio.enabled = false;
			}
		}
		else
		{
			// While the fire clip plays, no locomotion animation replaces it.
			if (animation.IsPlaying("wcfire1"))
			{
				
			} else
			{
				if (charController.velocity.sqrMagnitude < 0.1)
				{
					 // SetIdleState is only called on a change into Idle, so the idle cross-fade
					 // isn't restarted each frame.
					 if(JakAndDexterData.State != JakAndDexter_CharacterStates.Idle)
					 {
					   SetIdleState();
					 }
				}
				else
				{
				    if (JakAndDexterData.State == JakAndDexter_CharacterStates.Running)
				    {
						animation.CrossFade("wcrun");
						if (!StepsAudio.enabled)
						{
							StepsAudio.Play();
							StepsAudio.enabled = true;
						}
				    }
				    else if (JakAndDexterData.State == JakAndDexter_CharacterStates.Trotting)
				    {
						animation.CrossFade("wctrote");
						if (!StepsAudio.enabled)
						{
							StepsAudio.Play();
							StepsAudio.enabled = true;
						}
				    }
				    else if (JakAndDexterData.State == JakAndDexter_CharacterStates.Walking)
				    {
						animation.CrossFade("wcwalk");
						if (!StepsAudio.enabled)
						{
							StepsAudio.Play();
							StepsAudio.enabled = true;
						}

				    }
				}
			}
		}

        // Mode 2 selects weapons here, after animation, on every frame.
        if (Input.GetButton("SelectWeapon1"))
        {
            Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Viento;
        }
        if (Input.GetButton("SelectWeapon2"))
        {
            Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Fuego;
        }
        if (Input.GetButton("SelectWeapon3"))
        {
            Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Trueno;
        }
	}

	void ApplyGravity() {
        if (JakAndDexterData.isControllable) {
            // Apply Gravity when the character is falling

            if (JakAndDexterData.jumping && !JakAndDexterData.jumpingReachedApex && JakAndDexterData.verticalSpeed <= 0.0) {
                // The apex is reached once upward speed is used up.
                JakAndDexterData.jumpingReachedApex = true;
            }

            if (IsGrounded()) {
                // A steady -400 while grounded keeps pressing the controller down so that
                // isGrounded stays true.
                JakAndDexterData.verticalSpeed = -JakAndDexterData.gravity;
            } else {
                JakAndDexterData.verticalSpeed -= JakAndDexterData.gravity * Time.deltaTime;
            }
        }
    }

	void ApplyJumping() {
		// Prevent jumping too fast after each other
		if (JakAndDexterData.lastJumpTime + JakAndDexterData.jumpRepeatTime > Time.time)
			return;
		
	    if (IsGrounded()) {
            // Jump
            // - Only when pressing the button down
            // - With a timeout so you can press the button slightly before landing		
	        if (JakAndDexterData.canJump && Time.time < JakAndDexterData.lastJumpButtonTime + JakAndDexterData.jumpTimeout) {
				// With jumpHeight 12 and gravity 400 this is sqrt(9600) ≈ 98 units/s.
				JakAndDexterData.verticalSpeed = CalculateJumpVerticalSpeed (JakAndDexterData.jumpHeight);
	            // SendMessage reaches DidJump on this component and on any other component of the
	            // object.
	            SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);				
			}
	    } else if (!JakAndDexterData.extraJumping && JakAndDexterData.canJump && Time.time < JakAndDexterData.lastJumpButtonTime + JakAndDexterData.jumpTimeout) {
			// Jump with extra height at the start of the jump
	        JakAndDexterData.extraJumping = true;
			// A second press within 0.15 s while airborne replaces the vertical speed with another
			// ≈98. This also works after walking off a ledge, and DidJump isn't called for it.
			JakAndDexterData.verticalSpeed = CalculateJumpVerticalSpeed (JakAndDexterData.extraJumpHeight);
        }
	    
	}
	
	float CalculateJumpVerticalSpeed(float targetJumpHeight) {
		// This comes from v² = 2gh, the launch speed that reaches the given height under this
		// gravity.
		return Mathf.Sqrt(2.0f * targetJumpHeight * JakAndDexterData.gravity);
	}
	
	public void DidJump() {
		JakAndDexterData.jumping = true;
		JakAndDexterData.jumpingReachedApex = false;
		JakAndDexterData.lastJumpTime = Time.time;
		JakAndDexterData.lastJumpStartHeight = transform.position.y;
		JakAndDexterData.touchWallJumpTime = -1.0f;

		// Clearing the buffered press stops the same press from also starting the extra jump on
		// the next frame.
		JakAndDexterData.lastJumpButtonTime = -10;
		JakAndDexterData.State = JakAndDexter_CharacterStates.Jumping;
	}
	
	void UpdateMode2() {
        // While a menu, a sequence or player death is active, nothing runs: no gravity, movement
        // or animation.
        if (Aventura.Game.MenuActive)
        {
			return;
        }
        if (Aventura.Game.SequenceActive)
        {
            return;
        }
		if (Aventura.Game.PlayerDeadActive)
		{
			return;
		}

		if (JakAndDexterData.isControllable == false) {
            // kill all inputs if not controllable.
			Input.ResetInputAxes();
		}

	    if (Input.GetButtonDown("Jump")) {
	        // The press is stored as a time so that a jump pressed up to jumpTimeout before
	        // landing still happens.
	        JakAndDexterData.lastJumpButtonTime = Time.time;
	    }
		
	    // Firing happens when Fire is pressed this frame with the left mouse up, or while the left
	    // mouse is held over no 2D GUI; it cancels protection.
	    if ((Input.GetButtonDown("Fire") && !Input.GetMouseButton(0) ) || (Input.GetMouseButton(0)&&!Utilidades.IsMouseOver2Dgui()))
		{
			JakAndDexterData.fireing = true;
			JakAndDexterData.protecting = false;			
		} else
		{
			JakAndDexterData.fireing = false;
		}
		
		if (JakAndDexterData.CanProtect)
		{
		    // Protection needs CanProtect and either the Protect button or a Shift key, and firing
		    // takes priority over it.
		    if (Input.GetButton("Protect") || Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				if (JakAndDexterData.fireing == false)
				{
					JakAndDexterData.protecting = true;
				} else
				{
					JakAndDexterData.protecting = false;
				}
			} else
			{
				JakAndDexterData.protecting = false;
			}
		} else
		{
			JakAndDexterData.protecting = false;
		}

	    if (Camera.main == null)
		{
	        JakAndDexterData.isControllable = false;
	    }

	    // The order matters: direction and speed first, then gravity, then the jump that overrides
	    // vertical speed, then animation, which sees the Jumping state set by DidJump this frame.
	    UpdateSmoothedMovementDirection();

	    ApplyGravity();

	    ApplyJumping();
		SetAnimationAndSound();
			
		
		// Calculate actual motion
		Vector3 movement = JakAndDexterData.moveDirection * JakAndDexterData.moveSpeed + new Vector3 (0, JakAndDexterData.verticalSpeed, 0) + JakAndDexterData.inAirVelocity;
		// For example, trotting grounded at 60 fps gives ≈0.92 forward and ≈-6.7 down per frame,
		// and the controller stops at the ground.
		movement *= Time.deltaTime;
	
		// Move the controller
		charController.Move(movement);
	
		if (IsGrounded()) {			
            if ((Input.GetMouseButton(0)) && !Utilidades.IsMouseOver2Dgui())
            {
                // The character will look in the direction of the cursor and
                // follow that direction based on the movement axis
                RaycastHit hit;
                hit = new RaycastHit();
                Ray ray;
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The facing and move direction become the flat vector from the player to the
                // cursor's hit point, at the player's height.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    JakAndDexterData.moveDirection = new Vector3(hit.point.x,
                                                     transform.position.y,
                                                    hit.point.z) - transform.position;
                }
            }
            
			transform.rotation = Quaternion.LookRotation(JakAndDexterData.moveDirection);
		}
		else {
			Vector3 xzMotion = movement;
			xzMotion.y = 0;
			// In the air the character faces its horizontal motion, but only above a tiny
			// threshold, so it doesn't spin when moving straight up or down.
			if (xzMotion.sqrMagnitude > 0.001f) {
                transform.rotation = Quaternion.LookRotation(xzMotion);
                
			}			
		}
	
		// Landing is checked after Move, and it clears air velocity and both jump flags.
		if (IsGrounded()) {
			JakAndDexterData.lastGroundedTime = Time.time;
			JakAndDexterData.inAirVelocity = Vector3.zero;
			if (JakAndDexterData.jumping) {
				JakAndDexterData.jumping = false;
			}
			JakAndDexterData.extraJumping = false;
		}
	}
	
	
	/// <summary>
	/// Pushes non-kinematic rigidbodies at power / 4 = 3 units/s along the flat move direction;
	/// vertical motion is dropped so that stepping on a body doesn't drive it down.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// no rigidbody
		if (body == null || body.isKinematic)
			return;
			
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

		body.velocity = pushDir.normalized * (Mode1Data.power/4.0f);
	}

    void OnTriggerEnter(Collider other)
    {
		// An enemy entering the trigger is stored as the possible target.
		if (other.tag=="Enemigo")
		{
			Aventura.PlayerCharacter.possibleTarget=other.gameObject;
		}		
 	}	
	

    /// <summary>
    /// Receives the events added in Start, with the clip name as its argument.
    /// </summary>
    public void OnAnimationEnd(string SomeValue)
    {
        if (SomeValue == "wcfire1")
        {
            Utilidades.Shoot(this.gameObject);
        }
		else if (SomeValue == "wcpick")
		{
			GameObject DoorObject=GameObject.Find("Door");
			// Finds the object named Door and runs the payload of the DoorTriggerCS on it or on
			// one of its children.
			DoorTriggerCS dt = (DoorTriggerCS)DoorObject.GetComponentInChildren(typeof(DoorTriggerCS));
			dt.ExecutePayload();
        } else if (SomeValue == "wcpick_end")
        {
            SetIdleState();
        }
        else if (SomeValue == "wcjump" || SomeValue=="wcjump2")
        {
            // After a jump clip the animation returns to match State; a Jumping state falls
            // through to idle.
            if (JakAndDexterData.State == JakAndDexter_CharacterStates.Walking)
            {
                animation.CrossFade("wcwalk");
            }
            else if (JakAndDexterData.State == JakAndDexter_CharacterStates.Trotting)
            {
                animation.CrossFade("wctrote");
            }
            else if (JakAndDexterData.State == JakAndDexter_CharacterStates.Running)
            {
                animation.CrossFade("wcrun");
            }
            else
            {
                 SetIdleState();
            }
        }
    }

    public void OnHit(BulletHitInfo rayAndHit)
    {
        float TopDamage = rayAndHit.weaponDamage;
		if (JakAndDexterData.protecting)
		{
			// Protection subtracts ProtectLimit and floors the result at 0: damage 10 with a limit
			// of 4 gives 6, and with a limit of 15 gives 0.
			TopDamage = Mathf.Max(0, TopDamage - JakAndDexterData.ProtectLimit);
		}
        Aventura.PlayerCharacter.SetEnergy(Aventura.PlayerCharacter.GetEnergy() - TopDamage);
        // At zero energy the player-dead flag is set, and UpdateMode2 checks that flag and stops.
        if (Aventura.PlayerCharacter.Energy <= 0.0f)
        {
            Aventura.PlayerCharacter.Energy = 0.0f;
            Aventura.SetPlayerDeadActive(true);
        }
    }

    public void OnSequenceStart()
    {
        SetIdleState();
    }

    public void OnSettingsChanged()
    {
        RotateSpeed= Aventura.Game.Options.PlayerRotateSpeed;
        FastRotateSpeed = Aventura.Game.Options.PlayerFastRotateSpeed;
    }

    public bool IsJumping()
    {
        return JakAndDexterData.jumping;
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
    }

    public void SetIdleState()
    {
        // Also stops the step sound, so any caller ends both animation and audio.
        animation.CrossFade("wcidle");
        JakAndDexterData.State = JakAndDexter_CharacterStates.Idle;
        if (StepsAudio.enabled)
        {
            StepsAudio.Stop();
            StepsAudio.enabled = false;
        }
    }
	
	
}
