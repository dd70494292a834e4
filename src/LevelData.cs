using UnityEngine;

/// <summary>
/// Handles specific level data, which is no initialized in the GUI.
/// </summary>
[AddComponentMenu("Studio/L/Level Data C#")]
public class LevelData : MonoBehaviour
{
    /// <summary>
    /// Empty; it does nothing each frame.
    /// </summary>
    void Start()
    {
    }
}
