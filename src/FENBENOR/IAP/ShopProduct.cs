/*
 * Value struct with a shared id, separate Apple and Google ids, and a Unity Purchasing
 * ProductType.
 */
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public struct ShopProduct {
        public string Id { get; set; }
        public string AppleId { get; set; }
        public string GoogleId { get; set; }
        public ProductType ProductType { get; set; }
    }
}
