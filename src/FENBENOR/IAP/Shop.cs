/*
 * Wraps Unity IAP purchasing. The constructor starts store initialization, and the store later
 * calls OnInitialized, which saves the controller and extensions that Purchase, RestorePurchases
 * and GetMetaForProduct need. A purchase goes from Purchase to the store and then to
 * ProcessPurchase, which leaves it pending while the receipt validator runs. The validator's
 * callback confirms the purchase through the consumer and raises OnProductPurchased for a valid
 * receipt.
 */
using System;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public delegate void ShopPurchaseHandler(string productId);

    public class Shop : IStoreListener {
        private ILogger _logger;
        private IReceiptValidator _receiptValidator;
        private IStoreController _storeController;
        private IExtensionProvider _extensionsProvider;
        private IPurchaseRestorer _purchaseRestorer;
        private IPurchaseConsumer _purchaseConfirmer;

        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check even when
        /// nothing has subscribed.
        /// </summary>
        public event ShopPurchaseHandler OnProductPurchased = delegate{};

        public Shop(ShopProducts products, IReceiptValidator receiptValidator, IPurchaseConsumer purchaseConsumer, IPurchaseRestorer purchaseRestorer, ILogger logger) {
            _logger = logger;
            _receiptValidator = receiptValidator;
            _purchaseConfirmer = purchaseConsumer;
            _purchaseRestorer = purchaseRestorer;
            // Initialization is asynchronous; this object receives the result through its
            // IStoreListener callbacks.
            UnityPurchasing.Initialize(this, products.Builder);
        }

        /// <summary>
        /// True only after OnInitialized has stored both objects; OnInitializeFailed leaves it
        /// false.
        /// </summary>
        bool Initialized {
            get {
                return _storeController != null && _extensionsProvider != null;
            }
        }
        
        public void Purchase(string id) {
            if (!Initialized) {
                _logger.Log("Buy cancelled. Shop not initialized.");
                return;
            }

            var product = _storeController.products.WithID(id);

            if (product == null) { 
                _logger.Log(string.Format("Product not found: {0}", id));
                return;
            }

            // An owned non-consumable or subscription is reported through OnProductPurchased again
            // instead of starting a new store transaction.
            if (IsOwnedNonConsumable(product)) {
                _logger.Log(string.Format("Product already owned {0}", id));
                NotifyPurchased(product.definition.id);
                return;
            }

			// A product not available to purchase is skipped without a log message.
			if (product.availableToPurchase) {
				_logger.Log(string.Format("Purchasing: {0}", id));
				_storeController.InitiatePurchase(id);
			}
        }

        private bool IsOwnedNonConsumable(Product product) {
            // Consumables never count as owned here, so they can be bought repeatedly.
            return product.availableToPurchase && product.hasReceipt && (product.definition.type == ProductType.NonConsumable || product.definition.type == ProductType.Subscription);
        }

        public void RestorePurchases(Action<bool> callback) {
            if (!Initialized) {
                _logger.Log("Restore cancelled. Shop not initialized.");
                return;
            }

            _purchaseRestorer.RestorePurchases(_extensionsProvider, callback);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            _logger.Log("OnInitialized.");
            _storeController = controller;
            _extensionsProvider = extensions;
            
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            _logger.Log(string.Format("OnInitializeFailed: {0}", error));
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
            string productId = product.definition.id;

            _logger.Log(string.Format("OnPurchaseFailed: {0}, reason: {1}", productId, reason));
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
            _logger.Log("ProcessPurchase");
            // Runs when the validator calls back, possibly frames later. A valid receipt confirms
            // and notifies, an invalid one confirms without notifying, and no server answer leaves
            // the purchase pending.
            Action<ValidationStatus> onValidation = (ValidationStatus status) => {
                _logger.Log("transaction id: " + status.Product.transactionID);
                _logger.Log("product id: " + status.Product.definition.id);
                if (status.GotServerResponse && status.ReceiptValid) {
                    _purchaseConfirmer.Confirm(_storeController, status.Product, true);
                    NotifyPurchased(status.Product.definition.id);
                    _logger.Log("Receipt validation successful");
                } else if (status.GotServerResponse && !status.ReceiptValid) {
                    _logger.Log("Receipt invalid");
                    _purchaseConfirmer.Confirm(_storeController, status.Product, false);
                } else {
                    _logger.Log("Receipt validation failed");
                }
            };

            // EmptyReceiptValidator calls back synchronously, so with it the confirmation happens
            // before Pending is returned.
            _receiptValidator.Validate(args.purchasedProduct, onValidation);
            //it's still pending, will finish in callback
            return PurchaseProcessingResult.Pending;
        }

        private void NotifyPurchased(string productId) {
            OnProductPurchased(productId);
        }

        public ShopProductMeta GetMetaForProduct(string id) {
            // Before initialization, or for an unknown id, the product is treated as missing.
            Product product = Initialized ? _storeController.products.WithID(id) : null;
            if (product == null) {
                // Placeholder meta for a missing product: not owned, not purchasable and priced at
                // zero dollars.
                return new ShopProductMeta {
                    ProductId = id,
                    Owned = false,
                    AvailableToPurchase = false,
                    CurrencyPrice = "$0",
                    CurrencyAmount = 0,
                    CurrencyCode = "USD"
                };
            }

            // Owned reflects hasReceipt for any product type, unlike the type check in
            // IsOwnedNonConsumable.
            return new ShopProductMeta {
                ProductId = id,
                Owned = product.hasReceipt,
                AvailableToPurchase = product.availableToPurchase,
                CurrencyPrice = product.metadata.localizedPriceString,
                CurrencyAmount = product.metadata.localizedPrice,
                CurrencyCode = product.metadata.isoCurrencyCode
            };
        }

        /// <summary>
        /// Confirms every product the controller knows, clearing all pending purchases; it reads
        /// the controller directly, so initialization must have completed.
        /// </summary>
        void DebugConsumeAll() {
            foreach (var product in _storeController.products.all) {   
                _storeController.ConfirmPendingPurchase(product);
            }
        }

    }
}
