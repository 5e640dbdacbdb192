/*
 * Restore step that performs no store work; RestorePurchases returns without touching the
 * extensions or ever invoking the callback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    /// <summary>
    /// no restore purchases on Android
    /// </summary>
    public class AndroidPurchaseRestorer : IPurchaseRestorer {
        public AndroidPurchaseRestorer() {

        }
 
        public void RestorePurchases(IExtensionProvider extensions, Action<bool> callback) {
        }
    }
}
