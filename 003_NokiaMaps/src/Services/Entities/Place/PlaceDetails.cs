using System;

namespace Nokia.Maps.Services.Entities.Place
{
    /// <summary>
    /// A place or an address as the application shows it.
    /// </summary>
    public class PlaceDetails
    {
        private string _generatedRequestId;

        /// <summary>Null for an address.</summary>
        public string PlaceId { get; set; }
        public string Name { get; set; }
        /// <summary>Set when the place is a region.</summary>
        public string Region { get; set; }
        /// <summary>The place's position in the results it came with; -1 when none.</summary>
        public int RelativeRank { get; set; } = -1;
        public PlaceImages Images { get; set; }
        public ImageGallery Gallery { get; set; }

        public string GetPlaceId() { return PlaceId; }
        public string GetRegion() { return Region; }
        public int GetRelativeRank() { return RelativeRank; }
        public string GetGeneratedRequestID() { return _generatedRequestId; }
        public void SetGeneratedRequestID(string requestId) { _generatedRequestId = requestId; }

        public bool IsFavorite()
        {
            return Favorites.GetCurrent() != null && Favorites.GetCurrent().Contains(this);
        }

        /// <summary>0 when both name the same place: the same place id, or, for addresses, the same name.</summary>
        public int CompareTo(PlaceDetails other)
        {
            if (other == null)
                return 1;
            return string.CompareOrdinal(PlaceId ?? Name, other.PlaceId ?? other.Name);
        }
    }

    /// <summary>
    /// A place as it is opened, shared or kept as a favorite.
    /// </summary>
    public class SharedPlace : PlaceDetails
    {
    }
}
