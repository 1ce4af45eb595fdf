// Stand-in for the Unity engine (UnityEngine): renderers, materials, Animator and sound; they keep their values and
// draw or play nothing.

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 3000;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer { }

	public class Animator : Behaviour
	{
		// Plays no animation: a parameter set here has nothing to drive.
		public void SetBool(string name, bool value) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
	}
}
