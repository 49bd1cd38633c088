// Stand-in for the Unity engine's Social API (the platform's sign-in and leaderboard service). The
// local user is not signed in; only a test's own call (EngineDriver.SignInSocial) signs in, and then
// reported scores and progress are kept in memory and LoadScores ranks them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
    }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
        string userID { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            internal bool m_authenticated;
            internal string m_userName = "";

            public bool authenticated { get { return m_authenticated; } }
            public string id { get { return m_userName; } }
        }

        private sealed class Score : IScore
        {
            public long value { get; set; }
            public int rank { get; set; }
            public string userID { get; set; }
        }

        private static LocalUser s_user = new LocalUser();
        private static readonly Dictionary<string, Dictionary<string, long>> s_boards = new Dictionary<string, Dictionary<string, long>>();
        private static readonly Dictionary<string, double> s_progress = new Dictionary<string, double>();
        internal static int s_leaderboardShown;

        public static ILocalUser localUser
        {
            get { return s_user; }
        }

        internal static void SignIn(string userName)
        {
            s_user.m_authenticated = true;
            s_user.m_userName = userName;
        }

        internal static void ResetService()
        {
            s_user = new LocalUser();
            s_boards.Clear();
            s_progress.Clear();
            s_leaderboardShown = 0;
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_user.m_authenticated)
            {
                if (!s_boards.TryGetValue(board, out Dictionary<string, long> scores))
                {
                    s_boards[board] = scores = new Dictionary<string, long>();
                }
                if (!scores.TryGetValue(s_user.m_userName, out long best) || score > best)
                {
                    scores[s_user.m_userName] = score;
                }
            }
            callback(s_user.m_authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (s_user.m_authenticated)
            {
                s_progress[achievementID] = Math.Max(progress, s_progress.TryGetValue(achievementID, out double old) ? old : 0.0);
            }
            callback(s_user.m_authenticated);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            if (!s_user.m_authenticated || !s_boards.TryGetValue(board, out Dictionary<string, long> scores))
            {
                callback(new IScore[0]);
                return;
            }
            callback(scores.OrderByDescending(s => s.Value)
                .Select((s, i) => (IScore)new Score { value = s.Value, rank = i + 1, userID = s.Key })
                .ToArray());
        }

        /// <summary>
        /// Nothing is shown here, unlike Unity, which opens the platform's leaderboard view; the
        /// call is only counted.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            s_leaderboardShown++;
        }
    }
}
