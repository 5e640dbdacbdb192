/*
 * Restores earlier purchases through the Apple extension of Unity IAP; the callback receives the
 * restore result as a boolean when the store finishes.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public class IOSPurchaseRestorer : IPurchaseRestorer {
        public IOSPurchaseRestorer() {

        }

        public void RestorePurchases(IExtensionProvider extensions, Action<bool> callback) {
            var extension = extensions.GetExtension<IAppleExtensions>();
            extension.RestoreTransactions(callback);
        }
    }
}
