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

	public void PlaySoundRnd(string name)
	{
		int num = UnityEngine.Random.Range(0, 100);
		string name2 = string.Empty;
		if (num <= 33)
		{
			name2 = name + 1.ToString();
		}
		else if (num > 33 && num <= 66)
		{
			name2 = name + 2.ToString();
		}
		else
		{
			name2 = name + 3.ToString();
		}
		SoundManager.instance.PlayFX(name2, SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);
	}
}
