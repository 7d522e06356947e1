// Stand-in for Unity (UnityEngine): AudioSource, AudioClip and AudioListener; nothing is heard, a played clip counts as playing for its length on the frame clock.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }

		// Playback runs in unscaled time from Play (or after PlayDelayed's delay) until the clip's end.
		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || Time.unscaledTime - m_StartTime < clip.length); }
		}

		public float time
		{
			get { return m_Playing ? Mathf.Max(0f, Time.unscaledTime - m_StartTime) : 0f; }
			set { m_StartTime = Time.unscaledTime - value; }
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.unscaledTime;
		}

		public void PlayDelayed(float delay)
		{
			m_Playing = true;
			m_StartTime = Time.unscaledTime + delay;
		}

		public void Stop() { m_Playing = false; }
	}
}
