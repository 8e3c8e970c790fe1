/*
 * Drives the menus through Host clicks and waits, reading lock state from each button Image's red
 * channel: 1 when open, 0.3 when locked. Stages.Load sets the furthest reached stage before
 * loading a scene; the tests check which chapters and stages that opens, the guide and lamp
 * transition into GameScene, a reward-unlocked stage, and the end view advancing progress.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;

public class MenuTests
{
    /// <summary>
    /// Only the red channel is compared, so the other channels of the open or locked tint do not
    /// affect the checks.
    /// </summary>
    static float Shade(string path)
    {
        return GameObject.Find(path).GetComponent<Image>().color.r;
    }

    [Fact]
    public void StartShowsHomeWithOnlyChapter1Open()
    {
        Host.Start();
        Assert.Equal("BGM", AudioManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.Equal(1f, Shade("Canvas/HomeScene/Chapter1"));
        Assert.Equal(0.3f, Shade("Canvas/HomeScene/Chapter2"));
        Assert.Equal(0.3f, Shade("Canvas/HomeScene/Chapter3"));
        // A locked chapter ignores the click: no stage list appears.
        Host.Do("click Canvas/HomeScene/Chapter2");
        Assert.Null(GameObject.Find("Canvas/StageSelect"));
    }

    [Fact]
    public void Chapter1ShowsStageListWithStage1Open()
    {
        Host.Start();
        Assert.Contains("tone check", Host.Do("click Canvas/HomeScene/Chapter1"));
        // Once the stage list is up, the home chapter button no longer takes clicks.
        Assert.Contains("does not take clicks", Host.Do("click Canvas/HomeScene/Chapter1"));
        Assert.Equal(1f, Shade("Canvas/StageSelect/Stage1"));
        for (int i = 2; i <= 5; i++)
        {
            Assert.Equal(0.3f, Shade("Canvas/StageSelect/Stage" + i));
        }
    }

    [Fact]
    public void OpenStageShowsGuideAndLampTransition()
    {
        // With 102 the furthest stage, stages 1 and 2 of chapter 1 are open.
        Stages.Load(102, "HomeScene");
        Host.Do("click Canvas/HomeScene/Chapter1");
        Host.Do("click Canvas/StageSelect/Stage1");
        GameObject guide = GameObject.Find("Canvas/FightSceneView");
        Assert.Equal(guide.GetComponent<FightSceneView>().tipImgList[1], GameObject.Find("Canvas/FightSceneView/TitleImg").GetComponent<Image>().sprite);
        Assert.Equal(LTLocalization.GetText("96"), GameObject.Find("Canvas/FightSceneView/TipBtn/TipText").GetComponent<Text>().text);
        // Previous closes the guide without starting the stage; Next on stage 2 opens the lamp
        // transition instead.
        Host.Do("click Canvas/FightSceneView/TipBtn/PreviousButton");
        Assert.Null(GameObject.Find("Canvas/FightSceneView"));
        Host.Do("click Canvas/StageSelect/Stage2");
        Host.Do("click Canvas/FightSceneView/TipBtn/NextButton");
        Transform arrow = GameObject.Find("Canvas/TransitionView/Arrow").transform;
        Host.Do("wait 1.5");
        Assert.InRange((arrow.localPosition - new Vector3(150, 100, 0)).magnitude, 0, 15); // swings where it stands
        // The lamp button starts the scene change, which completes within the next 1.6 s.
        Host.Do("click Canvas/TransitionView/LampImg/LampBtn");
        Assert.Contains("scene GameScene", Host.Do("wait 1.6"));
    }

    [Fact]
    public void VideoStageOpensTipAndRewardUnlocksIt()
    {
        // Stage 3 first shows a tip instead of the guide; its free button, one second later,
        // clears the unlock requirement, so the next click opens the guide and records 103 as the
        // entered stage.
        Stages.Load(103, "HomeScene");
        Host.Do("click Canvas/HomeScene/Chapter1");
        Host.Do("click Canvas/StageSelect/Stage3");
        Assert.Equal(LTLocalization.GetText("108"), GameObject.Find("Canvas/TipView/Image/Text").GetComponent<Text>().text);
        Host.Do("click Canvas/TipView/ExitBtn");
        Assert.Null(GameObject.Find("Canvas/TipView"));
        Host.Do("click Canvas/StageSelect/Stage3");
        Host.Do("click Canvas/TipView/Image/FreeBtn");
        Host.Do("wait 1");
        Assert.Equal(UnlockType.None, GameData.Instance.stageDataDictionary["103"].unlockType);
        Assert.Null(GameObject.Find("Canvas/TipView"));
        Host.Do("click Canvas/StageSelect/Stage3");
        Assert.NotNull(GameObject.Find("Canvas/FightSceneView"));
        Assert.Equal(103, GameData.Instance.dataUnion.currentEnterProcess);
    }

    [Fact]
    public void EndViewOpensNextStageAndReturnsToStageList()
    {
        Stages.Load(104, "GameScene");
        // Pushing the end view context opens it as if stage 104 had just been finished.
        ContextManager.Instance.Push(new EndViewContext());
        Assert.Equal(LTLocalization.GetText("106"), GameObject.Find("Canvas/EndView/ContentText").GetComponent<Text>().text);
        Host.Do("click Canvas/EndView/EndBtn");
        Host.Do("wait 0.1");
        Assert.Equal("105", GameData.Instance.profileData.Stage);
        Assert.Equal(1f, Shade("Canvas/StageSelect/Stage5"));
    }

    [Fact]
    public void Finishing105OpensChapter2()
    {
        // 105 is the last of chapter 1's five stages, so finishing it moves progress to 201 and
        // unlocks chapter 2 but not chapter 3.
        Stages.Load(105, "HomeScene");
        ContextManager.Instance.Push(new EndViewContext());
        Host.Do("click Canvas/EndView/EndBtn");
        Host.Do("wait 0.1");
        Assert.Equal("201", GameData.Instance.profileData.Stage);
        Assert.Equal(1f, Shade("Canvas/HomeScene/Chapter2"));
        Assert.Equal(0.3f, Shade("Canvas/HomeScene/Chapter3"));
    }

    [Fact]
    public void StagesOpenUpToTheFurthest()
    {
        // From 203, chapter 2 has stages up to 3 open and stage 4 locked and unclickable, while
        // every stage of the earlier chapter 1 is open.
        Stages.Load(203, "HomeScene");
        Host.Do("click Canvas/HomeScene/Chapter2");
        Assert.Equal(1f, Shade("Canvas/StageSelect/Stage3"));
        Assert.Equal(0.3f, Shade("Canvas/StageSelect/Stage4"));
        Host.Do("click Canvas/StageSelect/Stage4");
        Assert.Null(GameObject.Find("Canvas/FightSceneView"));
        Host.Do("click Canvas/StageSelect/BackBtn");
        Host.Do("click Canvas/HomeScene/Chapter1");
        Assert.Equal(1f, Shade("Canvas/StageSelect/Stage5"));
    }
}
