using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	/// <summary>
	/// Hosts the popups placed under it. One popup is current at a time, later ones wait in a
	/// queue, and all of them share the title, message and buttons held here.
	/// </summary>
	public class PopupView : View
	{
		public static event Action onPopupShow;
		public static event Action onPopupCloseInitiated;
		public static event Action onPopupClose;

		#region Properties
		[Header("Common UI")]
		[SerializeField]
		private TextMeshProUGUI _title;
		[SerializeField]
		private TextMeshProUGUI _message;
		[SerializeField]
		private Button _mainButton;
		[SerializeField]
		private Button _additionalButton;
		[SerializeField]
		private Button _closeButton;

		[Header("Fade")]
		[SerializeField]
		private CanvasGroup _fadeCanvasGroup;
		[SerializeField]
		private float _fadeDuration = 0.2f;

		private static PopupView _instance;

		private readonly List<Popup> _popups = new List<Popup>();
		private readonly Queue<Popup> _queuedPopups = new Queue<Popup>();
		/// <summary>
		/// Popups left shown under the current one; the last one becomes current again when the
		/// current one closes.
		/// </summary>
		private readonly List<Popup> _popupsBelow = new List<Popup>();
		private Popup _currentPopup;

		private static PopupView instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<PopupView>();
				}

				return _instance;
			}
		}

		public static Popup currentPopup
		{
			get { return instance != null ? instance._currentPopup : null; }
		}
		#endregion Properties

		/// <summary>
		/// Registers the view and its popups, then hides everything: the view must be active when
		/// the scene loads so that it is found while closed.
		/// </summary>
		private void Awake()
		{
			_instance = this;

			PopupCommonUi commonUi = new PopupCommonUi
			{
				title = _title,
				message = _message,
				mainButton = _mainButton,
				additionalButton = _additionalButton,
				closeButton = _closeButton,
			};

			foreach (Popup popup in GetComponentsInChildren<Popup>(true))
			{
				popup.Initialize(this, commonUi);
				popup.gameObject.SetActive(false);
				_popups.Add(popup);
			}

			_mainButton.onClick.AddListener(OnMainButtonClicked);
			_additionalButton.onClick.AddListener(OnAdditionalButtonClicked);
			_closeButton.onClick.AddListener(ClosePopup);

			gameObject.SetActive(false);
		}

		/// <summary>
		/// An exact type match wins; otherwise the first popup of a subclass of T. Null while no
		/// such popup is registered. noFade does not change the lookup.
		/// </summary>
		public static T GetPopup<T>(bool noFade = false) where T : Popup
		{
			if (instance == null)
			{
				return null;
			}

			T subclassPopup = null;
			foreach (Popup popup in instance._popups)
			{
				if (popup.GetType() == typeof(T))
				{
					return (T)popup;
				}

				if (subclassPopup == null && popup is T)
				{
					subclassPopup = (T)popup;
				}
			}

			return subclassPopup;
		}

		/// <summary>
		/// Replaces the current popup, or with showOverCurrent leaves it shown under the new one.
		/// noFade skips the fade-in when the view opens.
		/// </summary>
		public static void ShowPopup<T>(bool noFade = false, bool showOverCurrent = false) where T : Popup
		{
			T popup = GetPopup<T>();
			if (popup == null)
			{
				Debug.LogErrorFormat("No popup of type {0} under the PopupView", typeof(T).Name);
				return;
			}

			instance.Show(popup, noFade, showOverCurrent);
		}

		/// <summary>
		/// Shows the popup now if none is shown, otherwise once the popups before it have closed.
		/// </summary>
		public static void QueuePopup(Popup popup, bool noFade = false)
		{
			if (popup == null || instance == null)
			{
				return;
			}

			if (instance._currentPopup == null)
			{
				instance.Show(popup, noFade, false);
			}
			else
			{
				instance._queuedPopups.Enqueue(popup);
			}
		}

		/// <summary>
		/// Pass null for any part that should not be shown.
		/// </summary>
		public static void ShowSimplePopup(string title, string message, string mainButton, string additionalButton = null, bool showOverCurrent = false)
		{
			SimplePopup popup = GetPopup<SimplePopup>();
			if (popup == null)
			{
				Debug.LogError("No SimplePopup under the PopupView");
				return;
			}

			popup.SetTexts(title, message, mainButton, additionalButton);
			instance.Show(popup, false, showOverCurrent);
		}

		private void Show(Popup popup, bool noFade, bool showOverCurrent)
		{
			if (_currentPopup != null && _currentPopup != popup)
			{
				if (showOverCurrent)
				{
					_popupsBelow.Add(_currentPopup);
				}
				else
				{
					_currentPopup.OnClose();
					_currentPopup.gameObject.SetActive(false);
				}
			}

			if (!isOpen)
			{
				// A close still running would deactivate the view after it opens again.
				StopAllCoroutines();
				Open();
				if (_fadeCanvasGroup != null)
				{
					_fadeCanvasGroup.alpha = noFade ? 1f : 0f;
					if (!noFade)
					{
						StartCoroutine(FadeIn());
					}
				}
			}

			_popupsBelow.Remove(popup);
			_currentPopup = popup;
			popup.Show();

			onPopupShow?.Invoke();
		}

		private IEnumerator FadeIn()
		{
			for (float t = 0f; t < _fadeDuration; t += Time.unscaledDeltaTime)
			{
				_fadeCanvasGroup.alpha = t / _fadeDuration;
				yield return null;
			}

			_fadeCanvasGroup.alpha = 1f;
		}

		/// <summary>
		/// The popup shown below, if any, becomes current again; otherwise the next queued popup
		/// shows, after onPopupClose, or the view closes.
		/// </summary>
		public void ClosePopup()
		{
			Popup popup = _currentPopup;
			if (popup == null)
			{
				return;
			}

			onPopupCloseInitiated?.Invoke();

			_currentPopup = null;
			popup.OnClose();
			popup.gameObject.SetActive(false);

			Popup popupBelow = null;
			if (_popupsBelow.Count > 0)
			{
				popupBelow = _popupsBelow[_popupsBelow.Count - 1];
				_popupsBelow.RemoveAt(_popupsBelow.Count - 1);
				_currentPopup = popupBelow;
			}
			else if (_queuedPopups.Count == 0)
			{
				Close();
			}

			onPopupClose?.Invoke();

			// A handler of onPopupClose may already have shown another popup.
			if (popupBelow != null && _currentPopup == popupBelow)
			{
				// The shared UI still holds the closed popup's texts, so the popup below is shown
				// again.
				Show(popupBelow, true, false);
			}
			else if (_currentPopup == null && _queuedPopups.Count > 0)
			{
				Show(_queuedPopups.Dequeue(), false, false);
			}
		}

		private void OnMainButtonClicked()
		{
			Popup popup = _currentPopup;
			if (popup == null)
			{
				return;
			}

			popup.OnMainButtonPressed();
			CloseAfterButton(popup);
		}

		private void OnAdditionalButtonClicked()
		{
			Popup popup = _currentPopup;
			if (popup == null)
			{
				return;
			}

			popup.OnAdditionalButtonPressed();
			CloseAfterButton(popup);
		}

		/// <summary>
		/// Skipped when the button's handler has already closed the popup or shown another one.
		/// </summary>
		private void CloseAfterButton(Popup popup)
		{
			if (popup.closePopupOnButtonClick && popup == _currentPopup)
			{
				ClosePopup();
			}
		}

		/// <summary>
		/// Does nothing while a popup has the back button disabled.
		/// </summary>
		public override void OnBackButton()
		{
			if (isBackButtonDisabled || _currentPopup == null)
			{
				return;
			}

			switch (_currentPopup.backButtonMode)
			{
				case PopupBackButtonMode.Close:
					ClosePopup();
					break;
				case PopupBackButtonMode.MainButton:
					OnMainButtonClicked();
					break;
				case PopupBackButtonMode.AdditionalButton:
					OnAdditionalButtonClicked();
					break;
			}
		}
	}
}
