/*
 * Singleton audio player keyed by SFX values: m_claps holds each slot's clip settings, and
 * m_instances holds the AudioSource playing in that slot. Each play spawns a new GameObject with
 * its own AudioSource, destroyed after the clip length unless it loops. A slot therefore reads as
 * playing until Unity destroys that object and the reference compares equal to null. Update relies
 * on this to start queued speech and to restart the current music. Volume and enable settings load
 * from PlayerPrefs in Awake and are written back by SaveChanges.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	[Serializable]
	public class tAudioElement 
	{
		public AudioClip m_clip = null;
		public float m_volume = 1.0f;
		public bool pitchVariation = false;
		public float pitch = 1.0f;
	}

	static SoundManager m_instance = null;

	private bool m_bDisableAllVO = false;
	/// <summary>
	/// Slot index of the speech line playing now, or -1 for none.
	/// </summary>
	private int m_pVOHandle = -1;
	private int m_VOPriority = 0;
	/// <summary>
	/// COUNT lies past the last real sound, so here and in m_musicID it means "nothing queued" or
	/// "no music".
	/// </summary>
	private MelriLio_Enums.SFX m_QueueID = MelriLio_Enums.SFX.COUNT;
	private int m_QueuePriority = 0;

	private MelriLio_Enums.SFX m_musicID = MelriLio_Enums.SFX.COUNT;

	/// <summary>
	/// Sized by SFX.COUNT, but the inspector can resize it, so methods check indices against its
	/// Length.
	/// </summary>
	public tAudioElement[] m_claps = new tAudioElement[(int)MelriLio_Enums.SFX.COUNT];
	public float m_musicModifier = 1.0f;
	public float m_sfxModifier = 1.0f;

	public bool m_bMusicEnabled = true;
	public bool m_bSFXEnabled = true;

	AudioSource[] m_instances;

	public void DisableAllVO(bool bDisable)
	{
		m_bDisableAllVO = bDisable;
	}

	public bool IsVOPlaying()
	{
		return m_pVOHandle != -1;
	}
	
	public static SoundManager Get() 
	{
		return m_instance;
	}

	static void CreateInstance() 
	{
		GameObject go = new GameObject("SoundManager");
		m_instance = go.AddComponent<SoundManager>();
	}

	void Awake()
	{
		if(m_instance != null && m_instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			m_instance = this;
			m_musicModifier = PlayerPrefs.GetFloat("musicVolume", 1.0f);
			m_sfxModifier = PlayerPrefs.GetFloat("sfxVolume", 1.0f);
			m_bMusicEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("musicEnabled", 1));
			m_bSFXEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("SFXEnabled", 1));
						
			// Disabled music is muted through the modifier here, while disabled effects are
			// handled inside PlaySoundEffect.
			if(!m_bMusicEnabled)
				m_musicModifier = 0.0f;

			DontDestroyOnLoad(this);

			// One source slot per configured sound, sized from m_claps after any inspector
			// resizing.
			m_instances = new AudioSource[m_claps.Length];

			for(int i = 0; i < m_claps.Length; i++)
				m_instances[i] = null;
		}
	}

	void Start () 
	{
	
	}

	void Update () 
	{
		if(IsVOPlaying())
		{
			// A finished line's object has been destroyed, so the slot reads null and any queued
			// line can start.
			if( m_instances[m_pVOHandle] == null )
			{
				m_pVOHandle = -1;
				m_VOPriority = 0;

				if(m_QueueID != MelriLio_Enums.SFX.COUNT)
				{
					// Play queue
					int queueHandle = (int)m_QueueID;

					if(queueHandle >= m_claps.Length)
						return;

					if(m_claps[queueHandle].m_clip != null)
					{
						// Queued lines play at their clip volume times the SFX modifier, like
						// directly played speech.
						m_instances[queueHandle] = PlayAudioClip(m_claps[queueHandle].m_clip, Vector3.zero, m_claps[queueHandle].m_volume * m_sfxModifier, false, true);

						if(m_claps[queueHandle].pitchVariation)
						{
							m_instances[queueHandle].pitch = UnityEngine.Random.Range(0.9f, 1.1f);
						}

						m_pVOHandle = queueHandle;
					}
					
					// The queued priority is taken even if the queued slot has no clip, in which
					// case no speech is marked as playing.
					m_VOPriority = m_QueuePriority;
					
					m_QueueID = MelriLio_Enums.SFX.COUNT;
				}
			}
		}

		// PlayMusic only records the ID. This check starts the track on a later frame, looping and
		// ignoring listener pause, and restarts it whenever its source is gone.
		if(m_musicID != MelriLio_Enums.SFX.COUNT)
		{
			if(!IsSoundEffectPlaying(m_musicID))
			{
				// Play music since it stopped.
				PlaySoundEffect(m_musicID, true, false);
			}
		}
	}

	public AudioSource PlaySoundEffect(MelriLio_Enums.SFX soundID, bool pauseable)
	{
		return PlaySoundEffect(soundID, false, pauseable);
	}

	public AudioSource PlaySoundEffect(MelriLio_Enums.SFX soundID, bool loop, bool pauseable)
	{
		int handle = (int)soundID;

		if(handle >= m_claps.Length)
		{
			Debugger.Print("Sound index out of range: " + handle);
			return null;
		}

		if(m_claps[handle].m_clip != null)
		{
			// Music uses the music modifier, ignores the SFX enable flag and is marked to survive
			// scene loads.
			if(soundID == m_musicID)
			{
				m_instances[handle] = PlayAudioClip(m_claps[handle].m_clip, Vector3.zero, m_claps[handle].m_volume * m_musicModifier, loop, pauseable);
				DontDestroyOnLoad(m_instances[handle]);
			}
			else
			{
				// A looping source still in the slot is stopped before the slot is reused.
				if(m_instances[handle] != null && m_instances[handle].loop)
					StopSoundEffect(soundID, 0);

				if(m_bSFXEnabled)
				{
					m_instances[handle] = PlayAudioClip(m_claps[handle].m_clip, Vector3.zero, m_claps[handle].m_volume * m_sfxModifier, loop, pauseable);
				}
				else
				{
					// With effects off, the clip still plays at zero volume so the slot reads as
					// playing. Null is returned, and the pitch and loop settings below are
					// skipped.
					m_instances[handle] = PlayAudioClip(m_claps[handle].m_clip, Vector3.zero, 0.0f, loop, pauseable);
					return null;
				}
			}

			if(m_claps[handle].pitchVariation) 
			{
				// Pitch variation for effects stays within 10 percent either way.
				m_instances[handle].pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			}
			else
			{
				m_instances[handle].pitch = m_claps[handle].pitch;
			}
			
			m_instances[handle].loop = loop;

			return m_instances[handle];
		}

		return null;
	}
	
	public void PlaySpeech(MelriLio_Enums.SFX soundID, int priority, bool queue)
	{
		int index = (int)soundID;

		if(index >= m_claps.Length)
			return;

		bool bPlayVO = !m_bDisableAllVO;
		
		if(bPlayVO && IsVOPlaying())
		{
			// While speech plays, a new line takes the queue if it outranks the playing line and
			// any queued line, or whenever queue is true; it never plays at once. With playing
			// priority 2 and queued 3, a priority 3 line replaces the queue but a priority 2 line
			// doesn't.
			if((priority > m_VOPriority && (m_QueueID == MelriLio_Enums.SFX.COUNT || priority >= m_QueuePriority)) || queue)
			{	
				m_QueueID = soundID;
				m_QueuePriority = priority;
			}
			bPlayVO = false;
		}
		
		if(bPlayVO)
		{
			if(m_claps[index].m_clip != null)
			{
				m_instances[index] = PlayAudioClip(m_claps[index].m_clip, Vector3.zero, m_claps[index].m_volume * m_sfxModifier, false, true);

				if(m_claps[index].pitchVariation)
				{
					// Speech pitch varies more widely than effects, from 0.5 to 1.5.
					m_instances[index].pitch = UnityEngine.Random.Range(0.5f, 1.5f);
				}
				
				m_pVOHandle = index;
			}
			
			m_VOPriority = priority;
		}
	}

	public void StopSoundEffect(MelriLio_Enums.SFX soundID, int duration)
	{
		int index = (int)soundID;

		if(index >= m_claps.Length)
			return;

		// Clearing the music ID first stops Update from restarting the track that is about to be
		// destroyed.
		if(soundID == m_musicID)
			m_musicID = MelriLio_Enums.SFX.COUNT;

		if(m_instances[index] != null)
		{
			m_instances[index].Stop();
			Destroy(m_instances[index].gameObject);
		}
	}
	public bool IsSoundEffectPlaying(MelriLio_Enums.SFX soundID)
	{
		int index = (int)soundID;

		if(index >= m_claps.Length)
			return false;

		// Only checks that the source object still exists, so a paused music source still counts
		// as playing.
		if(m_instances[index] != null)
		{
			return true;
		}

		return false;
	}

	public void ChangeMusicVolume()
	{
		int handle = (int)m_musicID;

		if(handle >= m_claps.Length)
			return;

		if(m_instances[handle] != null)
		{
			m_instances[handle].volume = m_claps[handle].m_volume * m_musicModifier;
		}
	}

	public void ChangeSFXVolume()
	{
		// Every slot except the music one gets the SFX modifier.
		int handle = (int)m_musicID;

		for(int instance = 0; instance < m_instances.Length; instance++)
		{
			if(instance != handle)
			{
				if(m_instances[instance] != null)
				{
					m_instances[instance].volume = m_claps[instance].m_volume * m_sfxModifier;
				}
			}
		}
	}

	AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume, bool loop, bool pauseable)
	{
		GameObject sourceObject = new GameObject();
		sourceObject.transform.position = position;
		
		AudioSource audioSource = sourceObject.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.loop = loop;
		// Sources that can't be paused keep playing while AudioListener.pause is set.
		audioSource.ignoreListenerPause = !pauseable;

		audioSource.maxDistance = 8;
		audioSource.rolloffMode = AudioRolloffMode.Linear;

		audioSource.Play();

		if(!loop)
		{
			// Destroying after the clip length is what returns the slot to null for
			// IsSoundEffectPlaying and the speech queue.
			GameObject.Destroy(sourceObject, clip.length);
		}

		return audioSource;
	}

	public void PlayMusic(MelriLio_Enums.SFX musicID)
	{
		if(m_musicID != musicID)
		{
			// Switching tracks stops the old one, while asking for the current track leaves its
			// source playing.
			StopSoundEffect (m_musicID, 1);
		}
		m_musicID = musicID;
	}

	public void PauseMusic(bool pause)
	{
		int index = (int)m_musicID;

		// COUNT means no music is set.
		if(index >= (int)MelriLio_Enums.SFX.COUNT)
			return;

		if(pause)
		{
			if(index < m_instances.Length)
			{
				if(m_instances[index] != null)
				{
					m_instances[index].Pause();
				}
			}
		}
		else
		{
			if(index < m_instances.Length)
			{
				if(m_instances[index] != null)
				{
					m_instances[index].Play();
				}
			}
		}
	}

	public void SetMusicVolume(float newVolume)
	{
		m_musicModifier = newVolume;

		ChangeMusicVolume();

		SaveChanges();
	}

	public void SetSFXVolume(float newVolume)
	{
		m_sfxModifier = newVolume;
		ChangeSFXVolume();
		
		SaveChanges();
	}

	public void ToggleMusic(bool isOn)
	{
		m_bMusicEnabled = isOn;

		if(isOn)
		{
			// Turning music on or off sets full or zero volume rather than restoring an earlier
			// level.
			SetMusicVolume(1.0f);
		}
		else
		{
			SetMusicVolume(0.0f);
		}
	}

	public void ToggleSFX(bool isOn)
	{
		m_bSFXEnabled = isOn;
		
		if(isOn)
		{
			SetSFXVolume(1.0f);
		}
		else
		{
			SetSFXVolume(0.0f);
		}

		SaveChanges();
	}

	/// <summary>
	/// Doesn't call PlayerPrefs.Save, so the values reach disk when Unity next saves prefs, such as
	/// on quit.
	/// </summary>
	public void SaveChanges()
	{
		PlayerPrefs.SetFloat("musicVolume", m_musicModifier);
		PlayerPrefs.SetFloat("sfxVolume", m_sfxModifier);
		PlayerPrefs.SetInt("musicEnabled", Convert.ToInt32(m_bMusicEnabled));
		PlayerPrefs.SetInt("SFXEnabled", Convert.ToInt32(m_bSFXEnabled));
	}
}
