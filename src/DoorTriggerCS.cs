using UnityEngine;

[AddComponentMenu("Mibelio/D/Door Trigger C#")]
public class DoorTriggerCS : MonoBehaviour {

	bool AlreadyCalled = false;
	
	// este script es un trigger particular que se supone esta asociado solo a una puerta,
	// y solo es valido si el player pudo hacer algo previo... se accede desde inspector en UNITY.
	
	public Transform SwitchExactPoint;
	public AudioClip TriggerSoundFX;

	
	// no comparar letra a letra
    // esta funcion al ser externan sera llamada tambien desde OnTriggerEnter 
	public void ExecutePayload(){
		
		// Runs the payload only once per door, whether reached by trigger or by an outside call.
		if(AlreadyCalled) return;
		AlreadyCalled = true;
		
		// hace el fade...
		GameObject FadeOutContainer = GameObject.Find("FadeoutContainer");
		FadeOutContainer.animation.Play ("FadeoutTrick");
		GUITexture TheTexture = FadeOutContainer.GetComponent (typeof(GUITexture)) as GUITexture;
		// The fade texture starts fully transparent and is stretched over the screen before the
		// fade animation runs.
		TheTexture.color =  new Color(0,0,0,0);
		TheTexture.pixelInset = new Rect(0,0,Screen.width,Screen.height);

		// starts animation
		if (animation != null)
		{
			animation.Play("hekAnimation");
		}
		
		// starts soundfx
		if ( TriggerSoundFX != null) {
			Utilidades.PlayClipAtPoint( TriggerSoundFX, transform.position, 1.0f , 0.01f );
		}


		// esto hace que la musica se pierda en el grande (tadaaa)
		GameObject BackgroundMusic = GameObject.Find ("BackgroundMusic");
		FadeoutAudioSourceCS GrandeFadeout = BackgroundMusic.AddComponent(typeof(FadeoutAudioSourceCS)) as FadeoutAudioSourceCS;
		GrandeFadeout.FadeStep = 0.5f;

		// finaliza el nivel (termino hek y su pulenta muerte)
		EndOfLevelTrigger endOfLevel = GetComponent( typeof(EndOfLevelTrigger)) as EndOfLevelTrigger;
		// The level end is delayed by the length of the fade clip so the screen is dark before
		// loading.
		if (endOfLevel != null) endOfLevel.FireWithDelay( FadeOutContainer.animation["FadeoutTrick"].length );
		
	}
	
	// se le aumento la capacidad para que haga la animacion si encima tuviera un trigger end of level se dispara...
	void OnTriggerEnter (Collider other) {

		CAventura Aventura = Utilidades.GetAventura();
		string Message = string.Empty;
		bool ShouldBeRemoved = false;
		
		// The adventure decides if this contact meets the objectives and may fill in a message and
		// a removal flag.
		bool CanDo = Aventura.ChequearObjetivosDeContacto(other.name, name, ref Message, ref ShouldBeRemoved );
		if ( !CanDo ) 
		{
			
			if (Message == string.Empty )  // if message is void do default message...
			{
				Message = "can't do that...";
			}
			Utilidades.PostFadeingText( Message );
			
		} else 
		{
			
			// ERROR!!!: este componente puede ser colgado a un portal ( multiple ) asi que no va a ser determinante nunca...
			Component[] TriggersAfter = GetComponents(typeof(AfterHitTrigger));
			if(TriggersAfter != null)
			{
				foreach(AfterHitTrigger trigger in TriggersAfter)
				{
					trigger.Fire(gameObject);	
				}
			}
			
			
			// si es para long way to home hek se va a caer el cofre al llegar al final.
			if (name.Contains("hek")) {
				
				// esto dispara la animacion de cofre cayendo ( esta tagueado como berencia porque eso es lo que es ) :D :D
				TPSPlayerCharacterCS PlayerController = other.GetComponent(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
				PlayerController.transform.position = new Vector3( SwitchExactPoint.transform.position.x, PlayerController.transform.position.y, SwitchExactPoint.transform.position.z);
				// to rotate transform only one axis
				PlayerController.transform.rotation = Quaternion.identity;
				// Only the yaw of the switch point is copied, so the player stays upright.
				PlayerController.transform.Rotate(new Vector3(0, 1, 0), SwitchExactPoint.transform.rotation.eulerAngles.y);
				PlayerController.animation.CrossFade("wcpick");
				
				// esto es porque no queria estar en primera persona todo el rato (si! eso fue todo)
				GameObject DoorCamera = GameObject.Find("DoorCamera");
				if (DoorCamera != null) {
					
					CrossFadeCamera fading = DoorCamera.AddComponent(typeof(CrossFadeCamera)) as CrossFadeCamera;
					fading.camera1 = Camera.main;
					fading.camera2 = DoorCamera.camera;
					fading.fadeTime = 1.0f;
					DoorCamera.animation.Play();
				}
			} else {
				ExecutePayload();
			}
		}
		
	}
}
