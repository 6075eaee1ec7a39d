using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Main manager of the skin & shop system, interface between the consumer and the data.
    /// Get skins, unlock them, etc.
    /// </summary>
    public class SkinManager : SingletonMB<SkinManager>
    {
        /// <summary>
        /// Structure to hold pool prices.
        /// </summary>
        [System.Serializable]
        public struct GachaPrice
        {
            public string poolName;
            public int price;
            public int priceIncrease;
        }

        #region Delegate

        /// <summary>
        /// Delegate to notify when an skin was unlocked
        /// </summary>
        public delegate void OnSkinUnlocked(SkinData unlockedSkin, bool isGacha);

        /// <summary>
        /// Delegate to notify when an skin was locked
        /// </summary>
        public delegate void OnSkinLocked(SkinData lockedSkin);

        /// <summary>
        /// Delegate to notify when a new skin is selected
        /// </summary>
        public delegate void OnSkinSelected(SkinData selectedSkin, string skinCategory);

        #endregion Delegate

        #region Events

        /// <summary>
        /// Event when an skin is unlocked.
        /// </summary>
        public static event OnSkinUnlocked onSkinUnlocked;

        /// <summary>
        /// Event when an skin is locked.
        /// </summary>
        public static event OnSkinLocked onSkinLocked;

        /// <summary>
        /// Event when an skin is selected
        /// </summary>
        public static event OnSkinSelected onSkinSelected;

        #endregion Events

        #region Serialized fields

        [SerializeField]
        [Tooltip("All the skins used in the game should be referenced here (even if it's not in a gacha).")]
        private SkinData[] _usedSkins;

        /// <summary>
        /// Pools' prices.
        /// </summary>
        [SerializeField]
        private GachaPrice[] _gachaPrices = new GachaPrice[]
        {
            new GachaPrice()
            {
                poolName = DEFAULT_POOL_NAME,
                price = 200
            }
        };
        [SerializeField]
        private bool _affectsDisplayedCurrency = true;

        /// <summary>
        /// Default unlocked skin.
        /// </summary>
        [SerializeField]
        private SkinData[] _defaultUnlockedSkins;

        #endregion Serialized fields

        #region Variables

        /// <summary>
        /// Filled only in OnAwake; pool names are case-sensitive and skins with an empty pool are
        /// left out.
        /// </summary>
        private Dictionary<string, SkinPool> _skinPoolMap = new Dictionary<string, SkinPool>();
        /// <summary>
        /// Associate pools to their respective coin price.
        /// </summary>
        private Dictionary<string, int> _gachaPriceMap = new Dictionary<string, int>();
        private Dictionary<string, int> _gachaPriceIncreaseMap = new Dictionary<string, int>();

        #endregion Variables

        #region Const

        private const string DEFAULT_POOL_NAME = "Default";

        // PlayerPrefs save keys
        private const string SKIN_SAVE_PREFIX = "SKIN_";

        private const string SELECTED_SKIN_PREFIX = "SEL_";

        #endregion Const

        /// <summary>
        /// SkinManager awake : on awake we load the data from the PlayerPrefs,
        /// using the SkinPool and SkinData.
        /// </summary>
        protected override void OnAwake()
        {
            // Defaults are unlocked before the pools are built, so they count as unlocked and
            // never drop from a gacha.
            foreach (var skinData in _defaultUnlockedSkins)
            {
                SetSkinUnlocked(skinData);

                // Key is "SEL_" + "_" + category, so it reads "SEL__avatar"; every read and write
                // must use the same format.
                if (string.IsNullOrEmpty(PlayerPrefs.GetString($"{SELECTED_SKIN_PREFIX}_{skinData.category}", null)))
                {
                    SetSelectedSkin(skinData);
                }
            }

            foreach (var skinData in _usedSkins)
            {
                if (!string.IsNullOrEmpty(skinData.pool))
                {
                    if (!_skinPoolMap.ContainsKey(skinData.pool))
                    {
                        _skinPoolMap.Add(skinData.pool, new SkinPool()
                        {
                            name = skinData.pool,
                            skins = new List<SkinData>(_usedSkins.Length)
                        });
                    }
                    _skinPoolMap[skinData.pool].skins.Add(skinData);
                }
            }

            foreach (var pool in _skinPoolMap)
            {
                pool.Value.Init();
            }
            foreach (var price in _gachaPrices)
            {
                // Dictionary.Add throws on a duplicate poolName, which aborts the rest of OnAwake.
                _gachaPriceMap.Add(price.poolName, price.price);
                _gachaPriceIncreaseMap.Add(price.poolName, price.priceIncrease);
            }
        }

        /// <summary>
        /// Add new skins to the pools. Used for the tool, or for updated assets with the previous categories.
        /// </summary>
        /// <param name="skins"></param>
        public void Tool_AddNewSkins(List<SkinData> skins)
        {
            // Fills the new slots from the end backwards, so the added skins land in reverse
            // order; pools are not rebuilt.
            System.Array.Resize(ref _usedSkins, _usedSkins.Length + skins.Count);
            for (int i = 0; i < skins.Count; i++)
            {
                _usedSkins[_usedSkins.Length - 1 - i] = skins[i];
            }
        }

        /// <summary>
        /// Used for the tool, to allow developer to get all the possible skins.
        /// </summary>
        /// <returns>All the skins</returns>
        public SkinData[] Tool_GetAllSkins()
        {
            return (SkinData[])_usedSkins.Clone();
        }

        /// <summary>
        /// Get the number of locked skins in a given pool.
        /// </summary>
        /// <param name="poolName"></param>
        /// <returns></returns>
        public int GetLockedSkinsCount(string poolName = DEFAULT_POOL_NAME)
        {
            // Unknown pools log an error and return -1 instead of throwing, so a caller comparing
            // with 0 sees "not empty".
            if (_skinPoolMap.ContainsKey(poolName))
                return _skinPoolMap[poolName].lockedCount;

            Debug.LogError("Dico dont contain " + poolName);
            return -1;
        }
        public int GetUnockedSkinsCount(string poolName = DEFAULT_POOL_NAME)
        {
            if (_skinPoolMap.ContainsKey(poolName))
                return _skinPoolMap[poolName].unlockedCount;

            Debug.LogError("Dico dont contain " + poolName);
            return -1;
        }
        public int GetAllUnlockedSkinsCount()
        {
            var count = 0;
            foreach (var pool in _skinPoolMap)
            {
                count += pool.Value.unlockedCount;
            }
            return count;
        }

        /// <summary>
        /// Get the total number of skins in a given pool.
        /// </summary>
        /// <param name="poolName"></param>
        /// <returns></returns>
        public int GetSkinsCount(string poolName = DEFAULT_POOL_NAME)
        {
            if (_skinPoolMap.ContainsKey(poolName))
                return _skinPoolMap[poolName].count;

            Debug.LogError("Dico dont contain " + poolName);
            return -1;
        }

        /// <summary>
        /// Return all the skins in a given pool.
        /// </summary>
        /// <param name="poolName">Name of the pool</param>
        /// <returns>Skins in the pool.</returns>
        public IList<SkinData> GetSkins(string poolName = DEFAULT_POOL_NAME)
        {
            // Throws KeyNotFoundException for an unknown pool, unlike the count getters.
            return _skinPoolMap[poolName].skins;
        }

        /// <summary>
        /// Return all the skins in a given pool which are part of the given category.
        /// </summary>
        /// <param name="skinCategory">The skin category</param>
        /// <param name="poolName">The pool name</param>
        /// <returns>Skins in the pool and in the category</returns>
        public IList<SkinData> GetSkins(string skinCategory, string poolName = DEFAULT_POOL_NAME)
        {
            return _skinPoolMap[poolName].skins.Where(s => s.category == skinCategory).ToList();
        }

        /// <summary>
        /// Return all the skins with the given category, even if they are not in the right pool. Should only be used for customization (category avatar).
        /// </summary>
        /// <param name="skinCategory"></param>
        /// <returns></returns>
        public IList<SkinData> GetSkinsAllPools(string skinCategory)
        {
            return _usedSkins.Where(s => s.category == skinCategory).ToList();
        }

        /// <summary>
        /// Get the corresponding skin
        /// </summary>
        /// <param name="name">Name of the skin</param>
        /// <param name="poolName">Name of the pool</param>
        /// <returns></returns>
        public T GetSkin<T>(string name, string poolName = null) where T : SkinData
        {
            var skins = poolName == null ? _usedSkins : _skinPoolMap[poolName].skins;
            foreach (var skinData in skins)
            {
                // Matches the asset name, not the id field.
                if (skinData.name.Equals(name))
                {
                    return skinData as T;
                }
            }
            return default;
        }

        /// <summary>
        /// Copies all the locked skin to a new List.
        /// </summary>
        /// <param name="poolName"></param>
        /// <returns></returns>
        public List<SkinData> GetLockedSkins(List<SkinData> cachedSkinList, string poolName = DEFAULT_POOL_NAME)
        {
            if (cachedSkinList == null)
            {
                // A null cache is allocated but not written back, so callers must use the returned
                // list.
                cachedSkinList = new List<SkinData>(_skinPoolMap[poolName].lockedCount);
            }
            cachedSkinList.Clear();
            if (_skinPoolMap[poolName].lockedCount > 0)
            {
                cachedSkinList.AddRange(_skinPoolMap[poolName].lockedSkins);
            }
            return cachedSkinList;
        }

        #region Unlocking

        /// <summary>
        /// Unlock a random skin in a pool.
        /// </summary>
        /// <param name="poolName">Name of the pool.</param>
        /// <param name="isFree">Is the unlock free of currency?</param>
        /// <returns>Unlocked skin.</returns>
        public SkinData UnlockRandomSkin(string poolName = DEFAULT_POOL_NAME, bool isFree = false)
        {
            // The price is read before the unlock, because unlocking raises the unlocked count and
            // so the price.
            if (GetLockedSkinsCount(poolName) == 0)
            {
                Debug.LogErrorFormat("No more Skins can be unlocked in the pool: '{0}'", poolName);
                return null;
            }
            int price = 0;
            if (!isFree)
            {
                price = GetSkinPoolPrice(poolName);
            }

            var skin = _skinPoolMap[poolName].UnlockRandomSkin();
            SetSkinUnlocked(skin);

            if (!isFree)
            {
                // Currency is not checked here; call CanRollGacha first, or the balance can go
                // negative.
                StatsManager.instance.AddCurrency(-price, _affectsDisplayedCurrency);
            }

            InvokeSkinUnlockedEvent(skin, true);

            return skin;
        }

        /// <summary>
        /// Takes the coins without unlocking anything; do not combine it with a paid
        /// UnlockRandomSkin, or the player pays twice.
        /// </summary>
        public void TakeCoinForGatcha(string poolName = DEFAULT_POOL_NAME, bool isFree = false)
        {
            if (!isFree)
            {
                StatsManager.instance.AddCurrency(-GetSkinPoolPrice(poolName), _affectsDisplayedCurrency);
            }
        }

        /// <summary>
        /// Get the price in currency of locked pool.
        /// </summary>
        /// <param name="poolName"></param>
        /// <returns></returns>
        public int GetSkinPoolPrice(string poolName = DEFAULT_POOL_NAME)
        {
            // Price grows linearly with skins unlocked beyond the defaults, e.g. base 200,
            // increase 50, 3 unlocked with 1 default gives 200 + 2*50 = 300.
            if (_gachaPriceIncreaseMap[poolName] == 0)
            {
                return _gachaPriceMap[poolName];
            }
            else
                return _gachaPriceMap[poolName] + (GetUnockedSkinsCount(poolName) - GetDefaultSkins().Count(sd => sd.pool == poolName)) * _gachaPriceIncreaseMap[poolName];
        }

        /// <summary>
        /// Check if a gacha can be called (there is enough coin and there is locked value inside.)
        /// </summary>
        /// <param name="poolName"></param>
        /// <returns></returns>
        public bool CanRollGacha(string poolName = DEFAULT_POOL_NAME)
        {
            if (GetLockedSkinsCount(poolName) == 0)
            {
                return false;
            }
            return StatsManager.instance.currency >= GetSkinPoolPrice(poolName);
        }

        /// <summary>
        /// Create a list of skins for the gacha "turning animation". This list for tick animation contains Skin but is not save.
        /// </summary>
        /// <param name="unlockedSkin">Last skin added in the list.</param>
        /// <param name="tickCount">Animation tick we want.</param>
        /// <returns></returns>
        public IEnumerator<SkinData> RollGacha(SkinData unlockedSkin, int tickCount, List<SkinData> cachedGachaSkins)
        {
            // Expects unlockedSkin already removed from the locked list, so it appears exactly
            // once after the Add below.
            GetLockedSkins(cachedGachaSkins, unlockedSkin.pool);
            cachedGachaSkins.Add(unlockedSkin);
            // Fisher-Yates shuffle: every order of the skins is equally likely.
            for (int i = cachedGachaSkins.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                SkinData swapped = cachedGachaSkins[i];
                cachedGachaSkins[i] = cachedGachaSkins[j];
                cachedGachaSkins[j] = swapped;
            }
            int unlockedSkinIndex = 0;
            int lockedSkinCount = cachedGachaSkins.Count;
            for (int i = 0; i < lockedSkinCount; i++)
            {
                if (cachedGachaSkins[i] == unlockedSkin)
                {
                    unlockedSkinIndex = i;
                    break;
                }
            }
            // Picks the start so the last yielded tick is the unlocked skin. E.g. 5 skins, index
            // 1, 8 ticks gives -6, wrapped to 5 - 1 = 4; ticks run 4,0,1,2,3,4,0,1, ending at 1.
            var startIndex = unlockedSkinIndex - tickCount + 1;
            if (startIndex < 0)
            {
                var diff = -startIndex % lockedSkinCount;
                startIndex = lockedSkinCount - diff;
            }

            for (int i = 0; i < tickCount; ++i)
            {
                yield return cachedGachaSkins[(startIndex + i) % lockedSkinCount];
            }
        }

        /// <summary>
        /// Unlock a specific skin (using currency).
        /// </summary>
        /// <param name="skin">Skin.</param>
        /// <param name="isFree">Is the unlock free of currency?</param>
        public void UnlockSkin(SkinData skin, bool isFree = false)
        {
            if (IsSkinUnlockedInSave(skin))
            {
                return;
            }

            int price = 0;
            // Skins whose pool has no price entry are unlocked for free.
            if (!isFree && _gachaPriceMap.ContainsKey(skin.pool))
            {
                price = GetSkinPoolPrice(skin.pool);
            }

            // A skin in no pool is only saved as unlocked.
            if (!string.IsNullOrEmpty(skin.pool))
            {
                _skinPoolMap[skin.pool].UnlockSkin(skin);
            }
            SetSkinUnlocked(skin);

            if (!isFree && _gachaPriceMap.ContainsKey(skin.pool))
            {
                StatsManager.instance.AddCurrency(-price, _affectsDisplayedCurrency);
            }

            InvokeSkinUnlockedEvent(skin, false);
        }

        /// <summary>
        /// Lock a specific skin.
        /// </summary>
        /// <param name="skin"></param>
        public void LockSkin(SkinData skin)
        {
            if (!IsSkinUnlockedInSave(skin))
            {
                return;
            }
            if (!string.IsNullOrEmpty(skin.pool))
            {
                _skinPoolMap[skin.pool].LockSkin(skin);
            }

            SetSkinLocked(skin);

            if (GetSelectedSkin(skin.category) == skin)
            {
                if (_defaultUnlockedSkins.Length == 0)
                {
                    Debug.LogError("No default skin to set");
                }

                // Falls back to the default of the skin's category, else the first default; with no
                // defaults this throws after the log.
                SetSelectedSkin(_defaultUnlockedSkins.FirstOrDefault(s => s.category == skin.category) ?? _defaultUnlockedSkins[0]);
            }
            if (onSkinLocked != null)
            {
                onSkinLocked(skin);
            }
        }

        /// <summary>
        /// Return true if the skin is Unlocked in the Player Pref (useful for direct save access)
        /// </summary>
        public static bool IsSkinUnlockedInSave(SkinData skin)
        {
            // Stored as 1 or 0 under "SKIN_" + id, so two skins sharing an id share one save
            // state.
            return PlayerPrefs.GetInt(SKIN_SAVE_PREFIX + skin.id, 0) == 1;
        }

        /// <summary>
        /// Set the current skin as selected : Consumer can check if a skin is selected
        /// </summary>
        /// <param name="skin"></param>
        public void SetSelectedSkin(SkinData skin)
        {
            // Listeners are told even for a locked skin, but only an unlocked skin is persisted.
            if (onSkinSelected != null)
            {
                onSkinSelected.Invoke(skin, skin.category);
            }

            if (skin.isUnlocked)
            {
                PlayerPrefs.SetString($"{SELECTED_SKIN_PREFIX}_{skin.category}", skin.id);
            }
        }

        /// <summary>
        /// Get the currently selected skin in a category.
        /// </summary>
        /// <param name="skinCategory">The skin category.</param>
        public SkinData GetSelectedSkin(string skinCategory)
        {
            var selectedSkinId = PlayerPrefs.GetString($"{SELECTED_SKIN_PREFIX}_{skinCategory}", null);
            if (string.IsNullOrEmpty(selectedSkinId))
            {
                foreach (var skin in _defaultUnlockedSkins)
                {
                    if (skin.category.Equals(skinCategory))
                    {
                        return skin;
                    }
                }
                // With no stored id, a default from another category is returned if none matches.
                return _defaultUnlockedSkins[0];
            }
            foreach (var skinData in _usedSkins)
            {
                if (skinData.id.Equals(selectedSkinId))
                {
                    return skinData;
                }
            }
            return _defaultUnlockedSkins[0];
        }

        /// <summary>
        /// Check if a given skin is one of the default cloth
        /// </summary>
        /// <param name="skin"></param>
        /// <returns></returns>
        public bool IsDefault(SkinData skin)
        {
            foreach (var defaultSkin in _defaultUnlockedSkins)
            {
                if (skin == defaultSkin)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// All the default skins
        /// </summary>
        /// <returns></returns>
        public SkinData[] GetDefaultSkins()
        {
            return _defaultUnlockedSkins;
        }

        /// <summary>
        /// Unlock all skins. Compatible with currency skins and gacha skins.
        /// </summary>
        public void UnlockAll()
        {
            // Skins already unlocked, defaults included, are skipped; a skin in no pool is only
            // saved as unlocked.
            foreach (var skin in _usedSkins)
            {
                if (IsSkinUnlockedInSave(skin))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(skin.pool))
                {
                    _skinPoolMap[skin.pool].UnlockSkin(skin);
                }
                SetSkinUnlocked(skin);
                InvokeSkinUnlockedEvent(skin, false);
            }
        }

        private void SetSkinUnlocked(SkinData skin)
        {
            PlayerPrefs.SetInt(SKIN_SAVE_PREFIX + skin.id, 1);
            skin.UpdateUnlockedStatus();
        }

        private void SetSkinLocked(SkinData skin)
        {
            PlayerPrefs.SetInt(SKIN_SAVE_PREFIX + skin.id, 0);
            skin.UpdateUnlockedStatus();
        }

        #endregion Unlocking

        #region Invoke events

        private void InvokeSkinUnlockedEvent(SkinData unlockedSkin, bool isGacha)
        {
            if (onSkinUnlocked != null)
            {
                onSkinUnlocked(unlockedSkin, isGacha);
            }
        }

        #endregion Invoke events
    }

    /// <summary>
    /// All Info status about a skin
    /// </summary>
    [System.Serializable]
    public class SkinPool
    {
        /// <summary>
        /// Holds every skin in the pool; the locked and unlocked lists split it and are only valid
        /// after Init.
        /// </summary>
        public System.Collections.Generic.IList<SkinData> skins;
        public string name = "Default";
        private List<SkinData> _lockedSkins;

        private List<SkinData> _unlockedSkins;

        public List<SkinData> lockedSkins
        {
            get
            {
                return _lockedSkins;
            }
        }

        public int lockedCount
        {
            get
            {
                return _lockedSkins.Count;
            }
        }

        public int unlockedCount
        {
            get
            {
                return _unlockedSkins.Count;
            }
        }

        public int count { get { return skins.Count; } }

        public void Init()
        {
            _lockedSkins = new List<SkinData>(skins.Count);
            _unlockedSkins = new List<SkinData>(skins.Count);
            var manager = SkinManager.instance;

            foreach (var skin in skins)
            {
                skin.UpdateUnlockedStatus();
                if (skin.isUnlocked)
                {
                    _unlockedSkins.Add(skin);
                }
                else
                {
                    _lockedSkins.Add(skin);
                }
            }
            _lockedSkins.TrimExcess();
        }

        public SkinData UnlockRandomSkin()
        {
            SkinData unlockedSkin = null;

            int removedIndex = -1;
            // Weighted by SkinData.weight; removedIndex stays -1 when nothing could be picked.
            unlockedSkin = WeightedPicker.Pick(_lockedSkins, (i, array) => array[i].weight, out removedIndex);
            if (removedIndex != -1)
            {
                _lockedSkins.RemoveAt(removedIndex);
            }
            if (unlockedSkin != null)
            {
                _unlockedSkins.Add(unlockedSkin);
            }
            return unlockedSkin;
        }

        public void UnlockSkin(SkinData skin)
        {
            // Remove/Add do not check for duplicates, so unlocking an already unlocked skin adds
            // it twice to the unlocked list.
            _lockedSkins.Remove(skin);
            _unlockedSkins.Add(skin);
        }

        public void LockSkin(SkinData skin)
        {
            _unlockedSkins.Remove(skin);
            _lockedSkins.Add(skin);
        }
    }
}
