using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's host, from a clean state: a new start, the game's static
// flags cleared, and what the stand-ins print caught in output.
public abstract class Game {
    protected const string SaveFile = "save.txt";
    protected StringWriter output = new StringWriter();

    protected Game() {
        Main.Play = false;
        Main.StartGame = false;
        Character.dead = false;
        Console.SetOut(output);
    }

    // A start on a save that holds these lines ("key<TAB>value").
    protected void Start(string scene, params string[] save) {
        File.WriteAllLines(SaveFile, save);
        Host.Start(scene, SaveFile);
    }

    protected void Run(params string[] lines) {
        foreach (string line in lines) Host.Do(line);
    }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static Vector3 Velocity() { return Character.instance.GetComponent<Rigidbody>().velocity; }
    protected static float Alpha(string name) { return GameObject.Find(name).GetComponent<Image>().color.a; }
    protected static float Panel() { return GameObject.Find("Laser1").GetComponent<RectTransform>().anchoredPosition.x; }

    protected static GameObject[] Copies(string name) {
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.name.StartsWith(name) && o.name.EndsWith("(Clone)")).ToArray();
    }
}
