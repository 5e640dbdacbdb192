using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Router uses this to configure screens.
    /// Use this as container for screens/popups - identifier of screen, screen object and properties.
    /// This object is not Monobeahviour. 
    /// </summary>
    public struct ScreenData {
        /// <summary>
        /// The struct is a value copy, while the screen reference is shared.
        /// </summary>
        public ScreenData(ScreenId id, IScreen impl, ScreenProperties uiProperties) : this() {
            Id = id;
            Screen = impl;
            Properties = uiProperties;
        }

        public ScreenId Id {
            get;
            private set;
        }

        public IScreen Screen {
            get;
            private set;
        }

        public ScreenProperties Properties {
            get;
            private set;
        }
    }
}
