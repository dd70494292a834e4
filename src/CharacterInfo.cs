/*
 * Keeps one character's energy, weapon table and between-level player abilities in one component.
 * Start measures the full width of the energy bar billboard and then builds the weapon table.
 * After that, other components read and change weapons by index through the get/set pairs, and
 * SetEnergy rescales the bar each time energy changes. Setting a weapon's charge to zero on the
 * object named "Game" also notifies the player's out-of-ammo monitors. SavePersistentPlayerData
 * copies run and protect settings from the player controller into the Persistent_ fields and marks
 * them valid.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/C/Character Info (Player and Enemy Info)")]
public class CharacterInfo : MonoBehaviour {
	
	/* obtiene la info del personaje desde un solo lugar
	 */
	
	public float Energy;	   // this is the enemy's remaining energy
	public float TotalEnergy;  // and this is the enemy's total energy (always > 0)
	public float MaxVisibleDistance = 500;  // maximum distance, at which this Enemy can be spotted

    public int CurrentWeapon = 0;
    public Vector3 WeaponPosition = Vector3.zero;
	
	[HideInInspector] public GameObject possibleTarget;
    
	/// <summary>
	/// Starting charges for weapons 0 to 5. InitWeapons copies them into the table, so editing
	/// these fields afterwards does not change the live charges.
	/// </summary>
	public float Weapon0Charge;
	public float Weapon1Charge;
	public float Weapon2Charge;
	public float Weapon3Charge;
	public float Weapon4Charge;
	public float Weapon5Charge;
	
	/// <summary>
	/// Ten weapon slots, indexed by the Id or WeaponIndex arguments. The array stays null until
	/// InitWeapons runs, so any accessor called before Start throws.
	/// </summary>
	private InstanceWeapon_t[] Weapons;
	
	public GameObject EnergyMaxBillboard;
	public GameObject EnergyBillboard;
	
	/// <summary>
	/// Full width of the energy bar, taken from EnergyMaxBillboard in Start. While it is zero,
	/// SetEnergy leaves the billboard alone.
	/// </summary>
	private float MaxHealthWidth = 0;
	
	// player data persistent
	public bool	Persistent_ValidData = false;
	
	// if the player can run
	public bool Persistent_CanRun = false;

	// run speed in m/s
	public float Persistent_runSpeed;

	// run after x seconds
	public float Persistent_runAfterSeconds;
		
	// step sound
	public AudioClip Persistent_StepsAudio = null;
	
	// if the player can protect
	public bool	Persistent_CanProtect = false;

	// protect limit in m/s
	public float Persistent_ProtectLimit;
	

	public void Start() {

		if (EnergyMaxBillboard) {
			MaxHealthWidth = EnergyMaxBillboard.transform.localScale.x;
			EnergyBillboard.transform.localScale = new Vector3(EnergyBillboard.transform.localScale.x , EnergyBillboard.transform.localScale.y, EnergyBillboard.transform.localScale.z);
		}
		
        InitWeapons();
		
	}

    public void InitWeapons()
    {
        // Rebuilds every slot from scratch, so calling this again discards runtime changes such as
        // charges and next-shot times. Slots 6 to 9 get only the common values below: MaxCharge
        // 200, Charge 0 and no name.
        Weapons = new InstanceWeapon_t[10];

        // inicializacion comun
        for (int i = 0; i < 10; i++)
        {
            Weapons[i].MaxCharge = 200;
            Weapons[i].Charge = 0;
            Weapons[i].NextShootTime = 0;
        }

        // inicializacion 0
        Weapons[0].Name = "Viento";
        Weapons[0].MaxDistance = 500;
        Weapons[0].BillWidth = 20;
        Weapons[0].BillHeight = 20;
        Weapons[0].RetriggerDelay = 0.5f;
        Weapons[0].DamageQty = 20;
        Weapons[0].SmartBullets = true;
        Weapons[0].Charge = Weapon0Charge;

        // inicializacion 1
        Weapons[1].Name = "Fuego";
        Weapons[1].MaxDistance = 500;
        Weapons[1].RetriggerDelay = 0.25f;
        Weapons[1].DamageQty = 15;
        Weapons[1].SmartBullets = true;
        Weapons[1].Charge = Weapon1Charge;

        // inicializacion 2
        Weapons[2].Name = "Trueno";
        Weapons[2].MaxDistance = 100;
        Weapons[2].DamageQty = 10;
        Weapons[2].RetriggerDelay = 0.20f;
        Weapons[2].SmartBullets = true;
        Weapons[2].Charge = Weapon2Charge;

        // inicializacion 3
        Weapons[3].Name = "Wave";
        Weapons[3].MaxDistance = 2500;
        Weapons[3].RetriggerDelay = 2;
        Weapons[3].DamageQty = 25;
        Weapons[3].SmartBullets = true;
        Weapons[3].Charge = Weapon3Charge;

        // inicializacion 4
        Weapons[4].Name = "AirBomb";
        Weapons[4].MaxDistance = 2500;
        Weapons[4].RetriggerDelay = 2;
        Weapons[4].DamageQty = 25;
        Weapons[4].SmartBullets = true;
        Weapons[4].Charge = Weapon4Charge;

        // inicializacion 5
        Weapons[5].Name = "FireLine";
        Weapons[5].MaxDistance = 2.5f;
        Weapons[5].RetriggerDelay = 2;
        Weapons[5].DamageQty = 30;
        Weapons[5].SmartBullets = true;
        Weapons[5].Charge = Weapon5Charge;

    }

    // get/set de datos de armas
    public float GetWeaponCharge(int Id)
    {
        // Every accessor below indexes the table directly, so an index outside 0 to 9 throws
        // IndexOutOfRangeException.
        return Weapons[Id].Charge;
    }
    public float GetWeaponMaxCharge(int Id)
    {
        return Weapons[Id].MaxCharge;
    }
    public void SetWeaponCharge(int Id, float Value)
    {
		// Only an exact zero charge on the object named "Game" triggers this. It notifies the
		// player's ParadoxMonitor components of type OutOfAmmo whose paradoxName equals this
		// weapon's name. They are notified before the new value is stored, so a monitor that calls
		// GetWeaponCharge still sees the old charge.
		if (Value == 0) {
			if ( name == "Game") {
				GameObject player = Utilidades.GetPlayer();
				if(player != null) {
					Component[] monitors = player.GetComponents(typeof(ParadoxMonitor));
					if(monitors != null) {
						foreach(ParadoxMonitor monitor in monitors) {
                        	if (monitor.paradoxType == ParadoxMonitor.ParadoxType.OutOfAmmo && monitor.paradoxName == Weapons[Id].Name ) {
								monitor.OnSpecialEvent();
							}
						}
					}
					
				}
			}
		}
		
        Weapons[Id].Charge = Value;
    }
    public float GetWeaponNextShootTime(int WeaponIndex)
    {
        return Weapons[WeaponIndex].NextShootTime;
    }
    public void SetWeaponNextShootTime(int WeaponIndex, float Value)
    {
        Weapons[WeaponIndex].NextShootTime = Value;
    }
    public float GetWeaponRetriggerDelay(int WeaponIndex)
    {
        return Weapons[WeaponIndex].RetriggerDelay;
    }
    public void SetWeaponRetriggerDelay(int WeaponIndex, float Value)
    {
        Weapons[WeaponIndex].RetriggerDelay = Value;
    }
    public bool GetWeaponSmartBullets(int WeaponIndex)
    {
        return Weapons[WeaponIndex].SmartBullets;
    }
    public void SetWeaponSmartBullets(int WeaponIndex, bool Value)
    {
        Weapons[WeaponIndex].SmartBullets = Value;
    }
    public float GetWeaponDamageQty(int WeaponIndex)
    {
        return Weapons[WeaponIndex].DamageQty;
    }
    public void SetWeaponDamageQty(int WeaponIndex, float Value)
    {
        Weapons[WeaponIndex].DamageQty = Value;
    }
	public bool GetWeaponCargaInfinita(int WeaponIndex)
    {
        return Weapons[WeaponIndex].CargaInfinita;
    }
    public void SetWeaponCargaInfinita(int WeaponIndex, bool Value)
    {
        Weapons[WeaponIndex].CargaInfinita = Value;
    }
    public string GetWeaponName(int WeaponIndex)
    {
        return Weapons[WeaponIndex].Name;
    }
    public void SetWeaponName(int WeaponIndex, string Value)
    {
        Weapons[WeaponIndex].Name = Value;
    }
	
	public float GetEnergy()
	{
		return Energy;
	}
	public void SetEnergy(float Value)
	{
		Energy = Value;
		
		// se tenia que hacer por ser billboard tenia que tener diferentes scales
		if(EnergyMaxBillboard) {
			if(MaxHealthWidth != 0) {
				// The bar width is the energy fraction times MaxHealthWidth, and the y and z
				// scales are kept. For example, Energy 50 of TotalEnergy 200 with a full width of
				// 4 gives 0.25 * 4 = 1.
				float percentage = Energy / TotalEnergy;
				EnergyBillboard.transform.localScale = new Vector3( percentage  *  MaxHealthWidth, EnergyBillboard.transform.localScale.y, EnergyBillboard.transform.localScale.z);
			}
		}
	}
   
    // graba los datos del jugador que son persistentes entre niveles
	public void SavePersistentPlayerData(TPSPlayerCharacterCS pc) {
		
		// The controller's JakAndDexterData and StepsAudio must be set, because each is read
		// directly. Persistent_ValidData turns true only after all six values are copied, so it
		// tells readers that the fields hold real player data.
		Persistent_CanRun = pc.JakAndDexterData.CanRun;
		Persistent_runSpeed = pc.JakAndDexterData.runSpeed;
		Persistent_runAfterSeconds = pc.JakAndDexterData.runAfterSeconds;
		Persistent_StepsAudio = pc.StepsAudio.clip;		
		Persistent_CanProtect = pc.JakAndDexterData.CanProtect;
		Persistent_ProtectLimit = pc.JakAndDexterData.ProtectLimit;
		Persistent_ValidData = true; // ya grabo una vez
		
	}
   
   

}
