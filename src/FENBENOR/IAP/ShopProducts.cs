using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

namespace FENBENOR.IAP {
    /// <summary>
    /// Builds the purchasing configuration from shop products with their Apple and Google ids.
	/// Both need to be setup in editor (id in Unity and Google Play/iTunesConnect), when you want to configure the shop.
    /// </summary>
    public class ShopProducts {
        /// <summary>
        /// Each product id is registered with its Apple and Google store ids. A duplicate
        /// product.Id is handled by ConfigurationBuilder.
        /// </summary>
        public ShopProducts(ICollection<ShopProduct> products) {
            Builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in products) {
                Builder.AddProduct(product.Id, product.ProductType, new IDs { { product.AppleId, AppleAppStore.Name }, { product.GoogleId, GooglePlay.Name } });
            }
        }
        
        public ConfigurationBuilder Builder {
            get;
            private set;
        }
    }
}
