/*
 * Wraps a GeoCoordinateWatcher that the constructor starts, and re-raises its position and status
 * changes as PositionUpdateRequired and StatusChanged, with this service as sender. Position and
 * Status read the watcher's latest values.
 */
using System;
using System.Device.Location;
using Nokia.Maps.Services.Events;

namespace Nokia.Maps.Services
{
    /// <summary>
    /// The user's position: tells listeners when the position or its status changes.
    /// </summary>
    public class Geocoding
    {
        private readonly GeoCoordinateWatcher _watcher = new GeoCoordinateWatcher();

        public Geocoding()
        {
            // Current is set before the watcher starts, so handlers can already reach this
            // instance through it.
            Current = this;
            _watcher.PositionChanged += (sender, e) => PositionUpdateRequired?.Invoke(this, new PositionUpdateRequiredEventArgs(e.Location));
            _watcher.StatusChanged += (sender, e) => StatusChanged?.Invoke(this, new PositionStatusChangedEventArgs(e.Status));
            _watcher.Start();
        }

        public static Geocoding Current { get; private set; }

        public GeoCoordinate Position => _watcher.Position;
        public GeoPositionStatus Status => _watcher.Status;

        public event EventHandler<PositionUpdateRequiredEventArgs> PositionUpdateRequired;
        public event EventHandler<PositionStatusChangedEventArgs> StatusChanged;
    }
}
