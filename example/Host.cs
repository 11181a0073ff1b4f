// The host: plays Unity's part for the scripts in src/, and no more. It builds in code the objects of
// each scene that the scripts look up or are wired to (no scene files; art is blank objects), runs
// the frames, and turns typed lines into the player's touches and clicks and the physics' contacts.
//   dotnet run --project example -- [SCENE] [SAVE-FILE]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its static constructor runs before Main or the first outside call to Start or Do, so all four
/// scenes are registered by then. Their order gives the indexes that Application.LoadLevel(int)
/// uses: intro 0, Level 1, UI 2, shop 3.
/// </summary>
public static class Host {

    /// <summary>
    /// Each name needs a matching public field on shop (see the reflection step in Shop); the order
    /// is the order in which the panels sit under Laser1.
    /// </summary>
    static readonly string[] Lasers = { "Default", "Candy", "Rainbow", "Widow", "Tiger", "Bubbles", "Pencil",
        "Eraser", "Snake", "Bob", "Toby", "Dingo", "Biggles", "Cardinal", "Apollo", "Fine" };

    static Host() {
        Engine.AddScene("intro", () => new GameObject("intro").AddComponent<intro>());
        Engine.AddScene("Level", Level);
        Engine.AddScene("UI", Interface);
        Engine.AddScene("shop", Shop);
    }

