using System;
using Object = UnityEngine.Object;
using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Use this proxy to make lookups safer by not throwing exceptions. 
    /// </summary>
    public class PersistenceUtils {
        private IPersistence _persistence;
    
        public PersistenceUtils(IPersistence persistence) {
            _persistence = persistence;
        }

        public IPersistence Persistence {
            get {
                return _persistence;
            }
        }


        /// <summary>
        /// Use this - prevents from exceptions being thrown
        /// </summary>
        public Lookup<T> Lookup<T>(string key) {
            // When the key is missing, the result has Exists false and default Data instead of a
            // deserialization attempt.
            if (_persistence.Contains(key)) {
                var current = _persistence.Get<T>(key);
                return new Lookup<T> {
                    Exists = true,
                    Data = current
                };
            } else {
                return new Lookup<T> {
                    Exists = false,
                    Data = default(T)
                };
            }
        }



     
    }
}
