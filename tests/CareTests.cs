/*
 * Drives a care stage end to end. Load opens GameScene for a stage number and subscribes to the
 * tool events. Each test then feeds text commands ("touch", "wait", "click") to Host.Do and checks
 * the scene objects, the recorded events and the saved profile. Touch turns world points into
 * screen pixels through Camera.main, so Drag and Tap can aim at a tool's own position or at a
 * point on the main character found by Part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;

public class CareTests
{
    /// <summary>
    /// Each entry is the event name, plus a space and the tool name when the argument is a
    /// PropertyName (e.g. "PropertyEnter Scope"). xUnit builds a new instance for each test, so the
    /// list starts empty every time.
    /// </summary>
    readonly List<string> events = new List<string>();

    // Loads GameScene straight for a stage that is the furthest open one and records the tool events.
    string Load(int stage)
    {
        // Listeners are added only after the stage has loaded, so events raised while loading
        // never reach the list.
        string printed = Stages.Load(stage, "GameScene");
        foreach (string name in new[] { "PropertyEnter", "PropertyExit", "PropertyAnimationOver", "ShowBpiMonitor", "ExitGame" })
        {
            XJEventManager.Instance.AddListener(name, (s, a) => events.Add(name + (a is PropertyName p ? " " + p.Name : "")));
        }
        return printed;
    }

    static string Touch(string phase, Vector3 world)
    {
        // Invariant formatting keeps a dot as decimal separator even after a test sets a
        // comma-decimal culture. Example: on the stub's 1920x1080 screen with orthographicSize 5
        // (108 pixels a unit) and a camera at x=0, y=0, world (3, -3.5) becomes pixels (1284,
        // 162).
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return Host.Do(FormattableString.Invariant($"touch {phase} {p.x} {p.y}"));
    }

    static GameObject Tool(string name) => GameObject.Find(name);

    static Vector3 Part(Func<CharacterPartControl, Transform> part) =>
        part(GameData.Instance.dataUnion.mainCharacter.GetComponent<CharacterPartControl>()).position;

    // Drags a tool from its place to a point and lets it go.
    static void Drag(string name, Vector3 to)
    {
        // The touch begins on the tool's current position so that it picks the tool up, then moves
        // to the target and ends there, letting it go.
        Touch("began", Tool(name).transform.position);
        Touch("moved", to);
        Touch("ended", to);
    }

    static void Tap(string name)
    {
        Touch("began", Tool(name).transform.position);
        Touch("ended", Tool(name).transform.position);
    }

    [Fact]
    public void LoadBuildsStage()
    {
        string output = Load(101);
        Assert.Contains("music BGM", output);
        Assert.NotNull(GameObject.Find("Canvas/GameSceneView"));
        Assert.Equal("Baby", GameData.Instance.dataUnion.mainCharacter.name.Replace("(Clone)", ""));
        Assert.Equal(new Vector3(3, -3.5f, 0), Tool("Scope").transform.position);
        Assert.Equal(new Vector3(-3, -3.5f, 0), Tool("Thermometer").transform.position);
        // After 1.2 seconds only the Scope, the first tool in turn, has a changed scale; the
        // Thermometer is still at 1.
        Host.Do("wait 1.2");
        Assert.True(Tool("Scope").transform.localScale.x < 0.99f);
        Assert.Equal(1f, Tool("Thermometer").transform.localScale.x);
    }

    [Fact]
    public void ToolsAreUsedInOrder()
    {
        // A device locale with a comma decimal separator reads the tables' "1.5" target sizes as they are.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Load(101);
        Vector3 part = Part(c => c.LinkagePoint);
        Drag("Thermometer", part);
        // Used out of turn, the Thermometer is back at its start at once and raises no event.
        Assert.Equal(new Vector3(-3, -3.5f, 0), Tool("Thermometer").transform.position);
        Drag("Scope", new Vector3(-2, -2, 0));
        Host.Do("wait 0.5");
        Assert.Equal(new Vector3(3, -3.5f, 0), Tool("Scope").transform.position);
        Assert.Empty(events);
        Drag("Scope", part);
        Assert.Equal(new[] { "PropertyEnter Scope" }, events);
        Host.Do("wait 0.3");
        // 0.3 seconds after the drop, the Scope sits at the part's x to two decimal places.
        Assert.Equal(part.x, Tool("Scope").transform.position.x, 2);
        Host.Do("wait 1.5");
        Assert.Contains("PropertyAnimationOver Scope", events);
        // Once its animation is over the Scope is home again, and the Thermometer, now in turn, is
        // removed after use.
        Assert.Equal(new Vector3(3, -3.5f, 0), Tool("Scope").transform.position);
        Drag("Thermometer", part);
        Host.Do("wait 1.5");
        Assert.Null(Tool("Thermometer"));
    }

    [Fact]
    public void PanelsSlideInAndOut()
    {
        Load(101);
        Drag("Scope", Part(c => c.LinkagePoint));
        Host.Do("wait 0.9");
        GameObject scope = GameObject.Find("ScopeView(Clone)");
        // The panel is still below y 5 after 0.9 seconds and rests at y 15 two seconds later.
        Assert.True(scope.transform.position.y < 5);
        Host.Do("wait 2");
        Assert.Equal(15f, scope.transform.position.y, 2);
        Drag("Thermometer", Part(c => c.LinkagePoint));
        string reading = GameObject.Find("ThermometerView(Clone)/Screen/Reading").GetComponent<UnityEngine.UI.Text>().text;
        int degrees = int.Parse(reading.TrimEnd('F'));
        Assert.InRange(degrees, 96, 109);
    }

    [Fact]
    public void UltrasoundPanelLeavesByItself()
    {
        Load(103);
        Drag("Bbultrasonic", Part(c => c.HeadPoint));
        Host.Do("wait 3.5");
        Assert.Equal(new Vector3(5.7f, 15, 0), GameObject.Find("TbultrasonicView(Clone)").transform.position);
    }

    [Fact]
    public void BpiPlaysOnEachTap()
    {
        Load(104);
        Drag("Bpi", Part(c => c.LefthandPoint));
        Host.Do("wait 1.2");
        Transform screen = GameObject.Find("BpiView(Clone)/Screen").transform;
        Assert.True(screen.GetChild(1).gameObject.activeSelf);
        // The drag shows the monitor once and each of the three taps once more: four
        // ShowBpiMonitor events. The animation-over event comes only after the fourth.
        for (int i = 2; i <= 4; i++)
        {
            Assert.DoesNotContain("PropertyAnimationOver Bpi", events);
            Tap("Bpi");
            Host.Do("wait 1.2");
        }
        Assert.Equal(4, events.FindAll(e => e == "ShowBpiMonitor").Count);
        Assert.Contains("PropertyAnimationOver Bpi", events);
        Assert.False(screen.GetChild(0).gameObject.activeSelf);
        Assert.NotEqual("", screen.GetChild(5).GetComponent<UnityEngine.UI.Text>().text);
        // Pier then turns to its used look (ChangeIcon).
        Drag("Pier", Part(c => c.LefthandPoint));
        Host.Do("wait 1.8");
        Assert.True(Tool("Pier").GetComponent<Property>().afterUsed.activeSelf);
        Assert.False(Tool("Pier").GetComponent<Property>().beforeUsed.activeSelf);
    }

    [Fact]
    public void AdUnlocksTool()
    {
        Load(201);
        GameObject icon = Tool("Bandage").GetComponent<Property>().videoIconObject;
        Assert.True(icon.activeSelf);
        // A tap on a locked tool hides its video icon within a second, and only then is the drag
        // accepted.
        Tap("Bandage");
        Host.Do("wait 1");
        Assert.False(icon.activeSelf);
        Drag("Bandage", Part(c => c.LefthandPoint));
        Assert.Contains("PropertyEnter Bandage", events);
    }

    [Fact]
    public void ToyOpensBranchStage()
    {
        Load(202);
        GameCharacter baby = GameData.Instance.dataUnion.mainCharacter;
        Drag("Toy", Part(c => c.LefthandPoint));
        Host.Do("wait 1.5");
        GameObject branch = GameSceneManager.instance.branchStageParentPoint;
        // The toy opens the branch stage with a Doll as main character. Tape and blanket close it
        // again and bring back the same baby object.
        Assert.True(branch.activeSelf);
        Assert.Equal("Doll", GameData.Instance.dataUnion.mainCharacter.name.Replace("(Clone)", ""));
        Drag("Tape", Part(c => c.HeadPoint));
        Host.Do("wait 1.5");
        Drag("Blanket", Part(c => c.LeftLegPoint));
        Host.Do("wait 1.5");
        Assert.False(branch.activeSelf);
        Assert.Same(baby, GameData.Instance.dataUnion.mainCharacter);
        Drag("Thermometer", Part(c => c.LinkagePoint));
        Assert.Contains("PropertyEnter Thermometer", events);
    }

    [Fact]
    public void LastToolEndsStage()
    {
        Load(101);
        Drag("Scope", Part(c => c.LinkagePoint));
        Host.Do("wait 1.5");
        Assert.DoesNotContain("ExitGame", events);
        Drag("Thermometer", Part(c => c.LinkagePoint));
        Host.Do("wait 1.2");
        Assert.Contains("ExitGame", events);
        // The last tool raises ExitGame and saves the next stage as text; the EndView waits two
        // more seconds.
        Assert.Equal("102", GameData.Instance.profileData.Stage);
        Assert.Null(GameObject.Find("Canvas/EndView"));
        Host.Do("wait 2");
        Assert.NotNull(GameObject.Find("Canvas/EndView"));
    }

    [Fact]
    public void EndButtonGoesHome()
    {
        Load(101);
        string output = Host.Do("click Canvas/GameSceneView/EndBtn");
        // The end button stops the music and plays the click tone at once; the home scene is up
        // after a second.
        Assert.Contains("music stop", output);
        Assert.Contains("tone click", output);
        Host.Do("wait 1");
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Canvas/StageSelect"));
    }
}
