/*
 * Finishes a pending store purchase by confirming it with the store controller, whatever isValid
 * holds.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public class IOSPurchaseConsumer : IPurchaseConsumer {
        public IOSPurchaseConsumer() {

        }
		
        public void Confirm(IStoreController storeController, Product product, bool isValid) {
            storeController.ConfirmPendingPurchase(product);
        }
    }
}
