// The example host: does the engine host's part. It builds the scenes that the game loads, turns typed
// commands into input and clicks, runs one second of frames after each and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

/// <summary>Builds each scene when SceneManager.sceneLoaded names it.</summary>
public static class Scenes
{
    /// <summary>
    /// Build replaces this on every scene load, so it holds the UI of the scene loaded last; Run,
    /// Entries and Status all query its root element.
    /// </summary>
    public static UIDocument Document { get; private set; }

    /// <summary>
    /// The static constructor runs on the first use of Scenes, which is the Load call in Main, so
    /// this handler is subscribed before that first LoadScene raises sceneLoaded.
    /// </summary>
    static Scenes() => SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);

    public static void Load(string name) => SceneManager.LoadScene(name);

    static void Build(string name)
    {
        // Only TilesSample gets a LevelManager; Program reads LevelManager.Instance only after
        // checking that this scene is active.
        if (name == "TilesSample") new GameObject("Level").AddComponent<LevelManager>();
        Document = new GameObject("UI").AddComponent<UIDocument>();
        if (name == "StartScreen")
        {
            Document.visualTreeAsset = Resources.Load<VisualTreeAsset>("UI/StartScreen");
            Document.gameObject.AddComponent<StartScreenController>();
        }
        else
        {
            Document.visualTreeAsset = Resources.Load<VisualTreeAsset>("UI/PlayerUI");
            // InventoryItem is assigned only after AddComponent returns, so Awake and OnEnable run
            // while it is still unset; it is in place before Start, which waits for the first
            // frame of Frames.Run.
            Document.gameObject.AddComponent<PlayerUIController>().InventoryItem = Resources.Load<VisualTreeAsset>("UI/InventoryItem");
        }
    }
}

static class Program
{
    /// <summary>
    /// Each one-letter command maps to an action path and the value performed with it. The value is
    /// boxed and ReadValue unboxes it, so a handler must read exactly this type: Vector2 for Move,
    /// float for Look and Fire.
    /// </summary>
    static readonly Dictionary<string, (string action, object value)> Keys = new()
    {
        ["w"] = ("Player/Move", new Vector2(0, 1)),
        ["s"] = ("Player/Move", new Vector2(0, -1)),
        ["a"] = ("Player/Move", new Vector2(-1, 0)),
        ["d"] = ("Player/Move", new Vector2(1, 0)),
        ["q"] = ("Player/Look", -1f),
        ["e"] = ("Player/Look", 1f),
        ["f"] = ("Player/Fire", 1f),
    };

    static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Load("StartScreen");
        Frames.Run(1f);
        Console.WriteLine(Status());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces do not matter; a blank line gives an
            // empty array, which only the default case matches.
            string error = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // A command that quit the game ends the loop here, before any frames run or a status
            // line is printed.
            if (quit) break;
            if (error != null)
            {
                Console.WriteLine(error);
                continue;
            }
            Frames.Run(1f);
            Console.WriteLine(Status());
        }
    }

    /// <summary>Carries out one command; gives back an error, or null.</summary>
    static string Run(string[] words)
    {
        bool inLevel = SceneManager.GetActiveScene().name == "TilesSample";
        switch (words)
        {
            case ["click", var name]:
                var button = Scenes.Document.rootVisualElement.Q<Button>(name);
                if (button == null) return "no button " + name;
                button.Click();
                return null;
            case ["item", var number] when inLevel:
                var entries = Entries().ToList();
                // The number must index an existing entry: with three entries, 0 to 2 work, while
                // "item 3" or "item x" gives this error.
                if (!int.TryParse(number, out int n) || n < 0 || n >= entries.Count) return "no inventory entry " + number;
                entries[n].SendEvent(new PointerDownEvent { button = 0 });
                return null;
            // Only a single word that Keys contains matches here; "w w" or an unlisted word falls
            // through to the default message.
            case [var key] when inLevel && Keys.ContainsKey(key):
                LevelManager.Instance.Player.GetComponent<PlayerInput>().actions[Keys[key].action].Perform(Keys[key].value);
                return null;
            default:
                return "unknown command: " + string.Join(' ', words) + " (click NAME, w s a d, q e, f, item N; keys and items in the level)";
        }
    }

    /// <summary>The inventory panel's entries, as PlayerUIController draws them.</summary>
    static IEnumerable<VisualElement> Entries() =>
        Scenes.Document.rootVisualElement.Q<VisualElement>(className: "inventory__root").Children();

    static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        if (scene != "TilesSample") return "scene " + scene;
        var player = LevelManager.Instance.Player;
        var cell = player.currentCell;
        string enemy = LevelManager.Instance.enemiesDict.TryGetValue(cell, out var e) ? $"{e.Title} HP {e.HP}" : "none";
        bool open = Scenes.Document.rootVisualElement.Q<VisualElement>("INVENTORY").ClassListContains("inventory--open");
        var entries = Entries().Select(entry => $"{((Item)entry.dataSource).Title} [{string.Join(' ', entry.GetClasses())}]");
        // eulerAngles.y is already in 0 to 360, but rounding can still give 360, as 359.7 does, so
        // % 360 turns that into 0.
        return $"scene {scene} | cell ({cell.x},{cell.y}) facing {Mathf.RoundToInt(player.transform.eulerAngles.y) % 360}"
            + $" | enemy {enemy} | inventory {(open ? "open" : "closed")} | {string.Join(", ", entries)}";
    }
}
