/*
 * Shows one skin as locked or unlocked and, once clicked, selects it through SkinManager if the
 * player owns it. Data comes either from the inspector, and is set up in Awake, or from a caller
 * through Init. Subclasses override OnClick and the refresh to add their own behaviour.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class SkinItemView : MonoBehaviour
    {
        [SerializeField]
        protected GameObject _lock;

        [SerializeField]
        protected GameObject _unlock;

        [SerializeField]
        protected Button _button;

        /// <summary>
        /// The skin's data to initialize.
        /// If not set, you'll HAVE to set it through code (important!).
        /// </summary>
        [SerializeField]
        [Tooltip("Skin Data to preset on this item (if null, it has to be set through code).")]
        [FormerlySerializedAs("_skinData")]
        protected SkinData _data;

        public SkinData data 
        {
            get => _data;
            set => _data = value;
        }
	
        /// <summary>
        /// Sets itself up only when data was preset in the inspector. Otherwise nothing happens
        /// until a caller runs Init.
        /// </summary>
        protected virtual void Awake()
        {
            if (_data != null)
            {
                Init(_data);
            }
        }

        public virtual void Init(SkinData skinData)
        {
            data = skinData;

            RefreshLockStatus();
            // Each Init call adds one more OnClick listener to the button.
            _button.onClick.AddListener(OnClick);
        }


        protected virtual void OnClick()
        {
            // Clicks on a locked skin are ignored here, so unlocking is left to subclasses or
            // other code.
            if (!data.isUnlocked)
            {
                return;
            }

            SkinManager.instance.SetSelectedSkin(data);
        }

        /// <summary>
        /// Either indicator may be left unassigned. With no data, both keep their current state.
        /// </summary>
        public virtual void RefreshLockStatus()        
        {
            if (_lock != null && data != null)
            {
                _lock.SetActive(!data.isUnlocked);
            }

            if (_unlock != null && data != null)
            {
                _unlock.SetActive(data.isUnlocked);
            }
        }

        protected T GetData<T>() where T : SkinData
        {
            // Returns null when the data is not a T.
            return data as T;
        }
    }
}
