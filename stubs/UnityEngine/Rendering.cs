// Stand-in for the engine's rendering, particle, collider and audio types: Renderer, MeshRenderer, SpriteRenderer,
// Sprite, Texture2D, Shader, Material, ParticleSystem, ParticleSystemRenderer, ParticleRenderer, CanvasRenderer,
// Collider, BoxCollider, AudioSource, AudioClip, AudioListener. Nothing is drawn or heard: each keeps its state,
// and playing a clip writes "[sound] <clip name>" to the log.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystemRenderer : Renderer { }

	/// <summary>
	/// The engine's legacy particle renderer.
	/// </summary>
	public class ParticleRenderer : Renderer { }

	public class CanvasRenderer : Component { }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>
		/// Takes the size of a PNG from its header; other data leaves the texture as it was.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
	}

	/// <summary>
	/// Plays for duration seconds of game time, then counts as stopped.
	/// </summary>
	public class ParticleSystem : Component
	{
		const float Duration = 1f;
		float m_StartTime = float.NegativeInfinity;

		public void Play() { m_StartTime = Time.time; }
		public bool isStopped { get { return Time.time - m_StartTime >= Duration; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				Debug.Log("[sound] " + clip.name);
		}
	}

	public class AudioListener : Behaviour { }
}
