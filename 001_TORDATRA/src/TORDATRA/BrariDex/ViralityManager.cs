using System;
using System.Collections;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Shares the score with a screenshot, opens the store and social pages, and counts events in
    /// PlayerPrefs.
    /// </summary>
    public class ViralityManager : SingletonMB<ViralityManager>
    {
        /// <summary>
        /// Events counted in PlayerPrefs, each under its own name.
        /// </summary>
        public enum DatasPlayerPrefs
        {
            GameOver
        }

        /// <summary>
        /// Raised before the screenshot of a share is taken.
        /// </summary>
        public static event Action onInitiateScreenshot;

        #region PRIVATE FIELDS
        /// <summary>
        /// Left empty unless they are set in the Inspector.
        /// </summary>
        [SerializeField] private string _storeUrl = "";
        [SerializeField] private string _facebookUrl = "";
        [SerializeField] private string _instagramUrl = "";
        [SerializeField] private string _twitterUrl = "";
        [SerializeField] private string _youTubeUrl = "";

        [SerializeField] private string _shareTitle = "";
        [Tooltip("{0} is the score.")]
        [SerializeField] private string _shareMessage = "{0}";
        #endregion

        public void InscreaseData(DatasPlayerPrefs data)
        {
            var key = data.ToString();
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        }

        public void Share(int score)
        {
            onInitiateScreenshot?.Invoke();
            StartCoroutine(ShareScreenshot(score));
        }

        private IEnumerator ShareScreenshot(int score)
        {
            // Waiting for the end of the frame lets the screenshot pose render before the capture.
            yield return new WaitForEndOfFrame();
            var screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            NativeShare.ShareImageAndText(_shareTitle, string.Format(_shareMessage, score), screenshot, _storeUrl);
        }

        public void OpenFacebookPage()
        {
            Application.OpenURL(_facebookUrl);
        }

        public void OpenInstagramPage()
        {
            Application.OpenURL(_instagramUrl);
        }

        public void OpenTwitterPage()
        {
            Application.OpenURL(_twitterUrl);
        }

        public void OpenYouTubePage()
        {
            Application.OpenURL(_youTubeUrl);
        }

        public void OpenStorePage()
        {
            Application.OpenURL(_storeUrl);
        }
    }
}
