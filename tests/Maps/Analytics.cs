/*
 * Helpers that drive the maps application through Phone and feed it analytics events in the way
 * its request sources would. Launch clears what the analytics session recorded, starts the app
 * with the chosen feedback setting, log level and startup mode, and navigates to OpenSoftwarePage.
 * The request helpers report a start and a completion for a query, and Search also signals
 * completion through Geocode. Logged then reads back the last recorded event of an activity.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Nokia.Maps;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Entities;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.Services.Events;
using Nokia.Maps.UIProcess;
using static Nokia.Maps.Services.AnalyticsService;

namespace Tests.Maps
{
    /// <summary>Launches the application with usage feedback as asked and reads what the analytics session got.</summary>
    public static class Analytics
    {
        public static App Launch(bool feedback = true, bool activate = false, int logLevel = 1)
        {
            // Cleared before launching so that Logged sees only events and lifecycle entries of
            // this launch.
            AnalyticsSession.Events.Clear();
            AnalyticsSession.Lifecycle.Clear();
            var launched = Phone.Launch(app =>
            {
                app.Resources["IAALogLevel"] = logLevel;
                Property.GetCurrent().SetSendFeedbackEnabled(feedback);
                if (activate)
                    Microsoft.Phone.Shell.PhoneApplicationService.Current.StartupMode = Microsoft.Phone.Shell.StartupMode.Activate;
            });
            Phone.Run(() => launched.RootFrame.Navigate(new Uri(OpenSoftwarePage.PageUrl, UriKind.Relative)));
            return launched;
        }

        public static void DeleteUserFile()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                if (store.FileExists("SavedUserInfo.json"))
                    store.DeleteFile("SavedUserInfo.json");
        }

        /// <summary>The parameters of the last event of the activity, or null.</summary>
        public static Dictionary<string, string> Logged(NACActivity activity)
        {
            // LastOrDefault takes the newest event whose Activity equals the enum's name, and the
            // null-conditional gives null when there is none.
            return AnalyticsSession.Events.LastOrDefault(e => e.Activity == activity.ToString())?.Parameters;
        }

        /// <summary>
        /// Pairs alternate keys and values: Parameters(a, 1, b, 2) gives {a: 1, b: 2}. An odd count
        /// throws at the last key, and a repeated key throws from Add.
        /// </summary>
        public static Dictionary<object, object> Parameters(params object[] keysAndValues)
        {
            var parameters = new Dictionary<object, object>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                parameters.Add(keysAndValues[i], keysAndValues[i + 1]);
            return parameters;
        }

        public static void Started(params object[] keysAndValues)
        {
            // Raises the request-started notification on Geocode.Current with a null sender and
            // the given parameters.
            Geocode.Current.OnRequestStarted(null, new AnalyticsEventArgs(Parameters(keysAndValues)));
        }

        /// <summary>A request of the kind through the source, started and completed with the result; returns its session id.</summary>
        public static Guid Request(ResultSource source, RequestKind kind, string query, object result, Exception error = null)
        {
            // The session request from BuildRequest is passed on even when it is null, as it is
            // for non-search kinds or with feedback off.
            Guid id = source.RequestStarted(kind, query, AnalyticsService.Current.BuildRequest(kind));
            source.RequestCompleted(id, kind, query, result, error);
            return id;
        }

        /// <summary>A search whose results are shown.</summary>
        public static SharedPlace[] Search(string query, params string[] placeIds)
        {
            // Rank is the position in the argument list, so Search("pier", "p1", "p2") gives p2
            // RelativeRank 1.
            var results = placeIds.Select((id, rank) => new SharedPlace { PlaceId = id, Name = id, RelativeRank = rank }).ToArray();
            Request(PlacesRequest.GetCurrent(), RequestKind.search, query, results);
            // This completion through Geocode is the step that lets the search event be logged.
            Geocode.Current.OnRequestCompleted(PlacesRequest.GetCurrent());
            return results;
        }

        /// <summary>A place page opened from a result list.</summary>
        public static void OpenPlace(SharedPlace place)
        {
            // Sets list context before opening the place, so the place events record Context
            // "list".
            Started(NACObjectKeys.Context, ActionContext.list);
            Request(PlacesRequest.GetCurrent(), RequestKind.Place, place.Name, place);
        }
    }
}
