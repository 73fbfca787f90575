/*
 * A lazily created singleton that caches one AudioClip per eSound value and plays them. PlayBGM,
 * StopBGM and PlaySound call Initialize first, so the clips and the BGM source exist before use no
 * matter which is called first. Effect sources are reused once idle and added only when all are
 * busy, so the pool grows to the most effects that have overlapped.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HDSound
{
	/// <summary>
	/// Plays the clips of Resources/Sound on AudioSources of its own: one looping source for the BGM and
	/// one source per effect playing at once. DataManager's BGM and sound flags switch them off.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		private static SoundManager _instance = null;

		public static SoundManager instance
		{
			get
			{
				// An instance already in the scene is taken first; only when none exists is a new
				// one created, and DontDestroyOnLoad keeps that one across scene loads.
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<SoundManager>();
					if (_instance == null)
					{
						GameObject go = new GameObject("SoundManager");
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<SoundManager>();
					}
				}
				return _instance;
			}
		}

		private Dictionary<eSound, AudioClip> ClipList;
		private AudioSource BGMSource;
		private List<AudioSource> SoundSourceList = new List<AudioSource>();

		public void Initialize()
		{
			// ClipList doubles as the done marker, so a second call returns before adding another
			// BGM AudioSource.
			if (ClipList != null)
				return;

			ClipList = new Dictionary<eSound, AudioClip>();
			foreach (eSound sound in System.Enum.GetValues(typeof(eSound)))
				ClipList.Add(sound, Resources.Load("Sound/" + sound, typeof(AudioClip)) as AudioClip);

			BGMSource = gameObject.AddComponent<AudioSource>();
			BGMSource.loop = true;
		}

		public void PlayBGM(eSound bgm)
		{
			Initialize();
			// Stopping first means a disabled BGM flag still silences the previous track, while
			// the new clip is kept on the source.
			BGMSource.Stop();
			BGMSource.clip = ClipList[bgm];
			if (DataManager.instance.m_bBGMFlag)
				BGMSource.Play();
		}

		public void StopBGM()
		{
			Initialize();
			BGMSource.Stop();
		}

		public void PlaySound(eSound sound, bool loop, float volume, float pitch = 1f)
		{
			// The flag is checked before Initialize, so with sound off this call neither loads
			// clips nor adds sources.
			if (!DataManager.instance.m_bSoundFlag)
				return;
			Initialize();

			// With three sources of which one is idle, that one is reused; with all three playing,
			// a fourth is added and kept.
			AudioSource source = SoundSourceList.Find(s => !s.isPlaying);
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
				SoundSourceList.Add(source);
			}
			source.clip = ClipList[sound];
			source.loop = loop;
			source.volume = volume;
			source.pitch = pitch;
			source.Play();
		}

		public void PlaySoundAllStop()
		{
			// Only effect sources are stopped; the BGM source keeps playing.
			foreach (AudioSource source in SoundSourceList)
				source.Stop();
		}
	}
}
