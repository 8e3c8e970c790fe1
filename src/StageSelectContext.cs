/*
 * Stack entry that shows the stage select view.
 */
using ZendaRa;

public class StageSelectContext : BaseContext
{
    public StageSelectContext() : base(new UIType("View/HomeScene/StageSelect"))
    {
    }
}
