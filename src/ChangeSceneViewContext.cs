/*
 * Opens the dress-up view from the View/GameScene/ChangeSceneView resource path.
 */
using ZendaRa;

public class ChangeSceneViewContext : BaseContext
{
    public ChangeSceneViewContext() : base(new UIType("View/GameScene/ChangeSceneView"))
    {
    }
}
