// Stand-in for the Unity engine (UnityEngine): audio clips and sources, and Animation, which "play" in
// frame time (no sound or motion): isPlaying lasts until the length has passed unless looping.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float m_fLength;
		internal int m_nFrequency = 44100;
		internal int m_nSamples;

		internal AudioClip(string name, int frequency, int samples)
		{
			m_szName = name ?? "";
			m_nFrequency = frequency > 0 ? frequency : 44100;
			m_nSamples = Math.Max(0, samples);
			m_fLength = (float)m_nSamples / m_nFrequency;
		}

		public float length { get { return m_fLength; } }
		public int frequency { get { return m_nFrequency; } }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_bPlaying;
		float m_fTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; }

		internal AudioSource()
		{
			volume = 1f;
		}

		public bool isPlaying { get { return m_bPlaying; } }

		/// Starts from the beginning; without a clip nothing plays.
		public void Play()
		{
			m_fTime = 0f;
			m_bPlaying = clip != null;
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_fTime = 0f;
		}

		/// Seconds played; setting it seeks (clamped to the clip).
		public float time
		{
			get { return m_fTime; }
			set
			{
				float len = clip != null ? clip.length : 0f;
				m_fTime = Mathf.Clamp(value, 0f, len);
			}
		}

		public int timeSamples
		{
			get { return clip != null ? (int)(m_fTime * clip.frequency) : 0; }
			set { time = clip != null ? (float)value / clip.frequency : 0f; }
		}

		internal override void StandInAdvance(float dt)
		{
			if (!m_bPlaying)
				return;
			if (clip == null || clip.m_bDestroyed)
			{
				m_bPlaying = false;
				return;
			}
			m_fTime += dt;
			float len = clip.length;
			if (m_fTime >= len)
			{
				if (loop && len > 0f)
					m_fTime = Mathf.Repeat(m_fTime, len);
				else
				{
					m_bPlaying = false;
					m_fTime = 0f;
				}
			}
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}

	public sealed class Animation : Behaviour
	{
		bool m_bPlaying;
		float m_fTime;

		// The stand-in's own (not Unity's): placeholder animations have no clips, so this is the length played (seconds).
		internal float m_fLength = 1f;

		public WrapMode wrapMode { get; set; }

		public bool isPlaying { get { return m_bPlaying; } }

		public bool Play()
		{
			m_fTime = 0f;
			m_bPlaying = true;
			return true;
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_fTime = 0f;
		}

		// Plays once the component is awake, as Unity does with a default clip set to play automatically.
		internal override void StandInAwake()
		{
			Play();
		}

		// Loop keeps playing; Default stops after the length.
		internal override void StandInAdvance(float dt)
		{
			if (!m_bPlaying)
				return;
			m_fTime += dt;
			if (m_fTime >= m_fLength && wrapMode == WrapMode.Default)
			{
				m_bPlaying = false;
				m_fTime = 0f;
			}
		}
	}
}
