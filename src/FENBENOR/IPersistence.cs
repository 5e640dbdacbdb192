/*
 * Typed key-value storage contract: Get and Store by string key, plus a Contains check.
 */
namespace FENBENOR {
    public interface IPersistence {
        T Get<T>(string key);
        void Store<T>(string key, T data);
        bool Contains(string key);
    }
}
