/*
 * On start, finds the scene's CAventura object, initialises its options, activates its menu, then
 * loads the scene named MainMenu.
 */
using UnityEngine;
[AddComponentMenu("Mibelio/G/Global Game Startup C#")]
public class GameStartup : MonoBehaviour
{
    /*-----------------------------------------------------------------------------------*/
    void Start()
    {
        CAventura aventura = FindObjectOfType(typeof(CAventura)) as CAventura;
        aventura.InitOptions();
        aventura.SetMenuActive(true);

        Application.LoadLevel("MainMenu");
    }
}
