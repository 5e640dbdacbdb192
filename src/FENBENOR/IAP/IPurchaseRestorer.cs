/*
 * Restores past purchases via store extensions, reporting success through callback.
 */
using System;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public interface IPurchaseRestorer {
        void RestorePurchases(IExtensionProvider extensions, Action<bool> callback);
    }
}
