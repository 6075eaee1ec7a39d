using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TORDATRA.BrariDex;

/// <summary>
/// The currency popup animates the gain of currency with a coin explosion.
/// </summary>
public class FCCurrencyPopup : AnimatedCurrencyPopup
{
    [SerializeField]
    protected Text _amountLbl;
    [SerializeField]
    protected CoinExplodeAndGoToTotal _coinExploder;

    protected override void OnShow()
	{
        base.OnShow();
		_amountLbl.text = _currencyAmount.ToString();

		if(_autoClaim)
		{
            // An auto-claim is pressed after 0.25 s, which WaitForSeconds measures in scaled time.
            StartCoroutine(AutoPressInSeconds(0.25f));
		}
	}

	IEnumerator AutoPressInSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		OnMainButtonPressed();
	}

	protected override PopupUiDisplay GetDisplayUiElements()
	{
		// An auto-claim shows only the main button.
		if(_autoClaim)
		{
			return PopupUiDisplay.MainButton;
		}
		else
		{
			return PopupUiDisplay.Buttons;
		}
	}

    public override void OnMainButtonPressed()
    {
        // One claim per popup: a press while the claim runs (the auto-claim's, the back button's)
        // is ignored.
        if (!_mainButton.interactable)
            return;
        StartCoroutine(ClaimCoins_CR());
        // Disabled until the claim finishes so that a second press cannot start a second
        // explosion.
        _mainButton.interactable = false;
    }

    private IEnumerator ClaimCoins_CR() 
    {
        // The popup closes only after the coin explosion coroutine finishes.
        yield return StartCoroutine(_coinExploder.LaunchExplosion(_currencyAmount));
        
        GetComponentInParent<PopupView>().ClosePopup();

        _mainButton.interactable = true;
    }
}
