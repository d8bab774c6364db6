/*
 * Drives the compass indicator through simulated compass and position devices and checks the
 * rotation target, visibility and calibration state it ends up with. Show launches the app and, on
 * the UI thread, writes the EnableCompass resource, readies the devices and map, and attaches the
 * behavior. RotatedTo feeds headings and reads the animation's To value back. Each test ends with
 * Detach.
 */
using System.Device.Location;
using Microsoft.Devices.Sensors;
using Nokia.Maps.Services;
using Nokia.Maps.UIComponents;
using Xunit;

namespace Tests.Maps
{
    public class CompassTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own indicator and
        /// behavior.
        /// </summary>
        private readonly PositionIndicator indicator = new PositionIndicator();
        private readonly CompassIndicatorBehavior behavior = new CompassIndicatorBehavior();

        /// <summary>The map page shows the indicator with the behavior attached, the map tracking a ready position.</summary>
        private void Show(int enableCompass = 1, bool validPosition = true)
        {
            var app = Phone.Launch();
            Phone.Run(() =>
            {
                app.Resources["EnableCompass"] = enableCompass;
                // The reset comes after the resource is written, since CompassCapable is static
                // and could otherwise carry over between tests.
                behavior.ResetCompassCapability();
                CompassDevice.IsSupported = true;
                PositionDevice.SetStatus(GeoPositionStatus.Ready);
                PositionDevice.Report(validPosition ? new GeoCoordinate(60.17, 24.94) : GeoCoordinate.Unknown);
                MapService.Current.Map = new Map { IsTracking = true };
                behavior.Attach(indicator);
                indicator.RaiseLoaded();
                indicator.RaiseLoaded();
            });
        }

        /// <summary>
        /// Headings are reported from the test thread with accuracy 5, and only the To value after
        /// the last one is returned; it is null when no target was set.
        /// </summary>
        private double? RotatedTo(params double[] headings)
        {
            foreach (double heading in headings)
                CompassDevice.Report(heading, 5);
            return Phone.Run(() => indicator.RotateCompassAnimation.To);
        }

        [Fact]
        public void IndicatorTurnsWithSmoothedHeadings()
        {
            Show();
            // Here the target is the heading plus 45: 100 gives 145, the readings 105 to 125 leave
            // it at 145, and 130 moves it to 175.
            Assert.Equal(145, RotatedTo(100));
            Assert.Equal(145, RotatedTo(105, 110, 115, 120, 125));
            Assert.Equal(175, RotatedTo(130));
            Assert.True(Phone.Run(() => indicator.ShowCompassIndicator));
            Phone.Run(() => behavior.Detach());
        }

        [Fact]
        public void IndicatorShowsOnlyWhileTrackingAValidReadyPosition()
        {
            Show(validPosition: false);
            Assert.False(Phone.Run(() => indicator.ShowCompassIndicator));
            Phone.Run(() => behavior.Detach());

            Show();
            Assert.True(Phone.Run(() => indicator.ShowCompassIndicator));
            Phone.Run(() => MapService.Current.Map.IsTracking = false);
            PositionDevice.SetStatus(GeoPositionStatus.NoData);
            Assert.False(Phone.Run(() => indicator.ShowCompassIndicator));
            Phone.Run(() => behavior.Detach());
        }

        [Fact]
        public void CalibrationScreenClosesOnGoodAccuracy()
        {
            Show();
            RotatedTo(100);
            CompassDevice.RequestCalibration();
            Assert.True(behavior.IsCalibrating);
            // Accuracy 25 keeps the calibration screen open, and a later reading with accuracy 5
            // closes it.
            CompassDevice.Report(120, 25);
            Assert.True(behavior.IsCalibrating);
            CompassDevice.Report(120, 5);
            Assert.False(behavior.IsCalibrating);
            Phone.Run(() => behavior.Detach());
        }

        [Fact]
        public void CalibrationScreenClosesWhenTheControlCompletes()
        {
            Show();
            RotatedTo(100);
            CompassDevice.RequestCalibration();
            // A newly created control, not one taken from the behavior, still ends the
            // calibration.
            Phone.Run(() => new CompassCalibrationControl().Complete());
            Assert.False(behavior.IsCalibrating);
            Phone.Run(() => behavior.Detach());
        }

        [Fact]
        public void RotationGoesTheShorterWayRound()
        {
            Show();
            // 350 targets 395, starting from 360, and the following 1 targets 46.
            Assert.Equal(395, RotatedTo(350));
            Assert.Equal(360, Phone.Run(() => indicator.RotateCompassAnimation.From));
            Assert.Equal(46, RotatedTo(1));
            Phone.Run(() => behavior.Detach());
        }

        [Fact]
        public void SpikeOver80DegreesIsDroppedAndChangeOver10Restarts()
        {
            Show();
            Assert.Equal(145, RotatedTo(100));
            // 190 is 90 degrees off 100 and is dropped. 112 is 12 off and moves the target to 157.
            // 200 is dropped too, but 201 right after it is taken and gives 246.
            Assert.Equal(145, RotatedTo(190));
            Assert.Equal(157, RotatedTo(112));
            Assert.Equal(157, RotatedTo(200));
            Assert.Equal(246, RotatedTo(201));
            Phone.Run(() => behavior.Detach());
        }

        [Fact]
        public void EnableCompassResourceZeroDisablesTheCompass()
        {
            // With EnableCompass 0, a heading sets no target and the static CompassCapable reads
            // false.
            Show(enableCompass: 0);
            Assert.Null(RotatedTo(100));
            Assert.False(CompassIndicatorBehavior.CompassCapable);
            Phone.Run(() => behavior.Detach());
        }
    }
}
