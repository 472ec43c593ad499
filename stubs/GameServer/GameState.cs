// Stand-in for the game's server: the state kept in memory and the plain rules behind each request.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A request's answer: Code 0 with Data, or a non-zero Code with a message.</summary>
    public record Reply(int Code, string Msg, JsonNode Data)
    {
        public static Reply Ok(JsonNode data) => new(0, "", data);
        public static Reply Fail(string msg, int code = 1) => new(code, msg, null);
    }

    public class Account { public string UserId, Name; public long ScorePool; }

    class Total { public string UserId, Nickname, AvatarUrl; public long Score, Trophy; }

    class GameRoom
    {
        public string Id, PkId;
        public int Theme, Seconds, LiveUserNum = -1;
        public long ScorePool;
        public DateTime Created;
        public JsonObject Config;
        public JsonArray Gifts = new();
        public bool Ended;
        public List<(string UserId, int Seat)> Members = new();
    }

    public class GameState
    {
        public const int RoomCap = 4;   // the lobby shows "n/4" authors
        readonly object gate = new();
        readonly Dictionary<string, Account> accountsByName = new();
        readonly Dictionary<string, Account> accountsByToken = new();
        readonly Dictionary<int, (Account Owner, JsonObject Result)> rounds = new();
        readonly Dictionary<DateTime, Dictionary<string, Total>> weeks = new();
        readonly Dictionary<string, GameRoom> rooms = new();
        readonly Dictionary<string, JsonObject> pkEnds = new();
        readonly List<(string To, string Event, JsonObject Payload)> outbox = new();
        int lastAccount, lastRound, lastRoom;

        /// <summary>Messages the last calls want pushed to accounts (pvp_room); the host sends them.</summary>
        public List<(string To, string Event, JsonObject Payload)> TakeOutbox()
        {
            lock (gate) { var list = outbox.ToList(); outbox.Clear(); return list; }
        }

        public (Account, string Token) Login(string name)
        {
            lock (gate)
            {
                if (!accountsByName.TryGetValue(name, out var acc))
                    accountsByName[name] = acc = new Account { UserId = (10000 + ++lastAccount).ToString(), Name = name };
                var token = Guid.NewGuid().ToString("N");
                accountsByToken[token] = acc;
                return (acc, token);
            }
        }

        /// <summary>The account a socket token belongs to; a token this server never issued gets a guest account.</summary>
        public Account ForToken(string token)
        {
            lock (gate)
            {
                if (!accountsByToken.TryGetValue(token, out var acc))
                    accountsByToken[token] = acc = new Account { UserId = (10000 + ++lastAccount).ToString(), Name = "guest" + token[..Math.Min(6, token.Length)] };
                return acc;
            }
        }

        public Reply Handle(Account acc, string evt, JsonObject p)
        {
            lock (gate)
            {
                switch (evt)
                {
                    case "rs_start_battle": rounds[++lastRound] = (acc, null); return Reply.Ok(new JsonObject { ["Id"] = lastRound });
                    case "rs_settle_battle": return SettleBattle(acc, p);
                    case "rs_rank": return Reply.Ok(new JsonArray(new JsonObject { ["List"] = RankList(ThisWeek(), 100) }));
                    case "rs_user_detail": return UserDetail(J.Str(p, "UserId") ?? "");
                    case "rs_room_list": return Reply.Ok(new JsonObject { ["List"] = new JsonArray(rooms.Values.Where(r => !r.Ended).Select(r => (JsonNode)RoomJson(r, false, null)).ToArray()) });
                    case "rs_room_create": return CreateRoom(acc, p);
                    case "rs_room_join": return JoinRoom(acc, p);
                    case "rs_room_exit": return ExitRoom(acc);
                    case "rs_end_frame": return EndFrame(J.Str(p, "PkId") ?? "");
                    default: return Reply.Fail($"Unknown request '{evt}'", 404);
                }
            }
        }

        // ---- rounds and weekly totals ----

        static DateTime ThisWeek() { var d = DateTime.Now.Date; return d.AddDays(-(((int)d.DayOfWeek + 6) % 7)); }

        Dictionary<string, Total> Week(DateTime week) => weeks.TryGetValue(week, out var w) ? w : weeks[week] = new();

        List<Total> Board(DateTime week) => Week(week).Values
            .OrderByDescending(t => t.Score).ThenByDescending(t => t.Trophy).ThenBy(t => t.UserId, StringComparer.Ordinal).ToList();

        int RankOf(DateTime week, string userId) => Board(week).FindIndex(t => t.UserId == userId) + 1;   // 0: not on the board

        JsonArray RankList(DateTime week, int max) => new(Board(week).Take(max).Select((t, i) => (JsonNode)new JsonObject
        {
            ["Rank"] = i + 1, ["UserId"] = t.UserId, ["Nickname"] = t.Nickname, ["AvatarUrl"] = t.AvatarUrl, ["Value"] = t.Score, ["Trophy"] = t.Trophy,
        }).ToArray());

        /// <summary>
        /// Settles one round: the users sorted by score (or kept in the given order), the pool paid out as trophies
        /// (one per started 10000 points, as the client shows it) to the winning camp's scorers in proportion to
        /// their scores, each user's score and trophies added to this week's totals. Returns the pool left: 0 once
        /// paid, the whole pool when nobody in the winning camp scored.
        /// </summary>
        long Settle(JsonArray users, int winCamp, long pool, bool sort, out List<JsonObject> rows)
        {
            var list = (users ?? new JsonArray()).OfType<JsonObject>().ToList();
            if (sort) list = list.OrderByDescending(u => J.Long(u, "Score")).ToList();
            var winners = list.Where(u => J.Int(u, "Camp") == winCamp && J.Long(u, "Score") > 0).ToList();
            long prize = pool > 0 ? (pool + 9999) / 10000 : 0, sum = winners.Sum(u => J.Long(u, "Score"));
            var trophies = new Dictionary<JsonObject, long>();
            if (winners.Count > 0)
            {
                foreach (var u in winners) trophies[u] = prize * J.Long(u, "Score") / sum;
                long left = prize - trophies.Values.Sum();
                for (int i = 0; left > 0; i = (i + 1) % winners.Count, left--) trophies[winners[i]]++;
            }
            var week = ThisWeek();
            var before = list.ToDictionary(u => u, u => RankOf(week, J.Str(u, "UserId") ?? ""));
            foreach (var u in list)
            {
                var id = J.Str(u, "UserId");
                if (string.IsNullOrEmpty(id)) continue;
                var w = Week(week);
                if (!w.TryGetValue(id, out var t)) w[id] = t = new Total { UserId = id };
                t.Nickname = J.Str(u, "Nickname") ?? t.Nickname ?? "";
                t.AvatarUrl = J.Str(u, "AvatarUrl") ?? t.AvatarUrl ?? "";
                t.Score += J.Long(u, "Score");
                t.Trophy += trophies.GetValueOrDefault(u);
            }
            rows = list.Select(u =>
            {
                int now = RankOf(week, J.Str(u, "UserId") ?? ""), was = before[u];
                return new JsonObject
                {
                    ["UserId"] = J.Str(u, "UserId") ?? "", ["Nickname"] = J.Str(u, "Nickname") ?? "", ["AvatarUrl"] = J.Str(u, "AvatarUrl") ?? "",
                    ["Camp"] = J.Int(u, "Camp"), ["Score"] = J.Long(u, "Score"), ["Trophy"] = trophies.GetValueOrDefault(u),
                    ["ScoreRank"] = now, ["ScoreSubRank"] = now == 0 ? 0 : was == 0 || now < was ? 1 : now > was ? -1 : 0,
                };
            }).ToList();
            return winners.Count > 0 ? 0 : pool;
        }

        Reply SettleBattle(Account acc, JsonObject p)
        {
            int id = J.Int(p, "Id");
            if (!rounds.TryGetValue(id, out var round)) return Reply.Fail($"Unknown round {id}", 2);
            if (round.Result == null)   // a retry of a settled round gets the same answer again
            {
                long left = Settle(J.Arr(p, "List"), J.Int(p, "WinCamp"), J.Long(p, "ScorePool"), true, out var rows);
                round.Owner.ScorePool = left;
                round.Result = new JsonObject
                {
                    ["Id"] = id, ["WinCamp"] = J.Int(p, "WinCamp"), ["PkId"] = J.Str(p, "PkId"),
                    ["ScorePool"] = (int)Math.Min(left, int.MaxValue), ["List"] = new JsonArray(rows.ToArray()),
                };
                rounds[id] = round;
            }
            return Reply.Ok(round.Result.DeepClone());
        }

        Reply UserDetail(string userId)
        {
            int rank = RankOf(ThisWeek(), userId), last = RankOf(ThisWeek().AddDays(-7), userId);
            var t = Week(ThisWeek()).GetValueOrDefault(userId);
            return Reply.Ok(new JsonObject
            {
                ["UserId"] = userId, ["Nickname"] = t?.Nickname ?? "", ["ScoreRank"] = rank, ["LastScoreRank"] = last,
                ["Score"] = t?.Score ?? 0, ["Trophy"] = t?.Trophy ?? 0,
                // 1001: entrance for this week's top 100, 1002: for last week's top 100, 0: none
                ["EnterEffectId"] = rank is > 0 and <= 100 ? 1001 : last is > 0 and <= 100 ? 1002 : 0,
            });
        }

        // ---- PK rooms ----

        GameRoom RoomOf(Account acc) => rooms.Values.FirstOrDefault(r => r.Members.Any(m => m.UserId == acc.UserId));

        Account AccountById(string id) => accountsByName.Values.Concat(accountsByToken.Values).FirstOrDefault(a => a.UserId == id);

        /// <summary>The room as RoomMgr.GetRoom reads it; `full` adds FullData (camps with their users, the gifts so far).</summary>
        JsonObject RoomJson(GameRoom r, bool full, string newcomer)
        {
            var camps = (J.Arr(r.Config, "Camps") ?? new JsonArray()).Select(c => (int)J.Long(c, "Camp")).ToList();
            var users = r.Gifts.OfType<JsonObject>().Where(g => !string.IsNullOrEmpty(J.Str(g, "UserId")))
                .GroupBy(g => J.Str(g, "UserId")).Select(g => g.Last()).ToList();
            var o = new JsonObject
            {
                ["Id"] = r.Id, ["PkId"] = r.PkId, ["Theme"] = r.Theme, ["Config"] = r.Config.DeepClone(),
                ["Seconds"] = Math.Max(0, r.Seconds - (int)(DateTime.Now - r.Created).TotalSeconds),
                ["Authors"] = new JsonArray(r.Members.Select(m => (JsonNode)new JsonObject
                {
                    ["AuthorId"] = m.UserId, ["RoomId"] = r.Id, ["Nickname"] = AccountById(m.UserId)?.Name ?? "",
                    ["Avatar"] = "", ["Seat"] = m.Seat, ["IsNew"] = m.UserId == newcomer,
                }).ToArray()),
                ["AuthorNum"] = r.Members.Count, ["UserNum"] = r.LiveUserNum >= 0 ? r.LiveUserNum : users.Count,
                ["ScorePool"] = r.ScorePool,
            };
            if (full)
                o["FullData"] = new JsonObject
                {
                    ["Camps"] = new JsonArray(camps.Select(c => (JsonNode)new JsonObject
                    {
                        ["Camp"] = c,
                        ["Users"] = new JsonArray(users.Where(g => J.Int(g, "Camp") == c).Select(g => (JsonNode)new JsonObject
                        { ["UserId"] = J.Str(g, "UserId"), ["Nickname"] = J.Str(g, "Nickname") ?? "", ["Avatar"] = J.Str(g, "AvatarUrl") ?? "" }).ToArray()),
                    }).ToArray()),
                    ["List"] = r.Gifts.DeepClone(),
                };
            return o;
        }

        void AddGifts(GameRoom r, JsonArray gifts)
        {
            foreach (var g in (gifts ?? new JsonArray()).OfType<JsonObject>())
                r.Gifts.Add(g.DeepClone());
        }

        /// <summary>Leaving a room whose PK is over happens on its own when the author creates or joins another.</summary>
        void LeaveEnded(Account acc) { var old = RoomOf(acc); if (old != null && old.Ended) Leave(old, acc); }

        void Leave(GameRoom r, Account acc)
        {
            r.Members.RemoveAll(m => m.UserId == acc.UserId);
            if (r.Members.Count == 0) rooms.Remove(r.Id);
            else if (!r.Ended) Notify(r, null);
        }

        /// <summary>pvp_room (PkId, Authors) to the room's members other than the newcomer.</summary>
        void Notify(GameRoom r, string newcomer)
        {
            var authors = RoomJson(r, false, newcomer)["Authors"];
            foreach (var m in r.Members.Where(m => m.UserId != newcomer))
                outbox.Add((m.UserId, "pvp_room", new JsonObject { ["PkId"] = r.PkId, ["Authors"] = authors.DeepClone() }));
        }

        Reply CreateRoom(Account acc, JsonObject p)
        {
            var config = J.Obj(p, "Config");
            var camps = J.Arr(config, "Camps");
            if (camps == null || camps.Count < 2 || J.Get(p, "Theme") == null || J.Int(p, "Theme") < 0 || J.Int(p, "Seconds") <= 0)
                return Reply.Fail("Prepare/Key12", 12);   // no theme, no time or fewer than two camps
            LeaveEnded(acc);
            if (RoomOf(acc) != null) return Reply.Fail("Prepare/Key15", 15);   // already in a room
            config = (JsonObject)config.DeepClone();
            foreach (var c in J.Arr(config, "Camps").OfType<JsonObject>())
                if (J.Get(c, "Words") is not JsonArray) c["Words"] = new JsonArray();
            config["Layout"] ??= 2; config["Title"] ??= ""; config["Desc"] ??= ""; config["LikeAutoJoin"] ??= false;
            int n = ++lastRoom;
            var r = new GameRoom
            {
                Id = (100000 + n).ToString(), PkId = "pk" + (100000 + n), Theme = J.Int(p, "Theme"), Seconds = J.Int(p, "Seconds"),
                Created = DateTime.Now, Config = config, ScorePool = acc.ScorePool * 1000,   // rooms carry the pool in thousandths
            };
            r.Members.Add((acc.UserId, 1));
            AddGifts(r, J.Arr(p, "List"));
            rooms[r.Id] = r;
            return Reply.Ok(RoomJson(r, true, acc.UserId));
        }

        Reply JoinRoom(Account acc, JsonObject p)
        {
            if (!rooms.TryGetValue(J.Str(p, "Id") ?? "", out var r)) return Reply.Fail("Prepare/Key13", 13);   // no such room
            if (r.Ended) return Reply.Fail("Prepare/Key16", 16);                                                // its PK is over
            if (r.Members.Any(m => m.UserId == acc.UserId)) return Reply.Ok(RoomJson(r, true, null));          // already in it
            LeaveEnded(acc);
            if (RoomOf(acc) != null) return Reply.Fail("Prepare/Key15", 15);                                   // in another room
            if (r.Members.Count >= RoomCap) return Reply.Fail("Prepare/Key14", 14);                            // full
            int seat = Enumerable.Range(1, RoomCap).First(s => r.Members.All(m => m.Seat != s));
            r.Members.Add((acc.UserId, seat));
            r.Members.Sort((a, b) => a.Seat.CompareTo(b.Seat));
            AddGifts(r, J.Arr(p, "List"));
            Notify(r, acc.UserId);
            return Reply.Ok(RoomJson(r, true, acc.UserId));
        }

        Reply ExitRoom(Account acc)
        {
            var r = RoomOf(acc);
            if (r != null) Leave(r, acc);
            return Reply.Ok(new JsonObject { ["Id"] = r?.Id ?? "" });
        }

        Reply EndFrame(string pkId)
        {
            if (pkEnds.TryGetValue(pkId, out var end)) return Reply.Ok(end.DeepClone());
            return Reply.Fail(rooms.Values.Any(r => r.PkId == pkId) ? $"PK {pkId} is not over" : $"Unknown PK '{pkId}'", 3);
        }

        /// <summary>
        /// A pushed message passing through: pk_frame (with Data.PkId) updates that room's pool and audience;
        /// pk_end settles the PK once (totals; Trophy/ScoreRank/ScoreSubRank filled in where the pusher left them
        /// out), ends its room and is kept for rs_end_frame.
        /// </summary>
        public void OnPush(string evt, JsonObject payload)
        {
            lock (gate)
            {
                var data = J.Obj(payload, "Data");
                string pkId = J.Str(data, "PkId") ?? "";
                if (evt == "pk_frame" && data != null)
                    foreach (var r in rooms.Values.Where(r => r.PkId == pkId))
                    {
                        r.ScorePool = J.Long(data, "ScorePool");
                        if (J.Get(data, "UserNum") != null) r.LiveUserNum = J.Int(data, "UserNum");
                    }
                if (evt != "pk_end" || data == null) return;
                if (pkEnds.TryGetValue(pkId, out var done)) { payload["Data"] = done.DeepClone(); return; }
                Settle(J.Arr(data, "List"), J.Int(data, "WinCamp"), J.Long(data, "ScorePool"), false, out var rows);
                var users = J.Arr(data, "List")?.OfType<JsonObject>().ToList() ?? new();
                for (int i = 0; i < users.Count; i++)
                    foreach (var key in new[] { "Trophy", "ScoreRank", "ScoreSubRank" })
                        if (J.Get(users[i], key) == null) users[i][key] = rows[i][key].DeepClone();
                if (pkId == "") return;
                pkEnds[pkId] = (JsonObject)data.DeepClone();
                foreach (var r in rooms.Values.Where(r => r.PkId == pkId)) r.Ended = true;
            }
        }
    }
}
