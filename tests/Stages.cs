/// <summary>Test set-up shared by the stage tests.</summary>
static class Stages
{
    /// <summary>A fresh engine with the stage entered as the furthest open one, then the scene loaded; returns what the load printed.</summary>
    public static string Load(int stage, string scene)
    {
        Host.Reset();
        GameData data = GameData.Instance;
        data.dataUnion.currentEnterChapter = stage / 100;
        data.dataUnion.currentEnterProcess = stage;
        data.profileData.Stage = stage.ToString();
        data.dataUnion.currentProcess = data.stageDataList.FindIndex(s => s.id == stage.ToString()) + 1;
        return Host.Load(scene);
    }
}
