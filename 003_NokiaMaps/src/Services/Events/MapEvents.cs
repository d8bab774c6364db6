/*
 * Relays events between the map's parts. Constructing MapEvents makes it the Current instance, and
 * Publish raises CalibrationComplete for every subscriber, with the publisher as sender. The
 * event-argument classes each carry one value: an object, a position status or a coordinate.
 */
using System;
using System.Device.Location;

namespace Nokia.Maps.Services.Events
{
    /// <summary>
    /// Events of the map's parts: what one publishes, the others receive as CalibrationComplete.
    /// </summary>
    public class MapEvents
    {
        /// <summary>
        /// Each construction replaces Current, so subscribers must attach to the instance that
        /// stays current.
        /// </summary>
        public MapEvents() { Current = this; }

        public static MapEvents Current { get; private set; }

        public event EventHandler<EventArgsProxy> CalibrationComplete;

        public void Publish(object sender, EventArgsProxy e)
        {
            CalibrationComplete?.Invoke(sender, e);
        }
    }

    public class EventArgsProxy : EventArgs
    {
        public EventArgsProxy(object value) { Value = value; }

        public object Value { get; private set; }
    }

    public class PositionStatusChangedEventArgs : EventArgs
    {
        public PositionStatusChangedEventArgs(GeoPositionStatus status) { Status = status; }

        public GeoPositionStatus Status { get; private set; }
    }

    public class PositionUpdateRequiredEventArgs : EventArgs
    {
        public PositionUpdateRequiredEventArgs(GeoCoordinate position) { Position = position; }

        public GeoCoordinate Position { get; private set; }
    }
}
