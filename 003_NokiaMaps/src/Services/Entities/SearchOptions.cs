namespace Nokia.Maps.Services.Entities
{
    /// <summary>
    /// How a place search is made.
    /// </summary>
    public class SearchOptions
    {
    }
}
