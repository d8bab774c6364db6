/*
 * Keeps the user's favorite places in memory and tells handlers when one is added. GetCurrent
 * returns the last constructed instance. Membership goes by PlaceDetails.CompareTo, so two objects
 * with the same place id, or addresses with the same name, count as one.
 */
using System.Collections.Generic;
using System.Linq;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.Services.Events;

namespace Nokia.Maps.Services
{
    /// <summary>
    /// The user's favorite places.
    /// </summary>
    public class Favorites
    {
        private static Favorites _current;
        private readonly List<PlaceDetails> _places = new List<PlaceDetails>();
        private PlaceAddedHandler _placeAdded;

        public Favorites() { _current = this; }

        public static Favorites GetCurrent() { return _current; }

        public bool IsLoaded() { return true; }

        public IList<PlaceDetails> GetFavorites() { return _places; }

        public bool Contains(PlaceDetails place) { return _places.Any(p => p.CompareTo(place) == 0); }

        public void Add(PlaceDetails place)
        {
            // A duplicate is ignored and raises no PlaceAdded event.
            if (Contains(place))
                return;
            _places.Add(place);
            // Handlers run synchronously, after the place is already in the list.
            _placeAdded?.Invoke(this, new PlaceEventArgs(place));
        }

        public void AddPlaceAddedHandler(PlaceAddedHandler handler) { _placeAdded += handler; }
        public void RemovePlaceAddedHandler(PlaceAddedHandler handler) { _placeAdded -= handler; }
    }
}
