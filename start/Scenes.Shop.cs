/*
 * Builds the shop's objects in two passes. BootShop runs in the boot scene: it creates the skin
 * assets and registers them with a SkinManager, together with the draw price of the sold pool and
 * the skins owned from the start, and gives each rarity a colour and a name row through a
 * RarityManager. ViewsShop and InventoryStartPage run while the UI scene is built. They find
 * objects made by Scenes.cs by path and wire the draw button, its badge, the draw and won-skin
 * popups and the inventory pages. The UI pass looks skins up by id through SkinManager.instance,
 * so the boot pass must already have run.
 */
using System.Collections.Generic;
using TMPro;
using TrickShot;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;
using static TrickShotStart.Build;

namespace TrickShotStart
{
    /// <summary>
    /// The shop: skins and their pools, rarities, the inventory pages, the gacha and the skin popups.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>Price of a draw in the "Default" pool, and its rise per skin unlocked there.</summary>
        public const int GachaPrice = 100, GachaPriceIncrease = 50;

        /// <summary>Localization ids of the rarity names (rows 31xx) and of the skins' display names (rows 32xx).</summary>
        private static readonly Dictionary<SkinRarity, int> RarityTextIds = new Dictionary<SkinRarity, int>
        {
            { SkinRarity.Common, 3101 }, { SkinRarity.Rare, 3102 }, { SkinRarity.Epic, 3103 },
            { SkinRarity.Legendary, 3104 }, { SkinRarity.Social, 3105 }, { SkinRarity.Secret, 3106 },
        };

        /// <summary>
        /// Runs once in the boot scene, called by Scenes.Boot after BootServices. Every later
        /// SkinAsset lookup returns one of the skin assets created here.
        /// </summary>
        static partial void BootShop()
        {
            // Skins are grouped by category. Within a category, order counts up from 0, and text
            // ids start at 3201 for riders, 3211 for bikes and 3221 for helmets. List positions
            // matter: the default unlocks below take entries 0, 7 and 12 (RiderDefault,
            // BikeDefault, HelmetDefault), so inserting or reordering entries changes which skins
            // a new player owns.
            var skins = new List<SkinData>
            {
                Skin("RiderDefault", FCSkinData.CATEGORY_CHARACTER, "Default", SkinRarity.Common, SkinUnlockingType.Normal, 0, 3201),
                Skin("RiderRed", FCSkinData.CATEGORY_CHARACTER, "Default", SkinRarity.Common, SkinUnlockingType.Normal, 1, 3202),
                Skin("RiderGold", FCSkinData.CATEGORY_CHARACTER, "Default", SkinRarity.Rare, SkinUnlockingType.Normal, 2, 3203),
                Skin("RiderNinja", FCSkinData.CATEGORY_CHARACTER, "Default", SkinRarity.Epic, SkinUnlockingType.Normal, 3, 3204),
                Skin("RiderVIP", FCSkinData.CATEGORY_CHARACTER, "VIP", SkinRarity.Legendary, SkinUnlockingType.VIP, 4, 3205),
                Skin("RiderFacebook", FCSkinData.CATEGORY_CHARACTER, "Social", SkinRarity.Social, SkinUnlockingType.Facebook, 5, 3206),
                Skin("RiderGift", FCSkinData.CATEGORY_CHARACTER, "Gift", SkinRarity.Secret, SkinUnlockingType.DailyGift, 6, 3207),
                Skin("BikeDefault", FCSkinData.CATEGORY_MOTORBIKE, "Default", SkinRarity.Common, SkinUnlockingType.Normal, 0, 3211),
                Skin("BikeChopper", FCSkinData.CATEGORY_MOTORBIKE, "Default", SkinRarity.Common, SkinUnlockingType.Normal, 1, 3212),
                Skin("BikeCross", FCSkinData.CATEGORY_MOTORBIKE, "Default", SkinRarity.Rare, SkinUnlockingType.Normal, 2, 3213),
                Skin("BikeVIP", FCSkinData.CATEGORY_MOTORBIKE, "VIP", SkinRarity.Legendary, SkinUnlockingType.VIP, 3, 3214),
                Skin("BikeInstagram", FCSkinData.CATEGORY_MOTORBIKE, "Social", SkinRarity.Social, SkinUnlockingType.Instagram, 4, 3215),
                Skin("HelmetDefault", FCSkinData.CATEGORY_ACCESSORY, "Default", SkinRarity.Common, SkinUnlockingType.Normal, 0, 3221),
                Skin("HelmetHorns", FCSkinData.CATEGORY_ACCESSORY, "Default", SkinRarity.Common, SkinUnlockingType.Normal, 1, 3222),
                Skin("HelmetCrown", FCSkinData.CATEGORY_ACCESSORY, "Default", SkinRarity.Epic, SkinUnlockingType.Normal, 2, 3223),
                Skin("HelmetTwitter", FCSkinData.CATEGORY_ACCESSORY, "Social", SkinRarity.Social, SkinUnlockingType.Twitter, 3, 3224),
            };
            // Only the "Default" pool is sold; the VIP, social and gift pools have no price, so their unlocks are free.
            Add<SkinManager>("SkinManager", null).Set("_usedSkins", skins.ToArray())
                .Set("_gachaPrices", new[] { new SkinManager.GachaPrice { poolName = "Default", price = GachaPrice, priceIncrease = GachaPriceIncrease } })
                .Set("_defaultUnlockedSkins", new[] { skins[0], skins[7], skins[12] });

            // One properties entry is made per rarity. The colour table and RarityTextIds hold the
            // same six keys, so the RarityTextIds lookup in the loop always finds an id. A rarity
            // added to the colour table alone would throw KeyNotFoundException there.
            var rarities = new List<RarityManager.SkinRarityProperties>();
            var colors = new Dictionary<SkinRarity, Color>
            {
                { SkinRarity.Common, new Color(0.7f, 0.7f, 0.7f) }, { SkinRarity.Rare, new Color(0.2f, 0.5f, 1f) },
                { SkinRarity.Epic, new Color(0.6f, 0.2f, 0.9f) }, { SkinRarity.Legendary, new Color(1f, 0.75f, 0.1f) },
                { SkinRarity.Social, new Color(0.25f, 0.4f, 0.7f) }, { SkinRarity.Secret, new Color(0.1f, 0.8f, 0.4f) },
            };
            foreach (var rarity in colors)
                rarities.Add(new RarityManager.SkinRarityProperties { rarity = rarity.Key, color = rarity.Value, localizationKey = (LocalizationKey)RarityTextIds[rarity.Key] });
            Add<RarityManager>("RarityManager", null).Set("_rarityProperties", rarities.ToArray());
        }

