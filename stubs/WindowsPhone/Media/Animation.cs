// Stand-in of the phone platform (System.Windows.Media, .Animation, System.Windows.Interactivity): a storyboard
// begins, runs its animations over their durations against the clock, reports its state and stops; a rotate
// transform reads the animated angle while its animation runs; a behavior attaches to an element and detaches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows
{
    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; private set; }
    }
}

namespace System.Windows.Media
{
    public class RotateTransform
    {
        private double angle;
        internal Animation.DoubleAnimation Animation { get; set; }

        /// <summary>The animated angle while an animation holds it, else the angle set.</summary>
        public double Angle
        {
            get { return Animation != null ? Animation.CurrentValue() : angle; }
            set { angle = value; }
        }
    }
}

namespace System.Windows.Media.Animation
{
    public enum ClockState
    {
        Active,
        Filling,
        Stopped
    }

    public class DoubleAnimation
    {
        internal DateTime Started;
        internal RotateTransform Target;

        public double? From { get; set; }
        public double? To { get; set; }
        public Duration Duration { get; set; }

        internal bool Running => DateTime.Now - Started < Duration.TimeSpan;

        internal double CurrentValue()
        {
            // With no From the stub starts at 0, and with no To it stays at From. The platform
            // instead takes the animated property's current value for whichever end is missing.
            double from = From ?? 0, to = To ?? from;
            double total = Duration.TimeSpan.TotalMilliseconds;
            // A zero Duration, which is also the default here, jumps straight to the end value.
            // The platform's default Duration is Automatic, which gives an animation one second.
            double progress = total <= 0 ? 1 : Math.Min(1, (DateTime.Now - Started).TotalMilliseconds / total);
            return from + (to - from) * progress;
        }
    }

    public class Storyboard
    {
        private bool begun;

        public List<DoubleAnimation> Children { get; } = new List<DoubleAnimation>();

        /// <summary>The animation changes the Angle of the transform.</summary>
        public static void SetTarget(DoubleAnimation animation, RotateTransform target)
        {
            animation.Target = target;
        }

        public void Begin()
        {
            begun = true;
            foreach (var animation in Children)
            {
                animation.Started = DateTime.Now;
                if (animation.Target != null)
                    animation.Target.Animation = animation;
            }
        }

        public void Stop()
        {
            begun = false;
            foreach (var animation in Children.Where(a => a.Target != null && a.Target.Animation == a))
                animation.Target.Animation = null;
        }

        public ClockState GetCurrentState()
        {
            if (!begun)
                return ClockState.Stopped;
            return Children.Any(a => a.Running) ? ClockState.Active : ClockState.Filling;
        }
    }
}

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : FrameworkElement
    {
        public T AssociatedObject { get; private set; }

        public void Attach(FrameworkElement element)
        {
            AssociatedObject = (T)element;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
