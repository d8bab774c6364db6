namespace Nokia.Maps.Services.Entities
{
    public enum RequestKind
    {
        search,
        suggest,
        nearby,
        nearby_search,
        search_explore,
        Place,
        upload_photo,
        upload_review,
        directions,
        address
    }

    /// <summary>
    /// What a server request carries for usage analytics: the user id, the request id and the request's origin.
    /// </summary>
    public class SessionRequest
    {
        private readonly string _userId;
        private readonly string _requestId;
        private readonly string _uniqueId;

        public SessionRequest(string userId, string requestId, string uniqueId)
        {
            _userId = userId;
            _requestId = requestId;
            _uniqueId = uniqueId;
        }

        public string GetUserId() { return _userId; }
        public string GetRequestId() { return _requestId; }
        public string GetUniqueId() { return _uniqueId; }
    }
}
