/*
 * Abstract base for a button that rolls a random skin from a named pool: clicking unlocks one and
 * shows popup T with it. The button is enabled, greyed out or hidden depending on whether the pool
 * can currently be rolled, and this is rechecked on enable, after each roll and whenever the
 * displayed currency changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public abstract class GachaButton<T> : ButtonController where T : GachaPopup
	{
		[SerializeField]
		protected string _poolName = "Default";
		[SerializeField]
		protected bool _hideIfUnavailable;
		[SerializeField]
		protected Text _priceText;

		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(OnPressed);

			// Subscribed in Awake and removed in OnDestroy rather than in OnEnable and OnDisable,
			// so the handler also fires while this object is inactive.
			StatsManager.onDisplayedCurrencyChanged += OnDisplayedCurrencyChanged;

			if (_priceText != null)
			{
				// The price is read once here and is not refreshed later.
				_priceText.text = SkinManager.instance.GetSkinPoolPrice(_poolName).ToString();
			}
		}

		protected virtual void OnDestroy()
		{
			StatsManager.onDisplayedCurrencyChanged -= OnDisplayedCurrencyChanged;
		}

		protected void OnDisplayedCurrencyChanged(int newCurrency)
		{
			UpdateVisibility();
		}

		protected virtual void OnEnable()
		{
			UpdateVisibility();
		}

		protected virtual void OnPressed()
		{
			var unlockedSkin = SkinManager.instance.UnlockRandomSkin(_poolName, false);

			// Rechecked right after the roll so the button reflects the pool's state once the skin
			// is unlocked.
			UpdateVisibility();

			// A null result shows no popup; otherwise the skin is handed to popup T before it is
			// shown.
			if (unlockedSkin != null)
			{
				// Show gacha popup with the newly unlocked skin
                PopupView.GetPopup<T>(false).SetParameters(unlockedSkin);
                PopupView.ShowPopup<T>(false, false);
			}
		}

		protected void UpdateVisibility()
		{
			bool isAvailable = SkinManager.instance.CanRollGacha(_poolName);

			// Three outcomes: available shows and enables the button; unavailable with
			// _hideIfUnavailable deactivates it; otherwise it stays visible but not interactable.
			if (isAvailable)
			{
				_button.gameObject.SetActive(true);
				_button.interactable = true;
			}
			else if (_hideIfUnavailable)
			{
				_button.gameObject.SetActive(false);
			}
			else
			{
				_button.gameObject.SetActive(true);
				_button.interactable = false;
			}
			
			OnVisibilityUpdated(isAvailable);
		}

        /// <summary>
        /// Hook for subclasses, called at the end of every availability update with the computed
        /// result.
        /// </summary>
        protected virtual void OnVisibilityUpdated(bool isAvailable)
		{

		}
	}
}
