using System;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;

namespace TrickShot
{
    /// <summary>
    /// The achievements page. Its claim button takes every reached or skipped achievement level at
    /// once; onClaim then carries the total and the button, from which the coins fly to the wallet.
    /// </summary>
    public class TSAchievementsPage : Page
    {
        public static event Action<ProgressionReward, Transform> onClaim;

        [SerializeField]
        private Button _claimButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _claimButton.onClick.AddListener(OnClaimButton);
        }

        /// <summary>
        /// The claim adds only the XP; the coins are paid by whoever hears onClaim.
        /// </summary>
        private void OnClaimButton()
        {
            ProgressionReward reward = ProgressionManager.instance.ClaimAllAchievements();

            if (onClaim != null)
            {
                onClaim(reward, _claimButton.transform);
            }
        }
    }
}
