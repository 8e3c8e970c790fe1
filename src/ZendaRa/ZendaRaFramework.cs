namespace ZendaRa
{
    /// <summary>
    /// A lasting object that runs coroutines which must outlive their starters (e.g. pooled shots).
    /// </summary>
    public class ZendaRaFramework : Singleton<ZendaRaFramework>
    {
    }
}
