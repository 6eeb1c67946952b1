/*
 * Stage selection screen. Showing it schedules the shutter to fade out after 0.2 s of real time
 * and sets background 0. Each button handler first checks canClickButton on the SwipeMenu on this
 * same GameObject, so clicks are ignored while that flag is false.
 */
using UnityEngine;

public class StageMenu : Menu
{
    public GameObject ads;

    public override void Show()
    {
        base.Show();
        MenuManager.instance.shutter.Hide(0.2f);
        Background.Set(0);
    }

    public void BT_Back()
    {
        if (gameObject.GetComponent<SwipeMenu>().canClickButton)
        {
            SoundManager.Click();
            MenuManager.instance.shutter.Show(sh_BT_Back);
        }
    }

    /// <summary>
    /// Runs only once the shutter fully covers the screen, so the switch from the stage menu to the
    /// main menu stays hidden.
    /// </summary>
    private void sh_BT_Back()
    {
        MenuManager.instance.stageMenu.Hide();
        MenuManager.instance.mainMenu.Show();
    }

    public void BT_NoAds()
    {
        if (gameObject.GetComponent<SwipeMenu>().canClickButton)
        {
            SoundManager.Click();
            StoreManager.instance.Buy("disable_ads");
        }
    }

    public void BT_MoreGames()
    {
        if (gameObject.GetComponent<SwipeMenu>().canClickButton)
        {
            SoundManager.Click();
            LinksManager.MoreGames();
        }
    }

    private void Update()
    {
        // Checked every frame: the ads object is hidden only when Progress.Ads is exactly 1 and
        // shown for any other value.
        if (Progress.Ads == 1)
        {
            ads.SetActive(false);
        }
        else
        {
            ads.SetActive(true);
        }
    }

    public void BT_Facebook()
    {
        if (gameObject.GetComponent<SwipeMenu>().canClickButton)
        {
            SoundManager.Click();
            LinksManager.Facebook();
        }
    }
}
