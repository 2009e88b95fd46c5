// Part of the stand-in for Unity's UnityEngine assembly: cameras (with a real projection), renderers, materials, textures, lights, particle systems and the immediate-mode GUI, none of which draws anything.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rendering classes without drawing anything. The camera maps points between
	/// world, viewport and screen through its transform, its rect and the size of its target.
	/// Renderers hold material slots and copy them on first per-renderer access. Materials keep
	/// their properties in a dictionary, and Texture2D keeps its pixels in memory and can write
	/// them out as a PNG.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// The camera looks along its transform's forward axis; viewport (0, 0) is the bottom left of
	// its rect and (1, 1) the top right; a screen point's z is the distance along forward.
	public class Camera : Behaviour
	{
		[field: SerializeField] public float fieldOfView { get; set; } = 60f;
		[field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
		[field: SerializeField] public float farClipPlane { get; set; } = 1000f;
		[field: SerializeField] public float depth { get; set; }
		[field: SerializeField] public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		[field: SerializeField] public int cullingMask { get; set; } = -1;
		[field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		[field: SerializeField] public RenderTexture targetTexture { get; set; }
		[field: SerializeField] public bool orthographic { get; set; }
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;

		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public static Camera[] allCameras
		{
			get { return ((Camera[])FindObjectsOfType(typeof(Camera))).Where(c => c.enabled).ToArray(); }
		}

		public Rect pixelRect
		{
			get
			{
				Vector2 target = TargetSize;
				return new Rect(rect.x * target.x, rect.y * target.y, rect.width * target.x, rect.height * target.y);
			}
			set
			{
				Vector2 target = TargetSize;
				rect = new Rect(value.x / target.x, value.y / target.y, value.width / target.x, value.height / target.y);
			}
		}

		Vector2 TargetSize
		{
			get { return targetTexture != null ? new Vector2(targetTexture.width, targetTexture.height) : new Vector2(Screen.width, Screen.height); }
		}

		float Aspect
		{
			get
			{
				Rect pixels = pixelRect;
				return pixels.height == 0f ? 1f : pixels.width / pixels.height;
			}
		}

		// Half the height of the view at the given distance in front of the camera.
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		Vector3 ViewportToCamera(Vector3 viewport)
		{
			float halfHeight = HalfHeight(viewport.z);
			return new Vector3((viewport.x * 2f - 1f) * halfHeight * Aspect, (viewport.y * 2f - 1f) * halfHeight, viewport.z);
		}

		Vector3 CameraToViewport(Vector3 local)
		{
			float halfHeight = HalfHeight(local.z);
			return new Vector3(local.x / (halfHeight * Aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(CameraToViewport(Quaternion.Inverse(transform.rotation) * (position - transform.position)));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewportToCamera(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z);
		}

		// The ray starts on the near clip plane, as Unity's does.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToCamera(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(transform.position + transform.rotation * near, transform.rotation * (orthographic ? Vector3.forward : near));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		/// <summary>
		/// Empty in this stub, where Unity renders the camera's view into its target;
		/// RenderDontRestore below is empty likewise.
		/// </summary>
		public void Render()
		{
		}

		public void RenderDontRestore()
		{
		}

		// As in Unity, the settings, the pose and the layer of the other camera are copied.
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			depth = other.depth;
			clearFlags = other.clearFlags;
			cullingMask = other.cullingMask;
			rect = other.rect;
			targetTexture = other.targetTexture;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] materialSlots = new Material[0];
		[SerializeField] bool boundsSet;
		[SerializeField] Bounds setBounds;
		readonly HashSet<Material> own = new HashSet<Material>();

		[field: SerializeField] public bool enabled { get; set; } = true;

		public Material[] sharedMaterials
		{
			get { return (Material[])materialSlots.Clone(); }
			set { materialSlots = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material sharedMaterial
		{
			get { return materialSlots.Length > 0 ? materialSlots[0] : null; }
			set
			{
				if (materialSlots.Length == 0)
				{
					materialSlots = new Material[1];
				}
				materialSlots[0] = value;
			}
		}

		// As in Unity, reading material or materials first gives the renderer its own copies.
		public Material[] materials
		{
			get
			{
				MakeOwn();
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				own.UnionWith(materialSlots.Where(m => m != null));
			}
		}

		public Material material
		{
			get
			{
				MakeOwn();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				if (value != null)
				{
					own.Add(value);
				}
			}
		}

		void MakeOwn()
		{
			for (int i = 0; i < materialSlots.Length; i++)
			{
				if (materialSlots[i] != null && !own.Contains(materialSlots[i]))
				{
					materialSlots[i] = new Material(materialSlots[i]) { name = materialSlots[i].name + " (Instance)" };
					own.Add(materialSlots[i]);
				}
			}
		}

		// Unless set, a box of size one scaled and turned with the transform.
		public Bounds bounds
		{
			get { return boundsSet ? setBounds : Collider.BoxBounds(transform, Vector3.zero, Vector3.one); }
			set
			{
				setBounds = value;
				boundsSet = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		[field: SerializeField] public Transform[] bones { get; set; } = new Transform[0];
		[field: SerializeField] public Transform rootBone { get; set; }
		[field: SerializeField] public Mesh sharedMesh { get; set; }
		[field: SerializeField] public bool updateWhenOffscreen { get; set; }
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			Array.Resize(ref positions, Math.Max(0, count));
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		[field: SerializeField] public float lengthScale { get; set; } = 2f;
	}

	public class MeshFilter : Component
	{
		[field: SerializeField] public Mesh sharedMesh { get; set; }

		/// <summary>
		/// Unlike Unity, whose getter gives the filter its own copy of the shared mesh on first
		/// access, this stub returns the shared mesh itself.
		/// </summary>
		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Empty in this stub, while Unity fills this mesh from the given meshes, so here the mesh
		/// is left unchanged.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	// The properties are kept by name, colours and vectors alike; a colour never set reads as
	// white, the usual default of a shader's colour.
	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		[field: SerializeField] public Shader shader { get; set; }

		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (KeyValuePair<string, object> property in source.properties)
			{
				properties[property.Key] = property.Value;
			}
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return properties.TryGetValue("_MainTex", out object texture) ? texture as Texture : null; }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			properties[propertyName] = (Vector4)color;
		}

		public Color GetColor(string propertyName)
		{
			return properties.TryGetValue(propertyName, out object value) && value is Vector4 vector ? (Color)vector : Color.white;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			properties[propertyName] = vector;
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			properties[propertyName] = texture;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			properties[propertyName + " offset"] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			properties[propertyName + " scale"] = scale;
		}
	}

	// Find gives the same shader for the same name, and a shader for any name.
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		Shader()
		{
		}

		/// <summary>
		/// Unity returns null for a name it cannot find, so code that checks for a missing shader
		/// never sees one in this stub.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader shader) || shader == null)
			{
				shader = new Shader { name = name };
				found[name] = shader;
			}
			return shader;
		}
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture : Object
	{
		[field: SerializeField] public int width { get; protected set; }
		[field: SerializeField] public int height { get; protected set; }
	}

	// Pixels run from the bottom row up, as in Unity.
	public class Texture2D : Texture
	{
		[SerializeField] Color[] pixels;

		Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		[field: SerializeField] public TextureFormat format { get; private set; }

		Color[] Pixels
		{
			get
			{
				if (pixels == null || pixels.Length != width * height)
				{
					pixels = new Color[width * height];
				}
				return pixels;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
		}

		// Coordinates outside the texture wrap round, as with Unity's default repeat mode.
		public void SetPixel(int x, int y, Color color)
		{
			if (width > 0 && height > 0)
			{
				Pixels[(y % height + height) % height * width + (x % width + width) % width] = color;
			}
		}

		// Nothing is rendered, so what is read is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = Math.Max(0, destY); y < Math.Min(height, destY + (int)source.height); y++)
			{
				for (int x = Math.Max(0, destX); x < Math.Min(width, destX + (int)source.width); x++)
				{
					Pixels[y * width + x] = Color.black;
				}
			}
		}

		/// <summary>
		/// Unity uploads the changed pixels to the GPU here; this stub keeps them only in memory,
		/// so the body is empty.
		/// </summary>
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			byte[] rows = new byte[(width * channels + 1) * height];
			int k = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				rows[k++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color32 c = Pixels[y * width + x];
					rows[k++] = c.r;
					rows[k++] = c.g;
					rows[k++] = c.b;
					if (alpha)
					{
						rows[k++] = c.a;
					}
				}
			}
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(0), width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(rows, 0, rows.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(chunk.AsSpan(0), data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
			png.Write(chunk, 0, chunk.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		/// <summary>
		/// The depth argument is ignored in this stub; Unity uses it as the bit count of the depth
		/// buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }

	public class Light : Behaviour
	{
		[field: SerializeField] public LightType type { get; set; } = LightType.Point;
		[field: SerializeField] public Flare flare { get; set; }
	}

	public class Flare : Object
	{
	}

	public class FlareLayer : Behaviour
	{
	}

	public static class Graphics
	{
		/// <summary>
		/// Both Blit overloads are empty in this stub, where Unity draws the source into the
		/// destination (through the material when one is given), so the destination keeps its
		/// contents.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Empty in this stub; Unity combines the meshes of the root's static children for
		/// batching.
		/// </summary>
		public static void Combine(GameObject staticBatchRoot)
		{
		}
	}

	// Play, Stop, Pause and Simulate act on the child systems too, as Unity's do by default.
	public class ParticleSystem : Component
	{
		bool playing, paused;

		[field: SerializeField] public float playbackSpeed { get; set; } = 1f;
		[field: SerializeField] public Color startColor { get; set; } = Color.white;
		[field: SerializeField] public float startSize { get; set; } = 1f;
		[field: SerializeField] public float time { get; set; }

		public bool isPlaying
		{
			get { return playing; }
		}

		public bool isPaused
		{
			get { return paused; }
		}

		public bool isStopped
		{
			get { return !playing && !paused; }
		}

		public bool IsAlive()
		{
			return GetComponentsInChildren<ParticleSystem>(true).Any(p => !p.isStopped);
		}

		public void Play()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.playing = true;
				system.paused = false;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.playing = false;
				system.paused = false;
			}
		}

		public void Clear()
		{
		}
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		[field: SerializeField] public string text { get; set; } = "";
	}

	public static class GUI
	{
		/// <summary>
		/// Always false in this stub, which has no input, while Unity returns true when the button
		/// is clicked; Label and DrawTexture below draw nothing.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public sealed class GUILayoutOption
	{
		GUILayoutOption()
		{
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		/// <summary>
		/// Returns the value unchanged, as an unclicked toggle does in Unity, which returns the
		/// flipped value when clicked.
		/// </summary>
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
		}
	}
}
