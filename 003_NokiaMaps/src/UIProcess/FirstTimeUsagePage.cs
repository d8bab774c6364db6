namespace Nokia.Maps.UIProcess
{
    /// <summary>
    /// The page shown at the first launch.
    /// </summary>
    public static class FirstTimeUsagePage
    {
        /// <summary>Whether this launch shows the first-time-usage page.</summary>
        public static bool ShowFTU { get; set; }
    }
}
