// Stand-in for the AdColony SDK: configured zones have an ad ready, watched to the end at once.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zones passed to Configure count as having an ad; ShowVideoAd reports it finished at once.
/// </summary>
public static class AdColony {
    private static readonly HashSet<string> _zones = new HashSet<string>();

    static AdColony() {
        Engine.Resetting += () => {
            _zones.Clear();
            OnVideoFinished = null;
        };
    }

    public static event Action<bool> OnVideoFinished;

    public static void Configure(string appVersion, string appId, params string[] zoneIds) {
        _zones.UnionWith(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId) {
        return _zones.Contains(zoneId);
    }

    public static bool ShowVideoAd(string zoneId) {
        if (!IsVideoAvailable(zoneId)) {
            return false;
        }
        Debug.Log("AdColony: ad shown");
        OnVideoFinished?.Invoke(true);
        return true;
    }
}
