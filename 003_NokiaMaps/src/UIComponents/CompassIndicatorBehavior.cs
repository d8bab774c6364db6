using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Nokia.Maps.UIComponents.Helper;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Events;
using System;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;


namespace Nokia.Maps.UIComponents
{
    public class CompassIndicatorBehavior : Behavior<PositionIndicator>
    {
        /// <summary>
        /// Number of deltas to sample over before checking if it is time to animate.
        /// </summary>
        const int numberOfDeltas = 7;

        /// <summary>
        /// Rotation animation duration, in milliseconds, per rotation completed or to be done.
        /// </summary>
        const int durationPerRotation = 25;

        /// <summary>
        /// Maximum animation duration, in milliseconds.
        /// </summary>
        const int maximumDuration = 2400;

        /// <summary>
        /// Time, in milliseconds, between updates when map is panning.
        /// </summary>
        const int isPanningUpdateIntervalTime = 320;

        const int rotateIncrements = 10;

        bool isAttached;
        static int compassCapable = -1;

        // Value of last rotation reading received.
        double lastRotationValue;

        // Compass used to assist track rotation.
        Compass currentCompass;

        // Number of samples used to smooth out the heading.
        int compassDeltaSmoothOutSamples;

        // Delta average sample count.
        int deltaCount;

        // Samples used to calculate the delta average (for smooth map operations).
        double[] compassDeltas;

        // Whether the calibration screen is up.
        bool isCalibrate;

        bool wasOverride;

        bool respectBehavior;

        public CompassIndicatorBehavior()
        {
            currentCompass = new Compass();
        }

        /// <summary>
        /// Check if compass is supported by current environment (device or emulator).
        /// </summary>
        /// <value><c>true</c> if compass is capable; otherwise, <c>false</c>.</value>
        public static bool CompassCapable
        {
            get
            {
                // The result is cached in a static field shared by all instances; it is evaluated
                // again only after ResetCompassCapability sets it back to -1.
                if (compassCapable == -1)
                {
                    try
                    {
                        // A missing resource or a value that is not an int lands in the catch and
                        // disables the compass.
                        int value = (int)Application.Current.Resources["EnableCompass"];
                        if (value == 0)
                        {
                            compassCapable = 0; // disabled with Resources
                        }
                        else
                        {
                            // A resource value of 1 enables the compass when the sensor exists;
                            // any other nonzero value enables it only when isEUMonetized returns
                            // true.
                            compassCapable = Compass.IsSupported && (value == 1 || AppResource.GetInstance().isEUMonetized()) ? 1 : 0;
                        }
                    }
                    catch
                    {
                        compassCapable = 0; // no resource setting found
                    }
                }
                return compassCapable == 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Compass Reading is active(not nesccessarily accurate, CalibrationScreen) or not.
        /// </summary>
        public bool IsActive
        {
            get { return isAttached && CompassCapable && currentCompass.IsDataValid; }
        }

        /// <summary>
        /// Gets a value indicating whether we are in calibration mode also called calibrationScreen or not.
        /// </summary>
        public bool IsCalibrating
        {
            get { return isCalibrate; }
        }

        /// <summary>
        /// Gets a value indicating whether we are attached.
        /// </summary>
        public bool IsAttached
        {
            get { return isAttached; }
        }

        /// <summary>
        /// Reset the source that's used to evaluate CompassCapable value.
        /// </summary>
        public void ResetCompassCapability()
        {
            compassCapable = -1;
        }

        public void UpdateIndicator(bool checkRespect)
        {

            if (!CompassCapable)
            {
                return;
            }
            var Location = Nokia.Maps.Services.Geocoding.Current;
            //Check if all conditions fulfilled to show compass, respect status and position
            if (checkRespect && Location.Position.IsValid() && Location.Status == GeoPositionStatus.Ready)
            {
                // The indicator shows only on the second qualifying check while tracking: the
                // first sets wasOverride, a later one sets respectBehavior.
                if (wasOverride && MapService.Current.Map.IsTracking)
                {
                    respectBehavior = true;
                }
                if (MapService.Current.Map.IsTracking)
                {
                    wasOverride = true;
                }
            }
            else if (!MapService.Current.Map.IsTracking)//user moved away, once again disable it
            {
                respectBehavior = false;
                wasOverride = false;
            }
            // Tracking is also required at display time, even while respectBehavior is set.
            AssociatedObject.ShowCompassIndicator = MapService.Current.Map.IsTracking && respectBehavior;
        }
        protected override void OnAttached()
        {
            base.OnAttached();
            isAttached = true;
            // Sample buffer must exist before the compass starts raising readings.
            InializeCompassService();
            RegisterEvents();
            currentCompass.Start();
        }

        protected override void OnDetaching()
        {
            isAttached = false;
            UnRegisterEvents();
            currentCompass.Stop();
            base.OnDetaching();
        }

        /// <summary>
        /// Animates the compass rotation towards the given heading
        /// </summary>
        /// <param name="newRotationValue">rotation value.</param>
        void AnimateCompassRotation(double newRotationValue)
        {
            // Sensor events arrive off the UI thread; the storyboard and transform may only be
            // touched on the dispatcher.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // Adds a fixed 45 degree offset to every heading before it reaches the rotate
                // transform; the offset is also stored in lastRotationValue, so later smoothing
                // compares like with like.
                newRotationValue += 45;

                bool isActive = AssociatedObject.RotateCompassPosition.GetCurrentState() == ClockState.Active;

                double to = newRotationValue;

                // Starts from the live angle if an animation is running, otherwise from the last
                // target, adjusted toward the new value so the marker turns the shorter way.
                double from = Helpers.SmoothOutValue(
                    isActive ? AssociatedObject.PositionRotateTransform.Angle : lastRotationValue,
                    newRotationValue);

                if (isActive)
                {
                    AssociatedObject.RotateCompassPosition.Stop();
                }

                AnimateCompassPositionRotation(from, to);

                lastRotationValue = newRotationValue;
            });
        }

