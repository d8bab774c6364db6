// Stand-in of the in-app analytics service's client: keeps what the application hands it (the enabled
// switch, sessions, activation, deactivation, closing, and each event while the switch is on) so that a
// run can read it back. Nothing is sent anywhere.
using System.Collections.Generic;
using Microsoft.Phone.Shell;

namespace Nokia.Maps.Services.Events
{
    public class AnalyticsSession
    {
        public class LoggedEvent
        {
            public string Page { get; set; }
            public string Activity { get; set; }
            public Dictionary<string, string> Parameters { get; set; }

            public override string ToString()
            {
                var parameters = new List<string>();
                foreach (var pair in Parameters)
                    parameters.Add(pair.Key + "=" + pair.Value);
                return Activity + " on " + Page + ": " + string.Join(", ", parameters);
            }
        }

        public AnalyticsSession(AnalyticsService.AnalyticsLogLevel logLevel)
        {
            LogLevel = logLevel;
            Lifecycle.Add("session started, level " + logLevel);
        }

        public static bool Enabled { get; private set; }

        /// <summary>Events logged while the switch was on.</summary>
        public static List<LoggedEvent> Events { get; } = new List<LoggedEvent>();

        /// <summary>Sessions, activations, deactivations and closings, in order.</summary>
        public static List<string> Lifecycle { get; } = new List<string>();

        public AnalyticsService.AnalyticsLogLevel LogLevel { get; private set; }

        public bool AnalyticsLoggingPossible
        {
            get { return true; }
        }

        public static void SetEnabled(bool enabled)
        {
            Enabled = enabled;
        }

        public static void Log(string page, string activity, Dictionary<string, string> parameters)
        {
            if (Enabled)
                Events.Add(new LoggedEvent { Page = page, Activity = activity, Parameters = parameters });
        }

        public static void ApplicationActivated(ActivatedEventArgs e)
        {
            Lifecycle.Add("activated" + (e.IsApplicationInstancePreserved ? ", instance preserved" : ""));
        }

        public static void ApplicationDeactivated(string page)
        {
            Lifecycle.Add("deactivated on " + page);
        }

        public static void ApplicationClosing(string page)
        {
            Lifecycle.Add("closing from " + page);
        }
    }
}
