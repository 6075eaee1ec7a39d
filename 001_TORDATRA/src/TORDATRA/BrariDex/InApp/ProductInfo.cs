/*
 * Plain value holder for a product id, float price and currency code.
 */
namespace TORDATRA.BrariDex.InApp
{
	public struct ProductInfo
	{
		public string id;
		public float price;
		public string currencyCode;
	}
}