        /// <summary>
        /// Animates rotation with correct speed.
        /// </summary>
        /// <param name="from">Where to start e.g. In degree from 0 to 360</param>
        /// <param name="to">Where to scroll to in degree e.g.</param>
        void AnimateCompassPositionRotation(double from, double to)
        {
            AssociatedObject.RotateCompassAnimation.From = from;
            AssociatedObject.RotateCompassAnimation.To = to;
            AssociatedObject.RotateCompassAnimation.Duration = Helpers.CalculateAnimationDuration(to, from,
                                                                              maximumDuration);
            AssociatedObject.RotateCompassPosition.Begin();
        }

        void RegisterEvents()
        {
            // Removes handlers first so a repeated call cannot subscribe them twice.
            UnRegisterEvents();

            if (CompassCapable)
            {
                currentCompass.CurrentValueChanged += (currentCompass_CurrentValueChanged);
                currentCompass.Calibrate += (currentCompass_Calibrate);
                AssociatedObject.Loaded += (CompassIndicatorBehavior_Loaded);
                Geocoding.Current.PositionUpdateRequired += (Current_PositionUpdateRequired);
                Geocoding.Current.StatusChanged += (Current_StatusChanged);
            }
        }

        void UnRegisterEvents()
        {
            Geocoding.Current.PositionUpdateRequired -= (Current_PositionUpdateRequired);
            Geocoding.Current.StatusChanged -= (Current_StatusChanged);
            AssociatedObject.Loaded -= (CompassIndicatorBehavior_Loaded);
            // Compass handlers are removed only if the capability still holds; if it changed after
            // ResetCompassCapability they stay attached.
            if (CompassCapable)
            {
                currentCompass.CurrentValueChanged -= (currentCompass_CurrentValueChanged);
                currentCompass.Calibrate -= (currentCompass_Calibrate);
            }
        }

        void InializeCompassService()
        {
            //default values
            int cTime = currentCompass.TimeBetweenUpdates.Milliseconds;
            // Sample count is the panning interval divided by the sensor update interval; e.g. 320
            // ms over a 20 ms interval gives 16 samples. Only the Milliseconds component of the
            // interval is read, so a zero value would divide by zero.
            compassDeltaSmoothOutSamples = isPanningUpdateIntervalTime / cTime;
            compassDeltas = new double[compassDeltaSmoothOutSamples];
        }

        /// <summary>
        /// Returns current compass delta value
        /// </summary>
        /// <returns>Average of latest movement values</returns>
        double SmoothenTrueHeading(double[] compassDeltas, int compassDeltaCount, bool isSoftAVG)
        {
            // An empty or missing buffer yields 0, which callers then compare against slot 0.
            if (compassDeltas == null || compassDeltaCount == 0) return 0;
            double avgDeltaValue = 0;
            double avgValue = compassDeltas[0];
            double deltaWalk = 0.0;
            double avgChange = 0.0;
            for (int i = 1; i < compassDeltaCount; i++)
            {
                double newAvg = deltaWalk;
                //shortest distance
                compassDeltas[i] = Helpers.SmoothOutValue(compassDeltas[i], compassDeltas[i - 1]);
                deltaWalk += (compassDeltas[i] - newAvg) / i;
                avgChange += (compassDeltas[i] - newAvg) * (compassDeltas[i] - deltaWalk);
                avgValue += compassDeltas[i];
            }
            // Mean of the first compassDeltaCount samples, folded into 0..360; e.g. samples 350
            // and 10 shifted to 350 and 370 give 360, folded to 0.
            avgDeltaValue = Math.Abs(avgValue / compassDeltaCount);
            return avgDeltaValue % 360;
        }

