using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Helper class to access StoreKit receipt on iOS 7+.
/// </summary>
public class ReceiptLocator {
	/// <summary>
	/// IOS Bridging call - Passes the request off to the ObjectiveC environment
	/// </summary>
	[DllImport ("__Internal")]
	private static extern string _GetReceiptPath();

	/// <summary>
	/// Get the receipt path.
	/// </summary>
	/// <returns>A string based path to the apps receipt.</returns>
	public static string GetReceiptPath()
	{
		// "__Internal" binds to the statically linked player, so this works only in iOS builds
		// that include the native function.
		return _GetReceiptPath();
	}
}
