using UnityEngine;

/// <summary>
/// Make this item to be persistient across scenes.
/// </summary>
[AddComponentMenu("Studio/I/Inmortalizer")]
public class Inmortalizer : MonoBehaviour
{
    /// <summary>
    /// Runs once per instance at load, before Start, so the object survives every later scene
    /// change.
    /// </summary>
    void Awake()
    {
        // Make this item to be persistient across scenes
        DontDestroyOnLoad(gameObject);
    }
}
