namespace Nokia.Maps.UIProcess
{
    public enum PageKind
    {
        PlaceDetailsImages
    }

    /// <summary>
    /// What a page hands to the page it opens; the URI's query carries only simple values.
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext(PageKind kind, object data)
        {
            Kind = kind;
            Data = data;
        }

        public static NavigationContext Current { get; set; }

        public PageKind Kind { get; private set; }
        public object Data { get; private set; }
    }
}
