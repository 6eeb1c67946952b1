/*
 * Toggle button that cycles through three audio states and shows one of three icons for the
 * current state.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
	public GameObject iconMusic;

	public GameObject iconSound;

	public GameObject iconMute;

	private void OnEnable()
	{
		this.ManualUpdate();
	}

	/// <summary>
	/// The cycle runs all on, then music muted (1), then both muted (0), then both on (2). The
	/// click sound goes through PlaySfx, so it is silent right after SFX are muted.
	/// </summary>
	public void BT_Click()
	{
		if (!SoundManager.instance.musicMute)
		{
			SoundManager.instance.MuteMusic();
			this.SetMute(1);
		}
		else if (!SoundManager.instance.sfxMute)
		{
			SoundManager.instance.MuteSFX();
			this.SetMute(0);
		}
		else
		{
			SoundManager.instance.UnMuteSFX();
			SoundManager.instance.UnMuteMusic();
			this.SetMute(2);
		}
		SoundManager.Click();
	}

	/// <summary>
	/// Music on with SFX muted matches no case, so the icons stay as they were.
	/// </summary>
	public void ManualUpdate()
	{
		if (SoundManager.instance != null)
		{
			if (SoundManager.instance.musicMute && SoundManager.instance.sfxMute)
			{
				this.SetMute(0);
			}
			if (SoundManager.instance.musicMute && !SoundManager.instance.sfxMute)
			{
				this.SetMute(1);
			}
			if (!SoundManager.instance.musicMute && !SoundManager.instance.sfxMute)
			{
				this.SetMute(2);
			}
		}
	}

	/// <summary>
	/// 2 shows the music icon, 1 the sound icon and 0 the mute icon; other values change nothing.
	/// </summary>
	public void SetMute(int type)
	{
		if (type == 2)
		{
			this.iconMusic.SetActive(true);
			this.iconSound.SetActive(false);
			this.iconMute.SetActive(false);
		}
		else if (type == 1)
		{
			this.iconMusic.SetActive(false);
			this.iconSound.SetActive(true);
			this.iconMute.SetActive(false);
		}
		else if (type == 0)
		{
			this.iconMusic.SetActive(false);
			this.iconSound.SetActive(false);
			this.iconMute.SetActive(true);
		}
	}
}
