// Stand-in of the phone's position source (System.Device.Location). The receiver is a device: whoever plays it
// hands PositionDevice the position and the status; every started watcher reports them.
using System;

namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        Ready,
        Initializing,
        NoData,
        Disabled
    }

    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public bool IsUnknown => double.IsNaN(Latitude) || double.IsNaN(Longitude);
    }

    public class GeoPositionChangedEventArgs : EventArgs
    {
        public GeoCoordinate Location { get; set; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatus Status { get; set; }
    }

    public static class PositionDevice
    {
        internal static GeoCoordinate Location { get; private set; } = GeoCoordinate.Unknown;
        internal static GeoPositionStatus Status { get; private set; } = GeoPositionStatus.NoData;
        internal static event Action Changed;

        public static void Report(GeoCoordinate location)
        {
            Location = location;
            Changed?.Invoke();
        }

        public static void SetStatus(GeoPositionStatus status)
        {
            Status = status;
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// Unlike System.Device.Location, Position here is the bare coordinate rather than a
    /// GeoPosition with a timestamp. The position event likewise carries the coordinate in Location
    /// instead of Position.Location.
    /// </summary>
    public class GeoCoordinateWatcher
    {
        private GeoCoordinate location = GeoCoordinate.Unknown;
        private GeoPositionStatus status = GeoPositionStatus.Disabled;

        public GeoCoordinate Position => location;
        public GeoPositionStatus Status => status;

        public event EventHandler<GeoPositionChangedEventArgs> PositionChanged;
        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public void Start()
        {
            PositionDevice.Changed += OnChanged;
            OnChanged();
        }

        public void Stop()
        {
            PositionDevice.Changed -= OnChanged;
        }

        private void OnChanged()
        {
            if (status != PositionDevice.Status)
            {
                status = PositionDevice.Status;
                StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs { Status = status });
            }
            if (location != PositionDevice.Location)
            {
                location = PositionDevice.Location;
                PositionChanged?.Invoke(this, new GeoPositionChangedEventArgs { Location = location });
            }
        }
    }
}
