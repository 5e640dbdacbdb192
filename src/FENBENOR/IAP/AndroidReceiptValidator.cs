/*
 * Validates an Android purchase receipt against a remote backend and reports the outcome
 * asynchronously. Validate unwraps the Unity IAP receipt into the signed purchase JSON and its
 * signature, and posts them as a JSON body to the base URI. It then hands the request to a
 * coroutine on the shared Coroutines host. When the response arrives, the coroutine maps a numeric
 * status header to a ValidationStatus and invokes the callback once.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace FENBENOR.IAP {
    /// <summary>
    /// serializable Receipt object that can be validated on Android platform
    /// </summary>
    [Serializable]
    struct ReceiptAndroid {
        /// <summary>
        /// Shape of the receipt Payload: the signed purchase data as a JSON string plus its
        /// signature, filled by JsonUtility by field name.
        /// </summary>
        public string signature;
        public string json;
    }


    [Serializable]
    struct ReceiptAndroidJSON {
        public int purchaseState;
    }

    /// <summary>
    /// Request body for the backend; JsonUtility uses these field names as the JSON keys, so
    /// renaming them changes what the server receives.
    /// </summary>
    [Serializable]
    struct ReceiptAndroidMessage {
        public string receipt;
        public string signature;
        public int responseCode;
    }

    /// <summary>
    /// Validates receipt for a purchase on Android platform, checking for success HTTP response header (or a fail otherwise).
    /// Use backend for receipt validation - either your own or, for instance, https://receiptvalidator.gameanalytics.com/
    /// Backend details:
    /// https://gameanalytics.com/docs/receipt-validation
    /// Used backend source code:
    /// https://github.com/GameAnalytics/gaReceiptValidator
    /// </summary>
    public class AndroidReceiptValidator : IReceiptValidator {
        /// <summary>
        /// Values expected in the status header: 200 means a valid receipt and 400 an invalid one;
        /// any other value, or no header at all, counts as no server answer.
        /// </summary>
        private const int STATUS_RECEIPT_VALID = 200;
        private const int STATUS_RECEIPT_INVALID = 400;

        private const string STATUS_RESPONSE_HEADER = "X-STATUS-CODE";
        private string _baseURI;
        private Coroutines _coroutines;
        private ILogger _logger;

        public AndroidReceiptValidator(string baseURI, Coroutines coroutines, ILogger logger) {
            _logger = logger;
            _baseURI = baseURI;
            _coroutines = coroutines;
        }
        
        public void Validate(Product product, Action<ValidationStatus> onValidation) {
            Dictionary<string, string> requestHeaders = new Dictionary<string, string>() { { "Content-Type", "application/json" } };
            string productReceipt = product.receipt;
            // The receipt is parsed in three stages, first the product receipt, then its Payload
            // string, then the json string inside that, so each level must itself be JSON.
            Receipt purchaseReceipt = JsonUtility.FromJson<Receipt>(productReceipt);
            string payload = purchaseReceipt.Payload;
            ReceiptAndroid receiptGoogle = JsonUtility.FromJson<ReceiptAndroid>(payload);
            ReceiptAndroidJSON payloadJSON = JsonUtility.FromJson<ReceiptAndroidJSON>(receiptGoogle.json);
            // purchaseState is sent under the name responseCode; for example, a purchase JSON with
            // purchaseState 0 yields responseCode 0 in the body.
            ReceiptAndroidMessage message = new ReceiptAndroidMessage {
                receipt = receiptGoogle.json,
                signature = receiptGoogle.signature,
                responseCode = payloadJSON.purchaseState
            };

            var body = Encoding.UTF8.GetBytes(JsonUtility.ToJson(message));

            _logger.Log("sending request to " + _baseURI);

            // Passing a body makes WWW send a POST, and the request starts here; the coroutine
            // only waits for it.
            var request = new WWW(_baseURI, body, requestHeaders);
            ValidationStatus status = new ValidationStatus(product);

            _coroutines.StartCoroutine(WaitForWWW(request, status, onValidation));
        }

        private bool HasStatus(Dictionary<string, string> headers, int status) {
            if (!headers.ContainsKey(STATUS_RESPONSE_HEADER))
                return false;

            var value = Int32.Parse(headers[STATUS_RESPONSE_HEADER]);

            return value == status;
        }

        IEnumerator WaitForWWW(WWW request, ValidationStatus status, Action<ValidationStatus> onValidation) {
			
            _logger.Log("waiting validation response");

            yield return request;

            _logger.Log("received response");

            var responseHeaders = request.responseHeaders;
            if (responseHeaders.ContainsKey(STATUS_RESPONSE_HEADER)) {
                _logger.Log("Status header: " + responseHeaders[STATUS_RESPONSE_HEADER]);
                _logger.Log("Error: " + request.error);
            } else {
                _logger.Log("response headers does not have status");
                _logger.Log("Error: " + request.error);
            }

            // The header is tested for 200 first, then 400; for example, a header of 500 sets both
            // flags false, which Shop treats as a failed validation rather than an invalid
            // receipt.
            if (HasStatus(responseHeaders, STATUS_RECEIPT_VALID)) {
                status.GotServerResponse = true;
                status.ReceiptValid = true;
            } else if (HasStatus(responseHeaders, STATUS_RECEIPT_INVALID)) {
                status.GotServerResponse = true;
                status.ReceiptValid = false;
            } else {
                status.GotServerResponse = false;
                status.ReceiptValid = false; 
            }

            onValidation(status);
        }
    }

}
