// Stand-in for the billing store: it always answers unpaid (a purchase fails, a restore finds nothing).
// Only a test-only subclass may answer paid, through the protected raisers.
using System;
using UnityEngine;

namespace Billing
{
    public class Store
    {
        public static Store Instance = new Store();

        public event Action<string> PurchaseSucceeded;
        public event Action<string, string> PurchaseFailed;
        public event Action<string> PurchaseCancelled;
        public event Action<string[]> RestoreFinished;

        public virtual void Purchase(string productId)
        {
            Debug.Log("STORE purchase " + productId);
            Host.Later(() => RaiseFailed(productId, "billing unavailable"));
        }

        public virtual void Restore()
        {
            Debug.Log("STORE restore");
            Host.Later(() => RaiseRestored(new string[0]));
        }

        protected void RaiseSucceeded(string productId)
        {
            Debug.Log("STORE purchased " + productId);
            PurchaseSucceeded?.Invoke(productId);
        }

        protected void RaiseFailed(string productId, string error)
        {
            Debug.Log("STORE purchase failed " + productId + ": " + error);
            PurchaseFailed?.Invoke(productId, error);
        }

        protected void RaiseCancelled(string productId)
        {
            Debug.Log("STORE purchase cancelled " + productId);
            PurchaseCancelled?.Invoke(productId);
        }

        protected void RaiseRestored(string[] productIds)
        {
            Debug.Log("STORE restored " + productIds.Length + " product(s)");
            RestoreFinished?.Invoke(productIds);
        }
    }
}
