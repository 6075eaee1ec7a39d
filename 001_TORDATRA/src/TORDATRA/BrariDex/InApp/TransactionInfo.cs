/*
 * Plain value holder for transaction id, receipt and signature strings.
 */
namespace TORDATRA.BrariDex.InApp
{
	public struct TransactionInfo
	{
		public string id;
		public string receipt;
		public string signature;
	}
}