        /// <summary>
        /// Creates one skin asset in memory. Only Rare (weight 2) and Epic (weight 1) are set
        /// apart; every other rarity, Legendary, Social and Secret included, gets weight 3. In the
        /// Default character pool that gives RiderDefault 3, RiderRed 3, RiderGold 2 and RiderNinja
        /// 1.
        /// </summary>
        private static TSSkinData Skin(string id, string category, string pool, SkinRarity rarity, SkinUnlockingType type, int order, int textId)
        {
            TSSkinData skin = ScriptableObject.CreateInstance<TSSkinData>();
            // The id doubles as the object's name, so a lookup by either one finds the same skin.
            skin.name = skin.id = id;
            skin.category = category;
            skin.pool = pool;
            skin.rarity = rarity;
            skin.skinUnlockingType = type;
            skin.order = order;
            // Common skins come out of a draw three times as often as epic ones.
            skin.weight = rarity == SkinRarity.Rare ? 2f : rarity == SkinRarity.Epic ? 1f : 3f;
            // The sprite has no texture; only its name, set to the skin id, tells it apart.
            skin.sprite = new Sprite { name = id };
            // The text id is cast straight to LocalizationKey, so it must be a row of the
            // localization table, e.g. 3205 for RiderVIP.
            skin.localizedDisplayText = (LocalizationKey)textId;
            return skin;
        }

        /// <summary>
        /// Goes through the SkinManager singleton, so it only works once BootShop has registered
        /// the skins. Every id passed to it in this file is listed in BootShop.
        /// </summary>
        private static SkinData SkinAsset(string name) => SkinManager.instance.GetSkin<SkinData>(name);

