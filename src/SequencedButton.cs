/*
 * Entering the trigger crossfades AffectedObject to the next clip in Animations, unless one is
 * still playing, and advances a wrapping index. A shared CurrentAnimationManager lets several
 * buttons step through one sequence.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/S/Sequenced Button")]
public class SequencedButton : MonoBehaviour {
	
	public Animation AffectedObject;
	public SequencedButton CurrentAnimationManager;
	public string[] Animations;
	
	public int CurrentAnimation;
	
	private void OnTriggerEnter (Collider other)
	{
		string message=string.Empty;
		bool containerLocker=false;
		if(containerLocker)
		{
		   Utilidades.PostFadeingText(message);
		}
		else
		{
			if(CurrentAnimationManager!=null)
			{
				CurrentAnimation=CurrentAnimationManager.CurrentAnimation;
			}
			if(CurrentAnimation <0)
			{
				CurrentAnimation=0;
			}
			
			if(!AffectedObject.isPlaying)
			{
				AffectedObject.CrossFade(Animations[CurrentAnimation]);
				CurrentAnimation++;
				// With three clips, index 2 plays the third clip and the index then wraps to 0.
				if(CurrentAnimation==Animations.Length)
				{
					CurrentAnimation=0;
				}
				if(CurrentAnimationManager!=null)
				{
				    CurrentAnimationManager.CurrentAnimation=CurrentAnimation;
				}
			}
		}

	}
}
