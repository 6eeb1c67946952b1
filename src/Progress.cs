/*
 * Keeps level progress in PlayerPrefs under keys built from stage and level numbers, and caches
 * stage totals in static fields. Init sets first-run flags and ensures each of stages 1 to 8 has
 * 30 level slots with level 1 open, then sums best scores and stars. SaveLevel writes one level's
 * result and recomputes both totals. Clear wipes every pref and runs Init again, carrying over the
 * tale flags and the ads value.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Progress
{
    private static int totalScore = 0;
    private static List<int> totalStars = new List<int>();

    private static int coins;
    private static int energy;
    private static int alarmy;
    private static int isAlarmyAvailable;
    private static string time;
    private static string time0;
    private static string time1;
    private static string time2;

    private static int ads;
    private static int god;

    public static void Init()
    {
        // GetInt returns 0 for a missing key, so this block runs on first launch and again after
        // DeleteAll.
        if (PlayerPrefs.GetInt("started") == 0)
        {
            Debug.Log("Init Start Progress");

            PlayerPrefs.SetInt("started", 1);

            PlayerPrefs.SetInt("rated", 0);
            PlayerPrefs.SetInt("rated_s", 0);

            PlayerPrefs.SetInt("tale2", 0);
            PlayerPrefs.SetInt("tale3", 0);
            PlayerPrefs.SetInt("tale4", 0);

            PlayerPrefs.SetInt("ads", 0);
        }

        // Stages 1 to 8 are listed by hand here, in both total passes below and in SaveLevel, so
        // these lists must be kept in step.
        InitStage(1);
        InitStage(2);
        InitStage(3);
        InitStage(4);
        InitStage(5);
        InitStage(6);
        InitStage(7);
        InitStage(8);

        // One zero slot per stage; CalculateStars writes each stage's count at index stage - 1.
        totalStars.Add(0);
        totalStars.Add(0);
        totalStars.Add(0);
        totalStars.Add(0);
        totalStars.Add(0);
        totalStars.Add(0);
        totalStars.Add(0);
        totalStars.Add(0);

        // Reset first, because CalculateScore adds onto totalScore rather than assigning it.
        totalScore = 0;

        CalculateScore(1);
        CalculateScore(2);
        CalculateScore(3);
        CalculateScore(4);
        CalculateScore(5);
        CalculateScore(6);
        CalculateScore(7);
        CalculateScore(8);

        CalculateStars(1);
        CalculateStars(2);
        CalculateStars(3);
        CalculateStars(4);
        CalculateStars(5);
        CalculateStars(6);
        CalculateStars(7);
        CalculateStars(8);

        // Requires GameManager.instance to be set, since debugMode is read from it; Clear reaches
        // this too.
        if (GameManager.instance.debugMode)
        {
            OpenAllProgress();
        }
    }

    /// <summary>
    /// Opens every level of stages 1 to 4 and zeroes their stars, best scores and coins. It then
    /// marks tales 2 to 4 as set.
    /// </summary>
    public static void OpenAllProgress()
    {
        Debug.Log("Open all levels");

        OpenStage(1);
        OpenStage(2);
        OpenStage(3);
        OpenStage(4);

        SetTale(2);
        SetTale(3);
        SetTale(4);
    }

    /// <summary>
    /// Level 1's open key serves as the marker. When it is not 1, the whole stage is reset: 30
    /// levels, only level 1 open, and every star, score and coin zeroed. A stage already marked is
    /// left as it is.
    /// </summary>
    static void InitStage(int stage)
    {
        if(PlayerPrefs.GetInt("stage_" + stage + "_openLevel" + 1) != 1)
        {
            for (int i = 1; i <= 30; i++)
            {
                if(i == 1)
                    PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + i, 1);

                else
                    PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + i, 0);

                PlayerPrefs.SetInt("stage_" + stage + "_star1Level" + i, 0);
                PlayerPrefs.SetInt("stage_" + stage + "_star2Level" + i, 0);
                PlayerPrefs.SetInt("stage_" + stage + "_star3Level" + i, 0);

                PlayerPrefs.SetInt("stage_" + stage + "_bestScoreLevel" + i, 0);
                PlayerPrefs.SetInt("stage_" + stage + "_coinsLevel" + i, 0);
            }
        }
    }

    static void OpenStage(int stage)
    {
        for (int i = 1; i <= 30; i++)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + i, 1);

            PlayerPrefs.SetInt("stage_" + stage + "_star1Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_star2Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_star3Level" + i, 0);

            PlayerPrefs.SetInt("stage_" + stage + "_bestScoreLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_coinsLevel" + i, 0);
        }
    }

    /// <summary>
    /// Tales 1 to 4 and the ads value are read before DeleteAll and written back after Init, so
    /// they survive the wipe. Everything else, including language and rating, returns to its
    /// default.
    /// </summary>
    public static void Clear()
    {
        Debug.Log("Progress Cleared");

        bool[] tales = new bool[4];

        for (int i = 1; i <= 4; i++)
        {
            tales[i - 1] = GetTale(i);
        }

        int ads = Ads;

        PlayerPrefs.DeleteAll();
        Init();

        for (int i = 1; i <= 4; i++)
        {
            if (tales[i - 1])
            {
                SetTale(i);
            }
        }

        Ads = ads;
    }

    public static string Lang
    {
        get { return PlayerPrefs.GetString("lang"); }
        set
        {
            PlayerPrefs.SetString("lang", value);
        }
    }

    /// <summary>
    /// Only a stored 1 counts; a missing key reads as 0 and gives false.
    /// </summary>
    public static bool GetTale(int i)
    {
        if (PlayerPrefs.GetInt("tale" + i) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SetTale(int i)
    {
        PlayerPrefs.SetInt("tale" + i, 1);
    }   
    
    public static bool GetAward(int i)
    {
        if (PlayerPrefs.GetInt("award" + i) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SetAward(int i)
    {
        PlayerPrefs.SetInt("award" + i, 1);
    }

    /// <summary>
    /// Adds one to the named int; a missing key starts at 0, so the first call stores 1.
    /// </summary>
    public static void SetCounter(string name)
    {
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + 1);
    }

    public static int GetCounter(string name)
    {
        return PlayerPrefs.GetInt(name);
    }

    public static bool Rated
    {
        get
        {
            if (PlayerPrefs.GetInt("rated") == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("rated", 1);
            }
            else
            {
                PlayerPrefs.SetInt("rated", 0);
            }
        }
    }

    public static int RatedSkiped
    {
        get
        {
            return PlayerPrefs.GetInt("rated_s");
        }
        set
        {
            PlayerPrefs.SetInt("rated_s", value);
        }
    }

    /// <summary>
    /// The prefs key holds the value; the static field only mirrors the last value read or written.
    /// </summary>
    public static int Ads
    {
        get
        {
            ads = PlayerPrefs.GetInt("ads");
            return ads;
        }
        set
        {
            ads = value;
            PlayerPrefs.SetInt("ads", ads);
        }
    }

    /// <summary>
    /// This writes the open flag of level + 1, not of this level, so passing open as false closes
    /// the next level. stars must hold at least three entries.
    /// </summary>
    public static void SaveLevel(int stage, int level, bool open, List<int> stars, int bestScore = 0, int coins = 0)
    {
        int isOpen = open ? 1 : 0;
        PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + (level + 1), isOpen);

        // A star already stored as 1 is never overwritten, so an earned star stays. Example: a
        // stored star2 of 1 with stars[1] = 0 keeps 1.
        if (PlayerPrefs.GetInt("stage_" + stage + "_star1Level" + level) != 1)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_star1Level" + level, stars[0]);
        }

        if (PlayerPrefs.GetInt("stage_" + stage + "_star2Level" + level) != 1)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_star2Level" + level, stars[1]);
        }

        if (PlayerPrefs.GetInt("stage_" + stage + "_star3Level" + level) != 1)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_star3Level" + level, stars[2]);
        }

        // The best score is replaced only by a larger one; coins follow the same rule below.
        if (PlayerPrefs.GetInt("stage_" + stage + "_bestScoreLevel" + level) < bestScore)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_bestScoreLevel" + level, bestScore);
        }

        // Coins are stored under coinsLevel, which LoadLevel "coins" reads and init and reset clear.
        if (PlayerPrefs.GetInt("stage_" + stage + "_coinsLevel" + level) < coins)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_coinsLevel" + level, coins);
        }

        // Totals are rebuilt from scratch, the same way Init does it.
        totalScore = 0;

        CalculateScore(1);
        CalculateScore(2);
        CalculateScore(3);
        CalculateScore(4);
        CalculateScore(5);
        CalculateScore(6);
        CalculateScore(7);
        CalculateScore(8);

        CalculateStars(1);
        CalculateStars(2);
        CalculateStars(3);
        CalculateStars(4);
        CalculateStars(5);
        CalculateStars(6);
        CalculateStars(7);
        CalculateStars(8);
    }

    /// <summary>
    /// Adds this stage's 30 best scores onto totalScore. Callers must zero totalScore first so
    /// stages are not counted twice.
    /// </summary>
    static void CalculateScore(int stage)
    {
        int score = 0;

        for (int i = 1; i <= 30; i++)
        {
            int levelScore = Progress.LoadLevel(stage, i, "score");
            score += levelScore;
        }

        totalScore += score;
    }

    /// <summary>
    /// Sums the three star flags of each of 30 levels. With 0/1 flags a stage tops out at 90.
    /// </summary>
    static void CalculateStars(int stage)
    {
        int stars = 0;

        for (int i = 1; i <= 30; i++)
        {
            stars += PlayerPrefs.GetInt("stage_" + stage + "_star1Level" + i);
            stars += PlayerPrefs.GetInt("stage_" + stage + "_star2Level" + i);
            stars += PlayerPrefs.GetInt("stage_" + stage + "_star3Level" + i);
        }

        totalStars[stage - 1] = stars;
    }

    /// <summary>
    /// A stage of 0 sums every cached slot, while 1 to 8 returns one stage's count. The cache is
    /// only as fresh as the last Init or SaveLevel, and is empty before Init.
    /// </summary>
    public static int TotalStars(int stage = 0)
    {
        int stars = 0;

        if (stage != 0)
        {
            stars = totalStars[stage - 1];
        }
        else
        {
            foreach (var item in totalStars)
            {
                stars += item;
            }
        }

        return stars;
    }

    public static int TotalScore()
    {
        return totalScore;
    }

    /// <summary>
    /// Counts open flags for levels 1 to 100; levels without a stored key read as 0. Example: after
    /// levels 1 and 2 are saved as cleared, levels 1 to 3 are open and it returns 3.
    /// </summary>
    public static int AvailableLevel(int stage)
    {
        int levels = 0;

        for (int i = 1; i <= 100; i++)
        {
            if (Progress.LoadLevel(stage, i, "open") == 1)
            {
                levels++;
            }
        }

        return levels;
    }

    /// <summary>
    /// Maps a field name to its prefs key, and an unknown name returns 0. For "open", level 0
    /// reports 1 whatever is stored.
    /// </summary>
    public static int LoadLevel(int stage, int level, string value)
    {
        if (value == "open")
        {
            int open = PlayerPrefs.GetInt("stage_" + stage + "_openLevel" + level);

            if (level == 0)
                open = 1;

            return open;
        }

        else if (value == "star1")
        {
            return PlayerPrefs.GetInt("stage_" + stage + "_star1Level" + level);
        }

        else if (value == "star2")
        {
            return PlayerPrefs.GetInt("stage_" + stage + "_star2Level" + level);
        }

        else if (value == "star3")
        {
            return PlayerPrefs.GetInt("stage_" + stage + "_star3Level" + level);
        }

        else if (value == "score")
        {
            return PlayerPrefs.GetInt("stage_" + stage + "_bestScoreLevel" + level);
        }

        else if (value == "coins")
        {
            return PlayerPrefs.GetInt("stage_" + stage + "_coinsLevel" + level);
        }

        return 0;
    }
}
