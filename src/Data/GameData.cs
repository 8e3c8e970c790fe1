/*
 * Holds the stage and property tables, indexed by id, together with the player's progress. Awake
 * loads both tables. Views read and write the data through GameData.Instance.
 */
using System.Collections.Generic;
using ZendaRa;
using ZendaRa.UI.TableData;

/// <summary>
/// The stage and property tables and the player's progress.
/// </summary>
public class GameData : Singleton<GameData>
{
    public DataUnion dataUnion = new DataUnion();
    public ProfileData profileData = new ProfileData();
    public List<StageData> stageDataList;
    public Dictionary<string, StageData> stageDataDictionary = new Dictionary<string, StageData>();
    public Dictionary<string, PropertyData> propertyDataDictionary = new Dictionary<string, PropertyData>();

    void Awake()
    {
        stageDataList = TableReader.Load<StageData>("Data/StageData");
        foreach (StageData stage in stageDataList)
        {
            // If two rows share an id, the later row replaces the earlier one.
            stageDataDictionary[stage.id] = stage;
        }
        foreach (PropertyData property in TableReader.Load<PropertyData>("Data/PropertyData"))
        {
            propertyDataDictionary[property.id] = property;
        }
    }
}

public class DataUnion
{
    /// <summary>
    /// Chapter number; StageSelectView multiplies it by 100 to build stage numbers.
    /// </summary>
    public int currentEnterChapter;
    /// <summary>
    /// Stage number of the stage being played, for example 203. GameCharacter looks it up by its
    /// string form.
    /// </summary>
    public int currentEnterProcess;
    // 1-based place of profileData.Stage in stageDataList.
    public int currentProcess = 1;
    public GameCharacter mainCharacter;
}

public class ProfileData
{
    // The furthest open stage.
    public string Stage = "101";
}
