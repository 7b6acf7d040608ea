using UnityEngine;

namespace Evlenex.Systems.Audio
{
	/// <summary>
	/// AudioManager's channel: the AudioSource on the sound's own object and what is needed to
	/// recompute its volume and report its end.
	/// </summary>
	public class Internal_AudioChannel : AudioChannel
	{
		public AudioSource m_AudioSource;
		public AudioChannel.OnCompleteCallback m_OnCompleteCB;
		public AudioManager m_Owner;
		public float m_fUserVolume;
		public string m_szGroupID;

		private bool m_bStopped = false;

		public override bool isPlaying { get { return m_AudioSource != null && m_AudioSource.isPlaying; } }

		/// <summary>
		/// Stops the sound; the next Update removes the channel without calling back.
		/// </summary>
		public override void Stop()
		{
			m_bStopped = true;
			if (m_AudioSource != null)
			{
				m_AudioSource.Stop();
			}
		}

		/// <summary>
		/// Volume = user volume x group volume.
		/// </summary>
		public void Refresh()
		{
			if (m_AudioSource != null)
			{
				m_AudioSource.volume = m_fUserVolume * m_Owner._GetGroupVolume(m_szGroupID);
			}
		}

		public void Release()
		{
			Stop();
			if (m_AudioSource != null)
			{
				Object.Destroy(m_AudioSource.gameObject);
			}
			m_AudioSource = null;
		}

		/// <summary>
		/// When the sound has ended, calls back (unless stopped) and leaves the manager.
		/// </summary>
		public void Update(float dt)
		{
			if (isPlaying)
			{
				return;
			}
			if (!m_bStopped && m_OnCompleteCB != null)
			{
				m_OnCompleteCB(this);
			}
			Release();
			m_Owner._RemoveChannel(this);
		}
	}
}
