/*
 * Validator that makes no server call and synchronously reports every product as answered and
 * valid.
 */
using System;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    public class EmptyReceiptValidator : IReceiptValidator {
        public void Validate(Product product, Action<ValidationStatus> onValidation) {
            var status = new ValidationStatus(product){ GotServerResponse = true, ReceiptValid = true };
            onValidation(status);
        }
    }
}
