/*
 * Ties the game scene tip popup prefab path to a context for the context stack.
 */
using ZendaRa;
using UnityEngine;
using UnityEngine.UI;

public class TipViewContext : BaseContext
{
    public TipViewContext(): base(new UIType("View/GameScene/TipView"))
    {

    }


}
