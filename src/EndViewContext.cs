/*
 * Opens the ending panel from View/GameScene/EndView.
 */
using UnityEngine;
using ZendaRa;

public class EndViewContext : BaseContext
{
    public EndViewContext() : base(new UIType("View/GameScene/EndView"))
    {
    }
}
