/*
 * Hides this object once TGTools.Billing reports a purchase with the id "packall". It subscribes
 * to onPurchasedInApp in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class HideOfferButtons : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        TGTools.Billing.onPurchasedInApp += Billing_onPurchasedInApp;
    }

    private void Billing_onPurchasedInApp(string obj)
    {
        if(obj == "packall")
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // The null check lets teardown go ahead when Billing is already null.
        if(TGTools.Billing != null)
        {
            TGTools.Billing.onPurchasedInApp -= Billing_onPurchasedInApp;
        }
    }
}
