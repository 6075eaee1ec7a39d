/*
 * Abstract base for on/off buttons: subclasses supply the current value and the toggle action, and
 * the base shows the matching sprite and localized label on enable and after each click.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TORDATRA.BrariDex
{
	public abstract class ToggleButton : ButtonController
	{
		[Header("Image")]
		[SerializeField]
		protected Image _image;
		[SerializeField]
		protected Sprite _onSprite;
		[SerializeField]
		protected Sprite _offSprite;

		[Header("Text")]
		[SerializeField]
		protected Text _text;
		[SerializeField]
		protected TextMeshProUGUI _textPro;
		[SerializeField]
		protected LocalizationKey _onTextId;
		[SerializeField]
		protected string _onTextIdString;
		[SerializeField]
		protected LocalizationKey _offTextId;
		[SerializeField]
		protected string _offTextIdString;

        protected abstract bool GetValue();
		protected abstract void OnToggle();

		protected LocalizationKeyHolder onTextId 
		{
			get { return new LocalizationKeyHolder(_onTextId, _onTextIdString); }
		}

		protected LocalizationKeyHolder offTextId 
		{
			get { return new LocalizationKeyHolder(_offTextId, _offTextIdString); }
		}

		protected override void Awake()
		{
			// Listener order matters: OnToggle is added before base.Awake adds the click sound,
			// and OnRefresh is added last, so a click flips the value, plays the sound, then
			// redraws from the new value.
			_button.onClick.AddListener(OnToggle);

			base.Awake();

			_button.onClick.AddListener(OnRefresh);
		}

		protected virtual void OnEnable()
		{	
			OnRefresh();
		}

		protected virtual void OnRefresh()	
		{	
			var isOn = GetValue();

			// _image is used without a null check, so it must be assigned.
			_image.sprite = isOn ? _onSprite : _offSprite;

			// Only one label is updated: the Text if assigned, otherwise the TextMeshPro one; with
			// neither, only the sprite changes.
			if (_text != null)
			{
				_text.text = LocalizationManager.instance.GetLocalizedString(isOn ? onTextId : offTextId);
			}
			else if (_textPro != null)
			{
				_textPro.text = LocalizationManager.instance.GetLocalizedString(isOn ? onTextId : offTextId);
			}
		}
	}
}
