using UnityEngine;

[AddComponentMenu("Mibelio/E/End of level trigger")]
public class EndOfLevelTrigger : MonoBehaviour {

	
	// el player al hacer un trigger con este componente activa la finalizacion del nivel...
	// se hizo desde cero este script porque seguramente no quedara en el prototipo, 
	// pero los scripts originales estaban en la carpeta resident level de la paquete verde de movimiento
	
	public int TargetLevel = 0;
	public string TargetSpawnPoint = string.Empty;
	
    public void FireWithDelay( float delay ) 
    {
		Invoke("Fire", delay );
	}
	
	public void Fire() 
	{
		
		
		CAventura Aventura = Utilidades.GetAventura();
		if (Aventura != null)
		{
			
			GameObject FadeOutContainer = GameObject.Find("FadeoutContainer");
			FadeOutContainer.animation.Stop ();
			GUITexture TheTexture = FadeOutContainer.GetComponent (typeof(GUITexture)) as GUITexture;
			TheTexture.color =  new Color(0,0,0,0);

	    	// Records the time for the act being left, before the act number changes.
	    	Aventura.Acts[Aventura.NumeroActo].PlayerScore.totalTime = Time.timeSinceLevelLoad;
			Aventura.SetSequenceActive(false);
			Aventura.Game.CurrentLevel = TargetLevel;
			Aventura.NumeroActo = TargetLevel;
			Aventura.Game.CurrentPlayerSpawnPoint = TargetSpawnPoint;

			
			// Reaching the last act or beyond switches menu music to the ending; exactly the last
			// act shows the menu instead of loading a level.
			if (Aventura.NumeroActo >= Aventura.TotalActos-1)
			{
				Aventura.MenuMusic.clip = Aventura.EndingMusic;	
			}
			
			if (Aventura.NumeroActo == Aventura.TotalActos-1)
			{
				Aventura.SetMenuActive(true);
			}
			else
			{
				Aventura.SetMenuActive(false);

				// Levels are loaded by name as "Nivel" plus the act number, for example "Nivel2".
				string Nivel = "Nivel" + Aventura.NumeroActo;
			    Utilidades.StartMission(Nivel);
			
			}
			
		}
	}
}
