// Stand-in for the app's cloud (web side): a request as the cloud's servlets see it, the reply (body and the STATUS result
// header) and the dispatch table that picks a handler by the request's path and its `cmd` and `Type` headers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public delegate Reply Handler(Request request);

    public sealed class Request
    {
        public string Method;
        // Without the leading slash, e.g. "AppProject/servlet/Version".
        public string Path;
        public string Cmd;
        public string Type;
        public NameValueCollection Headers;
        public byte[] Body;
        // "http://host:port/" as the client reached this server, for addresses handed back to it.
        public string BaseUrl;

        public string Text
        {
            get { return Encoding.UTF8.GetString(Body); }
        }

        // The body read as a JSON object; null when it is not one.
        public JsonObject Json
        {
            get
            {
                try
                {
                    return JsonNode.Parse(Text) as JsonObject;
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        // A string field of the JSON body (numbers given as their text); null when missing.
        public string Field(string name)
        {
            JsonObject json = Json;
            JsonNode value = json == null ? null : json[name];
            if (value == null)
                return null;
            return value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
        }
    }

    public sealed class Reply
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public int HttpStatus = 200;
        // The result code in the STATUS header: "0" for success, else a code the client's MsgUtils.GetError knows.
        public string Status = "0";
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = new byte[0];

        public static Reply Json(JsonNode body)
        {
            return new Reply { Body = Encoding.UTF8.GetBytes(body.ToJsonString(Options)) };
        }

        public static Reply Bytes(byte[] body, string contentType)
        {
            return new Reply { Body = body, ContentType = contentType };
        }

        // A refusal: the client reads the code from the STATUS header and ignores the body.
        public static Reply Error(string status)
        {
            return new Reply { Status = status };
        }

        public static Reply NotFound()
        {
            return new Reply { HttpStatus = 404, Status = "404", ContentType = "text/plain" };
        }
    }

    // Handlers keyed by (path, cmd, Type); a missing header counts as "". File downloads are matched by path prefix.
    // An operation nobody handles on a servlet's path is refused with a result code; any other path is not found (HTTP 404).
    public sealed class Routes
    {
        // The result for an operation nobody handles: MsgUtils.GetError reads it as "url or cmd wrong".
        public const string UnknownOperation = "1001";

        readonly Dictionary<string, Handler> operations = new Dictionary<string, Handler>();
        readonly List<KeyValuePair<string, Handler>> prefixes = new List<KeyValuePair<string, Handler>>();
        readonly HashSet<string> servlets = new HashSet<string>();

        static string Key(string path, string cmd, string type)
        {
            return path + "\n" + (cmd ?? "") + "\n" + (type ?? "");
        }

        public void Servlet(string path)
        {
            servlets.Add(path);
        }

        public void Handle(string path, string cmd, string type, Handler handler)
        {
            servlets.Add(path);
            operations[Key(path, cmd, type)] = handler;
        }

        public void HandlePrefix(string prefix, Handler handler)
        {
            prefixes.Add(new KeyValuePair<string, Handler>(prefix, handler));
        }

        public Reply Dispatch(Request request)
        {
            Handler handler;
            if (operations.TryGetValue(Key(request.Path, request.Cmd, request.Type), out handler))
                return handler(request);
            foreach (KeyValuePair<string, Handler> p in prefixes)
                if (request.Path.StartsWith(p.Key, StringComparison.Ordinal))
                    return p.Value(request);
            return servlets.Contains(request.Path) ? Reply.Error(UnknownOperation) : Reply.NotFound();
        }
    }
}
