/*
 * Describes one skin: its id, category, gacha pool, inventory order, sprite and pick weight, plus
 * an unlocked flag cached from the save through SkinManager. OnEnable refreshes that flag whenever
 * the asset loads, and subclasses override Apply to put the skin on a renderer.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [CreateAssetMenu(fileName = "BaseSkin", menuName = "Base Skin", order = 1)]
    public class SkinData : ScriptableObject
    {
        /// <summary>
        /// The id forms the save key ("SKIN_" + id), so changing it drops the skin's saved unlock
        /// state.
        /// </summary>
        [ContextMenuItem("Use Asset Name for Id", "SetIdFromAssetName")]
        public string id = "skin";

        [Tooltip("Category of the skin (in case we have multiple skin categories such (avatar, background...).")]
        public string category = "Default";

        [Tooltip("Name of the gacha pool the skin belongs to.")]
        public string pool = "Default";

        [Tooltip("Order in which the skin is shown in the inventory (lower is first).")]
        public int order;

        [Tooltip("The sprite associated to the skin data")]
        public Sprite sprite;

        [Tooltip("The weight of the skin data : used for random pick.")]
        public float weight = 1;

        /// <summary>
        /// This is a cached copy that changes only through UpdateUnlockedStatus, so writing the
        /// save without calling it leaves this value stale.
        /// </summary>
        public bool isUnlocked { get; protected set; }

        public virtual void UpdateUnlockedStatus()
        {
            isUnlocked = SkinManager.IsSkinUnlockedInSave(this);
        }
        public virtual void Apply(Renderer renderer) { }

        protected virtual void OnEnable()
        {
            UpdateUnlockedStatus();
        }

        protected void SetIdFromAssetName()
        {
            id = name;
        }
    }
}
