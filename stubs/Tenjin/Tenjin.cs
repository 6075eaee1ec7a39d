// Stand-in for the Tenjin attribution SDK: records the calls it receives in Tenjin.calls; no network.
using System.Collections.Generic;
using System.Globalization;

public static class Tenjin
{
    /// <summary>Every call received, in order, e.g. "OptIn", "Connect", "Transaction Subscription USD 1 4.99 id".</summary>
    public static readonly List<string> calls = new List<string>();

    private static readonly Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        BaseTenjin instance;
        if (!_instances.TryGetValue(apiKey ?? "", out instance))
        {
            instance = new BaseTenjin(apiKey);
            _instances[apiKey ?? ""] = instance;
        }
        return instance;
    }
}

public class BaseTenjin
{
    public readonly string apiKey;

    internal BaseTenjin(string apiKey) { this.apiKey = apiKey; }

    public void OptIn() { Tenjin.calls.Add("OptIn"); }
    public void OptOut() { Tenjin.calls.Add("OptOut"); }
    public void Connect() { Tenjin.calls.Add("Connect"); }

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        Tenjin.calls.Add(string.Format(CultureInfo.InvariantCulture, "Transaction {0} {1} {2} {3:0.####} {4}", productId, currencyCode, quantity, unitPrice, transactionId));
    }
}
