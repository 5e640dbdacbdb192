/*
 * Value struct with a product id, owned and purchasable flags, and a price as display string,
 * decimal amount and currency code.
 */
namespace FENBENOR.IAP {
    public struct ShopProductMeta {
        public string ProductId { get; set; }
        public bool Owned { get; set; }
        public bool AvailableToPurchase { get; set; }
        public string CurrencyPrice { get; set; }
        public decimal CurrencyAmount { get; set; }
        public string CurrencyCode { get; set; }
    }
}
