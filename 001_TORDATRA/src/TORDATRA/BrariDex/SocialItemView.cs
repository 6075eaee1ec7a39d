/*
 * Unlocks a skin in exchange for visiting a social network page. Clicking a locked item opens the
 * chosen network's page through ViralityManager, then unlocks and selects the skin two seconds
 * later. Once unlocked, a click behaves like a plain skin item.
 */
using System.Collections;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class SocialItemView : SkinItemView
    {
        [SerializeField]
        private SocialNetwork _socialNetwork;

        protected override void OnClick()
        {
            if (_data.isUnlocked)
            {
                base.OnClick();
            }
            else
            {
                // The unlock coroutine is started before the page opens, so the unlock does not
                // wait for any return from the social app.
                StartCoroutine(DelayedUnlock());
                switch (_socialNetwork)
                {
                    case SocialNetwork.Facebook:
                        ViralityManager.instance.OpenFacebookPage();
                        break;
                    case SocialNetwork.Instagram:
                        ViralityManager.instance.OpenInstagramPage();
                        break;
                    case SocialNetwork.Twitter:
                        ViralityManager.instance.OpenTwitterPage();
                        break;
                    case SocialNetwork.YouTube:
                        ViralityManager.instance.OpenYouTubePage();
                        break;
                }
            }
        }

        protected IEnumerator DelayedUnlock()
        {
            // Real-time wait, so a time scale of 0 does not hold back the unlock.
            yield return new WaitForSecondsRealtime(2);
            SkinManager.instance.UnlockSkin(_data, false);
            SkinManager.instance.SetSelectedSkin(data);
        }
    }
}
