// Engine stand-in: rendering, animation, audio and colliders are not rebuilt. These components keep
// what is set on them and read it back; Collider has the box that the trigger check uses.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24, ARGB32, RGB565 }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public byte[] pImageBytes;
		public Color32[] pPixels;
		public int pReadCount;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		/// <summary>
		/// This stub only counts calls and copies no pixels from the screen, unlike Unity's
		/// ReadPixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { pReadCount++; }
		public void SetPixels32(Color32[] colors) { pPixels = colors; }
		public void Apply() { }
		/// <summary>
		/// The bytes are stored undecoded and width and height stay as they were, whereas Unity
		/// decodes PNG or JPG data and resizes the texture to match.
		/// </summary>
		public bool LoadImage(byte[] data) { pImageBytes = data; return data != null && data.Length > 0; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height) return null;
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		static int sNextId;
		internal readonly int pId = ++sNextId;
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(Collider o)
		{
			Vector3 a = transform.position + Vector3.Scale(transform.lossyScale, center), sa = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Vector3 b = o.transform.position + Vector3.Scale(o.transform.lossyScale, o.center), sb = Vector3.Scale(o.transform.lossyScale, o.size) * 0.5f;
			return Mathf.Abs(a.x - b.x) <= Mathf.Abs(sa.x) + Mathf.Abs(sb.x) && Mathf.Abs(a.y - b.y) <= Mathf.Abs(sa.y) + Mathf.Abs(sb.y)
				&& Mathf.Abs(a.z - b.z) <= Mathf.Abs(sa.z) + Mathf.Abs(sb.z);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> pFloats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> pBools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> pInts = new Dictionary<string, int>();
		public float speed = 1f;
		public int pCurrentState;

		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void SetFloat(string name, float value) { pFloats[name] = value; }
		public float GetFloat(string name) { float v; return pFloats.TryGetValue(name, out v) ? v : 0f; }
		public void SetBool(string name, bool value) { pBools[name] = value; }
		public bool GetBool(string name) { bool v; return pBools.TryGetValue(name, out v) && v; }
		public void SetInteger(string name, int value) { pInts[name] = value; }
		public void CrossFade(int stateHash, float duration) { pCurrentState = stateHash; }
	}

	public class ParticleSystem : Component
	{
		public int pEmitted;
		public void Emit(int count) { pEmitted += count; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public AudioClip pLastOneShot;
		/// <summary>
		/// Here isPlaying stays true until Stop is called, while in Unity it turns false once the
		/// clip has finished.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { pLastOneShot = oneShot; }
	}
}
