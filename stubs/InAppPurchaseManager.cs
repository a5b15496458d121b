// Stand-in of the app store's billing service: every identifier names a product, and every
// purchase is answered unpaid (Failed) unless a test's own call to SetAnswer says otherwise.
using System;
using System.Collections;

public class InAppPurchaseManager
{
    private InAppPurchaseStatus answer = InAppPurchaseStatus.Failed;
    private int purchases;

    /// <summary>The product of that identifier; null for none.</summary>
    public InAppProduct GetProductForIdentifier(string identifier)
    {
        return string.IsNullOrEmpty(identifier) ? null : new InAppProduct(identifier);
    }

    /// <summary>
    /// Shows the store's dialog for a frame, then answers with the purchase session id, the
    /// transaction id (null when unpaid) and the status.
    /// </summary>
    public IEnumerator DoInAppPurchase(InAppProduct product, Action<string, string, InAppPurchaseStatus> done)
    {
        purchases++;
        yield return null;
        done("session-" + purchases, answer == InAppPurchaseStatus.Succeeded ? product.Identifier + "-" + purchases : null, answer);
    }

    /// <summary>For tests only: how the store answers the next purchases.</summary>
    public void SetAnswer(InAppPurchaseStatus status)
    {
        answer = status;
    }
}
