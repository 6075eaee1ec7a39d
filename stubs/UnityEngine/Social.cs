// Stand-in for UnityEngine.Social (Game Center / Play Games): a local player who signs in (or declines, by the host's switch); reported scores and leaderboard openings are kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        /// <summary>Scores reported, in order (leaderboard id, score).</summary>
        public static readonly List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) reportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null) callback(ok);
        }

        /// <summary>Host/test switch: whether the player accepts the sign-in.</summary>
        public static bool signInAccepted = true;
        /// <summary>How many times the leaderboard UI was shown.</summary>
        public static int leaderboardShownCount { get; private set; }

        public static void ShowLeaderboardUI() { leaderboardShownCount++; }

        /// <summary>Host/test: a signed-out player who accepts the sign-in, nothing reported or shown (between tests).</summary>
        public static void Reset()
        {
            ((LocalUser)localUser).authenticated = false;
            signInAccepted = true;
            leaderboardShownCount = 0;
            reportedScores.Clear();
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = signInAccepted;
                if (callback != null) callback(authenticated);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
