using System;
using System.Collections.Generic;
using UnityEngine;
using Evlenex.Systems.Audio;

/// <summary>
/// Keeps one live instance, reached through the static wrappers; every static call fails until
/// Start has run on that instance.
/// </summary>
public class AudioManager : MonoBehaviour
{
	#region private data
	private static AudioManager m_Instance = null;

	private List<Internal_AudioChannel> m_Channels;
	private Dictionary<string, float> m_GroupVolumes;

	[SerializeField]
    private string[] m_SoundGroups = new string[] { "Sound" };
	#endregion

	#region internal methods
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Start()
	{
		// A second manager logs once and keeps none of its own state, so the first one keeps
		// serving all calls.
		if (m_Instance != null)
		{	// there is already an instance, and it's not us
			if (m_Instance != this)
			{
				Debug.LogError("There is more than one Audio Manager on the scene.");
			}
			return;
		}
		// else

		m_Instance = this;
		m_Channels = new List<Internal_AudioChannel>();
		m_GroupVolumes = new Dictionary<string, float>();
		// Group IDs are stored lower-cased, so "Sound" and "sound" name the same group; a
		// duplicate in this list throws on Add.
		foreach (string szGroupID in m_SoundGroups)
		{
			RegisterAudioGroup(szGroupID, 1.0f);
		}
	}

	/// <summary>
	/// Called when this component is killed.
	/// </summary>
	private void OnDestroy()
	{
		// Only the registered instance stops its channels, before the lists are cleared so no
		// AudioSource keeps playing after the manager is gone, and clears the static, so destroying
		// a duplicate leaves the live manager reachable and playing.
		if (m_Instance == this)
		{
			StopAllChannels();
			m_Instance = null;
		}
		m_Channels = null;
		m_GroupVolumes = null;
	}
	#endregion

	#region public methods
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <returns>
	/// The sound.
	/// </returns>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='bDoesLoop'>
	/// If set to <c>true</c> b does loop.
	/// </param>
	/// <param name='vPosition'>
	/// V position.
	/// </param>
	/// <param name='onCompleteCB'>
	/// On complete CB.
	/// </param>
	public static AudioChannel PlaySound(AudioClip clip, bool bDoesLoop = false, Vector3 vPosition = default(Vector3), AudioChannel.OnCompleteCallback onCompleteCB = null, string szSoundGroupID = "Sound", float fVolume = 1f, float fStartTime = 0f)
	{
		return m_Instance._PlaySound(clip, bDoesLoop, vPosition, onCompleteCB, szSoundGroupID, fVolume, fStartTime);
	}

	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <returns>
	/// The sound.
	/// </returns>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='bDoesLoop'>
	/// If set to <c>true</c> b does loop.
	/// </param>
	/// <param name='vPosition'>
	/// V position.
	/// </param>
	/// <param name='onCompleteCB'>
	/// On complete CB.
	/// </param>
	public AudioChannel _PlaySound(AudioClip clip, bool bDoesLoop = false, Vector3 vPosition = default(Vector3), AudioChannel.OnCompleteCallback onCompleteCB = null, string szSoundGroupID = "Sound", float fVolume = 1f, float fStartTime = 0f)
	{
		// A null clip gives a warning and a null channel, so callers must check the result before
		// using it.
		if (clip == null)
		{
			Debug.LogWarning("AudioManager::PlaySound() - Warning: Sound is null!");
			return null;
		}
		// else

		Internal_AudioChannel internalAudioChannel = new Internal_AudioChannel();

		// Each sound gets its own child object named after the clip, placed at vPosition and
		// parented here.
		GameObject go = new GameObject(clip.name);
		go.transform.position = vPosition;
		go.transform.parent = this.transform;

		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		internalAudioChannel.m_AudioSource = source;


        // The effective volume is the caller's volume times the group volume, e.g. 0.5 in a group
        // at 0.8 plays at 0.4; an unregistered group throws KeyNotFoundException.
        source.volume = fVolume * m_GroupVolumes[szSoundGroupID.ToLower()];

        source.loop = bDoesLoop;
		source.Play();

		// handle faster start times
		if (fStartTime > 0f)
		{
			// Playback starts fStartTime seconds into the clip.
			source.time = fStartTime;
		}

		internalAudioChannel.m_Owner = this;
		internalAudioChannel.m_OnCompleteCB = onCompleteCB;
		// The user volume is kept apart from the group so a later group change can recompute the
		// product.
		internalAudioChannel.m_szGroupID = szSoundGroupID.ToLower();
		internalAudioChannel.m_fUserVolume = fVolume;
		m_Channels.Add(internalAudioChannel);

		return internalAudioChannel;
	}

