// Stand-in for the third-party SpriteManager that LinkedSpriteManager extends: the sprite lists and
// the mesh arrays it fills, and sprites that place their corners and step their UV animation.
using System.Collections;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	public ArrayList activeBlocks = new ArrayList();
	public ArrayList activeBillboards = new ArrayList();
	public ArrayList playingAnimations = new ArrayList();
	public Vector3[] vertices = new Vector3[0];
	public Vector2[] UVs = new Vector2[0];
	public Color[] colors = new Color[0];
	public int[] triIndices = new int[0];
	public Mesh mesh = new Mesh();
	public bool autoUpdateBounds;
	protected float animTimeElapsed;
	protected int i;
	protected Sprite tempSprite;
	protected bool vertCountChanged;
	protected bool uvsChanged;
	protected bool colorsChanged;
	protected bool updateBounds;
}

public class Sprite
{
	public SpriteManager manager;
	public Transform clientTransform;
	// Corners in the client's space, and their indexes in the manager's vertices.
	public Vector3 v1, v2, v3, v4;
	public int mv1, mv2, mv3, mv4;
	// UV animation: frames of uvSize laid left to right from uvOrigin, frameRate per second.
	public Vector2 uvOrigin;
	public Vector2 uvSize;
	public int frameCount;
	public float frameRate;
	public bool loop;
	public int frame;
	float frameTime;

	public void Transform()
	{
		manager.vertices[mv1] = clientTransform.TransformPoint(v1);
		manager.vertices[mv2] = clientTransform.TransformPoint(v2);
		manager.vertices[mv3] = clientTransform.TransformPoint(v3);
		manager.vertices[mv4] = clientTransform.TransformPoint(v4);
	}

	// Advances the animation by time; false once a non-looping animation has shown its last frame.
	public bool StepAnim(float time)
	{
		frameTime += time;
		while (frameTime >= 1f / frameRate)
		{
			frameTime -= 1f / frameRate;
			if (frame + 1 >= frameCount)
			{
				if (!loop)
				{
					return false;
				}
				frame = -1;
			}
			frame++;
		}
		Vector2 low = new Vector2(uvOrigin.x + uvSize.x * frame, uvOrigin.y);
		manager.UVs[mv1] = new Vector2(low.x, low.y + uvSize.y);
		manager.UVs[mv2] = low;
		manager.UVs[mv3] = new Vector2(low.x + uvSize.x, low.y);
		manager.UVs[mv4] = low + uvSize;
		return true;
	}
}
