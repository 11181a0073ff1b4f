// Stand-in for the native audio plugin (AudioCenter) and Unity-side sound player (SoundCenter), a
// device that can't be had here: loadSound gives an id, and playing prints what would be heard.
using System.Collections.Generic;
using UnityEngine;

public static class AudioCenter {
    static List<string> sounds = new List<string>();

    public static int loadSound(string path) {
        sounds.Add(path);
        return sounds.Count - 1;
    }

    public static void playSound(int soundId) { Debug.Log("sound: " + sounds[soundId]); }
}

public class SoundCenter {
    public static SoundCenter Instance = new SoundCenter();
    public void playSound(int soundId) { Debug.Log("unity sound: " + soundId); }
}
