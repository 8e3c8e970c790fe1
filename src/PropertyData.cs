using System;
using UnityEngine;

[Serializable]
public class PropertyData {
    public string id;
    public string name;
    public string position;
    /// <summary>
    /// Id of the body part the property attaches to.
    /// </summary>
    public string target; // ID of body part for attachment
    public string targetArea;
    public TipShapType tipShapType;
    public string branch; // Branch id, if have.
    public string clickAnimation;
    public string dragAnimation;
    public string playAnimation;
    public string animationParameter;
    public string linkage;
    /// <summary>
    /// Condition that must be met before this property can be used.
    /// </summary>
    public string unlockCondition; // The unlock condition of this property
    public CallBackType callBackType;
}
