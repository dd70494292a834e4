using UnityEngine;

/// <summary>
/// Mobile icon for mini map
/// </summary>
[AddComponentMenu("Studio/M/Mini Map Mobile Elements")]
public class MiniMapMobileElements : MonoBehaviour
{
    /// <summary>
    /// Paired by index with imgMiniMap; both arrays must be the same length.
    /// </summary>
    public Transform[] MobileObjects;

    public Texture2D[] imgMiniMap;
}
