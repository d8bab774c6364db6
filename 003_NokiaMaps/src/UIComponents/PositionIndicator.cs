using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Nokia.Maps.UIComponents
{
    /// <summary>
    /// The user's position on the map, with the compass arrow that the rotation storyboard turns.
    /// </summary>
    public class PositionIndicator : UserControl
    {
        public PositionIndicator()
        {
            PositionRotateTransform = new RotateTransform();
            RotateCompassAnimation = new DoubleAnimation();
            Storyboard.SetTarget(RotateCompassAnimation, PositionRotateTransform);
            RotateCompassPosition = new Storyboard();
            RotateCompassPosition.Children.Add(RotateCompassAnimation);
        }

        /// <summary>Whether the compass arrow is shown.</summary>
        public bool ShowCompassIndicator { get; set; }

        public RotateTransform PositionRotateTransform { get; private set; }
        public DoubleAnimation RotateCompassAnimation { get; private set; }
        public Storyboard RotateCompassPosition { get; private set; }
    }

    /// <summary>
    /// The screen that asks the user to calibrate the compass.
    /// </summary>
    public class CompassCalibrationControl : UserControl
    {
        /// <summary>Called when the user has finished calibrating.</summary>
        public void Complete()
        {
            Nokia.Maps.Services.Events.MapEvents.Current.Publish(this, new Nokia.Maps.Services.Events.EventArgsProxy(false));
        }
    }

    /// <summary>
    /// What a place search is made for.
    /// </summary>
    public enum ActionKind
    {
        None
    }
}
