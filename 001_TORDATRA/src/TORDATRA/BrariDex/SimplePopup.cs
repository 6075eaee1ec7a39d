/*
 * Builds a generic popup from up to four strings given through SetTexts. A string left null hides
 * its matching part, and OnShow copies the strings into the labels.
 */
using FennoVik;
using TMPro;

namespace TORDATRA.BrariDex
{
    public sealed class SimplePopup : Popup
    {
        private string _title;
        private string _text;
        private string _mainBtn;
        private string _additionalBtn;

        public void SetTexts(string title, string text, string mainBtnText, string additionalBtnText)
        {
            _title = title;
            _text = text;
            _mainBtn = mainBtnText;
            _additionalBtn = additionalBtnText;
        }

        protected override PopupUiDisplay GetDisplayUiElements()
        {
            PopupUiDisplay display = PopupUiDisplay.None;
            // Only null hides a part. An empty string still shows the title, message or button,
            // just with no text.
            display |= _title == null ? PopupUiDisplay.None : PopupUiDisplay.Title;
            display |= _text == null ? PopupUiDisplay.None : PopupUiDisplay.Message;
            display |= _mainBtn == null ? PopupUiDisplay.None : PopupUiDisplay.MainButton;
            display |= _additionalBtn == null ? PopupUiDisplay.None : PopupUiDisplay.AdditionalButton;

            return display;
        }

        protected override void OnShow()
        {
            _titleTextUI.text = _title;
            _messageTextUI.text = _text;
            // The main button is always shown with text. For example, SetTexts("Hi", null, null,
            // null) gives a title plus a main button labelled "OK", since a null main text turns
            // into "OK".
            _mainBtnText.text = _mainBtn ?? "OK";
            _additionalBtnText.text = _additionalBtn;
        }
    }
}
