// Stand-ins for UnityEngine's plain parts: Collider/BoxCollider, AudioSource/AudioClip, Animation,
// ParticleSystem, TextAsset. They hold their state; nothing is drawn or heard.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot( AudioClip clip, float volume ) { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public string m_strPlayed;
		public bool Play() { isPlaying = true; return true; }
		public bool Play( string animation ) { m_strPlayed = animation; isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
