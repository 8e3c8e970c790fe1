/*
 * Checks the dress-up scene. Load opens ChangeScene for a stage, and the tests press its buttons
 * through Host.Do, then read back what the Spine skeleton named huanzhuang wears. Worn gives a
 * slot's current attachment, and Texture gives the name of the atlas page that attachment's region
 * is cut from.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressUpTests
{
    static string Load(int stage) => Stages.Load(stage, "ChangeScene");

    static Attachment Worn(string slot) =>
        GameObject.Find("huanzhuang").GetComponent<SkeletonAnimation>().skeleton.FindSlot(slot).Attachment;

    /// <summary>
    /// Works only when RendererObject is an AtlasRegion; for anything else the cast gives null and
    /// reading page throws.
    /// </summary>
    static string Texture(string slot) => (Worn(slot).RendererObject as AtlasRegion).page.name;

    static Transform Under(string name) => GameObject.Find("Canvas/ChangeSceneView/" + name).transform;

    [Fact]
    public void LoadPlaysMusicShowsViewAndPutsStageImageOnHead()
    {
        Assert.Contains("music BGM", Load(205));
        Assert.NotNull(GameObject.Find("5(Clone)"));
        Assert.NotNull(GameObject.Find("Canvas/ChangeSceneView"));
        Assert.IsType<RegionAttachment>(Worn("touxiang"));
        Assert.Equal("Baby2", Texture("touxiang"));
    }

    [Fact]
    public void NoStageImageKeepsDefaultHead()
    {
        Load(105);
        Assert.Null(Worn("touxiang").RendererObject);
    }

    [Fact]
    public void BigClothesDressBodyInNewMeshWithOldGeometry()
    {
        Load(205);
        // The body's vertices are taken before dressing so the new mesh can be checked to keep the
        // same geometry.
        float[] vertices = ((MeshAttachment)Worn("shenti")).Vertices;
        Assert.Contains("tone click", Host.Do("click Canvas/ChangeSceneView/BigClothesBtn"));
        Host.Do("click Canvas/ChangeSceneView/BigClothesBtn");
        Transform buttons = Under("AduParentPos");
        Assert.Equal(4, buttons.childCount);
        Assert.Equal("6_1_lianyiqun7", buttons.GetChild(1).GetComponent<Image>().sprite.name);
        Host.Do("click Canvas/ChangeSceneView/AduParentPos/BigChange1");
        var body = Assert.IsType<MeshAttachment>(Worn("shenti"));
        Assert.Equal("fuzhuang2", Texture("shenti"));
        Assert.Equal(vertices, body.Vertices);
    }

    [Fact]
    public void SmallClothesDressSixSlots()
    {
        Load(205);
        Host.Do("click Canvas/ChangeSceneView/BigClothesBtn");
        Host.Do("click Canvas/ChangeSceneView/SmallClothesBtn");
        // Switching to small clothes empties the big-clothes buttons.
        Assert.Equal(0, Under("AduParentPos").childCount);
        Transform buttons = Under("ParentPos");
        Assert.Equal(3, buttons.childCount);
        Assert.Equal("xiaohaiyifu3_ck", buttons.GetChild(2).GetComponent<Image>().sprite.name);
        Host.Do("click Canvas/ChangeSceneView/ParentPos/SmallChange2");
        // One choice dresses six slots from four pages, suffixed _1 to _4.
        Assert.Equal("xiaohaiyifu3_1", Texture("yixiu1_2"));
        Assert.Equal("xiaohaiyifu3_1", Texture("yixiu2_2"));
        Assert.Equal("xiaohaiyifu3_2", Texture("xiaohaiyifu"));
        Assert.Equal("xiaohaiyifu3_3", Texture("yixiu2_1"));
        Assert.Equal("xiaohaiyifu3_3", Texture("yixiu_1_1"));
        Assert.Equal("xiaohaiyifu3_4", Texture("xiaohaikuzi"));
        Assert.IsType<MeshAttachment>(Worn("xiaohaikuzi"));
    }

    [Fact]
    public void FinishShowsEndViewWhoseButtonOpensNextStageAndGoesHome()
    {
        Load(205);
        Host.Do("click Canvas/ChangeSceneView/FinishBtn");
        Assert.True(GameObject.Find("Canvas/EndView").activeInHierarchy);
        Assert.Contains("scene HomeScene", Host.Do("click Canvas/EndView/EndBtn"));
        Assert.Equal("301", GameData.Instance.profileData.Stage);
        Assert.NotNull(GameObject.Find("HomeSceneManager"));
    }
}
