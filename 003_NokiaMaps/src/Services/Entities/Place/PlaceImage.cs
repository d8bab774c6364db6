namespace Nokia.Maps.Services.Entities.Place
{
    /// <summary>
    /// Something a place has, by category.
    /// </summary>
    public class PlaceEntity
    {
        public string Category { get; set; }
    }

    /// <summary>
    /// The category an image belongs to.
    /// </summary>
    public class PlaceImageReference : PlaceEntity
    {
    }

    public class PlaceImage
    {
        public string Src { get; set; }
        /// <summary>Null when the image has no category.</summary>
        public PlaceImageReference Category { get; set; }
    }

    public class PlaceImages
    {
        public PlaceImage[] Items { get; set; }
    }

    /// <summary>
    /// Images to show together: a place's gallery holds one gallery per category.
    /// </summary>
    public class ImageGallery
    {
        public PlaceImageReference Category { get; set; }
        public ImageGallery[] Galleries { get; set; }
        public PlaceImage[] Images { get; set; }
    }
}
