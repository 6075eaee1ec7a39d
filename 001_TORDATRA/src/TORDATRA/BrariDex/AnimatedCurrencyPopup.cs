/*
 * Adds a protected auto-claim flag to the currency popup, set through SetAutoClaim, for subclasses
 * to read.
 */
namespace TORDATRA.BrariDex
{
	public class AnimatedCurrencyPopup : CurrencyPopup
	{
        protected bool _autoClaim;

        public void SetAutoClaim(bool autoClaim)
        {
            _autoClaim = autoClaim;
        }
    }
}
