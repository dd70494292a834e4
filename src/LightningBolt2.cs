using UnityEngine;

/// <summary>
/// Lightning bolt creator
/// </summary>
[AddComponentMenu("Studio/L/Lightning Bolt 2")]
public class LightningBolt2 : MonoBehaviour
{
    public Transform target;

    public LineRenderer LR;

    /// <summary>
    /// Lenght of bolts
    /// </summary>
    public float arcLength = 2;

    /// <summary>
    /// Posible lenght variations
    /// </summary>
    public float arcVariation = 2;

    /// <summary>
    /// Posible X, Y in bolts
    /// </summary>
    public float inaccuracy = 0.5f;

    /// <summary>
    /// Max bolts
    /// </summary>
    public int MaxLines = 50;

    /// <summary>
    /// Reappear interval
    /// </summary>
    public float ChangeInterval = 0.05f;

    /// <summary>
    /// Reappear countdown
    /// </summary>
    [HideInInspector]
    public float fTimeout = 0.05f;

    /// <summary>
    /// Reappear counter
    /// </summary>
    [HideInInspector]
    public float fTimer;

    /// <summary>
    /// Rebuilds the bolt path every ChangeInterval seconds, stepping from this transform toward
    /// target.
    /// </summary>
    void FixedUpdate()
    {
        // Overrides any Inspector value each step, so the interval is always 0.05 s.
        ChangeInterval = 0.05f;
        if (fTimer > fTimeout)
        {
            for (int i = 0; i < 1; i++)
            {
                Vector3 v1, v2;
                v1 = transform.position;
                v2 = target.position;

                Vector3 current_pos = v1;
                int index = 1;

                // Start the lightning yeah yeah.
                LR.SetPosition(0, v1);

                // Lines lightning till target is reached
                while (Vector3.Distance(v2, current_pos) > inaccuracy
                    && index < MaxLines)
                {
                    // Destroys the old lines, and makes another one.
                    LR.SetVertexCount(index + 1);

                    Vector3 next_pos = v2 - current_pos;
                    next_pos.Normalize();

                    next_pos = Randomize(next_pos, inaccuracy);

                    // Random.Range takes (min, max); with arcVariation 2 and arcLength 2 the step
                    // is 2 to 4 units.
                    next_pos *= Random.Range(
                        arcLength * arcVariation,
                        arcLength);

                    // Direction times length, offset from the last point, gives the next vertex.
                    next_pos += current_pos;

                    // Current lines Vector3 position.
                    LR.SetPosition(index, next_pos);

                    index++;
                    current_pos = next_pos;
                }
            }
            // The first rebuild waits for the initial fTimeout; later ones use ChangeInterval.
            fTimer = 0; fTimeout = ChangeInterval;
        }
        fTimer += Time.deltaTime;
    }


    /// <summary>
    /// Randomizer method for altering the Vector of a lightning bolt.
    /// </summary>
    /// <param name="v3">Direction to alter</param>
    /// <param name="inaccuracy2">Amount of random alteration</param>
    /// <returns>Altered normalized direction</returns>
    private Vector3 Randomize(Vector3 v3, float inaccuracy2)
    {
        // Each axis shifts by up to ±inaccuracy2 before renormalising, so a larger value bends the
        // bolt more.
        v3 +=
            new Vector3(
                Random.Range(-1.0f, 1.0f),
                Random.Range(-1.0f, 1.0f),
                Random.Range(-1.0f, 1.0f)
            ) * inaccuracy2;
        v3.Normalize();

        return v3;
    }

    /// <summary>
    /// Renders a reference line in editor representing the influence area
    /// </summary>
    public void OnDrawGizmos()
    {
        // Reference line color is yellow
        Gizmos.color = Color.yellow;

        // Reference line
        Gizmos.DrawLine(transform.position, target.transform.position);
    }
}
