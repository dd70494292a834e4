/*
 * Grants the player two pickups: a shield attached to the left hand that enables protecting, and
 * boots that swap a leg material and enable running. Each grant shows a fading message, plays this
 * object's sound if it has one, and edits the player's JakAndDexterData. It then saves that data
 * as persistent so the ability carries into the next level.
 */
using UnityEngine;


[AddComponentMenu("Mibelio/C/Customizable Items Callbacks")]
public class CustomizableItemsCallbacks : MonoBehaviour {

    public Material RunningBootsTemplate;

    public Vector3 BlueShieldPosition;
    public Vector3 BlueShieldRotation;
    public Vector3 BlueShieldScale;
    public GameObject BlueShieldTemplate;

    public void GiveItem_BlueShield()
    {
        GameObject Shield = Instantiate(BlueShieldTemplate, Vector3.zero, Quaternion.identity ) as GameObject;

        // tiene que ser child de left hand
        if( Shield.collider != null) 
            Destroy( Shield.collider );

        // Colliders are stripped from the root and from every child, inactive ones included,
        // before the shield is parented to the hand. Destroy takes effect at the end of the frame.
        Object[] Colliders = Shield.GetComponentsInChildren(typeof(Collider),true);
        if (Colliders != null)
        {
            for( int i=0; i< Colliders.Length ; i++ ) 
                Destroy( Colliders[i] ); 
        }
        Colliders = null;

        GameObject LeftHand = GameObject.FindGameObjectWithTag("PlayerLeftHand");
        Shield.transform.parent = LeftHand.transform; 

        // Set after parenting, so these values are relative to the object tagged PlayerLeftHand.
        Shield.transform.localPosition = BlueShieldPosition;
        Shield.transform.localEulerAngles = BlueShieldRotation;
        Shield.transform.localScale = BlueShieldScale;
        Utilidades.PostFadeingText(Utilidades.GetAventura().TEXT_SHIELD_HABILITY,true,1);

        // enable protect for player...
        GameObject PlayerObject = Utilidades.GetPlayer();
        
        // sounds
        if (audio != null)
        {
            audio.Play();
        }

        if (PlayerObject != null)
        {
            TPSPlayerCharacterCS PlayerInfo = PlayerObject.GetComponent(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
            if (PlayerInfo != null)
            {
                // The abilities are set before saving, because SavePersistentPlayerData copies
                // them from the controller.
                PlayerInfo.JakAndDexterData.CanProtect = true;
                PlayerInfo.JakAndDexterData.ProtectLimit = 19;

                // para que se mantenga en el siguiente nivel
                Utilidades.GetAventura().PlayerCharacter.SavePersistentPlayerData(PlayerInfo);
            
            }
        }
                
    }

    public void GiveItem_RunningBoots()
    {
		GameObject[] PlayerLegs = GameObject.FindGameObjectsWithTag("PlayerLegs");
		foreach(GameObject Legs in PlayerLegs) {
		
			// renderer.materials returns a copy of the array, so the changed array is assigned
			// back below for the swap to take effect.
			Material[] TempMaterials = Legs.renderer.materials;
			
			// TempMaterials solo tiene 2 elementos
            TempMaterials[1] = RunningBootsTemplate;
            Legs.renderer.materials = TempMaterials;

            // The message, sound and player update run once for each object tagged PlayerLegs, so
            // several leg objects repeat them.
            Utilidades.PostFadeingText(Utilidades.GetAventura().TEXT_RUN_HABILITY,true,0);
        
            // enable run for player...
            GameObject PlayerObject = Utilidades.GetPlayer();
        
            // sounds
            if (audio != null)
            {
                audio.Play();
            }

            if (PlayerObject != null)
            {
                TPSPlayerCharacterCS PlayerInfo = PlayerObject.GetComponent(typeof(TPSPlayerCharacterCS)) as TPSPlayerCharacterCS;
                if (PlayerInfo != null)
                {
                    PlayerInfo.JakAndDexterData.CanRun = true;
                    PlayerInfo.JakAndDexterData.runSpeed = 105;
                    PlayerInfo.JakAndDexterData.runAfterSeconds = 0;
                    PlayerInfo.StepsAudio.Stop();
                    PlayerInfo.StepsAudio.clip = PlayerInfo.RunClip;

                // para que se mantenga en el siguiente nivel
                Utilidades.GetAventura().PlayerCharacter.SavePersistentPlayerData(PlayerInfo);
            
                }
            }
		}

    }

}
