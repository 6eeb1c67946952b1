using UnityEngine;

/// <summary>
/// Asks for a rating every showEvery level starts until the game is rated.
/// </summary>
public class RateMenu : Menu
{
	public int showEvery = 5;

	// Level starts counted since the game was launched.
	private int levelsStarted;

	public void ShowAuto()
	{
		levelsStarted++;
		if (!Progress.Rated && levelsStarted % showEvery == 0)
		{
			Show();
		}
	}

	public void BT_Rate()
	{
		SoundManager.Click();
		LinksManager.RateIt();
		Progress.Rated = true;
		Hide();
	}

	public void BT_Later()
	{
		SoundManager.Click();
		Progress.RatedSkiped++;
		Hide();
	}
}
