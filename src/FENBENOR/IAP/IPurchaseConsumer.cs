/*
 * Contract for ending a pending purchase, told whether its receipt validated.
 */
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public interface IPurchaseConsumer {
        void Confirm(IStoreController storeController, Product product, bool isValid);
    }
}
