/*
 * Plays music through one persistent AudioSource, and each sound effect through a new child
 * GameObject carrying an AudioSource and a SoundCell, kept in one of three channel lists. Mute
 * state is held in the musicMute and sfxMute fields, the PlayerPrefs keys "music" and "sfx", and
 * the mixer volume parameters. Each frame, Update first flags finished sounds and then destroys
 * the flagged ones. Pause, StopFX and ClearSounds act by setting SoundCell flags, and that loop
 * carries them out. The static helpers go through the singleton instance and do nothing when it is
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Selects the list and mixer group in PlayFX; Third routes to the UI group.
	/// </summary>
	public enum SoundFXChannel
	{
		First,
		Second,
		Third
	}

	public static SoundManager instance = null;

	public AudioClip[] sounds;

	public AudioMixerGroup MusicAudioMixerGroup;

	public AudioMixerGroup SoundsAudioMixerGroup;

	public AudioMixerGroup SoundFX1AudioMixerGroup;

	public AudioMixerGroup SoundFX2AudioMixerGroup;

	public AudioMixerGroup SoundFXUIAudioMixerGroup;

	public bool musicMute;

	public bool sfxMute;

	public bool playMusicOnStart;

	/// <summary>
	/// Seconds before the start music plays; passed to Invoke.
	/// </summary>
	public int deleayPlayMusicOnStart;

	private GameObject musicClip;

	private AudioSource musicAudioOut;

	public string startMusic = "music";

	/// <summary>
	/// Live effect objects for each channel; entries are destroyed and removed in
	/// RemoveStopedSounds.
	/// </summary>
	private List<GameObject> soundClips_ch1 = new List<GameObject>();

	private List<GameObject> soundClips_ch2 = new List<GameObject>();

	private List<GameObject> soundClips_ch3 = new List<GameObject>();

	private void Awake()
	{
		// The first instance becomes the singleton and survives scene loads; later copies destroy
		// their own GameObject.
		if (SoundManager.instance == null)
		{
			SoundManager.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			GameObject music = new GameObject();
			music.transform.parent = base.gameObject.transform;
			music.name = "Music";
			this.musicAudioOut = music.AddComponent<AudioSource>();
			music.AddComponent<SoundCell>();
			this.musicAudioOut.outputAudioMixerGroup = this.MusicAudioMixerGroup;
		}
		else if (SoundManager.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void Start()
	{
		// PlayerPrefs reads 0 for a missing key, so a first run starts unmuted.
		if (PlayerPrefs.GetInt("sfx") == 0)
		{
			this.UnMuteSFX();
		}
		else
		{
			this.MuteSFX();
		}
		if (PlayerPrefs.GetInt("music") == 0)
		{
			this.UnMuteMusic();
		}
		else
		{
			this.MuteMusic();
		}
		if (this.playMusicOnStart)
		{
			// Invoke calls PlayOnStart by name after the delay.
			base.Invoke("PlayOnStart", this.deleayPlayMusicOnStart);
		}
	}

	private void PlayOnStart()
	{
		this.PlayMusic(this.startMusic, true);
	}

	public void MuteMusic()
	{
		this.musicMute = true;
		PlayerPrefs.SetInt("music", 1);
		// -80 dB on the exposed mixer parameter silences music, and the flag and PlayerPrefs keep
		// the choice across runs.
		this.MusicAudioMixerGroup.audioMixer.SetFloat("VolumeMusic", -80f);
	}

	public void UnMuteMusic()
	{
		PlayerPrefs.SetInt("music", 0);
		this.musicMute = false;
		this.MusicAudioMixerGroup.audioMixer.SetFloat("VolumeMusic", 0f);
	}

	public void MuteSFX()
	{
		PlayerPrefs.SetInt("sfx", 1);
		this.sfxMute = true;
		// The SFX volume parameter is set on the same mixer, reached through MusicAudioMixerGroup.
		this.MusicAudioMixerGroup.audioMixer.SetFloat("VolumeSFX", -80f);
	}

	public void UnMuteSFX()
	{
		PlayerPrefs.SetInt("sfx", 0);
		this.sfxMute = false;
		this.MusicAudioMixerGroup.audioMixer.SetFloat("VolumeSFX", 0f);
	}

	public void PlayMusic(string music, bool loop = false)
	{
		// The current track stops even when the new name matches no clip, which leaves silence.
		this.musicAudioOut.Stop();
		AudioClip clip = this.GetClip(music);
		if (clip != null)
		{
			this.musicAudioOut.loop = loop;
			this.musicAudioOut.clip = clip;
			this.musicAudioOut.Play();
		}
	}

	public void StopMusic()
	{
		this.musicAudioOut.Stop();
	}

	/// <summary>
	/// Does not check sfxMute itself; the static PlaySfx helpers do.
	/// </summary>
	public void PlayFX(string clip, SoundManager.SoundFXChannel channel = SoundManager.SoundFXChannel.First, bool loop = false, string ID = "sound", Vector3 position = default(Vector3), float volume = 1f)
	{
		AudioClip audioClip = this.GetClip(clip);
		// An unknown clip name plays nothing and creates no object.
		if (audioClip != null)
		{
			GameObject sound = new GameObject();
			sound.name = "sound_" + clip;
			sound.transform.position = position;
			AudioSource audioSource = sound.AddComponent<AudioSource>();
			sound.AddComponent<SoundCell>();
			sound.GetComponent<SoundCell>().ID = ID;
			audioSource.loop = loop;
			audioSource.volume = volume;
			// Parenting to the persistent manager keeps the effect alive across scene loads.
			sound.transform.parent = base.gameObject.transform;
			if (channel == SoundManager.SoundFXChannel.First)
			{
				this.soundClips_ch1.Add(sound);
				audioSource.outputAudioMixerGroup = this.SoundFX1AudioMixerGroup;
			}
			else if (channel == SoundManager.SoundFXChannel.Second)
			{
				this.soundClips_ch2.Add(sound);
				audioSource.outputAudioMixerGroup = this.SoundFX2AudioMixerGroup;
			}
			else if (channel == SoundManager.SoundFXChannel.Third)
			{
				this.soundClips_ch3.Add(sound);
				audioSource.outputAudioMixerGroup = this.SoundFXUIAudioMixerGroup;
			}
			audioSource.clip = audioClip;
			audioSource.Play();
		}
	}

	/// <summary>
	/// Only channels one and two are marked, so Third effects keep playing. Marking only sets the
	/// SoundCell flag; CheckStopedSounds applies Pause or UnPause on the next Update.
	/// </summary>
	public void Pause(bool value)
	{
		if (value)
		{
			this.musicAudioOut.Pause();
			foreach (GameObject current in this.soundClips_ch1)
			{
				if (current.GetComponent<AudioSource>().isPlaying)
				{
					current.GetComponent<SoundCell>().pause = true;
				}
			}
			foreach (GameObject current in this.soundClips_ch2)
			{
				if (current.GetComponent<AudioSource>().isPlaying)
				{
					current.GetComponent<SoundCell>().pause = true;
				}
			}
		}
		else
		{
			// Clearing the flag lets CheckStopedSounds resume the sound on the next Update.
			this.musicAudioOut.UnPause();
			foreach (GameObject current in this.soundClips_ch1)
			{
				if (current.GetComponent<SoundCell>().pause)
				{
					current.GetComponent<SoundCell>().pause = false;
				}
			}
			foreach (GameObject current in this.soundClips_ch2)
			{
				if (current.GetComponent<SoundCell>().pause)
				{
					current.GetComponent<SoundCell>().pause = false;
				}
			}
		}
	}

	private AudioClip GetClip(string name)
	{
		// Linear search by clip name; the first match wins, and the result is null for an empty
		// array or no match.
		if (this.sounds.Length != 0)
		{
			foreach (AudioClip audioClip in this.sounds)
			{
				if (audioClip.name == name)
				{
					return audioClip;
				}
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// The default "" matches only cells whose ID is empty, while the static StopSfx defaults to
	/// "sound". A stopped source is neither playing nor paused, so the next Update flags and
	/// destroys it.
	/// </summary>
	public void StopFX(string ID = "")
	{
		foreach (GameObject current in this.soundClips_ch1)
		{
			if (current.GetComponent<SoundCell>().ID == ID)
			{
				current.GetComponent<AudioSource>().Stop();
				current.GetComponent<SoundCell>().stoped = true;
			}
		}
		foreach (GameObject current in this.soundClips_ch2)
		{
			if (current.GetComponent<SoundCell>().ID == ID)
			{
				current.GetComponent<AudioSource>().Stop();
				current.GetComponent<SoundCell>().stoped = true;
			}
		}
		foreach (GameObject current in this.soundClips_ch3)
		{
			if (current.GetComponent<SoundCell>().ID == ID)
			{
				current.GetComponent<AudioSource>().Stop();
				current.GetComponent<SoundCell>().stoped = true;
			}
		}
	}

	public void StopAllFX()
	{
		foreach (GameObject current in this.soundClips_ch1)
		{
			current.GetComponent<AudioSource>().Stop();
			current.GetComponent<SoundCell>().stoped = true;
		}
		foreach (GameObject current in this.soundClips_ch2)
		{
			current.GetComponent<AudioSource>().Stop();
			current.GetComponent<SoundCell>().stoped = true;
		}
		foreach (GameObject current in this.soundClips_ch3)
		{
			current.GetComponent<AudioSource>().Stop();
			current.GetComponent<SoundCell>().stoped = true;
		}
	}

	/// <summary>
	/// A source that is not playing is flagged for removal unless its cell is paused, since a
	/// paused AudioSource also reports isPlaying as false.
	/// </summary>
	private void CheckStopedSounds(List<GameObject> soundClips)
	{
		foreach (GameObject current in soundClips)
		{
			if (!current.GetComponent<SoundCell>().toRemove)
			{
				if (current.GetComponent<SoundCell>().pause)
				{
					current.GetComponent<AudioSource>().Pause();
				}
				else
				{
					current.GetComponent<AudioSource>().UnPause();
				}
				if (!current.GetComponent<AudioSource>().isPlaying)
				{
					if (!current.GetComponent<SoundCell>().pause)
					{
						current.GetComponent<SoundCell>().toRemove = true;
					}
				}
				else if (current.GetComponent<SoundCell>().pause)
				{
					current.GetComponent<AudioSource>().Pause();
				}
				else
				{
					current.GetComponent<AudioSource>().UnPause();
				}
			}
		}
	}

	private void SetToStopSounds(List<GameObject> soundClips)
	{
		foreach (GameObject current in soundClips)
		{
			current.GetComponent<SoundCell>().toRemove = true;
		}
	}

	private void RemoveStopedSounds(List<GameObject> soundClips)
	{
		// The i-- after RemoveAt re-checks the index that the next item shifted into. With [a, b]
		// and a flagged, a is removed, i becomes -1, and then 0 checks b.
		for (int i = 0; i < soundClips.Count; i++)
		{
			if (soundClips[i].GetComponent<SoundCell>().toRemove)
			{
				UnityEngine.Object.Destroy(soundClips[i]);
				soundClips.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Checking before removing lets a sound that finished this frame be destroyed in the same
	/// frame.
	/// </summary>
	private void Update()
	{
		this.CheckStopedSounds(this.soundClips_ch1);
		this.CheckStopedSounds(this.soundClips_ch2);
		this.CheckStopedSounds(this.soundClips_ch3);
		this.RemoveStopedSounds(this.soundClips_ch1);
		this.RemoveStopedSounds(this.soundClips_ch2);
		this.RemoveStopedSounds(this.soundClips_ch3);
	}

	/// <summary>
	/// Flags and removes every effect at once, whether or not it is still playing.
	/// </summary>
	public void ClearSounds()
	{
		this.SetToStopSounds(this.soundClips_ch1);
		this.SetToStopSounds(this.soundClips_ch2);
		this.SetToStopSounds(this.soundClips_ch3);
		this.RemoveStopedSounds(this.soundClips_ch1);
		this.RemoveStopedSounds(this.soundClips_ch2);
		this.RemoveStopedSounds(this.soundClips_ch3);
	}

	public static void Click()
	{
		// Integer Random.Range excludes its maximum, so this picks button_1 or button_2 and plays
		// it on channel Third.
		string name = "button_" + UnityEngine.Random.Range(1, 3).ToString();
		SoundManager.PlaySfx(name, 1f, "sound", false, 3);
	}

	/// <summary>
	/// A channel of 1 to 3 selects First to Third, and any other value plays nothing; nothing plays
	/// at all while SFX are muted.
	/// </summary>
	public static void PlaySfx(string name, float volume = 1f, string ID = "sound", bool loop = false, int channel = 1)
	{
		if (SoundManager.instance != null && !SoundManager.instance.sfxMute)
		{
			if (channel == 1)
			{
				SoundManager.instance.PlayFX(name, SoundManager.SoundFXChannel.First, loop, ID, default(Vector3), volume);
			}
			if (channel == 2)
			{
				SoundManager.instance.PlayFX(name, SoundManager.SoundFXChannel.Second, loop, ID, default(Vector3), volume);
			}
			if (channel == 3)
			{
				SoundManager.instance.PlayFX(name, SoundManager.SoundFXChannel.Third, loop, ID, default(Vector3), volume);
			}
		}
	}

	public static void StopSfx(string ID = "sound")
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.StopFX(ID);
		}
	}

	public static void StopAllSfx()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.StopAllFX();
		}
	}

	/// <summary>
	/// Positioned effects always use channel First.
	/// </summary>
	public static void PlaySfxAtPoint(string name, Vector3 position, float volume = 1f)
	{
		if (SoundManager.instance != null && !SoundManager.instance.sfxMute)
		{
			SoundManager.instance.PlayFX(name, SoundManager.SoundFXChannel.First, false, "sound", position, volume);
		}
	}
}
