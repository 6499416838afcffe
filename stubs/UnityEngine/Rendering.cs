// Stand-ins for Unity's rendering types: renderers, meshes, materials, shaders, textures, particle systems and animations keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				m_Materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
				m_Materials[0] = value;
				m_Instanced = false;
			}
		}

		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); m_Instanced = false; } }

		// Like Unity, the first read of material or materials gives this renderer its own copies.
		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m));
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		protected virtual Mesh BoundsMesh
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				return f == null ? null : f.sharedMesh;
			}
		}

		// World-space box around the mesh (ignoring rotation).
		public Bounds bounds
		{
			get
			{
				Mesh m = BoundsMesh;
				if (m == null)
					return new Bounds(transform.position, Vector3.zero);
				Vector3 s = Vector3.Scale(m.bounds.size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(m.bounds.center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		protected override Mesh BoundsMesh { get { return sharedMesh; } }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }

		// Like Unity, the first read of mesh gives this filter its own copy.
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced && m_Mesh != null)
				{
					m_Mesh = Instantiate(m_Mesh);
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public float weight0 { get; set; }
		public float weight1 { get; set; }
	}

	// Arrays are replaced, never changed in place, so copies made by Instantiate stay independent.
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[][] m_SubMeshes = { new int[0] };
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		BoneWeight[] m_BoneWeights = new BoneWeight[0];

		public Mesh() { name = ""; }

		public Bounds bounds { get; set; }
		public int vertexCount { get { return m_Vertices.Length; } }
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
		public Color32[] colors32 { get { return Array.ConvertAll(m_Colors, c => (Color32)c); } set { m_Colors = Array.ConvertAll(value, c => (Color)c); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_Bindposes.Clone(); } set { m_Bindposes = (Matrix4x4[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_BoneWeights.Clone(); } set { m_BoneWeights = (BoneWeight[])value.Clone(); } }

		public int subMeshCount
		{
			get { return m_SubMeshes.Length; }
			set
			{
				int[][] s = new int[value][];
				for (int i = 0; i < value; i++)
					s[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0];
				m_SubMeshes = s;
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_SubMeshes)
					all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				m_SubMeshes = new int[][] { (int[])value.Clone() };
				RecalculateBounds();
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			int[][] s = (int[][])m_SubMeshes.Clone();
			s[submesh] = (int[])triangles.Clone();
			m_SubMeshes = s;
			RecalculateBounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices)
				b.Encapsulate(v);
			bounds = b;
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_SubMeshes = new int[][] { new int[0] };
			m_BoneWeights = new BoneWeight[0];
			bounds = new Bounds();
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// Nothing is drawn, so every named shader is taken as present.
		public static Shader Find(string name)
		{
			// Unity's Shader.Find gives null for a name it cannot find. Here a shader is made for
			// any name and kept under it, so the same name always gives back the same object.
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	// Properties live in dictionaries that are replaced on every change, so Instantiate copies stay independent.
	public class Material : Object
	{
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetVector(string propertyName, Vector4 vector)
		{
			m_Vectors = new Dictionary<string, Vector4>(m_Vectors);
			m_Vectors[propertyName] = vector;
		}

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return m_Vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero;
		}

		public void SetColor(string propertyName, Color color) { SetVector(propertyName, color); }
		public Color GetColor(string propertyName) { return GetVector(propertyName); }

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures = new Dictionary<string, Texture>(m_Textures);
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36,
		BGRA32 = 37, ATF_RGB_DXT1 = 38, ATF_RGBA_JPG = 39, ATF_RGB_JPG = 40
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Cubemap : Texture
	{
		public TextureFormat format { get; internal set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			name = "";
			this.format = format;
			mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
			Reset(width, height);
		}

		void Reset(int w, int h)
		{
			m_Width = w;
			m_Height = h;
			m_Pixels = new Color[w * h];
		}

		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		public void SetPixel(int x, int y, Color color)
		{
			// Unity clamps or repeats a coordinate outside the texture, according to its wrap
			// mode. Here such a pixel is dropped and nothing changes.
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
				m_Pixels[y * m_Width + x] = color;
		}
		/// <summary>
		/// Apply has an empty body. In Unity it uploads pixel changes to the graphics card, but
		/// this texture reads and writes its pixel array directly. SetPixel changes therefore show
		/// at once, for example in EncodeToPNG, with or without a call to Apply.
		/// </summary>
		public void Apply() { }

		// Nothing is rendered on this headless screen, so the read area comes back black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		// PNG rows run top to bottom; Unity's pixel rows run bottom to top.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)m_Width);
			BigEndian(ihdr, 4, (uint)m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}

		// Reads 8-bit PNG data (grey, RGB, palette, grey+alpha, RGBA, not interlaced); other images (JPEG...) are refused.
		public bool LoadImage(byte[] data)
		{
			try
			{
				// Unity also switches the texture's format to one that fits the loaded image. Here
				// format keeps the value it had, and only the size and pixels change, through
				// Reset.
				if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80)
					return false;
				int w = 0, h = 0, type = 0, pos = 8;
				byte[] palette = new byte[0], alpha = new byte[0];
				MemoryStream idat = new MemoryStream();
				while (pos + 8 <= data.Length)
				{
					int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
					string kind = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
					int at = pos + 8;
					if (kind == "IHDR")
					{
						w = (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
						h = (data[at + 4] << 24) | (data[at + 5] << 16) | (data[at + 6] << 8) | data[at + 7];
						type = data[at + 9];
						if (data[at + 8] != 8 || data[at + 12] != 0)
							return false;
					}
					else if (kind == "PLTE")
						palette = data.AsSpan(at, len).ToArray();
					else if (kind == "tRNS")
						alpha = data.AsSpan(at, len).ToArray();
					else if (kind == "IDAT")
						idat.Write(data, at, len);
					pos = at + len + 4;
				}
				int bpp = type == 0 || type == 3 ? 1 : type == 4 ? 2 : type == 2 ? 3 : type == 6 ? 4 : 0;
				if (bpp == 0 || w <= 0 || h <= 0)
					return false;
				idat.Position = 0;
				MemoryStream raw = new MemoryStream();
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
					zs.CopyTo(raw);
				byte[] b = raw.ToArray();
				int stride = w * bpp;
				byte[] prev = new byte[stride], row = new byte[stride];
				Reset(w, h);
				for (int y = 0; y < h; y++)
				{
					int f = b[y * (stride + 1)];
					Array.Copy(b, y * (stride + 1) + 1, row, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= bpp ? row[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
						int p = a + up - c, pa = Math.Abs(p - a), pb = Math.Abs(p - up), pc = Math.Abs(p - c);
						int pred = f == 1 ? a : f == 2 ? up : f == 3 ? (a + up) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? up : c) : 0;
						row[i] = (byte)(row[i] + pred);
					}
					for (int x = 0; x < w; x++)
					{
						int i = x * bpp;
						Color32 px;
						if (type == 3)
							px = new Color32(palette[row[i] * 3], palette[row[i] * 3 + 1], palette[row[i] * 3 + 2], row[i] < alpha.Length ? alpha[row[i]] : (byte)255);
						else if (type == 0 || type == 4)
							px = new Color32(row[i], row[i], row[i], type == 4 ? row[i + 1] : (byte)255);
						else
							px = new Color32(row[i], row[i + 1], row[i + 2], type == 6 ? row[i + 3] : (byte)255);
						m_Pixels[(h - 1 - y) * w + x] = px;
					}
					byte[] t = prev;
					prev = row;
					row = t;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class ParticleSystem : Component
	{
		bool m_Playing;
		float m_Start;

		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public int particleCount { get; private set; }

		/// <summary>
		/// Unity keeps a non-looping system playing while its particles are still alive. Here it
		/// counts as playing only until duration seconds have passed since Play, with no particle
		/// lifetime involved; a looping one plays until Stop.
		/// </summary>
		public bool isPlaying { get { return m_Playing && (loop || Time.time - m_Start < duration); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_Start = Time.time;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p != this)
						p.Play(false);
		}
		public void Stop() { m_Playing = false; }
		public void Clear(bool withChildren)
		{
			particleCount = 0;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p != this)
						p.Clear(false);
		}
		/// <summary>
		/// Emit only adds to a count and makes no particles. Unlike Unity, where particles die when
		/// their lifetime ends, particleCount falls back only through Clear.
		/// </summary>
		public void Emit(int count) { particleCount += count; }

		// For the scene loader: Unity starts a system with playOnAwake when it wakes.
		internal bool playOnAwake = true;
		internal void OnLoaded()
		{
			if (playOnAwake)
				Play(false);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public AnimationClip() { name = ""; }
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	// Time runs from Time.time while the state is enabled; a Once/Default clip stops itself at its end.
	public class AnimationState
	{
		internal Animation m_Owner;
		float m_Time, m_At, m_Speed = 1f;
		bool m_Enabled;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; private set; }
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }

		void Settle()
		{
			if (!m_Enabled)
				return;
			float now = Time.time;
			m_Time += (now - m_At) * m_Speed;
			m_At = now;
			WrapMode mode = wrapMode == WrapMode.Default ? m_Owner.wrapMode : wrapMode;
			if ((mode == WrapMode.Default || mode == WrapMode.Once) && (m_Speed >= 0f ? m_Time >= length : m_Time <= 0f))
			{
				m_Enabled = false;
				m_Time = 0f;
			}
		}

		public bool enabled
		{
			get { Settle(); return m_Enabled; }
			set { Settle(); m_Enabled = value; m_At = Time.time; }
		}
		public float time { get { Settle(); return m_Time; } set { Settle(); m_Time = value; } }
		public float speed { get { return m_Speed; } set { Settle(); m_Speed = value; } }
	}

	public class Animation : Behaviour
	{
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		List<string> m_Names = new List<string>();
		List<AnimationState> m_States = new List<AnimationState>();

		AnimationClip m_Clip;

		// The default clip is also playable by its own name, as in Unity.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && !m_Clips.Contains(value))
					AddClip(value, value.name);
			}
		}
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		List<AnimationState> States
		{
			get
			{
				// A copy made by Instantiate shares the list items; give it states of its own.
				if (m_States.Count != m_Clips.Count || (m_States.Count > 0 && m_States[0].m_Owner != this))
				{
					List<AnimationState> list = new List<AnimationState>();
					for (int i = 0; i < m_Clips.Count; i++)
						list.Add(new AnimationState(this, m_Clips[i], m_Names[i]));
					m_States = list;
				}
				return m_States;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = m_Names.IndexOf(newName);
			if (i >= 0)
			{
				m_Clips.RemoveAt(i);
				m_Names.RemoveAt(i);
			}
			m_Clips.Add(clip);
			m_Names.Add(newName);
			m_States = new List<AnimationState>();
		}


		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

		public bool isPlaying { get { return States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState s = States.Find(x => x.clip == clip);
			return s != null && Play(s.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			foreach (AnimationState o in States)
				if (o != s)
					o.enabled = false;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		// For the scene loader: Unity plays the default clip of an Animation with playAutomatically when it wakes.
		internal void OnLoaded()
		{
			if (playAutomatically && enabled)
				Play();
		}
	}
}

namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Material material { get; set; } = new Material((Shader)null);
		public int fontSize { get; set; }
		public float lineSpacing { get; set; } = 1f;
	}
}
