// Stand-in of the phone's compass (Microsoft.Devices.Sensors). The compass is a device: whoever plays it hands
// CompassDevice its support, each reading (true heading, heading accuracy) and its calibration requests; every
// started Compass reports each reading as one update.
using System;

namespace Microsoft.Devices.Sensors
{
    public class CompassReading
    {
        public double TrueHeading { get; set; }
        public double HeadingAccuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public T SensorReading { get; set; }
    }

    public class CalibrationEventArgs : EventArgs
    {
    }

    public static class CompassDevice
    {
        public static bool IsSupported { get; set; }

        internal static event Action<CompassReading> Reading;
        internal static event Action CalibrationRequested;

        public static void Report(double trueHeading, double headingAccuracy)
        {
            Reading?.Invoke(new CompassReading { TrueHeading = trueHeading, HeadingAccuracy = headingAccuracy, Timestamp = DateTimeOffset.Now });
        }

        public static void RequestCalibration()
        {
            CalibrationRequested?.Invoke();
        }
    }

    public class Compass
    {
        public static bool IsSupported => CompassDevice.IsSupported;

        /// <summary>
        /// Ignored by this stub: each reading reaches CurrentValueChanged as soon as it is
        /// reported, while the phone spaces updates by this interval.
        /// </summary>
        public TimeSpan TimeBetweenUpdates { get; set; } = TimeSpan.FromMilliseconds(20);

        public bool IsDataValid => CurrentValue != null;

        public CompassReading CurrentValue { get; private set; }

        public event EventHandler<SensorReadingEventArgs<CompassReading>> CurrentValueChanged;
        public event EventHandler<CalibrationEventArgs> Calibrate;

        public void Start()
        {
            if (!IsSupported)
                throw new InvalidOperationException("The device has no compass.");
            CompassDevice.Reading += OnReading;
            CompassDevice.CalibrationRequested += OnCalibrationRequested;
        }

        public void Stop()
        {
            CompassDevice.Reading -= OnReading;
            CompassDevice.CalibrationRequested -= OnCalibrationRequested;
        }

        private void OnReading(CompassReading reading)
        {
            CurrentValue = reading;
            // Raised on whatever thread calls Report. The phone raises it on a sensor thread, not
            // the UI thread.
            CurrentValueChanged?.Invoke(this, new SensorReadingEventArgs<CompassReading> { SensorReading = reading });
        }

        private void OnCalibrationRequested()
        {
            Calibrate?.Invoke(this, new CalibrationEventArgs());
        }
    }
}
