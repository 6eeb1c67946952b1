/*
 * Drives the game end to end through the typed commands of GameTest and then checks objects,
 * animator states and the printed log. Each test starts either from the menu, through StartGame
 * with no scene, or from one scene run alone, such as Level_1_1 or Alarmy. It then acts by tap,
 * hit, enter, leave, part, click, key, load and wait, and asserts on the Animator integer "state",
 * on whether objects are active and on "[sound] play" lines in Log. The base constructor resets
 * the engine, progress and time scale, so no test sees another's state. Within a test the order of
 * commands matters, because each wait advances scaled time and timers run against it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the Animator integer "state", which the tests treat as the visible step of each piece.
    /// For example, the food shows -2 after spikes and -1 after electricity.
    /// </summary>
    static int State(string name) { return Get<Animator>(name).GetInteger("state"); }

    /// <summary>
    /// The Animator's text is searched for "played &lt;clip&gt;" to tell which animation ran.
    /// </summary>
    static string Played(string name) { return Get<Animator>(name).ToString(); }

    /// <summary>
    /// Counts the occurrences by how much the text shrinks when they are removed. A log holding
    /// "contact_alarmy" three times loses 3 × 14 = 42 characters, and 42 / 14 gives 3.
    /// </summary>
    static int Count(string text, string part) { return (text.Length - text.Replace(part, "").Length) / part.Length; }

    // The intro as Program.Start plays it, step by step.
    [Fact]
    public void PreloaderHoldsTimeUntilTheMenuIsLoadedThenUnloadsItself()
    {
        // Builds the intro by hand instead of calling StartGame, so that each step can be checked
        // between frames.
        Scenes.Register();
        SceneManager.LoadScene("Preloader");
        // Scene loads wait for the end of the frame, so the preloader exists only after this call.
        Engine.Frame();
        GameObject preloader = Obj("Preloader");

        // Load stops time at once. The menu scene must still be missing while timeScale is 0.
        Engine.Send(preloader, "Load");
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Obj("MenuManager"));

        // Half a second later the menu manager and the main menu are up and time runs again at
        // scale 1.
        Engine.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Obj("MenuManager"));
        Assert.True(Obj("MainMenu").activeSelf);

        // The message is sent by this exact name. After the next frame the preloader is gone,
        // while the menu manager loaded through it stays.
        Engine.Send(preloader, "Desrtoy");
        Engine.Frame();
        Assert.Null(Obj("Preloader"));
        Assert.NotNull(Obj("MenuManager"));
    }

    [Fact]
    public void PlayingALevelBreaksAndSwitchesPiecesCountsDownAndWinsWhenTheFoodReachesTheCat()
    {
        StartGame();
        PlayLevel(1, 1);
        Assert.True(Obj("GameMenu").activeSelf);
        Assert.True(Obj("CoffeeSlot").activeSelf);
        // Level 1-1 starts its countdown at 16 seconds.
        Assert.Equal("16", Get<Text>("TimerText").text);

        // Ice and Sand break on a tap and leave burst clones, and the elevator and fan switch
        // state. The pusher launches the food only because the hit before the tap has put the food
        // in contact with it.
        Do("tap Ice", "tap Sand", "tap Elevator", "tap Fan", "hit Food Pusher", "tap Pusher");
        Assert.False(Obj("Ice").activeSelf);
        Assert.False(Obj("Sand").activeSelf);
        Assert.NotNull(Obj("IceBurst(Clone)"));
        Assert.NotNull(Obj("SandBurst(Clone)"));
        foreach (string clip in new[] { "break_ice", "break_sand", "elevator_click", "fan_off" })
            Assert.Contains("[sound] play " + clip, Log);
        Assert.Equal(1, State("Elevator"));
        Assert.Equal(0, State("Fan"));
        Assert.Equal(1, State("Pusher"));
        // A launched food moves upward at more than 100 units per second.
        Assert.True(Get<Rigidbody2D>("Food").velocity.y > 100);

        Do("wait 2");
        // Two seconds of play take the counter from 16 to 14.
        Assert.Equal("14", Get<Text>("TimerText").text);

        // After the food enters the coffee, Collect on the coffee sets both the coffee and its
        // slot in the game menu to state 1.
        Do("enter Food Coffee", "click Coffee Collect");
        Assert.Equal(1, State("Coffee"));
        Assert.Equal(1, State("CoffeeSlot"));

        Do("enter Food Cat");
        // Reaching the cat plays win_1 and hides the food. The win menu appears only after Win on
        // the cat and a further tenth of a second.
        Assert.Contains("played win_1", Played("Cat"));
        Assert.False(Obj("Food").activeSelf);
        Assert.False(Obj("WinMenu").activeSelf);
        Do("click Cat Win", "wait 0.1");
        Assert.True(Obj("WinMenu").activeSelf);
    }

    [Fact]
    public void SpikesOrElectricityMakeTheCatCryAndTheLossReloadsTheLevel()
    {
        StartGame();
        PlayLevel(1, 1);
        GameObject food = Obj("Food");

        // Once the food is lost, taps are refused, so the ice that was tapped stays active.
        Do("hit Food Spike", "tap Ice");
        Assert.Contains("played sad", Played("Cat"));
        Assert.Equal(-2, State("Food"));
        Assert.True(Obj("Ice").activeSelf);

        // Lose on the food reloads the level within two seconds. The reload brings a new, active
        // Food and a cat that has not cried.
        Do("click Food Lose", "wait 2");
        GameObject fresh = Obj("Food");
        Assert.NotSame(food, fresh);
        Assert.True(fresh.activeSelf);
        Assert.DoesNotContain("played sad", Played("Cat"));

        Do("enter Food ElectricityDoor");
        Assert.Contains("played sad", Played("Cat"));
        Assert.Equal(-1, State("Food"));
        Assert.Contains("[sound] play contact_electricity", Log);
        Do("click Food Lose", "wait 2");
        // The reload keeps the game menu up.
        Assert.NotSame(fresh, Obj("Food"));
        Assert.True(Obj("GameMenu").activeSelf);
    }

    [Fact]
    public void ALevelRunAloneCountsDownOnItsOwnTextAndRestartsByKeyOrLoss()
    {
        // Run without the menu, the level shows its time on a TextMesh inside the level rather
        // than on the menu's Text.
        StartGame("Level_1_1");
        TextMesh text = Get<TextMesh>("LevelTimerText");
        Assert.Equal("16", text.text);

        // At 13.1 seconds the counter reads 3 (16 - 13) and the timer animator is at 4. It then
        // falls to 3 and 2 with each further second, and holds 1 once the text reads 0.
        Do("tap Ice", "wait 13.1");
        Assert.False(Obj("Ice").activeSelf);
        Assert.Equal("3", text.text);
        Assert.Equal(4, State("LevelTimer"));
        Do("wait 1");
        Assert.Equal(3, State("LevelTimer"));
        Do("wait 1");
        Assert.Equal(2, State("LevelTimer"));
        Do("wait 2");
        Assert.Equal("0", text.text);
        Assert.Equal(1, State("LevelTimer"));

        GameObject food = Obj("Food");
        // R restarts at once: a new Food and an unbroken Ice are there with no wait.
        Do("key R");
        Assert.NotSame(food, Obj("Food"));
        Assert.True(Obj("Ice").activeSelf);

        food = Obj("Food");
        // A loss by spikes reloads as well, and the counter is back at 16.
        Do("wait 0.1", "tap Ice", "hit Food Spike", "click Food Lose", "wait 0.1");
        Assert.NotSame(food, Obj("Food"));
        Assert.True(Obj("Ice").activeSelf);
        Assert.Equal("16", Get<TextMesh>("LevelTimerText").text);
    }

    [Fact]
    public void MechanismsMoveTheBodiesThatTouchThem()
    {
        StartGame("Level_1_1");
        Rigidbody2D food = Get<Rigidbody2D>("Food");

        // While touching it, the elevator drives a body at 3 units per second, toward -x before a
        // tap and toward +x after one.
        Do("hit Food Elevator", "wait 0.1");
        Assert.Equal(new Vector2(-3, 0), food.velocity);
        Do("tap Elevator", "wait 0.1");
        Assert.Equal(new Vector2(3, 0), food.velocity);
        // Once the body has parted, the elevator no longer sets its velocity, so a velocity zeroed
        // by hand stays zero.
        Do("part Food Elevator");
        food.velocity = Vector2.zero;
        Do("wait 0.1");
        Assert.Equal(Vector2.zero, food.velocity);

        // The jumper throws along its own up direction. At rotation 0 that gives (0, 110), and
        // turned to -90 degrees the same speed goes along +x.
        Do("hit Food Jumper", "wait 0.05");
        Assert.Equal(1, State("Jumper"));
        Assert.Equal(new Vector2(0, 110), food.velocity);
        Do("part Food Jumper", "wait 0.2");
        Get<Rigidbody2D>("Jumper").rotation = -90;
        Do("hit Food Jumper", "wait 0.05", "part Food Jumper");
        Assert.Equal(new Vector2(110, 0), food.velocity);

        // Turned 90 degrees, the pusher sends the body toward -x at 110. A further tap then leaves
        // the zeroed velocity alone.
        Get<Rigidbody2D>("Pusher").rotation = 90;
        Do("hit Food Pusher", "tap Pusher");
        Assert.Equal(new Vector2(-110, 0), food.velocity);
        food.velocity = Vector2.zero;
        Do("tap Pusher");
        Assert.Equal(Vector2.zero, food.velocity);
        // A body that cannot be pushed stays put.
        Do("hit stone Pusher", "tap Pusher");
        Assert.DoesNotContain("exception", Log);

        // The plate holds its doors open while anything at all presses it.
        Do("enter Food RedButton", "enter stone RedButton", "wait 0.05");
        Assert.Equal(1, State("RedDoor"));
        Do("leave Food RedButton", "wait 0.05");
        Assert.Equal(1, State("RedDoor"));
        Do("leave stone RedButton", "wait 0.05");
        Assert.Equal(0, State("RedDoor"));

        // Contact sounds depend on the hit's speed. At 1, wood and ice play nothing. At 3, wood
        // and ice sound, and stone at 5 sounds and also leaves a dust puff.
        Do("hit Wood Platform 1", "hit Ice Platform 1");
        Assert.DoesNotContain("contact_wood", Log);
        Assert.DoesNotContain("contact_ice", Log);
        Do("hit Wood Platform 3", "hit Ice Platform 3", "hit stone Platform 5");
        Assert.Contains("[sound] play contact_wood", Log);
        Assert.Contains("[sound] play contact_ice", Log);
        Assert.Contains("[sound] play contact_stone", Log);
        Assert.NotNull(Obj("StoneDust(Clone)"));

        // The electric ball stays dynamic after hitting the food but becomes static on hitting
        // Alarmy, once the Alarmy scene is loaded.
        Do("hit ElectricityBall Food");
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>("ElectricityBall").bodyType);
        Do("load Alarmy", "hit ElectricityBall Alarmy");
        Assert.Equal(RigidbodyType2D.Static, Get<Rigidbody2D>("ElectricityBall").bodyType);
    }

    [Fact]
    public void SpikesDoorsAndPlatformFollowTheirTimersAndTheDoorAndPlatformStopWithTheTaps()
    {
        StartGame("Level_1_1");
        Transform platform = Obj("Platform").transform;
        // At 1 second the spike and the door are on and the platform is near (1, -2). At 3 seconds
        // both are off, their off sounds have played and the platform is near (1, 0). At 5.5
        // seconds both are on again, with the platform near (-1, -2).
        Do("wait 1");
        Assert.Equal(1, State("Spike"));
        Assert.Equal(1, State("ElectricityDoor"));
        Assert.True((platform.position - new Vector3(1, -2, 0)).magnitude < 0.15f);

        Do("wait 2");
        Assert.Equal(0, State("Spike"));
        Assert.Equal(0, State("ElectricityDoor"));
        Assert.Contains("[sound] play spike_off", Log);
        Assert.Contains("[sound] play electricity_off", Log);
        Assert.True((platform.position - new Vector3(1, 0, 0)).magnitude < 0.15f);

        Do("wait 2.5");
        Assert.Equal(1, State("Spike"));
        Assert.Equal(1, State("ElectricityDoor"));
        Assert.True((platform.position - new Vector3(-1, -2, 0)).magnitude < 0.15f);

        // Once the food is lost no tap is allowed: the spikes go on, the door and platform stop.
        Do("wait 0.5", "hit Food Spike");
        // Two seconds after this point the spike has gone off on its own timer. The door is still
        // at 1, and the platform has not moved from here.
        Vector3 stopped = platform.position;
        Do("wait 2");
        Assert.Equal(0, State("Spike"));
        Assert.Equal(1, State("ElectricityDoor"));
        Assert.Equal(stopped, platform.position);
    }

    // The dust puff's size follows the hit's squared speed in bands.
    [Fact]
    public void DustPuffScalesByTheSpeedOfTheHit()
    {
        StartGame("Level_1_1");
        // The prefab's own x scale is the base that every puff's scale multiplies.
        float prefab = Obj("StoneDust").transform.localScale.x;
        // Each pair holds a hit speed and its expected factor. Squared, 3.5, 4.2, 5 and 6 give
        // 12.25, 17.64, 25 and 36, which fall in four bands with factors 0.6, 0.7, 0.8 and 1. The
        // same factor is the volume of the stone sound on FX1.
        foreach (var (speed, scale) in new[] { (3.5f, 0.6f), (4.2f, 0.7f), (5f, 0.8f), (6f, 1f) })
        {
            Do("hit stone Platform " + speed.ToString(CultureInfo.InvariantCulture));
            // Objects lists in creation order, so the last clone is the puff from this hit.
            GameObject puff = Engine.Objects.Last(o => o.name == "StoneDust(Clone)");
            Assert.Equal(scale * prefab, puff.transform.localScale.x, 4);
            Assert.Contains("play contact_stone on FX1, volume " + scale.ToString("F1", CultureInfo.InvariantCulture), Log);
        }
        int puffs = Engine.Objects.Count(o => o.name == "StoneDust(Clone)");
        // A hit at 3 (9 when squared) makes no puff, so the count is unchanged.
        Do("hit stone Platform 3");
        Assert.Equal(puffs, Engine.Objects.Count(o => o.name == "StoneDust(Clone)"));
    }

    [Fact]
    public void TutorialFadesAfterTheFirstTapAndShowsEachHintAtItsTurn()
    {
        StartGame("Level_1_1");
        // The tutorial's queue and the hint's state are set by hand so that the test starts from
        // the first step.
        Get<TutorialChecker>("TutorialChecker").tutorialQue = 1;
        Get<Animator>("TutorialHint").SetInteger("state", -1);
        SpriteRenderer sprite = Get<SpriteRenderer>("TutorialSprite1");

        // A tap on the checker itself leaves the first sprite fully opaque and the hint at -1, and
        // the goal stays hidden.
        Do("wait 0.5", "tap TutorialChecker");
        Assert.Equal(1f, sprite.color.a);
        Assert.Equal(-1, State("TutorialHint"));
        Assert.True(Obj("TutorialHint").activeSelf);
        Assert.False(Obj("TutorialGoal").activeSelf);

        // A tap on a piece starts the fade, and 0.6 seconds later the sprite's alpha is below
        // 0.01.
        Do("tap Ice", "wait 0.6");
        Assert.True(sprite.color.a < 0.01f);

        // The queue on the shared Universe picks the hint. At 1 the hint goes to state 0, two
        // NextState calls take the hand to 2, and at 2 the hint is hidden.
        Universe.instance.tutorialQue = 1;
        Do("wait 0.05");
        Assert.Equal(0, State("TutorialHint"));
        Do("click TutorialHand NextState", "click TutorialHand NextState");
        Assert.Equal(2, State("TutorialHand"));

        Universe.instance.tutorialQue = 2;
        Do("wait 0.05");
        Assert.False(Obj("TutorialHint").activeSelf);
    }

    [Fact]
    public void AlarmyWinsOnAFloorInTheMonstersReachAndLosesOnSpikesOrElectricity()
    {
        StartGame("Alarmy");
        Transform camera = Obj("AlarmyCamera").transform;
        // The camera's goal once Alarmy wins. The distance is measured at half-second steps and
        // must shrink each time.
        Vector3 goal = new Vector3(-1, 5, -10);
        float far = (camera.position - goal).magnitude;

        // The floor hit and the monster's reach together give the win. Taps stop and Alarmy goes
        // to state 3.
        Do("hit Alarmy Floor", "enter Alarmy Monster", "wait 0.5");
        Assert.False(Universe.instance.canTap);
        Assert.Equal(3, State("Alarmy"));
        float nearer = (camera.position - goal).magnitude;
        Assert.True(nearer < far);
        Do("wait 0.5");
        Assert.True((camera.position - goal).magnitude < nearer);

        // Win on Alarmy only moves the monster to state 1. isWin is set by the monster's own Win.
        Do("click Alarmy Win");
        Assert.Equal(1, State("Monster"));
        Assert.False(Universe.instance.isWin);
        Do("click Monster Win");
        Assert.True(Universe.instance.isWin);

        // Passing through the monster's reach before landing is no win.
        Do("load Alarmy", "enter Alarmy Monster", "leave Alarmy Monster", "hit Alarmy Floor", "wait 0.1");
        Assert.NotEqual(3, State("Alarmy"));

        Do("load Alarmy");
        GameObject alarmy = Obj("Alarmy");
        // Spikes then DoPop set state 4 and show the pop, and at least one of the three parts is
        // moving. The scene is reloaded between 0.4 and 0.6 seconds after the pop, and the pop is
        // hidden again.
        Do("hit Alarmy Spikes", "click Alarmy DoPop", "wait 0.1");
        Assert.Equal(4, State("Alarmy"));
        Assert.True(Obj("AlarmyPop").activeSelf);
        Assert.Contains(new[] { 1, 2, 3 }, i => Get<Rigidbody2D>("AlarmyPart" + i).velocity != Vector2.zero);
        Do("wait 0.3");
        Assert.Same(alarmy, Obj("Alarmy"));
        Do("wait 0.2");
        Assert.NotSame(alarmy, Obj("Alarmy"));
        Assert.False(Obj("AlarmyPop").activeSelf);

        alarmy = Obj("Alarmy");
        // Electricity sets state 2 and stops taps, and Lose reloads within 0.05 seconds.
        Do("hit Alarmy ElectricPiece");
        Assert.Equal(2, State("Alarmy"));
        Assert.False(Universe.instance.canTap);
        Do("click Alarmy Lose", "wait 0.05");
        Assert.NotSame(alarmy, Obj("Alarmy"));
    }

    // The impact effect turns toward the contact, and its strength and sound follow the speed.
    [Fact]
    public void AlarmyImpactTurnsTowardTheContactAndFollowsTheSpeedBands()
    {
        StartGame("Alarmy");
        Transform floor = Obj("Floor").transform;
        // Alarmy stands at (0, 3); the contact is midway between the two.
        var hits = new[]
        {
            (x: 2f, y: 3f, speed: 5, state: 0, angle: 90f),
            (x: -2f, y: -1f, speed: 7, state: 1, angle: 315f),
            (x: 2f, y: 7f, speed: 9, state: 2, angle: 135f),
            (x: 0f, y: 7f, speed: 12, state: 3, angle: 180f),
            (x: -2f, y: 7f, speed: 5, state: 0, angle: 225f),
            (x: 0f, y: -4f, speed: 7, state: 1, angle: 0f),
        };
        // Speeds 5, 7, 9 and 12 give impact states and sound suffixes 0 to 3. Each expected angle
        // is a multiple of 45 even where the direction is not. Floor at (2, 7) puts the contact at
        // (1, 5), offset (1, 2) from Alarmy, and the effect faces 135.
        foreach (var h in hits)
        {
            floor.position = new Vector3(h.x, h.y, 0);
            Do("hit Alarmy Floor " + h.speed, "wait 0.05");
            Assert.Equal(h.state, State("AlarmyImpact"));
            Assert.Equal(h.angle, Obj("AlarmyImpact").transform.eulerAngles.z, 2);
            // Takes the last log line naming contact_alarmy and keeps the part before " on ", so
            // its band suffix can be checked.
            Assert.EndsWith("contact_alarmy_" + h.state, Log.Split('\n').Last(l => l.Contains("contact_alarmy")).Split(" on ")[0]);
        }
        int sounds = Count(Log, "contact_alarmy");
        floor.position = new Vector3(-2, 3, 0);
        // A hit at speed 3 turns the effect to 270, toward the contact at (-1, 3). It plays no
        // sound and leaves the state at 1 from the hit before.
        Do("hit Alarmy Floor 3", "wait 0.05");
        Assert.Equal(sounds, Count(Log, "contact_alarmy"));
        Assert.Equal(1, State("AlarmyImpact"));
        Assert.Equal(270f, Obj("AlarmyImpact").transform.eulerAngles.z, 2);
    }

    [Fact]
    public void SmallPartsFollowTheStageAndTheirEvents()
    {
        StartGame();
        // The version text ends with the version number.
        Assert.EndsWith("Ver. 1.0", Get<Text>("VersionText").text);
        Assert.True(Obj("Background1").activeSelf);
        // A stage's level menu shows its background; the stage menu the first.
        Progress.SetTale(3);
        Do("click MainMenu BT_Play", "wait 1.5", "click Stage3 BT_Stage", "wait 1.5");
        Assert.True(Obj("Background3").activeSelf);
        Assert.False(Obj("Background1").activeSelf);
        Do("click Level3Menu BT_Back", "wait 1.5");
        Assert.True(Obj("Background1").activeSelf);
        Assert.False(Obj("Background3").activeSelf);

        // Level 3-2 is loaded straight through the game manager, and the food takes the third
        // world's sprite and object.
        GameManager.instance.LoadLevel(3, 2);
        Do("wait 2");
        Assert.Equal("food3", Get<SpriteRenderer>("FoodImage").sprite.name);
        Assert.True(Obj("Food_World3").activeSelf);

        Do("hit Food Jumper", "wait 0.05");
        Assert.Equal(1, State("Jumper"));
        // ReturnState brings the jumper back to 0.
        Do("click Jumper ReturnState");
        Assert.Equal(0, State("Jumper"));

        Do("click Cat Win", "wait 0.1");
        // After the win, time stops at scale 0. The confetti's own time still advances by the half
        // second waited.
        Assert.Equal(0f, Time.timeScale);
        ParticleSystem confetti = Get<ParticleSystem>("Confetti");
        float time = confetti.time;
        Do("wait 0.5");
        Assert.Equal(time + 0.5f, confetti.time, 2);

        Animator star = Get<Animator>("Star2");
        star.SetInteger("state", 0);
        // OnStateExit is called directly with a default state info on layer 0, and it sets the
        // star's state from 0 to 1.
        new AnimatorResetState().OnStateExit(star, default(AnimatorStateInfo), 0);
        Assert.Equal(1, star.GetInteger("state"));

        // A hit at speed 7 puts the impact in band 1, and SetState returns it to 0.
        Do("load Alarmy", "hit Alarmy Floor 7");
        Assert.Equal(1, State("AlarmyImpact"));
        Do("click AlarmyImpact SetState");
        Assert.Equal(0, State("AlarmyImpact"));
    }

    [Fact]
    public void ALevelStartsWithTheTimerFromTheLevelsFile()
    {
        // Reads the timer for level 7 from the levels file under the test's Resources folder, so
        // the test follows the file rather than a fixed number.
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.json"));
        int timer = JsonDocument.Parse(json).RootElement.GetProperty("Levels").GetProperty("7").GetProperty("timer").GetInt32();
        StartGame("Level_2_7");
        Assert.Equal(timer.ToString(), Get<TextMesh>("LevelTimerText").text);
    }
}
