// Does Unity's part for src/Assets: builds the scene, sends the messages, lets time pass, hands on typed words.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public static class Program
{
    static List<GameObject> scene;
    public static StartGameHandler StartButton;

    static void Main(string[] args)
    {
        // args[0] is the path of the song's JSON file, and Build sends Awake and Start to every
        // object before the loop begins.
        var game = Build(Load(File.ReadAllText(args[0])));
        bool quit = false;
        // Application.Quit only raises this event, so this flag is the one way the loop ends by
        // itself. A null line from the console ends it too.
        Application.quitting += () => quit = true;
        // Pressing the start button is done in code, because the terminal has no clickable button.
        StartButton.StartGame();
        var clock = Stopwatch.StartNew();
        while (!quit)
        {
            // The frame's time is the real time since the last restart. Restarting after each
            // typed line keeps the time spent at the prompt out of the next frame, so waiting
            // coroutines don't jump ahead by that much.
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            Frame(deltaTime);
            // While the field is hidden or the enemy sings, nothing is read. Frames keep coming
            // every 20 ms or so, so the coroutines' waits pass in about real time.
            if (quit || !game.textInput.gameObject.activeSelf || game.isEnemySinging)
            {
                Thread.Sleep(20);
                continue;
            }
            // The prompt lists the bubbles' texts in the spawner's list order, for example "[sol
            // luna mar] > ".
            Console.Write("[" + string.Join(" ", game.bubbleSpawner.remainingBubbles.Select(b => b.bubbleText.text)) + "] > ");
            string line = Console.ReadLine();
            if (line == null)
                break;
            // Keystrokes are replayed one by one, each passing the whole text so far. Typing "sol"
            // calls PlayerInput with "s", then "so", then "sol".
            foreach (char typed in line)
            {
                game.textInput.text += typed;
                game.PlayerInput(game.textInput.text);
            }
            game.PlayerSubmit(line);
            clock.Restart();
        }
    }

    // The song: an array of verses, each with lyrics, keywords and badWords.
    public static EnemyLyrics[] Load(string json) => JsonSerializer.Deserialize<EnemyLyrics[]>(json, new JsonSerializerOptions { IncludeFields = true });

    // The scene as Unity would load it, awake and started.
    public static GameManager Build(EnemyLyrics[] song)
    {
        // Objects go into the scene in creation order. Awake, Start and each frame's Update reach
        // them in that same order.
        scene = new List<GameObject>();
        var audio = New("AudioManager").AddComponent<AudioManager>();
        audio.StartSound = Source("StartSound");
        audio.MusicLoop = Source("MusicLoop");
        audio.MusicEnd = Source("MusicEnd");
        audio.enemyDialogue = Source("enemyDialogue");
        audio.enemyDialogues = Clips("voz", 3);
        audio.typeSource = Source("typeSource");
        audio.typos = Clips("tecla", 3);
        audio.bubblePopSOurce = Source("bubblePopSOurce");
        audio.bubblePops = Clips("pop", 2);
        audio.WrongSource = Source("WrongSource");

        // Passing RectTransform means the constructor adds no plain Transform, so the object has
        // just one Transform.
        var canvas = New("Canvas", null, typeof(RectTransform));
        var panel = New("EnemyPanel", canvas.transform, typeof(RectTransform));
        // The panel starts inactive, so Frame skips it until the game shows it.
        panel.SetActive(false);

        // The prefab is made without New, so it stays out of the scene and never gets Awake or
        // Update. Clones made from it by Instantiate are not added to the scene either.
        var bubblePf = new GameObject("Bubble", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Bubble));
        bubblePf.GetComponent<Bubble>().bubbleText = bubblePf.GetComponent<TextMeshProUGUI>();
        var spawner = New("BubbleSpawner").AddComponent<BubbleSpawner>();
        spawner.spawnPos1 = New("SpawnPos1", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        spawner.spawnPos2 = New("SpawnPos2", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        // SpawnPos1 keeps the default (0, 0), so the two positions differ.
        spawner.spawnPos2.anchoredPosition = new Vector2(600, 300);
        spawner.canvas = canvas;
        spawner.bubblePf = bubblePf;
        // Nothing deserializes these fields here, so the lists and the event must exist before
        // Awake runs.
        spawner.remainingKeywords = new List<string>();
        spawner.remainingBadwords = new List<string>();
        spawner.remainingBubbles = new List<Bubble>();
        spawner.DestroyBubbles = new UnityEvent<string>();

        var game = New("GameManager").AddComponent<GameManager>();
        game.enemySong = song;
        game.textInput = New("TextInput", canvas.transform, typeof(RectTransform)).AddComponent<TMP_InputField>();
        game.enemyText = New("EnemyText", panel.transform, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        game.bubbleSpawner = spawner;
        game.onEndGame = new UnityEvent();
        // When onEndGame is invoked, Kabum runs on a component of its own object.
        game.onEndGame.AddListener(New("Autodestruccion").AddComponent<Autodestruccion>().Kabum);
        New("EventSystem").AddComponent<EventSystem>();
        // The button is kept in a static field so that Main and the tests can press it.
        StartButton = New("StartButton", canvas.transform, typeof(RectTransform)).AddComponent<StartGameHandler>();

        // Every object gets Awake before any object gets Start.
        foreach (var gameObject in scene)
            gameObject.SendMessage("Awake");
        foreach (var gameObject in scene)
            gameObject.SendMessage("Start");
        return game;
    }

    // One frame: Update to each active object, then deltaTime passes for the coroutines.
    public static void Frame(float deltaTime)
    {
        // Only each object's own flag is checked, so a child of an inactive object, like EnemyText
        // under the panel, still gets Update.
        foreach (var gameObject in scene.Where(g => g.activeSelf))
        {
            gameObject.SendMessage("Update");
            // Coroutines move on after the object's Update, and a wait ends in the first frame at
            // which it is due.
            gameObject.SendMessage("PassTime", deltaTime);
        }
    }

    /// <summary>
    /// The parent is only recorded. Nothing here changes a position.
    /// </summary>
    static GameObject New(string name, Transform parent = null, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.parent = parent;
        scene.Add(gameObject);
        return gameObject;
    }

    /// <summary>
    /// Each audio source sits on its own object, named after its field, so a source without a clip
    /// prints its name when played.
    /// </summary>
    static AudioSource Source(string name) => New(name).AddComponent<AudioSource>();

    // Blank placeholders: a name each, no sound.
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToArray();
}
