/*
 * Confirmation menu that pauses the game and blocks taps while shown. Closing restores both.
 * Confirming starts the "skip" rewarded video and leaves the time scale and taps unchanged.
 */
using UnityEngine;

public class SkipMenu : Menu
{
    public override void Show()
    {
        base.Show();
        Time.timeScale = 0.0f;
        Universe.instance.canTap = false;
    }

    public void BT_Close()
    {
        SoundManager.Click();
        ani.SetInteger("state", 1);
        Time.timeScale = 1.0f;
        Universe.instance.canTap = true;
    }

    public void BT_OK()
    {
        SoundManager.Click();
        ani.SetInteger("state", 1);
        AdsManager.instance.ShowRewardedVideo("skip");
    }

    public void a_Hide()
    {
        base.Hide();
    }
}
