using System;
using UnityEngine;

/// <summary>
/// 2 point positioning in transform
/// </summary>
[AddComponentMenu("Studio/L/LerpTransform")]
public class LerpTransform : MonoBehaviour
{
    #region Public members
    /// <summary>
    /// Source position
    /// </summary>
    public Vector3 SourcePosition = Vector3.zero;
    /// <summary>
    /// Target position
    /// </summary>
    public Vector3 TargetPosition = Vector3.zero;
    /// <summary>
    /// Current interpolated position
    /// </summary>
    public Vector3 CurrentPosition = Vector3.zero;
    /// <summary>
    /// Timeout
    /// </summary>
    public float Timeout = 1;
    /// <summary>
    /// Object to notify after timeout
    /// </summary>
    public GameObject NotifyTo;
    #endregion

    #region Internal movement parameters
    /// <summary>
    /// Time counter
    /// </summary>
    private float Timer;
    #endregion

    /// <summary>
    /// Moves from SourcePosition to TargetPosition over Timeout seconds, then notifies and removes
    /// itself.
    /// </summary>
    void FixedUpdate()
    {
        // Strictly greater, so the final frame may stop short of t = 1; the position at
        // TargetPosition is never set exactly.
        if (Timer > Timeout)
        {
            // Target has been reached, notify and destroy script
            if (NotifyTo != null)
            {
                // Lets the target know that we arrived.
                NotifyTo.SendMessage("OnLerpTransformTimeout", SendMessageOptions.DontRequireReceiver);
            }
            // Only the component is removed; the GameObject stays where it was.
            Destroy(this);
        }
        else
        {
            // Calculate current position
            CurrentPosition = Vector3.Lerp(SourcePosition, TargetPosition, Timer / Timeout);

            // And set position
            transform.position = CurrentPosition;
        }

        // Increase timer, because how much time passed since last frame
        Timer += Time.deltaTime;
    }
}
