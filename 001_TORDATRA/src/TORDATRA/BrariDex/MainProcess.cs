/*
 * Keeps a single scene-wide owner of the modes and switches between them. Awake drops any
 * duplicate instance, clones each Mode asset, gives each clone its array index as id, initializes
 * them all, and selects initialMode. It then loads the UI scene additively unless that scene is
 * already open. SetMode leaves the current mode, selects the new one, and raises both change
 * events with the new mode and the previous one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace TORDATRA.BrariDex
{
    
	public sealed class MainProcess : MonoBehaviour 
	{
		public delegate void ModeChangeDelegate(Mode newMode, Mode previousMode);
		public static event ModeChangeDelegate onModePrepareToChange;
		public static event ModeChangeDelegate onModeChanged;

		[SerializeField, Tooltip("Modes that can be used (index 0 is the default)")]
		private Mode[] _modes;
		[SerializeField, ContextMenuItem("Open Scene Additive", "OpenUiScene")]
		string _uiSceneName = "Views";
		[SerializeField] 
		private int initialMode;

		private static MainProcess _process;
		private Mode _currentMode;
		private static bool _uiSceneLoaded;

		public static MainProcess instance => _process;

		public Mode currentMode()
		{
			return _currentMode;
		}
		
		private void Awake()
		{
			if (_process != null)
			{
				Debug.LogWarning("MainProcess should only have a single instance. Destroying new one.");
				Destroy(gameObject);
				return;
			}

			_process = this;
			
			for (int i = 0; i < _modes.Length; i++)
			{
				// Instantiate copies the ScriptableObject, so runtime state changes the clones and
				// not the project assets.
				_modes[i] = Instantiate(_modes[i]);
				_modes[i].SetId(i);
			}
			// Initialization runs in a separate loop, so every id is set before any OnInitialize
			// runs.
			foreach (Mode mode in _modes)
			{
				mode.Initialize(this);
			}

			if (_modes.Length == 0)
				Debug.LogWarning("There are no game modes.");
			else
				SetMode(initialMode);

			for(int sceneIndex = 0; sceneIndex < SceneManager.sceneCount; sceneIndex++)
            {
                if(SceneManager.GetSceneAt(sceneIndex).name == _uiSceneName)
                {
                    Debug.Log($"Scene \"{_uiSceneName}\" is already loaded");
                    return;
                }
            }
			// The flag is static, so a later MainProcess does not load the UI scene a second time.
			if(!_uiSceneLoaded)
			{
                SceneManager.LoadScene(_uiSceneName, LoadSceneMode.Additive);
				_uiSceneLoaded = true;
            }
		}
		
		private void OnDestroy()
		{
			if (this == _process)
				_process = null;
		}

		public T GetMode<T>() where T : Mode
		{
			T mode;

			// Returns the first mode of type T in array order.
			foreach (Mode m in _modes)
				if ((mode = m as T))
					return mode;

			return null;
		}

        public List<T> GetAllModes<T>() where T : Mode
        {
	        var modes = new List<T>();

            foreach (Mode m in _modes)
            {
				var mode = m as T;
                if (mode)
	                modes.Add(mode);
            }	
            return modes;
        }

        public T GetMode<T>(int id) where T : Mode
		{
			// This overload does no bounds check, so an out-of-range id throws, while GetMode(int)
			// returns null.
			return _modes[id] as T;
		}

		public Mode GetMode(int id)
		{
			if (id >= 0 && id < _modes.Length)
				return _modes[id];
			return null;
		}

		public void SetMode(int id)
		{
			Mode lastMode = _currentMode;

			// The old mode is left even when the new id is invalid. In that case _currentMode
			// becomes null and no events fire.
			if (_currentMode != null)
				_currentMode.OnLeaveMode();

			_currentMode = GetMode(id);
			if (_currentMode == null)
				return;
			_currentMode.Select();
			
			// Both events fire after Select, so the new mode's OnSelected logic, such as
			// GameMode's onPlay, runs before listeners hear of the change.
			onModePrepareToChange?.Invoke(_currentMode, lastMode);
			onModeChanged?.Invoke(_currentMode, lastMode);

		}
	}

}
