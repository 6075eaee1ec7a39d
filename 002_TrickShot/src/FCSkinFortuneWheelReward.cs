using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

    [CreateAssetMenu(fileName = "FCSkinFortuneWheelReward", menuName = "FlipCity/Fortune Wheel/Skin Reward", order = 1)]
    public class FCSkinFortuneWheelReward : TORDATRA.BrariDex.SkinFortuneWheelReward
    {
        /// <summary>
        /// After the base claim, the won skin is equipped and shown in the skin popup.
        /// </summary>
        public override void Claim()
        {
            base.Claim();

            SkinManager.instance.SetSelectedSkin(_skin);

            // Parameters must be set before showing, because OnShow reads the stored skin. The
            // popup waits for the wheel's popup, which still has the spin to show.
            PopupView.GetPopup<FCSkinPopup>(false).SetParameters(_skin);
            PopupView.QueuePopup(PopupView.GetPopup<FCSkinPopup>(false));
        }

    }
