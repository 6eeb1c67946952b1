// The services around the levels: languages, sound, ads, store, achievements, analytics,
// notifications and links (jobs 15 to 22).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    static string TextOf(string name) { return Get<Text>(name).text; }

    /// <summary>
    /// Regex.Escape makes the brackets in log lines match literally; the result is the number of
    /// non-overlapping occurrences.
    /// </summary>
    static int Count(string log, string line) { return Regex.Matches(log, Regex.Escape(line)).Count; }

    /// <summary>
    /// Feeds the cat, takes the win and waits 1 s for the win screen.
    /// </summary>
    static void WinLevel() { Do("enter Food Cat", "click Cat Win", "wait 1"); }

    static AudioSource Music() { return Get<AudioSource>("Music"); }

    // The ad stand-in's unit: its listener wrapped (to watch or change what the ad reports), or its ad dropped.
    static void AdUnit(Type kind, Func<Action<string, string>, Action<string, string>> wrap = null, bool drop = false)
    {
        // Reads the private static "ad" field of the given ad type by reflection; the object's
        // public "listener" receives state and tag strings.
        object unit = kind.GetField("ad", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        FieldInfo listener = unit.GetType().GetField("listener");
        // wrap gets the current listener and returns its replacement, so a test can forward to it
        // and record, or forward changed states.
        if (wrap != null) listener.SetValue(unit, wrap((Action<string, string>)listener.GetValue(unit)));
        // Clearing "fetched" makes the unit report that it has no ad ready; it can be combined
        // with wrap in one call.
        if (drop) unit.GetType().GetField("fetched").SetValue(unit, false);
    }

    // ----- 15. Languages -----

    [Fact]
    public void LanguageIsDetectedChosenSavedAndRestored()
    {
        // With no saved choice, the language comes from the system culture, and the detected
        // language is not written to prefs.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        StartGame();
        Assert.Equal("Играть", TextOf("PlayLabel"));
        Assert.Equal("RU", TextOf("LanguageLabel"));
        Assert.Equal("", PlayerPrefs.GetString("lang"));

        // Next from RU gives IT, and a chosen language is saved.
        Do("click MainMenu BT_NextLanguage", "wait 0.1");
        Assert.Equal("Gioca", TextOf("PlayLabel"));
        Assert.Equal("IT", PlayerPrefs.GetString("lang"));

        // The saved choice wins over the system language at the next start.
        Engine.Reset();
        // The saved IT wins over the en-US system culture.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        StartGame();
        Assert.Equal("Gioca", TextOf("PlayLabel"));
        // Previous from IT gives RU.
        Do("click MainMenu BT_PrevLanguage", "wait 0.1");
        Assert.Equal("Играть", TextOf("PlayLabel"));

        // Vietnamese switches the labels to the Arial font, and going back to English restores
        // MainFont; each wait lets the labels refresh.
        LocalisationManager.CurLang = LocalisationManager.Language.VI;
        Do("wait 0.1");
        Assert.Equal("Chơi", TextOf("PlayLabel"));
        Assert.Equal("Arial.ttf", Get<Text>("PlayLabel").font.name);
        LocalisationManager.CurLang = LocalisationManager.Language.EN;
        Do("wait 0.1");
        Assert.Equal("MainFont", Get<Text>("PlayLabel").font.name);
    }

    [Fact]
    public void LanguageCycleAndItsVietnameseAndTurkishRules()
    {
        StartGame();
        var seen = new List<string>();
        // Ten steps forward, then ten back, starting from EN.
        for (int i = 0; i < 20; i++)
        {
            if (i < 10) LocalisationManager.NextLangugage(); else LocalisationManager.PrevLangugage();
            seen.Add(LocalisationManager.CurLang.ToString());
        }
        // Ten languages in a ring: KO wraps to EN, and the backward steps retrace the same order.
        Assert.Equal("DE ES FR RU IT PT ZH_CN JA KO EN KO JA ZH_CN PT IT RU FR ES DE EN", string.Join(" ", seen));

        // Vietnamese and Turkish are detected from the system but cannot be chosen or restored;
        // next or previous leaves them for English.
        foreach (string ln in new[] { "VI", "TR", "xx" })
        {
            // VI, TR and an unknown code all end up as English, which is then saved.
            LocalisationManager.SetLanguage(ln);
            Assert.Equal(LocalisationManager.Language.EN, LocalisationManager.CurLang);
            Assert.Equal("EN", PlayerPrefs.GetString("lang"));
        }
        Engine.Reset();
        // Prefs are wiped so that the vi-VN culture is detected rather than a saved choice.
        PlayerPrefs.DeleteAll();
        CultureInfo.CurrentUICulture = new CultureInfo("vi-VN");
        StartGame();
        Assert.Equal(LocalisationManager.Language.VI, LocalisationManager.CurLang);
        // Next from VI gives EN, not the next entry in the ring.
        LocalisationManager.NextLangugage();
        Assert.Equal(LocalisationManager.Language.EN, LocalisationManager.CurLang);
        LocalisationManager.CurLang = LocalisationManager.Language.TR;
        // Previous from TR also gives EN, not KO.
        LocalisationManager.PrevLangugage();
        Assert.Equal(LocalisationManager.Language.EN, LocalisationManager.CurLang);
        Engine.Reset();
        // A saved VI is not restored: the start falls back to English.
        PlayerPrefs.SetString("lang", "VI");
        StartGame();
        Assert.Equal(LocalisationManager.Language.EN, LocalisationManager.CurLang);
    }

    // ----- 16. Sound -----

    [Fact]
    public void SoundPlaysOnItsChannelsMutesPausesStopsAndRemembers()
    {
        StartGame();
        SoundManager sound = SoundManager.instance;
        // Music starts looping on its own channel at launch.
        Assert.Contains("[sound] play music (loop) on Music", Log);
        Assert.True(Music().isPlaying);

        // The last argument is a tag: StopFX("fan") below stops only effects with that tag.
        sound.PlayFX("fan_on", SoundManager.SoundFXChannel.First, true, "fan");
        sound.PlayFX("spike_on", SoundManager.SoundFXChannel.Second, true);
        // A click plays one of two button sounds on the UI channel.
        SoundManager.Click();
        Assert.Contains("[sound] play fan_on (loop) on FX1", Log);
        Assert.Contains("[sound] play spike_on (loop) on FX2", Log);
        Assert.Matches(@"\[sound\] play button_[12] on UI", Log);
        // Looping effects live as child objects named sound_<name> under the manager.
        Assert.Same(sound.transform, Obj("sound_spike_on").transform.parent);

        // Pausing stops the music and looping effects; unpausing resumes both.
        sound.Pause(true);
        Do("wait 0.1");
        Assert.False(Music().isPlaying);
        Assert.False(Get<AudioSource>("sound_fan_on").isPlaying);
        sound.Pause(false);
        Do("wait 0.1");
        Assert.True(Music().isPlaying);
        Assert.True(Get<AudioSource>("sound_fan_on").isPlaying);

        // Stopping the "fan" tag removes only that effect; StopAllFX and ClearSounds each remove
        // what is left.
        sound.StopFX("fan");
        Do("wait 0.1");
        Assert.Null(Obj("sound_fan_on"));
        Assert.NotNull(Obj("sound_spike_on"));
        sound.StopAllFX();
        Do("wait 0.1");
        Assert.Null(Obj("sound_spike_on"));
        sound.PlayFX("spike_on", SoundManager.SoundFXChannel.Second, true);
        sound.ClearSounds();
        Do("wait 0.1");
        Assert.Null(Obj("sound_spike_on"));

        // Effects still playing outlive a scene change with the manager.
        sound.PlayFX("fan_on", SoundManager.SoundFXChannel.First, true);
        SoundManager.Click();
        Do("load Alarmy", "wait 0.1");
        Assert.DoesNotContain("exception", Log);
        Assert.NotNull(Obj("sound_fan_on"));

        // A sound player as a scene would hold it: on start, by name, one of three at random.
        GameObject player = new GameObject("Clock");
        SoundPlay play = player.AddComponent<SoundPlay>();
        play.soundName = "electricity_on";
        play.playOnAwake = true;
        Do("wait 0.1");
        Assert.Contains("[sound] play electricity_on on FX1", Log);
        play.PlaySound("spike_off");
        Assert.Contains("[sound] play spike_off on FX1", Log);
        play.PlaySoundRnd("contact_alarmy_");
        Assert.Matches(@"\[sound\] play contact_alarmy_[123] on FX1", Log);

        // Each mute is saved as 1 and sets its mixer volume to -80 dB.
        sound.MuteMusic();
        sound.MuteSFX();
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
        Assert.Contains("[sound] mixer VolumeMusic = -80", Log);
        Assert.Contains("[sound] mixer VolumeSFX = -80", Log);
        int before = Count(Log, "[sound] play");
        // With effects muted, PlaySfx logs no play line, so the count is unchanged.
        SoundManager.PlaySfx("break_ice");
        Assert.Equal(before, Count(Log, "[sound] play"));

        Engine.Reset();
        // A relaunch restores both mutes.
        StartGame();
        Assert.True(SoundManager.instance.musicMute);
        Assert.True(SoundManager.instance.sfxMute);
    }

    [Fact]
    public void SoundButtonCyclesMusicOffEffectsOffAllOn()
    {
        // Saved mutes show on the button at launch.
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("sfx", 1);
        StartGame();
        string[] icons = { "SoundIconMusic", "SoundIconSound", "SoundIconMute" };
        // Names of the icons active themselves (activeSelf, ignoring parents), joined by commas;
        // exactly one is expected at a time.
        Func<string> shown = () => string.Join(",", icons.Where(i => Obj(i).activeSelf));
        Assert.Equal("SoundIconMute", shown());

        // The cycle: everything muted, then all on (music icon), then music off (sound icon), then
        // effects off too (mute icon).
        Do("click SoundButton BT_Click");
        Assert.False(SoundManager.instance.musicMute);
        Assert.False(SoundManager.instance.sfxMute);
        Assert.Equal("SoundIconMusic", shown());
        Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sfx"));

        Do("click SoundButton BT_Click");
        Assert.True(SoundManager.instance.musicMute);
        Assert.False(SoundManager.instance.sfxMute);
        Assert.Equal("SoundIconSound", shown());

        Do("click SoundButton BT_Click");
        Assert.True(SoundManager.instance.sfxMute);
        Assert.Equal("SoundIconMute", shown());
    }

    // ----- 17. Ads -----

    [Fact]
    public void InterstitialPausesTheSoundThenRunsTheActionAfterIt()
    {
        StartGame();
        AdsManager ads = AdsManager.instance;
        // A count of 0 makes the next call show an ad.
        ads.adsCount = 0;
        ads.useBanners = true;
        PlayLevel(1, 1);
        WinLevel();

        // Watch the music through the ad's own callbacks.
        var music = new List<string>();
        // The wrapper lets the game handle the state first, then records the state, whether music
        // plays and whether the half shutter is up.
        AdUnit(typeof(HZInterstitialAd), game => (state, tag) => { game(state, tag); music.Add(state + " " + Music().isPlaying + " " + Obj("HalfShutter").activeSelf); });
        Do("click WinMenu BT_Restart", "wait 2");

        Assert.Contains("[heyzap] interstitial shown", Log);
        // The half shutter covers the menus while the ad plays.
        Assert.Equal(new[] { "show False True", "hide True False" }, music);
        Assert.Contains("[heyzap] banner shown at bottom", Log);
        // After an ad is shown the count goes back to 5.
        Assert.Equal(5, ads.adsCount);
        Assert.False(Obj("WinMenu").activeSelf);
        Assert.True(Obj("GameMenu").activeSelf);
        // The restart loaded level 1-1 a second time.
        Assert.Equal(2, Count(Log, "Scene Level_1_1 loaded"));

        // An ad that fails to show still runs the action.
        AdUnit(typeof(HZInterstitialAd), game => (state, tag) => { if (state == "hide") game("didFailToShow", tag); });
        ads.adsCount = 0;
        ads.ShowInterstitial("restart");
        Do("wait 2");
        // The restart still runs (third load), and the half shutter is down again.
        Assert.Equal(3, Count(Log, "Scene Level_1_1 loaded"));
        Assert.False(Obj("HalfShutter").activeSelf);

        ads.ShowTestAds();
        Assert.Contains("[heyzap] mediation test suite", Log);
    }

    [Fact]
    public void InterstitialEverySixthCallAndNoneOnceAdsAreOff()
    {
        StartGame();
        AdsManager ads = AdsManager.instance;
        int actions = 0, hides = 0;
        ads.exit.AddListener(() => actions++);
        ads.hideHalfShutter.AddListener(() => hides++);

        // The count starts at 5 and each call lowers it by one (4 down to 0) without showing an
        // ad.
        for (int i = 1; i <= 5; i++)
        {
            ads.ShowInterstitial("exit");
            Assert.Equal(5 - i, ads.adsCount);
        }
        Assert.DoesNotContain("interstitial shown", Log);
        // The sixth call shows the ad and sets the count back to 5; every call runs the action and
        // hides the half shutter, so both counts reach 6.
        ads.ShowInterstitial("exit");
        Assert.Equal(1, Count(Log, "[heyzap] interstitial shown"));
        Assert.Equal(5, ads.adsCount);
        Assert.Equal(6, actions);
        Assert.Equal(6, hides);

        // An unknown action keeps the last one.
        ads.ShowInterstitial("somewhere");
        Assert.Equal(7, actions);

        // With ads turned off, a count of 0 shows no ad, but the action still runs (8).
        Progress.Ads = 1;
        ads.adsCount = 0;
        ads.ShowInterstitial("exit");
        Assert.Equal(1, Count(Log, "[heyzap] interstitial shown"));
        Assert.Equal(8, actions);
    }

    [Fact]
    public void RemotePacingByDelayIsReadFiveSecondsAfterStart()
    {
        // The remote settings come from this variable: delay pacing, count 2, 1 s.
        Environment.SetEnvironmentVariable("HEYZAP_REMOTE_DATA", "{\"typeOfDelay\":\"delay\",\"count\":2,\"time\":1}");
        try
        {
            StartGame();
            AdsManager ads = AdsManager.instance;
            // At 4 s the default count pacing still holds; by 5.5 s the remote values have been
            // applied.
            Do("wait 4");
            Assert.Equal(AdsManager.TypeDelay.Count, ads.typeDelay);
            Do("wait 1.5");
            Assert.Equal(AdsManager.TypeDelay.Delay, ads.typeDelay);
            Assert.Equal(1, ads.adsDelay);
            Assert.Equal(2, ads.adsCount);

            int actions = 0;
            ads.exit.AddListener(() => actions++);
            // The first call shows an ad; the second comes within 1 s and shows none.
            ads.ShowInterstitial("exit");
            ads.ShowInterstitial("exit");
            Assert.Equal(1, Count(Log, "[heyzap] interstitial shown"));
            // After 1.1 s of real time the next call shows again; the action runs on all three
            // calls.
            Thread.Sleep(1100);
            ads.ShowInterstitial("exit");
            Assert.Equal(2, Count(Log, "[heyzap] interstitial shown"));
            Assert.Equal(3, actions);
        }
        finally
        {
            // Clears the variable even if an assertion fails, so other tests start without remote
            // data.
            Environment.SetEnvironmentVariable("HEYZAP_REMOTE_DATA", null);
        }
    }

    [Fact]
    public void RewardedVideoGiftsByNameOrFirstEntryBadGiftFakeAndNoVideo()
    {
        StartGame();
        PlayLevel(1, 1);
        WinLevel();
        AdsManager ads = AdsManager.instance;
        int skips = 0, badSkips = 0, noVideo = 0;
        // The "skip" entry of the gift list, whose gift and bad-gift events are counted below.
        AdsGiftMap.AdsGiftEntry skip = ads.rewardedItem.First(g => g.Name == "skip");
        skip.giftEvent.AddListener(() => skips++);
        skip.badGiftEvent.AddListener(() => badSkips++);
        ads.noVideoAds.AddListener(() => noVideo++);

        // Won with coffee missed: the animation lights stars 1 and 3; a gift name the map lacks
        // gives entry 0, the extra star.
        Do("click WinMenu ShowStar 1", "click WinMenu ShowStar 3");
        Assert.Equal(2, Progress.TotalStars());
        ads.ShowRewardedVideo("no_such_gift");
        Assert.Contains("[heyzap] rewarded video shown", Log);
        Assert.Equal(1, Get<Animator>("Star2").GetInteger("state"));
        Assert.Equal(3, Progress.TotalStars());
        Assert.True(ads.IsRewardedVideoReady());

        // A video closed before its end gives the named entry's bad gift.
        AdUnit(typeof(HZIncentivizedAd), game => (state, tag) => game(state == "incentivized_result_complete" ? "incentivized_result_incomplete" : state, tag));
        ads.ShowRewardedVideo("skip");
        Assert.Equal(new[] { 0, 1 }, new[] { skips, badSkips });
        Assert.True(ads.IsRewardedVideoReady());

        // No video fetched: the no-video event and no gift.
        AdUnit(typeof(HZIncentivizedAd), drop: true);
        Assert.False(ads.IsRewardedVideoReady());
        ads.ShowRewardedVideo("skip");
        Assert.Equal(new[] { 0, 1, 1 }, new[] { skips, badSkips, noVideo });

        // Fake mode gives the gift with no video.
        ads.isFake = true;
        Assert.True(ads.IsRewardedVideoReady());
        ads.ShowRewardedVideo("skip");
        Assert.Equal(1, skips);
        Assert.Equal(2, Count(Log, "[heyzap] rewarded video shown"));
    }

    // ----- 18. Store -----

    [Fact]
    public void StoreDeclinesUnpaidAndFiresTheEventOfAPaidPurchase()
    {
        StartGame();
        StoreManager store = StoreManager.instance;
        int hides = 0;
        store.hideHalfShutter.AddListener(() => hides++);
        // Store setup registers 8 products, and prices read as amount and currency.
        Assert.Contains("[store] initialized with 8 products", Log);
        Assert.Equal("0.99 USD", store.GetPrice("unlock_3"));

        // The declined purchase keeps the half shutter up at 0.9 s after the click; it is hidden
        // by 1.1 s.
        Do("click MainMenu BT_Play", "wait 1.5", "click Stage3_Shop", "wait 0.9");
        Assert.Contains("[store] purchase of com.example.cat.unlock_3 declined", Log);
        Assert.Equal(0, hides);
        Assert.True(Obj("HalfShutter").activeSelf);
        Do("wait 0.2");
        Assert.Equal(1, hides);
        Assert.False(Obj("HalfShutter").activeSelf);
        Assert.False(Progress.GetTale(3));
        Assert.True(Obj("Stage3_Locker").activeSelf);

        // Approving the pending purchase unlocks stage 3 within 1.1 s, hides its locker and hides
        // the half shutter again.
        UnityPurchasing.controller.ApprovePurchase("com.example.cat.unlock_3");
        Do("wait 1.1");
        Assert.True(Progress.GetTale(3));
        Assert.False(Obj("Stage3_Locker").activeSelf);
        Assert.Equal(2, hides);

        // Approving the ads purchase sets Ads to 1 and hides the no-ads button.
        Do("click StageMenu BT_NoAds");
        Assert.Contains("[store] purchase of com.example.cat.disable_ads declined", Log);
        Assert.Equal(0, Progress.Ads);
        UnityPurchasing.controller.ApprovePurchase("com.example.cat.disable_ads");
        Do("wait 0.1");
        Assert.Equal(1, Progress.Ads);
        Assert.False(Obj("NoAdsButton").activeSelf);

        store.RestorePurchases();
        Do("wait 1.1");
        // The no-ads attempts and the restore together raise the hide count from 2 to 5.
        Assert.Equal(5, hides);

        // Where the Android id differs, the store is set up with it.
        Progress.Ads = 0;
        store.purchases[0].isDifferent = true;
        store.purchases[0].id_android = "com.example.cat.android.disable_ads";
        // Clearing the static controller lets InitializePurchasing set up the store again.
        typeof(StoreManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        store.InitializePurchasing();
        // With isDifferent set, the Android id is the one registered, and approving it turns ads
        // off.
        UnityPurchasing.controller.ApprovePurchase("com.example.cat.android.disable_ads");
        Assert.Equal(1, Progress.Ads);
    }

    // ----- 19. Achievements -----

    [Fact]
    public void LocalAchievementsCountStepsAndShowTheAwardPopup()
    {
        PlayerPrefs.SetString("lang", "DE");
        // breaker_1 starts at 8; the tap raises it to 9 and starts breaker_4 at 1, with no popup
        // yet.
        PlayerPrefs.SetInt("breaker_1", 8);
        StartGame();
        PlayLevel(1, 1);
        Do("tap Ice");
        Assert.Equal(9, PlayerPrefs.GetInt("breaker_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("breaker_4"));
        Assert.False(Obj("AwardPanel").activeSelf);

        // The report raises it to 10 and opens the popup, in German from the saved language.
        SocialManager.instance.ReportAchievemnt("breaker_1");
        Assert.Equal(10, PlayerPrefs.GetInt("breaker_1"));
        Assert.True(Obj("AwardPanel").activeSelf);
        Assert.Equal("Erfolg freigeschaltet!", TextOf("AwardTitle"));
        Assert.Equal("Eisbrecher I", TextOf("AwardName"));
        // Once open it counts no further.
        SocialManager.instance.ReportAchievemnt("breaker_1");
        Assert.Equal(10, PlayerPrefs.GetInt("breaker_1"));

        // Without localisation the popup shows the plain English name.
        SocialManager.instance.isLocalised = false;
        Do("tap Elevator");
        Assert.Equal("Mechanic", TextOf("AwardName"));
        Assert.Equal(1, PlayerPrefs.GetInt("mechanic"));

        // The popup hides after 3 s of real time, even with the game frozen.
        Time.timeScale = 0;
        Do("wait 2.9");
        Assert.True(Obj("AwardPanel").activeSelf);
        Do("wait 0.2");
        Assert.False(Obj("AwardPanel").activeSelf);
    }

    [Fact]
    public void PlatformSignsInAndCompletesAOneStepAchievement()
    {
        StartGame();
        SocialManager social = SocialManager.instance;
        social.isLocal = false;
        // With the platform in use, the first click signs in and loads; the sign-in is saved in
        // the GameCenter pref.
        Do("click MainMenu BT_Achievements", "wait 0.2");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("[social] loaded", Log);
        Assert.Equal(1, PlayerPrefs.GetInt("GameCenter"));
        Do("click MainMenu BT_Achievements", "click MainMenu BT_Leaderboard");
        Assert.Contains("[social] achievements screen", Log);
        Assert.Contains("[social] leaderboard screen", Log);

        PlayLevel(1, 1);
        Do("tap Elevator");
        // The mechanic award goes to the platform at 100% and is not counted locally, and no popup
        // is shown.
        Assert.Contains("[social] achievement ach_mechanic at 100%", Log);
        IAchievement[] loaded = null;
        Social.LoadAchievements(a => loaded = a);
        IAchievement mechanic = loaded.Single(a => a.id == "ach_mechanic");
        Assert.Equal(100.0, mechanic.percentCompleted);
        Assert.True(mechanic.completed);
        Assert.Equal(0, PlayerPrefs.GetInt("mechanic"));
        Assert.False(Obj("AwardPanel").activeSelf);

        social.ReportScore(120);
        Assert.Contains("[social] score 120 on board ''", Log);
    }

    // ----- 20. Analytics -----

    [Fact]
    public void AnalyticsSessionStartsWithTheVersionAndLevelsAreSentToBoth()
    {
        StartGame();
        // Launch logs the app version and starts a session.
        Assert.Contains("[flurry] app version 1.0", Log);
        Assert.Contains("[flurry] session started", Log);
        PlayLevel(1, 1);
        // A level start is sent to both analytics services with its star count.
        Assert.Contains("[analytics] event Level_1_1 {stars=0}", Log);
        Assert.Contains("[flurry] event Level_1_1 {stars=0}", Log);

        AnalyticsManager.Send("shop", new Dictionary<string, object> { { "item", "unlock_3" }, { "price", 0.99 }, { "none", null } });
        // A null value prints as an empty string after "=".
        Assert.Contains("[analytics] event shop {item=unlock_3, price=0.99, none=}", Log);
        Assert.Contains("[flurry] event shop {item=unlock_3, price=0.99, none=}", Log);
    }

    // ----- 21. Local notifications -----

    [Fact]
    public void BackgroundSchedulesRemindersInSecondsAndComingBackCancelsThem()
    {
        StartGame();
        Do("pause");
        // Going to the background schedules three reminders: 4 h (14400 s), 1 day (86400 s) and 7
        // days (604800 s).
        Assert.Equal(new[] { 4 * 3600.0, 86400.0, 7 * 86400.0 }, NotificationManager.Scheduled.Select(n => n.Delay.TotalSeconds));
        Assert.Equal("The cat is hungry", NotificationManager.Scheduled[0].Title);
        Assert.Equal("Come back and feed the cat!", NotificationManager.Scheduled[0].Message);
        // A second pause replaces the reminders instead of adding more: still 3.
        Do("pause");
        Assert.Equal(3, NotificationManager.Scheduled.Count);
        // Coming back cancels them all.
        Do("resume");
        Assert.Empty(NotificationManager.Scheduled);

        // With localisation on, the pause schedules nothing.
        LocalNotificationManager.instance.useLocalisation = true;
        Do("pause");
        Assert.Empty(NotificationManager.Scheduled);
    }

    // ----- 22. Links -----

    [Fact]
    public void LinksOpenTheirPagesAndFireTheirEvents()
    {
        StartGame();
        LinksManager links = Get<LinksManager>("LinksManager");
        var events = new List<string>();
        links.onFacebookEvent.AddListener(() => events.Add("facebook"));
        links.onTwitterEvent.AddListener(() => events.Add("twitter"));
        links.onMoreGamesEvent.AddListener(() => events.Add("more"));

        Do("click MainMenu BT_Twitter", "click MainMenu BT_Site", "click MainMenu BT_Privacy",
            "click MainMenu BT_Play", "wait 1.5", "click StageMenu BT_Facebook", "click StageMenu BT_MoreGames");
        // Opens the store page directly.
        LinksManager.RateIt();

        Assert.Contains("[app] open https://twitter.example/example_studio", Log);
        Assert.Contains("[app] open http://examplestudio.example\n", Log.Replace("\r", ""));
        Assert.Contains("[app] open http://examplestudio.example/PrivacyPolicy.html", Log);
        Assert.Contains("[app] open https://facebook.example/examplestudio", Log);
        Assert.Contains("[app] open market://search?q=pub:Example%20Studio", Log);
        Assert.Contains("[app] open market://details?id=com.example.cat", Log);
        // Only the social and more-games links fire events, in click order; the site, privacy and
        // rate links fire none of these three.
        Assert.Equal(new[] { "twitter", "facebook", "more" }, events);
    }
}
