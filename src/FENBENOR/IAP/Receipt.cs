using System;

namespace FENBENOR.IAP {
    /// <summary>
    /// The store's receipt JSON. Field names match its keys, because JsonUtility maps by field name.
    /// </summary>
    [Serializable]
    public struct Receipt {
        public string Store;
        public string TransactionID;
        public string Payload;
    }
}
