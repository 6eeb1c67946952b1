/*
 * Runs the title menu's buttons: each one plays the click sound, then hands off to the language,
 * social or links managers. Play instead moves on to the stage menu behind the shutter. Show also
 * raises the shutter, as LevelMenu.Show does.
 */
using UnityEngine;

/// <summary>
/// Title menu: play, language, social and link buttons.
/// </summary>
public class MainMenu : Menu
{
	public override void Show()
	{
		base.Show();
		MenuManager.instance.shutter.Hide(0.2f);
	}

	public void BT_Play()
	{
		SoundManager.Click();
		MenuManager.instance.shutter.Show(sh_BT_Play);
	}

	/// <summary>
	/// Shutter.Show calls this back once the shutter covers the screen, so the swap from the main
	/// menu to the stage menu stays hidden.
	/// </summary>
	private void sh_BT_Play()
	{
		MenuManager.instance.mainMenu.Hide();
		MenuManager.instance.stageMenu.Show();
	}

	public void BT_NextLanguage()
	{
		SoundManager.Click();
		LocalisationManager.NextLangugage();
	}

	public void BT_PrevLanguage()
	{
		SoundManager.Click();
		LocalisationManager.PrevLangugage();
	}

	public void BT_Achievements()
	{
		SoundManager.Click();
		SocialManager.BT_ShowAchievements();
	}

	public void BT_Leaderboard()
	{
		SoundManager.Click();
		SocialManager.BT_ShowLiderboard();
	}

	public void BT_Twitter()
	{
		SoundManager.Click();
		LinksManager.Twitter();
	}

	public void BT_Site()
	{
		SoundManager.Click();
		LinksManager.Site();
	}

	public void BT_Privacy()
	{
		SoundManager.Click();
		LinksManager.Privacy();
	}
}
