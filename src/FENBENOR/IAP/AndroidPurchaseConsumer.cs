/*
 * Completes a pending store purchase by confirming it with the store controller, for either value
 * of isValid.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public class AndroidPurchaseConsumer : IPurchaseConsumer {
        public AndroidPurchaseConsumer() {

        }
 
        public void Confirm(IStoreController storeController, Product product, bool isValid) {
            storeController.ConfirmPendingPurchase(product);
        }
    }
}
