/*
 * Signs the local user in through Unity's Social API and reports scores to leaderboards by name.
 * OnAwake first maps each configured leaderboard name to a platform ID, then optionally signs in.
 * Once connected, the stored best score is reported to the auto-report leaderboard. Scores
 * reported while disconnected are dropped, and opening leaderboards while disconnected starts a
 * sign-in instead.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace TORDATRA.BrariDex
{
    public class GameServicesManager : SingletonMB<GameServicesManager>
    {
        #region PRIVATE FIELDS
        [SerializeField] private Leaderboard[] _leaderboards;

        [Tooltip("Name of the leaderboard to report on sign-in.")]
        [SerializeField] private string _autoReportLeaderboardName;

        [SerializeField] private bool _signInOnAwake = true;

        [SerializeField] private BaseGpgsAdapter _gpgsAdapter;

        private Dictionary<string, string> _leaderboardIds;
        #endregion

        public bool isConnected { get; private set; }
        public bool isConnecting { get; private set; }

        protected override void OnAwake()
        {
            isConnected = false;
            isConnecting = false;
            // Built before sign-in because OnSocialConnected reports through this map. Duplicate
            // leaderboard names make Add throw.
            _leaderboardIds = new Dictionary<string, string>();
            if (Application.platform == RuntimePlatform.Android)
            {
                foreach (var leaderboard in _leaderboards)
                {
                    _leaderboardIds.Add(leaderboard.name, leaderboard.gpgsId);
                }
            }
            else
            {
                foreach (var leaderboard in _leaderboards)
                {
                    // Outside Android the app identifier is prefixed: identifier a.b with ID best
                    // gives a.b.best.
                    _leaderboardIds.Add(leaderboard.name, $"{Application.identifier}.{leaderboard.gameCenterId}");
                }
            }

            if (_signInOnAwake)
            {
                SignInToGameAccount();
            }
        }

        private void SignInToGameAccount()
        {
            // Conditional on UNITY_ANDROID, so other builds drop this call.
            _gpgsAdapter.InitGpgs();
            // Already signed in: report the score again and skip authentication.
            if (Social.localUser.authenticated && isConnected)
            {
                OnSocialConnected();
                isConnecting = false;
                return;
            }
            isConnecting = true;
            // A failed result still counts as connected if the user ends up authenticated;
            // isConnecting is cleared either way.
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    OnSocialConnected();
                }
                else if(Social.localUser.authenticated)
                {
                    OnSocialConnected();
                }
                isConnecting = false;
            });
        }

        private void OnSocialConnected()
        {
            isConnecting = false;
            isConnected = true;

            int highscore = StatsManager.instance.bestScore;
            if (highscore > 0 && !string.IsNullOrEmpty(_autoReportLeaderboardName))
            {
                ReportScore(_autoReportLeaderboardName, highscore);
            }
        }

        public void OpenLeaderboard()
        {
            // When disconnected, this call only starts sign-in; the UI opens on a later call once
            // connected.
            if (!isConnected)
            {
                SignInToGameAccount();
                return;
            }
            Social.ShowLeaderboardUI();
        }

        public void ReportScore(string leaderboard, long score)
        {
            if (isConnected)
            {
                // Unknown names are logged along with every known key, and nothing is reported.
                if(_leaderboardIds.ContainsKey(leaderboard))
                {
                    Social.ReportScore(score, _leaderboardIds[leaderboard], OnScoreReported);
                }
                else
                {
                    UnityEngine.Debug.LogError("No key " + leaderboard + " in " + _leaderboardIds.Count);

                    foreach (string key in _leaderboardIds.Keys)
                    {
                        UnityEngine.Debug.LogError("Key existant : " + key);
                    }
                }
            }
        }

        private void OnScoreReported(bool result)
        {
            if (!result)
            {
                UnityEngine.Debug.LogError("Could not report score.");
            }
        }
    }
}
