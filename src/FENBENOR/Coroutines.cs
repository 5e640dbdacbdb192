using UnityEngine;
using System.Collections;

namespace FENBENOR {
    /// <summary>
    /// Enables the use of coroutines from within classes that are not MonoBehaviours.
    /// Coroutines run on the MonoBehaviour passed to the constructor.
    /// </summary>
    public class Coroutines {
        /// <summary>
        /// The host MonoBehaviour runs every coroutine, so destroying or disabling it stops them
        /// all.
        /// </summary>
        MonoBehaviour _dontDestroy;

        public Coroutines(MonoBehaviour dontDestroy) {
            _dontDestroy = dontDestroy;
        }

        public Coroutine StartCoroutine(IEnumerator enumerator) {
            return _dontDestroy.StartCoroutine(enumerator);
        }

        /// <summary>
        /// Null is ignored, so callers can pass a coroutine handle that was never started.
        /// </summary>
        public void StopCoroutine(Coroutine coroutine) {
            if (coroutine != null) {
                _dontDestroy.StopCoroutine(coroutine);
            }
        }
    }
}
