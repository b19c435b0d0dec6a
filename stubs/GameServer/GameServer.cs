// Plain stand-in for the game's PHP servers (heroevo2_server.php, heroevo2_infiniteDef.php, heroevo2_pvp.php,
// heroevo2_tagMatch.php, heroevo2_basiccoupon.php, the old heroevo_server.php and hero2_coupon_0124.php, and the
// receipt check CheckReceipt_defense.html). It answers by path and query (GET query string and POST form fields)
// in the formats the game's scripts parse, computed from one in-memory store per instance; nothing goes to disk.
// Data files beside it (read from AppContext.BaseDirectory): coupons.txt (code;gold;meat;ruby;stone), blacklist.txt (IDs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class GameServer
{
    // Salts exactly as the scripts hash them (Key = md5 lowercase hex).
    const string Salt = "SALT_PLACEHOLDER";   // ServerDataManager, ServerShopManager
    const string IdefSalt = "raldavo";        // Id_ServerManager: md5("raldavo" + ID + "infinite")
    const string PvpSalt = "YOUR_KEY_SALT";   // BattleServerManager: md5("YOUR_KEY_SALT" + ID + ClearStage)
    const int IdefTicketsPerDay = 20;         // InfiniteLoungeManager shows "N / 20"
    const int PvpTicketsPerDay = 10;          // TeamBattleLounge shows "N / 10"
    const int RankingRows = 100;

    // What each restore gives back: the uploaded fields, in the order ServerDataManager's restore parser reads them.
    static readonly string[] PlayerFields = { "UserGold", "UserMeat", "UserRuby", "UserStone", "GameStart" };
    static readonly string[] GameFields = { "ClearNinja", "AmountNinja", "NinjaLevelAtt", "NinjaLevelEnr", "DontEvo",
        "ClearStage", "PlayingStage", "TeamNinjaPos", "LockSlot", "TeamHeroNum", "HeroActive", "HeroLevelAtt",
        "HeroLevelEnr", "HeroLevelSkill", "SoulCallCount", "SoulSlotNum", "SoulData", "EvoNinjaLevel", "TutorialNum" };
    static readonly string[] ItemFields = { "AutoSpawn", "AutoEvo", "AutoRuby", "MoveItem", "SpeedItem",
        "SkillLevel", "MagicLevel", "UserMission", "AutoBattle" };
    static readonly string[] BossFields = { "BossClear", "BossKill", "BossReward" };
    // The shop restore reads 9 values into SpecialPack3..11 (= NewPack2..10); AutoPvpPack comes back as the item's AutoBattle.
    static readonly string[] ShopFields = { "NewPack2", "NewPack3", "NewPack4", "NewPack5", "NewPack6",
        "NewPack7", "NewPack8", "NewPack9", "NewPack10" };
    static readonly string[] BackupKinds = { "player", "game", "item", "boss", "shop" };

    // The old coupon replies ServerDataManager.CouponCheck knows: b1..b7 → rubies, stones.
    static readonly string[] OldCouponReplies = { "b1", "b2", "b3", "b4", "b5", "b6", "b7" };
    static readonly long[,] OldCouponRewards = { { 300, 0 }, { 700, 300 }, { 500, 0 }, { 700, 200 }, { 3000, 500 }, { 300, 0 }, { 700, 0 } };

    class User
    {
        public string Id, Nick, Gid;
        public Dictionary<string, Dictionary<string, string>> Backups = new Dictionary<string, Dictionary<string, string>>();
        public List<long> Purchases;
        public int? ClearStage;                       // defense ranking
        public int TeamHeroNum;
        public bool InIdef; public int IdefHero; public long KillPoint;
        public DateTime IdefTicketDay; public int IdefTicketsUsed; public DateTime IdefRewardDay;
        public Dictionary<string, string> Team;       // team battle: the last pvpmemberdata_upload
        public long BattleScore;
        public DateTime PvpTicketDay; public int PvpTicketsUsed; public DateTime PvpRewardDay;
        public HashSet<string> Coupons = new HashSet<string>();
    }

    class Coupon { public string Code; public long Gold, Meat, Ruby, Stone; }

    class Entry { public User User; public long Score; public int Hero; }

    readonly int port;
    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly List<Coupon> coupons = new List<Coupon>();
    readonly HashSet<string> blacklist = new HashSet<string>();
    HttpListener listener;
    Thread loop;

    public GameServer(int port)
    {
        this.port = port;
        foreach (string line in DataLines("coupons.txt"))
        {
            string[] p = line.Split(';');
            long g, m, r, s;
            if (p.Length >= 5 && long.TryParse(p[1], out g) && long.TryParse(p[2], out m) && long.TryParse(p[3], out r) && long.TryParse(p[4], out s))
                coupons.Add(new Coupon { Code = p[0].Trim(), Gold = g, Meat = m, Ruby = r, Stone = s });
        }
        foreach (string line in DataLines("blacklist.txt")) blacklist.Add(line);
    }

    public void Start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        loop = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
        loop.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        try { listener.Stop(); listener.Close(); } catch (Exception) { }
        if (loop != null) loop.Join(2000);
        listener = null;
        loop = null;
    }

    static IEnumerable<string> DataLines(string file)
    {
        string path = Path.Combine(AppContext.BaseDirectory, file);
        if (!File.Exists(path)) yield break;
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.Length > 0 && !line.StartsWith("#")) yield return line;
        }
    }

    // ---------------------------------------------------------------- HTTP

    void Loop()
    {
        HttpListener l = listener;
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = l.GetContext(); }
            catch (Exception) { return; }   // stopped
            try { Handle(ctx); }
            catch (Exception e) { try { Reply(ctx, 500, "server error: " + e.Message); } catch (Exception) { } }
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        string raw = ctx.Request.RawUrl ?? "/";
        int q = raw.IndexOf('?');
        string path = WebUtility.UrlDecode(q < 0 ? raw : raw.Substring(0, q));
        Dictionary<string, string> f = new Dictionary<string, string>(StringComparer.Ordinal);
        ParseUrlEncoded(q < 0 ? "" : raw.Substring(q + 1), f);
        if (ctx.Request.HasEntityBody)
            using (StreamReader body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) ParseUrlEncoded(body.ReadToEnd(), f);
        string text;
        lock (users) text = Answer(path, f);
        if (text == null) Reply(ctx, 404, "unknown request");
        else Reply(ctx, 200, text);
    }

    static void Reply(HttpListenerContext ctx, int status, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    // a=b&c=d, decoded as PHP does (+ is a space); the last of a repeated name wins.
    static void ParseUrlEncoded(string s, Dictionary<string, string> f)
    {
        foreach (string pair in s.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            f[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
    }

    // ---------------------------------------------------------------- routing

    string Answer(string path, Dictionary<string, string> f)
    {
        switch (path)
        {
            case "/Defense/heroevo2_server.php": return MainServer(f);
            case "/heroevo_server.php": return OldServer(f);
            case "/Defense/heroevo2_infiniteDef.php": return InfiniteDefense(f);
            case "/Defense/heroevo2_pvp.php": return TeamBattle(f);
            case "/Defense/heroevo2_tagMatch.php": return TagMatch(f);
            case "/Defense/heroevo2_basiccoupon.php": return BasicCoupon(f);
            case "/hero2_coupon_0124.php": return OldCoupon(f);
            case "/CheckReceipt_defense.html": return "Receipt_Fail";   // the stand-in never verifies a purchase
        }
        return null;
    }

    // The request's operation: the value of its Type / Type_Game / Type_Restore_Player / ... field.
    static string Op(Dictionary<string, string> f)
    {
        foreach (KeyValuePair<string, string> kv in f)
            if (kv.Key.StartsWith("Type", StringComparison.Ordinal)) return kv.Value;
        return "";
    }

    string MainServer(Dictionary<string, string> f)
    {
        string id = Get(f, "ID");
        User u = Find(id);
        switch (Op(f))
        {
            case "idchecking":
                return Registered(u) ? "ID_OK" : "ID_NO";

            case "nickname_regist":
            {
                string nick = Get(f, "NICK");
                if (!KeyOk(f, Salt + nick + id)) return "nick_nokey";
                if (users.Values.Any(x => x.Nick == nick && x.Id != id)) return "nick_rep";
                Add(id).Nick = nick;
                return "nick_ok";
            }

            case "devicechecking":
                if (blacklist.Contains(id)) return "BlackList";
                if (!Registered(u)) return "ID_NO";
                if (!string.IsNullOrEmpty(u.Gid) && Get(f, "GID") != u.Gid) return "Other_Device";
                return "Same_Device";

            case "playerdata_upload":
            {
                string answer = Backup(f, "player", "playerdata");
                if (answer != "Key_Error")
                {
                    u = Find(id);
                    if (Get(f, "GID").Length > 0) u.Gid = Get(f, "GID");
                    u.ClearStage = (int)Num(f, "ClearStage");
                    u.TeamHeroNum = (int)Num(f, "TeamHeroNum");
                }
                return answer;
            }
            case "gamedata_upload": return Backup(f, "game", "gamedata");
            case "itemdata_upload": return Backup(f, "item", "itemdata");
            case "bossdata_upload": return Backup(f, "boss", "bossdata");
            case "shopdata_upload": return Backup(f, "shop", "shopdata");

            case "restorerun":
                return u != null && BackupKinds.Any(k => u.Backups.ContainsKey(k)) ? "Restore_Enable" : "Restore_Disable";

            case "playerdata_download": return Restore(f, "player", PlayerFields);
            case "gamedata_download": return Restore(f, "game", GameFields);
            case "itemdata_download": return Restore(f, "item", ItemFields);
            case "bossdata_download": return Restore(f, "boss", BossFields);
            case "shopdata_download": return Restore(f, "shop", ShopFields);

            case "clearstage_upload":
                if (!KeyOk(f, Salt + id + "clearstage")) return "Key_Error";
                if (!Registered(u)) return "No_User";
                u.ClearStage = (int)Num(f, "ClearStage");
                u.TeamHeroNum = (int)Num(f, "TeamHeroNum");
                return "update_OK";

            case "defense_ranking_receive": return Rows(Board("defense"));
            case "myranking_stage_village": return MyRank(Board("defense"), id).ToString();

            case "purchase_upload":   // ServerShopManager.PurchaseAction: Packs = 18 flags joined by '|', summed per ID
            {
                if (!KeyOk(f, Salt + id + "purchase")) return "Key_Error";
                User p = Add(id);
                bool had = p.Purchases != null;
                if (!had) p.Purchases = new List<long>();
                string[] packs = Get(f, "Packs").Split('|');
                for (int i = 0; i < packs.Length; i++)
                {
                    long n;
                    long.TryParse(packs[i], out n);
                    if (i < p.Purchases.Count) p.Purchases[i] += n; else p.Purchases.Add(n);
                }
                return had ? "update_OK" : "insert_OK";
            }
        }
        return null;
    }

    // heroevo_server.php?Type=devicechange&ID&GID (DeviceChangeRun) or &AID (DeviceChangeResult).
    string OldServer(Dictionary<string, string> f)
    {
        if (Op(f) != "devicechange") return null;
        User u = Find(Get(f, "ID"));
        if (!Registered(u)) return "Change_Fail";
        u.Gid = f.ContainsKey("GID") ? Get(f, "GID") : Get(f, "AID");
        return "Change_Ok";
    }

    string InfiniteDefense(Dictionary<string, string> f)
    {
        string id = Get(f, "ID");
        User u = Find(id);
        bool keyOk = KeyOk(f, IdefSalt + id + "infinite");
        switch (Op(f))
        {
            case "idefdata_upload":
            {
                if (!keyOk) return "Key_Error";
                u = Add(id);
                bool had = u.InIdef;
                u.InIdef = true;
                u.IdefHero = (int)Num(f, "HeroTeamNum");
                return had ? "update_OK" : "insert_OK";
            }
            case "idefPlayData":
            {
                if (!keyOk) return "Key_Error";
                if (u == null || !u.InIdef) return "UserData_NO";
                int left = UseTickets(ref u.IdefTicketDay, ref u.IdefTicketsUsed, (int)Num(f, "TicketUsed"), IdefTicketsPerDay);
                u.KillPoint += Math.Max(0, Num(f, "GetMonsterKill"));
                return (u.Nick ?? "") + ";" + left + ";" + u.KillPoint;
            }
            // Two callers with two keys (lounge: md5("raldavo"+ID+"infinite"), village: md5(S+ID+clearStage)):
            // the village key needs the client's clear stage, which the request does not carry, so it is not checked.
            case "idefranking_receive": return Rows(Board("idef"));
            case "myranking": return RankOfScore(Board("idef"), Num(f, "GetMonsterKill")).ToString();
            case "myranking_infinite_village": return MyRank(Board("idef"), id).ToString();
            case "idefrankingreward_receive":
            {
                if (!keyOk) return "Key_Error";
                int rank = RewardRank(u, Board("idef"), false);
                if (rank == 0) return "";
                int n = 11 - rank;   // 10 for the first, 1 for the tenth
                // total(rank);meats;gold;stones
                return rank + ";" + (n * 500) + ";" + (n * 10) + ";" + (n * 10);
            }
        }
        return null;
    }

    string TeamBattle(Dictionary<string, string> f)
    {
        string id = Get(f, "ID");
        User u = Find(id);
        bool keyOk = KeyOk(f, PvpSalt + id + Get(f, "ClearStage"));
        switch (Op(f))
        {
            case "pvpmemberdata_upload":
            {
                if (!keyOk) return "Key_Error";
                u = Add(id);
                bool had = u.Team != null;
                u.Team = new Dictionary<string, string>(f);
                return had ? "update_OK" : "insert_OK";
            }
            case "battlePlayData":
            {
                if (!keyOk) return "Key_Error";
                if (u == null || u.Team == null) return "UserData_NO";
                int left = UseTickets(ref u.PvpTicketDay, ref u.PvpTicketsUsed, (int)Num(f, "TicketUsed"), PvpTicketsPerDay);
                u.BattleScore += Num(f, "GetBattleScore");
                return (u.Nick ?? "") + ";" + left + ";" + u.BattleScore;
            }
            case "teamBattleSetting":
            {
                if (!keyOk) return "Key_Error";
                if (u == null || u.Team == null) return "UserData_NO";
                long want = Num(f, "MatchingNum");
                // the other stored team whose clear stage is nearest MatchingNum (the first stored on a tie)
                User opp = users.Values.Where(x => x != u && x.Team != null)
                    .OrderBy(x => Math.Abs(Num(x.Team, "ClearStage") - want)).FirstOrDefault();
                if (opp == null) return "Matching_Fail";
                Dictionary<string, string> t = opp.Team;
                return string.Join(";", new[] { opp.Nick ?? "", Get(t, "TeamNinja"), Get(t, "NinjaAttack"), Get(t, "NinjaEnergy"),
                    Get(t, "NinjaSpeed"), Get(t, "NinjaCritical"), Get(t, "NinjaAvoid"), opp.BattleScore.ToString() });
            }
            // Lounge key md5("YOUR_KEY_SALT"+ID+clearStage), village key md5(S+ID+clearStage): no ClearStage sent, not checked.
            case "teamranking_receive": return Rows(Board("team"));
            case "myranking": return RankOfScore(Board("team"), Num(f, "PlayerBattleScore")).ToString();
            case "myranking_team_village": return MyRank(Board("team"), id).ToString();
            case "pvprankingreward_receive":
            {
                if (!keyOk) return "Key_Error";
                int rank = RewardRank(u, Board("team"), true);
                if (rank == 0) return "";
                int n = 11 - rank;
                // ruby;meat;stone
                return (n * 10) + ";" + (n * 500) + ";" + (n * 10);
            }
        }
        return null;
    }

    // No script uploads tag-match results, so the tag-match board is empty: "Ranker_NO", and rank 0.
    string TagMatch(Dictionary<string, string> f)
    {
        switch (Op(f))
        {
            case "teamranking_receive": return "Ranker_NO";
            case "myranking_tagmatch_village": return "0";
        }
        return null;
    }

    // heroevo2_basiccoupon.php?Type=coupon_basic&ID&CouponNum&Key → NoCoupon / Used / Key Error / "gold;meat;ruby;stone".
    string BasicCoupon(Dictionary<string, string> f)
    {
        if (Op(f) != "coupon_basic") return null;
        string id = Get(f, "ID");
        if (!KeyOk(f, Salt + id + "basiccoupon")) return "Key Error";
        Coupon c = FindCoupon(Get(f, "CouponNum"));
        if (c == null) return "NoCoupon";
        if (!Add(id).Coupons.Add(c.Code.ToUpperInvariant())) return "Used";
        return c.Gold + ";" + c.Meat + ";" + c.Ruby + ";" + c.Stone;
    }

    // hero2_coupon_0124.php?coupon=CODE&name=ID → "c" no such coupon, "a" used, else the b1..b7 reply giving its reward.
    string OldCoupon(Dictionary<string, string> f)
    {
        Coupon c = FindCoupon(Get(f, "coupon"));
        if (c == null || c.Gold != 0 || c.Meat != 0) return "c";
        string reply = null;
        for (int i = 0; i < OldCouponReplies.Length && reply == null; i++)
            if (OldCouponRewards[i, 0] == c.Ruby && OldCouponRewards[i, 1] == c.Stone) reply = OldCouponReplies[i];
        if (reply == null) return "c";
        if (!Add(Get(f, "name")).Coupons.Add(c.Code.ToUpperInvariant())) return "a";
        return reply;
    }

    // ---------------------------------------------------------------- store helpers

    User Find(string id)
    {
        User u;
        return users.TryGetValue(id, out u) ? u : null;
    }

    User Add(string id)
    {
        User u = Find(id);
        if (u == null) { u = new User { Id = id }; users[id] = u; }
        return u;
    }

    static bool Registered(User u) { return u != null && u.Nick != null; }

    Coupon FindCoupon(string code)
    {
        return coupons.FirstOrDefault(c => string.Equals(c.Code, code.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    string Backup(Dictionary<string, string> f, string kind, string keyWord)
    {
        string id = Get(f, "ID");
        if (!KeyOk(f, Salt + id + keyWord)) return "Key_Error";
        User u = Add(id);
        bool had = u.Backups.ContainsKey(kind);
        u.Backups[kind] = new Dictionary<string, string>(f);
        return had ? "update_OK" : "insert_OK";
    }

    string Restore(Dictionary<string, string> f, string kind, string[] fields)
    {
        string id = Get(f, "ID");
        if (!KeyOk(f, Salt + "_restore" + id)) return "Key Error";
        User u = Find(id);
        Dictionary<string, string> b;
        if (u == null || !u.Backups.TryGetValue(kind, out b)) return "NoData";
        return string.Join(";", fields.Select(n => Get(b, n)));
    }

    static int UseTickets(ref DateTime day, ref int used, int spent, int perDay)
    {
        if (day != DateTime.Today) { day = DateTime.Today; used = 0; }
        used = Math.Min(perDay, used + Math.Max(0, spent));
        return perDay - used;
    }

    List<Entry> Board(string mode)
    {
        List<Entry> list = new List<Entry>();
        foreach (User u in users.Values)
        {
            if (mode == "defense" && u.ClearStage.HasValue) list.Add(new Entry { User = u, Score = u.ClearStage.Value, Hero = u.TeamHeroNum });
            if (mode == "idef" && u.InIdef) list.Add(new Entry { User = u, Score = u.KillPoint, Hero = u.IdefHero });
            if (mode == "team" && u.Team != null) list.Add(new Entry { User = u, Score = u.BattleScore, Hero = (int)Num(u.Team, "HeroTeamNum") });
        }
        return list;
    }

    // "nick;score;teamHeroNum;rank" joined by '#', best first, no trailing '#'; "Ranker_NO" when nobody is on the board.
    static string Rows(List<Entry> board)
    {
        if (board.Count == 0) return "Ranker_NO";
        return string.Join("#", board.OrderByDescending(e => e.Score).Take(RankingRows)
            .Select(e => (e.User.Nick ?? "") + ";" + e.Score + ";" + e.Hero + ";" + RankOfScore(board, e.Score)));
    }

    static int RankOfScore(List<Entry> board, long score) { return 1 + board.Count(e => e.Score > score); }

    // The ID's rank on the board; 0 when it is not on it.
    static int MyRank(List<Entry> board, string id)
    {
        Entry me = board.FirstOrDefault(e => e.User.Id == id);
        return me == null ? 0 : RankOfScore(board, me.Score);
    }

    // A ranking reward: once a day, for an ID in the top 10 with a score above 0. Returns its rank, or 0 for no reward.
    static int RewardRank(User u, List<Entry> board, bool teamBattle)
    {
        if (u == null || (teamBattle ? u.PvpRewardDay : u.IdefRewardDay) == DateTime.Today) return 0;
        Entry me = board.FirstOrDefault(e => e.User == u);
        if (me == null || me.Score <= 0) return 0;
        int rank = RankOfScore(board, me.Score);
        if (rank > 10) return 0;
        if (teamBattle) u.PvpRewardDay = DateTime.Today; else u.IdefRewardDay = DateTime.Today;
        return rank;
    }

    static string Get(Dictionary<string, string> f, string name)
    {
        string v;
        return f.TryGetValue(name, out v) && v != null ? v : "";
    }

    static long Num(Dictionary<string, string> f, string name)
    {
        long n;
        return long.TryParse(Get(f, name).Trim(), out n) ? n : 0;
    }

    static bool KeyOk(Dictionary<string, string> f, string plain)
    {
        return string.Equals(Get(f, "Key"), Md5(plain), StringComparison.OrdinalIgnoreCase);
    }

    static string Md5(string value)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(value));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }
}
