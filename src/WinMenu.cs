/*
 * Level-complete screen. Show pauses time, picks a font and sets which star slots are visible from
 * the game menu's item and timer objects. It then counts the earned star flags, builds a 0/1 star
 * list and a message for that count, saves the level and starts the achievement checks.
 * GetOneMoreStar adds one star on top of the count, animates it and saves again. Burst effects are
 * kept in fxs so the buttons and both hide paths can destroy them; both hide paths also restore
 * timeScale to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinMenu : Menu
{
    public Text congratulationText;
    public GameObject oneMoreStarMenu;
    public ParticleSystem confetti;

    public GameObject burst_fx;
    public Animator star1;
    public Animator star2;
    public Animator star3;

    public bool isStar1;
    public bool isStar2;
    public bool isStar3;

    /// <summary>
    /// Set in Show and raised by GetOneMoreStar. It decides which slot the extra star lights.
    /// </summary>
    private int countOfStars;

    /// <summary>
    /// Every burst spawned by DoEffect, so it can be destroyed early when the menu closes.
    /// </summary>
    List<GameObject> fxs = new List<GameObject>();

    public override void Show()
    {
        base.Show();
        Time.timeScale = 0.0f;
        // Vietnamese text uses the built-in Arial font; every other language uses the localisation
        // default.
        if(LocalisationManager.CurLang == LocalisationManager.Language.VI)
        {
            congratulationText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        }
        else
        {
            congratulationText.font = LocalisationManager.instance.defaultFont;
        }
        // The star 1 slot is always visible. Slots 2 and 3 appear only when the game menu's item
        // or timer object is active.
        star1.gameObject.SetActive(true);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);
        MenuManager.instance.gameMenu.Hide();
        if ((MenuManager.instance.gameMenu as GameMenu).item.activeSelf)
        {
            star2.gameObject.SetActive(true);
        }
        if ((MenuManager.instance.gameMenu as GameMenu).timer.activeSelf)
        {
            star3.gameObject.SetActive(true);
        }
        // The saved list comes from the count alone, not from which flags are set: with only
        // isStar3 true, the count is 1 and the list is [1,0,0].
        List<int> list = new List<int>();
        countOfStars = 0;
        if (isStar1)
        {
            countOfStars++;
        }
        if (isStar2)
        {
            countOfStars++;
        }
        if (isStar3)
        {
            countOfStars++;
        }

        // Hidden by default, so in stage 1 levels up to 5, where ShowOneMoreStarMenu sets nothing,
        // it stays hidden.
        oneMoreStarMenu.SetActive(false);
        if (countOfStars == 0)
        {
            list.Add(0);
            list.Add(0);
            list.Add(0);
            congratulationText.text = LocalisationManager.GetValue("win_0");
            ShowOneMoreStarMenu();
        }
        else if (countOfStars == 1)
        {
            list.Add(1);
            list.Add(0);
            list.Add(0);
            // One star on stage 1 below level 5 still shows the win_3 text.
            if (GameManager.instance.currentStage == 1)
            {
                if (GameManager.instance.currentLevel < 5)
                {
                    congratulationText.text = LocalisationManager.GetValue("win_3");
                }
                else
                {
                    congratulationText.text = LocalisationManager.GetValue("win_1");
                }
            }
            else
            {
                congratulationText.text = LocalisationManager.GetValue("win_1");
            }
            ShowOneMoreStarMenu();
        }
        else if (countOfStars == 2)
        {
            list.Add(1);
            list.Add(1);
            list.Add(0);
            congratulationText.text = LocalisationManager.GetValue("win_2");
            ShowOneMoreStarMenu();
        }
        else if (countOfStars == 3)
        {
            list.Add(1);
            list.Add(1);
            list.Add(1);
            congratulationText.text = LocalisationManager.GetValue("win_3");
            oneMoreStarMenu.SetActive(false);
        }
        // Saved with the completion flag true on every win, whatever the star count.
        Progress.SaveLevel(GameManager.instance.currentStage, GameManager.instance.currentLevel, true, list);
        StartCoroutine(CheckAwards());
    }

    private void RemoveConfetti()
    {
        // Stop halts emission and Clear removes the particles already emitted.
        confetti.Stop();
        confetti.Clear();
        ClearFX();
    }

    /// <summary>
    /// The offer appears only while a rewarded video is ready, and in stage 1 only from level 6 up.
    /// </summary>
    private void ShowOneMoreStarMenu()
    {
        if (AdsManager.instance.IsRewardedVideoReady())
        {
            if(GameManager.instance.currentStage == 1)
            {
                if(GameManager.instance.currentLevel > 5)
                {
                    oneMoreStarMenu.SetActive(true);
                }
            }
            else
            {
                oneMoreStarMenu.SetActive(true);
            }
        }
        else
        {
            oneMoreStarMenu.SetActive(false);
        }
    }

    /// <summary>
    /// Only requests the "star" video; this method grants no star itself.
    /// </summary>
    public void BT_OneMoreStar()
    {
        SoundManager.Click();
        AdsManager.instance.ShowRewardedVideo("star");
    }

    /// <summary>
    /// Builds a list with countOfStars+1 ones and lights the next slot: from 1 star the list is
    /// [1,1,0] and star2 animates. With 3 or more stars already, the list stays empty but is still
    /// saved, and the count still rises.
    /// </summary>
    public void GetOneMoreStar()
    {
        List<int> onStar = new List<int>();
        if (countOfStars == 0)
        {
            onStar.Add(1);
            onStar.Add(0);
            onStar.Add(0);
            star1.SetInteger("state", 1);
            DoEffect(star1.gameObject);
        }
        else if (countOfStars == 1)
        {
            onStar.Add(1);
            onStar.Add(1);
            onStar.Add(0);
            star2.SetInteger("state", 1);
            DoEffect(star2.gameObject);
        }
        else if (countOfStars == 2)
        {
            onStar.Add(1);
            onStar.Add(1);
            onStar.Add(1);
            // With two stars, animator state picks the unlit slot: star2 if star3 already has
            // state 1, otherwise star3 if star2 does. If neither does, nothing animates.
            if (star3.GetInteger("state") == 1)
            {
                star2.SetInteger("state", 1);
                DoEffect(star2.gameObject);
            }
            else if (star2.GetInteger("state") == 1)
            {
                star3.SetInteger("state", 1);
                DoEffect(star3.gameObject);
            }
            // Three stars are reached, so the offer is removed.
            oneMoreStarMenu.SetActive(false);
        }
        Progress.SaveLevel(GameManager.instance.currentStage, GameManager.instance.currentLevel, true, onStar);
        countOfStars++;
        StartCoroutine(CheckAwards());
    }

    /// <summary>
    /// Realtime waits are used because Time.timeScale is 0 while this menu is shown, and scaled
    /// waits would not finish. Each check reports its achievement every time it passes, so the run
    /// started from GetOneMoreStar reports them again.
    /// </summary>
    private IEnumerator CheckAwards()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        // Any win on stage 1, level 6 reports this one.
        if ((GameManager.instance.currentStage == 1) && (GameManager.instance.currentLevel == 6))
        {
            SocialManager.instance.ReportAchievemnt("pupil");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(0) >= 50)
        {
            SocialManager.instance.ReportAchievemnt("stars_1");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(0) >= 100)
        {
            SocialManager.instance.ReportAchievemnt("stars_2");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(0) >= 150)
        {
            SocialManager.instance.ReportAchievemnt("stars_3");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        // From here the checks use TotalStars(1) with a threshold of 37, and TotalStars(2) to
        // TotalStars(5) with 45 each.
        if (Progress.TotalStars(1) >= 37)
        {
            SocialManager.instance.ReportAchievemnt("usa");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(2) >= 45)
        {
            SocialManager.instance.ReportAchievemnt("france");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(3) >= 45)
        {
            SocialManager.instance.ReportAchievemnt("egypt");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(4) >= 45)
        {
            SocialManager.instance.ReportAchievemnt("japan");
        }
        yield return new WaitForSecondsRealtime(0.1f);
        if (Progress.TotalStars(5) >= 45)
        {
            SocialManager.instance.ReportAchievemnt("brazil");
        }
    }

    /// <summary>
    /// The burst is placed at the star and destroyed after 2 s. It is also kept in fxs so that
    /// closing the menu can remove it sooner.
    /// </summary>
    private void DoEffect(GameObject star)
    {
        SoundManager.instance.PlayFX("ui_star");
        GameObject go = Instantiate(burst_fx);
        go.transform.position = star.transform.position;
        fxs.Add(go);
        Destroy(go, 2);
    }

    public void ShowStar(int star)
    {
        // A star lights only when it is asked for, earned and in a visible slot. ShowStar(2) does
        // nothing if the item object was inactive when Show ran.
        if (star == 1 && isStar1 && star1.gameObject.activeSelf)
        {
            star1.SetInteger("state", 1);
            DoEffect(star1.gameObject);
        }
        if (star == 2 && isStar2 && star2.gameObject.activeSelf)
        {
            star2.SetInteger("state", 1);
            DoEffect(star2.gameObject);
        }
        if (star == 3 && isStar3 && star3.gameObject.activeSelf)
        {
            star3.SetInteger("state", 1);
            DoEffect(star3.gameObject);
        }
    }

    /// <summary>
    /// Destroys every tracked burst and empties the list, so later closes don't visit them again.
    /// </summary>
    private void ClearFX()
    {
        for (int i = 0; i < fxs.Count; i++)
        {
            Destroy(fxs[i]);
        }
        fxs.Clear();
    }

    public void BT_NextLevel()
    {
        RemoveConfetti();
        SoundManager.Click();
        // Stage 1 up to level 7 advances through ads_Next directly with no interstitial; every
        // other level goes through the "next" interstitial.
        if(GameManager.instance.currentStage == 1)
        {
            if(GameManager.instance.currentLevel <= 7)
            {
                GameManager.instance.ads_Next();
            }
            else
            {
                AdsManager.instance.ShowInterstitial("next", "default");
            }
        }
        else
        {
            AdsManager.instance.ShowInterstitial("next", "default");
        }
    }

    public void BT_Menu()
    {
        RemoveConfetti();
        SoundManager.Click();
        AdsManager.instance.ShowInterstitial("exit", "default");
    }

    public void BT_Restart()
    {
        RemoveConfetti();
        SoundManager.Click();
        AdsManager.instance.ShowInterstitial("restart", "default");
    }

    /// <summary>
    /// Same cleanup as Hide: time scale goes back to 1, undoing the pause from Show, after the base
    /// hide.
    /// </summary>
    public void a_Hide()
    {
        for (int i = 0; i < fxs.Count; i++)
        {
            Destroy(fxs[i]);
        }
        fxs.Clear();
        base.Hide();
        Time.timeScale = 1.0f;
    }

    public override void Hide()
    {
        for (int i = 0; i < fxs.Count; i++)
        {
            Destroy(fxs[i]);
        }
        fxs.Clear();
        base.Hide();
        Time.timeScale = 1.0f;
    }
}
