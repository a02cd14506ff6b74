// Stand-in for Unity's rendering, camera, audio and animation classes: a plain replacement that
// draws and plays nothing but keeps the state the scripts set and read (materials and colours,
// meshes, textures with their PNG bytes, cameras and their projection, audio sources and clips).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Find here always returns a new shader named as asked, whereas Unity's Shader.Find returns
	/// null when no shader of that name exists.
	/// </summary>
	public class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}

		public static void SetGlobalColor(string propertyName, Color value)
		{
			globals[propertyName] = value;
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			globals[propertyName] = value;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.properties)
			{
				properties[p.Key] = p.Value;
			}
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			properties[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			object v;
			return properties.TryGetValue(propertyName, out v) && v is Color c ? c : Color.white;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			properties[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			object v;
			return properties.TryGetValue(propertyName, out v) ? v as Texture : null;
		}

		public void SetTextureScale(string propertyName, Vector2 value)
		{
			properties[propertyName + "_ST_scale"] = value;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			object v;
			return properties.TryGetValue(propertyName + "_ST_scale", out v) ? (Vector2)v : Vector2.one;
		}

		public void SetTextureOffset(string propertyName, Vector2 value)
		{
			properties[propertyName + "_ST_offset"] = value;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			object v;
			return properties.TryGetValue(propertyName + "_ST_offset", out v) ? (Vector2)v : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				shared = new[] { value };
				instanced = false;
			}
		}

		/// <summary>
		/// As in Unity, the first read makes this renderer its own copy of the shared material.
		/// </summary>
		public Material material
		{
			get
			{
				if (!instanced && shared.Length > 0 && shared[0] != null)
				{
					shared[0] = new Material(shared[0]);
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				shared = new[] { value };
				instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			normals = new Vector3[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		Mesh meshValue;
		bool instanced;

		/// <summary>
		/// Reading mesh gives this filter its own copy, as in Unity (a new empty mesh when none).
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (!instanced)
				{
					Mesh copy = new Mesh();
					// The copy's bounds are left at their default instead of taken from the source
					// mesh, which Unity's instanced mesh keeps.
					if (meshValue != null)
					{
						copy.vertices = (Vector3[])meshValue.vertices.Clone();
						copy.uv = (Vector2[])meshValue.uv.Clone();
						copy.normals = (Vector3[])meshValue.normals.Clone();
						copy.triangles = (int[])meshValue.triangles.Clone();
					}
					meshValue = copy;
					instanced = true;
				}
				return meshValue;
			}
			set
			{
				meshValue = value;
				instanced = value != null;
			}
		}
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] png;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The format and mipmap arguments are ignored, whereas Unity creates the texture with that
		/// pixel format and mipmap chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		/// <summary>
		/// Reads the size from a PNG header and keeps the bytes; other data is refused as Unity
		/// does (false, size kept).
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted here; JPG bytes are refused with false, whereas Unity's
			// LoadImage also decodes JPG.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P')
			{
				return false;
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			png = data;
			return true;
		}

		/// <summary>
		/// No pixels are read from the active render target as Unity does; the loaded PNG bytes are
		/// only dropped, so a later EncodeToPNG gives a blank image.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			png = null;
		}

		/// <summary>
		/// Unity uploads the changed pixels to the GPU here; this stub does nothing.
		/// </summary>
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			// Unity encodes the texture's current pixels; here the bytes last given to LoadImage
			// come back unchanged.
			return png ?? BlankPng(width, height);
		}

		/// <summary>
		/// A valid all-black PNG of the given size (nothing is drawn here).
		/// </summary>
		internal static byte[] BlankPng(int w, int h)
		{
			w = Math.Max(1, w);
			h = Math.Max(1, h);
			MemoryStream raw = new MemoryStream();
			byte[] row = new byte[1 + w * 4];
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				for (int y = 0; y < h; y++)
				{
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream file = new MemoryStream();
			file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, w);
			WriteInt(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			Chunk(file, "IHDR", header);
			Chunk(file, "IDAT", raw.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			byte[] crcInput = new byte[4 + data.Length];
			Array.Copy(typeBytes, crcInput, 4);
			Array.Copy(data, 0, crcInput, 4, data.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc(crcInput));
			s.Write(crc, 0, 4);
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		/// <summary>
		/// The depth argument is ignored.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled)
						{
							return cam;
						}
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get { return Object.FindObjectsOfType<Camera>(); }
		}

		public float aspect
		{
			// Unity takes the aspect from the camera's own pixel rectangle or target texture; here
			// it always comes from Screen and cannot be set.
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		/// <summary>
		/// Nothing is drawn here.
		/// </summary>
		public void Render()
		{
		}

		Vector3 ToView(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		Vector3 FromView(Vector3 view)
		{
			return transform.position + transform.rotation * view;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = ToView(position);
			if (orthographic)
			{
				return new Vector3(v.x / (orthographicSize * aspect) * 0.5f + 0.5f, v.y / orthographicSize * 0.5f + 0.5f, v.z);
			}
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			if (Mathf.Abs(h) < 1e-6f)
			{
				h = 1e-6f;
			}
			return new Vector3(v.x / (h * aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = (position.x - 0.5f) * 2f;
			float y = (position.y - 0.5f) * 2f;
			if (orthographic)
			{
				return FromView(new Vector3(x * orthographicSize * aspect, y * orthographicSize, position.z));
			}
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			return FromView(new Vector3(x * h * aspect, y * h, position.z));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(origin, transform.forward);
			}
			// Unity starts a perspective ray on the near clip plane; here it starts at the
			// camera's own position.
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>
		/// Reads the length from a WAV file's header (format and data chunks).
		/// </summary>
		internal static AudioClip FromWav(string name, byte[] data)
		{
			AudioClip clip = new AudioClip { name = name };
			int pos = 12;
			int byteRate = 0;
			while (pos + 8 <= data.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
				int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "fmt ")
				{
					byteRate = BitConverter.ToInt32(data, pos + 16);
				}
				else if (id == "data" && byteRate > 0)
				{
					clip.length = (float)size / byteRate;
				}
				pos += 8 + size + (size & 1);
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		bool playing;
		float started;

		/// <summary>
		/// A clip that does not loop stops at its end (real time).
		/// </summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.unscaledTime - started < clip.length); }
		}

		public void Play()
		{
			playing = true;
			started = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>
	/// Nothing is emitted here; Play and Stop do nothing.
	/// </summary>
	public class ParticleSystem : Component
	{
		public void Play(bool withChildren = true)
		{
		}

		public void Stop(bool withChildren = true)
		{
		}
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// A clip's length is a plain field that defaults to one second, whereas Unity derives it
		/// from the clip's keys.
		/// </summary>
		public float length = 1f;
	}

	/// <summary>
	/// Plays named clips by time: a clip plays for its length, then isPlaying is false.
	/// </summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		float playStarted = -1f;
		public AnimationClip clip;

		public void AddClip(AnimationClip newClip, string newName)
		{
			newClip.name = newName;
			clips[newName] = newClip;
		}

		public bool Play(string animation)
		{
			AnimationClip c;
			if (!clips.TryGetValue(animation, out c))
			{
				return false;
			}
			clip = c;
			playStarted = Time.time;
			return true;
		}

		public bool isPlaying
		{
			get { return clip != null && playStarted >= 0f && Time.time - playStarted < clip.length; }
		}
	}

	public class Animator : Behaviour
	{
		readonly HashSet<string> triggers = new HashSet<string>();

		/// <summary>
		/// Nothing here ever clears a trigger, whereas in Unity a trigger is reset when a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public bool IsTriggerSet(string name)
		{
			return triggers.Contains(name);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// These calls draw nothing, whereas Unity draws them in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
