// Stand-in for the game server the client's Http posts to: answers ServerAPI's methods (MobileSync, GetFriends, SendNotified, GetNotified, AcceptGift) from players and notifications kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Player
    {
        public string Sid;
        // Best score of each level, in level order.
        public List<long> Scores = new List<long>();
        public int Coins;
        // 1 + the episode gates opened by friends' unlock gifts (three friends a gate).
        public int Episode = 1;
        // Who sent each accepted unlock gift, and for which gate.
        public List<(int Episode, string Sid)> Unlocks = new List<(int, string)>();
    }

    // type 2 asks, type 3 gives; item 11 is a life, 10 an episode unlock, others boosters.
    public class Notification
    {
        public int Id;
        public string From;
        public string To;
        public int Type;
        public int Item;
        public string Message;
    }

    public class Server
    {
        public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        // Notifications not yet answered or accepted.
        public readonly List<Notification> Notifications = new List<Notification>();
        int lastId;
        HttpListener listener;

        // Listens on this machine's loopback address at the port (0: a free one) and returns the base URL; any path under it answers.
        public string Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string url = "http://" + IPAddress.Loopback + ":" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return url;
        }

        // Stopping ends the serving thread: the wait for a request then fails, and that is no fault.
        volatile bool stopped;

        public void Stop() { stopped = true; listener.Close(); }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) when (stopped) { return; }
                // The client posts a url-encoded form: its template (token, SID, sns) and the method's fields.
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                JObject answer;
                try
                {
                    answer = Answer(form);
                }
                catch (Exception)
                {
                    answer = null;
                }
                context.Response.StatusCode = answer == null ? 400 : 200;
                byte[] body = Encoding.UTF8.GetBytes((answer ?? new JObject { ["error"] = "bad request" }).ToString(Formatting.None));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        JObject Answer(NameValueCollection form)
        {
            string sid = form["SID"] ?? throw new ArgumentException("no SID");
            if (!Players.TryGetValue(sid, out Player me)) Players[sid] = me = new Player { Sid = sid };
            switch (form["method"])
            {
                case "MobileSync": return MobileSync(me, form);
                case "GetFriends": return GetFriends(me, form["sids"]);
                case "SendNotified": return SendNotified(me, form);
                case "GetNotified":
                    return new JObject { ["notifications"] = new JArray(Notifications.Where(n => n.To == sid).Select(n =>
                        new JObject { ["id"] = n.Id, ["sid"] = n.From, ["type"] = n.Type, ["item"] = n.Item, ["message"] = n.Message })) };
                case "AcceptGift": return AcceptGift(me, int.Parse(form["id"]));
                default: return null;
            }
        }

        // Keeps the best score of each level and, when coin is not negative, takes it as the balance.
        JObject MobileSync(Player me, NameValueCollection form)
        {
            long[] scores = form["scores"].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToArray();
            for (int i = 0; i < scores.Length; i++)
            {
                if (i == me.Scores.Count) me.Scores.Add(scores[i]);
                else me.Scores[i] = Math.Max(me.Scores[i], scores[i]);
            }
            int coin = int.Parse(form["coin"]);
            if (coin >= 0) me.Coins = coin;
            return new JObject
            {
                ["success"] = true,
                ["history"] = History(me),
                ["game"] = new JObject { ["currency"] = me.Coins, ["episode"] = me.Episode },
            };
        }

        // The friends among sids who play, each as seen by me: the gates they opened for me, asks and gifts still pending between us, their scores.
        JObject GetFriends(Player me, string sids)
        {
            JObject friends = new JObject();
            foreach (string sid in sids.Split(','))
            {
                if (sid == me.Sid || !Players.TryGetValue(sid, out Player friend)) continue;
                friends[sid] = new JObject
                {
                    ["episodes"] = new JArray(me.Unlocks.Where(u => u.Sid == sid).Select(u => u.Episode)),
                    ["petitions"] = new JObject { ["life"] = Pending(me.Sid, sid, 2).Any(n => n.Item == 11), ["episode"] = Pending(me.Sid, sid, 2).Any(n => n.Item == 10) },
                    ["received"] = Gifts(Pending(sid, me.Sid, 3)),
                    ["sended"] = Gifts(Pending(me.Sid, sid, 3)),
                    ["history"] = History(friend),
                };
            }
            return new JObject { ["friends"] = friends };
        }

        // A notification to each of fids; a non-zero id is the one of mine this answers, which is then done.
        JObject SendNotified(Player me, NameValueCollection form)
        {
            foreach (string to in form["fids"].Split(','))
            {
                Notifications.Add(new Notification { Id = ++lastId, From = me.Sid, To = to, Type = int.Parse(form["type"]), Item = int.Parse(form["item"]), Message = form["message"] });
            }
            int answered = int.Parse(form["id"]);
            Notifications.RemoveAll(n => n.Id == answered && n.To == me.Sid);
            return new JObject { ["success"] = true };
        }

        // Takes a gift of mine out of the inbox; an unlock gift counts its sender toward my next gate.
        JObject AcceptGift(Player me, int id)
        {
            Notification gift = Notifications.Find(n => n.Id == id && n.To == me.Sid && n.Type == 3);
            if (gift == null) return new JObject { ["success"] = false };
            Notifications.Remove(gift);
            if (gift.Item == 10 && !me.Unlocks.Contains((me.Episode + 1, gift.From)))
            {
                me.Unlocks.Add((me.Episode + 1, gift.From));
                if (me.Unlocks.Count(u => u.Episode == me.Episode + 1) == 3) me.Episode++;
            }
            return new JObject { ["success"] = true };
        }

        IEnumerable<Notification> Pending(string from, string to, int type)
        {
            return Notifications.Where(n => n.From == from && n.To == to && n.Type == type);
        }

        static JObject Gifts(IEnumerable<Notification> gifts)
        {
            return new JObject { ["life"] = gifts.Any(n => n.Item == 11), ["boosters"] = new JArray(gifts.Where(n => n.Item != 10 && n.Item != 11).Select(n => n.Item)) };
        }

        // The server keeps no stars (the client sends scores only), so each level's stars read 0.
        static JArray History(Player player)
        {
            return new JArray(player.Scores.Select(s => new JObject { ["scores"] = s, ["stars"] = 0 }));
        }
    }
}
