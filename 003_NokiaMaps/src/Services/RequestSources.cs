using System;
using Nokia.Maps.Services.Entities;
using Nokia.Maps.Services.Events;

namespace Nokia.Maps.Services
{
    /// <summary>
    /// Tells listeners about the requests the application's request code sends through it.
    /// </summary>
    public abstract class ResultSource : IResultSource
    {
        private CommandCompletedListener _commandCompleted;
        private EventHandler<ResponseEventArgs> _requestStarted;

        public void AddCommandCompletedListener(CommandCompletedListener listener) { _commandCompleted += listener; }
        public void RemoveCommandCompletedListener(CommandCompletedListener listener) { _commandCompleted -= listener; }
        public void AddRequestStartedHandler(EventHandler<ResponseEventArgs> handler) { _requestStarted += handler; }
        public void RemoveRequestStartedHandler(EventHandler<ResponseEventArgs> handler) { _requestStarted -= handler; }

        /// <summary>
        /// Called as a request is sent; returns the session id that its completion carries.
        /// </summary>
        public Guid RequestStarted(RequestKind kind, string queryText, SessionRequest request)
        {
            Guid sessionId = Guid.NewGuid();
            _requestStarted?.Invoke(this, new ResponseEventArgs(kind, sessionId, queryText, request));
            return sessionId;
        }

        /// <summary>
        /// Called when the answer (or the failure) of the request with this session id arrives.
        /// </summary>
        public void RequestCompleted(Guid sessionId, RequestKind kind, string queryText, object result, Exception error = null)
        {
            _commandCompleted?.Invoke(this, new ResponseEventArgs(kind, sessionId, queryText, result, error));
        }
    }

    /// <summary>
    /// Place requests: searches, suggestions, nearby queries, place details and uploads.
    /// </summary>
    public class PlacesRequest : ResultSource
    {
        private static PlacesRequest _current;

        public PlacesRequest() { _current = this; }

        public static PlacesRequest GetCurrent() { return _current; }
    }

    /// <summary>
    /// Route requests.
    /// </summary>
    public class DirectionsSourceHost : ResultSource
    {
        private static DirectionsSourceHost _current;

        public DirectionsSourceHost() { _current = this; }

        public static DirectionsSourceHost GetCurrent() { return _current; }
    }

    /// <summary>
    /// Address look-ups of a position.
    /// </summary>
    public class AddressLookup : ResultSource
    {
        private static AddressLookup _current;

        public AddressLookup() { _current = this; }

        public static AddressLookup GetCurrent() { return _current; }
    }
}
