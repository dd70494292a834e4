using UnityEngine;

/// <summary>
/// Changes this transform vertical position to emulate a 'tide' effect
/// </summary>
[AddComponentMenu("Studio/M/Marea")]
public class Marea : MonoBehaviour 
{
    /// <summary>
    /// Estimate delay to the next properties change
    /// </summary>
	public float ChangeInterval = 3;
    /// <summary>
    /// Property animation duration
    /// </summary>
    private float Timeout = 1;
    /// <summary>
    /// Property animation counter
    /// </summary>
    private float Timer;
    /// <summary>
    /// 1st vertical coordinates for tide animation
    /// </summary>
    public Vector3 SourcePosition = new Vector3(0,0,0);
    /// <summary>
    /// 2nd vertical coordinates for tide animation
    /// </summary>
    public Vector3 TargetPosition = new Vector3(0,0,0);
    /// <summary>
    /// Where the tide 'is'
    /// </summary>
    private Vector3 CurrentPosition;
	

	/// <summary>
	/// Starts the tide at SourcePosition in local space.
	/// </summary>
	void Start () 
    {
        transform.localPosition = SourcePosition;
	}
	
    /// <summary>
    /// Timed animation of the tide
    /// </summary>
	void FixedUpdate () 
    {
        // Each cycle lerps one way, then swaps endpoints, so the tide goes back and forth.
        if (Timer > Timeout)
        {
            // Animation timed out, swap positions
            Vector3 OldSource = SourcePosition;
            SourcePosition = TargetPosition;
            TargetPosition = OldSource;

            // Reset counter
            Timer = 0;
            // The first leg lasts 1 second; later legs last ChangeInterval.
            Timeout = ChangeInterval;
        }
        else
        {
            // Lerp
            CurrentPosition = Vector3.Lerp(SourcePosition, TargetPosition, Timer / Timeout);
            // On the swap frame the position is not updated, so it may stop just short of the
            // endpoint.
            transform.localPosition = CurrentPosition;
        }

        // Increase counter
        Timer += Time.deltaTime;
	}

    /// <summary>
    /// The gizmo shows a flat box of the object's X/Z scale.
    /// </summary>
    public void OnDrawGizmos()
    {
        // Reference color is yellow
        Gizmos.color = Color.yellow;

        // Reference area
        Gizmos.DrawWireCube(transform.position,
            new Vector3(transform.localScale.x, 0.1f, transform.localScale.z));
    }
}
