using System;
using System.Windows;

namespace Nokia.Maps.UIComponents.Helper
{
    public static class Helpers
    {
        /// <summary>
        /// Animation time per degree to turn, as CompassIndicatorBehavior's durationPerRotation.
        /// </summary>
        private const double MillisecondsPerDegree = 25;

        /// <summary>
        /// The value moved by whole turns to lie within 180 degrees of the reference, so that turning from one
        /// to the other goes the shorter way round: 350 against 10 gives -10, and 10 against 350 gives 370.
        /// </summary>
        public static double SmoothOutValue(double value, double reference)
        {
            while (value - reference > 180)
                value -= 360;
            while (reference - value > 180)
                value += 360;
            return value;
        }

        /// <summary>
        /// The time to turn from one angle to the other, at most maximumDuration milliseconds.
        /// </summary>
        public static Duration CalculateAnimationDuration(double to, double from, int maximumDuration)
        {
            return new Duration(TimeSpan.FromMilliseconds(Math.Min(Math.Abs(to - from) * MillisecondsPerDegree, maximumDuration)));
        }
    }
}
