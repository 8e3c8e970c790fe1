using System;
using UnityEngine;

[Serializable]
public class StageData {
    public string id;
    public StageType stageType; // The stage type
    /// <summary>
    /// Property ids in the order the player must use them; this order also sets their place on the
    /// shelf.
    /// </summary>
    public string[] properties; // The properties of this stage
    /// <summary>
    /// characters[0] becomes the main character; the other entries are only instantiated.
    /// </summary>
    public string[] characters; // The character of the stage, first element of array means the main character in this stage
    public UnlockType unlockType; // The unlock conditon of stage   
    public string characterImage; // The character Image when unlock this stage
    public string adultClothCount; // The Adult cloth count of the stage
    public string childClothCount; // The Child cloth count of the stage
}
