// Stand-in for the Unity Ads service (UnityEngine.Advertisements), which can't be had here: a video
// is ready once Initialize has run, and Show prints the zone it would play and then reports the
// result to the caller: a finished video, unless a test has set another result.
using System;

namespace UnityEngine.Advertisements {

public enum ShowResult { Skipped, Finished }

public class ShowOptions {
    public bool pause;
    public Action<ShowResult> resultCallback;
}

public static class Advertisement {
    static bool initialized;
    public static bool allowPrecache;
    public static ShowResult result = ShowResult.Finished;
    public static bool isSupported { get { return true; } }

    public static void Initialize(string appId, bool testMode) { initialized = true; }
    public static bool isReady(string zoneId) { return initialized; }

    public static void Show(string zoneId, ShowOptions options) {
        Debug.Log("ad: showing " + zoneId);
        options.resultCallback(result);
    }
}
}
