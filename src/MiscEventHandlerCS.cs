using UnityEngine;

/// <summary>
/// Sample object to show how use the underlaying event handler system
/// in CAventura to report specific operations, like animation events
/// </summary>
[AddComponentMenu("Studio/M/Misc Animation Event Handler C#")]
public class MiscEventHandlerCS : MonoBehaviour
{
    /// <summary>
    /// Fires when fadeout animation reports done.
    /// </summary>
    /// <param name="SomeValue">Miscellaneous value, specified in the animation</param>
    private void OnFadeoutEnd(string SomeValue)
    {
    }
}
