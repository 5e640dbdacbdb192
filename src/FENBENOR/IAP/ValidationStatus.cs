/*
 * Carries a validator's verdict: the product, whether a server answered, and whether it judged the
 * receipt valid.
 */
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public struct ValidationStatus {
        /// <summary>
        /// Both flags start false.
        /// </summary>
        public ValidationStatus(Product product) : this() {
            Product = product;
        }

        public Product Product {
            get;
            private set;
        }

        public bool GotServerResponse {
            get;
            set;
        }

        public bool ReceiptValid {
            get;
            set;
        }

    }
}
