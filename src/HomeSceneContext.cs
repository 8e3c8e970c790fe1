/*
 * Ties the home scene view prefab path to a context for the context stack.
 */
using ZendaRa;
using UnityEngine;
using UnityEngine.UI;

public class HomeSceneContext : BaseContext
{
    public HomeSceneContext():base(new UIType("View/HomeScene/HomeScene"))
    {

    }
}
