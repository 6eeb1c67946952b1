/*
 * Debug buttons that open the ad mediation test suite, toggle the fps object, clear or unlock
 * progress through Progress, and hide the game menu by setting its CanvasGroup alpha to zero.
 */
using UnityEngine;

public class DebugMenu : Menu 
{
	public GameObject fps;
	#region Override methods

	public override void Show ()
	{
		base.Show ();
	}

	public override void Hide ()
	{
		base.Hide ();
	}

	#endregion
	#region Public methods

	public void BT_Ads()
	{
		AdsManager.instance.ShowTestAds ();
	}

	public void BT_FPS()
	{
		fps.SetActive (!fps.activeSelf);
	}

	public void BT_ClearProgress()
	{
		Progress.Clear ();
	}

	public void BT_DisableMenu()
	{
		MenuManager.instance.gameMenu.GetComponent <CanvasGroup>().alpha = 0;
	}

	public void BT_OpenLevels()
	{
		Progress.OpenAllProgress ();
	}

	public void BT_CrossPromo()
	{
	}

	#endregion
}
