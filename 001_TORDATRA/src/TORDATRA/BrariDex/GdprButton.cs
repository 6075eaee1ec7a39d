/*
 * Button that opens the GDPR popup through TelbetorSdkManager and deactivates itself on enable
 * when the SDK reports the player is not in a GDPR country.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class GdprButton : ButtonController
    {
        [SerializeField]
        [Tooltip("Only in editor")]
        private bool _forceShow = true;
        public bool forceShow
        {
            get { return _forceShow; }
        }

        protected override void Awake()
        {
            base.Awake();

            _button.onClick.AddListener(() =>
            {
                TelbetorSdkManager.instance.ShowGdprPopup();
            });
        }

        private void OnEnable()
        {
            // Checked on every enable, and nothing here reactivates the object once it has been
            // switched off.
            if (!TelbetorSdkManager.isGdprCountry)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
