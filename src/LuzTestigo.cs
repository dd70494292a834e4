using UnityEngine;

/// <summary>
/// Visual element to display two opossite states.
/// Can be used as visual feeback for the InterruptorCompuesto class.
/// </summary>
[AddComponentMenu("Studio/L/Luz Testigo")]
public class LuzTestigo : MonoBehaviour
{
    /// <summary>
    /// Used when element state is bad
    /// </summary>
    public Material BadStateMaterial;

    /// <summary>
    /// Used when element state is good
    /// </summary>
    public Material GoodStateMaterial;

    /// <summary>
    /// Bad state light color
    /// </summary>
    public Color BadColor = Color.red;

    /// <summary>
    /// Good state light color
    /// </summary>
    public Color GoodColor = Color.green;

    /// <summary>
    /// Flag to check which state we are in
    /// </summary>
    public bool GoodState;

    /// <summary>
    /// A light attached to this script
    /// </summary>
    private Light ChildLight;

    /// <summary>
    /// Requires a Light in children and an Animation on this object; either missing throws here.
    /// </summary>
    void Start()
    {
        // Find the light attached to this Good/Bad lighted script
        ChildLight = GetComponentInChildren(typeof(Light)) as Light;

        // And choose the correct state
        CheckState();

        // Start playing animation
        animation.Play();
    }

    /// <summary>
    /// Change this element current effect material
    /// </summary>
    /// <param name="NewMaterial">Material to change to</param>
    private void CambiarMaterial(Material NewMaterial)
    {
        // Only direct children are scanned, not deeper descendants.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).renderer != null)
            {
                // The materials getter hands back an array; it must be assigned back for the swap
                // to apply.
                Material[] mTemp = gameObject.transform.GetChild(i).renderer.materials;
                for (int j = 0; j < mTemp.Length; j++)
                {
                    // To gain optimization, we place the condition in this function (NewMaterial doesen't change during loops).
                    if (mTemp[j].shader.name == "Particles/Additive")
                    {
                        // Only slots using the Particles/Additive shader are swapped; after a swap
                        // the new material's shader decides whether the next call finds it.
                        mTemp[j] = NewMaterial;
                    }
                }
                gameObject.transform.GetChild(i).renderer.materials = mTemp;
            }
        }
    }

    /// <summary>
    /// Change current attached light
    /// </summary>
    private void CambiarLuz()
    {
        if (GoodState)
        {
            ChildLight.color = GoodColor;
        }
        else
        {
            ChildLight.color = BadColor;
        }
    }

    /// <summary>
    /// Check new visual state and change appereance (texture)
    /// </summary>
    public void CheckState()
    {
        // Change material effect
        if (GoodState)
        {
            CambiarMaterial(GoodStateMaterial);
        }
        else
        {
            CambiarMaterial(BadStateMaterial);
        }

        // Also change attached light
        CambiarLuz();
    }

    /// <summary>
    /// Change the visual state and change appereance (texture)
    /// </summary>
    /// <param name="ToGood">True if we are going to state Good, False if bad</param>
    public void ChangeState(bool ToGood)
    {
        // Calling again with the same value reapplies materials and light.
        GoodState = ToGood;
        CheckState();
    }
}
