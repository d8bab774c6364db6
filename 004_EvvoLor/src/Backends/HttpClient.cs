/*
 * Sends JSON requests over HttpWebRequest. ExecuteAsync builds the request with the client's
 * headers and returns it at once, while a thread-pool task sends the body, waits for the answer
 * and calls the callback with an HttpResponse. Success and failure both end in one HttpResponse,
 * with Status Completed or Error. For an HTTP error the status, headers and body are still read,
 * and the body is tried as a MelsanorErrorStructure.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using EvvoLor.JsonConverter;

namespace EvvoLor.Backends
{
    public enum Method
    {
        GET,
        POST,
        PUT,
        DELETE
    }

    public class HttpRequest
    {
        /// <summary>
        /// The string must be an absolute URI; a relative one makes the Uri constructor throw
        /// UriFormatException.
        /// </summary>
        public HttpRequest(Method method, string url) : this(method, new Uri(url, UriKind.Absolute))
        {
        }

        public HttpRequest(Method method, Uri url)
        {
            Method = method;
            Url = url;
        }

        public Method Method { get; private set; }
        public Uri Url { get; private set; }
        /// <summary>
        /// JSON body; null sends none.
        /// </summary>
        public string Payload { get; set; }
    }

    public class HttpResponse
    {
        public MelsanorResponseStatus Status { get; set; }
        public string ErrorMessage { get; set; }
        public Exception ErrorException { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
        public string HttpStatusDescription { get; set; }
        public string ServerErrorCode { get; set; }
        public string ServerErrorMessage { get; set; }
        public string ResponseData { get; set; }
        /// <summary>
        /// The server's Date header, or null.
        /// </summary>
        public string DateHeader { get; set; }
    }

    /// <summary>
    /// Sends requests to the web service with the client's headers and hands each answer, a server
    /// error or a failure to the callback as an HttpResponse, on a worker thread.
    /// </summary>
    public class HttpClient
    {
        /// <summary>
        /// In seconds.
        /// </summary>
        public int Timeout { get; set; }
        public string ServiceUrl { get; set; }
        public string UserAgent { get; set; }
        public string UserId { get; set; }
        public string UserCountry { get; set; }
        public string AuthenticationHeader { get; set; }

        public string EncodeBasicAuthenticationCredentials(string username, string password)
        {
            // Builds an HTTP Basic value for AuthenticationHeader: the user name and password
            // joined by a colon, UTF-8 encoded, then Base64.
            return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
        }

        public HttpWebRequest ExecuteAsync(HttpRequest request, Action<HttpResponse> callback)
        {
            HttpWebRequest webRequest = WebRequest.CreateHttp(request.Url);
            webRequest.Method = request.Method.ToString();
            webRequest.Accept = "application/json";
            webRequest.UserAgent = UserAgent;
            // Timeout is in seconds and HttpWebRequest.Timeout is in milliseconds; for example, 30
            // becomes 30000.
            webRequest.Timeout = Timeout * 1000;
            // Each optional header is sent only when its value is set; null leaves it out.
            if (AuthenticationHeader != null)
                webRequest.Headers[HttpRequestHeader.Authorization] = AuthenticationHeader;
            if (UserId != null)
                webRequest.Headers["userId"] = UserId;
            if (UserCountry != null)
                webRequest.Headers["userCountry"] = UserCountry;
            // The callback runs on the worker thread, not the caller's, so UI work inside it must
            // be dispatched.
            Task.Run(() => callback(Send(webRequest, request.Payload)));
            // The request is returned before it is sent, so the caller can keep it, for example to
            // abort it.
            return webRequest;
        }

        private static HttpResponse Send(HttpWebRequest webRequest, string payload)
        {
            var response = new HttpResponse();
            try
            {
                if (payload != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(payload);
                    // ContentType must be set before GetRequestStream opens the body.
                    webRequest.ContentType = "application/json; charset=utf-8";
                    using (Stream stream = webRequest.GetRequestStream())
                        stream.Write(body, 0, body.Length);
                }
                using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    Read(webResponse, response);
                    // Status is set only after the body is read, so a failure while reading still
                    // ends as Error.
                    response.Status = MelsanorResponseStatus.Completed;
                }
            }
            catch (Exception e)
            {
                response.Status = MelsanorResponseStatus.Error;
                response.ErrorException = e;
                response.ErrorMessage = e.Message;
                // A server error carries its HTTP status and, as its body, a MelsanorErrorStructure.
                using (var webResponse = (e as WebException)?.Response as HttpWebResponse)
                {
                    // A failure with no HTTP response, such as a timeout or a name-resolution
                    // error, leaves the HTTP fields unset.
                    if (webResponse != null)
                    {
                        Read(webResponse, response);
                        try
                        {
                            // ResponseData is read first, so the raw body is kept even when it
                            // isn't a MelsanorErrorStructure.
                            var error = MelsanorJsonConverter.Deserialize<MelsanorErrorStructure>(response.ResponseData);
                            response.ServerErrorCode = error.errorCode;
                            response.ServerErrorMessage = error.errorMessage;
                        }
                        catch (Exception)
                        {
                            // The body is not a MELSANOR error; the HTTP status tells what failed.
                        }
                    }
                }
            }
            return response;
        }

        private static void Read(HttpWebResponse webResponse, HttpResponse response)
        {
            response.HttpStatusCode = webResponse.StatusCode;
            response.HttpStatusDescription = webResponse.StatusDescription;
            response.DateHeader = webResponse.Headers[HttpResponseHeader.Date];
            // The body is decoded as UTF-8, whatever charset the response declares.
            using (var reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                response.ResponseData = reader.ReadToEnd();
        }
    }
}
