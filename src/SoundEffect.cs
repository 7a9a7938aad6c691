using UnityEngine;

/// <summary>
/// Effect sounds on the object's AudioSource (not named "BGM", so MyInfo.UpdateSound treats it as an
/// effect). Combo holds the eight combo sounds, PetMatch the match sounds, Roulette the spin (0) and
/// the stop (1).
/// </summary>
public class SoundEffect : MonoBehaviour
{
	public static SoundEffect Instance;

	public static AudioClip[] Combo;
	public static AudioClip[] PetMatch;
	public static AudioClip[] Roulette;

	private AudioSource m_Audio;

	void Awake()
	{
		Instance = this;
		m_Audio = GetComponent<AudioSource>();

		Combo = LoadClips("Sound/Combo", 8);
		PetMatch = LoadClips("Sound/PetMatch", 6);
		Roulette = LoadClips("Sound/Roulette", 2);
	}

	private AudioClip[] LoadClips(string strPath, int nCnt)
	{
		AudioClip[] clips = new AudioClip[nCnt];
		for(int i=0; i<nCnt; i++)
		{
			clips[i] = Resources.Load(string.Format("{0}{1}", strPath, i + 1), typeof(AudioClip)) as AudioClip;
		}
		return clips;
	}

	public void PlaySound(AudioClip[] clips, int nIndex, bool IsLoop)
	{
		m_Audio.clip = clips[nIndex];
		m_Audio.loop = IsLoop;
		m_Audio.Play();
	}

	// one clip of the set at random, its volume lowered by up to fVolume
	public void PlaySoundRandomVolume(AudioClip[] clips, float fVolume)
	{
		AudioClip clip = clips[Random.Range(0, clips.Length)];
		m_Audio.PlayOneShot(clip, Random.Range(1f - fVolume, 1f));
	}
}
