/*
 * Fades the sibling AudioSource's volume each physics step, then removes only this component and
 * leaves the AudioSource in place.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/F/Fade out Audio Source Volume C#")]
public class FadeoutAudioSourceCS : MonoBehaviour
{
    private AudioSource source;
    public float FadeStep=0.25f;

    /*-----------------------------------------------------------------------------------*/
    public void Start() 
    {
        source = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
    }

    /*-----------------------------------------------------------------------------------*/
    public void FixedUpdate () 
    {
        if (source.volume > 0)
        {
            // Time.deltaTime inside FixedUpdate is the fixed step, so with FadeStep 0.25 a source
            // at volume 1 reaches zero after 4 seconds.
            source.volume -= FadeStep * Time.deltaTime;
        }
        else
        {
            Destroy(this);

        }
    }
}
