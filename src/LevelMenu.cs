using UnityEngine;

/// <summary>
/// Level list of one stage; a level is played only once it is open.
/// </summary>
public class LevelMenu : Menu
{
	public int stage;

	public override void Show()
	{
		base.Show();
		// Lifts the shutter that covered the menu switch, 0.2 s later in real time.
		MenuManager.instance.shutter.Hide(0.2f);
		Background.Set(stage - 1);
	}

	public void BT_Level(int level)
	{
		// A closed level does nothing.
		if (Progress.LoadLevel(stage, level, "open") == 1)
		{
			SoundManager.Click();
			GameManager.instance.LoadLevel(stage, level);
		}
	}

	public void BT_Back()
	{
		SoundManager.Click();
		// The menus are swapped only after the shutter has covered the screen.
		MenuManager.instance.shutter.Show(sh_BT_Back);
	}

	private void sh_BT_Back()
	{
		Hide();
		MenuManager.instance.stageMenu.Show();
	}
}
