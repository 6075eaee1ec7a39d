/*
 * Exercises the skin shop in the start scenes: default selections, the inventory pages and their
 * item views, the social, VIP and gift unlock paths, rarity containers and colours, the skin
 * popups, and the gacha with its forced first draws, rising price, balance badge and tick order.
 * Helpers read state straight from PlayerPrefs, where SEL__ plus a category holds the selection
 * and SKIN_ plus a name set to 1 marks an unlock. BootWithPopups lets a test add objects under the
 * popup host while the Views scene is being built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using TMPro;
using TORDATRA.BrariDex;
using TrickShot;
using TrickShotStart;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shop in the start's scenes: skins, the inventory pages and their items, the skin popups, the gacha.</summary>
    public class ShopTests : World
    {
        private static string TextOf(string name) => Find<TextMeshProUGUI>(name).text;

        private static SkinData Skin(string name) => SkinManager.instance.GetSkin<SkinData>(name);

        private static string Selected(string category) => PlayerPrefs.GetString("SEL__" + category);

        private static bool Unlocked(string skin) => PlayerPrefs.GetInt("SKIN_" + skin) == 1;

        /// <summary>A tap on the item of type T that shows the skin, as the start's "tap NAME N".</summary>
        private static void TapItem<T>(string skin) where T : SkinItemView
        {
            // Many item buttons share one object name. The test finds the button by skin name,
            // then taps by its 1-based position among the reachable buttons with that name, so the
            // third such button is tapped as 3.
            Button button = UnityEngine.Object.FindObjectsOfType<T>().First(i => i.data.name == skin).GetComponent<Button>();
            var named = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == button.name && ScreenText.Reachable(b)).ToList();
            Assert.Null(Player.Tap(button.name, named.IndexOf(button) + 1));
        }

        /// <summary>Boots the start's scenes with more put under the popup host, as another scene file would.</summary>
        private static void BootWithPopups(Action<Transform> popups)
        {
            // Only the classic mode is set up before the Boot scene loads.
            Scenes.GameModes = new List<GameMode> { Scenes.GameModeAsset<GameMode>("classic", "Classic", Color.white) };
            SceneManager.Register("Boot", Scenes.Boot);
            SceneManager.Register("Classic", Scenes.Classic);
            // The Views scene is wrapped so the callback runs right after Scenes.Views builds the
            // popup host, found even while it is inactive.
            SceneManager.Register("Views", () =>
            {
                Scenes.Views();
                popups(UnityEngine.Object.FindObjectOfType<PopupView>(true).transform);
            });
            SceneManager.LoadNow("Boot");
            UntilViewsAreUp();
        }

        [Fact]
        public void DefaultSkinsAreSelectedAndASocialItemUnlocksItsSkinFreeAndSelectsIt()
        {
            Boot();
            var selections = new List<(string, string)>();
            SkinManager.onSkinSelected += (skin, category) => selections.Add((skin.name, category));
            // After boot, the three default skins are selected and the default rider is marked
            // unlocked.
            Assert.Equal(("RiderDefault", "BikeDefault", "HelmetDefault"), (Selected("Character"), Selected("Motorbike"), Selected("Accessory")));
            Assert.True(Unlocked("RiderDefault"));
            Assert.Null(Tap("FooterInventory"));

            // A tap on RiderRed's item fires no selection event.
            TapItem<TSItemView>("RiderRed");
            Assert.Empty(selections);

            FCItemView view = UnityEngine.Object.FindObjectsOfType<FCItemView>().First(i => i.data.name == "RiderFacebook");
            // The Facebook item starts locked. Its tap opens one URL, and after 2.5 s the skin is
            // unlocked and selected while the balance stays 380.
            Assert.True(((GameObject)Field(view, "_lock")).activeSelf);
            Assert.Null(Tap("FacebookItem"));
            Assert.Single(Application.openedUrls);
            Wait(2.5f);
            Assert.True(Unlocked("RiderFacebook"));
            Assert.Equal(380, StatsManager.instance.currency);
            Assert.Equal("RiderFacebook", Selected("Character"));
            Assert.Null(Tap("MainButton"));
            // By the time the popup's main button is tapped, exactly one selection event has
            // fired. The item has swapped its lock object for the unlock one.
            Assert.Equal(("RiderFacebook", "Character"), selections.Single());
            Assert.Equal("Facebook Rider", TextOf("CurrentSkinName"));
            Assert.False(((GameObject)Field(view, "_lock")).activeSelf);
            Assert.True(((GameObject)Field(view, "_unlock")).activeSelf);

            // Tapping the default rider again moves both the selection and the shown name back.
            TapItem<TSItemView>("RiderDefault");
            Assert.Equal("RiderDefault", Selected("Character"));
            Assert.Equal("Rider", TextOf("CurrentSkinName"));
        }

        [Fact]
        public void FCInventorySortsByUnlockTypeAndEachTypeOfItemDoesItsOwnThing()
        {
            BootWithPopups(popups =>
            {
                // The rewards' popups that these items open, and the image and outline that the subscription popup recolours.
                popups.gameObject.AddComponent<Image>();
                popups.gameObject.AddComponent<Outline>();
                SubscriptionPopup subscription = Build.Add<SubscriptionPopup>("SubscriptionPopup", popups);
                subscription.Set("_startButton", Build.Button("StartVIPButton", subscription.transform)).Set("_loading", Build.Make("Loading", subscription.transform))
                    .Set("description", Build.Label("VIPDescription", subscription.transform));
                Build.Add<DailyGiftPopup>("DailyGiftPopup", popups).Set("_verticalLayoutGroup", Build.Make("DailyGiftRows").transform);
                Build.Add<DailyGiftManager>("DailyGiftManager", null).Set("_dailyGiftRewards", new DailyGiftReward[0]).Set("_notify", false);
            });
            Assert.Null(Tap("FooterInventory"));

            FCInventoryPage page = Find<FCInventoryPage>("CharacterPage");
            // The character page lists its items grouped by how they unlock, not in name order.
            Assert.Equal(new[] { "RiderDefault", "RiderVIP", "RiderFacebook", "secret_ninja", "RiderGift", "halloween_pumpkin", "RiderRed", "RiderGold", "RiderNinja" },
                page.GetComponentsInChildren<FCItemView>().Select(i => i.data.name));

            // Here a single Host.Step after the URL unlocks the skin. After the popup closes, a
            // second tap on the item selects it.
            TapItem<FCItemView>("RiderFacebook");
            Assert.Single(Application.openedUrls);
            Host.Step();
            Assert.True(Unlocked("RiderFacebook"));
            Assert.Equal(380, StatsManager.instance.currency);
            Assert.Null(Tap("MainButton"));
            TapItem<FCItemView>("RiderFacebook");
            Assert.Equal("RiderFacebook", Selected("Character"));

            // The VIP item opens the subscription popup and the gift item opens the daily gift
            // popup. Neither unlocks its skin.
            TapItem<FCItemView>("RiderVIP");
            Assert.IsType<SubscriptionPopup>(PopupView.currentPopup);
            Assert.Null(Tap("MainButton"));
            TapItem<FCItemView>("RiderGift");
            Assert.IsType<DailyGiftPopup>(PopupView.currentPopup);
            Assert.False(Unlocked("RiderVIP") || Unlocked("RiderGift"));
        }

        [Fact]
        public void TSInventoryHasAContainerPerPoolAndRarityTintedByTheRarity()
        {
            Boot();
            // Names are sorted, so the checks do not depend on child order inside each container.
            string[] Skins(string container) => Find<Transform>(container).GetComponentsInChildren<TSItemView>().Select(i => i.data.name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "BikeChopper", "BikeDefault", "HelmetDefault", "HelmetHorns", "RiderDefault", "RiderRed" }, Skins("CommonSkins"));
            Assert.Equal(new[] { "BikeCross", "RiderGold" }, Skins("RareSkins"));
            Assert.Equal(new[] { "HelmetCrown", "RiderNinja" }, Skins("EpicSkins"));
            Assert.Equal(new[] { "BikeVIP", "RiderVIP" }, Skins("LegendarySkins"));

            // The epic colour differs from white and tints both the Epic title and each epic
            // item's private mask fill image.
            Color epic = RarityManager.instance.GetRarityColor(SkinRarity.Epic);
            Assert.NotEqual(Color.white, epic);
            Assert.Equal(epic, Find<LocalizedTMP>("EpicTitle").color);
            Assert.Equal("Epic", Find<LocalizedTMP>("EpicTitle").text);
            TSItemView ninja = Find<Transform>("EpicSkins").GetComponentsInChildren<TSItemView>().First(i => i.data.name == "RiderNinja");
            Assert.Equal(epic, ((Image)Field(ninja, "_maskFillImage")).color);
            Assert.Equal("Rider", TextOf("CurrentSkinName"));
        }

        [Fact]
        public void SkinPopupsShowTheSkinWithItsRarityAndEquipIt()
        {
            Boot();
            Assert.Null(Tap("FooterInventory"));
            // Claiming a fortune-wheel reward for RiderNinja shows the FC skin popup with the
            // rarity as its message, in the rarity colour. The skin is selected at once and the
            // balance is unchanged.
            var reward = ScriptableObject.CreateInstance<FCSkinFortuneWheelReward>().Set("_skin", Skin("RiderNinja"));
            reward.Claim();
            Assert.IsType<FCSkinPopup>(PopupView.currentPopup);
            Assert.Equal(("New skin!", "Epic", "Equip"), (TextOf("Title"), TextOf("Message"), TextOf("MainButtonText")));
            Assert.Equal(RarityManager.instance.GetRarityColor(SkinRarity.Epic), Find<TextMeshProUGUI>("Message").color);
            Assert.Same(Skin("RiderNinja").sprite, Find<Image>("FCSkinImage").sprite);
            Assert.Equal("RiderNinja", Selected("Character"));
            Assert.Equal(380, StatsManager.instance.currency);
            Assert.Null(Tap("MainButton"));

            // Nothing in the game opens TrickShot's skin popup; it is shown here as a caller would.
            PopupView.GetPopup<TSSkinPopup>().SetParameters(Skin("RiderRed"));
            PopupView.ShowPopup<TSSkinPopup>();
            Assert.Equal(("Congratulations!", "Common", "Continue"), (TextOf("Title"), TextOf("Message"), TextOf("MainButtonText")));
            Assert.Same(Skin("RiderRed").sprite, Find<Image>("TSSkinImage").sprite);
        }

        [Fact]
        public void GachaGivesTheForcedSkinsFirstThenAWeightedLockedSkinChargingThePrice()
        {
            // Events are cleared before boot. A GameAnalytics adapter is pushed into the manager's
            // private adapter list so the gacha's design event gets recorded.
            GameAnalytics.Reset();
            // Red Rider, one of the first draw's skins, was unlocked before: the first draw gives the other.
            PlayerPrefs.SetInt("SKIN_RiderRed", 1);
            Boot();
            ((List<IAnalyticsAdapter>)Field(AnalyticsManager.instance, "_adapters")).Add(ScriptableObject.CreateInstance<GameAnalyticsAdapter>());
            var unlocked = new List<(SkinData skin, bool isGacha)>();
            SkinManager.onSkinUnlocked += (skin, isGacha) => unlocked.Add((skin, isGacha));
            Assert.Null(Tap("FooterInventory"));

            // With RiderRed already owned, the first draw gives BikeChopper. The popup starts on
            // the character page and moves to the motorbike page within 5 s, and closing it leaves
            // BikeChopper selected.
            Assert.Null(Tap("GachaButton"));
            Assert.Equal("BikeChopper", unlocked.Single().skin.name);
            Assert.Equal((230, "200"), (StatsManager.instance.currency, TextOf("GachaPrice")));
            Assert.Contains("design Unlock Random Skin:1th time 0", GameAnalytics.events);
            Assert.IsType<FCGachaPopup>(PopupView.currentPopup);
            Assert.Equal("CharacterPage", FCInventoryPageManager.instance.focusedPage.id);
            Wait(5f);
            Assert.Equal("MotorbikePage", FCInventoryPageManager.instance.focusedPage.id);
            Assert.Null(Tap("MainButton"));
            Assert.Equal("BikeChopper", Selected("Motorbike"));

            Assert.Null(Tap("GachaButton"));
            Assert.Contains(unlocked[1].skin.name, new[] { "RiderGold", "BikeCross" });
            // Each draw charges the price shown before it, and the price rises by 50. A draw at
            // 200 takes 230 to 30; after adding 250, a draw at 250 leaves 30 again.
            Assert.Equal((30, "250"), (StatsManager.instance.currency, TextOf("GachaPrice")));
            Wait(5f);
            // This popup is left through AdditionalButton rather than the main button.
            Assert.Null(Tap("AdditionalButton"));

            // The locked list is read before the third draw, which must be flagged as gacha and
            // come from that list.
            List<SkinData> locked = SkinManager.instance.GetLockedSkins(null);
            StatsManager.instance.AddCurrency(250);
            Assert.Null(Tap("GachaButton"));
            Assert.Equal(3, unlocked.Count);
            Assert.True(unlocked[2].isGacha);
            Assert.Contains(unlocked[2].skin, locked);
            Assert.Equal((30, "300"), (StatsManager.instance.currency, TextOf("GachaPrice")));
        }

        [Fact]
        public void GachaIsRefusedWithoutEnoughCoinsAndItsBadgeFollowsTheBalance()
        {
            PlayerPrefs.SetInt("currency", 60);
            Boot();
            Assert.Null(Tap("FooterInventory"));
            GameObject badge = Find<Text>("GachaBadgeIcon").gameObject;
            Assert.False(badge.activeSelf);
            // At 60 coins the tap is expected to return non-null. The coins stay at 60 and nothing
            // beyond the default skins is unlocked.
            Assert.NotNull(Tap("GachaButton"));
            Assert.Equal(60, StatsManager.instance.currency);
            Assert.Equal(0, SkinManager.instance.GetUnockedSkinsCount() - SkinManager.instance.GetDefaultSkins().Length);

            // Adding 40 makes 100, which turns the badge on and pays for exactly one draw, leaving
            // 0 and the badge off again.
            StatsManager.instance.AddCurrency(40);
            Assert.True(badge.activeSelf);
            Assert.Null(Tap("GachaButton"));
            Assert.Equal(0, StatsManager.instance.currency);
            Assert.False(badge.activeSelf);

            // A destroyed badge no longer hears the balance.
            UnityEngine.Object.Destroy(Find<GachaBadge>());
            // Destroy only takes effect at the end of a frame, so a step runs before the balance
            // changes. The destroyed badge must then ignore the new 1000 coins.
            Host.Step();
            StatsManager.instance.AddCurrency(1000);
            Assert.False(badge.activeSelf);
        }

        [Fact]
        public void GachaTicksGoThroughTheSkinsInAnEvenOrder()
        {
            Boot();
            // One free draw first, then 600 rolls of RollGacha, each reading only its first tick
            // and counting how often it is the first locked skin.
            SkinData drawn = SkinManager.instance.UnlockRandomSkin(isFree: true);
            List<SkinData> locked = SkinManager.instance.GetLockedSkins(null);
            int firstIsFirstLocked = 0;
            for (int roll = 0; roll < 600; roll++)
            {
                IEnumerator<SkinData> ticks = SkinManager.instance.RollGacha(drawn, locked.Count + 1, new List<SkinData>());
                ticks.MoveNext();
                if (ticks.Current == locked[0]) firstIsFirstLocked++;
            }
            // One in six of the locked skins comes first.
            Assert.InRange(firstIsFirstLocked, 60, 140);
        }

        [Fact]
        public void SkinsLockedOrUnlockedByHandKeepTheirPoolsAndSelections()
        {
            Boot();
            // A skin with an empty pool is added through Tool_AddNewSkins. Locking the selected
            // HelmetHorns sends the accessory back to HelmetDefault and leaves the character on
            // RiderDefault.
            SkinData horns = Skin("HelmetHorns"), poolless = ScriptableObject.CreateInstance<SkinData>();
            poolless.id = "Poolless";
            poolless.pool = "";
            SkinManager.instance.Tool_AddNewSkins(new List<SkinData> { poolless });
            SkinManager.instance.UnlockSkin(horns, true);
            SkinManager.instance.SetSelectedSkin(horns);
            SkinManager.instance.LockSkin(horns);
            Assert.Equal(("RiderDefault", "HelmetDefault"), (Selected("Character"), Selected("Accessory")));

            // Unlocking and locking the poolless skin must go through, and UnlockAll then unlocks
            // every skin, that one included.
            SkinManager.instance.UnlockSkin(poolless, true);
            SkinManager.instance.LockSkin(poolless);
            SkinManager.instance.UnlockAll();
            Assert.True(Unlocked("Poolless"));
            Assert.Equal(SkinManager.instance.GetSkinsCount(), SkinManager.instance.GetUnockedSkinsCount());
        }

        [Fact]
        public void TSGachaPopupTicksThroughTheSkinsAndSelectsTheDrawnOne()
        {
            // A scene whose first gacha popup is TrickShot's.
            BootWithPopups(popups => popups.Find("TSGachaPopup").SetSiblingIndex(popups.Find("FCGachaPopup").GetSiblingIndex()));
            Assert.Null(Tap("FooterInventory"));
            SkinData drawn = null;
            SkinManager.onSkinUnlocked += (skin, isGacha) => drawn = skin;

            // The gacha tap now opens the TS popup. After its 5 s of ticks, the drawn skin is
            // selected in its own category and the message shows its rarity in that rarity's
            // colour.
            Assert.Null(Tap("GachaButton"));
            Assert.IsType<TSGachaPopup>(PopupView.currentPopup);
            Assert.Equal("New Ball!", TextOf("Title"));
            Wait(5f);
            Assert.Equal(drawn.name, Selected(drawn.category));
            Assert.Equal("Common", TextOf("Message"));
            Assert.Equal(RarityManager.instance.GetRarityColor(SkinRarity.Common), Find<TextMeshProUGUI>("Message").color);
            Assert.Null(Tap("MainButton"));
            Assert.Null(PopupView.currentPopup);
        }
    }
}
