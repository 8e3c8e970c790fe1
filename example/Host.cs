/*
 * Stands in for the Unity editor and runtime so the game's scenes can be driven from text. Main
 * either runs the kit example or starts a scene and then runs each console line through Do. Load
 * and Do wrap their work in Printed, which routes PlayerLoop.Output into a buffer and then echoes
 * it, so callers get back exactly what one step printed. Build fills in each scene's objects when
 * a scene loads. Show lists where things are on screen.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part and no more: builds each scene's objects as its scene file would hold them, steps the
/// player loop, and reads typed commands (click, touch, key, wait, show) one a line.
/// </summary>
public static class Host
{
    static Host()
    {
        // Set in the static constructor, so the hook is in place before Main, Start or any other
        // member of Host runs.
        SceneManager.Builder = Build;
    }

    public static void Main(string[] args)
    {
        // The first argument "kit" runs only the scripted fight and skips the scene and the
        // command loop.
        if (args.Length > 0 && args[0] == "kit")
        {
            KitExample.Run();
            return;
        }
        // Reads commands until the input ends; Console.ReadLine returns null at end of input.
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Do(line);
    }

    /// <summary>A fresh engine with the scene loaded and its first frame played.</summary>
    public static string Start(string scene = "HomeScene")
    {
        // Clears the player loop first, so objects left from an earlier run are not stepped along
        // with the new scene.
        Reset();
        return Load(scene);
    }

    public static void Reset() => PlayerLoop.Clear();

    /// <summary>Loads a scene as Unity does and plays its first frame; returns what that printed.</summary>
    public static string Load(string scene) => Printed(() =>
    {
        // Whatever the scene load and the two steps log lands in the string this returns, because
        // Printed captures PlayerLoop.Output.
        SceneManager.LoadScene(scene);
        PlayerLoop.Step();
        PlayerLoop.Step();
    });

    /// <summary>Runs one typed command and returns what it printed.</summary>
    public static string Do(string command) => Printed(() =>
    {
        try
        {
            // Blank runs of spaces are dropped, so "touch  began 1 2" still splits into four
            // words. A short command such as "touch began 10" reads past the end of words, and an
            // unknown key name fails in Enum.Parse. Both are caught and reported as a bad command,
            // not thrown to the reader.
            Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Debug.Log("bad command: " + command);
        }
    });

    /// <summary>Runs act and returns the lines it printed; they go to the console too.</summary>
    public static string Printed(Action act)
    {
        // The finally block puts the old writer back even if act throws. In that case the captured
        // text is never echoed, because the echo comes after the try.
        TextWriter console = PlayerLoop.Output;
        var printed = new StringWriter();
        PlayerLoop.Output = printed;
        try
        {
            act();
        }
        finally
        {
            PlayerLoop.Output = console;
        }
        console.Write(printed);
        return printed.ToString();
    }

    private static void Run(string[] words)
    {
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click":
                // The rest of the line is joined back together because object names can hold
                // spaces. For example, "click Canvas/Main Menu" looks up "Canvas/Main Menu".
                string path = string.Join(" ", words.Skip(1));
                Button button = GameObject.Find(path)?.GetComponent<Button>();
                if (button == null) Debug.Log("no button at " + path);
                else if (!button.IsInteractable()) Debug.Log(path + " does not take clicks now");
                else button.onClick.Invoke();
                // Steps even when nothing was clicked, so every click costs one frame.
                PlayerLoop.Step();
                break;
            case "touch":
                // Phase names match without regard to case. "touch began 100 200" adds a Began
                // touch at (100, 200).
                Input.AddTouch(Enum.Parse<TouchPhase>(words[1], true), new Vector2(Number(words[2]), Number(words[3])));
                PlayerLoop.Step();
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                PlayerLoop.Step();
                break;
            case "wait":
                // Runs the loop for the given amount, parsed like the touch numbers.
                PlayerLoop.Run(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Debug.Log("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same whatever the machine's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Each active object: its path, screen position, and its text or sprite.</summary>
    private static void Show()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // Builds the full path by prefixing each parent's name, for example
            // "Canvas/HomeSceneManager/Chapter1".
            string path = t.name;
            for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            // Objects under a Canvas already hold screen coordinates. Everything else is projected
            // through the main camera.
            Vector3 screen = t.GetComponentInParent<Canvas>() != null ? t.position : Camera.main.WorldToScreenPoint(t.position);
            // Only the first of Text, Image or SpriteRenderer that is found is shown.
            string look = t.GetComponent<Text>() is Text text ? " text=\"" + text.text + "\""
                : t.GetComponent<Image>() is Image image ? " sprite=" + image.sprite?.name
                : t.GetComponent<SpriteRenderer>() is SpriteRenderer sprite ? " sprite=" + sprite.sprite?.name : "";
            Debug.Log($"{path} ({screen.x:0}, {screen.y:0}){look}");
        }
    }

    /// <summary>What each scene file would hold: camera, Canvas, the scene's manager and the objects it names.</summary>
    private static void Build(string scene)
    {
        Debug.Log("scene " + scene);
        GameObject camera = new GameObject("Main Camera");
        // At z = -10 the camera sits in front of the z = 0 plane where Point places everything.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        GameObject canvas = new GameObject("Canvas");
        // The canvas is centred on the screen.
        canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        canvas.AddComponent<Canvas>();
        switch (scene)
        {
            case "HomeScene":
                new GameObject("HomeSceneManager").AddComponent<HomeSceneManager>();
                break;
            case "GameScene":
                GameObject branchPoint = Point("BranchPoint", 3, 1, null);
                Point("Point", 0, 0, branchPoint);
                branchPoint.SetActive(false);
                GameObject managerObject = new GameObject("GameSceneManager");
                // The object is made inactive before AddComponent so the manager's Awake waits
                // until all four anchors and the branch point are assigned and the object is set
                // active again.
                managerObject.SetActive(false);
                GameSceneManager manager = managerObject.AddComponent<GameSceneManager>();
                manager.mainLeftAncherObject = Point("MainLeftAncher", 6, -3.5f, null);
                manager.mainRightAncherObject = Point("MainRightAncher", -6, -3.5f, null);
                manager.branchLeftAncherObject = Point("BranchLeftAncher", 5, 2, null);
                manager.branchRightAncherObject = Point("BranchRightAncher", 1, 2, null);
                manager.branchStageParentPoint = branchPoint;
                managerObject.SetActive(true);
                new GameObject("YiBiaoCtrl").AddComponent<YiBiaoCtrl>();
                break;
            case "ChangeScene":
                new GameObject("ChangeSceneManager").AddComponent<ChangeSceneManager>();
                GameObject huanzhuang = Point("huanzhuang", 0, -1, null);
                // Kept inactive while the skeleton data and skin register are set, for the same
                // reason as the scene manager.
                huanzhuang.SetActive(false);
                huanzhuang.AddComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<TextAsset>("Spine/huanzhuang");
                huanzhuang.AddComponent<SkinChanger>().textureRegister = new[] { new TextureRegister { slotName = "touxiang" } };
                huanzhuang.SetActive(true);
                break;
            default:
                // The camera and canvas are still built for an unknown scene.
                Debug.Log("no scene " + scene);
                break;
        }
    }

    private static GameObject Point(string name, float x, float y, GameObject parent)
    {
        var go = new GameObject(name);
        // Passing false keeps the local position, so (x, y) is relative to the parent. A null
        // parent leaves the object at the root.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
}
