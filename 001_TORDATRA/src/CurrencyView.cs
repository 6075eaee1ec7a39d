/*
 * Shows the currency amount as text. It reads StatsManager's current value on Awake, then follows
 * onDisplayedCurrencyChanged until destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;


public class CurrencyView : View
{
    [SerializeField]
    private Text _currencyText;

    void Awake()
    {
        _currencyText.text = StatsManager.instance.currency.ToString();
        StatsManager.onDisplayedCurrencyChanged += SetCurrency;
    }

    private void OnDestroy()
    {
        StatsManager.onDisplayedCurrencyChanged -= SetCurrency;
    }

    public void SetCurrency(int currency)
    {
        _currencyText.text = currency.ToString();
    }

    /// <summary>
    /// The format gets the amount as argument 0, so "{0} coins" with 50 gives "50 coins".
    /// </summary>
    public void SetCurrency(int currency, string format)
    {
        _currencyText.text = string.Format(format, currency);
    }
}
