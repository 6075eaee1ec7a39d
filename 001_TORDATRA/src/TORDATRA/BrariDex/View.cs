/*
 * Base class for screens that can be opened and closed, with hooks that subclasses fill in. Open
 * activates the object and calls OnOpen. Close runs a close coroutine that calls OnClose and
 * deactivates the object. isOpen guards both, so repeated calls do nothing. ViewManager calls
 * Initialize once per view, and that runs OnInitialize.
 */
using System.Collections;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public abstract class View : MonoBehaviour
    {
        protected ViewManager _viewController;

        public bool isOpen { get; private set; }

        private ViewManager _viewManager;

        public ViewManager viewManager
        {
            // Looks up the manager lazily on first use and caches it after that.
            get { return _viewManager ?? (_viewManager = ViewManager.instance); }
        }

        private bool _isBackButtonDisabled;
        /// <summary>
        /// Stored inverted: SetBackButtonActive(false) makes this true.
        /// </summary>
        protected bool isBackButtonDisabled => _isBackButtonDisabled;

        #region Open / Close Methods

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        [System.Obsolete]
        protected virtual IEnumerator CloseUI()
        {
            yield return null;
        }

        [System.Obsolete]
        protected virtual IEnumerator OpenUI()
        {
            yield return null;
        }

        public void Close()
        {
            if (!isOpen)
            {
                return;
            }

            isOpen = false;
            // If the object is already inactive in the hierarchy, the view is only marked closed.
            // OnClose does not run and SetActive(false) is not called.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(CloseInternal());
            }
        }

        /// <summary>
        /// OnClose runs after the close animation and before the object is deactivated, unless
        /// the view was opened again meanwhile.
        /// </summary>
        private IEnumerator CloseInternal()
        {
            yield return CloseUI();
            // Open sets isOpen back to true, so a view reopened during the close animation keeps
            // its active state and skips OnClose.
            if (isOpen)
            {
                yield break;
            }
            OnClose();

            gameObject.SetActive(false);
        }

        public void Open()
        {
            if (isOpen)
            {
                return;
            }

            isOpen = true;
            // The object is activated before OnOpen, so subclasses can rely on being active there,
            // unless a parent is inactive.
            gameObject.SetActive(true);

            OnOpen();

            // Checked again because activeInHierarchy stays false under an inactive parent, and a
            // coroutine cannot start there.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(OpenUI());
            }
        }

#endregion

        public virtual void OnBackButton()
        {
        }

        public void Initialize(ViewManager viewController)
        {
            _viewController = viewController;

            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        [System.Obsolete]
        public virtual void OnInitialization()
        {
        }

        public void SetBackButtonActive(bool enabled)
        {
            // Only sets the flag. Subclasses read it through isBackButtonDisabled.
            _isBackButtonDisabled = !enabled;
        }

        public virtual bool BindTestData()
        {
            return false;
        }
    }
}