        void Current_StatusChanged(object sender, PositionStatusChangedEventArgs e)
        {
            UpdateIndicator(false);
        }

        void Current_PositionUpdateRequired(object sender, PositionUpdateRequiredEventArgs e)
        {
            UpdateIndicator(false);
        }

        void CompassIndicatorBehavior_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateIndicator(true);
        }

        /// <summary>
        /// Get compass reading and rotate compass needle.
        /// Summary:
        /// - Receive new rotation reading
        /// - Smoothen last received values to check how much has changed since last reading
        /// - If the change is large enough, restart sampling and animate to the new reading
        /// - Otherwise store new reading for further calculations
        /// While calibrating, the calibration control is closed once the accuracy is good enough.
        /// </summary>
        void currentCompass_CurrentValueChanged(object sender, SensorReadingEventArgs<CompassReading> e)
        {

            //Do not update reading while in Calibration Mode
            if (!isCalibrate)
            {

                if (currentCompass.IsDataValid)
                {
                    double trueHeading;
                    double deltaCurrent;
                    double deltaGlobal;
                    double deltaValue;

                    CompassReading currentReading = e.SensorReading;

                    trueHeading = currentReading.TrueHeading;

                    //calculate the change, the shorter way round: 359 to 1 is a change of 2
                    deltaCurrent = (deltaCount > 0) ? Math.Abs(Helpers.SmoothOutValue(trueHeading, compassDeltas[deltaCount - 1]) - compassDeltas[deltaCount - 1]) : 30;

                    deltaGlobal = SmoothenTrueHeading(compassDeltas, deltaCount, true);

                    // Spread between the oldest kept sample and the smoothed mean; a slow drift
                    // that moves the average more than 10 degrees also triggers a restart and
                    // animation.
                    deltaValue = Math.Abs(compassDeltas[0] - deltaGlobal);

                    // A jump of more than 80 degrees from the previous sample is dropped as noise
                    // without being stored or animated. The buffer is emptied, so the next reading
                    // restarts from itself and a real fast turn is followed.
                    if (deltaCurrent > 80)
                    {
                        deltaCount = 0;
                        return;
                    }

                    // A change above 10 degrees clears the buffer and makes the new heading its
                    // only sample, so smoothing starts again from the latest heading.
                    if (deltaCurrent > 10d || deltaValue > 10d)
                    {
                        deltaCount = 0;
                        compassDeltas = new double[compassDeltaSmoothOutSamples];
                        compassDeltas[deltaCount++] = trueHeading;
                        // A NaN heading is still stored as a sample but is never animated.
                        if (!Double.IsNaN(trueHeading))
                            AnimateCompassRotation(trueHeading);
                    }
                    else
                    {
                        compassDeltas[deltaCount++] = trueHeading;

                        // When the buffer fills, the count drops to 1 so later samples overwrite
                        // slots from index 1 on while slot 0 keeps the heading of the last
                        // restart.
                        if (deltaCount == compassDeltaSmoothOutSamples)
                        {
                            deltaCount = 1;
                            return;
                        }
                    }

                }
            }
            else if (e.SensorReading.HeadingAccuracy <= 10)//calibration is ending
            {
                FadeOutCalibrationControl();
            }
        }

        void ShowCalibrationControl()
        {
            // Guards against subscribing CalibrationComplete twice when Calibrate fires
            // repeatedly.
            if (isCalibrate)
            {
                return;
            }

            isCalibrate = true;

            AnimateCompassRotation(currentCompass.CurrentValue.TrueHeading);

            MapEvents.Current.Publish(this, new EventArgsProxy(true));
            MapEvents.Current.CalibrationComplete += HideCalibrationControl;
        }

        void FadeOutCalibrationControl()
        {
            // Unsubscribes first so either closing path, accuracy or the control itself, runs this
            // only once per subscription.
            MapEvents.Current.CalibrationComplete -= HideCalibrationControl;

            isCalibrate = false;

            AppResource.GetInstance().setNeedCompassCheck(false);

            AnimateCompassRotation(currentCompass.CurrentValue.TrueHeading);

            MapEvents.Current.Publish(this, new EventArgsProxy(true));
        }

        void currentCompass_Calibrate(object sender, CalibrationEventArgs e)
        {
            ShowCalibrationControl();
        }

        void HideCalibrationControl(object sender, EventArgsProxy e)
        {
            // Only a completion raised by the calibration control closes the screen; other
            // publishers are ignored.
            if (sender is CompassCalibrationControl)
            {
                FadeOutCalibrationControl();
            }
        }
    }
}
