using UnityEngine;

[AddComponentMenu("Mibelio/B/BoteEvents")]
public class BoteEvents : MonoBehaviour {
	public		GameObject				Remero;
	public		ParticleEmitter			WaterTrail;
	public		MovingPlatformTrigger	BoteTrigger;
	
	/// <summary>
	/// SomeValue is ignored by every handler here.
	/// </summary>
	public void OnBoteTravelStart(string SomeValue)
	{
		// Animamos remero
		Remero.animation.CrossFade("sac_remo1");
	}
	
	public void OnBoteTravelMovementStart(string SomeValue)
	{
		// Activamos partículas del agua - WaterTrail
		WaterTrail.particleEmitter.emit	= true;
	}
	
	public void OnBoteTravel1End(string SomeValue)
	{
		// Dejamos de mover el bote
		animation.Play("BoteIdle2");
		// Animamos remero
		Remero.animation.CrossFade("sac_idle1");
		
		// Desactivamos partículas del agua - WaterTrail
		WaterTrail.particleEmitter.emit	= false;
		
		// Each leg's end queues the opposite leg, so entries alternate between BoteTravel1 and
		// BoteTravel2.
		BoteTrigger.EnterAnimation		= "BoteTravel2";
	}
	
	public void OnBoteTravel2End(string SomeValue)
	{
		// Dejamos de mover el bote
		animation.Play("BoteIdle1");
		// Animamos remero
		Remero.animation.CrossFade("sac_idle1");
		
		// Desactivamos partículas del agua - WaterTrail
		WaterTrail.particleEmitter.emit	= false;
		
		BoteTrigger.EnterAnimation		= "BoteTravel1";	
	}
}
