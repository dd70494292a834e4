// Stand-in for the Unity engine: cameras, lights, renderers, materials, textures, meshes and
// particles. Nothing is rendered: each keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The enabled camera of an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.SceneObjects())
				{
					Camera c = g.camera;
					if (g.active && g.tag == "MainCamera" && c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		// Only set while a camera renders, which never happens here.
		public static Camera current
		{
			get { return null; }
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 dir = new Vector3((position.x * 2f - 1f) * tan * aspect, (position.y * 2f - 1f) * tan, 1f);
			return new Ray(transform.position, transform.TransformDirection(dir));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Always a new shader, even for a name no shader has, while Unity returns null then.
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		/// <summary>
		/// Leaves the texture unchanged, unlike Unity, which copies pixels from the active render
		/// target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void Apply()
		{
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader.name;
		}

		public bool HasProperty(string propertyName)
		{
			// Fixed answers whatever the shader, while Unity asks the material's shader.
			return propertyName == "_Color" || propertyName == "_MainTex";
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new Material[] { value }; }
		}

		public Material material
		{
			// The shared material itself, unlike Unity, whose getter gives this renderer its own
			// copy.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); }
		}

		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
			{
				positions.Add(Vector3.zero);
			}
			positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Count)
			{
				SetVertexCount(index + 1);
			}
			positions[index] = position;
		}

		public int positionCount
		{
			get { return positions.Count; }
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxEmission = 50f;
		public float maxEnergy = 3f;
		public float maxSize = 1f;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void RecalculateBounds()
		{
			bounds = vertices.Length > 0 ? new Bounds(vertices[0], Vector3.zero) : new Bounds();
			foreach (Vector3 v in vertices)
			{
				bounds.Encapsulate(v);
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
		public Rect pixelInset;
		public Texture texture;
	}
}
