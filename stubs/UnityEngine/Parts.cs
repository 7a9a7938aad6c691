// Stand-ins for UnityEngine's plain parts: Collider/BoxCollider, AudioSource/AudioClip, Animation,
// ParticleSystem, TextAsset. They hold their state; nothing is drawn or heard. An Animation sends the events
// that the outline names for its clip.
using System;
using System.Collections;
using System.Globalization;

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

	public class Animation : MonoBehaviour
	{
		public bool isPlaying { get; private set; }
		public string m_strPlayed;
		// the clip's events as the outline names them, "Function@seconds" separated by commas; a clip with
		// events plays when its object starts, as "play automatically" does, and sends them to its object
		public string m_strEvents = "";

		void Start()
		{
			foreach( string strEvent in m_strEvents.Split( ',', StringSplitOptions.RemoveEmptyEntries ) )
			{
				string[] parts = strEvent.Split( '@' );
				Play();
				StartCoroutine( SendEvent( parts[0], float.Parse( parts[1], CultureInfo.InvariantCulture ) ) );
			}
		}

		IEnumerator SendEvent( string strFunction, float fTime )
		{
			yield return new WaitForSeconds( fTime );
			SendMessage( strFunction );
		}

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
