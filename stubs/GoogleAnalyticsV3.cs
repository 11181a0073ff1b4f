// Stand-in for the Google Analytics plugin (GoogleAnalyticsV3), a service that can't be had here:
// it prints what it would send.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
    public void StartSession() { Debug.Log("analytics: session started"); }
    public void LogScreen(string title) { Debug.Log("analytics: screen " + title); }
}
