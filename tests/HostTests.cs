/*
 * Drives the game through Host's text commands and checks their replies: Start names the scene,
 * "show" lists buttons with path, position and sprite, and bad commands are reported. Key A on
 * stage 101 advances progress and opens the end view.
 */
using UnityEngine;
using Xunit;

public class HostTests
{
    [Fact]
    public void ShowListsWhatIsOnScreenAndBadInputIsReported()
    {
        Assert.Contains("scene HomeScene", Host.Start());
        Assert.Contains("Canvas/HomeScene/Chapter1 (460, 540) sprite=chapterBtn", Host.Do("show"));
        Assert.Contains("unknown command: jump", Host.Do("jump"));
        Assert.Contains("no button at Canvas/Nothing", Host.Do("click Canvas/Nothing"));
        Assert.Contains("bad command", Host.Do("touch began left 3"));
    }

    [Fact]
    public void KeyAEndsACareStage()
    {
        Stages.Load(101, "GameScene");
        Host.Do("key A");
        Assert.Equal("102", GameData.Instance.profileData.Stage);
        Host.Do("wait 2");
        Assert.NotNull(GameObject.Find("Canvas/EndView"));
    }
}
