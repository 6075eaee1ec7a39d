/*
 * Holds the current score, the best score, soft currency and the player name. The best score and
 * name live in PlayerPrefs. Currency is loaded once in OnAwake and written back by SaveCurrency,
 * which runs on every pause and resume. Static events announce changes to the score, the displayed
 * currency and the name.
 */
using System;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class StatsManager : SingletonMB<StatsManager>
    {
        public static event Action<int> onScoreChanged;
        public static event Action<int> onDisplayedCurrencyChanged;
        public static event Action<string> onPlayerNameChanged;

        public string PlayerName
        {
            get
            {
                if (PlayerPrefs.HasKey("PlayerName"))
                {
                    return PlayerPrefs.GetString("PlayerName");
                }
                // Range excludes 1000 and the format pads to three digits, so 7 becomes Guest_007.
                // The name is stored so later reads return the same value.
                var result = "Guest_" + UnityEngine.Random.Range(0, 1000).ToString("000");
                PlayerPrefs.SetString("PlayerName", result);
                return result;
            }
            set
            {
                PlayerPrefs.SetString("PlayerName", value);
                onPlayerNameChanged?.Invoke(value);
            }
        }
        public int currentScore { get; private set; }
        public int bestScore
        {
            get => PlayerPrefs.GetInt("bestScore", 0);
            private set => PlayerPrefs.SetInt("bestScore", value);
        }
        public int currency { get; private set; }
        public int displayedCurrency { get; private set; }

        [SerializeField] private int _startCurrencyAmount = 380;

        protected override void OnAwake()
        {
            currentScore = 0;
            // A first launch starts with _startCurrencyAmount.
            currency = PlayerPrefs.GetInt("currency", _startCurrencyAmount);
            displayedCurrency = currency;
        }

        public void ResetCurrentScore()
        {
            currentScore = 0;
            InvokeScoreEvent(0);
        }

        public void AddScore(int score = 1)
        {
            currentScore += score;
            InvokeScoreEvent(currentScore);
        }

        public void SetScore(int score)
        {
            currentScore = score;
            InvokeScoreEvent(currentScore);
        }

        /// <returns>True if score is a new high score</returns>
        public bool UpdateBestScore()
        {
            // Only a strictly higher score replaces the stored best.
            if (currentScore > bestScore)
            {
                bestScore = currentScore;
                return true;
            }
            return false;
        }

        private void InvokeScoreEvent(int newScore)
        {
            onScoreChanged?.Invoke(newScore);
        }

        /// <summary>
        /// Passing false lets the displayed value lag. Example: with currency 380, AddCurrency(50,
        /// false) gives 430 but shows 380 until AddDisplayedCurrency(50). There is no bound check,
        /// so negative amounts subtract.
        /// </summary>
        public void AddCurrency(int amount = 1, bool affectsDisplayedCurrency = true)
        {
            currency += amount;
            if (affectsDisplayedCurrency)
            {
                displayedCurrency += amount;
                onDisplayedCurrencyChanged?.Invoke(displayedCurrency);
            }
        }

        public void AddDisplayedCurrency(int amount = 1)
        {
            displayedCurrency += amount;
            onDisplayedCurrencyChanged?.Invoke(displayedCurrency);
        }

        public void SaveCurrency()
        {
            PlayerPrefs.SetInt("currency", currency);
            PlayerPrefs.Save();
        }

        private void OnApplicationPause(bool pause)
        {
            // Unity calls this on both pause and resume, so currency is written to disk each time.
            SaveCurrency();
        }
    }
}
