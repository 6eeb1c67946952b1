/*
 * Component that plays named clips on SoundManager's first effects channel, optionally once at
 * Start.
 */
using System;
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
	public string soundName = string.Empty;

	public bool playOnAwake;

	public bool loop;

	private void Start()
	{
		if (this.soundName != string.Empty && this.playOnAwake)
		{
			// Calls PlayFX directly, so it skips the sfxMute check, though the mixer volume still
			// applies.
			SoundManager.instance.PlayFX(this.soundName, SoundManager.SoundFXChannel.First, this.loop, "sound", default(Vector3), 1f);
		}
	}

	public void PlaySound(string name = "")
	{
		if (name == string.Empty)
		{
			SoundManager.instance.PlayFX(this.soundName, SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);
		}
		else
		{
			SoundManager.instance.PlayFX(name, SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);
		}
	}

	/// <summary>
	/// Appends 1, 2 or 3. Range(0, 100) yields 0 to 99, so 0 to 33 (34 values) picks 1, 34 to 66
	/// picks 2, and 67 to 99 picks 3.
	/// </summary>
	public void PlaySoundRnd(string name)
	{
		int random = UnityEngine.Random.Range(0, 100);
		string clipName = string.Empty;
		if (random <= 33)
		{
			clipName = name + 1.ToString();
		}
		else if (random > 33 && random <= 66)
		{
			clipName = name + 2.ToString();
		}
		else
		{
			clipName = name + 3.ToString();
		}
		SoundManager.instance.PlayFX(clipName, SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);
	}
}
