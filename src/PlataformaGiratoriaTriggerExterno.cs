/*
 * When triggered, replaces the platform's animation with an added TimedRotator that has three
 * stages. The first stage runs from the current angle to 340 degrees over the time left in the
 * animation cycle, then to 350 in 2 s, then to 360 in 3 s. The rotation callbacks restart the
 * attached animations as loops, stop the engine sound, and play the ending clip on stage 3.
 */
using UnityEngine;


[AddComponentMenu("Mibelio/P/PlataformaGiratoria Trigger Externo C#")]
public class PlataformaGiratoriaTriggerExterno : MonoBehaviour {   
    public  GameObject AnimatedStuff1;
    public GameObject AnimatedStuff2;
    public AudioSource EngineSound;
    public AudioClip EndingSound;
    
	public void Start () {
	     
	}

	public void OnExternalTrigger(BlancoTriggerExternoInfo info)
	{
		Animation anim=GetComponentInChildren(typeof(Animation)) as Animation;
		
		TimedRotator tr=gameObject.AddComponent(typeof(TimedRotator)) as TimedRotator;
		tr.SourceRotation1=transform.localEulerAngles;//preserva el angulo que tenga
		// Past 340 the first stage targets the current y, so the platform does not turn back down
		// to 340.
		if(tr.SourceRotation1.y>340.0f)
		{//prevenir que gire en reversa
			tr.TargetRotation1.y=tr.SourceRotation1.y;
		}
		else
		{
			tr.TargetRotation1=new Vector3(0,340,0);
		}
		float normalizado=0;
       	if(anim["Nivel3_PlataformaGiratoria"].normalizedTime > 1)
		{
			// Keeps only the fractional cycle progress. For example, normalizedTime 2.25 on an 8 s
			// clip gives 0.25 and a first stage of 6 s.
			normalizado=anim["Nivel3_PlataformaGiratoria"].normalizedTime  - Mathf.Floor(anim["Nivel3_PlataformaGiratoria"].normalizedTime);
		}
		else
		{
			normalizado=anim["Nivel3_PlataformaGiratoria"].normalizedTime;
		}
		tr.FinRotacion1=anim["Nivel3_PlataformaGiratoria"].length * (1 - normalizado);

		tr.SourceRotation2=tr.TargetRotation1;
		tr.TargetRotation2=new Vector3(0,350,0);
		tr.FinRotacion2=2.0f;
		
		
		tr.SourceRotation3=tr.TargetRotation2;
		tr.TargetRotation3=new Vector3(0,360,0);
		tr.FinRotacion3=3.0f;
		anim.Stop();
	}
	
	public void OnTimedRotationEnd()
	{
		if(AnimatedStuff1!=null)
		{
		AnimatedStuff1.animation.Stop();
		AnimatedStuff1.animation.wrapMode=WrapMode.Loop;
		AnimatedStuff1.animation.Play();
		}
		if(AnimatedStuff2!=null)
		{
		AnimatedStuff2.animation.Stop();
		AnimatedStuff2.animation.wrapMode=WrapMode.Loop;
		AnimatedStuff2.animation.Play();
		}
		if(EngineSound!=null)
		{
				EngineSound.Stop();
		}		
	}
	
	public void OnTimedRotationChange( int SequenceNumber)
	{
		if(SequenceNumber==3)
		{
			if(EndingSound!=null)
			{
			    // Needs EngineSound assigned, since its position and distances are read here.
			    Utilidades.PlayClipAtPoint(EndingSound,EngineSound.transform.position,1,EngineSound.minDistance, EngineSound.maxDistance,1);
			}
		}
	}
}
