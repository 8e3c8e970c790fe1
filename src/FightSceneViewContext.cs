/*
 * Opens the intro panel from View/HomeScene/FightSceneView.
 */
using ZendaRa;

public class FightSceneViewContext : BaseContext
{
    public FightSceneViewContext() : base(new UIType("View/HomeScene/FightSceneView"))
    {
    }
}
