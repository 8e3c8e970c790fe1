namespace ZendaRa
{
    /// <summary>
    /// A view's prefab path under Resources; Name (its last segment) names the built view.
    /// </summary>
    public class UIType
    {
        public string Path { get; private set; }
        public string Name { get; private set; }

        public UIType(string path)
        {
            Path = path;
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }
    }

    /// <summary>
    /// One entry of the UI stack: which view it shows.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
