using System;
using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Unique identifier of a scren. Not linked with Unity scenes and it's used only internall in UI router.
    /// IScreens use ids as popoups or screen ids to show. 
    /// </summary>
    public struct ScreenId : IEquatable<ScreenId> {
        /// <summary>
        /// A default(ScreenId) has a null name.
        /// </summary>
        private string _name;

        public ScreenId(string name) {
            _name = name;
        }

        /// <summary>
        /// Ordinal string equality. A default ScreenId throws NullReferenceException here and in
        /// GetHashCode.
        /// </summary>
        public bool Equals(ScreenId other) {
            return _name.Equals(other._name);
        }

        /// <summary>
        /// Consistent with Equals, so ScreenId works as a dictionary key.
        /// </summary>
        public override int GetHashCode() {
            return _name.GetHashCode();
        }

        public override string ToString() {
            return _name;
        }
    }
}
