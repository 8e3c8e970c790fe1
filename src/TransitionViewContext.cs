/*
 * Ties the home scene transition view prefab path to a context for the context stack.
 */
using ZendaRa;
using UnityEngine;
using UnityEngine.UI;

public class TransitionViewContext : BaseContext
{
    public TransitionViewContext(): base(new UIType("View/HomeScene/TransitionView"))
    {

    }
}
