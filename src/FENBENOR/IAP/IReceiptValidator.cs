using System;
using UnityEngine.Purchasing;

namespace FENBENOR.IAP {
    /// <summary>
    /// Proxy to different receipt validation ways
    /// </summary>
    public interface IReceiptValidator {
        /// <summary>
        /// onValidation is called once with the outcome, possibly later from a coroutine.
        /// </summary>
        void Validate(Product product, Action<ValidationStatus> onValidation);
    }
}
