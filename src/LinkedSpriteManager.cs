using UnityEngine;
using System.Collections.Generic;

#region Class LinkedSpriteManager
/// <summary>
/// Sprite-rendering system manager linked to a main camera
/// </summary>
public class LinkedSpriteManager : SpriteManager
{
    /// <summary>
    /// Reused across frames to avoid per-sprite locals in the loop.
    /// </summary>
    private Transform t;
    private Vector3 pos;
    private Sprite s;

    void Start()
    {
    }

    /// <summary>
    /// Move sprites in mesh
    /// </summary>
    private void TransformSprites()
    {
        // Update vertex positions for block sprites
        for (int i = 0; i < activeBlocks.Count; i++)
        {
            ((Sprite)activeBlocks[i]).Transform();
        }

        // Update vertex positions for billboard sprites
        if (activeBillboards.Count > 0)
        {
            // Billboards take their corner offsets in camera space, so the quad always faces the
            // main camera.
            t = Camera.main.transform;
            for (int i = 0; i < activeBillboards.Count; i++)
            {
                s = (Sprite)activeBillboards[i];
                pos = s.clientTransform.position;
                // Each corner is the sprite's world position plus its offset turned into world
                // space by the camera's rotation.
                vertices[s.mv1] = pos + t.TransformDirection(s.v1);
                vertices[s.mv2] = pos + t.TransformDirection(s.v2);
                vertices[s.mv3] = pos + t.TransformDirection(s.v3);
                vertices[s.mv4] = pos + t.TransformDirection(s.v4);
            }
        }
    }

    // Latest updated changes must go before mesh submission
    void LateUpdate()
    {
        // Move sprites in mesh
        TransformSprites();

        // Save changes
        mesh.vertices = vertices;

        // Update and change animated sprites
        if (playingAnimations.Count > 0)
        {
            // See how many seconds have passed since last frame
            animTimeElapsed = Time.deltaTime;

            // Process the animations
            for (i = 0; i < playingAnimations.Count; i++)
            {
                // The loop index and temp sprite are shared fields from the base class.
                tempSprite = (Sprite)playingAnimations[i];
                if (!tempSprite.StepAnim(animTimeElapsed))
                {
                    // Removing inside the forward loop shifts the next item into slot i, so i
                    // steps back for it.
                    playingAnimations.Remove(tempSprite);
                    i--;
                }
            }

            // Any active animation marks UVs dirty, even if no frame changed.
            uvsChanged = true;
        }

        // Submit changes
        if (vertCountChanged)
        {
            // A vertex count change needs UVs, colours and triangles sent together to match the
            // new vertex array.
            mesh.uv = UVs;
            mesh.colors = colors;
            mesh.triangles = triIndices;
            vertCountChanged = false;
            uvsChanged = false;
            colorsChanged = false;
        }
        else
        {
            if (uvsChanged)
            {
                mesh.uv = UVs;
                uvsChanged = false;
            }
            if (colorsChanged)
            {
                colorsChanged = false;
                mesh.colors = colors;
            }
            // Bounds are recalculated only on the path with no vertex count change.
            if (updateBounds || autoUpdateBounds)
            {
                mesh.RecalculateBounds();
                updateBounds = false;
            }
        }
    }
}
#endregion
