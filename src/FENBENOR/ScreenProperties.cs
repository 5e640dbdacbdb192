using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Router uses this properties for popup/screens. You pass this to router on Register with screen id - so router can internally configure system.
    /// </summary>
    public struct ScreenProperties {
        /// <summary>
        /// Mirrors the constructor arguments one for one.
        /// </summary>
        public ScreenProperties(bool hidesScreens, bool handlesBack) : this() {
            HidesScreensUnder = hidesScreens;
            HandlesBackButton = handlesBack;
        }

        public bool HidesScreensUnder {
            get;
            set;
        }

        public bool HandlesBackButton {
            get;
            set;
        }

    }
}
