namespace Nokia.Maps.Services
{
    /// <summary>
    /// The application's map service and the map it shows.
    /// </summary>
    public class MapService
    {
        public MapService() { Current = this; }

        public static MapService Current { get; private set; }

        /// <summary>The map shown; null while none is.</summary>
        public Map Map { get; set; }
    }

    public class Map
    {
        /// <summary>The map service while it shows a map, else null.</summary>
        public static MapService Current
        {
            get { return MapService.Current != null && MapService.Current.Map != null ? MapService.Current : null; }
        }

        /// <summary>Whether the map follows the user's position.</summary>
        public bool IsTracking { get; set; }

        public MapTheme Theme { get; set; } = new MapTheme();
    }

    public class MapTheme
    {
        public string Path { get; set; } = "normal.day";
    }
}
