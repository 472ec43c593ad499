// Stand-in for the game's server: the ASP.NET Core host with the HTTP actions, the WebSocket and the /push door.
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class ServerHost
    {
        /// <summary>Starts a server with its own empty state on `url` (e.g. http://127.0.0.1:5080) and returns at once.</summary>
        public static WebApplication Start(string url, string minVersion = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(ServerHost).Assembly.GetName().Name, ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url.TrimEnd('/'));
            var app = builder.Build();
            var server = new Server(minVersion, app.Lifetime.ApplicationStopping);
            app.Use((ctx, next) =>   // the client joins its base URL and "/module/action" with a slash, so "//" can occur
            {
                if (ctx.Request.Path.Value?.Contains("//") == true)
                    ctx.Request.Path = "/" + string.Join('/', ctx.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries));
                return next(ctx);
            });
            app.UseRouting();   // after the slash fix, so routes see the fixed path
            app.UseWebSockets();
            app.Map("/ws", server.Socket);
            app.MapPost("/push", server.Push);
            app.MapGet("/download", () => "Stand-in for the game's server: no client builds are served here.");
            app.MapPost("/{module}/{action}", server.Http);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }
    }

    class Client { public WebSocket Ws; public string Token; public Account Acc; public readonly SemaphoreSlim Gate = new(1, 1); }

    /// <summary>A capped id → message map; the oldest entries drop out first.</summary>
    class Recent
    {
        readonly Dictionary<long, string> map = new();
        readonly Queue<long> order = new();
        public void Add(long id, string text) { if (map.TryAdd(id, text)) order.Enqueue(id); while (order.Count > 256) map.Remove(order.Dequeue()); }
        public void Remove(long id) => map.Remove(id);
        public string Get(long id) => map.GetValueOrDefault(id);
        public List<string> All() => map.OrderBy(kv => kv.Key).Select(kv => kv.Value).ToList();
    }

    class Server
    {
        readonly GameState state = new();
        readonly string minVersion;
        readonly CancellationToken stopping;
        readonly List<Client> clients = new();
        readonly Dictionary<string, Recent> unacked = new(), replies = new();   // per socket token
        long lastMsgId;

        public Server(string minVersion, CancellationToken stopping) { this.minVersion = minVersion; this.stopping = stopping; }

        static Recent Box(Dictionary<string, Recent> d, string token) { lock (d) return d.TryGetValue(token, out var r) ? r : d[token] = new Recent(); }

        static string Envelope(string evt, long msgId, bool ack, JsonNode payload) =>
            J.Text(new JsonObject { ["Event"] = evt, ["MsgId"] = msgId, ["Ack"] = ack, ["Payload"] = payload?.DeepClone() });

        static JsonObject Body(Reply r) => new() { ["Code"] = r.Code, ["Msg"] = r.Msg, ["Data"] = r.Data?.DeepClone() };

        static async Task Write(HttpContext ctx, JsonNode json, int status = 200)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(J.Text(json));
        }

        static async Task<JsonNode> Read(HttpContext ctx) => J.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());

        // ---- HTTP: POST /{module}/{action}, body {GameId, Platform, DeviceId, Data, Version}, reply {Code, Msg, Data} ----

        public async Task Http(HttpContext ctx)
        {
            string module = ctx.Request.RouteValues["module"]?.ToString().ToLowerInvariant(), action = ctx.Request.RouteValues["action"]?.ToString().ToLowerInvariant();
            var body = await Read(ctx) as JsonObject;
            var reply = body == null ? Reply.Fail("Bad request body: a JSON object is expected") : (module + "/" + action) switch
            {
                "rs/enter" => Enter(ctx, J.Obj(body, "Data")),
                "goc/clientinfo" => ClientInfo(ctx, body),
                "health/health" => Reply.Ok(new JsonObject { ["Time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() }),
                _ => Reply.Fail($"Unknown action {module}/{action}", 404),
            };
            await Write(ctx, Body(reply));   // always HTTP 200: the client reads Code/Msg only from a successful response
        }

        Reply Enter(HttpContext ctx, JsonObject data)
        {
            string name = J.Str(data, "username"), password = J.Str(data, "password");
            if (string.IsNullOrEmpty(name)) return Reply.Fail("Error/Key10", 10);        // no account
            if (string.IsNullOrEmpty(password)) return Reply.Fail("Error/Key12", 12);    // no password
            var (acc, token) = state.Login(name);
            return Reply.Ok(new JsonObject
            {
                ["UserId"] = acc.UserId, ["Nickname"] = acc.Name, ["Avatar"] = "", ["Token"] = token, ["WASToken"] = token,
                ["WebSocketUrl"] = (ctx.Request.IsHttps ? "wss://" : "ws://") + ctx.Request.Host + "/ws",
                ["WsList"] = new JsonArray(),   // no other socket addresses to fall back on
                ["CrawlerArg"] = "", ["ScorePool"] = (int)Math.Min(acc.ScorePool, int.MaxValue), ["IsTslCompatible"] = false,
            });
        }

        Reply ClientInfo(HttpContext ctx, JsonObject body)
        {
            string version = J.Str(body, "Version") ?? J.Str(J.Get(body, "Data"), "Version") ?? "";
            return Reply.Ok(new JsonObject
            {
                ["MustUpgrade"] = minVersion != null && CompareVersions(version, minVersion) < 0,
                ["DownloadUrl"] = $"{ctx.Request.Scheme}://{ctx.Request.Host}/download", ["Version"] = version, ["MinVersion"] = minVersion ?? "",
            });
        }

        /// <summary>Compares dotted versions part by part as numbers ("1.10" > "1.9"); missing parts count as 0.</summary>
        public static int CompareVersions(string a, string b)
        {
            static long[] Parts(string v) => (v ?? "").Split('.').Select(p => long.TryParse(new string(p.Trim().TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0).ToArray();
            long[] x = Parts(a), y = Parts(b);
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
                if (c != 0) return c;
            }
            return 0;
        }

        // ---- WebSocket /ws?token=…&ProtocolVersion=1&Channel=… ----

        public async Task Socket(HttpContext ctx)
        {
            if (!ctx.WebSockets.IsWebSocketRequest) { ctx.Response.StatusCode = 400; return; }
            string token = ctx.Request.Query["token"];
            if (string.IsNullOrEmpty(token)) { ctx.Response.StatusCode = 401; return; }
            var c = new Client { Ws = await ctx.WebSockets.AcceptWebSocketAsync(), Token = token, Acc = state.ForToken(token) };
            lock (clients) clients.Add(c);
            using var cancel = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, stopping);
            try
            {
                var box = Box(unacked, token);
                List<string> pending; lock (box) pending = box.All();
                foreach (var text in pending) await Send(c, text);   // pushes an earlier connection with this token did not ack
                var buf = new byte[16384];
                var msg = new MemoryStream();
                while (c.Ws.State == WebSocketState.Open)
                {
                    var r = await c.Ws.ReceiveAsync(buf, cancel.Token);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        await c.Ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        break;
                    }
                    msg.Write(buf, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var text = Encoding.UTF8.GetString(msg.ToArray());
                    msg.SetLength(0);
                    await OnMessage(c, text);
                }
            }
            catch (Exception e) when (e is WebSocketException or OperationCanceledException) { }
            finally
            {
                lock (clients) clients.Remove(c);
                c.Ws.Abort();
                c.Ws.Dispose();
            }
        }

        /// <summary>Client messages: {"event":"heartbeat","payload":t}, {"event":"ack","payload":msgId}, {"ReqId":n,"event":…,"payload":{…}}.</summary>
        async Task OnMessage(Client c, string text)
        {
            var msg = J.Parse(text);
            string evt = J.Str(msg, "event") ?? "";
            var payload = J.Get(msg, "payload");
            long reqId = J.Long(msg, "ReqId");
            if (evt == "heartbeat")
            {
                var beat = new JsonObject { ["ClientTime"] = J.Num(payload), ["ServerTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                await Send(c, Envelope("heartbeat", 0, false, new JsonObject { ["ReqId"] = 0, ["Code"] = 0, ["Msg"] = "", ["Data"] = beat }));
                return;
            }
            if (evt == "ack")
            {
                var box = Box(unacked, c.Token);
                lock (box) box.Remove(J.Num(payload));
                return;
            }
            var cache = Box(replies, c.Token);
            string answer;
            lock (cache) answer = reqId > 0 ? cache.Get(reqId) : null;   // a request resent after a reconnect gets its first answer
            if (answer == null)
            {
                var reply = msg is JsonObject ? state.Handle(c.Acc, evt, payload as JsonObject ?? new JsonObject()) : Reply.Fail("Bad message: a JSON object is expected");
                var body = Body(reply);
                body.Insert(0, "ReqId", reqId);
                answer = Envelope(evt, Interlocked.Increment(ref lastMsgId), false, body);
                if (reqId > 0) lock (cache) cache.Add(reqId, answer);
            }
            await Send(c, answer);
            foreach (var (to, e, p) in state.TakeOutbox())
                await Deliver(cl => cl.Acc.UserId == to, e, p);
        }

        static async Task<bool> Send(Client c, string text)
        {
            await c.Gate.WaitAsync();
            try
            {
                if (c.Ws.State != WebSocketState.Open) return false;
                await c.Ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                return true;
            }
            catch (Exception e) when (e is WebSocketException or ObjectDisposedException or OperationCanceledException) { return false; }
            finally { c.Gate.Release(); }
        }

        /// <summary>Sends a server message (Ack true, fresh MsgId) to the matching clients; it is kept per token until acked.</summary>
        async Task<List<Client>> Deliver(Func<Client, bool> to, string evt, JsonObject payload)
        {
            long id = Interlocked.Increment(ref lastMsgId);
            string text = Envelope(evt, id, true, payload);
            List<Client> targets, got = new();
            lock (clients) targets = clients.Where(to).ToList();
            foreach (var t in targets)
            {
                var box = Box(unacked, t.Token);
                lock (box) box.Add(id, text);
                if (await Send(t, text)) got.Add(t);
            }
            return got;
        }

        // ---- POST /push {"Event":…, "Payload":{…}} or [ … ]: the live stream's door ----

        public async Task Push(HttpContext ctx)
        {
            var body = await Read(ctx);
            var items = body is JsonArray a ? a.ToList() : new List<JsonNode> { body };
            if (body == null || items.Count == 0 || items.Any(i => string.IsNullOrEmpty(J.Str(i, "Event")) || J.Get(i, "Payload") is not JsonObject))
            {
                await Write(ctx, Body(Reply.Fail("Expected {\"Event\":…, \"Payload\":{…}} or an array of them")), 400);
                return;
            }
            var got = new HashSet<Client>();
            foreach (var item in items)
            {
                string evt = J.Str(item, "Event");
                var payload = (JsonObject)J.Get(item, "Payload");
                state.OnPush(evt, payload);
                got.UnionWith(await Deliver(_ => true, evt, payload));
            }
            await Write(ctx, Body(Reply.Ok(new JsonObject { ["Messages"] = items.Count, ["Clients"] = got.Count })));
        }
    }
}
