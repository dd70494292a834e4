using UnityEngine;

[AddComponentMenu("Mibelio/P/Paradox Monitor")]
public class ParadoxMonitor: MonoBehaviour {
	//When some weapons reach zero ammo, the spawner will kick in
	//A typical case could be a weapon that will be unleashed withing a regular
	//encounter and will be lost on predefined conditions.
	//when this condition is met, the script will call the spawner and will
	//provide with the extra weapon. This way, the player can still win the encounter
	public enum ParadoxType
	{
		OutOfAmmo=0,
		Reserved=1
	}
	public Spawner spawner;
    public ParadoxType paradoxType;
	public string paradoxName=string.Empty;

	/// <summary>
	/// Only OutOfAmmo spawns, and it needs spawner to be set; Reserved and any other value do
	/// nothing.
	/// </summary>
	public void OnSpecialEvent()
	{
		switch(paradoxType)
		{
		case ParadoxType.OutOfAmmo:
		{
			spawner.SpawnNow();
			break;
		}
		default:
		break;
		}
	}
}