	/// <summary>
	/// Stops the channel.
	/// </summary>
	/// <param name='channel'>
	/// Channel.
	/// </param>
	public static void StopChannel(AudioChannel channel)
	{
		m_Instance._StopChannel(channel);
	}

	/// <summary>
	/// Stops the channel.
	/// </summary>
	/// <param name='channel'>
	/// Channel.
	/// </param>
	public void _StopChannel(AudioChannel channel)
	{
		// Only channels made by this manager can be stopped here; any other AudioChannel casts to
		// null.
		Internal_AudioChannel internalAudioChannel = channel as Internal_AudioChannel;
		internalAudioChannel.Release();
		_RemoveChannel(internalAudioChannel);
	}

	/// <summary>
	/// Stops all channels.
	/// </summary>
	public static void StopAllChannels()
	{
		m_Instance._StopAllChannels();
	}

	/// <summary>
	/// Stops all channels.
	/// </summary>
	public void _StopAllChannels()
	{
		// Stop is called while iterating by index, so any removal from the list during Stop would
		// shift the entries.
		for (int n = 0; n < m_Channels.Count; n++)
		{
			m_Channels[n].Stop();
		}
	}

	/// <summary>
	/// Registers an audio group.
	/// </summary>
	/// <param name='szGroupID'>
	/// Group ID.
	/// </param>
	/// <param name='fVolume'>
	/// Volume.
	/// </param>
	public static void RegisterAudioGroup(string szGroupID, float fVolume)
	{
		m_Instance._RegisterAudioGroup(szGroupID, fVolume);
	}

	/// <summary>
	/// Registers an audio group.
	/// </summary>
	/// <param name='szGroupID'>
	/// Group ID.
	/// </param>
	/// <param name='fVolume'>
	/// Volume.
	/// </param>
	public void _RegisterAudioGroup(string szGroupID, float fVolume)
	{
		// Dictionary.Add throws if the lower-cased ID is already registered; use SetGroupVolume to
		// change it.
		m_GroupVolumes.Add(szGroupID.ToLower(), fVolume);
	}

	/// <summary>
	/// Sets the group volume.
	/// </summary>
	/// <param name='szGroupID'>
	/// Group ID.
	/// </param>
	/// <param name='fVolume'>
	/// Volume.
	/// </param>
	public static void SetGroupVolume(string szGroupID, float fVolume)
	{
		m_Instance._SetGroupVolume(szGroupID, fVolume);
	}

	/// <summary>
	/// Sets the group volume.
	/// </summary>
	/// <param name='szGroupID'>
	/// Group ID.
	/// </param>
	/// <param name='fVolume'>
	/// Volume.
	/// </param>
	public void _SetGroupVolume(string szGroupID, float fVolume)
	{
		// Assigning by indexer also creates the group if it was never registered.
		m_GroupVolumes[szGroupID.ToLower()] = fVolume;
		for (int n = 0; n < m_Channels.Count; n++)
        {
            Internal_AudioChannel audioChannel = m_Channels[n];
            // Only channels of the matching group are refreshed so they pick up the new group
            // volume.
            if (audioChannel.m_szGroupID.ToLower() != szGroupID.ToLower())
            {
                continue;
            }
            // else
            audioChannel.Refresh();
        }
	}
	/// <summary>
	/// Gets the group volume.
	/// </summary>
	/// <param name='szGroupID'>
	/// Group ID.
	/// </param>
	public static float GetGroupVolume(string szGroupID)
	{
		return m_Instance._GetGroupVolume(szGroupID);
	}

	public float _GetGroupVolume(string szGroupID)
	{
		// Throws KeyNotFoundException for a group that was never registered.
		return m_GroupVolumes[szGroupID.ToLower()];
	}
	#endregion

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Channels are ticked by index each frame.
		for (int n = 0; n < m_Channels.Count; n++)
		{
			m_Channels[n].Update(Time.deltaTime);
		}
	}

	public static void RemoveChannel(Internal_AudioChannel audioChannel)
	{
		m_Instance._RemoveChannel(audioChannel);
	}

	public void _RemoveChannel(Internal_AudioChannel audioChannel)
	{
		// Removes only the first matching entry, by reference.
		for (int n = 0; n < m_Channels.Count; n++)
		{
			if (m_Channels[n] == audioChannel)
			{
				m_Channels.RemoveAt(n);
				break;
			}
		}
	}
}
