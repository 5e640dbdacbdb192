using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// Use this where you need to display RateUs popup / open store.
    /// Pass the application's URL to the constructor.
    /// </summary>
    public class RateUs {
        private string _applicationUrl;

        public RateUs(string applicationUrl) {
            _applicationUrl = applicationUrl;
        }

        /// <summary>
        /// Redirects player to app store (store redirection based on the url and mobile OS features)
        /// </summary>
        public void Redirect() {
            // Opens the URL given to the constructor.
            Application.OpenURL(_applicationUrl);
        }
    }
}
