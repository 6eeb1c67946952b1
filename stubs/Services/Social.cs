// Stand-in for Unity's social platform (Game Center / Play Games, not available here): a local player
// who signs in at once; reported progress and scores are kept in memory. Each call prints a
// "[social] ..." line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public static class Social
    {
        /// <summary>Whether the local player is signed in. Set by Authenticate; tests may set it back
        /// to false between runs (nothing in the game sets it).</summary>
        public static bool signedIn;

        static readonly List<IAchievement> reported = new List<IAchievement>();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static IAchievement CreateAchievement()
        {
            Console.WriteLine("[social] achievement created");
            return new Achievement();
        }

        /// <summary>Kept in memory (percent 0 to 100); LoadAchievements hands these back.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            IAchievement achievement = reported.FirstOrDefault(a => a.id == achievementID);
            if (achievement == null)
            {
                achievement = new Achievement { id = achievementID };
                reported.Add(achievement);
            }
            achievement.percentCompleted = progress;
            Console.WriteLine("[social] achievement " + achievementID + " at " + progress + "%");
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board ?? ""] = score;
            Console.WriteLine("[social] score " + score + " on board '" + board + "'");
            callback?.Invoke(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Console.WriteLine("[social] loaded " + reported.Count + " achievements");
            callback?.Invoke(reported.ToArray());
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("[social] achievements screen (nothing to show here)");
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[social] leaderboard screen (nothing to show here)");
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated => signedIn;

            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                Console.WriteLine("[social] local player signed in");
                callback?.Invoke(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100;
        }
    }
}
