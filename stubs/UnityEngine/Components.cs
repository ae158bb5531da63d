// Stand-in for the Unity engine: sound, animation, lights, cameras, renderers and particles keep
// their settings for the host to read; nothing is played or drawn.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		// Where the clip is; Play starts it over from 0.
		public float time;
		public AudioClip lastOneShot;
		public void Play () { time = 0; isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip) { lastOneShot = clip; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void CrossFade (string clip, float fadeLength) { playing = clip; }
	}

	public class Light : Behaviour
	{
		public float intensity;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public class Sprite : Object
	{
	}
}
