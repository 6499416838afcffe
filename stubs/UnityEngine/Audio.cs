// Stand-ins for Unity's audio: AudioSource keeps clip, volume and play state over game time; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { name = ""; }
		public float length { get; set; }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Start;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }

		// Seconds of the clip played so far, at the current pitch.
		float Elapsed { get { return (Time.time - m_Start) * Mathf.Abs(pitch); } }

		public bool isPlaying { get { return m_Playing && clip != null && (loop || Elapsed < clip.length); } }
		public float time { get { return !isPlaying ? 0f : loop && clip.length > 0f ? Elapsed % clip.length : Elapsed; } }

		public void Play()
		{
			m_Playing = true;
			m_Start = Time.time;
		}

		public void Stop() { m_Playing = false; }

		// For the scene loader: Unity starts a source with playOnAwake and a clip when it wakes.
		internal void OnLoaded()
		{
			if (playOnAwake && clip != null && enabled)
				Play();
		}
	}
}
