using UnityEngine;

[AddComponentMenu("Mibelio/T/TPS Camera Controller CS")]
public class TPSCameraControllerCS : MonoBehaviour
{
	//Let's declare the location where we are gonna lookin' at
	public Transform target;
	
	//We are gonna need a ref to the Player's Character Controller in order to set the X camera when the player is not moving
	public TPSPlayerCharacterCS playController;
	
	private CAventura Aventura;

	
	//Declare Camera modes. We have three currently based on popular games on the PC
	public int Mode = 1;

	// Mode values; Platform is the platform-game camera, which leaves the cursor free.
	public class _Modes
	{
		public const int Platform = 2;
	}

	//To control the Camera X rotation
	public float LastDirection = 0;

	//We need to declare a vector object to store the last "non jumping" position of the Player
	public Vector3 lastGroundedPosition = Vector3.zero;
	
	
	//Let's create a particular structure for every Camera control mode
	//Fo BF1 Camera
	private struct FollowBehindCam_t
	{
		//Controls for the distance to the player
		public float defDistance;
		public float distance;

		//Camera X Axis speed. Change to accelerate or decelerate camera for X moves
		public float xSpeed;
		//Camera Y Axis speed. Change to accelerate or decelerate camera for Y moves
		public float ySpeed;

		//Y Max and Min limits for the camera
		public float yMinLimit;
		public float yMaxLimit;
	
		//Current Camera mode
		public string cameraMode;
	
		//The zoom max and min limits, destiny distances while zooming in and out
		public float zoomMinLimit;
		public float zoomMaxLimit;
	
		//X and Y internal variables. Used to support behaviors
		public float x;
		public float y;
	}
	private FollowBehindCam_t Mode1Data;
	
	//For Jak&Dexter Camera
	public struct JakAndDexterCam_t
	{
		public float distance;
		public float height;
		public float smoothLag;
		public float maxSpeed;
		public float snapLag;
		public float clampHeadPositionScreenSpace;
		public LayerMask lineOfSightMask;
		public bool isSnapping;
		public bool isManual;
		public Vector3 headOffset;
		public Vector3 centerOffset;
		public TPSPlayerCharacterCS controller;
		public Vector3 velocity;
		public float targetHeight;
		public float x;
		public float y;
	}
	public JakAndDexterCam_t Mode2Data;

	
	//For Sally Camera, Assassins Creed Camera Control
	public struct MouseOrbitCam_t
	{
		public float defaultDistance;
		public float distance;
		
		public float xSpeed;
		public float ySpeed;
		
		public float yMinLimit;
		public float yMaxLimit;
		
		public float x;
		public float y;
	}
	public MouseOrbitCam_t Mode3Data;

    public bool AssignPlayerDinamically = true;

	//For Mode1
	private void InitMode1()
	{
		Vector3 angles = transform.eulerAngles;
		Mode1Data.defDistance = 50;
		Mode1Data.distance = Mode1Data.defDistance;
		Mode1Data.xSpeed=25.0f;
		Mode1Data.ySpeed=12.0f;
		Mode1Data.yMinLimit=20.0f;
		Mode1Data.yMaxLimit=80.0f;
		Mode1Data.cameraMode="third";
		Mode1Data.zoomMinLimit=70.0f;
		Mode1Data.zoomMaxLimit=100.0f;
		Mode1Data.x=angles.y;
		Mode1Data.y=angles.x;
	}
	
	//For Mode2
	private void InitMode2()
	{
		Vector3 angles=transform.eulerAngles;

		Mode2Data.distance=80.0f;
		Mode2Data.height=25.0f;
		Mode2Data.smoothLag=0.25f;
		Mode2Data.maxSpeed=1000.0f;
		Mode2Data.snapLag=0.5f;
		Mode2Data.clampHeadPositionScreenSpace=0.75f;
		// A mask of 0 selects no layers; the linecasts shown do not use this mask.
		Mode2Data.lineOfSightMask=0;
		Mode2Data.isSnapping=false;
		Mode2Data.isManual=false;
		Mode2Data.headOffset=Vector3.zero;
		Mode2Data.centerOffset=Vector3.zero;
		Mode2Data.controller=playController;
		Mode2Data.velocity=Vector3.zero;
		// Starts very high so that the first jump check below always pulls targetHeight down to
		// the real head height.
		Mode2Data.targetHeight=100000.0f;
		Mode2Data.x=angles.y;
		Mode2Data.y=angles.x;
	}
	
