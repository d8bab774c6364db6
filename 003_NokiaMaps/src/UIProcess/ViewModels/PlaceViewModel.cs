/*
 * Wraps a PlaceDetails for its page. Images is null, not an empty array, when there is no place or
 * the place has no images.
 */
using Nokia.Maps.Services.Entities.Place;

namespace Nokia.Maps.UIProcess.ViewModels
{
    /// <summary>
    /// A place as its page shows it.
    /// </summary>
    public class PlaceViewModel
    {
        public PlaceViewModel(PlaceDetails place)
        {
            Place = place;
        }

        public PlaceDetails Place { get; private set; }

        public PlaceImage[] Images
        {
            get { return Place != null && Place.Images != null ? Place.Images.Items : null; }
        }
    }
}
