using UnityEngine;

namespace TORDATRA.BrariDex {

	/// <summary>
	/// Abstract Singleton class derived from MonoBehaviour. Child classes can override OnAwake instead of Awake.
	/// </summary>
	public abstract class SingletonMB<T> : MonoBehaviour where T : SingletonMB<T> {
		/// <summary>
		/// Created lazily on first access: an existing scene instance is reused, otherwise a new
		/// GameObject carrying T is spawned.
		/// </summary>
		private static T _instance;
		public static T instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<T>();

					if (_instance == null) {
						var type = typeof(T);
						_instance = new GameObject(type.Name, new System.Type[] { type }).GetComponent<T>();
					}
					// Init is idempotent, so the later Awake of the same component does not run
					// OnAwake twice.
					_instance.Init();
				}
				return _instance;
			}
		}

		private bool _isAwoken = false;
		private void Awake() {
			// A second copy removes only its component, not its GameObject, and never runs
			// OnAwake.
			if (_instance != null && _instance != this) {
                Debug.LogWarningFormat(_instance.gameObject, "An instance of \"{0}\" already exists. Destroying duplicate one.", typeof(T).Name);
                Destroy(this);
				return;
			} else {
                _instance = this as T;
            }
			Init();
		}

		private void Init() {
			if (_isAwoken) {
				return;
			}
			_isAwoken = true;
			// Persists the whole root, so a singleton nested under another object keeps its
			// siblings alive too.
			DontDestroyOnLoad(transform.root.gameObject);
			OnAwake();
		}

		/// <summary>
		/// Behaviour of Awake for derived classes.
		/// </summary>
		protected virtual void OnAwake() { }
	}
}
