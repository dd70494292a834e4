using UnityEngine;

[AddComponentMenu("Mibelio/T/Timed Rotator C#")]
public class TimedRotator : MonoBehaviour {

    private float Timer;

    private Vector3 CurrentRotation;

	// Specify the end rotation for the first rotation vector
	public Vector3 SourceRotation1 = new Vector3(0, 0, 0);
	public Vector3 TargetRotation1 = new Vector3(0, 350, 0);
	public float FinRotacion1 = 3;
	private float Timeout = 3;

	// Specify the end rotation for the second rotation vector
	public Vector3 SourceRotation2 = new Vector3(0, 350, 0);
	public Vector3 TargetRotation2 = new Vector3(0, 365, 0);
	public float FinRotacion2 = 1;

	// Specify the end rotation for the third rotation vector
	public Vector3 SourceRotation3 = new Vector3(0, 365, 0);
	public Vector3 TargetRotation3 = new Vector3(0, 360, 0);
	public float FinRotacion3 = 1;

	private int CurrentSequence = 1;
	
	// the two vectors that are interpolated between
	private Vector3 SourceRotation = new Vector3(0, 0, 0);
	private Vector3 TargetRotation = new Vector3(0, 0, 0);

	private Vector3 currentVelocity = new Vector3(0, 0, 0);

	void Start()
	{
		SourceRotation = SourceRotation1;
		TargetRotation = TargetRotation1;
		// The first stage's duration must be copied here because Timeout's own initializer is
		// overwritten.
		Timeout = FinRotacion1;
		
		transform.localEulerAngles = SourceRotation1;
	}
	
	/// <summary>
	/// Runs three timed stages in order; each stage interpolates from its source to its target over
	/// its FinRotacion seconds.
	/// </summary>
	void FixedUpdate()
	{
		// Timer is compared before it is advanced, so a stage lasts slightly more than its
		// Timeout; a Timeout of zero or less switches stage on the first step.
		if (Timer > Timeout) {
			// Reports the stage that just finished (1, 2 or 3) to this object and its parents,
			// before the switch changes the number.
			SendMessageUpwards ("OnTimedRotationChange", CurrentSequence, SendMessageOptions.DontRequireReceiver);

			if (CurrentSequence == 1)
			{
				ChangeTo2();
			}
			else if (CurrentSequence == 2)
			{
				ChangeTo3();
			}
			else if (CurrentSequence == 3)
			{
				ChangeTo4();
			}
		}
		else {
			// Example: with Timeout 3 and Timer 1.5 the fraction is 0.5, halfway between source
			// and target.
			CurrentRotation = Vector3.Slerp(SourceRotation, TargetRotation, Timer / Timeout);
			// With a smooth time of zero the damping adds no lag, so the slerped value is
			// effectively applied as is.
			CurrentRotation = Vector3.SmoothDamp(transform.localEulerAngles, CurrentRotation, ref currentVelocity, 0);
			transform.localEulerAngles = CurrentRotation;
		}

		Timer += Time.deltaTime ;
	}
	
	public void ChangeTo2()
	{
		CurrentSequence = 2;
		SourceRotation = SourceRotation2;
		TargetRotation = TargetRotation2;
		Timer = 0;
		Timeout = FinRotacion2;
	}
	
	public void ChangeTo3()
	{
		CurrentSequence = 3;
		SourceRotation = SourceRotation3;
		TargetRotation = TargetRotation3;
		Timer = 0;
		Timeout = FinRotacion3;
	}

	/// <summary>
	/// After stage 4 is set the rotator turns itself off, so the rotation stops updating and no
	/// more messages are sent.
	/// </summary>
	public void ChangeTo4()
	{
		SendMessageUpwards ("OnTimedRotationEnd", SendMessageOptions.DontRequireReceiver);
		CurrentSequence = 4;
		enabled = false;
	}
}
