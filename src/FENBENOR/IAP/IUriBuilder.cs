namespace FENBENOR.IAP {
	/// <summary>
	/// Proxy to IOSReceiptValidator - to pass different URI to it
	/// </summary>
    public interface IUriBuilder {
        /// <summary>
        /// transactionId may be ignored by an implementation.
        /// </summary>
        string Build(string transactionId);
    }
}
