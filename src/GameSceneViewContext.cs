/*
 * Opens the game view from View/GameScene/GameSceneView.
 */
using ZendaRa;

public class GameSceneViewContext : BaseContext
{
    public GameSceneViewContext() : base(new UIType("View/GameScene/GameSceneView"))
    {
    }
}
