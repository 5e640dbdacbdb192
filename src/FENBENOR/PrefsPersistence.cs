using UnityEngine;

namespace FENBENOR {
    /// <summary>
	/// Serializes data in PlayerPrefs with JsonUtility (thus, it's in Unity interntal serialization format and must use JsonUtility for serialization).
	/// 
    /// Android: PlayerPrefs are stored in this directory:
    /// /data/data/yourcompany.appname/shared_prefs/yourcompany.appname.xml
    ///
    /// iOS: PlayerPrefs are stored in this file:
    /// ~/Library/Preferences/com.yourcompany.appname.plist
    ///
    /// Use PersistenceUtils.Lookup<T> message if you want to look-up for prefs and don't want to handle exceptions from Unity - keys might not exist.
    /// PersistenceUtils.Lookup<T> should be used by default.
    /// </summary>
    public class PrefsPersistence : IPersistence {
        public PrefsPersistence() {
            
        }

        /// <summary>
        /// A missing key reads as an empty string, which is then deserialized. Check Contains
        /// first, or use PersistenceUtils.Lookup.
        /// </summary>
        public T Get<T>(string key) {
            var json = PlayerPrefs.GetString(key);
            return Deserialize<T>(json);
        }

        /// <summary>
        /// T must be JsonUtility-serializable, since other types serialize as empty objects.
        /// PlayerPrefs save their data on their own schedule.
        /// </summary>
        public void Store<T>(string key, T data) {
            var serialized = Serialize(data);
            PlayerPrefs.SetString(key, serialized);
        }

        string Serialize<T>(T data) {
            return JsonUtility.ToJson(data);
        }

        /// <summary>
        /// JsonUtility.FromJson throws on malformed JSON.
        /// </summary>
        T Deserialize<T>(string data) {
            return JsonUtility.FromJson<T>(data);
        }

        public bool Contains(string key) {
            return PlayerPrefs.HasKey(key);
        }
    }
}
