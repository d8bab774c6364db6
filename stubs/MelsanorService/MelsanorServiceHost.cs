// Stand-in of the remote MELSANOR web service, written from the calls the client library makes: objects are
// kept in memory per type and creator; the service assigns ids and created/updated times (milliseconds since
// 1970) and answers failures with an HTTP error and a body { errorCode, errorMessage }.
//   POST   /{type}               create one object, or many when the body is { "data": [...] }
//   GET    /{type}?q=creatorId=U[&deleted=false]&startIndex=I&count=N[&since=T]   (an empty page has data null)
//   GET | PUT | DELETE /{type}/{id}
//   DELETE /userData/{type}      delete the data of type of the user named by the userId header
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace MelsanorService
{
    public sealed class MelsanorServiceHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, List<JsonObject>> objects = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        private long lastTime;

        public MelsanorServiceHost(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // the listener was closed
            }
            var response = context.Response;
            try
            {
                int status;
                JsonNode body;
                lock (objects)
                    (status, body) = Handle(context.Request);
                Answer(response, status, body);
            }
            catch (ServiceError e)
            {
                Answer(response, e.Status, new JsonObject { ["errorCode"] = e.Code, ["errorMessage"] = e.Message });
            }
            catch (Exception e)
            {
                Answer(response, 400, new JsonObject { ["errorCode"] = "badRequest", ["errorMessage"] = e.Message });
            }
        }

        private static void Answer(HttpListenerResponse response, int status, JsonNode body)
        {
            response.StatusCode = status;
            response.Headers[HttpResponseHeader.Date] = DateTime.UtcNow.ToString("r");
            byte[] bytes = Encoding.UTF8.GetBytes(body == null ? "" : body.ToJsonString());
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private (int, JsonNode) Handle(HttpListenerRequest request)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string user = request.Headers["userId"];
            if (path.Length == 2 && path[0] == "userData" && request.HttpMethod == "DELETE")
            {
                Of(path[1]).RemoveAll(o => (string)o["creatorId"] == user);
                return (200, null);
            }
            if (path.Length == 1 && path[0] != "" && request.HttpMethod == "POST")
            {
                JsonObject body = Body(request);
                if (body["data"] is JsonArray many)
                {
                    var created = new JsonArray();
                    var errors = new JsonArray();
                    foreach (JsonObject one in many.Select(o => o.AsObject()).ToList())
                    {
                        try
                        {
                            created.Add(Create(path[0], one.DeepClone().AsObject(), user));
                        }
                        catch (ServiceError e)
                        {
                            errors.Add(new JsonObject { ["responseCode"] = e.Status, ["instanceId"] = one["instanceId"]?.DeepClone(), ["errorCode"] = e.Code });
                        }
                    }
                    return (201, new JsonObject { ["data"] = created, ["errors"] = errors });
                }
                return (201, Create(path[0], body, user));
            }
            if (path.Length == 1 && path[0] != "" && request.HttpMethod == "GET")
                return (200, List(path[0], HttpUtility.ParseQueryString(request.Url.Query)));
            if (path.Length == 2)
            {
                JsonObject stored = Of(path[0]).FirstOrDefault(o => (string)o["id"] == path[1])
                    ?? throw new ServiceError(404, "notFound", string.Format("No {0} with id {1}", path[0], path[1]));
                switch (request.HttpMethod)
                {
                    case "GET":
                        return (200, stored.DeepClone());
                    case "PUT":
                        foreach (var (name, value) in Body(request))
                        {
                            if (name != "id" && name != "creatorId" && name != "createdTime")
                                stored[name] = value?.DeepClone();
                        }
                        stored["updatedTime"] = Now();
                        return (200, stored.DeepClone());
                    case "DELETE":
                        Of(path[0]).Remove(stored);
                        return (200, null);
                }
            }
            throw new ServiceError(404, "notFound", "No such resource: " + request.HttpMethod + " " + request.Url.AbsolutePath);
        }

        private JsonObject Create(string type, JsonObject created, string user)
        {
            string id = (string)created["id"];
            if (id != null && Of(type).Any(o => (string)o["id"] == id))
                throw new ServiceError(409, "alreadyExists", string.Format("A {0} with id {1} already exists", type, id));
            created["id"] = id ?? Guid.NewGuid().ToString("N");
            created["creatorId"] = (string)created["creatorId"] ?? user;
            long now = Now();
            created["createdTime"] = now;
            created["updatedTime"] = now;
            Of(type).Add(created);
            return created.DeepClone().AsObject();
        }

        /// <summary>q holds the conditions (creatorId, deleted) as name=value pairs joined by '&amp;'.</summary>
        private JsonObject List(string type, System.Collections.Specialized.NameValueCollection query)
        {
            var conditions = HttpUtility.ParseQueryString(query["q"] ?? "");
            IEnumerable<JsonObject> found = Of(type);
            if (conditions["creatorId"] != null)
                found = found.Where(o => (string)o["creatorId"] == conditions["creatorId"]);
            if (conditions["deleted"] != null)
                found = found.Where(o => ((bool?)o["deleted"] ?? false) == bool.Parse(conditions["deleted"]));
            if (query["since"] != null)
                found = found.Where(o => (long)o["updatedTime"] > long.Parse(query["since"]));
            var all = found.ToList();
            int startIndex = int.Parse(query["startIndex"] ?? "0");
            int count = int.Parse(query["count"] ?? "50");
            var page = all.Skip(startIndex).Take(count).Select(o => (JsonNode)o.DeepClone()).ToArray();
            return new JsonObject { ["total"] = all.Count, ["startIndex"] = startIndex, ["count"] = page.Length, ["data"] = page.Length > 0 ? new JsonArray(page) : null };
        }

        private List<JsonObject> Of(string type)
        {
            if (!objects.TryGetValue(type, out var list))
                objects[type] = list = new List<JsonObject>();
            return list;
        }

        private static JsonObject Body(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return JsonNode.Parse(reader.ReadToEnd()).AsObject();
        }

        /// <summary>Milliseconds since 1970, never the same twice.</summary>
        private long Now()
        {
            lastTime = Math.Max(lastTime + 1, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            return lastTime;
        }

        private sealed class ServiceError : Exception
        {
            public ServiceError(int status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }

            public int Status { get; private set; }
            public string Code { get; private set; }
        }
    }
}
