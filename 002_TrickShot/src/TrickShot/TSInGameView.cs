/*
 * In-game HUD view that opens when TSGameMode raises onPlay and closes on onGameOver. OnInitialize
 * caches the game mode, the home page and the raycaster, then subscribes; OnDestroy unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

namespace TrickShot
{
    public class TSInGameView : View
    {
        public static Action<int> onGoldEarned;
        private TSGameMode m_gameMode;
        private TSHomePage m_homePage;
        private GraphicRaycaster m_graphicRaycaster;
        
        #region Cycle de vue
        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_gameMode = MainProcess.instance.GetMode<TSGameMode>();
            // The true flag lets the home page be found while it is inactive.
            m_homePage = FindObjectOfType<PageManager>().GetComponentInChildren<TSHomePage>(true);
            m_graphicRaycaster = GetComponent<GraphicRaycaster>();

            TSGameMode.onPlay += OnPlay;
            TSGameMode.onGameOver += OnGameOver;
        }

        private void OnDestroy()
        {
            TSGameMode.onPlay -= OnPlay;
            TSGameMode.onGameOver -= OnGameOver;
        }


        /// <summary>
        /// On activate
        /// </summary>
        protected override void OnOpen()
        {
            base.OnOpen();
        }
        #endregion


        #region callback
        private void OnPlay()
        {
            Open();
            // Clicks on this view are re-enabled on each play.
            m_graphicRaycaster.enabled = true;
        }

        private void OnGameOver(bool isNewBestScore)
        {
            Close();
        }
        #endregion

        #region public API
        public void CloseGame()
        {
            // Ends the game before switching to the Start mode and focusing home, then closes this view.
            m_gameMode.EndGame();
            MainProcess.instance.SetMode((int)UIManager.Screen.Start);
            m_homePage.Focus();
            Close();
        }

        /// <summary>
        /// Raises onGoldEarned with a fixed amount of 10; with no listeners nothing happens.
        /// </summary>
        public void AddCash()
        {
			//Give money

            if (onGoldEarned != null)
                onGoldEarned(10);
        }
        #endregion
    }
}
