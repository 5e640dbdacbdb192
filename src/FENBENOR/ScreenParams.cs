using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Container for generic parameter that can be passed when pushing screens to router.
    /// </summary>
    public struct ScreenParams {
        private object _paramz;
        public ScreenParams(object paramz) {
            _paramz = paramz;
        }

        /// <summary>
        /// A null parameter returns defaultValue. A non-null parameter of another type throws
        /// InvalidCastException.
        /// </summary>
        public T OrDefault<T>(T defaultValue) {
            return (_paramz != null) ?  (T)_paramz : defaultValue;
        }
    }
}
