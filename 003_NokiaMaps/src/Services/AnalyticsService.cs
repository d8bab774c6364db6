/*
 * Collects usage telemetry for the maps app and passes each event to AnalyticsSession.Log with a
 * page name, an activity name and a string-keyed parameter map. The class runs as a phone
 * application service: at start it reads a log level from resources and, while feedback sending is
 * enabled, subscribes to lifecycle, places, directions, geocode, address lookup and favorites
 * events. Request-start handlers stamp a RequestState with a session id, start time and request
 * id. Completion handlers match that session id, work out the outcome and wait time, and then log.
 * Two stacks driven by frame navigation track the place pages the user has opened, so that place
 * actions can be traced back to the result and request that produced the place. A per-user id is
 * kept in isolated storage and reused for up to 30 days.
 */
namespace Nokia.Maps.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Runtime.Serialization.Json;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Windows.Navigation;
    using Microsoft.Phone.Info;
    using Microsoft.Phone.Shell;
    using Nokia.Maps.Services.Entities;
    using Nokia.Maps.Services.Entities.Place;
    using Nokia.Maps.Services.Events;
    using Nokia.Maps.UIProcess;
    using Nokia.Maps.UIProcess.Commands;
    using Microsoft.Phone.Controls;
    using System.Windows.Threading;
    using System.Text.RegularExpressions;
    using System.ComponentModel;
    

    /// <summary>
    /// This class will collect data which will be offered to <see cref="AnalyticsSession"/> to send the appropriate events.
    /// </summary>
    public class AnalyticsService : IApplicationService
    {
        /// <summary>
        /// JSON file in isolated storage holding the UserInfo that GetUserId reads and WriteUserID
        /// overwrites.
        /// </summary>
        const string USERSAVEFILENAME = "SavedUserInfo.json";
        /// <summary>
        /// This key and the next four are AppSettings keys. SaveTelemetryAppSettings writes the
        /// startup duration, request counters and current page under them at deactivation, and
        /// GetTelemetryAppSettings reads them back on activation.
        /// </summary>
        const string REFERENCETIME = "StartupTime";
        const string CURRENTPAGENAME = "PageName";
        const string NEARBYLASTREQUESTINFO = "NearbyRequestInfo";
        const string PLACELASTREQUESTINFO = "PlaceRequestInfo";
        const string DIRECTIONSLASTREQUESTINFO = "DirectionsRequestInfo";
        const string SEARCHLASTREQUESTINFO = "SearchRequestInfo";
        /// <summary>
        /// Outgoing parameter name that FormatParametersForNACRequest uses for
        /// NACLogParameters.XNoSEClientRequestID instead of the enum name.
        /// </summary>
        const string XNOSEClientRequestID = "X-NoSE-Client-RequestID";
        /// <summary>
        /// Number of hex characters GenerateRandomUID produces, used for both user ids and request
        /// ids.
        /// </summary>
        const int USERID_LENGHT_ANONYMOUS = 16;
        /// <summary>
        /// A stored UserInfo is reused while fewer than this many days have passed since its
        /// Created time. At this age or older, GetUserId writes a new id.
        /// </summary>
        const int USERID_EXPIRES_AFTER_DAYS = 30;
        /// <summary>
        /// Matches a run of word characters followed by the xaml extension, for example
        /// "PlacePage.xaml" inside "/UIProcess/PlacePage.xaml?id=7". GetPageName then strips the
        /// extension.
        /// </summary>
        private readonly static Regex pageRegEx = new Regex(@"[\w]+.xaml", RegexOptions.Compiled);
        /// <summary>
        /// Format templates filled in the constructor. An anonymous user id ends with "i" after the
        /// 16 hex characters; a valid one does not.
        /// </summary>
        private readonly string USERID_ANONYMOUS;
        private readonly string USERID_VALID;
        /// <summary>
        /// Request id template: random hex, an underscore, then milliseconds since the Unix epoch,
        /// as filled by GetNACRequestID.
        /// </summary>
        private readonly string REQUEST_ID;
        /// <summary>
        /// Template for the id FormatFromPlace builds: request id, relative rank and source page,
        /// joined by colons.
        /// </summary>
        private readonly string UNIQUEID;
        private SessionRequest _sessionRequest = null;
        private bool _analyticsEnabled = false;
        /// <summary>
        /// Startup time in milliseconds, taken from the StartupTime action. It is persisted across
        /// deactivation and sent as a session parameter when the app closes.
        /// </summary>
        private long _appStartupDuration;
        /// <summary>
        /// Short name of the page being shown, such as "PlacePage". Every logged event uses it as
        /// its page, and lookups such as ActionCompleted compare against it.
        /// </summary>
        private string _currentPage;
        /// <summary>
        /// Holds a page name, not a generated id: OnAppNavigating sets it to the page that was
        /// showing when the last forward navigation began. FormatFromPlace and the place lookups
        /// use it as the source page.
        /// </summary>
        private string _currentRequestID;
        /// <summary>
        /// Root frame, captured lazily by GetMainFrame or SetMainPageVisit. Its Navigating and
        /// Navigated events keep the page fields and both stacks up to date.
        /// </summary>
        private PhoneApplicationFrame _mainFrame;
        private AnalyticsSession _nac;
        /// <summary>
        /// Level read from application resources by GetLogLevel. LogNACRequest compares it against
        /// each activity's level before logging.
        /// </summary>
        private AnalyticsLogLevel _nacLogLevel;
        /// <summary>
        /// Polls for the root frame after start until GetMainFrame reports it was captured.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Place from a SharePlace action that carried a Place key. It is kept until the next
        /// SharePlace action without one, which re-attaches it and clears this field.
        /// </summary>
        private SharedPlace _lastSharedPlace;
        /// <summary>
        /// Per-request-kind states. RequestState is a struct, so each helper works on a copy and
        /// its result must be assigned back to the field.
        /// </summary>
        private RequestState _searchRequestInfo;
        private RequestState _nearbyRequestInfo;
        private RequestState _suggestionRequestInfo;
        private RequestState _directionsRequestInfo;
        private RequestState _findMyRequestInfo;
        private RequestState _placeRequestInfo;
        private RequestState _exploreRequestInfo;
        private RequestState _uploadReview;
        private RequestState _uploadPhoto;
        /// <summary>
        /// One RequestState per PlacePage in the navigation history. An entry is pushed on forward
        /// navigation to PlacePage and popped on back navigation from it, and nearby requests
        /// replace the top entry.
        /// </summary>
        private readonly Stack<RequestState> _placeInfoStack = new Stack<RequestState>();
        /// <summary>
        /// Place wrappers whose top entry holds the PlaceDetails the user is acting on, together
        /// with the action context. SwitchPlacesOnPlaceWrapper pushes entries, back navigation from
        /// PlacePage pops one, and RevertBacktoMainPage clears the stack.
        /// </summary>
        private readonly Stack<RequestState> _placeWrapperStack = new Stack<RequestState>();
        private readonly Random random;
        /// <summary>
        /// Cached user id. The default struct has a null UserId, which GetUserId treats as not yet
        /// loaded.
        /// </summary>
        private UserInfo _cachedUserID;
        // NAC MAIN ATTRIBUTES /////////////////////////////////////////////////
        private static AnalyticsService _current;

        /// <summary>
        /// Only fills the id format templates. Event subscriptions and request state are set up
        /// later by StartService and the AnalyticsEnabled setter.
        /// </summary>
        public AnalyticsService()
        {
            random = new Random();
            USERID_ANONYMOUS = "uid{0}i";
            USERID_VALID = "uid{0}";
            REQUEST_ID = "rid{0}_{1}";
            UNIQUEID = "{0}:{1}:{2}";
        }

        // PUBLIC INTERFACE ////////////////////////////////////////////////////
        public static AnalyticsService Current
        {
            // Assigned in StartService, so it is null until the service has started.
            get { return _current; }
            private set { _current = value; }
        }

        /// <summary>
        /// Sets or returns a flag indicating wheter the sending of analytics is enabled.
        /// </summary>
        public bool AnalyticsEnabled
        {
            get
            {
                return _analyticsEnabled;
            }
            set
            {
                // Enabling subscribes the handlers and creates the session once. Disabling
                // unsubscribes them. Assigning the current value again does neither.
                if (value && !_analyticsEnabled)
                {
                    Register();
                    if (_nac == null)
                    {
                        // The session takes the log level that is current at this moment.
                        // OnActivated later replaces it with a new session.
                        _nac = new AnalyticsSession(_nacLogLevel);
                    }
                }
                else if (!value && _analyticsEnabled)
                {
                    UnRegister();
                }

                // If the session reports that logging is impossible, the flag keeps its old value,
                // and what Register or UnRegister did above is undone so the handlers match it.
                if(_nac != null && !_nac.AnalyticsLoggingPossible)
                {
                    if (value && !_analyticsEnabled)
                        UnRegister();
                    else if (!value && _analyticsEnabled)
                        Register();
                    return;
                }

                // Sending is switched on only when the flag is true and the level is not None. For
                // example, at level None, assigning true leaves _analyticsEnabled true but calls
                // SetEnabled(false).
                _analyticsEnabled = value;
                AnalyticsSession.SetEnabled(value && !(_nacLogLevel == AnalyticsLogLevel.None));
            }
        }

        /// <summary>
        /// Starts the service
        /// </summary>
        public void StartService(ApplicationServiceContext context)
        {
            // Published first, so that Current already returns this instance while the rest of the
            // start runs.
            AnalyticsService.Current = this;

            // The configured log level is read at every start, a launch as well as a reactivation.
            GetLogLevel();

            if (Property.GetCurrent() != null)
            {
                // Analytics starts on only when the running application is App and the settings
                // have feedback sending enabled.
                AnalyticsEnabled = Application.Current is App && Property.GetCurrent().IsSendFeedbackEnabled();
                // OnClosing leaves out the startup duration while this flag, copied from
                // FirstTimeUsagePage.ShowFTU, is true.
                _isAppLoaded = FirstTimeUsagePage.ShowFTU;
                // Later changes to the SendFeedback setting switch analytics through
                // OnUserSettingsChanged.
                Property.GetCurrent().PropertyChanged += OnUserSettingsChanged;
                if (AnalyticsEnabled)
                {
                    // Only this path resets the request states to empty ids and Rank -1. Other
                    // states keep struct defaults, where Rank is 0.
                    InitializeSessionLogging();
                }
            }
            // The root frame may not exist yet when the service starts, so a timer retries every
            // 50 ms.
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(50);
            _timer.Tick += this.StartTimerTick;
            _timer.Start();
        }

        void StartTimerTick(object sender, EventArgs e)
        {
            // GetMainFrame returns true only on the call that captures the frame and subscribes to
            // it, and that call stops the timer.
            if (GetMainFrame())
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// Stops the service
        /// </summary>
        public void StopService()
        {
            UnRegister();
        }

        /// <summary>
        /// Creates and returns a new requestInfo object
        /// </summary>
        /// <param name="requestKind">it will be used to determine the REQUEST ID</param>
        /// <param name="place">Used to find back from which place the call is being made. </param>
        /// <returns> Returns a requestInfo object </returns>
        public SessionRequest BuildRequest(RequestKind requestKind, PlaceDetails place = null)
        {
            // send this if the request kind is a search or a places query and the request is going to be made
            if (requestKind == RequestKind.nearby_search || requestKind == RequestKind.nearby
                || requestKind == RequestKind.search || requestKind == RequestKind.suggest)
            {
                // Returns null when settings are missing or feedback sending is off, and for any
                // other request kind.
                if (Property.GetCurrent() != null && Property.GetCurrent().IsSendFeedbackEnabled())
                {
                    // Captures the frame so _currentPage and _currentRequestID can be filled
                    // before FormatFromPlace reads them.
                    if (_mainFrame == null)
                        GetMainFrame();

                    //Create the request info object
                    _sessionRequest = new SessionRequest(GetUserId(), this.GetNACRequestID(), FormatFromPlace(requestKind, place));
                    return _sessionRequest;
                }
            }
            return null;
        }

        private bool GetMainFrame()
        {
            // Later calls return false even though the frame is known, because the subscriptions
            // have already been made.
            if (_mainFrame == null)
            {
                _mainFrame = Application.Current.GetRootFrame();
                if (_mainFrame != null)
                {
                    _mainFrame.Navigated += OnAppNavigated;
                    _mainFrame.Navigating += OnAppNavigating;
                    if (String.IsNullOrEmpty(_currentPage))
                    {
                        // Seeds the page name from the frame's current source when no navigation
                        // has been seen yet.
                        _currentPage = this.GetPageName(_mainFrame.CurrentSource.OriginalString);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Formats the Uniqueid value from place
        /// </summary>
        /// <param name="requestKind">Checks the request kind and send accordingly</param>
        /// <param name="place">Place object which will be called for the particular request</param>
        /// <returns>Returns a string with request ID: relative rank(if any): source page</returns>
        private string FormatFromPlace(RequestKind requestKind, PlaceDetails place)
        {
            // Both parts stay empty unless a branch finds a request id. An empty page makes the
            // method return an empty string.
            string page = string.Empty, relativeID = string.Empty;
            // A suggestion gets the suggestion request id plus the rank the user chose, which is
            // set in ActionStarted. Rank is -1 when no suggestion was picked.
            if (requestKind == RequestKind.suggest && _searchRequestInfo.Rank > -1)
            {
                // The suggestion request id is used as the first part, and the chosen rank becomes
                // the relative id.
                page = _suggestionRequestInfo.RequestId;
                relativeID = _searchRequestInfo.Rank.ToString();
            }
            else if (place != null && !String.IsNullOrEmpty(_currentRequestID))
            {
                // Looks the place up in the results of the page it was opened from, so the id is
                // the one stamped on that result list.
                PlaceDetails Result = GetOriginalPlaceResult(_currentRequestID, place);
                if (Result != null && !String.IsNullOrEmpty(Result.GetGeneratedRequestID()))
                {
                    page = Result.GetGeneratedRequestID();
                    // A rank of 3 gives "3". A rank of -1 leaves the relative id empty, giving
                    // something like "rid…::SearchPage".
                    relativeID = place.GetRelativeRank() > -1 ? place.GetRelativeRank().ToString() : string.Empty;
                }
            }
            else
            {
                switch (requestKind)
                {
                    case RequestKind.nearby:
                        // A nearby request without a place uses the request id of the last place
                        // request.
                        page = _placeRequestInfo.RequestId;
                        break;
                }

            }
            if (string.IsNullOrEmpty(page))
                return string.Empty;
            // For example, page "ridA1_99", rank "2" and source "SearchPage" give
            // "ridA1_99:2:SearchPage".
            return string.Format(CultureInfo.InvariantCulture, UNIQUEID, page, relativeID, _currentRequestID);
        }

        /// <summary>
        /// Entry point for every event. It checks the gates, fills the page, injects place data,
        /// converts the keys to strings and hands the result to AnalyticsSession.Log.
        /// </summary>
        private void LogNACRequest(NACActivity NACActivity, Dictionary<object, object> parameters)
        {
            // Events are logged only when analytics is on, a session exists, and the configured
            // level includes the activity's level: usage events are logged at UsageEvents,
            // KeyPerformanceIndicators and All, and never at None.
            if (AnalyticsEnabled && (_nacLogLevel >= GetRequestLogLevel(NACActivity)) && _nac != null)
            {
                // Fetches the frame when no page name is known yet, so the event carries the
                // current page.
                if (String.IsNullOrEmpty(_currentPage))
                {
                    GetMainFrame();
                }
                // The injections must run before formatting, because formatting drops every key
                // that is not a NACLogParameters value.
                parameters = PerformClassWiseParameterInjections(parameters);
                AnalyticsSession.Log(_currentPage, NACActivity.ToString(), FormatParametersForNACRequest(parameters));
            }
        }

        private Dictionary<object, object> PerformClassWiseParameterInjections(Dictionary<object, object> parameters)
        {
            object value = null;
            string actionContext = null;

            // Turns the context object into a string parameter. The "none" context is not re-added
            // and produces no "-favorite" suffix below.
            if (parameters.TryGetValue(NACObjectKeys.Context, out value))
            {
                actionContext = value.ToString();
                parameters.Remove(NACLogParameters.Context);
                if (actionContext == ActionContext.none.ToString())
                {
                    actionContext = null;
                }
                else
                {
                    parameters.Add(NACLogParameters.Context, actionContext);
                }
            }

            PlaceDetails place = null;
            // The place on top of the wrapper stack wins, unless SkipPlaceStackCheck is present.
            // Search, nearby search and suggest completions set that key so their events do not
            // pick up the place of an open place page.
            if (this._placeWrapperStack.Count > 0 && !parameters.ContainsKey(NACObjectKeys.SkipPlaceStackCheck))
            {
                place = this._placeWrapperStack.Peek().Data as PlaceDetails;
            }
            else if (parameters.TryGetValue(NACObjectKeys.Place, out value))
            {
                place = value as PlaceDetails;
            }
            else if (parameters.TryGetValue(NACObjectKeys.SearchResult, out value))
            {
                place = value as PlaceDetails;
            }

            if (place != null)
            {
                string requestId = place.GetGeneratedRequestID();

                // An explicit, non-empty request id already in the parameters takes precedence
                // over the one stamped on the place.
                if (parameters.TryGetValue(NACLogParameters.XNoSEClientRequestID, out value))
                {
                    string placeReqId = value as string;
                    requestId = string.IsNullOrEmpty(placeReqId) ? requestId : placeReqId;
                }

                if (!string.IsNullOrEmpty(requestId))
                {
                    // The place's own id is added only when no request id key exists yet.
                    if (!parameters.ContainsKey(NACLogParameters.XNoSEClientRequestID))
                    {
                        parameters.AddIfValidKey(NACLogParameters.XNoSEClientRequestID, place.GetGeneratedRequestID());
                    }

                    // Rank -1 means the place has no position in a result list, so no rank is
                    // sent.
                    if (place.GetRelativeRank() > -1)
                    {
                        parameters.AddIfValidKey(NACLogParameters.Rank, place.GetRelativeRank());
                    }
                }

                if (!String.IsNullOrEmpty(place.GetPlaceId()))
                {
                    parameters.AddIfValidKey(NACLogParameters.PlaceId, place.GetPlaceId());
                }

                // A favorite place with a real context gets a suffixed context, for example "map"
                // becomes "map-favorite".
                if (place.IsFavorite() && !String.IsNullOrEmpty(actionContext))
                {
                    string contextFormat = "{0}-favorite";
                    parameters.AddIfValidKey(NACLogParameters.Context, String.Format(contextFormat, actionContext));
                }
            }

            return parameters;
        }

        private Dictionary<string, string> FormatParametersForNACRequest(Dictionary<object, object> dictionary)
        {
            Dictionary<string, string> NACRequestDictionary = new Dictionary<string, string>();
            // The current page is added to the source map so it passes through the filter below
            // like any other parameter.
            dictionary.AddIfValidKey(NACLogParameters.CurrentPage, _currentPage);
            foreach (KeyValuePair<object, object> item in dictionary)
            {
                // Only keys of type NACLogParameters are sent. NACObjectKeys entries such as
                // Place, SearchResult or SkipPlaceStackCheck only steer the injections and are
                // dropped here.
                if (item.Key.GetType() == typeof(NACLogParameters))
                {
                    // A null value becomes an empty string, which is not sent.
                    string parameter = item.Value != null ? item.Value.ToString() : string.Empty;
                    // When Context is still "none" it is not sent; a null Context is empty and not
                    // sent either.
                    bool isEmptyContext = (NACLogParameters)item.Key == NACLogParameters.Context &&
                                          parameter == ActionContext.none.ToString();

                    // The request id goes out under the header-style name, only once and only when
                    // it is not empty.
                    if ((NACLogParameters)item.Key == NACLogParameters.XNoSEClientRequestID && !NACRequestDictionary.ContainsKey(XNOSEClientRequestID) && !string.IsNullOrEmpty(parameter))
                    {
                        NACRequestDictionary.Add(XNOSEClientRequestID, parameter);
                    }
                    else if (!isEmptyContext && !NACRequestDictionary.ContainsKey(item.Key.ToString()) && !string.IsNullOrEmpty(parameter))
                    {
                        // Every other parameter goes out under its enum name, such as "Rank" or
                        // "QueryOutcome", with its value converted by ToString.
                        NACRequestDictionary.Add(item.Key.ToString(), parameter);
                    }
                }
            }

            return NACRequestDictionary;
        }

        /// <summary>
        /// Picks the result list that matches the source page name and returns the entry equal to
        /// the given place, or null.
        /// </summary>
        private PlaceDetails GetOriginalPlaceResult(string sourcePage, PlaceDetails Place)
        {
            if (!string.IsNullOrEmpty(sourcePage) && Place != null)
            {
                PlaceDetails OriginalPlaceResult = null;
                switch (sourcePage)
                {
                    // On a place page, each stacked nearby state is checked from the top of the
                    // stack down, and the first match is used.
                    case "PlacePage":
                        foreach (RequestState request in _placeInfoStack.ToArray())
                        {
                            OriginalPlaceResult = GetOriginalPlaceResult(request, Place);
                            if (OriginalPlaceResult != null)
                                break;
                        }
                        break;
                    case "NearbyPage":
                        OriginalPlaceResult = GetOriginalPlaceResult(_nearbyRequestInfo, Place);
                        break;
                    case "SearchPage":
                    case "DirectionsPage":
                        OriginalPlaceResult = GetOriginalPlaceResult(_searchRequestInfo, Place);
                        break;
                    default:
                        // Any other page tries the search results first, then the nearby results.
                        OriginalPlaceResult = GetOriginalPlaceResult(_searchRequestInfo, Place) ?? GetOriginalPlaceResult(_nearbyRequestInfo, Place);
                        break;
                }
                return OriginalPlaceResult;
            }
            return null;
        }

        /// <summary>
        /// Linear scan of a request's Data when it holds a PlaceDetails array. CompareTo returning
        /// 0 counts as a match, and the stored result is returned because it carries the generated
        /// request id.
        /// </summary>
        private PlaceDetails GetOriginalPlaceResult(RequestState request, PlaceDetails Place)
        {
            if (Place != null)
            {
                if (request.Data != null)
                {
                    PlaceDetails[] placeResults = request.Data as PlaceDetails[];
                    if (placeResults != null)
                    {
                        for (int i = 0; i < placeResults.Length; i++)
                        {
                            if (Place.CompareTo(placeResults[i]) == 0)
                            {
                                return placeResults[i];
                            }
                        }

                    }
                }
            }
            return null;
        }

        private AnalyticsLogLevel GetRequestLogLevel(NACActivity NACActivity)
        {
            // Activity None needs level None. Every other activity needs UsageEvents, so the
            // configured level must be UsageEvents or higher for it to be logged.
            AnalyticsLogLevel result = AnalyticsLogLevel.None;

            switch (NACActivity)
            {
                case NACActivity.None:
                    result = AnalyticsLogLevel.None;
                    break;
                default:
                    result = AnalyticsLogLevel.UsageEvents;
                    break;
            }

            return result;
        }

        private void GetLogLevel()
        {
            // The resource must hold a boxed int; the unboxing cast requires that exact type.
            int loglevel = (int)Application.Current.Resources["IAALogLevel"];
            switch (loglevel)
            {
                case 0://NONE
                    _nacLogLevel = AnalyticsLogLevel.None;
                    break;
                case 1://USAGE
                    _nacLogLevel = AnalyticsLogLevel.UsageEvents;
                    break;
                case 2://KPI
                    _nacLogLevel = AnalyticsLogLevel.KeyPerformanceIndicators;
                    break;
                case 3://ALL
                    _nacLogLevel = AnalyticsLogLevel.All;
                    break;
                // Numbers outside 0–3 fall back to None, which turns sending off in the
                // AnalyticsEnabled setter.
                default:
                    _nacLogLevel = AnalyticsLogLevel.None;
                    break;
            }
        }

        private string GetPageName(string path)
        {
            // For "/UIProcess/PlacePage.xaml?id=7" this returns "PlacePage". A path with no match
            // returns an empty string.
            if (pageRegEx.IsMatch(path))
            {
                Match m = pageRegEx.Match(path);
                return m.Value.Replace(".xaml", string.Empty);
            }
            return string.Empty;
        }

        private void OnActivated(object sender, ActivatedEventArgs e)
        {
            // Restores the counters and page saved at deactivation before the new session is
            // created, so the per-session totals continue after reactivation.
            GetTelemetryAppSettings();
            AnalyticsSession.ApplicationActivated(e);
            _nac = new AnalyticsSession(_nacLogLevel);
        }

        private void OnClosing(object sender, ClosingEventArgs e)
        {
            // The page that was showing when the last forward navigation began becomes the page
            // under which the closing event is logged.
            _currentPage = _currentRequestID;
            Dictionary<object, object> nacSessionParameters = new Dictionary<object, object>();

            nacSessionParameters.Add(NACLogParameters.SearchesPerSession, _searchRequestInfo.Count);
            nacSessionParameters.Add(NACLogParameters.NearbyQueriesPerSession, _nearbyRequestInfo.Count);
            nacSessionParameters.Add(NACLogParameters.DirectionsQueriesPerSession, _directionsRequestInfo.Count);
            // Peak memory is converted from bytes to whole megabytes by integer division; for
            // example, 157286400 gives 150.
            nacSessionParameters.Add(NACLogParameters.MemoryConsumptionPeak, DeviceStatus.ApplicationPeakMemoryUsage / 1024 / 1024);

            if (Map.Current != null)
            {
                nacSessionParameters.Add(NACLogParameters.MapType, Map.Current.Map.Theme.Path);

                // A startup duration is sent only when one was recorded and _isAppLoaded is false.
                if (_appStartupDuration > 0 && !_isAppLoaded)
                {
                    nacSessionParameters.Add(NACLogParameters.AppStartupDuration, _appStartupDuration);
                }
            }

            if (Favorites.GetCurrent() != null && Favorites.GetCurrent().IsLoaded())
            {
                IList<PlaceDetails> allFavorites = Favorites.GetCurrent().GetFavorites();
                // A null favorites list is counted as 0.
                nacSessionParameters.Add(NACLogParameters.FavoriteCount, allFavorites == null ? 0 : allFavorites.Count);
            }

            // Goes through the normal gates, so nothing is logged when analytics is off or the
            // level excludes usage events.
            LogNACRequest(NACActivity.AdditionalSessionParameters, nacSessionParameters);

            AnalyticsSession.ApplicationClosing(_currentRequestID);
        }

        private void OnDeactivated(object sender, DeactivatedEventArgs e)
        {
            // Counters and page are saved first so OnActivated can restore them if the app comes
            // back.
            SaveTelemetryAppSettings();
            AnalyticsSession.ApplicationDeactivated(_currentPage);
        }

        private void SaveTelemetryAppSettings()
        {
            AppSettings.Save(REFERENCETIME, _appStartupDuration);
            AppSettings.Save(NEARBYLASTREQUESTINFO, _nearbyRequestInfo.Count);
            AppSettings.Save(PLACELASTREQUESTINFO, _placeRequestInfo.Count);
            AppSettings.Save(DIRECTIONSLASTREQUESTINFO, _directionsRequestInfo.Count);
            AppSettings.Save(SEARCHLASTREQUESTINFO, _searchRequestInfo.Count);
            AppSettings.Save(CURRENTPAGENAME, _currentPage);
        }

        private void GetTelemetryAppSettings()
        {
            _appStartupDuration = AppSettings.Get<long>(REFERENCETIME, 0L);
            _nearbyRequestInfo.Count = AppSettings.Get<int>(NEARBYLASTREQUESTINFO, 0);
            _placeRequestInfo.Count = AppSettings.Get<int>(PLACELASTREQUESTINFO, 0);
            _directionsRequestInfo.Count = AppSettings.Get<int>(DIRECTIONSLASTREQUESTINFO, 0);
            _searchRequestInfo.Count = AppSettings.Get<int>(SEARCHLASTREQUESTINFO, 0);
            _currentPage = AppSettings.Get<string>(CURRENTPAGENAME, string.Empty);

        }

        /// <summary>
        /// Subscribes every handler whose source object exists at this moment. A source created
        /// later is not picked up until the next enable.
        /// </summary>
        private void Register()
        {
            if (PhoneApplicationService.Current != null)
            {
                PhoneApplicationService.Current.Activated += this.OnActivated;
                PhoneApplicationService.Current.Deactivated += this.OnDeactivated;
                PhoneApplicationService.Current.Closing += this.OnClosing;
            }

            if (PlacesRequest.GetCurrent() != null)
            {
                // Place responses end in CalculateResponseDuration and starts in OnRequestStarted.
                PlacesRequest.GetCurrent().AddCommandCompletedListener(new CommandCompletedListener(this.CalculateResponseDuration));
                PlacesRequest.GetCurrent().AddRequestStartedHandler(new EventHandler<ResponseEventArgs>(this.OnRequestStarted));
            }

            if (DirectionsSourceHost.GetCurrent() != null)
            {
                // Directions starts are recorded only after a RouteTo action has set
                // _isDirections.
                DirectionsSourceHost.GetCurrent().AddCommandCompletedListener(new CommandCompletedListener(this.OnDirectionsCompleted));
                DirectionsSourceHost.GetCurrent().AddRequestStartedHandler(new EventHandler<ResponseEventArgs>(this.OnDirectionsStarted));
            }

            if (Geocode.Current != null)
            {
                // Geocode is the channel UI commands use to report actions: CommandExecuted
                // carries command-specific events, and RequestStarted carries general actions.
                Geocode.Current.CommandExecuted += new EventHandler<AnalyticsEventArgs>(this.CallFeatureSelected);
                Geocode.Current.RequestStarted += new EventHandler<AnalyticsEventArgs>(this.ActionStarted);
            }

            if (AddressLookup.GetCurrent() != null)
            {
                AddressLookup.GetCurrent().AddRequestStartedHandler(new EventHandler<ResponseEventArgs>(this.OnAddressLookupStarted));
                AddressLookup.GetCurrent().AddCommandCompletedListener(new CommandCompletedListener(this.ActionCompleted));
            }

            if (Favorites.GetCurrent() != null)
            {
                // Each favorite added is logged as FavoriteAdded.
                Favorites.GetCurrent().AddPlaceAddedHandler(new PlaceAddedHandler(this.AddPlaceToFavorites));
            }
        }

        /// <summary>
        /// Mirrors Register. New delegates for the same target and method compare equal, so
        /// standard event removal matches the ones added there.
        /// </summary>
        private void UnRegister()
        {
            if (PhoneApplicationService.Current != null)
            {
                PhoneApplicationService.Current.Activated -= this.OnActivated;
                PhoneApplicationService.Current.Deactivated -= this.OnDeactivated;
                PhoneApplicationService.Current.Closing -= this.OnClosing;
            }

            if (PlacesRequest.GetCurrent() != null)
            {
                PlacesRequest.GetCurrent().RemoveCommandCompletedListener(new CommandCompletedListener(this.CalculateResponseDuration));
                PlacesRequest.GetCurrent().RemoveRequestStartedHandler(new EventHandler<ResponseEventArgs>(this.OnRequestStarted));
            }

            if (DirectionsSourceHost.GetCurrent() != null)
            {
                DirectionsSourceHost.GetCurrent().RemoveCommandCompletedListener(new CommandCompletedListener(this.OnDirectionsCompleted));
                DirectionsSourceHost.GetCurrent().RemoveRequestStartedHandler(new EventHandler<ResponseEventArgs>(this.OnDirectionsStarted));
            }

            if (Geocode.Current != null)
            {
                Geocode.Current.CommandExecuted -= new EventHandler<AnalyticsEventArgs>(this.CallFeatureSelected);
                Geocode.Current.RequestStarted -= new EventHandler<AnalyticsEventArgs>(this.ActionStarted);
            }

            if (AddressLookup.GetCurrent() != null)
            {
                AddressLookup.GetCurrent().RemoveRequestStartedHandler(new EventHandler<ResponseEventArgs>(this.OnAddressLookupStarted));
                AddressLookup.GetCurrent().RemoveCommandCompletedListener(new CommandCompletedListener(this.ActionCompleted));
            }

            if (Favorites.GetCurrent() != null)
            {
                Favorites.GetCurrent().RemovePlaceAddedHandler(new PlaceAddedHandler(this.AddPlaceToFavorites));
            }
        }

        private void OnAppNavigated(object sender, NavigationEventArgs e)
        {
            // Updates the page name after every navigation, including back navigation.
            _currentPage = GetPageName(e.Uri.OriginalString);
        }

        private void OnAppNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Queued on the dispatcher so the frame gets captured later if it was not yet known.
            Deployment.Current.Dispatcher.BeginInvoke(SetMainPageVisit);

            if (_mainFrame != null && _mainFrame.CurrentSource != null)
            {
                string pageSource = GetPageName(_mainFrame.CurrentSource.OriginalString);
                string eventPage = GetPageName(e.Uri.OriginalString);
                // On a forward navigation the page being left becomes the source page for later
                // lookups. Opening PlacePage adds a fresh state for any nearby request made from
                // it.
                if (e.NavigationMode == NavigationMode.New)
                {
                    _currentRequestID = pageSource;
                    if (eventPage == "PlacePage")
                    {
                        _placeInfoStack.Push(new RequestState());
                    }
                }
                else if (pageSource == "PlacePage" && e.NavigationMode == NavigationMode.Back)
                {
                    if (_placeWrapperStack.Count > 0)
                        _placeWrapperStack.Pop();
                    if (_placeInfoStack.Count > 0)
                    {
                        _placeInfoStack.Pop();
                    }
                }
                else if (pageSource == GetPageName("/Nokia.Maps;component/UIProcess/DirectionsPage.xaml") && eventPage == GetPageName("/Nokia.Maps;component/UIProcess/Main.xaml") && e.NavigationMode == NavigationMode.Back)
                {
                   RevertBacktoMainPage();
                }
            }
        }

        /// <summary>
        /// Handles general actions reported through Geocode.RequestStarted. An Activity key selects
        /// special handling; without one, a Context key records parameters for the next place and
        /// address lookups.
        /// </summary>
        private void ActionStarted(object sender, AnalyticsEventArgs e)
        {
            if (e.CustomParameters == null)
            {
                return;
            }
            object item;
            // Common Parameters

            if (e.CustomParameters.TryGetValue(NACObjectKeys.Activity, out item))
            {
                if (item.GetType() == typeof(NACActivity))
                {
                    NACActivity NACActivity = (NACActivity)item;
                    bool logRequest = true;

                    // Removed so the remaining entries can be passed on as the event's parameters.
                    e.CustomParameters.Remove(NACObjectKeys.Activity);

                    // The startup time is only stored here. OnClosing sends it as a session
                    // parameter.
                    if (NACActivity == NACActivity.StartupTime)
                    {
                        logRequest = false;
                        object value;
                        if (e.CustomParameters.TryGetValue(NACLogParameters.AppStartupDuration, out value))
                        {
                            this._appStartupDuration = (long)value;
                        }
                    }
                    else if (NACActivity == NACActivity.Suggestion)
                    {
                        // Rank is reset first, so a suggestion that is not in the last list stays
                        // -1. With suggestions {"cafe","car"} and the chosen text "car", Rank
                        // becomes 1, and the next search completion sends it.
                        logRequest = false;
                        _searchRequestInfo.Rank = -1;
                        if (_suggestionRequestInfo.Data is string[])
                        {
                            if (e.CustomParameters.TryGetValue(NACObjectKeys.Context, out item))
                            {
                                string suggestionText = item as string;
                                if (!string.IsNullOrEmpty(suggestionText))
                                {
                                    List<string> suggestions = new List<string>(_suggestionRequestInfo.Data as string[]);
                                    _searchRequestInfo.Rank = suggestions.IndexOf(suggestionText);
                                }
                            }
                        }
                    }
                    else if (NACActivity == NACActivity.HistoryCleared)
                    {
                        // Clearing history replaces the stored user id with a new, non-anonymous
                        // one.
                        logRequest = false;
                        this.ResetAnalyticsSession();
                    }
                    else if (NACActivity == NACActivity.SharePlace)
                    {
                        // Sharing is logged only when a Media key is present. A call that carries
                        // a Place only remembers it. A later call without a Place re-attaches the
                        // remembered place with the current request id and context, then forgets
                        // it.
                        item = null;
                        logRequest = e.CustomParameters.ContainsKey(NACLogParameters.Media);
                        if (e.CustomParameters.TryGetValue(NACObjectKeys.Place, out item))
                        {
                            _lastSharedPlace = item as SharedPlace;
                        }
                        else if (_lastSharedPlace != null)
                        {
                            e.CustomParameters.AddIfValidKey(NACObjectKeys.Place, _lastSharedPlace);
                            e.CustomParameters.AddIfValidKey(NACLogParameters.XNoSEClientRequestID, this.GetPlaceRequestID());
                            e.CustomParameters.AddIfValidKey(NACLogParameters.Context, this.GetPlaceActionContext());
                            _lastSharedPlace = null;
                        }
                    }
                    else if (NACActivity == NACActivity.UploadReview || NACActivity == NACActivity.UploadPhoto)
                    {
                        // Uploads are not logged now. Their parameters are parked in the upload
                        // state's Data and logged by CalculateResponseDuration when the upload
                        // completes; SetNACRequestInfo leaves Data untouched, so the parked map
                        // survives the request start.
                        logRequest = false;
                        if (e.CustomParameters.TryGetValue(NACObjectKeys.Place, out item))
                        {
                            e.CustomParameters.AddIfValidKey(NACLogParameters.XNoSEClientRequestID, this.GetPlaceRequestID());
                            e.CustomParameters.AddIfValidKey(NACLogParameters.Context, this.GetPlaceActionContext());
                        }
                        if (NACActivity == NACActivity.UploadReview)
                        {
                            _uploadReview.Data = e.CustomParameters;
                        }
                        else
                        {
                            _uploadPhoto.Data = e.CustomParameters;
                        }
                    }
                    if (logRequest)
                    {
                        this.LogNACRequest(NACActivity, e.CustomParameters);
                    }
                }
            }
            else
                if (e.CustomParameters.TryGetValue(NACObjectKeys.Context, out item))
                {
                    // The same parameter map is shared by the next place completion and the next
                    // address lookup completion.
                    _placeRequestInfo.Data = e.CustomParameters;
                    _findMyRequestInfo.Data = e.CustomParameters;
                }

        }

        /// <summary>
        /// Handles command events. The sender's concrete type selects the activity, and commands
        /// about a place get the top wrapper's request id and context added.
        /// </summary>
        private void CallFeatureSelected(object sender, AnalyticsEventArgs e)
        {
            Type senderType = sender.GetType();
            NACActivity NACActivity = NACActivity.None;
            bool performDefaultPlaceParameterActions = false;

            if (senderType == typeof(Call))
            {
                NACActivity = NACActivity.CallPlace;
                performDefaultPlaceParameterActions = true;
            }
            else if (senderType == typeof(ShareViaWebsite))
            {
                NACActivity = NACActivity.VisitPlaceWebsite;
                performDefaultPlaceParameterActions = true;
            }
            else if (senderType == typeof(ShareViaMail))
            {
                NACActivity = NACActivity.ComposeEmailToPlace;
                performDefaultPlaceParameterActions = true;
            }
            else if (senderType == typeof(PinUnpinTile))
            {
                NACActivity = NACActivity.PinToStart;
                performDefaultPlaceParameterActions = true;
            }
            else if (senderType == typeof(RouteTo))
            {
                // RouteTo logs nothing here. It marks the next directions start to be tracked and
                // keeps the parameters for the DirectionsQuery event logged on completion.
                NACActivity = NACActivity.None;
                performDefaultPlaceParameterActions = true;
                object value;
                if (e.CustomParameters != null && e.CustomParameters.TryGetValue(NACObjectKeys.Context, out value))
                {
                    string actionContext = value.ToString();
                    // Routing from a list or map entry first moves that place onto the wrapper
                    // stack, so it becomes the place the directions event refers to.
                    if (actionContext == ActionContext.list.ToString() || actionContext == ActionContext.map.ToString())
                    {
                        SwitchPlacesOnPlaceWrapper(e.CustomParameters);
                    }
                }

                _isDirections = true;
                _directionsRequestInfo.Data = e.CustomParameters;
            }
            else if (senderType == typeof(NextHop))
            {
                SwitchPlacesOnPlaceWrapper(e.CustomParameters);
            }
            else if (senderType == typeof(RerouteToNearby))
            {
                object value;
                // When nearby results are shown on the search page, the top nearby state becomes
                // the search state, and then both stacks are cleared.
                if (e.CustomParameters != null && e.CustomParameters.TryGetValue(NACObjectKeys.ShowNearbyOnSearchPage, out value)
                    && (bool)value)
                {
                    if (_placeInfoStack.Count > 0)
                    {
                        _searchRequestInfo = _placeInfoStack.Pop();
                    }
                    this.RevertBacktoMainPage();
                }
            }

            if (performDefaultPlaceParameterActions)
            {
                // These values come from the top of the wrapper stack, so they describe the place
                // the user is acting on; both are empty when the stack is empty.
                e.CustomParameters.AddIfValidKey(NACLogParameters.XNoSEClientRequestID, this.GetPlaceRequestID());
                e.CustomParameters.AddIfValidKey(NACLogParameters.Context, this.GetPlaceActionContext());
            }

            if (NACActivity != NACActivity.None)
            {
                this.LogNACRequest(NACActivity, e.CustomParameters);
            }
        }

        /// <summary>
        /// Puts the given place on top of the wrapper stack. When it equals the current top, that
        /// entry is reused, so the stack keeps its size; otherwise a new entry is pushed, so the
        /// stack grows by one.
        /// </summary>
        private void SwitchPlacesOnPlaceWrapper(Dictionary<object, object> NACParameters = null, PlaceDetails Result = null)
        {
            object value;

            // Without an explicit place, the Place key is tried first and then SearchResult.
            if (Result == null && NACParameters != null)
            {
                if (NACParameters.TryGetValue(NACObjectKeys.Place, out value)
                    || NACParameters.TryGetValue(NACObjectKeys.SearchResult, out value))
                {
                    Result = value as PlaceDetails;
                }
            }

            RequestState currentPlaceInRequestInfo;
            PlaceDetails peekPlace = _placeWrapperStack.Count > 0 ? _placeWrapperStack.Peek().Data as PlaceDetails : null;

            if (peekPlace != null && peekPlace.CompareTo(Result) == 0)
            {
                // The top entry is reused. The place chosen is the first candidate that carries a
                // generated request id, so later events can trace it back.
                currentPlaceInRequestInfo = _placeWrapperStack.Pop();
                PlaceDetails placeToBeUsed = null;
                if (peekPlace != null && !String.IsNullOrEmpty(peekPlace.GetGeneratedRequestID()))
                {
                    placeToBeUsed = peekPlace;
                }
                else if (currentPlaceInRequestInfo.Data != null && currentPlaceInRequestInfo.Data is PlaceDetails && !String.IsNullOrEmpty((currentPlaceInRequestInfo.Data as PlaceDetails).GetGeneratedRequestID()))
                {
                    placeToBeUsed = currentPlaceInRequestInfo.Data as PlaceDetails;
                }
                else if (Result != null && !String.IsNullOrEmpty(Result.GetGeneratedRequestID()))
                {
                    placeToBeUsed = Result;
                }

                if (placeToBeUsed != null)
                {
                    if (NACParameters == null)
                    {
                        NACParameters = new Dictionary<object, object>();
                    }
                    // The place is moved from the Place key to the SearchResult key, so the
                    // request-id-bearing object is what the injections see.
                    NACParameters.Remove(NACObjectKeys.Place);
                    NACParameters.AddIfValidKey(NACObjectKeys.SearchResult, placeToBeUsed);
                }
            }
            else
            {
                // A different place gets its own wrapper with no context until one is supplied
                // below.
                currentPlaceInRequestInfo = new RequestState();
                currentPlaceInRequestInfo.Data = Result;
            }

            if (NACParameters != null)
            {
                // The parameters become the place state's Data. CalculateResponseDuration copies
                // them into the next place event.
                _placeRequestInfo.Data = NACParameters;
                if (NACParameters.TryGetValue(NACObjectKeys.Context, out value))
                {
                    currentPlaceInRequestInfo.Context = value.ToString();
                }
            }

            _placeWrapperStack.Push(currentPlaceInRequestInfo);
        }

        private void OnUserSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the SendFeedback setting affects analytics; other property changes are ignored.
            if (e.PropertyName == "Settings.SendFeedback")
            {
                AnalyticsEnabled = Property.GetCurrent().IsSendFeedbackEnabled();
            }
        }

        private void OnDirectionsStarted(object sender, ResponseEventArgs e)
        {
            // Tracks only the first directions start after a RouteTo action, and clears the flag
            // so later directions requests are not counted.
            if (_isDirections)
            {
                _isDirections = false;
                _directionsRequestInfo = SetNACRequestInfo(_directionsRequestInfo, e);
            }
        }

        private void OnDirectionsCompleted(object sender, ResponseEventArgs e)
        {
            // Logs only when the completion belongs to the tracked request. The parked parameters
            // are then cleared so they are not reused.
            if (_directionsRequestInfo.SessionId == e.GetSessionId())
            {
                Dictionary<object, object> nacParameters = _directionsRequestInfo.Data as Dictionary<object, object>;
                SetMethodOutcome(_directionsRequestInfo, NACActivity.DirectionsQuery, nacParameters, e, DateTime.Now, false);
                _directionsRequestInfo.Data = null;
            }
        }

        private void OnAddressLookupStarted(object sender, ResponseEventArgs e)
        {
            // Every address lookup start is recorded. ActionCompleted logs it only while a place
            // page is shown.
            _findMyRequestInfo = SetNACRequestInfo(_findMyRequestInfo, e);
        }

        /// <summary>
        /// Stores a response's results on a state without changing its timing. Each PlaceDetails in
        /// an array is stamped with the request id; otherwise a single SharedPlace is stored, and
        /// any other result leaves Data null.
        /// </summary>
        private RequestState SetPlaceNACRequestInfo(RequestState NACRequestInfo, ResponseEventArgs appRequest)
        {
            PlaceDetails[] placeArray = appRequest.GetResultArgument() as PlaceDetails[];
            NACRequestInfo.Data = null;
            // Stamping needs a non-null request id. SetNACRequestInfo always sets one, but a fresh
            // RequestState() pushed for PlacePage has null until a request has started.
            if (placeArray != null && NACRequestInfo.RequestId != null)
            {
                for (int i = 0; i < placeArray.Length; i++)
                {
                    placeArray[i].SetGeneratedRequestID(NACRequestInfo.RequestId);
                }
                NACRequestInfo.Data = placeArray;
            }
            else
            {
                SharedPlace place = appRequest.GetResultArgument() as SharedPlace;
                if (place != null)
                {
                    NACRequestInfo.Data = place;
                }
            }
            return NACRequestInfo;
        }

        /// <summary>
        /// Records a request start on a copy of the state and returns it. Count grows by one, for
        /// example 2 becomes 3; the session id and start time are set; the request id comes from a
        /// SessionRequest result argument, or is empty.
        /// </summary>
        private RequestState SetNACRequestInfo(RequestState NACRequestInfo, ResponseEventArgs appRequest)
        {
            NACRequestInfo.Count = NACRequestInfo.Count + 1;
            NACRequestInfo.SessionId = appRequest.GetSessionId();
            NACRequestInfo.StartTime = DateTime.Now;

            SessionRequest requestInfo = appRequest.GetResultArgument() as SessionRequest;
            NACRequestInfo.RequestId = requestInfo == null ? string.Empty : requestInfo.GetRequestId();

            return NACRequestInfo;
        }

        /// <summary>
        /// Context of the place on top of the wrapper stack, or empty when no place is open.
        /// </summary>
        private string GetPlaceActionContext()
        {
            if (_placeWrapperStack.Count > 0)
            {
                return _placeWrapperStack.Peek().Context;
            }
            return string.Empty;
        }

        private string GetPlaceRequestID()
        {
            // Prefers the id stamped on the top place. Without one, it searches the result lists
            // of the pages in the back stack.
            if (_placeWrapperStack.Count > 0)
            {
                RequestState placeWrapper = _placeWrapperStack.Peek();
                PlaceDetails place = placeWrapper.Data as PlaceDetails;
                if (place != null)
                {
                    if (!String.IsNullOrEmpty(place.GetGeneratedRequestID()))
                    {
                        return place.GetGeneratedRequestID();
                    }
                    else
                    {
                        return GetOriginalPlaceRequestID(place);
                    }
                }
            }
            return string.Empty;
        }

        private string GetOriginalPlaceRequestID(PlaceDetails place)
        {
            // Walks back stack entries from index 0 up to, but not including, the last entry, and
            // stops at the first page whose result list holds the place with a non-empty id.
            if (_mainFrame != null && _mainFrame.BackStack != null)
            {
                Stack<JournalEntry> navigatedPages = _mainFrame.BackStack as Stack<JournalEntry>;
                if (navigatedPages != null)
                {
                    JournalEntry[] navigatedPagesArray = navigatedPages.ToArray();
                    if (navigatedPagesArray != null)
                    {
                        string requestID = string.Empty;
                        int index = 0;
                        while (index < navigatedPagesArray.Length - 1 && string.IsNullOrEmpty(requestID))
                        {
                            JournalEntry entry = navigatedPagesArray[index++];
                            string sourcePage = (entry != null && entry.Source != null) ? GetPageName(entry.Source.OriginalString) : string.Empty;
                            PlaceDetails result = GetOriginalPlaceResult(sourcePage, place);
                            if (result != null)
                            {
                                requestID = result.GetGeneratedRequestID();
                            }
                        }
                        return requestID;
                    }
                }
            }
            return string.Empty;
        }

        private void AddPlaceToFavorites(object sender, PlaceEventArgs e)
        {
            // A null argument or a place that is not a SharedPlace logs nothing.
            if (e == null)
            {
                return;
            }

            SharedPlace favoritePlace = e.GetPlace() as SharedPlace;

            if (favoritePlace != null)
            {
                Dictionary<object, object> NACParameters = new Dictionary<object, object>();
                NACParameters.Add(NACObjectKeys.Place, favoritePlace);
                NACParameters.Add(NACLogParameters.XNoSEClientRequestID, this.GetPlaceRequestID());
                NACParameters.Add(NACLogParameters.Context, this.GetPlaceActionContext());
                this.LogNACRequest(NACActivity.FavoriteAdded, NACParameters);
            }
        }

        private void ActionCompleted(object sender, ResponseEventArgs e)
        {
            // Address results count as a place page visit only while PlacePage is shown. The
            // parameters stored by the last general action are reused, with Type set to "Address".
            if (_currentPage == "PlacePage")
            {
                Dictionary<object, object> nacParameters = _findMyRequestInfo.Data as Dictionary<object, object> ?? new Dictionary<object, object>();
                nacParameters.AddIfValidKey(NACLogParameters.Type, "Address");
                SetMethodOutcome(_findMyRequestInfo, NACActivity.PlaceDetailPageAccessed, nacParameters, e, DateTime.Now, false);
            }
        }

        /// <summary>
        /// Records the start of each places request in the state for its kind. Other kinds are
        /// ignored.
        /// </summary>
        private void OnRequestStarted(object sender, ResponseEventArgs e)
        {
            switch (e.GetRequestKind())
            {
                case RequestKind.upload_photo:
                    _uploadPhoto = SetNACRequestInfo(_uploadPhoto, e);
                    break;
                case RequestKind.upload_review:
                    _uploadReview = SetNACRequestInfo(_uploadReview, e);
                    break;
                case RequestKind.suggest:
                    _suggestionRequestInfo = SetNACRequestInfo(_suggestionRequestInfo, e);
                    break;
                case RequestKind.nearby:
                    // The nearby state lives on top of _placeInfoStack, and a struct cannot be
                    // changed in place inside a Stack. So the top entry is popped, updated and
                    // pushed back. An empty stack gets a fresh RequestState whose Rank is 0, not
                    // the -1 that CreateNACRequestInfo sets.
                    RequestState lastRequestInfo = _placeInfoStack.Count > 0 ? _placeInfoStack.Pop() : new RequestState();
                    _placeInfoStack.Push(SetNACRequestInfo(lastRequestInfo, e));
                    break;
                case RequestKind.Place:
                    _placeRequestInfo = SetNACRequestInfo(_placeRequestInfo, e);
                    break;
                case RequestKind.search:
                    _searchRequestInfo = SetNACRequestInfo(_searchRequestInfo, e);
                    break;
                case RequestKind.nearby_search:
                    _nearbyRequestInfo = SetNACRequestInfo(_nearbyRequestInfo, e);
                    break;
                case RequestKind.search_explore:
                    _exploreRequestInfo = SetNACRequestInfo(_exploreRequestInfo, e);
                    break;
                default:
                    return;
            }
        }

        private void CalculateResponseDuration(object sender, ResponseEventArgs appRequest)
        {
            if (appRequest.HasError())
            {
                return;
            }

            // The response time is taken before any further work, so the wait duration does not
            // include the bookkeeping below.
            DateTime responseTime = DateTime.Now;

            NACActivity NACActivity = NACActivity.None;
            bool logNACActivity = false;
            // Stays null for request kinds not listed below, which then log nothing.
            RequestState? NACRequestInfoNullable = null;

            Dictionary<object, object> NACCustomParameters = new Dictionary<object, object>();
            switch (appRequest.GetRequestKind())
            {
                // Suggestions are not logged, because the activity stays None. The returned list
                // is stored so a later Suggestion action can find the rank of the chosen text when
                // the list is a string array.
                case RequestKind.suggest:
                    NACCustomParameters.Add(NACLogParameters.SuggestionQuery, appRequest.GetQueryText());
                    NACCustomParameters.AddIfValidKey(NACObjectKeys.SkipPlaceStackCheck, true);
                    this._suggestionRequestInfo.Data = appRequest.GetResultArgument();
                    NACRequestInfoNullable = _suggestionRequestInfo;
                    break;
                case RequestKind.Place:
                    SharedPlace curPlace = appRequest.GetResultArgument() as SharedPlace;
                    if (curPlace != null)
                    {
                        _placeRequestInfo.RequestId = GetOriginalPlaceRequestID(curPlace) ?? _placeRequestInfo.RequestId;
                        NACActivity = NACActivity.PlaceDetailPageAccessed;
                        // A place without an id is an "Address", one with a region is a "Region",
                        // and anything else is a "Place".
                        string pageType = string.IsNullOrEmpty(curPlace.GetPlaceId()) ? "Address" : curPlace.GetRegion() != null ? "Region" : "Place";
                        if (_placeRequestInfo.Data is Dictionary<object, object>)
                        {
                            Dictionary<object, object> placeNACParameters = _placeRequestInfo.Data as Dictionary<object, object>;
                            foreach (KeyValuePair<object, object> placeParameter in placeNACParameters)
                            {
                                if (placeParameter.Key != null && placeParameter.Value != null)
                                {
                                    NACCustomParameters.AddIfValidKey(placeParameter.Key, placeParameter.Value);
                                }
                            }
                        }

                        NACCustomParameters.AddIfValidKey(NACLogParameters.Type, pageType);
                        NACCustomParameters.AddIfValidKey(NACLogParameters.PlaceId, curPlace.GetPlaceId());
                        // The place that was opened becomes the top of the wrapper stack, so later
                        // actions on this page refer to it.
                        SwitchPlacesOnPlaceWrapper(_placeRequestInfo.Data as Dictionary<object, object>, curPlace);
                        NACRequestInfoNullable = _placeRequestInfo;
                    }
                    break;
                case RequestKind.search:
                    NACActivity = NACActivity.Search;
                    logNACActivity = true;
                    // Taken as a copy before the reset and result update below; SetMethodOutcome
                    // needs only its session id, start time and request id, which those steps do
                    // not change.
                    NACRequestInfoNullable = _searchRequestInfo;
                    // A rank set by a Suggestion action is sent once and then reset to -1.
                    if (_searchRequestInfo.Rank > -1)
                    {
                        NACCustomParameters.Add(NACLogParameters.SearchSuggestionRank, _searchRequestInfo.Rank);
                        _searchRequestInfo.Rank = -1;
                    }
                    _suggestionRequestInfo.Data = null;
                    _searchRequestInfo = SetPlaceNACRequestInfo(_searchRequestInfo, appRequest);
                    NACCustomParameters.AddIfValidKey(NACObjectKeys.SkipPlaceStackCheck, true);
                    break;
                case RequestKind.nearby:
                    // Same pop, update and push of the top nearby state as in OnRequestStarted,
                    // this time storing the results. The activity stays None, so nothing is
                    // logged.
                    RequestState lastRequestInfo = _placeInfoStack.Count > 0 ? _placeInfoStack.Pop() : new RequestState();
                    _placeInfoStack.Push(SetPlaceNACRequestInfo(lastRequestInfo, appRequest));
                    NACRequestInfoNullable = _placeInfoStack.Peek();
                    break;
                case RequestKind.nearby_search:
                    NACActivity = NACActivity.NearbyPlaceQuery;
                    logNACActivity = true;
                    // The nearby results are stamped with the request id so later place events can
                    // be traced back to this query.
                    _nearbyRequestInfo = SetPlaceNACRequestInfo(_nearbyRequestInfo, appRequest);
                    NACRequestInfoNullable = _nearbyRequestInfo;
                    NACCustomParameters.Add(NACLogParameters.NearbyPlaceQueryCategory, appRequest.GetQueryText());
                    NACCustomParameters.AddIfValidKey(NACObjectKeys.SkipPlaceStackCheck, true);
                    break;
                case RequestKind.upload_photo:
                    NACActivity = NACActivity.UploadPhoto;
                    NACRequestInfoNullable = _uploadPhoto;
                    // Uses the parameters parked by the UploadPhoto action, or none if nothing was
                    // parked.
                    NACCustomParameters = _uploadPhoto.Data as Dictionary<object, object>;

                    break;
                case RequestKind.upload_review:
                    NACActivity = NACActivity.UploadReview;
                    NACRequestInfoNullable = _uploadReview;
                    NACCustomParameters = _uploadReview.Data as Dictionary<object, object>;

                    break;
            }
            // The completion must carry the same session id as the recorded start. Otherwise it
            // belongs to another request and is not logged.
            if (NACRequestInfoNullable.HasValue && appRequest.GetSessionId() == NACRequestInfoNullable.Value.SessionId)
            {
                this.SetMethodOutcome(NACRequestInfoNullable.Value, NACActivity, NACCustomParameters, appRequest, responseTime, logNACActivity);
            }
        }

        /// <summary>
        /// Adds the outcome, the wait time and the request id to the parameters, then logs.
        /// Activity None, a missing state or missing arguments end the call without logging.
        /// </summary>
        private void SetMethodOutcome(RequestState? info, NACActivity NACActivity, Dictionary<object, object> NACParameter, ResponseEventArgs args, DateTime responseTime, bool logActivity)
        {
            if (NACActivity == NACActivity.None || !info.HasValue || args == null)
            {
                return;
            }

            if (NACParameter == null)
            {
                NACParameter = new Dictionary<object, object>();
            }


            // An error gives CommunicationError, a null result gives NoResults, and anything else
            // gives Success.
            NACEventOutcome NACOutcome = args.HasError() ? NACEventOutcome.CommunicationError : (args.GetResultArgument() == null) ? NACEventOutcome.NoResults : NACEventOutcome.Success;
            // Milliseconds from the recorded start to the response, as text. For example, a start
            // at 10.000 s and a response at 10.350 s give "350".
            string responseDifference = responseTime.Subtract(info.Value.StartTime).TotalMilliseconds.ToString();
            if (NACParameter.ContainsKey(NACLogParameters.QueryOutcome))
            {
                NACParameter[NACLogParameters.QueryOutcome] = NACOutcome;
            }
            else
            {
                NACParameter.Add(NACLogParameters.QueryOutcome, NACOutcome);
            }
            if (NACParameter.ContainsKey(NACLogParameters.WaitForResponseDuration))
            {
                NACParameter[NACLogParameters.WaitForResponseDuration] = responseDifference;
            }
            else
            {
                NACParameter.Add(NACLogParameters.WaitForResponseDuration, responseDifference);
            }
            string transactionID = info.HasValue ? info.Value.RequestId : null;
            // The state's request id is used only when the parameters do not already carry one.
            if (!String.IsNullOrEmpty(transactionID) && !NACParameter.ContainsKey(NACLogParameters.XNoSEClientRequestID))
            {
                NACParameter.Add(NACLogParameters.XNoSEClientRequestID, transactionID);
            }

            // For search and nearby search, logging waits for the next Geocode.RequestCompleted,
            // which also adds the total Duration from the request start. The handler removes
            // itself, so it logs only once.
            if (logActivity && Geocode.Current != null)
            {
                EventHandler GeocodeReuqestCompleted = null;
                GeocodeReuqestCompleted = delegate
                {
                    Geocode.Current.RequestCompleted -= GeocodeReuqestCompleted;
                    // The closure uses the copy of the state passed in, so later changes to the
                    // fields do not alter this start time.
                    string difference = DateTime.Now.Subtract(info.Value.StartTime).TotalMilliseconds.ToString();

                    if (NACParameter.ContainsKey(NACLogParameters.Duration))
                    {
                        NACParameter[NACLogParameters.Duration] = difference;
                    }
                    else
                    {
                        NACParameter.Add(NACLogParameters.Duration, difference);
                    }

                    this.LogNACRequest(NACActivity, NACParameter);
                };
                Geocode.Current.RequestCompleted += GeocodeReuqestCompleted;
            }
            else
            {
                this.LogNACRequest(NACActivity, NACParameter);
            }
        }

        private void ResetAnalyticsSession()
        {
            // The new id is written to storage and cached, replacing the old one at once.
            _cachedUserID = WriteUserID(false);
        }

        /// <summary>
        /// Returns an alphanumeric string of 16 characters that will be persisted for at most 30 days(or until the History is Cleared).
        /// </summary>
        /// <returns>A randomly generated string for ID </returns>
        public string GetUserId()
        {
            // Once an id is cached, storage is not read again until a new id replaces it.
            if (!String.IsNullOrEmpty(_cachedUserID.UserId))
            {
                return _cachedUserID.UserId;
            }

            bool exception = false;
            using (IsolatedStorageFile local = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // OpenOrCreate creates an empty file on first use. Reading an empty or unreadable
                // file throws, which leads to an anonymous id below.
                using (IsolatedStorageFileStream fStream = local.OpenFile(USERSAVEFILENAME, FileMode.OpenOrCreate))
                {
                    try
                    {
                        DataContractJsonSerializer dataSerializer = new DataContractJsonSerializer(typeof(UserInfo));
                        UserInfo retrieved = (UserInfo)dataSerializer.ReadObject(fStream);
                        TimeSpan daysElapsed = DateTime.Now.Subtract(retrieved.Created);
                        // A stored id younger than 30 days is reused. An older one falls through
                        // and is replaced by a new valid id.
                        if (USERID_EXPIRES_AFTER_DAYS > daysElapsed.TotalDays)
                        {
                            _cachedUserID = retrieved;
                            return _cachedUserID.UserId;
                        }
                    }
                    catch
                    {
                        exception = true;
                    }
                }
            }

            // A read failure gives an "i"-suffixed anonymous id. Expiry gives a plain one. Either
            // way, the file is overwritten.
            _cachedUserID = WriteUserID(exception);
            return _cachedUserID.UserId;
        }

        private void RevertBacktoMainPage()
        {
            // Both stacks are emptied, so no place page state remains from the abandoned
            // navigation path.
            if (_placeWrapperStack.Count > 0)
            {
                _placeWrapperStack.Clear();
            }
            if (_placeInfoStack.Count > 0)
            {
                _placeInfoStack.Clear();
            }
        }

        private void InitializeSessionLogging()
        {
            // Resets every tracked state except _findMyRequestInfo, which keeps its default
            // values.
            _searchRequestInfo = CreateNACRequestInfo();
            _placeRequestInfo = CreateNACRequestInfo();
            _suggestionRequestInfo = CreateNACRequestInfo();
            _directionsRequestInfo = CreateNACRequestInfo();
            _uploadPhoto = CreateNACRequestInfo();
            _uploadReview = CreateNACRequestInfo();
            _nearbyRequestInfo = CreateNACRequestInfo();
            _exploreRequestInfo = CreateNACRequestInfo();
        }

        private RequestState CreateNACRequestInfo()
        {
            // Rank starts at -1, meaning no suggestion was chosen. SessionId Guid.Empty matches
            // no real response until a request has started.
            return new RequestState()
            {
                SessionId = Guid.Empty,
                RequestId = string.Empty,
                Count = 0,
                Data = null,
                StartTime = DateTime.MinValue,
                Rank = -1
            };
        }

        /// <summary>
        /// Returns a random hexadecimal string of the given length.
        /// </summary>
        /// <returns>The random id</returns>
        private string GenerateRandomUID(int length)
        {
            // Two hex characters come from each byte, so the byte count is rounded up. Length 16
            // gives 8 bytes and 16 characters; length 5 gives 3 bytes and 6 characters, trimmed to
            // 5.
            byte[] randBytes = new byte[(length + 1) / 2];
            RandomNumberGenerator rand = new RNGCryptoServiceProvider();
            rand.GetBytes(randBytes);
            string hex = string.Empty;
            foreach (byte b in randBytes)
            {
                // "X2" writes each byte as two uppercase hex digits, for example 10 becomes "0A".
                hex += b.ToString("X2");
            }
            return hex.Substring(0, length);
        }

        private UserInfo WriteUserID(bool anonymous)
        {
            // Both kinds use 16 random hex characters. The anonymous template only appends "i".
            UserInfo wrapper = new UserInfo { UserId = string.Format(CultureInfo.InvariantCulture, anonymous ? USERID_ANONYMOUS : USERID_VALID, GenerateRandomUID(USERID_LENGHT_ANONYMOUS)), Created = DateTime.Now };

            using (IsolatedStorageFile local = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // CreateFile replaces any existing file, so the previous id is gone after this
                // call.
                using (IsolatedStorageFileStream fStream = local.CreateFile(USERSAVEFILENAME))
                {
                    DataContractJsonSerializer dataSerializer = new DataContractJsonSerializer(typeof(UserInfo));
                    dataSerializer.WriteObject(fStream, wrapper);
                }
            }
            return wrapper;
        }

        private string GetNACRequestID()
        {
            // The millisecond part is a double formatted with the invariant culture, so a
            // fractional part may follow the whole milliseconds.
            return string.Format(CultureInfo.InvariantCulture, REQUEST_ID, GenerateRandomUID(USERID_LENGHT_ANONYMOUS), DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds);

        }

        /// <summary>
        /// checks for RootFrame and subscribes to events
        /// </summary>
        private void SetMainPageVisit()
        {
            // Captures the frame and subscribes to it, but unlike GetMainFrame it does not set the
            // page name.
            if (_mainFrame == null)
            {
                _mainFrame = Application.Current.GetRootFrame();
                if (_mainFrame != null)
                {
                    _mainFrame.Navigating += OnAppNavigating;
                    _mainFrame.Navigated += OnAppNavigated;
                }
            }
        }

        /// <summary>
        /// Set by a RouteTo command and cleared by the next directions start, so only that
        /// directions request is tracked.
        /// </summary>
        private bool _isDirections = false;
        /// <summary>
        /// Copied from FirstTimeUsagePage.ShowFTU at start; while true, no startup duration is sent
        /// at closing.
        /// </summary>
        private bool _isAppLoaded;

        /// <summary>
        /// Where to call the ActionContext
        /// </summary>
        public enum ActionContext
        {
            map,
            list,
            homescreen,
            /// <summary>
            /// A context whose text equals this name is not sent by FormatParametersForNACRequest.
            /// </summary>
            none
        }

        /// <summary>
        /// The different log levels to enable send analytics
        /// </summary>
        public enum AnalyticsLogLevel
        {
            /// <summary>
            /// Nothing will be sent to the analytics framework.
            /// </summary>
            None = 0,

            /// <summary>
            /// Send usage events.
            /// </summary>
            UsageEvents = 1,

            /// <summary>
            /// Send usage events and KPIs.
            /// </summary>
            KeyPerformanceIndicators = 2,

            /// <summary>
            /// Enable all analytics.
            /// </summary>
            All = 3
        }

        /// <summary>
        /// Enummerations for various activities that will be sent to Data metrics system using <see cref="AnalyticsSession"/> 
        /// </summary>
        public enum NACActivity
        {
            /// <summary>
            /// None needs log level None and is never logged by SetMethodOutcome or
            /// CallFeatureSelected. Every other member's name is the activity name passed to
            /// AnalyticsSession.Log.
            /// </summary>
            None = 0,
            Search,
            Suggestion,
            NearbyPlaceQuery,
            PinToStart,
            CallPlace,
            VisitPlaceWebsite,
            ComposeEmailToPlace,
            PlaceDetailPageAccessed,
            AdditionalSessionParameters,
            SharePlace,
            DirectionsQuery,
            ExploreCategoriesQuery,
            RecommendedPlacesQuery,
            UploadPhoto,
            UploadReview,
            StartupTime,
            FavoriteAdded,
            HistoryCleared
        }

        /// <summary>
        /// Different states of requests going out to the server which will be used to set a parameter for <see cref="AnalyticsSession"/>
        /// </summary>
        private enum NACEventOutcome
        {
            /// <summary>
            /// Chosen in SetMethodOutcome and sent as the QueryOutcome parameter.
            /// </summary>
            CommunicationError = 0,
            NoResults,
            Success
        }

        /// <summary>
        /// enummerations for different types of NAC Log parameters
        /// </summary>
        public enum NACLogParameters
        {
            /// <summary>
            /// Member names become the parameter names that are sent, except XNoSEClientRequestID,
            /// so renaming a member changes the logged output.
            /// </summary>
            Duration = 0,
            WaitForResponseDuration,
            QueryOutcome,
            CurrentPage,
            SearchSuggestionRank,
            NearbyPlaceQueryCategory,
            SuggestionQuery,
            Type,
            ComposeEmailToPlace,
            CallPlace,
            VisitPlaceWebsite,
            Media,
            SearchesPerSession,
            NearbyQueriesPerSession,
            DirectionsQueriesPerSession,
            MemoryConsumptionPeak,
            AppStartupDuration,
            MapType,
            FavoriteCount,
            LatLon,
            XNoSEClientRequestID,
            PlaceId,
            NavigateBackToPlacePage,
            DurationInMinutes,
            TransportMode,
            Context,
            Rank
        }

        /// <summary>
        /// Contains keys used by analytics to perform specific actions based on commands / classes
        /// </summary>
        public enum NACObjectKeys
        {
            /// <summary>
            /// Use place as the key against the parameter of type <see cref="PlaceDetails"/>
            /// </summary>
            Place = 0,
            /// <summary>
            /// Use searchresult as the key against the parameter of type <see cref="PlaceDetails"/>, use this when adding <see cref="PlaceDetails"/> in the Custom params in <see cref="AnalyticsEventArgs"/>
            /// </summary>
            SearchResult,
            /// <summary>
            /// Members of this type steer processing and are dropped before sending, because only
            /// NACLogParameters keys are sent.
            /// </summary>
            SearchResults,
            Context,
            Activity,
            ShowNearbyOnSearchPage,
            SkipPlaceStackCheck
        }

        /// <summary>
        /// Mutable struct. Assignments, method arguments and stack operations copy it, so a change
        /// is kept only when the updated copy is assigned or pushed back.
        /// </summary>
        public struct RequestState
        {
            public DateTime StartTime;
            public int Count;
            public Guid SessionId;
            public string RequestId;
            public int Rank;
            public object Data;
            public string Context;
        }

        /// <summary>
        /// Serialized as JSON to the user id file. Created sets the 30-day reuse window.
        /// </summary>
        public struct UserInfo
        {
            public string UserId;
            public DateTime Created;
        }
    }
}
