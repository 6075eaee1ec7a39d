/*
 * Runs one play session of a gameplay mode. Selecting the mode resets its flags and the current
 * score, can start a per-frame interstitial ad timer, and then fires the play hooks. A game-over
 * request goes through GameOverManager, which either starts a save-me timer whose outcome calls
 * Save or End, or ends the session at once. End records the best score, the game-over count and
 * the leaderboard score before notifying listeners. Pause and Continue freeze and restore
 * Time.timeScale, and subclasses react through the protected virtual hooks.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace TORDATRA.BrariDex
{
    public abstract class GameMode<T> : Mode where T : GameMode<T>

    {
        public delegate void PlayDelegate();
        public delegate void GameOverDelegate(bool isNewBestScore);
        public delegate void PauseDelegate();
        public delegate void ContinueDelegate();
        /// <summary>
        /// Static events belong to each closed generic type, so listeners must subscribe on the
        /// concrete GameMode&lt;X&gt; they want to hear from.
        /// </summary>
        public static event PlayDelegate onPlay;
        public static event GameOverDelegate onGameOver;
        public static event PauseDelegate onPause;
        public static event ContinueDelegate onContinue;

        [SerializeField]
        private bool _showBannerAtFirstGameOver;
        [SerializeField]
        string _scoreLeaderboardName = "Score";
        [SerializeField]
        private bool _interstitialTimerManagedByGameMode;

        protected bool isGameover { get; private set; }
        protected bool saveMeUsed { get; private set; }
        public bool isPaused { get; private set; }
        /// <summary>
        /// Stays true from RequestGameOver until Save or End runs. This blocks repeated requests
        /// and halts the ad timer while the prompt is shown.
        /// </summary>
        protected bool _isCheckingGameOver;
        /// <summary>
        /// Holds the speed that Continue restores. It is only overwritten with a nonzero value, so
        /// a second Pause does not store 0.
        /// </summary>
        private float _prevTimeScale = 1f;

        protected override void OnInitialize()
        {
            _isCheckingGameOver = false;
            isGameover = false;
            saveMeUsed = false;
            isPaused = false;
        }

        protected sealed override void OnSelected()
        {
            _isCheckingGameOver = false;
            isGameover = false;
            saveMeUsed = false;
            isPaused = false;

            StatsManager.instance.ResetCurrentScore();
            if (_interstitialTimerManagedByGameMode)
            {
                // The coroutine runs on the MainProcess MonoBehaviour, because a ScriptableObject
                // cannot start coroutines.
                _process.StartCoroutine(UpdateInterstitialTimer());
            }
            OnPlay();
            onPlay?.Invoke();
        }

        IEnumerator UpdateInterstitialTimer()
        {
            AdsManager adsManager = AdsManager.instance;
            // The loop stops only when End sets isGameover. Save leaves isGameover false, so the
            // timer keeps running after a revive.
            while (!isGameover)
            {
                if (!_isCheckingGameOver && !isPaused)
                {
                    adsManager.UpdateInterstitialTimer();
                }
                yield return null;
            }
        }

        protected virtual bool ShouldSaveMe()
        {
            return !saveMeUsed;
        }

        protected virtual void RequestGameOver()
        {
            if (_isCheckingGameOver)
                return;
            
            _isCheckingGameOver = true;
            GameOverManager manager = GameOverManager.instance;
            // The mode's ShouldSaveMe is passed as a callback. By default it allows one save per
            // session, because Save sets saveMeUsed.
            if(manager.ShouldSaveMe(ShouldSaveMe))
            {
                // Save and End are the two possible outcomes of the timer, and the game-over check
                // stays locked until one of them runs.
                manager.StartSaveMeTimer(Save, End);
                OnSaveMePrompted();
            }
            else
            {
                End();
            }
        }
            
        protected void Save()
        {
            _isCheckingGameOver = false;
            isGameover = false;
            saveMeUsed = true;

            OnSaved();
        }

        protected void End()
        {
            _isCheckingGameOver = false;
            isGameover = true;

            bool bestScoreUpdated = StatsManager.instance.UpdateBestScore();
            GameOverManager.instance.UpdateGameOverCount(false);
            // An empty leaderboard name skips score reporting.
            if(_scoreLeaderboardName != String.Empty)
            {
                GameServicesManager.instance.ReportScore(_scoreLeaderboardName, StatsManager.instance.currentScore);
            }

            OnGameOver(bestScoreUpdated);
            onGameOver?.Invoke(bestScoreUpdated);    

            if(_showBannerAtFirstGameOver)
            {
                AdsManager.instance.ShowBanner();
            }
        }

        public void Pause()
        {
            isPaused = true;
            // For example, at timeScale 0.5 a Pause stores 0.5 and sets 0. A second Pause keeps
            // the 0.5, and Continue restores 0.5.
            if(Time.timeScale != 0f)
            {
                _prevTimeScale = Time.timeScale;
            }
            Time.timeScale = 0f;
            OnPause();
            onPause?.Invoke();
        }

        public void Continue()
        {
            isPaused = false;
            Time.timeScale = _prevTimeScale;
            OnContinue();
            onContinue?.Invoke();
        }

        protected virtual void OnPlay() { }
        protected virtual void OnGameOver(bool isNewBestScore) { }
        protected virtual void OnSaveMePrompted() { }
        protected virtual void OnSaved() { }
        protected virtual void OnPause() { }
        protected virtual void OnContinue() { }
    }
}
