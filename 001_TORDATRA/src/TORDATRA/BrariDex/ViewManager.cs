/*
 * Keeps one scene-wide ViewManager that registers the configured views by their concrete type and
 * opens and closes them. Start initializes each view, registers it and hides it, then launches
 * right away, after a delay, or not at all when StartManually is set. Launching opens the views
 * marked ActiveOnStart. Open and Close pass on to the view itself, found by instance or by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class ViewManager : MonoBehaviour
    {
        /// <summary>
        /// The scene's single instance. Awake sets it, and the instance getter falls back to a
        /// scene search while it is still null.
        /// </summary>
        private static ViewManager m_Instance;

        [Serializable]
        public struct ViewConfig
        {
            public View View;
            public bool ActiveOnStart;
            public bool IsBound;
        }
      
        private const string VIEW_PREFABS_PATH = @"Assets/Game/Prefabs/ViewPrefabs";

        #region Public Members

        [SerializeField] private ViewConfig[] m_Configs;

        #endregion
        
        #region Private Members
        
        private List<System.Type>                   m_ViewTypes;
        private Dictionary<System.Type, View> m_TypeViewTable;
        private System.Type[]                       m_ExcludedTypes = new System.Type[0];

        #endregion

        private bool m_Launched;

        public bool StartManually;
        public float StartDelay;
        
        private RectTransform _viewport;

        public static ViewManager instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<ViewManager>();
                }

                return m_Instance;
            }
        }

        public float viewportWidth
        {
            get { return _viewport.rect.width; }
        }

        public float viewportHeight
        {
            get { return _viewport.rect.height; }
        }

        #region Unity methods

        private void Awake()
        {
            // A second manager destroys its own object, so the first registered one stays in use.
            if (m_Instance != null && m_Instance != this)
            {
                Debug.LogWarning("Instance of view manager already registered. Deleting new one.");
                Destroy(gameObject);
                return;
            }

            m_Instance = this;
            m_TypeViewTable = new Dictionary<Type, View>();

            // The viewport is the first child. With no children, GetChild throws.
            _viewport = transform.GetChild(0).transform as RectTransform;
        }

        private void Start()
        {
            for (int i = 0; i < m_Configs.Length; i++)
            {
                View v = m_Configs[i].View;
                v.Initialize(this);
                // Views are keyed by their exact runtime type, and a later view of the same type
                // replaces the earlier one in the table.
                m_TypeViewTable[v.GetType()] = v;
                // Every configured view starts inactive, including those marked ActiveOnStart,
                // until Launch opens them.
                v.gameObject.SetActive(false);
            }

            if (!StartManually)
            {
                if (StartDelay > 0f)
                {
                    StartCoroutine(DelayedLaunch());
                }
                else
                {
                    Launch();
                }
            }
        }

        private IEnumerator DelayedLaunch()
        {
            // Scaled-time wait, so with a time scale of 0 the launch never happens.
            yield return new WaitForSeconds(StartDelay);

            Launch();
        }

        private void Launch()
        {
            // Once launched, a later call opens nothing again.
            if (m_Launched)
            {
                return;
            }

            for (int i = 0; i < m_Configs.Length; i++)
            {
                ViewConfig config = m_Configs[i];

                if (config.ActiveOnStart)
                {
                    Open(config.View);
                }
            }

            m_Launched = true;
        }
        private void OnApplicationQuit()
        {
        }

        #endregion

        /// <summary>
        /// Lookup is by exact type, so asking for a base class of a registered view returns null.
        /// </summary>
        public T GetView<T>() where T : View
        {
            if (m_TypeViewTable.ContainsKey(typeof(T)))
            {
                return m_TypeViewTable[typeof(T)] as T;
            }

            return null;
        }

        #region Close Methods

        public void Close<T>() where T : View
        {
            // T must be registered: an unknown type gives a null view, and Close then throws on
            // it.
            View view = GetView<T>();
            Close(view);
        }

        public void Close(View view)
        {
            view.Close();
        }

        #endregion

        #region Open Methods

        public void Open<T>() where T : View
        {
            // Same rule as Close<T>: an unregistered T gives a null view, and Open throws.
            View view = GetView<T>();
            Open(view);
        }

        public void Open(View view)
        {
            view.Open();
        }

        #endregion
    }
}
