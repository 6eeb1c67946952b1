// The scenes as code: what each scene file would hold - its objects, their settings and their
// wiring. Sprites, clips and fonts are blank placeholders made by name. Every object has a unique,
// readable name, since commands name objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Holds only static builders. Register is the entry point, and it has to run before any level is
/// built, because BuildLevel reads Levels.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Eight stages. Registration, menu backgrounds, stage buttons, level menus and the food arrays
    /// are sized by it; BuildLevel and the MenuManager wiring read indexes 0 to 7, and
    /// starsForOpenStage holds eight values.
    /// </summary>
    public const int Stages = 8;
    /// <summary>
    /// With eight stages this registers 8 × 30 = 240 level scenes, Level_1_1 to Level_8_30.
    /// </summary>
    public const int LevelsPerStage = 30;

    /// <summary>Every clip the scripts play by name.</summary>
    static readonly string[] Music = { "music", "musicAmerica", "musicFrance", "musicEgypet", "musicJapan", "musicBrazil" };
    /// <summary>
    /// In Sound each effect becomes a half-second clip and each music name a one-minute clip.
    /// </summary>
    static readonly string[] Effects =
    {
        "button_1", "button_2", "ui_star", "elevator_click", "fan_on", "fan_off", "break_ice", "break_sand",
        "contact_alarmy_0", "contact_alarmy_1", "contact_alarmy_2", "contact_alarmy_3", "contact_electricity",
        "contact_ice", "contact_sand", "contact_stone", "contact_wood", "electricity_on", "electricity_off",
        "spike_on", "spike_off"
    };

    /// <summary>Achievement names as the scripts report them, their English names and steps.</summary>
    static readonly (string name, string english, int steps)[] Achievements =
    {
        ("mechanic", "Mechanic", 1), ("fly", "Flyer", 1), ("breaker_1", "Ice breaker I", 10),
        ("breaker_2", "Ice breaker II", 25), ("breaker_3", "Ice breaker III", 50), ("breaker_4", "Ice breaker IV", 100),
        ("slice", "Sliced", 1), ("dogged", "Dogged", 1), ("Dogged", "Dogged", 1), ("electricity", "Shocked", 1),
        ("pusher", "Pusher", 1), ("sand", "Sand digger", 1), ("pupil", "Good pupil", 1), ("stars_1", "50 stars", 1),
        ("stars_2", "100 stars", 1), ("stars_3", "150 stars", 1), ("usa", "America", 1), ("france", "France", 1),
        ("egypt", "Egypt", 1), ("japan", "Japan", 1), ("brazil", "Brazil", 1)
    };

    /// <summary>The levels file (timers), read once and kept across scene loads.</summary>
    public static ReadJson Levels { get; private set; }

    /// <summary>
    /// Makes the shared ReadJson once; the null check lets a second call keep the first. It then
    /// registers a builder for each scene name. The level builders receive only the level number,
    /// so Level_1_5 and Level_3_5 build the same layout with the same timer.
    /// </summary>
    public static void Register()
    {
        if (Levels == null)
        {
            Levels = new GameObject("Levels").AddComponent<ReadJson>();
            Object.DontDestroyOnLoad(Levels.gameObject);
        }
        Engine.RegisterScene("Preloader", BuildPreloader);
        Engine.RegisterScene("Menu", BuildMenu);
        for (int stage = 1; stage <= Stages; stage++)
            for (int level = 1; level <= LevelsPerStage; level++)
            {
                // A copy for each iteration: a for variable is shared by every lambda made in the
                // loop, so without it each builder would see 31, the value left after the loop.
                int l = level;
                Engine.RegisterScene("Level_" + stage + "_" + level, () => BuildLevel(l));
            }
        Engine.RegisterScene("Alarmy", BuildAlarmy);
    }

    // ----- helpers -----

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x and y are local to the parent: Stage3 at x
        // 20 sits 20 units along StageContent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        // Deactivation comes last, after the tag, so the object starts inactive but already named
        // and tagged.
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// An extension method, so construction can chain, as in Make(...).Add&lt;Text&gt;().
    /// </summary>
    static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

    static Text Text(GameObject parent, string name, string text = "")
    {
        Text t = Make(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A label whose text follows the language: Text + LocalisedText.</summary>
    static GameObject Label(GameObject parent, string name, string id)
    {
        GameObject go = Text(parent, name).gameObject;
        go.Add<LocalisedText>().ID = id;
        return go;
    }

    /// <summary>A UI button whose On Click list calls the given methods.</summary>
    static GameObject Button(GameObject parent, string name, params UnityAction[] onClick)
    {
        // Listeners are added in the order given: PauseRestartButton gets pauseMenu.Hide before
        // game.ads_Restart.
        GameObject go = Make(name, parent);
        Button button = go.Add<Button>();
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return go;
    }

    /// <summary>A prefab: an inactive object with an Animator, copied by Instantiate.</summary>
    static GameObject Prefab(string name, GameObject parent = null)
    {
        // Built inactive, so the template's own components do not start.
        GameObject go = Make(name, parent, active: false);
        go.Add<Animator>();
        return go;
    }

    static T Menu<T>(GameObject canvas, string name, bool active = false) where T : Menu
    {
        // The menu component is added while the object is still active, so any Awake it has runs
        // at once, before ani is assigned. The object is then deactivated unless active is true.
        GameObject go = Make(name, canvas);
        T menu = go.Add<T>();
        menu.ani = go.Add<Animator>();
        if (!active) go.SetActive(false);
        return menu;
    }

    static UnityEvent Event(params UnityAction[] calls)
    {
        // Calls are added in the order given; with no calls the event invokes nothing.
        UnityEvent e = new UnityEvent();
        foreach (UnityAction call in calls) e.AddListener(call);
        return e;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type = RigidbodyType2D.Dynamic)
    {
        Rigidbody2D rb = go.Add<Rigidbody2D>();
        rb.bodyType = type;
        return rb;
    }

    static T Collider<T>(GameObject go, bool trigger = false) where T : Collider2D
    {
        T c = go.Add<T>();
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>A solid piece: a body of that type and a collider of type T.</summary>
    static GameObject Piece<T>(string name, float x, float y, RigidbodyType2D type = RigidbodyType2D.Dynamic, string tag = null) where T : Collider2D
    {
        // Made at the root with no parent; the body is added before the collider.
        GameObject go = Make(name, x: x, y: y, tag: tag);
        Body(go, type);
        Collider<T>(go);
        return go;
    }

    /// <summary>An electric ball that sticks where it hits the character.</summary>
    static void ElectricBall(float x, float y)
    {
        // A dynamic body with a circle collider, tagged electricity.
        Piece<CircleCollider2D>("ElectricityBall", x, y, tag: "electricity").Add<ElectricityBall>();
    }

    /// <summary>Spikes that switch on and off every 2 s.</summary>
    static void Spikes(string name, float x, float y)
    {
        // Spikes have no Rigidbody2D and a solid collider rather than a trigger; the tag is spyke.
        GameObject go = Make(name, x: x, y: y, tag: "spyke");
        Collider<BoxCollider2D>(go);
        Spike spike = go.Add<Spike>();
        spike.ani = go.Add<Animator>();
        // Two entries, on for 2 and off for 2.
        spike.timers = new[]
        {
            new TimerElementMap.TimerElementEntry { timerType = TimerElementMap.TimerElementEntry.Type.On, time = 2 },
            new TimerElementMap.TimerElementEntry { timerType = TimerElementMap.TimerElementEntry.Type.Off, time = 2 }
        };
    }

    static Electricity_door.TimerElementMap.TimerElementEntry[] DoorTimers()
    {
        // The same on 2, off 2 pattern as Spikes, but in the door's own nested entry type; each
        // call returns a new array.
        return new[]
        {
            new Electricity_door.TimerElementMap.TimerElementEntry { timerType = Electricity_door.TimerElementMap.TimerElementEntry.Type.On, time = 2 },
            new Electricity_door.TimerElementMap.TimerElementEntry { timerType = Electricity_door.TimerElementMap.TimerElementEntry.Type.Off, time = 2 }
        };
    }

    /// <summary>
    /// The sound manager with its mixer groups and clips. Every scene that can run alone has one;
    /// it keeps itself across loads and a later copy removes itself.
    /// </summary>
    static SoundManager Sound()
    {
        // Each call makes its own mixer, so the five groups of one manager share a mixer, and a
        // later manager has another.
        AudioMixer mixer = new AudioMixer { name = "Mixer" };
        SoundManager sound = Make("SoundManager").Add<SoundManager>();
        sound.MusicAudioMixerGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
        sound.SoundsAudioMixerGroup = new AudioMixerGroup { name = "Sounds", audioMixer = mixer };
        sound.SoundFX1AudioMixerGroup = new AudioMixerGroup { name = "FX1", audioMixer = mixer };
        sound.SoundFX2AudioMixerGroup = new AudioMixerGroup { name = "FX2", audioMixer = mixer };
        sound.SoundFXUIAudioMixerGroup = new AudioMixerGroup { name = "UI", audioMixer = mixer };
        // Clips are made by name at 44100 Hz mono: music clips hold 44100 × 60 samples, one
        // minute, and effects 44100 / 2, half a second. Music comes first in the array, then
        // effects.
        sound.sounds = Music.Select(n => AudioClip.Create(n, 44100 * 60, 1, 44100, false))
            .Concat(Effects.Select(n => AudioClip.Create(n, 44100 / 2, 1, 44100, false))).ToArray();
        sound.playMusicOnStart = true;
        // Starts with the clip named music, the first entry of Music.
        sound.startMusic = "music";
        return sound;
    }

    static Universe LevelCamera(string name)
    {
        GameObject go = Make(name);
        // z = -10 puts the camera in front of the z = 0 plane where Make places everything.
        go.transform.position = new Vector3(0, 0, -10);
        go.Add<Camera>();
        Universe universe = go.Add<Universe>();
        universe.food1 = new Sprite { name = "food1" };
        universe.food2 = new Sprite { name = "food2" };
        universe.food3 = new Sprite { name = "food3" };
        universe.food4 = new Sprite { name = "food4" };
        universe.food5 = new Sprite { name = "food5" };
        universe.food6 = new Sprite { name = "food6" };
        universe.food7 = new Sprite { name = "food7" };
        universe.food8 = new Sprite { name = "food8" };
        return universe;
    }

    // ----- Preloader -----

    static void BuildPreloader()
    {
        // The sound manager reads the saved mutes here, before the menu's sound button shows them.
        Sound();
        Make("PreloaderCamera").Add<Camera>();
        Make("PreloaderLogo").Add<SpriteRenderer>().sprite = new Sprite { name = "logo" };
        GameObject go = Make("Preloader");
        go.Add<Animator>();
        // The preloader names Menu as the scene to load; Program.Start then waits for MenuManager,
        // which is built last in that scene.
        go.Add<Preloader>().sceneToLoad = "Menu";
    }

    // ----- Menu -----

    static void BuildMenu()
    {
        // Built first in the menu scene, because later wiring binds its methods ads_Next,
        // ads_Restart and ads_Exit.
        GameManager game = Make("GameManager").Add<GameManager>();
        game.version = "1.0";
        // Eight values rising by 30, from 0 to 210.
        game.starsForOpenStage = new[] { 0, 30, 60, 90, 120, 150, 180, 210 };

        Sound();

        LocalisationManager localisation = Make("LocalisationManager").Add<LocalisationManager>();
        localisation.defaultFont = new Font("MainFont");

        SocialManager social = Make("SocialManager").Add<SocialManager>();
        social.isLocal = true;
        social.isLocalised = true;
        // One entry per tuple, with each ID built as ach_ plus the name: ("breaker_2", "Ice
        // breaker II", 25) gives Name breaker_2, ID ach_breaker_2 and 25 steps. dogged and Dogged
        // are different names, so each gets its own ID.
        social.achievements = Achievements.Select(a => new AchievementMap.AchievementEntry
        {
            Name = a.name,
            localName = a.english,
            localised_Name = "ach_" + a.name,
            localImage = new Sprite { name = "ach_" + a.name },
            countOfSteps = a.steps,
            ID_android = "ach_" + a.name,
            ID_ios = "ach_" + a.name,
            ID_amazon = "ach_" + a.name
        }).ToArray();

        Make("AnalyticsManager").Add<AnalyticsManager>();

        LinksManager links = Make("LinksManager").Add<LinksManager>();
        links.idGame_android = "com.example.cat";
        // Three empty events, so invoking them calls nothing.
        links.onFacebookEvent = Event();
        links.onTwitterEvent = Event();
        links.onMoreGamesEvent = Event();

        LocalNotificationManager notifications = Make("LocalNotificationManager").Add<LocalNotificationManager>();
        // Three reminders, at 4 hours, 1 day and 1 week.
        notifications.notifications = new[]
        {
            new TimerMap.TimerEntry { time = 4, unit = TimerMap.TimerEntry.Unit.Hour, title = "The cat is hungry", descriptions = "Come back and feed the cat!" },
            new TimerMap.TimerEntry { time = 1, unit = TimerMap.TimerEntry.Unit.Day, title = "The cat misses you", descriptions = "New levels are waiting." },
            new TimerMap.TimerEntry { time = 1, unit = TimerMap.TimerEntry.Unit.Week, title = "Where are you?", descriptions = "The cat has not eaten for a week!" }
        };

        Make("MenuCamera").Add<Camera>();

        Background background = Make("Background").Add<Background>();
        // Background1 to Background8 are children of Background and go into its list in order, so
        // index 0 is Background1.
        for (int i = 1; i <= Stages; i++)
        {
            GameObject bg = Make("Background" + i, background.gameObject);
            bg.Add<SpriteRenderer>().sprite = new Sprite { name = "background" + i };
            background.backgrounds.Add(bg);
        }
        background.startBackground = 0;

        // The canvas is a plain object; the shutters, menus and award popup below are its
        // children.
        GameObject canvas = Make("MenuCanvas");

        // Shutter: starts hidden (alpha 0) but active, so that its Awake has run before Show.
        GameObject shutterObject = Make("Shutter", canvas);
        shutterObject.Add<CanvasGroup>();
        Shutter shutter = shutterObject.Add<Shutter>();
        // Hidden at start by its own setting rather than by deactivation.
        shutter.startStateIsHidden = true;
        shutter.bg = Make("ShutterBg", shutterObject).Add<Image>();
        shutter.logo = Text(shutterObject, "ShutterLogo").gameObject;
        shutter.textField = Text(shutterObject, "ShutterText").gameObject;

        // Half shutter: covers the menus while a purchase is asked or an ad plays.
        GameObject halfShutter = Make("HalfShutter", canvas, active: false);

        // Main menu: play, language, sound, links, version.
        MainMenu mainMenu = Menu<MainMenu>(canvas, "MainMenu", active: true);
        // MainMenu is the only menu built active.
        GameObject main = mainMenu.gameObject;
        Label(main, "PlayLabel", "play");
        Label(main, "AchievementsLabel", "award_title");
        // The language label carries a LocalisationButton instead of a LocalisedText.
        Text(main, "LanguageLabel").gameObject.Add<LocalisationButton>();
        GameObject soundButton = Make("SoundButton", main);
        soundButton.Add<Button>();
        SoundButton sound = soundButton.Add<SoundButton>();
        // Of the three icons, only the music one starts active.
        sound.iconMusic = Make("SoundIconMusic", soundButton);
        sound.iconSound = Make("SoundIconSound", soundButton, active: false);
        sound.iconMute = Make("SoundIconMute", soundButton, active: false);
        Text(main, "VersionText").gameObject.Add<VersionText>();

        // Stage menu: a swipe list of eight stage buttons.
        StageMenu stageMenu = Menu<StageMenu>(canvas, "StageMenu");
        GameObject stages = stageMenu.gameObject;
        // The swipe moves StageContent, and each stage button also holds this SwipeMenu.
        SwipeMenu swipe = stages.Add<SwipeMenu>();
        GameObject content = Make("StageContent", stages);
        swipe.content = content.transform;
        stageMenu.ads = Make("NoAdsButton", stages);
        stageMenu.ads.Add<Button>();
        Label(stages, "StagesTitle", "stages");
        Label(stages, "StageBackLabel", "back");
        for (int i = 1; i <= Stages; i++)
        {
            // Stage buttons sit 10 units apart along StageContent: Stage1 at 0, Stage8 at 70.
            GameObject go = Make("Stage" + i, content, x: (i - 1) * 10);
            go.Add<Button>();
            StageButton button = go.Add<StageButton>();
            button.locker = Make("Stage" + i + "_Locker", go);
            button.cat = Make("Stage" + i + "_Cat", go);
            // Copied for the lambda, since i is shared across iterations; without the copy every
            // shop button would pass 9.
            int stage = i;
            button.buttonShop = Button(go, "Stage" + i + "_Shop", () => button.BT_Shop(stage));
            // No shop button for stage 1; stages 2 to 8 match the unlock_2 to unlock_8 products in
            // the store.
            button.buttonShop.SetActive(i > 1);
            button.countOfStars = Text(go, "Stage" + i + "_Stars");
            button.swipeMenu = swipe;
        }

        // Level menus, one a stage.
        LevelMenu[] levelMenus = new LevelMenu[Stages];
        // levelMenus[i - 1] holds stage i's menu, which MenuManager later takes as level1Menu to
        // level8Menu.
        for (int i = 1; i <= Stages; i++)
        {
            LevelMenu menu = levelMenus[i - 1] = Menu<LevelMenu>(canvas, "Level" + i + "Menu");
            menu.stage = i;
            Label(menu.gameObject, "Level" + i + "Title", "levels");
            Label(menu.gameObject, "Level" + i + "Back", "back");
        }

        // In-level overlay: coffee slot, countdown, pause and skip buttons.
        GameMenu gameMenu = Menu<GameMenu>(canvas, "GameMenu");
        gameMenu.gameObject.Add<CanvasGroup>();
        // The coffee slot and the timer panel each get their own Animator; the countdown text is a
        // child of the panel.
        gameMenu.item = Make("CoffeeSlot", gameMenu.gameObject);
        gameMenu.item.Add<Animator>();
        gameMenu.timer = Make("TimerPanel", gameMenu.gameObject);
        gameMenu.timer.Add<Animator>();
        gameMenu.timerText = Text(gameMenu.timer, "TimerText");

        // The pause menu is a plain Menu, with no subclass.
        Menu pauseMenu = Menu<Menu>(canvas, "PauseMenu");
        SkipMenu skipMenu = Menu<SkipMenu>(canvas, "SkipMenu");
        // Buttons are bound straight to the menus' Show and Hide, so the menus have to exist
        // before these lines.
        Button(gameMenu.gameObject, "PauseButton", pauseMenu.Show);
        Button(gameMenu.gameObject, "SkipButton", skipMenu.Show);
        Button(pauseMenu.gameObject, "ResumeButton", pauseMenu.Hide);
        // Restart and exit each hide the pause menu first, then call the GameManager method; the
        // label is a child of the button.
        Label(Button(pauseMenu.gameObject, "PauseRestartButton", pauseMenu.Hide, game.ads_Restart), "PauseRestartLabel", "restart");
        Label(Button(pauseMenu.gameObject, "PauseExitButton", pauseMenu.Hide, game.ads_Exit), "PauseExitLabel", "menu");
        Label(skipMenu.gameObject, "SkipTitle", "skip_title");
        Label(skipMenu.gameObject, "SkipOkLabel", "ok");
        Label(skipMenu.gameObject, "SkipCloseLabel", "close");

        // Win screen.
        WinMenu winMenu = Menu<WinMenu>(canvas, "WinMenu");
        GameObject win = winMenu.gameObject;
        winMenu.congratulationText = Text(win, "WinText");
        // Starts inactive inside the win menu.
        winMenu.oneMoreStarMenu = Make("OneMoreStarMenu", win, active: false);
        Label(winMenu.oneMoreStarMenu, "OneMoreStarLabel", "one_more_star");
        GameObject confetti = Make("Confetti", win);
        winMenu.confetti = confetti.Add<ParticleSystem>();
        // Confetti carries UnscaledTimeParticle alongside its ParticleSystem.
        confetti.Add<UnscaledTimeParticle>();
        winMenu.burst_fx = Prefab("StarBurst", win);
        // Three stars, at x -2, 0 and 2.
        winMenu.star1 = Make("Star1", win, x: -2).Add<Animator>();
        winMenu.star2 = Make("Star2", win, x: 0).Add<Animator>();
        winMenu.star3 = Make("Star3", win, x: 2).Add<Animator>();
        Label(win, "WinNextLabel", "next");
        Label(win, "WinRestartLabel", "restart");
        Label(win, "WinMenuLabel", "menu");

        RateMenu rateMenu = Menu<RateMenu>(canvas, "RateMenu");
        Label(rateMenu.gameObject, "RateTitle", "rate_title");
        Label(rateMenu.gameObject, "RateLabel", "rate");
        Label(rateMenu.gameObject, "RateLaterLabel", "later");

        DebugMenu debugMenu = Menu<DebugMenu>(canvas, "DebugMenu");
        debugMenu.fps = Text(debugMenu.gameObject, "FPS", "60 fps").gameObject;
        // The FPS text starts hidden. The debug button below reads game.debugMode once, right
        // after GameManager was added, so whether it shows is fixed when the menu is built.
        debugMenu.fps.SetActive(false);
        // Offered only in a debug build: open-all opens the paid stages.
        Button(main, "DebugButton", debugMenu.Show).SetActive(game.debugMode);
        Button(debugMenu.gameObject, "DebugCloseButton", debugMenu.Hide);

        // Award popup: the object stays active, its panel shows and hides.
        AwardGUI award = Make("AwardGUI", canvas).Add<AwardGUI>();
        award.panel = Make("AwardPanel", award.gameObject, active: false);
        award.titleText = Text(award.panel, "AwardTitle");
        award.nameText = Text(award.panel, "AwardName");
        award.image = Make("AwardImage", award.panel).Add<Image>();

        // Ads: rewarded gifts, each followed by fetching the next video, and the actions after an interstitial.
        AdsManager ads = Make("AdsManager").Add<AdsManager>();
        // Two rewards: star calls winMenu.GetOneMoreStar and skip calls game.ads_Next, both
        // followed by ads.CacheRewarded; a failed reward calls only CacheRewarded.
        ads.rewardedItem = new[]
        {
            new AdsGiftMap.AdsGiftEntry { Name = "star", giftEvent = Event(winMenu.GetOneMoreStar, ads.CacheRewarded), badGiftEvent = Event(ads.CacheRewarded) },
            new AdsGiftMap.AdsGiftEntry { Name = "skip", giftEvent = Event(game.ads_Next, ads.CacheRewarded), badGiftEvent = Event(ads.CacheRewarded) }
        };
        // Each of these events calls one GameManager method; noVideoAds is empty.
        ads.next = Event(game.ads_Next);
        ads.restart = Event(game.ads_Restart);
        ads.exit = Event(game.ads_Exit);
        ads.noVideoAds = Event();
        // The half shutter is switched only through these two events and the store's pair below.
        ads.showHalfShutter = Event(() => halfShutter.SetActive(true));
        ads.hideHalfShutter = Event(() => halfShutter.SetActive(false));

        // Store: no ads, and the stages 2 to 8 for sale.
        StoreManager store = Make("StoreManager").Add<StoreManager>();
        // One no-ads product, then unlock_2 to unlock_8 added in the loop, eight products in all.
        // Buying no-ads sets Progress.Ads to 1.
        List<StoreMap.StoreEntry> purchases = new List<StoreMap.StoreEntry>
        {
            new StoreMap.StoreEntry { name = "disable_ads", id = "com.example.cat.disable_ads", type = ProductType.NonConsumable, price = 1.99f, purchaseEvent = Event(() => Progress.Ads = 1) }
        };
        for (int i = 2; i <= Stages; i++)
        {
            // Copied for the closure; with i shared, every unlock would pass 9 to
            // Progress.SetTale.
            int stage = i;
            purchases.Add(new StoreMap.StoreEntry { name = "unlock_" + i, id = "com.example.cat.unlock_" + i, type = ProductType.NonConsumable, price = 0.99f, purchaseEvent = Event(() => Progress.SetTale(stage)) });
        }
        store.purchases = purchases.ToArray();
        store.showHalfShutter = Event(() => halfShutter.SetActive(true));
        store.hideHalfShutter = Event(() => halfShutter.SetActive(false));

        // Built last, once every menu it points to exists; Program.Start polls for this object's
        // name to know that the menu scene is in.
        MenuManager manager = Make("MenuManager").Add<MenuManager>();
        manager.shutter = shutter;
        manager.mainMenu = mainMenu;
        manager.stageMenu = stageMenu;
        manager.level1Menu = levelMenus[0];
        manager.level2Menu = levelMenus[1];
        manager.level3Menu = levelMenus[2];
        manager.level4Menu = levelMenus[3];
        manager.level5Menu = levelMenus[4];
        manager.level6Menu = levelMenus[5];
        manager.level7Menu = levelMenus[6];
        manager.level8Menu = levelMenus[7];
        manager.gameMenu = gameMenu;
        manager.pauseMenu = pauseMenu;
        manager.winMenu = winMenu;
        manager.rateMenu = rateMenu;
        manager.awardGUI = award;
    }

    // ----- Level_<stage>_<level>: one layout for every level -----

    static void BuildLevel(int level)
    {
        // Universe first: LevelTimer and FoodImages read Universe.instance in their Awake.
        LevelCamera("LevelCamera");
        Sound();

        // The timer object sits at y 4, with its text mesh as a child.
        GameObject timerObject = Make("LevelTimer", y: 4);
        timerObject.Add<Animator>();
        Make("LevelTimerText", timerObject).Add<TextMesh>();
        // Levels has to exist already, so Register runs before any level is built. The timer is
        // looked up by level number only and goes through ToString and int.Parse, so 30 and "30"
        // both give 30, while a non-integer such as 30.5 throws FormatException.
        timerObject.Add<LevelTimer>().timer = int.Parse(Levels.GetValue(level, "timer").ToString());

        // Cat and food before the pieces; the cat's intro ends by allowing taps.
        GameObject cat = Make("Cat", y: -3);
        cat.Add<Animator>();
        // The cat has a trigger collider and no body.
        Collider<CircleCollider2D>(cat, trigger: true);
        cat.Add<Cat>();
        // ClipEvent sends CanTap to the cat's scripts one second after it starts.
        ClipEvent intro = cat.Add<ClipEvent>();
        intro.method = "CanTap";
        intro.time = 1f;

        // Food is a dynamic circle tagged food, with the three checkers alongside Food.
        GameObject food = Piece<CircleCollider2D>("Food", 0, 3, tag: "food");
        food.Add<Animator>();
        Food f = food.Add<Food>();
        food.Add<JumperChecker>();
        food.Add<PusherChecker>();
        food.Add<ElevatorChecker>();
        // Eight inactive FX templates and eight food sprite objects, all children of Food. Index 0
        // is FX1 and world 1, and the sixteen fields below take them in order.
        GameObject[] fx = Enumerable.Range(1, Stages).Select(i => Prefab("Food_FX" + i, food)).ToArray();
        GameObject[] world = Enumerable.Range(1, Stages).Select(i =>
        {
            GameObject w = Make("Food_World" + i, food);
            w.Add<SpriteRenderer>().sprite = new Sprite { name = "food" + i };
            return w;
        }).ToArray();
        f.FX_1 = fx[0]; f.FX_2 = fx[1]; f.FX_3 = fx[2]; f.FX_4 = fx[3];
        f.FX_5 = fx[4]; f.FX_6 = fx[5]; f.FX_7 = fx[6]; f.FX_8 = fx[7];
        f.foodWorld_1 = world[0]; f.foodWorld_2 = world[1]; f.foodWorld_3 = world[2]; f.foodWorld_4 = world[3];
        f.foodWorld_5 = world[4]; f.foodWorld_6 = world[5]; f.foodWorld_7 = world[6]; f.foodWorld_8 = world[7];

        // Coffee is a trigger with no body.
        GameObject coffee = Make("Coffee", x: 2, y: 1, tag: "coffee");
        coffee.Add<Animator>();
        Collider<CircleCollider2D>(coffee, trigger: true);
        coffee.Add<Coffee>();

        GameObject image = Make("FoodImage", x: -4, y: 4);
        image.Add<SpriteRenderer>();
        image.Add<FoodImages>();

        // Two trigger zones at x -3 and 3, tagged leftTrigger and rightTrigger.
        Collider<BoxCollider2D>(Make("LeftTrigger", x: -3, y: -2, tag: "leftTrigger"), trigger: true);
        Collider<BoxCollider2D>(Make("RightTrigger", x: 3, y: -2, tag: "rightTrigger"), trigger: true);

        // Tappable pieces.
        GameObject ice = Piece<BoxCollider2D>("Ice", 0, 1, RigidbodyType2D.Static);
        // Ice and Sand are static; their burst templates are inactive root objects.
        ice.Add<Ice>().burst_fx = Prefab("IceBurst");

        GameObject sand = Piece<BoxCollider2D>("Sand", -2, 1, RigidbodyType2D.Static);
        sand.Add<Sand>().burst_fx = Prefab("SandBurst");

        // Wood is dynamic, unlike Ice and Sand.
        GameObject wood = Piece<BoxCollider2D>("Wood", 2, -1);
        wood.Add<Wood>();

        GameObject elevator = Piece<BoxCollider2D>("Elevator", -2, -1, RigidbodyType2D.Kinematic);
        // The elevator and the fan each take the Animator added to the same object.
        elevator.Add<Elevator>().ani = elevator.Add<Animator>();

        GameObject fan = Piece<BoxCollider2D>("Fan", -4, 0, RigidbodyType2D.Static);
        fan.Add<Fan>().ani = fan.Add<Animator>();

        // Pusher and jumper face up (rotation 0).
        GameObject pusher = Piece<BoxCollider2D>("Pusher", 4, 0, RigidbodyType2D.Kinematic);
        pusher.Add<Animator>();
        pusher.Add<Pusher>();

        // Mechanisms.
        GameObject jumper = Piece<BoxCollider2D>("Jumper", 0, -1, RigidbodyType2D.Static, "jumper");
        jumper.Add<Animator>();
        jumper.Add<Jumper>();

        Spikes("Spike", 5, -4);

        // The door has no body, starts with isEnabled set and gets a new on/off timer array.
        GameObject door = Make("ElectricityDoor", x: -5, y: -4, tag: "electricity");
        Collider<BoxCollider2D>(door);
        Electricity_door d = door.Add<Electricity_door>();
        d.ani = door.Add<Animator>();
        d.isEnabled = true;
        d.timers = DoorTimers();

        ElectricBall(-5, 2);

        // The platform is kinematic. Its two points are separate root objects at (1, -2) and (1,
        // 0), so moving the platform leaves them in place. It has speed 2 and delayInPoint 1.
        GameObject platform = Piece<BoxCollider2D>("Platform", -1, -2, RigidbodyType2D.Kinematic);
        MoveObjectByPoints move = platform.Add<MoveObjectByPoints>();
        move.points = new List<GameObject> { Make("PlatformPoint1", x: 1, y: -2), Make("PlatformPoint2", x: 1, y: 0) };
        move.speed = 2;
        move.delayInPoint = 1;

        // The door first, so the button's Awake finds it.
        GameObject redDoor = Make("RedDoor", x: 3, y: 2);
        redDoor.Add<Animator>();
        Collider<BoxCollider2D>(redDoor);
        // Door and button both use DeviceColor.Red; the button is a trigger and the door solid.
        redDoor.Add<DoorPhysic>().colour = ButtonPhysic.DeviceColor.Red;
        GameObject redButton = Make("RedButton", x: 3, y: -3);
        redButton.Add<Animator>();
        Collider<BoxCollider2D>(redButton, trigger: true);
        redButton.Add<ButtonPhysic>().colour = ButtonPhysic.DeviceColor.Red;

        // The name is lower case, so commands have to type stone. StoneDust is an inactive root
        // template.
        Piece<CircleCollider2D>("stone", 1, 2).Add<DynamicCollision>().fx = Prefab("StoneDust");

        // Tutorial: sprites that fade after the first tap, a hint and a hand.
        Tutorial tutorial = Make("Tutorial").Add<Tutorial>();
        for (int i = 1; i <= 2; i++)
        {
            GameObject sprite = Make("TutorialSprite" + i, tutorial.gameObject);
            sprite.Add<SpriteRenderer>().sprite = new Sprite { name = "tutorial" + i };
            // Two sprites, children of Tutorial, added to its list in order.
            tutorial.sprites.Add(sprite);
        }
        GameObject hint = Make("TutorialHint", y: 1);
        hint.Add<Animator>();
        // The checker is a trigger at the hint's height; it holds the hint as its tutorial, with
        // tutorialQue 0.
        GameObject checker = Make("TutorialChecker", y: 1);
        Collider<BoxCollider2D>(checker, trigger: true);
        TutorialChecker check = checker.Add<TutorialChecker>();
        check.tutorial = hint;
        check.tutorialQue = 0;
        // The hand is a child of the hint and the goal a child of the hand, so both move and
        // deactivate with the hint.
        GameObject handObject = Make("TutorialHand", hint);
        TutorialHand hand = handObject.Add<TutorialHand>();
        hand.animator = handObject.Add<Animator>();
        hand.goal = Make("TutorialGoal", handObject);
    }

    // ----- Alarmy: the character that must reach the monster -----

    static void BuildAlarmy()
    {
        // The same camera and sound setup as a level, under other names.
        LevelCamera("AlarmyCamera");
        Sound();

        // Alarmy is a dynamic circle tagged alarmy.
        GameObject alarmy = Piece<CircleCollider2D>("Alarmy", 0, 3, tag: "alarmy");
        alarmy.Add<Animator>();
        Alarmy a = alarmy.Add<Alarmy>();
        // The pop effect starts inactive, so its three dynamic parts, at x -1, 0 and 1, do not
        // simulate until it is activated.
        a.FX = Make("AlarmyPop", alarmy, active: false);
        AlarmyPop pop = a.FX.Add<AlarmyPop>();
        for (int i = 1; i <= 3; i++)
            pop.parts.Add(Body(Make("AlarmyPart" + i, a.FX, x: i - 2)));
        a.alarmy_fx = Make("AlarmyImpact", alarmy);
        a.alarmy_fx.Add<Animator>();
        a.alarmy_fx.Add<AlarmyFX>();

        // The monster is a trigger with no body, tagged monster.
        GameObject monster = Make("Monster", x: 3, y: -3, tag: "monster");
        monster.Add<Animator>();
        Collider<CircleCollider2D>(monster, trigger: true);
        monster.Add<Monster>();

        // The floor is a solid collider with no body.
        Collider<BoxCollider2D>(Make("Floor", y: -4));

        Spikes("Spikes", -3, -4);

        // An electric piece with no body, tagged electricity.
        GameObject electric = Make("ElectricPiece", x: -5, y: 0, tag: "electricity");
        electric.Add<Animator>();
        Collider<BoxCollider2D>(electric);

        ElectricBall(0, 0);
    }
}

/// <summary>
/// An animation clip's event: the engine calls the method on this object's scripts when the clip,
/// started with the object, reaches time seconds.
/// </summary>
public class ClipEvent : MonoBehaviour
{
    /// <summary>
    /// The name of the method sent, and the delay in seconds.
    /// </summary>
    public string method;
    public float time;

    /// <summary>
    /// Start runs as a coroutine. WaitForSeconds counts scaled time, so while Time.timeScale is 0
    /// the message waits. SendMessage reaches every script on this object, and with the default
    /// options a method that no script has logs an error.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(time);
        gameObject.SendMessage(method);
    }
}
