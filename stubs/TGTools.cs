// Stand-in for TGTools, the maker's billing toolkit, which can't be had here. It answers unpaid: nothing
// reports a purchase but a test's own call to ReportPurchase.
using System;

public static class TGTools
{
    public static readonly BillingService Billing = new BillingService();

    public class BillingService
    {
        public event Action<string> onPurchasedInApp;

        public void ReportPurchase(string productId) => onPurchasedInApp?.Invoke(productId);
    }
}