        /// <summary>
        /// Called from Views after StartPages and Popups have built the objects it looks up by
        /// path. If those names change, the Find calls here return null.
        /// </summary>
        static partial void ViewsShop(Transform viewport, Transform popups, List<ViewManager.ViewConfig> views)
        {
            // The gacha draws a skin: the button sits on the inventory page, the badge on the footer's inventory tab.
            Transform page = viewport.Find("StartPages/StartContent/StartPageContainer/" + FCStartPageManager.PAGE_SHOP);
            // The draw button is handed the shade, price text and Animator made for it. Its forced
            // first-draw lists name the Default-pool skins with order 1 (RiderRed, BikeChopper)
            // and order 2 (RiderGold, BikeCross).
            Button gacha = Button("GachaButton", page, typeof(FCGachaButton), typeof(Animator));
            CanvasGroup shade = Make("GachaShade", gacha.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            TextMeshProUGUI price = Add<TextMeshProUGUI>("GachaPrice", gacha.transform);
            gacha.GetComponent<FCGachaButton>().Set("_canvasGroup", shade).Set("_animator", gacha.GetComponent<Animator>()).Set("_priceTextMeshPro", price)
                .Set("_forceFirstSkinRewards", true)
                .Set("_firstGatchaSkinPossibilities", new List<SkinData> { SkinAsset("RiderRed"), SkinAsset("BikeChopper") })
                .Set("_secondGatchaSkinPossibilities", new List<SkinData> { SkinAsset("RiderGold"), SkinAsset("BikeCross") });
            // Footer buttons are named "Footer" plus their page id with "Page" removed (see
            // StartPages). This path finds the inventory tab when the shop page id is
            // "InventoryPage".
            Transform tab = viewport.Find("Footer/FooterInventory");
            tab.gameObject.AddComponent<GachaBadge>().Set("_icon", Label("GachaBadgeIcon", tab, "!").gameObject);

            // The popups of a draw and of a won skin, under the popup host. A draw opens the first GachaPopup found.
            Transform buttons = popups.Find("Buttons");
            // A single CanvasGroup on the popup host's Buttons object goes to both draw popups, so
            // both act on the same MainButton and AdditionalButton that Popups created.
            CanvasGroup buttonGroup = buttons.gameObject.AddComponent<CanvasGroup>();
            FCGachaPopup fcGacha = Add<FCGachaPopup>("FCGachaPopup", popups);
            fcGacha.Set("_image", PopupImage("FCGachaImage", fcGacha.transform)).Set("_buttonCanvasGroup", buttonGroup)
                .Set("_rarityColor", Add<Image>("FCGachaRarity", fcGacha.transform)).Set("_background", Add<Image>("FCGachaBackground", fcGacha.transform));
            // The TS and FC variants of each popup get the same parts, and the TS ones also get a
            // Mask. Each popup image sits in its own frame object made by PopupImage.
            TSGachaPopup tsGacha = Add<TSGachaPopup>("TSGachaPopup", popups);
            tsGacha.Set("_image", PopupImage("TSGachaImage", tsGacha.transform)).Set("_buttonCanvasGroup", buttonGroup)
                .Set("_rarityColor", Add<Image>("TSGachaRarity", tsGacha.transform)).Set("_mask", Add<Mask>("TSGachaMask", tsGacha.transform))
                .Set("_background", Add<Image>("TSGachaBackground", tsGacha.transform));
            // The per-rarity particle lists start empty, so neither won-skin popup has particles
            // set up for any rarity.
            FCSkinPopup fcSkin = Add<FCSkinPopup>("FCSkinPopup", popups);
            fcSkin.Set("_image", PopupImage("FCSkinImage", fcSkin.transform)).Set("_rarityColor", Add<Image>("FCSkinRarity", fcSkin.transform))
                .Set("_parentParticules", Make("FCSkinParticles", fcSkin.transform).transform).Set("_gatcha", Make("FCSkinGacha", fcSkin.transform))
                .Set("_gunBackground", Add<Image>("FCSkinBackground", fcSkin.transform)).Set("_rarityParticules", new List<FCSkinPopup.ParticulesPerRarity>());
            TSSkinPopup tsSkin = Add<TSSkinPopup>("TSSkinPopup", popups);
            tsSkin.Set("_image", PopupImage("TSSkinImage", tsSkin.transform)).Set("_rarityColor", Add<Image>("TSSkinRarity", tsSkin.transform))
                .Set("_mask", Add<Mask>("TSSkinMask", tsSkin.transform)).Set("_parentParticules", Make("TSSkinParticles", tsSkin.transform).transform)
                .Set("_gatcha", Make("TSSkinGacha", tsSkin.transform)).Set("_gunBackground", Add<Image>("TSSkinBackground", tsSkin.transform))
                .Set("_rarityParticules", new List<TSSkinPopup.ParticulesPerRarity>());
        }

        /// <summary>The skin image of a popup, inside the frame that the popup shows and hides.</summary>
        private static Image PopupImage(string name, Transform popup) => Add<Image>(name, Make(name + "Frame", popup).transform);

        /// <summary>
        /// The start page "InventoryPage": TrickShot's inventory, skins of each pool by rarity, the social
        /// items, and the FlipCity inventory, one page per skin category.
        /// </summary>
        private static void InventoryStartPage(Transform pages)
        {
            // The page takes FCStartPageManager.PAGE_SHOP as its name, the same id that ViewsShop
            // later uses in its Find path.
            TSInventoryPage page = Add<TSInventoryPage>(FCStartPageManager.PAGE_SHOP, pages);
            var containers = new List<TSInventoryPage.SkinContainer>();
            // One section is made per pool and rarity pair: Common, Rare and Epic from Default,
            // Legendary from VIP, Secret from Gift. Social has no section; its three skins appear
            // as the social items below. Object names come from the rarity (CommonSection,
            // CommonTitle, CommonSkins), so a rarity used twice here would give duplicate names.
            foreach (var (pool, rarity) in new[] { ("Default", SkinRarity.Common), ("Default", SkinRarity.Rare), ("Default", SkinRarity.Epic), ("VIP", SkinRarity.Legendary), ("Gift", SkinRarity.Secret) })
            {
                Transform section = Make(rarity + "Section", page.transform).transform;
                // The title reads the same 31xx row that RarityManager uses for this rarity's
                // name.
                Add<LocalizedTMP>(rarity + "Title", section).Set("_localizationId", (LocalizationKey)RarityTextIds[rarity]);
                containers.Add(new TSInventoryPage.SkinContainer { poolName = pool, rarity = rarity, parent = Make(rarity + "Skins", section).transform });
            }
            Transform social = Make("SocialItems", page.transform).transform;
            // Each social item looks up its skin by id, so the id must match a skin created in
            // BootShop.
            SocialItem("FacebookItem", social, "RiderFacebook", SocialNetwork.Facebook);
            SocialItem("InstagramItem", social, "BikeInstagram", SocialNetwork.Instagram);
            SocialItem("TwitterItem", social, "HelmetTwitter", SocialNetwork.Twitter);
            // The preview of the worn skins: a tap makes the biker show off (GameModeIntro's cool move).
            Button("InventoryPreview", page.transform, typeof(InventoryPreview));
            // The page shows character skins. Its item template is built once by TSItemPrefab and
            // kept by reference.
            page.Set("_category", FCSkinData.CATEGORY_CHARACTER).Set("_containers", containers.ToArray())
                .Set("_currentSkinName", Add<TextMeshProUGUI>("CurrentSkinName", page.transform)).Set("_currentSkinImage", Add<Image>("CurrentSkinImage", page.transform))
                .Set("_skinItemPrefab", TSItemPrefab()).Set("_itemSelection", Make("TSSelection", page.transform).transform).Set("_socialItemsContainer", social);

            // A second pager sits inside the inventory, laid out like StartPages. It has a content
            // object holding a horizontal page container and a mask, and the ScrollRect and
            // ScrollSnap on the manager's own object are wired to them.
            FCInventoryPageManager categories = Make("SkinCategories", page.transform, typeof(Image), typeof(FCInventoryPageManager)).GetComponent<FCInventoryPageManager>();
            Transform content = Make("CategoryContent", categories.transform).transform;
            Transform categoryPages = Make("CategoryPageContainer", content, typeof(HorizontalLayoutGroup)).transform;
            Make("CategoryMask", categories.transform, typeof(RectMask2D));
            categories.GetComponent<ScrollRect>().content = (RectTransform)content;
            categories.GetComponent<ScrollSnap>().Set("_scrollRect", categories.GetComponent<ScrollRect>()).Set("_layoutGroup", categoryPages.GetComponent<HorizontalLayoutGroup>());
            // One page is made per category and named after it plus "Page". That is why the
            // default page id below is built the same way.
            foreach (string category in new[] { FCSkinData.CATEGORY_CHARACTER, FCSkinData.CATEGORY_MOTORBIKE, FCSkinData.CATEGORY_ACCESSORY })
                CategoryPage(category, categoryPages);
            // _showModesId is left empty here, unlike the start pager's { 0 }.
            categories.Set("_pageContainer", categoryPages).Set("_defaultPageId", FCSkinData.CATEGORY_CHARACTER + "Page")
                .Set("_showModesId", new List<int>()).Set("_pagesToExcludeOnSoftLaunch", new Page[0]);
        }

        /// <summary>A FlipCity inventory page: the skins of one category, and the section of the running event's skins.</summary>
        private static void CategoryPage(string category, Transform pages)
        {
            // Skin items go under the category's Skins object inside its section. Event skins go
            // to a separate special section.
            FCInventoryPage page = Add<FCInventoryPage>(category + "Page", pages);
            Transform section = Make(category + "Section", page.transform).transform;
            Transform special = Make(category + "SpecialSection", page.transform).transform;
            // The special section starts hidden, and nothing in this file turns it on.
            special.gameObject.SetActive(false);
            page.Set("parent", Make(category + "Skins", section).transform).Set("specialSection", special.gameObject)
                .Set("specialTitle", Add<TextMeshProUGUI>(category + "SpecialTitle", special)).Set("specialParent", Make(category + "SpecialSkins", special).transform)
                .Set("_category", category).Set("_skinItemPrefab", FCItemPrefab(category + "Item")).Set("_itemSelection", Make(category + "Selection", page.transform).transform);
        }

        /// <summary>
        /// Built with no parent and passed to Host.Prefab. The returned view becomes the inventory
        /// page's item template.
        /// </summary>
        private static TSItemView TSItemPrefab()
        {
            Button button = Button("TSItem", null, typeof(TSItemView));
            Transform t = button.transform;
            button.GetComponent<TSItemView>().Set("_button", button).Set("_lock", Make("Lock", t)).Set("_unlock", Make("Unlock", t))
                .Set("_icon", Add<Image>("Icon", t)).Set("_maskIcon", Add<Image>("MaskIcon", t))
                .Set("_maskFillImage", Add<Image>("MaskFill", t)).Set("_unlockedColorImage", Add<Image>("UnlockedColor", t));
            Host.Prefab(button.gameObject);
            return button.GetComponent<TSItemView>();
        }

        /// <summary>A FlipCity item: lock and unlock backgrounds, the icon, and the marks of the VIP, social and daily gift skins.</summary>
        private static FCItemView FCItemPrefab(string name)
        {
            // Called once per category, so each category gets its own template, named after the
            // category.
            Button button = Button(name, null, typeof(FCItemView));
            Transform t = button.transform;
            GameObject locked = Make("Lock", t), unlocked = Make("Unlock", t);
            // The VIP and daily-gift colours equal the Legendary and Secret rarity colours from
            // BootShop: (1, 0.75, 0.1) and (0.1, 0.8, 0.4). The social marks are text labels.
            button.GetComponent<FCItemView>().Set("_button", button).Set("_lock", locked).Set("_unlock", unlocked)
                .Set("_lockBG", Add<Image>("LockBG", locked.transform)).Set("_unlockBG", Add<Image>("UnlockBG", unlocked.transform))
                .Set("_icon", Add<Image>("Icon", t)).Set("_maskIcon", Add<Image>("MaskIcon", t))
                .Set("_vipColor", new Color(1f, 0.75f, 0.1f)).Set("_vipLbl", Label("VipLabel", t, "VIP"))
                .Set("_facebookColor", new Color(0.23f, 0.35f, 0.6f)).Set("_facebookIcon", Label("FacebookIcon", t, "Facebook").gameObject)
                .Set("_twitterColor", new Color(0.11f, 0.63f, 0.95f)).Set("_twitterIcon", Label("TwitterIcon", t, "Twitter").gameObject)
                .Set("_instagramColor", new Color(0.76f, 0.21f, 0.55f)).Set("_instagramIcon", Label("InstagramIcon", t, "Instagram").gameObject)
                .Set("_dailyGiftColor", new Color(0.1f, 0.8f, 0.4f)).Set("_dailyGiftIcon", Label("DailyGiftIcon", t, "Daily gift").gameObject);
            Host.Prefab(button.gameObject);
            return button.GetComponent<FCItemView>();
        }

        /// <summary>
        /// The lock and unlock object names are prefixed with the item name, e.g. FacebookItemLock,
        /// so sibling items keep distinct names.
        /// </summary>
        private static void SocialItem(string name, Transform parent, string skin, SocialNetwork network)
        {
            Button button = Button(name, parent, typeof(SocialItemView));
            button.GetComponent<SocialItemView>().Set("_button", button).Set("_data", SkinAsset(skin)).Set("_socialNetwork", network)
                .Set("_lock", Make(name + "Lock", button.transform)).Set("_unlock", Make(name + "Unlock", button.transform));
        }
    }
}
