/*
 * Base for popups that share one set of common UI. PopupView passes the title, message and buttons
 * in Initialize. Show then activates the popup, turns each element on or off from the
 * GetDisplayUiElements flags, and calls OnShow so subclasses can fill the texts. Button presses
 * and closing reach subclasses through the virtual handlers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public abstract class Popup : MonoBehaviour
	{
		#region Properties
		[System.Obsolete("Use _messageTextUI instead")]
		protected TextMeshProUGUI _contentTextUI { get { return _messageTextUI; } }

		[Header("Obsolete")]
		[SerializeField]
		protected TextMeshProUGUI _titleTextUI;

		[SerializeField]
		[FormerlySerializedAs("_contentTextUI")]
		protected TextMeshProUGUI _messageTextUI;

		protected Button _mainButton;
		protected Button _additionalButton;
		protected TextMeshProUGUI _mainBtnText;
		protected TextMeshProUGUI _additionalBtnText;
		protected Button _closeButton;

		[Header("Active")]
		[SerializeField]
		private PopupBackButtonMode _backButtonMode = PopupBackButtonMode.MainButton;
		public PopupBackButtonMode backButtonMode { get { return _backButtonMode; } }
		[SerializeField]
		private bool _closePopupOnButtonClick = true;
		public bool closePopupOnButtonClick { get { return _closePopupOnButtonClick; } }

		protected PopupView popupView { get; private set; }
        #endregion Properties

        public void Initialize(PopupView popupView, PopupCommonUi commonUi)
		{
			this.popupView = popupView;

            _titleTextUI = commonUi.title;
            _messageTextUI = commonUi.message;

            _mainButton = commonUi.mainButton;
			// Labels are searched among each button's children with inactive ones included, so a
			// hidden button still gets its label.
			_mainBtnText = _mainButton.gameObject.GetComponentInChildren<TextMeshProUGUI>(true);

			_additionalButton = commonUi.additionalButton;
			_additionalBtnText = _additionalButton.gameObject.GetComponentInChildren<TextMeshProUGUI>(true);

			_closeButton = commonUi.closeButton;

			// Initialize must run before Show, because showing reads every common element set
			// here.
			OnInitialize();
		}
		protected virtual PopupUiDisplay GetDisplayUiElements()
		{
			return PopupUiDisplay.All;
		}


        public void Show()
        {
			gameObject.SetActive(true); 
			// Visibility is set before OnShow, so subclasses write texts into elements that are
			// already on or off.
			SetUIElementsActive(GetDisplayUiElements());
            OnShow();
        }

		protected virtual void OnInitialize() { }
		protected virtual void OnShow() { }

		public virtual void OnMainButtonPressed() { }
		public virtual void OnAdditionalButtonPressed() { }

		public virtual void OnClose() { }

		protected void SetUIElementsActive(PopupUiDisplay uiElements)
		{
            // The title alignment is reset to centered on every show.
            _titleTextUI.alignment = TextAlignmentOptions.Center;
			_titleTextUI.gameObject.SetActive((uiElements & PopupUiDisplay.Title) != 0);

            _messageTextUI.gameObject.SetActive((uiElements & PopupUiDisplay.Message) != 0);

			// The main button's parent is always activated, and its buttons are then toggled one
			// by one.
			_mainButton.transform.parent.gameObject.SetActive(true);

            // An element shows only when its flag is in the mask. For example, Message |
            // MainButton shows those two and hides the title, additional and close buttons.
            _mainButton.gameObject.SetActive((uiElements & PopupUiDisplay.MainButton) != 0);
            _additionalButton.gameObject.SetActive((uiElements & PopupUiDisplay.AdditionalButton) != 0);
            _closeButton.gameObject.SetActive((uiElements & PopupUiDisplay.CloseButton) != 0);
		}

		[System.Obsolete]
		protected void SetUIElementsActive(bool title, bool message, bool mainButton, bool additionalButton)
		{
			// This overload has no close flag, so the close button is always hidden.
			SetUIElementsActive(
				(title ? PopupUiDisplay.Title : 0) |
                (message ? PopupUiDisplay.Message : 0) |
                (mainButton ? PopupUiDisplay.MainButton : 0) |
                (additionalButton ? PopupUiDisplay.AdditionalButton : 0)
                );
		}
	}
}
