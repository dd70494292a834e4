/*
 * Handles pickups: when something enters the trigger, the adventure's contact objectives decide
 * whether it counts. An accepted contact adds to the global and current-act collect totals and
 * plays a sound chosen by language. When the objectives ask for removal, it also destroys the
 * pickup and applies the effect chosen by a word in this object's name, and it then fires every
 * AfterHitTrigger on the object. A refused contact shows the returned message as fading text.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/E/Energy Trigger C#")]
public class EnergyTriggerCS : MonoBehaviour {
	public AudioClip TriggerSoundEN;
	public AudioClip TriggerSoundSP;
	public float Charge = 10;

	void OnTriggerEnter(Collider other) {
		CAventura Aventura = FindObjectOfType(typeof(CAventura)) as CAventura;
		string AccionFallida = string.Empty;
		bool ShouldBeRemoved = false;
		int acto = Aventura.NumeroActo;

		if (Aventura.ChequearObjetivosDeContacto(other.name, name, ref AccionFallida, ref ShouldBeRemoved)) {
			Aventura.GlobalScore.totalCollect++;
			Aventura.Acts[acto].PlayerScore.totalCollect++;

			if (Aventura.Game.Options.Language == "EN") {
				// Language "EN" picks TriggerSoundEN and any other value picks TriggerSoundSP; the
				// sound plays at the world origin.
				AudioSource.PlayClipAtPoint(TriggerSoundEN, Vector3.zero);
			} else {
				AudioSource.PlayClipAtPoint(TriggerSoundSP, Vector3.zero);
			}

			if (ShouldBeRemoved) {
				// Destroy takes effect at the end of the frame, so name and the components used
				// below can still be read.
				Destroy(gameObject);
				// Names are checked in this order, and the first match wins. Energy is added only
				// when below the maximum and is then capped: 95 of 100 plus 10 gives 105, which is
				// cut back to 100.
				if (name.Contains("Energia")) {
					if (Aventura.PlayerCharacter.Energy < Aventura.PlayerCharacter.TotalEnergy) {
						Aventura.PlayerCharacter.Energy += Charge;
						if (Aventura.PlayerCharacter.Energy > Aventura.PlayerCharacter.TotalEnergy) {
							Aventura.PlayerCharacter.Energy = Aventura.PlayerCharacter.TotalEnergy;
						}
					}
				} else if (name.Contains("Viento")) {
					// Weapon pickups add Charge to that weapon and make it the current weapon.
					Aventura.PlayerCharacter.SetWeaponCharge((int)WeaponEnum.Viento, Aventura.PlayerCharacter.GetWeaponCharge((int)WeaponEnum.Viento) + Charge);
					Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Viento;
				} else if (name.Contains("Fuego")) {
					Aventura.PlayerCharacter.SetWeaponCharge((int)WeaponEnum.Fuego, Aventura.PlayerCharacter.GetWeaponCharge((int)WeaponEnum.Fuego) + Charge);
					Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Fuego;
				} else if (name.Contains("Trueno")) {
					Aventura.PlayerCharacter.SetWeaponCharge((int)WeaponEnum.Trueno, Aventura.PlayerCharacter.GetWeaponCharge((int)WeaponEnum.Trueno) + Charge);
					Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Trueno;
				}
			}

			Component[] triggers = gameObject.GetComponents(typeof(AfterHitTrigger));
			if (triggers != null) {
				foreach (AfterHitTrigger MyTrigger in triggers) {
					MyTrigger.Fire(gameObject);
				}
			}
		} else {
			Utilidades.PostFadeingText(AccionFallida);
		}
	}
	
	/// <summary>
	/// Attaches the potion effect to the receiver at its local origin and adds a
	/// TimedObjectDestructor2 with a 3.5 second timeout.
	/// </summary>
	void UsarPocion(GameObject receiver) {
		GameObject PocionFx = Instantiate(Utilidades.GetAventura().PocionFxTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		PocionFx.transform.parent = receiver.transform;
		PocionFx.transform.localPosition = new Vector3(0,0,0);
		
		// & add Destroyer
		TimedObjectDestructor2 destructor = PocionFx.AddComponent(typeof(TimedObjectDestructor2)) as TimedObjectDestructor2;
		destructor.SetTimeout(3.5f);
		destructor.enabled = true;
	}
}
