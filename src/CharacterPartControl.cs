using UnityEngine;

/// <summary>
/// The body points that tools snap to (set in the character prefab).
/// </summary>
public class CharacterPartControl : MonoBehaviour
{
    public Transform LinkagePoint;
    public Transform HeadPoint;
    public Transform MousePoint;
    public Transform RighthandPoint;
    public Transform UpperBodyPoint;
    public Transform LeftArmPoint;
    public Transform RightArmPoint;
    public Transform LefthandPoint;
    public Transform LeftLegPoint;
}
