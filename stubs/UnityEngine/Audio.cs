// Stands in for Unity's audio: clips from placeholder .wav files and sources that play them (silently).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		bool m_Playing;
		float m_Start;

		// A clip plays for its length (over pitch) in real time, a looping one until stopped.
		public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.realtimeSinceStartup - m_Start < clip.length / pitch); } }
		public void Play() { m_Playing = true; m_Start = Time.realtimeSinceStartup; }
		public void Stop() { m_Playing = false; }
	}
}
