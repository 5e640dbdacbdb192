/*
 * Validates an iOS purchase receipt by posting its raw bytes to a backend URI and reporting the
 * result asynchronously. Validate gets the address from the URI builder, decodes the payload and
 * starts the request. A coroutine on the shared Coroutines host then maps the status header to a
 * ValidationStatus and calls back once.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;

namespace FENBENOR.IAP {

	/// <summary>
	/// Validates receipt for a purchase on iOS platform, checking for success HTTP response header (or a fail otherwise).
	/// Use backend for receipt validation - either your own or, for instance, https://receiptvalidator.gameanalytics.com/
	/// Backend details:
	/// https://gameanalytics.com/docs/receipt-validation
	/// Used backend source code:
	/// https://github.com/GameAnalytics/gaReceiptValidator
	/// </summary>
	public sealed class IOSReceiptValidator : IReceiptValidator {
		private const int STATUS_RECEIPT_VALID = 200;
		private const int STATUS_RECEIPT_INVALID = 400;

		private const string STATUS_RESPONSE_HEADER = "X-STATUS-CODE";
		private IUriBuilder _uriBuilder;
		private Coroutines _coroutines;
		/// <summary>
		/// One header set shared by every request, since the body is binary rather than JSON.
		/// </summary>
		private Dictionary<string, string> _requestHeaders;

		public IOSReceiptValidator(IUriBuilder uriBuilder, Coroutines coroutines) {
			_uriBuilder = uriBuilder;
			_coroutines = coroutines;
			_requestHeaders = new Dictionary<string, string>() { { "Content-Type", "application/octet-stream" } };
		}

		public void Validate(Product product, Action<ValidationStatus> onValidation) {
			// The transaction id reaches the backend only through the URI builder, which either
			// embeds it or ignores it.
			var uri = _uriBuilder.Build(product.transactionID);
			var receipt = JsonUtility.FromJson<Receipt>(product.receipt);
			var payload = receipt.Payload;
			// The Payload is Base64; a payload that is not valid Base64 makes Convert throw
			// FormatException before any request starts.
			var bytes = Convert.FromBase64String(payload);
			var request = new WWW(uri, bytes, _requestHeaders);
			var status = new ValidationStatus(product);

			_coroutines.StartCoroutine(WaitForWWW(request, status, onValidation));
		}

		private bool HasStatus(Dictionary<string, string> headers, int status) {
			if (!headers.ContainsKey(STATUS_RESPONSE_HEADER))
                return false;

			var value = Int32.Parse(headers[STATUS_RESPONSE_HEADER]);

			return value == status;
		}

		IEnumerator WaitForWWW(WWW request, ValidationStatus status, Action<ValidationStatus> onValidation) {
			yield return request;

			var responseHeaders = request.responseHeaders;
			// 200 marks a valid receipt and 400 an invalid one; anything else, including a missing
			// header, leaves both flags false.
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
