/*
 * Plays the idle animation at 6% of normal speed when the object starts.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/P/PlayerSlowDown C#")]
public class PlayerSlowDown : MonoBehaviour {
    
	private void Start() {
	    AnimationState idleAnimation=this.animation["idle"];
       	idleAnimation.speed=0.06f;
        this.animation.Play("idle");

	}
}
