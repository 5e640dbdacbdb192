// Stand-in for the Vungle SDK: an ad is ready once initialised, watched to the end at once.
using System;
using UnityEngine;

public class AdFinishedEventArgs {
    public bool IsCompletedView { get; set; }
}

public static class Vungle {
    private static bool _initialized;

    static Vungle() {
        Engine.Resetting += () => {
            _initialized = false;
            onAdFinishedEvent = null;
        };
    }

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string winAppId) {
        _initialized = true;
    }

    public static bool isAdvertAvailable() {
        return _initialized;
    }

    public static void playAd(bool incentivized, string user, int orientation) {
        if (!_initialized) {
            return;
        }
        Debug.Log("Vungle: ad shown");
        // Reports a completed view at once; Vungle raises this only after the ad has played.
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
    }
}
