/*
 * Takes one snapshot of the scene through MapCamera and then draws it as a 100 by 100 map in a
 * chosen screen corner. Start runs the RefreshMap coroutine, which swaps the main camera for
 * MapCamera, turns fog off, sets ambient light to white and hides the InGameGUIcs overlay. It then
 * captures the rendered frame and restores everything before enabling drawing in OnGUI.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Component for creating a mini map (Can be used as template)
/// </summary>
[AddComponentMenu("Studio/M/Mini Map Creator")]
public class MiniMapCreator : MonoBehaviour 
{
    public enum MapScreenPosition { TopLeft = 0, TopRight = 1, BottomLeft = 2, BottomRight = 3 };
    public MapScreenPosition Corner = MapScreenPosition.TopRight;

    public Camera MapCamera;
    public Camera OriginalCam;
    private Texture2D tex2D;
    public Texture Tex;
    public Rect ScreenRect;
    public bool DrawEnabled;

	void Start ()
	{
		StartCoroutine(RefreshMap());
	}

    public IEnumerator RefreshMap()
    {
        // tex2D is assigned only here, so after the first capture any later run of this coroutine
        // does nothing.
        if (tex2D == null)
        {
            yield return 0;

            tex2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            OriginalCam = Camera.main;
            OriginalCam.enabled = false;
            MapCamera.enabled = true;
            bool fogOldvalue = RenderSettings.fog;
            Color ambientLightOldvalue = RenderSettings.ambientLight;
            
            RenderSettings.fog = false;
            RenderSettings.ambientLight = Color.white;

            // An InGameGUIcs must exist in the scene, or the next line throws with fog, light and
            // cameras left switched.
            InGameGUIcs igg = FindObjectOfType(typeof(InGameGUIcs)) as InGameGUIcs;
            igg.enabled = false;

            // Waits until the frame drawn by MapCamera is complete, so ReadPixels copies the map
            // view.
            yield return new WaitForEndOfFrame();

            // Reads the frame buffer once this frame is rendered; the texture must match the
            // screen size taken at capture.
            tex2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            tex2D.Apply();
            Tex = tex2D;

            RenderSettings.fog = fogOldvalue;
            RenderSettings.ambientLight = ambientLightOldvalue;
            igg.enabled = true;
            MapCamera.enabled = false;
            OriginalCam.enabled = true;

            // Corners keep a 10 pixel margin; on an 800 pixel wide screen TopRight gives x = 690.
            switch (Corner)
            {
                case MapScreenPosition.TopLeft:
                    ScreenRect = new Rect(10, 10, 100, 100);
                    break;
                case MapScreenPosition.TopRight:
                    ScreenRect = new Rect(Screen.width - 110, 10, 100, 100);
                    break;
                case MapScreenPosition.BottomLeft:
                    ScreenRect = new Rect(10, Screen.height - 110, 100, 100);
                    break;
                case MapScreenPosition.BottomRight:
                    ScreenRect = new Rect(Screen.width - 110, Screen.height - 110, 100, 100);
                    break;
            }

            DrawEnabled = true;
        }
    }

    public void OnGUI()
    {
        if (DrawEnabled)
        {
            GUI.depth = -1;
            GUI.DrawTexture(ScreenRect, Tex);
        }
    }
}