	//For Mode3
	private void InitMode3()
	{
		Vector3 angles = transform.eulerAngles;
		Mode3Data.defaultDistance = 50;
		Mode3Data.distance = Mode3Data.defaultDistance;
		Mode3Data.xSpeed = 25.0f;
		Mode3Data.ySpeed = 25.0f;
		Mode3Data.yMinLimit = 20.0f;
		Mode3Data.yMaxLimit = 80.0f;
		Mode3Data.x = angles.y;
		// The pitch starts at -80, but the clamp in LateUpdateMode3 lifts it to yMinLimit (20) on
		// the first frame.
		Mode3Data.y = -80;
	}
	

	void Start()
    {
		
		Aventura = Utilidades.GetAventura();
		//Start the Main Camera mode in Mode X
		Mode=1;
		InitMode1();
		InitMode2();
		InitMode3();
	}

    void Awake()
    {
        if (AssignPlayerDinamically)
        {
            GameObject foundPlayer = Utilidades.GetPlayer();
            // The camera follows the object tagged CameraAttach, not the player root; if there is
            // no such object this throws before the player is used.
            target = GameObject.FindGameObjectWithTag("CameraAttach").transform;
            playController = foundPlayer.GetComponent(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
        }

		//Testing code for Camera mode 2
	   Collider collider = target.collider;
		if(collider)
		{
			// The offsets are taken from the target's collider bounds, so they only hold if the
			// attach point has a collider; without one they stay zero.
			Mode2Data.centerOffset=collider.bounds.center-target.position;
			Mode2Data.headOffset=Mode2Data.centerOffset;
			Mode2Data.headOffset.y=collider.bounds.max.y-target.position.y;
		}
    }

	
	//The Late Update function, were almost all the camera and position tweaks will take place
	void LateUpdate()
	{
	
		switch(Mode)
		{
			//Mode for BF1 Camera
			case 1:
				LateUpdateMode1();
				break;
			//Mode for Jak&Dexter Camera
			case _Modes.Platform:
				LateUpdateMode2();
				break;
			//Sally camera Mode
			case 3:
				LateUpdateMode3();
				break;
		}
	}
	
/*----------
 MODE 1 | STARTS HERE
----------*/
	//Update function for BF1 Camera
	void LateUpdateMode1()
	{
	
		//All rotations must be stored in quaternion variables
		Quaternion rotation=Quaternion.identity;
		//To create a smoother effect we will use this vector3
		Vector3 position=Vector3.zero;
		//Temporaly AngleY
		float angleYTemp=0;
		
	
		//If the camera is in third person mode...
		if(Mode1Data.cameraMode=="third")
		{
			
			//Zoom in and out funcionality
			if(Input.GetButton("CameraZoomIn"))
			{
				if(Mode1Data.distance>Mode1Data.zoomMinLimit)
				{
					// Each frame of zoom changes distance by 1/(xSpeed*0.02); with xSpeed 25 that
					// is 2 units, and the limit check can let it go up to one step past the limit.
					Mode1Data.distance-=1*(1.0f/(Mode1Data.xSpeed*0.02f));
					
				}	
			} 

			
			if(Input.GetButton("CameraZoomOut"))
			{
				if(Mode1Data.distance<Mode1Data.zoomMaxLimit)
				{
					Mode1Data.distance+=1*(1.0f/(Mode1Data.xSpeed*0.02f));
					
				}	
			}


			angleYTemp = target.transform.eulerAngles.y;

			//Let's clamp the Y angle
			Mode1Data.y=ClampAngle(Mode1Data.y,Mode1Data.yMinLimit,Mode1Data.yMaxLimit);

			//To "reset" the camera, we use the Z and X axis
			//("Z" Press down or up) and ("X" Press left or right) sets the camera to look behind the player,
			//use only X in FPS mode
			if(Input.GetAxis("Vertical")!=0 || Input.GetAxis("Horizontal")!=0)
			{
				//After we obtaint the rotationEuler value, we will use the Quaternion.Slerp()
				//in order to interpolate between final and initial rotation
				rotation=Quaternion.Slerp(transform.rotation,Quaternion.Euler(Mode1Data.y,angleYTemp,0),Time.deltaTime*3.0f);
				// Moving snaps the stored yaw to the player's facing, so once input stops the
				// camera stays where it was last turned.
				Mode1Data.x = angleYTemp;
			}
			else
			{
				//This is after we rotate the camera mannually, set the rotation function to stop getting the
				//values from the player (stop the camera at you wish)
				rotation=Quaternion.Slerp(transform.rotation,Quaternion.Euler(Mode1Data.y,Mode1Data.x,0),Time.deltaTime*3.0f);   
			}

			if(playController.charController.isGrounded)
			{
				//Now we defined the new positions, now we are gonna use the distance.z plus the player positions
				//and use the y rotation the define the ammount X and Y the camera will be
				position=rotation*new Vector3(0,0,-Mode1Data.distance)+target.position;
				lastGroundedPosition=target.position;
			}
			else
			{
				// In the air the camera holds the last grounded height and follows only x and z,
				// so jumps do not bounce the view.
				position=rotation*new Vector3(0,0,-Mode1Data.distance)+new Vector3(target.position.x,lastGroundedPosition.y,target.position.z);
				lastGroundedPosition=new Vector3(target.position.x,lastGroundedPosition.y,target.position.z);
			}

			//Finally apply the rotation and position
			transform.rotation=rotation;
			transform.position=position;
		}
		else 
		{
			//The FPS way commands..
			
			//Temporaly angle
			angleYTemp=target.transform.eulerAngles.y;
			
			Mode1Data.x = angleYTemp;
			
			rotation=Quaternion.Slerp(transform.rotation,Quaternion.Euler(0,angleYTemp,0),Time.deltaTime*3.0f);
			position=rotation*new Vector3(0,0,-Mode1Data.distance)+target.position;

			//The rotation and positions are linked to the player, because we want to use the player FPS view :)
			transform.rotation=rotation;
			transform.position=position;
		}
		
		//This will add the fadeout for a blocked camera and return to default distance when camera is not blocked

		RaycastHit hit;
		// Only a hit on some object other than one named "Player" pulls the camera in; the
		// player's own collider never shortens the distance.
		if(Physics.Linecast(target.position,position,out hit) && hit.transform.gameObject.name!="Player")
		{
			// The camera moves in to the hit distance, but never closer than 5 units or farther
			// than the default.
			Mode1Data.distance=Mathf.Clamp(hit.distance,5.0f,Mode1Data.defDistance);

            FadeoutLineOfSightCS fade = GetComponent("FadeoutLineOfSightCS") as FadeoutLineOfSightCS;
            fade.ForceDetection(hit);

		}
		else
		{
			if(Mode1Data.distance<Mode1Data.defDistance)
			{
				// With a clear view the distance grows back at ySpeed*0.05 per frame (12*0.05 =
				// 0.6 units), with the default as the ceiling.
				Mode1Data.distance=Mathf.Clamp(Mode1Data.distance+1.0f*Mode1Data.ySpeed*0.05f,5.0f,Mode1Data.defDistance);
				Quaternion casRotation=Quaternion.Euler(Mode1Data.y,Mode1Data.x,0.0f);


				Vector3 casPosition=casRotation*new Vector3(0.0f,0.0f,-Mode1Data.distance)
					+new Vector3(target.position.x,lastGroundedPosition.y,target.position.z);

				// The growth is checked against the longer position; if that position is blocked
				// the same step is taken back, so the camera stops just short of the obstacle.
				if(Physics.Linecast(target.position,casPosition,out hit))
				{
					Mode1Data.distance-=1*Mode1Data.ySpeed*0.05f;

                    FadeoutLineOfSightCS fade = GetComponent("FadeoutLineOfSightCS") as FadeoutLineOfSightCS;
                    fade.ForceDetection(hit);

				}
			}
		}
	}
/*----------
 MODE 1 | ENDS HERE
----------*/



/*----------
 MODE 2 | STARTS HERE
----------*/
	void LateUpdateMode2()
	{
		//*************
		//The Target
		//*************
		Vector3 headPos=target.position+Mode2Data.centerOffset;
		
		 if(Mode2Data.controller.IsJumping())
		{
			// In a jump the aim height drops at once when the head falls below it, and rises only
			// once the head is more than 5 units above it, so small hops don't bob the camera.
			if( (headPos.y+Mode2Data.height)<Mode2Data.targetHeight ||
			   (headPos.y+Mode2Data.height)-Mode2Data.targetHeight>5 )
			{
				Mode2Data.targetHeight=headPos.y+Mode2Data.height;
			}
		}
		else
		{
			 // When the character is not jumping the height simply tracks the head every frame.
			 Mode2Data.targetHeight=headPos.y+Mode2Data.height;
		}
		
		//*************
		//Get camera camera angle dependent JOYSTICK INPUT
		//*************
		if (!Aventura.Game.DialogActive && !Aventura.Game.SequenceActive)
		{
			float dx=Input.GetAxis("JoystickCameraX");
			//*************
			//Get camera camera angle dependent KB/MOUSE INPUT
			//*************
			if(Input.GetButton("MouseCameraX"))
			{
				float cameraX = Input.GetAxis("CameraX");
				// Whatever the CameraX axis reads is thrown away; the mouse half of the screen
				// alone gives a fixed rate of +4 or -4, so the check against zero below never
				// passes.
				if (Input.mousePosition.x < Screen.width / 2) cameraX = 4 ;
				else cameraX = -4;

				if (cameraX == 0) cameraX = LastDirection;
				dx += cameraX;

				LastDirection = cameraX;
			}
			else
			{
				 LastDirection = 0;
			}

			// Shared with the rest of the game so other code can see which way the mouse is
			// turning the camera, or 0 when it is not.
			Aventura.Game.CameraX = LastDirection;


			//*************
			//Calculate the desired camera position (without accounting for line of sight)
			//*************
			
			//Update the camera IsManual flag
			if(dx != 0 && !Mode2Data.isManual)
			{
				//*************
				//Clamp input
				//*************
				dx=Mathf.Clamp(dx,-1,1);
				
				// A single input step moves the desired yaw by 20 degrees, since dx is clamped to
				// -1..1; the manual branch below clears isManual in the same frame, so each frame
				// with input adds another step.
				Mode2Data.y-=dx*20;
				
				Mode2Data.isManual=true;
			}
			
			//*************
			//Manual camera controls
			//*************
			if (Mode2Data.isManual)
			{
				//calculate the current & target rotation angles
				Vector3 oldPos=transform.position;
				Vector3 dPos=oldPos-headPos;
				dPos.y=0;
				
				float camDist=dPos.magnitude;
				
	
				
				float oldXAngle=Mode2Data.y;
				
				float finalXAngle=transform.eulerAngles.y;
				
				//calculate the new x rot
				finalXAngle=Mathf.SmoothDampAngle(finalXAngle,oldXAngle,ref Mode2Data.velocity.x,Mode2Data.snapLag/Aventura.Game.Options.CameraRotateSpeed);
				

				
				camDist=Mathf.SmoothDamp(camDist,Mode2Data.distance,
				                              ref Mode2Data.velocity.z,Mode2Data.snapLag);
				
				Vector3 newPos=headPos;
				
				newPos+=Quaternion.Euler(0,finalXAngle,0)*Vector3.back*camDist;
				
				//Account for target height
				newPos.y=Mathf.SmoothDamp(oldPos.y,headPos.y+Mode2Data.height,
				                               ref Mode2Data.velocity.y,Mode2Data.smoothLag,Mode2Data.maxSpeed);

				// see if the neck is blocked
				newPos=Mode2_AdjustLineOfSight(newPos,headPos, true);

				transform.position=newPos;
				
				//If done turning switch back from manual to non manual
				if(Mode2_AngleDistance(finalXAngle,oldXAngle)<3.0)
				{
					//We have arrived
					Mode2Data.velocity=Vector3.zero;
				}
				Mode2Data.isManual=false;
			}
			//*************
			//Automatic snapping controls
			//*************
			else if (Mode2Data.isSnapping)
			{
				//calculate the current & target rotation angles
				Vector3 oldPos=transform.position;
				Vector3 dPos=oldPos-headPos;
				dPos.y=0;
				float camDist=dPos.magnitude;

				
				float oldXAngle=target.eulerAngles.y;
				float finalXAngle=transform.eulerAngles.y;
				
				//calculate the new rotation
				finalXAngle=Mathf.SmoothDampAngle(finalXAngle,oldXAngle,ref Mode2Data.velocity.x,Mode2Data.snapLag);
				
				camDist=Mathf.SmoothDamp(camDist,Mode2Data.distance,
				                              ref Mode2Data.velocity.z,Mode2Data.snapLag);
				
				//Stop the camera from going through the player
				if(camDist>Mode2Data.distance)
				{
					camDist=Mode2Data.distance;
				}
				
				//Now with the variables we will obtain the new position
				Vector3 newPos=headPos;
				newPos+=Quaternion.Euler(0,finalXAngle,0)*Vector3.back*camDist;
				
				//Account for target height
				newPos.y=Mathf.SmoothDamp(oldPos.y,headPos.y+Mode2Data.height,ref Mode2Data.velocity.y,
				                               Mode2Data.smoothLag,Mode2Data.maxSpeed);

				
				//See if the camera is obstructed
				newPos=Mode2_AdjustLineOfSight(newPos,headPos,true);

				//Update position
				transform.position=newPos;
				
				
				//If done snapping
				
				if(Mode2_AngleDistance(finalXAngle,oldXAngle)<3)
				{ 
					//we've arrived
					Mode2Data.isSnapping=false;
					Mode2Data.velocity=Vector3.zero;
				}
			}
			else
			{
	
				//Position the camera a little behind the target
				Vector3 finalPos=new Vector3(headPos.x,Mode2Data.targetHeight,headPos.z);
				
				Vector3 oldPos=transform.position;
				Vector3 dPos=oldPos-finalPos;
				dPos.y=0;
				// Keeps the current bearing around the player and moves only the range, so without
				// input the camera trails behind wherever the player walks.
				Vector3 finalPos2=dPos.normalized*Mode2Data.distance+finalPos;

			
				//Calculate the new x,y,z position using lerping
				Vector3 newPos;
				newPos.x=Mathf.SmoothDamp(oldPos.x,finalPos2.x, ref Mode2Data.velocity.x,Mode2Data.smoothLag,Mode2Data.maxSpeed);
				newPos.z=Mathf.SmoothDamp(oldPos.z,finalPos2.z, ref Mode2Data.velocity.z,Mode2Data.smoothLag,Mode2Data.maxSpeed);
				newPos.y=Mathf.SmoothDamp(oldPos.y,finalPos2.y, ref Mode2Data.velocity.y,Mode2Data.smoothLag,Mode2Data.maxSpeed);
				
				//Line of Sight check to see if the camera is blocked from the player
				RaycastHit hit;
				if(Physics.Linecast(headPos,newPos,out hit))
				{
					//Lets used later if the camera have to snap to the North position
					if(!Mode2Data.isSnapping)
					{
						Mode2Data.isSnapping=true;
						// A blocked view from the head starts snapping and skips the rest of this
						// frame, rotation included; snapping runs from the next frame onward.
						return;
					}
				}
				
				Vector3 newPossc=finalPos;
				// A second ray starts 15 units below the aim point to catch obstacles at about
				// body height that the head ray passes over.
				newPossc.y-=15;
				//also check to see if we should snap to North position
				if( Physics.Linecast(newPossc,newPos,out hit) )
				{
					if(!Mode2Data.isSnapping)
					{
						Mode2Data.isSnapping=true;
						return;
					}
				}

				
				//push the camera in the way
				newPos=Mode2_AdjustLineOfSight(newPos,finalPos, false);

				//Update
				transform.position=newPos;
			}
			
			//*************
			//Finally we can update the transform
			//*************
			//Make the camera look at the player
			Vector3 lookPos=headPos;
			
			//Update the angle between the camera and the target
			Vector3 diffTemp=lookPos-transform.position;
			
			//Create a nice smooth look
			Quaternion finalRotation=Quaternion.LookRotation(
				new Vector3(diffTemp.x,0,diffTemp.z));
			
			//Update the clamped position
			Vector3 posOffset=(Vector3.forward*Mode2Data.distance+Vector3.down*Mode2Data.height);
			// The yaw faces the head on the ground plane, then a pitch points down along a vector
			// of distance forward and height down; with distance 80 and height 25 that is about 17
			// degrees.
			transform.rotation=finalRotation*Quaternion.LookRotation(posOffset);
			
			//*************
			//Camera's up-down motions
			//*************

			//Clamp head position to the viewport
			Ray hcRay=camera.ViewportPointToRay(new Vector3(0.5f,0.5f,1.0f));
			// Viewport y runs from 0 to 1; 0.75 aims this ray a quarter of the screen above the
			// centre.
			Ray clampedHeadPos=camera.ViewportPointToRay(new Vector3(0.5f,Mode2Data.clampHeadPositionScreenSpace,1.0f));
			
			Vector3 hfPt1=hcRay.GetPoint(Mode2Data.distance);
			Vector3 hfPt2=clampedHeadPos.GetPoint(Mode2Data.distance);
			
			// Degrees of tilt per world unit of height between the centre ray and the clamp ray,
			// both sampled at Mode2Data.distance; if those two points share the same height this
			// divides by zero.
			float constY=((Vector3.Angle(hcRay.direction,clampedHeadPos.direction)/(hfPt1.y-hfPt2.y)));
			
			// Converts how far the centre point sits above the head into a tilt angle; a tilt
			// smaller than the clamp ray's own angle is dropped, so the head only has to stay
			// inside the clamp band.
			float angleToRotate=constY*(hfPt1.y-lookPos.y);
			
			//Increase the rotation X so we can lineup to the desired screen clamp
			if(angleToRotate<Vector3.Angle(hcRay.direction,clampedHeadPos.direction))
			{
				angleToRotate=0.0f;
			}
			else
			{
				angleToRotate-=Vector3.Angle(hcRay.direction,clampedHeadPos.direction);
				transform.rotation*=Quaternion.Euler(-angleToRotate,0,0);
			}
			
			// Feeds the final yaw back so the next manual turn starts from where the camera really
			// points and not from a stale angle.
			Mode2Data.y=transform.rotation.eulerAngles.y;
		}

	}
	
	//*************
	//Purpose: Make sure nothing is in the way
	//*************
	Vector3 Mode2_AdjustLineOfSight(Vector3 newPosition, Vector3 target, bool Rigid)
	{
		//If it is rigid, keep the given position

		if(!Rigid)
		{
			RaycastHit hit;
			
			if( Physics.Linecast(target,newPosition,out hit) )
			{
				
				// While snapping, a hit does not pull the camera in; the position given is kept
				// and the snap branch takes over.
				if(!Mode2Data.isSnapping)
				{
					//Update coords
					Vector3 adjustPosition=newPosition;
					
					// Each axis is eased toward the hit point on the shared velocity, so the
					// camera slides up to the obstacle over a few frames rather than jumping.
					adjustPosition.x=Mathf.SmoothDamp(newPosition.x, hit.point.x,ref Mode2Data.velocity.x,
					                                  Mode2Data.smoothLag,Mode2Data.maxSpeed);
					adjustPosition.z=Mathf.SmoothDamp(newPosition.z, hit.point.z,ref Mode2Data.velocity.z,
					                                  Mode2Data.smoothLag, Mode2Data.maxSpeed);
					adjustPosition.y=Mathf.SmoothDamp(newPosition.y, hit.point.y,ref Mode2Data.velocity.y,
					                                  Mode2Data.smoothLag, Mode2Data.maxSpeed);
					return adjustPosition;
				}
			}
			
			// With no hit from the head ray the check is run again 15 units lower; target is a
			// copy, so the caller's vector is unchanged.
			target.y-=15;
			
			if( Physics.Linecast(target,newPosition,out hit) )
			{
				
				if(!Mode2Data.isSnapping)
				{
					//Update coords
					Vector3 adjustPosition=newPosition;
					
					adjustPosition.x=Mathf.SmoothDamp(newPosition.x, hit.point.x,ref Mode2Data.velocity.x,
					                                  Mode2Data.smoothLag,Mode2Data.maxSpeed);
					adjustPosition.z=Mathf.SmoothDamp(newPosition.z, hit.point.z,ref Mode2Data.velocity.z,
					                                  Mode2Data.smoothLag, Mode2Data.maxSpeed);
					adjustPosition.y=Mathf.SmoothDamp(newPosition.y, hit.point.y,ref Mode2Data.velocity.y,
					                                  Mode2Data.smoothLag, Mode2Data.maxSpeed);

                    return adjustPosition;

				}
			}
		}

		return newPosition;
	}
	
	float Mode2_AngleDistance(float a, float b)
	{
		// Both angles are wrapped to 0..360, and the distance is taken the short way round: 359
		// and 1 give 2.
		a=Mathf.Repeat(a,360);
		b=Mathf.Repeat(b,360);
		
		return Mathf.Abs(Mathf.DeltaAngle(a,b));
	}
/*----------
 MODE 2 | ENDS HERE
----------*/
	
	
/*----------
 MODE 3 | STARTS HERE
----------*/
	//Update Mode 3, Aka Camera Assyncron and Sally Camera
	void LateUpdateMode3()
	{
		//If the dialog is being reproduced, or if the camera is switching position, do nothing.
		if (Aventura.Game.DialogActive || Aventura.Game.SequenceActive) return;

		//Update the X movement with the mouse and get horizontal controls for the player

		Mode3Data.x-=Input.GetAxis("CameraX")*Mode3Data.xSpeed*0.02f*(Aventura.Game.Options.CameraRotateSpeed*0.01f);

		//Let's clamp the Y angle
		Mode3Data.y=ClampAngle(Mode3Data.y,Mode3Data.yMinLimit,Mode3Data.yMaxLimit);

		//All rotations must be stored in quaternion variables
		Quaternion rotation=Quaternion.Euler(Mode3Data.y,Mode3Data.x,0);

		//To create a smoother effect we will use this vector3
		Vector3 position;

		if(playController.charController.isGrounded)
		{
			//Now we defined the new positions, now we are gonna use the distance.z plus the player positions
			//and use the y rotation the define the ammount X and Y the camera will be
			position = rotation*new Vector3(0,0,-Mode3Data.distance)+target.position;
			lastGroundedPosition=target.position;
		}
		else
		{
			position = rotation*new Vector3(0,0,-Mode3Data.distance)+new Vector3(target.position.x,lastGroundedPosition.y,target.position.z);
			lastGroundedPosition=new Vector3(target.position.x,lastGroundedPosition.y,target.position.z);
		}

		//Finally apply the rotation and position
		transform.rotation=rotation;
		transform.position=position;

		//This will add the fadeout for a blocked camera and return to default distance when camera is not blocked

		RaycastHit hit;
		if(Physics.Linecast(target.position,position,out hit) && hit.transform.gameObject.name!="Player")
		{
			Mode3Data.distance=Mathf.Clamp(hit.distance,5.0f,Mode3Data.defaultDistance);

            FadeoutLineOfSightCS fade = GetComponent("FadeoutLineOfSightCS") as FadeoutLineOfSightCS;
            fade.ForceDetection(hit);
		}
		else
		{
			if(Mode3Data.distance<Mode3Data.defaultDistance)
			{
				Mode3Data.distance=Mathf.Clamp(Mode3Data.distance+1.0f*Mode3Data.ySpeed*0.05f,5.0f,Mode3Data.defaultDistance);
					Quaternion casRotation=Quaternion.Euler(Mode3Data.y,Mode3Data.x,0.0f);


				Vector3 casPosition=casRotation*new Vector3(0.0f,0.0f,-Mode3Data.distance)
					+new Vector3(target.position.x,lastGroundedPosition.y,target.position.z);

				if(Physics.Linecast(target.position,casPosition,out hit))
				{
					Mode3Data.distance-=1*Mode3Data.ySpeed*0.05f;

                    FadeoutLineOfSightCS fade = GetComponent("FadeoutLineOfSightCS") as FadeoutLineOfSightCS;
                    fade.ForceDetection(hit);

				}
			}
		}
	}
/*----------
 MODE 3 | ENDS HERE
----------*/
	
	//Clamp the angle from Mode1
	static float ClampAngle(float angle,float min,float max)
	{
		// Only a single wrap of 360 is applied, so an angle beyond ±720 still comes out past ±360
		// before the clamp.
		if(angle<-360)
		{
			angle+=360;
		}
	
		if(angle>360)
		{
			angle-=360;
		}
	
		return Mathf.Clamp(angle, min, max);
	}
}
