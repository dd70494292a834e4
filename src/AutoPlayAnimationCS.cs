/*
 * On Start, loops the attached Animation's "idle" clip at 0.15 times normal speed.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/A/Auto Play Animation C#")]
public class AutoPlayAnimationCS : MonoBehaviour
{
	public AutoPlayAnimationCS()
	{
	}

	public void Start()
	{
		animation.wrapMode			= WrapMode.Loop;
		animation.Play("idle");
		AnimationState State		= animation["idle"];
		State.speed					= 0.15f;
	}
}