    public static void Main(string[] args) {
        // With no arguments the intro scene starts and the save lives only in memory, because a
        // null file name makes PlayerPrefs write nothing.
        Start(args.Length > 0 ? args[0] : "intro", args.Length > 1 ? args[1] : null);
        string line;
        // quit is tested before each read, so after Application.Quit no further line is read; end
        // of input also ends the run.
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            Do(line);
        }
    }

    // Builds the first scene and runs two frames, so that it and a scene it adds beside it have started.
    public static void Start(string scene, string saveFile) {
        // A 1080-wide screen puts every touch at x 540, the middle.
        Screen.width = 1080;
        Engine.Start(scene, saveFile);
        Engine.Frame();
        Engine.Frame();
    }

    // Runs one typed command, then a frame.
    public static void Do(string line) {
        // Runs of spaces are dropped, so "swipe  left" still parses. A blank line gives the empty
        // command, which is unknown.
        string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string command = word.Length > 0 ? word[0] : "";
        try {
            // For "wait 0.5", Math.Round(30) is 30, so the loop runs frames 1 to 29 and the frame
            // below makes 30, half a second at 1/60 s each. "wait 0" still runs that one frame.
            if (command == "wait" && word.Length == 2) {
                // All frames of that much real time but the last, which every command runs.
                for (int frame = 1; frame < Math.Round(float.Parse(word[1]) * 60); frame++) Engine.Frame();
            } else if (command == "swipe" && word.Length >= 2 && (word[1] == "left" || word[1] == "right")) {
                // The default 300 is over SwipeController's minSwipeLength of 200. "swipe left"
                // releases at x 240, a drag of (-300, 0) that reads as Left, while "swipe left
                // 150" reads as a Tap.
                float length = word.Length > 2 ? float.Parse(word[2]) : 300f;
                Engine.Press(540f, 960f);
                // Press and release need separate frames. If both were set in one frame,
                // SwipeController would take the press position from the release point, see a zero
                // drag and read a Tap.
                Engine.Frame();
                Engine.Release(word[1] == "left" ? 540f - length : 540f + length, 960f);
            } else if (command == "tap") {
                Engine.Press(540f, 960f);
                Engine.Frame();
                Engine.Release(540f, 960f);
            } else if (command == "click" && word.Length == 2) {
                // Find sees only active objects, so a button under a hidden panel reports as
                // missing. onClick runs its listeners at once, before the frame.
                GameObject button = GameObject.Find(word[1]);
                if (button == null || button.GetComponent<Button>() == null) Console.WriteLine("No active button " + word[1]);
                else button.GetComponent<Button>().onClick.Invoke();
            } else if (command == "key" && line.Trim() == "key escape") {
                Engine.Key(KeyCode.Escape);
            } else if ((command == "hit" || command == "touch") && word.Length == 2) {
                // The first Character among the active objects plays the player.
                Character player = UnityEngine.Object.FindObjectsOfType<Character>().FirstOrDefault();
                // The other party is a new object named and tagged by the word, so a script
                // testing tags sees "hit Obstacle" as an Obstacle. It is made even when there is
                // no player, and nothing here removes it.
                GameObject other = new GameObject(word[1]);
                other.tag = word[1];
                // "hit" passes a Collision and "touch" a Collider, the argument types of
                // OnCollisionEnter and OnTriggerEnter.
                if (player == null) Console.WriteLine("No player in this scene");
                else if (command == "hit") player.gameObject.SendMessage("OnCollisionEnter", new Collision(other));
                else player.gameObject.SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
            } else if (command == "send" && word.Length == 3) {
                // The method is called with a null argument on every script of the object, and
                // SendMessage logs a line when none of them has it.
                GameObject target = GameObject.Find(word[1]);
                if (target == null) Console.WriteLine("No active object " + word[1]);
                else target.SendMessage(word[2], null);
            } else if (command == "load" && word.Length == 2) {
                // The load is queued for the end of the frame run below, so the new scene exists
                // when the command returns.
                Application.LoadLevel(word[1]);
            } else if (command == "show") {
                Show();
            } else {
                Console.WriteLine("Unknown command: " + line);
                // An unknown command returns before the frame, so game time does not move.
                return;
            }
        } catch (Exception e) {
            // A malformed number in a command lands here, and the frame still runs. Exceptions
            // thrown inside scripts are caught and logged by the engine instead.
            Console.WriteLine("Exception: " + e.Message);
        }
        Engine.Frame();
    }

    /// <summary>
    /// Lists only active objects, in creation order, since FindObjectsOfType skips inactive ones;
    /// hidden panels and prefabs do not appear.
    /// </summary>
    static void Show() {
        Console.WriteLine("scenes: " + string.Join(", ", Engine.loadedScenes));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("text " + text.gameObject.name + ": " + text.text);
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>()) Console.WriteLine("button " + button.gameObject.name);
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>()) Console.WriteLine("image " + image.gameObject.name + ": alpha " + image.color.a);
        // Copies are recognised by the "(Clone)" suffix that Instantiate gives. Children of a copy
        // keep their own names, so only root copies are listed.
        foreach (GameObject copy in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.name.EndsWith("(Clone)"))) {
            Console.WriteLine("copy " + copy.name + (copy.transform.parent == null ? "" : " under " + copy.transform.parent.gameObject.name) + " at " + copy.transform.position);
        }
        foreach (Character player in UnityEngine.Object.FindObjectsOfType<Character>()) {
            // Every Character built by Level has a Rigidbody on its object.
            Console.WriteLine("player at " + player.transform.position + " velocity " + player.GetComponent<Rigidbody>().velocity);
        }
        if (Camera.main != null) Console.WriteLine("camera at " + Camera.main.transform.position);
        // Saved values print in key order, because PlayerPrefs keeps a sorted dictionary.
        foreach (var saved in PlayerPrefs.All) Console.WriteLine("saved " + saved.Key + " = " + saved.Value);
    }

    static GameObject Child(string name, GameObject parent, string tag = "Untagged") {
        GameObject child = new GameObject(name);
        child.tag = tag;
        if (parent != null) child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// A script added here gets Awake inside AddComponent when its object is active, before any
    /// field the caller sets afterwards. Under an inactive parent, Awake waits for a frame that
    /// finds it active.
    /// </summary>
    static T Add<T>(string name, GameObject parent, string tag = "Untagged") where T : Component, new() {
        return Child(name, parent, tag).AddComponent<T>();
    }

    /// <summary>
    /// Children made under it count as inactive, through activeInHierarchy, until a script shows
    /// it.
    /// </summary>
    static GameObject Hidden(string name) {
        GameObject panel = Child(name, null);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Each script's Awake runs as it is added, before the wiring set after it, so only Start and
    /// later calls see the wired fields. Start comes in the first frame.
    /// </summary>
    static void Level() {
        // The swipe reader comes first, so that the scripts that ask it see a swipe in its frame.
        Add<SwipeController>("SwipeController", null);
        // Prefabs sit under an inactive holder, so that Find and FindWithTag see only their copies.
        GameObject prefabs = Hidden("Prefabs");
        // Eighteen sections, Section1 to Section18, so main.section[0] is Section1.
        GameObject[] sections = Enumerable.Range(1, 18).Select(i => Child("Section" + i, prefabs)).ToArray();
        GameObject[] models = new[] { "Sheepy", "Wormy", "Chicky" }.Select(name => Child(name, prefabs, "Character")).ToArray();

        GameObject global = new GameObject("Global");
        // The assignment's target is evaluated first, so Global is added and woken before
        // googleAnalytics is set.
        global.AddComponent<Global>().googleAnalytics = global.AddComponent<GoogleAnalyticsV3>();

        GameObject uiStart = Child("UIStart", null);
        Main main = Add<Main>("Main", null);
        main.section = sections;
        main.CloudBackground = Child("CloudBackground", null);
        main.Cloud = Child("Cloud", prefabs);
        main.UIStart = uiStart;

        CharacterSettings settings = Add<CharacterSettings>("CharacterSettings", null);
        settings.PriceCoins = 100;
        settings.PriceGems = 10;

        // The Rigidbody goes on before Character, so it is already present when Character's Awake
        // runs.
        GameObject player = Child("Player", null);
        player.transform.position = new Vector3(2f, 4f, -5f);
        player.AddComponent<Rigidbody>();
        Character character = player.AddComponent<Character>();
        character.Shatter = Child("Shatter", prefabs);
        character.myObjects = models;
        character.CharacterName = Add<Text>("CharacterName", uiStart);
        character.PlayNow = Add<Button>("PlayNow", uiStart).gameObject;
        character.UnlockNow = Add<Button>("UnlockNow", uiStart).gameObject;
        character.Price = Child("Price", uiStart);
        character.CoinPrice = Add<Text>("CoinPrice", character.Price);
        character.GemPrice = Add<Text>("GemPrice", character.Price);

        // The MainCamera tag is what Camera.main looks up.
        GameObject camera = Child("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        MainCamera follow = camera.AddComponent<MainCamera>();
        follow.player = player;
        follow.ColliderTrack = Child("ColliderTrack", null);

        Add<AudioCenterController>("AudioCenterController", null);
    }

    /// <summary>
    /// The panels start hidden, so click and Find cannot reach their buttons until a script shows
    /// the panel. The counters are tagged for FindWithTag, and CurrentScore starts at "0".
    /// </summary>
    static void Interface() {
        UI ui = Add<UI>("UI", null);
        ui.PlayAgain = Hidden("PlayAgain");
        Add<Button>("PlayAgainButton", ui.PlayAgain);
        Add<Text>("LastScore", ui.PlayAgain);
        Add<Text>("BestScore", ui.PlayAgain);
        ui.NotEnough = Hidden("NotEnough");
        ui.NotEnough.AddComponent<Image>();
        ui.WatchVideo = Hidden("WatchVideo");
        ui.WatchVideoButton = Add<Button>("WatchVideoButton", ui.WatchVideo).gameObject;
        ui.WatchVideoClose = Add<Button>("WatchVideoClose", ui.WatchVideo).gameObject;
        ui.FollowTwitter = Hidden("FollowTwitter");
        ui.FollowTwitterClose = Add<Button>("FollowTwitterClose", ui.FollowTwitter).gameObject;
        ui.HomeButton = Add<Button>("HomeButton", null).gameObject;
        Add<Text>("CoinCount", null, "CoinCount");
        Add<Text>("GemCount", null, "GemCount");
        Add<Text>("CurrentScore", null, "CurrentScore").text = "0";
    }

    static void Shop() {
        Add<SwipeController>("SwipeController", null);
        shop shop = Add<shop>("shop", null);
        shop.Laser1 = Child("Laser1", null);
        shop.Laser1.AddComponent<RectTransform>();
        // One panel a laser, each with its "<Laser>Buy" button, wired to the field of that laser.
        foreach (string laser in Lasers) {
            GameObject panel = Child(laser, shop.Laser1);
            panel.AddComponent<RectTransform>();
            Button buy = Add<Button>(laser + "Buy", panel);
            Add<Text>(laser + "BuyLabel", buy.gameObject).text = "B U Y";
            // "Candy" sets the field candy and "Default" sets defaultlaser. A name with no such
            // public field makes GetField return null, and this line throws.
            typeof(shop).GetField(laser == "Default" ? "defaultlaser" : laser.ToLower()).SetValue(shop, buy);
        }
        shop.NotEnoughModal = Child("NotEnoughModal", null);
        shop.NotEnoughModalClose = Add<Button>("NotEnoughModalClose", shop.NotEnoughModal);
        shop.back = Add<Button>("Back", null);
        Add<Image>("LeftArrow", null, "LeftArrow");
        Add<Image>("RightArrow", null, "RightArrow");
        Add<Text>("GemCount", null, "GemCount");
    }
}
