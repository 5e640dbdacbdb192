using UnityEngine;

namespace FENBENOR.IAP {
	/// <summary>
	/// Concrete URI builder that passes transactionID
	/// Choose this + IOSReceiptValidator + IOSPurchaseConsumer + IOSPurchaseRestorer if transaction ids are enabled in your build. 
	/// Check https://github.com/GameAnalytics/gaReceiptValidator
	/// </summary>	
	public class IOSUriBuilder : IUriBuilder {
		/// <summary>
		/// The format string takes {0} as the transaction id and {1} as the sandbox flag.
		/// </summary>
		private string _baseUri;
		private bool _sandbox;

		public IOSUriBuilder(string baseUri, bool sandbox) {
			_baseUri = baseUri;
			_sandbox = sandbox;
		}

		/// <summary>
		/// With a base of "…/{0}?sandbox={1}", "T1" and true give "…/T1?sandbox=True", because bool
		/// formats as True or False.
		/// </summary>
		public string Build(string transactionId) {
			return string.Format(_baseUri, transactionId, _sandbox);
		}
	}

	/// <summary>
	/// Concrete URI Builder that sends the same receipt to the server. No UUI is send.  
	/// </summary>
	public class IOSLegacyUriBuilder : IUriBuilder {
		/// <summary>
		/// The format string takes only {0}, the sandbox flag.
		/// </summary>
		private string _baseUri;
		private bool _sandbox;

		public IOSLegacyUriBuilder(string baseUri, bool sandbox) {
			_baseUri = baseUri;
			_sandbox = sandbox;
		}

		/// <summary>
		/// transactionId is ignored, so every purchase posts to the same URI.
		/// </summary>
		public string Build(string transactionId) {
			return string.Format(_baseUri, _sandbox);
		}
	}
}
