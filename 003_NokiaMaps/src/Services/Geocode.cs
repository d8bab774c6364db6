using System;
using Nokia.Maps.Services.Events;

namespace Nokia.Maps.Services
{
    /// <summary>
    /// Tells listeners about the user's actions: commands executed, actions started and requests completed.
    /// </summary>
    public class Geocode
    {
        public Geocode() { Current = this; }

        public static Geocode Current { get; private set; }

        public event EventHandler<AnalyticsEventArgs> CommandExecuted;
        public event EventHandler<AnalyticsEventArgs> RequestStarted;
        public event EventHandler RequestCompleted;

        /// <summary>Called by a command as it executes; the command is the sender.</summary>
        public void OnCommandExecuted(object command, AnalyticsEventArgs e) { CommandExecuted?.Invoke(command, e); }

        public void OnRequestStarted(object sender, AnalyticsEventArgs e) { RequestStarted?.Invoke(sender, e); }

        /// <summary>Called when a request has completed and its results are shown.</summary>
        public void OnRequestCompleted(object sender) { RequestCompleted?.Invoke(sender, EventArgs.Empty); }
    }
}
