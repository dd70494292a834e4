using UnityEngine;

/// <summary>
/// Mini map for Camera View, Used on Wizard 7.
/// </summary>
[AddComponentMenu("Studio/M/Mini Map")]
public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Drawn in a fixed 106 by 106 box, 4 px from the top right.
    /// </summary>
    public Texture2D imgMiniMapBack;
    public Texture2D imgMiniMap;
    public Texture2D imgMiniPlayer;
    public Transform MiniMapCamPos;
    public MiniMapMobileElements MiniMapMobiles;
    public Transform PlayerPosition;
    public float MiniMapScaleX = 1;
    public float MiniMapScaleY = 1;
    public Vector2 PlayerOffset = Vector2.zero;

    void Start()
    {
        // Player must be defined
        if (PlayerPosition == null)
        {
            // Falls back to the player from Utilidades when none is assigned.
            PlayerPosition = Utilidades.GetPlayer().transform;
        }
    }

    void OnGUI()
    {
        if (Utilidades.GetAventura().Game.InGameActive &&
            !Utilidades.SetMenuActiveWhenLoadEndsPosted)
        {
            DrawMiniMap();
        }
    }

    /// <summary>
    /// Draws the mini map
    /// </summary>
    private void DrawMiniMap()
    {
        if (imgMiniMap == null)
        {
            return;
        }

        Color OldColor = GUI.color;
        GUI.color = Color.white;

        // Draw Mini Map.
        GUI.DrawTexture(
        new Rect(Screen.width - 110, 4, 106, 106),
        imgMiniMapBack);

        GUI.DrawTexture(
            new Rect(Screen.width - 110, 4, 106, 106),
            imgMiniMap);

        float N;
        // Centre of the map box: width − 110 + 53 across, 4 + 53 down.
        Vector2 vTL = new Vector2(
            Screen.width - 110 + 53,
            53 + 4);

        // Each mobile icon is a 10 by 10 rect centred on its map position.
        Rect Location;

        // Draw Non-Player Mobile Objects        
        if (MiniMapMobiles != null)
        {
            Transform T;
            Texture2D T2;
            // imgMiniMap must be at least as long as MobileObjects, or indexing throws.
            for (int E = 0; E < MiniMapMobiles.MobileObjects.Length; E++)
            {
                T = MiniMapMobiles.MobileObjects[E];
                T2 = MiniMapMobiles.imgMiniMap[E];
                Matrix4x4 Original = GUI.matrix;

                // World offset from the camera anchor divided by scale gives pixels, on the same
                // axes as the player; with scale 2, 10 units make 5 px.
                Vector2 Pivot = new Vector2(
                        vTL.x - ((MiniMapCamPos.position.x - T.position.x) / MiniMapScaleX),
                        vTL.y + ((MiniMapCamPos.position.z - T.position.z) / MiniMapScaleY));
                Location = new Rect(Pivot.x - 5, Pivot.y - 5, 10, 10);

                // Rotation about the icon's centre; the 180 degree offset turns the icon art.
                GUIUtility.RotateAroundPivot(180f + T.eulerAngles.y, Pivot);
                GUI.DrawTexture(
                    Location,
                    T2);
                // Restoring the matrix keeps each rotation from adding to the next one.
                GUI.matrix = Original;
            }
        }

        // Draw Player
        N = -(MiniMapCamPos.position.x - PlayerPosition.position.x) / MiniMapScaleX;
        float ftmpY = (MiniMapCamPos.position.z - PlayerPosition.position.z) / MiniMapScaleY;
        Matrix4x4 ttemp = GUI.matrix;
        Rect mpTextRecto = new Rect(vTL.x + N + PlayerOffset.x, vTL.y + ftmpY + PlayerOffset.y, 10, 10);
        // Pivot at the icon centre: the 10 by 10 rect gives a 5 px offset.
        Vector2 pivotTemp = new Vector2(mpTextRecto.xMin + mpTextRecto.width * 0.5f, mpTextRecto.yMin + mpTextRecto.height * 0.5f);
        GUIUtility.RotateAroundPivot(PlayerPosition.eulerAngles.y, pivotTemp);
        GUI.DrawTexture(
            mpTextRecto,
            imgMiniPlayer);
        GUI.matrix = ttemp;

        GUI.color = OldColor;
    }
}
