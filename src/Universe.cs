/*
 * Controls one level from the scene camera and holds shared level state: win, lose, tap
 * permission, countdown and tutorial step. Other scripts reach it through the static instance.
 * Awake branches on whether a GameManager exists. With one, the level draws over the menus and the
 * game menu takes over the timer. Without one, taps are allowed at once and R restarts the level.
 * StartTimer runs a countdown that ticks once a second. Update turns the first isLose or isWin it
 * sees into a restart or the win menu with stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Universe : MonoBehaviour
{
    public static Universe instance;
    public bool isWin;
    public bool isLose;
    public bool canTap;
    public int currTimer;
    public bool firstTap;
    public bool isCollectedCoffee;
    public int tutorialQue;

    public Sprite food1;
    public Sprite food2;
    public Sprite food3;
    public Sprite food4;
    public Sprite food5;
    public Sprite food6;
    public Sprite food7;
    public Sprite food8;

    public bool timerStop;

    private bool stateDone;

    void Awake()
    {
        Camera camera = this.GetComponent<Camera>();

        if(GameManager.instance != null)
        {
            // With a GameManager only depth is cleared, so whatever was drawn underneath stays
            // visible; standalone play clears to the skybox.
            camera.clearFlags = CameraClearFlags.Depth;
        }
        else
        {
            camera.clearFlags = CameraClearFlags.Skybox;
        }

        // ORs in the Ignore Raycast layer bit, leaving the other mask bits as they were.
        camera.cullingMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");

        instance = this;

        if (GameManager.instance != null)
        {
            // tabletCoefCamera is added to the orthographic size, which widens the view when it is
            // positive.
            camera.orthographicSize = camera.orthographicSize + GameManager.instance.tabletCoefCamera;

            MenuManager.instance.pauseMenu.Hide();
            MenuManager.instance.winMenu.Hide();
            MenuManager.instance.gameMenu.Show();
            (MenuManager.instance.gameMenu as GameMenu).item.SetActive(false);
            (MenuManager.instance.gameMenu as GameMenu).timer.SetActive(false);
        }
        else
        {
            print("CAN TAP");
            // Standalone play allows taps from the start; with a GameManager, canTap is not set
            // here.
            canTap = true;
        }
    }

    /// <summary>
    /// Picks the food sprite by GameManager.currentStage from 1 to 8; any other stage, or no
    /// GameManager, gives food1.
    /// </summary>
    public Sprite foodSprite()
    {
        if (GameManager.instance != null)
        {
            if (GameManager.instance.currentStage == 1)
            {
                return food1;
            }
            else if (GameManager.instance.currentStage == 2)
            {
                return food2;
            }
            else if (GameManager.instance.currentStage == 3)
            {
                return food3;
            }
            else if (GameManager.instance.currentStage == 4)
            {
                return food4;
            }
            else if (GameManager.instance.currentStage == 5)
            {
                return food5;
            }
            else if (GameManager.instance.currentStage == 6)
            {
                return food6;
            }
            else if (GameManager.instance.currentStage == 7)
            {
                return food7;
            }
            else if (GameManager.instance.currentStage == 8)
            {
                return food8;
            }
            else
            {
                return food1;
            }
        }
        else
        {
            return food1;
        }
    }

    void Start()
    {
        if (GameManager.instance != null)
        {
            MenuManager.instance.shutter.Hide();

            // Example: stage 2, level 5 sends the event named Level_2_5.
            string levelName = "Level_" + GameManager.instance.currentStage + "_" + GameManager.instance.currentLevel;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Reports the star count of the stage played.
            parameters.Add("stars", Progress.TotalStars(GameManager.instance.currentStage));
            AnalyticsManager.Send(levelName, parameters);
        }

        if (GameManager.instance != null)
        {
            (MenuManager.instance.rateMenu as RateMenu).ShowAuto();
        }
    }

    /// <summary>
    /// With a GameManager, the countdown starts only if the game menu's timer is active, which
    /// LevelTimer's Awake turns on. Standalone play starts it unconditionally.
    /// </summary>
    public void StartTimer()
    {
        if (GameManager.instance != null)
        {
            if ((MenuManager.instance.gameMenu as GameMenu).timer.activeSelf)
            {
                StartCoroutine(TimerTick());
            }
        }
        else
        {
            StartCoroutine(TimerTick());
        }
    }

    /// <summary>
    /// Each tick waits one second, decrements currTimer when it is above 0 and the timer is not
    /// stopped, and schedules the next tick. Example: from 3 it shows 2, 1 and 0 over three
    /// seconds, and the fourth tick finds 0 and ends the chain.
    /// </summary>
    IEnumerator TimerTick()
    {
        yield return new WaitForSeconds(1);

        if(!timerStop)
        {
            if(currTimer > 0)
            {
                currTimer--;

                if (GameManager.instance != null)
                {
                    // Timer animator states step from 4 at three seconds left down to 1 at zero.
                    if (instance.currTimer == 3)
                    {
                        (MenuManager.instance.gameMenu as GameMenu).timer.GetComponent<Animator>().SetInteger("state", 4);
                    }

                    if (instance.currTimer == 2)
                    {
                        (MenuManager.instance.gameMenu as GameMenu).timer.GetComponent<Animator>().SetInteger("state", 3);
                    }

                    if (instance.currTimer == 1)
                    {
                        (MenuManager.instance.gameMenu as GameMenu).timer.GetComponent<Animator>().SetInteger("state", 2);
                    }

                    if (instance.currTimer == 0)
                    {
                        (MenuManager.instance.gameMenu as GameMenu).timer.GetComponent<Animator>().SetInteger("state", 1);
                    }

                    (MenuManager.instance.gameMenu as GameMenu).timerText.text = instance.currTimer.ToString();
                }

                if (!timerStop)
                    StartCoroutine(TimerTick());
            }
        }
      
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.instance == null)
        {
            // Standalone only: R reloads the scene, and the check repeats on every frame the key
            // is held.
            if (Input.GetKey(KeyCode.R))
            {
                Restart();
            }
        }

        // stateDone makes the outcome handling run once. If both flags are set, lose takes
        // priority because it is checked first.
        if(!stateDone)
        {
            if (isLose)
            {
                if (GameManager.instance != null)
                {
                    GameManager.instance.ads_Restart();
                }
                else
                {
                    Restart();
                }

                stateDone = true;
            }
            else if (isWin)
            {
                if (GameManager.instance != null)
                {
                    // Taps are blocked before the win menu opens.
                    instance.canTap = false;

                    (MenuManager.instance.winMenu as WinMenu).isStar1 = true;
                    (MenuManager.instance.winMenu as WinMenu).isStar2 = false;
                    (MenuManager.instance.winMenu as WinMenu).isStar3 = false;

                    // Star one comes with any win. Star two needs the coffee collected, and star
                    // three needs currTimer above 0 at the moment of winning. Example: winning
                    // with 2 seconds left and no coffee gives stars one and three.
                    if (isCollectedCoffee)
                    {
                        (MenuManager.instance.winMenu as WinMenu).isStar2 = true;
                    }

                    if(currTimer > 0)
                    {
                        (MenuManager.instance.winMenu as WinMenu).isStar3 = true;
                    }

                    MenuManager.instance.winMenu.Show();
                }

                // A standalone win only sets stateDone and shows no menu.
                stateDone = true;
            }
        }
    }

    /// <summary>
    /// Clears sounds first, then reloads the active scene by its name.
    /// </summary>
    void Restart()
    {
        SoundManager.instance.ClearSounds();

        string sceneName = SceneManager.GetActiveScene().name;
        SceneManager.UnloadSceneAsync(sceneName);
        SceneManager.LoadScene(sceneName);
    }
}
