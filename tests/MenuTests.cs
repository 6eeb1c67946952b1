using System.Collections.Generic;
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static List<int> Stars(int a, int b, int c) { return new List<int> { a, b, c }; }

    static int[] Saved(int stage, int level)
    {
        return new[] { Progress.LoadLevel(stage, level, "star1"), Progress.LoadLevel(stage, level, "star2"), Progress.LoadLevel(stage, level, "star3") };
    }

    static bool Active(string name) { return Obj(name).activeInHierarchy; }

    // ----- 2. Main menu -----

    [Fact]
    public void MainMenuPlaysBehindTheShutterGoesBackAndRunsItsButtons()
    {
        StartGame();
        Do("click MainMenu BT_Play", "wait 0.3");
        Assert.True(Active("MainMenu"));   // not swapped before the shutter covers the screen
        Assert.True(Active("Shutter"));
        Do("wait 1.2");
        Assert.False(Active("MainMenu"));
        Assert.True(Active("StageMenu"));
        Assert.False(Active("Shutter"));
        Do("click StageMenu BT_Back", "wait 1.5");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("StageMenu"));

        Assert.Equal("EN", Get<Text>("LanguageLabel").text);
        Do("click MainMenu BT_NextLanguage", "wait 0.1");
        Assert.Equal("DE", Get<Text>("LanguageLabel").text);
        Assert.Equal("DE", Progress.Lang);
        Do("click MainMenu BT_PrevLanguage", "click MainMenu BT_PrevLanguage", "wait 0.1");
        Assert.Equal("KO", Get<Text>("LanguageLabel").text);

        // Achievements sign in first, and show the screen once signed in.
        Do("click MainMenu BT_Achievements", "wait 0.2");
        Assert.Contains("[social] local player signed in", Log);
        Assert.DoesNotContain("[social] achievements screen", Log);
        Do("click MainMenu BT_Achievements", "click MainMenu BT_Leaderboard",
            "click MainMenu BT_Twitter", "click MainMenu BT_Site", "click MainMenu BT_Privacy");
        Assert.Contains("[social] achievements screen", Log);
        Assert.Contains("[social] leaderboard screen", Log);
        Assert.Contains("[app] open https://twitter.example/example_studio", Log);
        Assert.Contains("[app] open http://examplestudio.example\n", Log.Replace("\r", ""));
        Assert.Contains("[app] open http://examplestudio.example/PrivacyPolicy.html", Log);
        Assert.DoesNotContain("exception", Log);
    }

    // ----- 3. Stage select -----

    [Fact]
    public void StagesOpenByStarsOrByTheirUnlockAndOpenTheirLevelMenu()
    {
        StartGame();
        Do("click MainMenu BT_Play", "wait 1.5");
        Assert.Equal("0/30", Get<Text>("Stage2_Stars").text);
        Assert.False(Get<Button>("Stage2").interactable);
        Assert.False(Active("Stage2_Cat"));
        Do("click Stage2 BT_Stage", "wait 1.5");
        Assert.Contains("Stage2 is not interactable", Log);
        Assert.False(Active("Level2Menu"));

        // The shop button asks the store, which declines: the stage stays locked.
        Do("click Stage4_Shop", "wait 1.5");
        Assert.Contains("[store] purchase of com.example.cat.unlock_4 declined", Log);
        Assert.False(Progress.GetTale(4));
        Assert.False(Get<Button>("Stage4").interactable);

        // A bought unlock opens its stage.
        Progress.SetTale(3);
        // 30 stars open stage 2; stage 3 needs 60.
        for (int level = 1; level <= 10; level++) Progress.SaveLevel(1, level, true, Stars(1, 1, 1));
        Do("wait 0.1");
        Assert.True(Get<Button>("Stage2").interactable);
        Assert.False(Active("Stage2_Locker"));
        Assert.False(Active("Stage2_Shop"));
        Assert.True(Active("Stage2_Cat"));
        Assert.True(Get<Button>("Stage3").interactable);
        Assert.False(Get<Button>("Stage4").interactable);
        Assert.Equal("30/90", Get<Text>("Stage4_Stars").text);

        Do("click Stage3 BT_Stage", "wait 1.5");
        Assert.True(Active("Level3Menu"));
        Assert.False(Active("StageMenu"));
        Assert.Contains("[sound] play musicEgypet", Log);

        // Each stage has its own level menu.
        Progress.SetTale(7);
        Do("click Level3Menu BT_Back", "wait 1.5", "click Stage7 BT_Stage", "wait 1.5");
        Assert.True(Active("Level7Menu"));
        Assert.False(Active("Level6Menu"));
        Do("click Level7Menu BT_Level 1", "wait 2", "enter Food Cat", "click Cat Win", "wait 1", "click WinMenu BT_Menu", "wait 1.5");
        Assert.Contains("Scene Level_7_1 loaded", Log);
        Assert.True(Active("Level7Menu"));
        Assert.False(Active("Level6Menu"));
    }

    // ----- 4. Level select -----

    [Fact]
    public void AnOpenLevelLoadsOverTheMenusAndAClosedOneDoesNothing()
    {
        StartGame();
        Do("click MainMenu BT_Play", "wait 1.5", "click Stage1 BT_Stage", "wait 1.5");
        Do("click Level1Menu BT_Level 2", "wait 2");
        Assert.True(Active("Level1Menu"));
        Assert.False(Active("Shutter"));
        Assert.Null(Obj("LevelCamera"));

        Do("click Level1Menu BT_Level 1", "wait 2");
        Assert.NotNull(Obj("LevelCamera"));
        Assert.Equal(CameraClearFlags.Depth, Get<Camera>("LevelCamera").clearFlags);
        Assert.NotNull(Obj("MenuManager"));
        Assert.False(Active("Level1Menu"));
        Assert.True(Active("GameMenu"));
        Assert.True(Active("CoffeeSlot"));
        Assert.Equal("16", Get<Text>("TimerText").text);
        Assert.False(Active("Shutter"));
        Assert.Equal(1, GameManager.instance.currentStage);
        Assert.Equal(1, GameManager.instance.currentLevel);
    }

    // ----- 7. Win screen -----

    [Fact]
    public void WinningSavesTheStarsOffersOneMoreAndReturnsToTheMenu()
    {
        StartGame();
        Progress.SaveLevel(1, 5, true, Stars(1, 1, 1));
        PlayLevel(1, 6);
        // No coffee: two stars (the food and the time left).
        Do("tap Ice", "enter Food Cat", "click Cat Win", "wait 0.1");
        Assert.True(Active("WinMenu"));
        Assert.False(Active("GameMenu"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Great!", Get<Text>("WinText").text);
        Assert.Equal(new[] { 1, 1, 0 }, Saved(1, 6));
        Assert.Equal(1, Progress.LoadLevel(1, 7, "open"));
        Assert.True(Active("OneMoreStarMenu"));

        // The first award check comes after 0.5 s in real time: level 6 of stage 1 gives "pupil".
        Do("wait 0.6");
        Assert.True(Active("AwardPanel"));
        Assert.Equal("Achievement unlocked!", Get<Text>("AwardTitle").text);
        Assert.Equal("Good pupil", Get<Text>("AwardName").text);

        Do("click WinMenu BT_OneMoreStar");
        Assert.Contains("[heyzap] rewarded video shown", Log);
        Assert.Equal(new[] { 1, 1, 1 }, Saved(1, 6));
        Assert.False(Active("OneMoreStarMenu"));
        Assert.Equal(0f, Time.timeScale);

        // The interstitial pacing skips this one, and the exit action returns to the level menu.
        Do("click WinMenu BT_Menu", "wait 1.5");
        Assert.False(Active("WinMenu"));
        Assert.Null(Obj("LevelCamera"));
        Assert.True(Active("Level1Menu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("[heyzap] interstitial shown", Log);

        // After a stage's last level, Next returns to the level menu.
        Progress.SaveLevel(1, 29, true, Stars(1, 1, 1));
        Do("click Level1Menu BT_Level 30", "wait 2", "enter Food Cat", "click Cat Win", "wait 1", "click WinMenu BT_NextLevel", "wait 3");
        Assert.True(Active("Level1Menu"));
        Assert.False(Active("WinMenu"));
        Assert.False(Active("GameMenu"));
        Assert.False(Active("Shutter"));
        Assert.DoesNotContain("couldn't be loaded", Log);
        Assert.DoesNotContain("exception", Log);
    }

    // The win screen counts the flags, not which ones are set; text and offer follow the count.
    [Fact]
    public void WinScreenCountsStarsIntoSavedListsAndTexts()
    {
        StartGame();
        WinMenu win = Get<WinMenu>("WinMenu");
        GameManager game = GameManager.instance;
        void Win(int stage, int level, bool s1, bool s2, bool s3)
        {
            game.currentStage = stage;
            game.currentLevel = level;
            win.isStar1 = s1; win.isStar2 = s2; win.isStar3 = s3;
            win.Show();
        }

        Win(2, 3, false, false, false);
        Assert.Equal("Try again!", win.congratulationText.text);
        Assert.Equal(new[] { 0, 0, 0 }, Saved(2, 3));
        Assert.Equal(1, Progress.LoadLevel(2, 4, "open"));
        Assert.True(Active("OneMoreStarMenu"));
        Assert.Equal(0f, Time.timeScale);
        win.Hide();
        Assert.Equal(1f, Time.timeScale);

        Win(2, 4, false, false, true);
        Assert.Equal("Good!", win.congratulationText.text);
        Assert.Equal(new[] { 1, 0, 0 }, Saved(2, 4));

        Win(2, 5, true, true, false);
        Assert.Equal("Great!", win.congratulationText.text);
        Assert.Equal(new[] { 1, 1, 0 }, Saved(2, 5));

        Win(2, 6, true, true, true);
        Assert.Equal("Excellent!", win.congratulationText.text);
        Assert.Equal(new[] { 1, 1, 1 }, Saved(2, 6));
        Assert.False(Active("OneMoreStarMenu"));

        // Stage 1: one star below level 5 reads "win_3", and no offer up to level 5.
        Win(1, 4, true, false, false);
        Assert.Equal("Excellent!", win.congratulationText.text);
        Assert.False(Active("OneMoreStarMenu"));
        Win(1, 5, true, false, false);
        Assert.Equal("Good!", win.congratulationText.text);
        Assert.False(Active("OneMoreStarMenu"));
        Win(1, 6, true, false, false);
        Assert.True(Active("OneMoreStarMenu"));
        Assert.Equal(3 + 2 + 1 + 1 + 1 + 1, Progress.TotalStars(0));
    }

    // ----- 8. Skip prompt -----

    [Fact]
    public void SkipPromptPausesClosesAndSkipsForARewardedVideo()
    {
        StartGame();
        PlayLevel(1, 1);
        Do("click SkipButton");
        Assert.True(Active("SkipMenu"));
        Assert.Equal(0f, Time.timeScale);
        Do("tap Ice");
        Assert.True(Active("Ice"));

        Do("click SkipMenu BT_Close", "click SkipMenu a_Hide");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("SkipMenu"));
        Do("tap Ice");
        Assert.False(Active("Ice"));

        Do("click SkipButton", "click SkipMenu BT_OK", "click SkipMenu a_Hide", "wait 2");
        Assert.Contains("[heyzap] rewarded video shown", Log);
        Assert.Equal(2, GameManager.instance.currentLevel);
        Assert.Equal("17", Get<Text>("TimerText").text);
        Assert.True(Active("Ice"));
        Assert.Equal(1f, Time.timeScale);
    }

    // ----- 9. Rate prompt -----

    [Fact]
    public void RatePromptShowsEveryFifthLevelStartUntilRated()
    {
        StartGame();
        PlayLevel(1, 1);
        for (int i = 2; i <= 4; i++) Do("click GameManager ads_Restart", "wait 2");
        Assert.False(Active("RateMenu"));
        Do("click GameManager ads_Restart", "wait 2");
        Assert.True(Active("RateMenu"));
        Do("click RateMenu BT_Later");
        Assert.False(Active("RateMenu"));
        Assert.Equal(1, Progress.RatedSkiped);

        for (int i = 1; i <= 5; i++) Do("click GameManager ads_Restart", "wait 2");
        Assert.True(Active("RateMenu"));
        Do("click RateMenu BT_Rate");
        Assert.Contains("[app] open market://details?id=com.example.cat", Log);
        Assert.True(Progress.Rated);
        Assert.False(Active("RateMenu"));

        for (int i = 1; i <= 5; i++) Do("click GameManager ads_Restart", "wait 2");
        Assert.False(Active("RateMenu"));
    }

    // ----- 23. Debug menu -----

    [Fact]
    public void DebugMenuRunsItsTools()
    {
        // The release scene offers no debug menu: open-all would open the paid stages.
        StartGame();
        Do("click DebugButton", "click DebugMenu BT_OpenLevels");
        Assert.False(Active("DebugButton"));
        Assert.False(Active("DebugMenu"));
        Assert.False(Progress.GetTale(2));

        Get<DebugMenu>("DebugMenu").Show();
        Assert.True(Active("DebugMenu"));
        Do("click DebugMenu BT_Ads");
        Assert.Contains("[heyzap] mediation test suite", Log);
        Do("click DebugMenu BT_FPS");
        Assert.True(Active("FPS"));
        Do("click DebugMenu BT_FPS");
        Assert.False(Active("FPS"));

        Do("click DebugMenu BT_OpenLevels");
        Assert.Equal(30, Progress.AvailableLevel(4));
        Assert.True(Progress.GetTale(4));

        Progress.SaveLevel(1, 1, true, Stars(1, 1, 1));
        Progress.Ads = 1;
        Do("click DebugMenu BT_ClearProgress");
        Assert.Equal(0, Progress.TotalStars(0));
        Assert.Equal(1, Progress.AvailableLevel(1));
        Assert.True(Progress.GetTale(4));
        Assert.Equal(1, Progress.Ads);
        Do("click DebugMenu BT_DisableMenu");
        Assert.Equal(0f, Get<CanvasGroup>("GameMenu").alpha);
        Do("click DebugCloseButton");
        Assert.False(Active("DebugMenu"));
        Assert.DoesNotContain("exception", Log);
    }

    // ----- 24. Shutter -----

    [Fact]
    public void ShutterCallsBackOnceCoveredAndHidesNowOrAfterARealTimeDelay()
    {
        StartGame();
        Shutter shutter = Get<Shutter>("Shutter");
        CanvasGroup fade = Get<CanvasGroup>("Shutter");
        int covered = 0;
        Time.timeScale = 0;
        shutter.Show(() => covered++);
        Do("wait 0.3");
        Assert.Equal(0, covered);
        Do("wait 0.3");
        Assert.Equal(1, covered);
        Assert.Equal(1f, fade.alpha);

        shutter.Hide();
        Do("wait 0.6");
        Assert.False(Active("Shutter"));
        Assert.Equal(0f, fade.alpha);

        shutter.Show(() => covered++);
        Do("wait 0.6");
        shutter.Hide(1f);
        Do("wait 1.2");
        Assert.True(Active("Shutter"));
        Do("wait 0.4");
        Assert.False(Active("Shutter"));
        Assert.Equal(2, covered);
    }

    // ----- 14. Saved progress -----

    [Fact]
    public void ProgressStartsWithDefaultsAndIsRestoredOnTheNextStart()
    {
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("started"));
        Assert.False(Progress.Rated);
        Assert.Equal(0, Progress.Ads);
        Assert.Equal(1, Progress.AvailableLevel(1));
        Assert.Equal(1, Progress.AvailableLevel(8));
        Assert.Equal(0, Progress.TotalStars(0));

        Progress.SaveLevel(2, 1, true, Stars(1, 1, 0), 120, 2);
        Progress.SetTale(5);
        Engine.Reset();
        StartGame();
        Assert.Equal(2, Progress.TotalStars(2));
        Assert.Equal(2, Progress.TotalStars(0));
        Assert.Equal(120, Progress.TotalScore());
        Assert.Equal(2, Progress.AvailableLevel(2));
        Assert.Equal(2, Progress.LoadLevel(2, 1, "coins"));
        Assert.True(Progress.GetTale(5));
        Do("click MainMenu BT_Play", "wait 1.5");
        Assert.True(Get<Button>("Stage5").interactable);
    }

    [Fact]
    public void SavingKeepsStarsAndOnlyRaisesScoreAndCoins()
    {
        StartGame();
        Progress.SaveLevel(3, 2, true, Stars(1, 0, 1), 50, 2);
        Progress.SaveLevel(3, 2, true, Stars(0, 1, 0), 30, 1);
        Assert.Equal(new[] { 1, 1, 1 }, Saved(3, 2));
        Assert.Equal(50, Progress.LoadLevel(3, 2, "score"));
        Assert.Equal(2, Progress.LoadLevel(3, 2, "coins"));
        Progress.SaveLevel(3, 2, true, Stars(0, 0, 0), 80, 4);
        Assert.Equal(80, Progress.LoadLevel(3, 2, "score"));
        Assert.Equal(4, Progress.LoadLevel(3, 2, "coins"));
        Assert.Equal(1, Progress.LoadLevel(3, 3, "open"));
        Assert.Equal(0, Progress.LoadLevel(3, 4, "open"));
        Assert.Equal(1, Progress.LoadLevel(3, 0, "open"));
        Assert.Equal(0, Progress.LoadLevel(3, 2, "nothing"));

        Progress.SaveLevel(1, 1, true, Stars(1, 0, 0), 10);
        Assert.Equal(3, Progress.TotalStars(3));
        Assert.Equal(1, Progress.TotalStars(1));
        Assert.Equal(4, Progress.TotalStars(0));
        Assert.Equal(90, Progress.TotalScore());
        Assert.Equal(2, Progress.AvailableLevel(1));
    }

    [Fact]
    public void ClearKeepsBoughtUnlocksAndAdsOnlyAndCountersCount()
    {
        StartGame();
        Progress.SaveLevel(1, 2, true, Stars(1, 1, 0), 40, 3);
        Progress.SetTale(2);
        Progress.SetAward(7);
        Progress.SetCounter("breaks");
        Progress.SetCounter("breaks");
        Assert.Equal(2, Progress.GetCounter("breaks"));
        Assert.True(Progress.GetAward(7));
        Progress.Rated = true;
        Progress.Ads = 1;

        Progress.Clear();
        Assert.True(Progress.GetTale(2));
        Assert.False(Progress.GetTale(3));
        Assert.Equal(1, Progress.Ads);
        Assert.False(Progress.Rated);
        Assert.False(Progress.GetAward(7));
        Assert.Equal(0, Progress.GetCounter("breaks"));
        Assert.Equal(0, Progress.TotalStars(0));
        Assert.Equal(0, Progress.TotalScore());
        Assert.Equal(1, Progress.AvailableLevel(1));
    }

    // The fault: open all used to leave a level's coins under another key.
    [Fact]
    public void OpenAllProgressClearsASavedLevelsCoins()
    {
        StartGame();
        Progress.SaveLevel(1, 2, true, Stars(1, 1, 1), 0, 3);
        Assert.Equal(3, Progress.LoadLevel(1, 2, "coins"));
        Progress.OpenAllProgress();
        Assert.Equal(0, Progress.LoadLevel(1, 2, "coins"));
        Assert.Equal(0, Progress.LoadLevel(1, 2, "star1"));
        Assert.Equal(30, Progress.AvailableLevel(1));
        Assert.True(Progress.GetTale(3));
    }
}
