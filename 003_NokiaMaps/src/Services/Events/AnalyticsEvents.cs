using System;
using System.Collections.Generic;
using Nokia.Maps.Services.Entities;

namespace Nokia.Maps.Services.Events
{
    public delegate void CommandCompletedListener(object sender, ResponseEventArgs e);

    public delegate void PlaceAddedHandler(object sender, PlaceEventArgs e);

    /// <summary>
    /// A source of server requests: tells its listeners when a request starts and when it completes.
    /// </summary>
    public interface IResultSource
    {
        void AddCommandCompletedListener(CommandCompletedListener listener);
        void RemoveCommandCompletedListener(CommandCompletedListener listener);
        void AddRequestStartedHandler(EventHandler<ResponseEventArgs> handler);
        void RemoveRequestStartedHandler(EventHandler<ResponseEventArgs> handler);
    }

    /// <summary>
    /// A request as it starts (the result is its SessionRequest) or completes (the result is its answer).
    /// </summary>
    public class ResponseEventArgs : EventArgs
    {
        private readonly RequestKind _kind;
        private readonly Guid _sessionId;
        private readonly string _queryText;
        private readonly object _result;
        private readonly Exception _error;

        public ResponseEventArgs(RequestKind kind, Guid sessionId, string queryText, object result, Exception error = null)
        {
            _kind = kind;
            _sessionId = sessionId;
            _queryText = queryText;
            _result = result;
            _error = error;
        }

        public RequestKind GetRequestKind() { return _kind; }
        public Guid GetSessionId() { return _sessionId; }
        public string GetQueryText() { return _queryText; }
        public object GetResultArgument() { return _result; }
        public bool HasError() { return _error != null; }
    }

    /// <summary>
    /// Parameters of an action for usage analytics, keyed by AnalyticsService.NACObjectKeys or NACLogParameters.
    /// </summary>
    public class AnalyticsEventArgs : EventArgs
    {
        public AnalyticsEventArgs(Dictionary<object, object> customParameters)
        {
            CustomParameters = customParameters;
        }

        public Dictionary<object, object> CustomParameters { get; private set; }
    }

    public class PlaceEventArgs : EventArgs
    {
        private readonly object _place;

        public PlaceEventArgs(object place)
        {
            _place = place;
        }

        public object GetPlace() { return _place; }
    }
}
