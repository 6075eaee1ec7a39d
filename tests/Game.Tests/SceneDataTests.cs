/*
 * Boots the start's scenes and checks that their data drives the game's own classes. A worn secret
 * skin shows its display name. A tap on the inventory preview sets the Wheelie trigger on the
 * intro bike's animator. An owned no-ads product turns ads off and hides its button.
 */
using TMPro;
using TrickShotStart;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>The scene data that lets the game's own classes run: skins, the inventory preview, the store buttons.</summary>
    public class SceneDataTests : World
    {
        [Fact]
        public void TheWornSecretSkinIsShownWithItsName()
        {
            PlayerPrefs.SetInt("SKIN_secret_ninja", 1);
            PlayerPrefs.SetString("SEL__Character", "secret_ninja");
            Boot();
            Assert.Equal("Ninja", Find<TextMeshProUGUI>("CurrentSkinName").text);
        }

        [Fact]
        public void ATapOnTheInventoryPreviewMakesTheBikerPopAWheelie()
        {
            Boot();
            Assert.Null(Tap("InventoryPreview"));
            Assert.True(Find<MotoIntro>().motorbikeAnimator.IsTriggerSet("Wheelie"));
        }

        [Fact]
        public void TheBoughtNoAdsProductTurnsTheAdsOffForGoodAndHidesItsButton()
        {
            Boot();
            // The owned flag is cleared in finally because the store listener is reached through a
            // shared Instance and would otherwise carry ownership into later tests.
            CodelessIAPStoreListener.Instance.SetOwned(Scenes.NoAdsProductId);
            try
            {
                Assert.Null(Tap("NoAdsButton"));
                Wait(0.1f);
                Assert.True(AdsManager.instance.hasBoughtNoAds);
                Assert.False(Find<NoAdsButton>().gameObject.activeSelf);
            }
            finally
            {
                CodelessIAPStoreListener.Instance.SetOwned(Scenes.NoAdsProductId, false);
            }
        }
    }
}
