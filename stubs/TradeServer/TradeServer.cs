// Stand-in for the broker's trading server that the terminal's client library talks to.
// It listens on 127.0.0.1 at the port given on the command line and serves, from TradeServer.txt
// beside it, logins, accounts, exchanges and securities. It computes a moving price per security
// (a slow reference curve plus a mean-reverting walk) with trades and a DOM, history bars for any
// interval, order handling (limit, market, stop, stop-limit, take-stop, iceberg, expiry, IQ; cancel
// and move), positions, own trades, closed positions and money per account, alerts, a personal
// message channel and a news channel "*NEWS" that reports each whole percent a price crosses
// away from or back towards its session open.
//
// Protocol: UTF-8 lines, fields separated by TAB. Text fields are percent-encoded, numbers use the
// invariant culture, times are DateTime ticks. A list is one field: records separated by '|',
// their fields by ';'. Requests that expect an answer carry a context number that the answer
// repeats. Client: LOGIN, SUB/UNSUB (Q quotes, T trades, D DOM, C channel, P portfolio), PFREQ,
// HIST, ORDER, CANCEL, MOVE, DESCR, ALERTADD, ALERTDEL, ALERTS, MSGS, PING. Server: ERR, EXCH, SEC,
// ACC, LOGON, Q, T, D, O, MT, P, CP, M, RES, PRES, HIST, ALERTS, MSGS, NEWMSG, DESCR, TIME, PONG.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TradeServer
{
    public class Server
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: TradeServer.exe <port> [data file] [tick ms]");
                return 2;
            }
            var server = new Server(args.Length > 1 ? args[1] : null, args.Length > 2 ? int.Parse(args[2]) : 250);
            Console.WriteLine("TradeServer listening on 127.0.0.1:" + server.Start(port));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // ---- model ----
        class Sec
        {
            public string Exchange, Code, ShortName, LatinName, Type, TypeId, Maturity;
            public double Step, Lot, Punkt, Face, Start, Last, Bid, Ask, Open, High, Low, Close, Volume, Dev;
            public int Id, NewsLevel;
            public long Seed;
            public readonly SortedDictionary<long, double[]> Minutes = new SortedDictionary<long, double[]>();
            public readonly List<double[]> Ticks = new List<double[]>();
            public bool IsForward => Exchange == "RTS_FUT";
            public double Mult => IsForward ? Punkt / Step : Lot * Punkt;
        }

        class Account { public string Portfolio, Name, Exchange, Edp; public double Cash, Commission; }

        class Order
        {
            public long Id, Mark;
            public string Pf, Exch, Sec, CondExch, CondSec, CancelDescr = "";
            public int Action, Type, State = 2, Validity, Cond, Behavior, Version;
            public double Price, Stop, Take, Amount, Executed, CondVal, Step;
            public bool Triggered;
            public DateTime Time;
            public bool Active => State == 1 || State == 2 || State == 6;
            public bool Buy => Action == 1 || Action == 4;
        }

        class Pos { public double Qty, Avg; public long OpenOrder; public string Exch, Sec; public DateTime Time; }

        class AlertRec
        {
            public long No;
            public string Exch, Sec, Workspace, Sound, Email, Sms;
            public int Field, Cond, Days, Flags, Status = 10;
            public double Value, FiredValue;
            public DateTime Created, Fired;
        }

        class Msg { public long Id; public DateTime Time; public string Sender, Title, Body; }

        class User
        {
            public string Name, Password;
            public List<string> Portfolios = new List<string>();
            public List<AlertRec> Alerts = new List<AlertRec>();
            public List<Msg> Messages = new List<Msg>();
        }

        class Session
        {
            public TcpClient Tcp;
            public StreamWriter Writer;
            public User User;
            public readonly HashSet<string> Subs = new HashSet<string>();
            public readonly HashSet<string> ActiveOnly = new HashSet<string>();
        }

        struct Raw { public string Text; public Raw(string t) { Text = t; } }

        const double MarginRate = 0.15;
        readonly object sync = new object();
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly List<string[]> exchanges = new List<string[]>();
        readonly Dictionary<string, Sec> secs = new Dictionary<string, Sec>();
        readonly List<Order> orders = new List<Order>();
        readonly Dictionary<string, Pos> positions = new Dictionary<string, Pos>();
        readonly List<string[]> trades = new List<string[]>();
        readonly List<string[]> closed = new List<string[]>();
        readonly List<Session> sessions = new List<Session>();
        readonly List<Msg> news = new List<Msg>();
        readonly Dictionary<string, TimeSpan[]> hours = new Dictionary<string, TimeSpan[]>();
        readonly Random random = new Random();
        readonly int tickMs;
        readonly DateTime startTime = DateTime.Now;
        DateTime day = DateTime.Today;
        TcpListener listener;
        volatile bool running;
        long nextOrder = 1000001, nextTrade = 5000001, nextAlert = 1, nextMessage = 1, tickCount;

        public Server(string dataFile, int tickMs)
        {
            this.tickMs = tickMs;
            dataFile = !string.IsNullOrEmpty(dataFile) ? dataFile : Path.Combine(Path.GetDirectoryName(new Uri(typeof(Server).Assembly.CodeBase).LocalPath), "TradeServer.txt");
            foreach (var line in File.ReadAllLines(dataFile, Encoding.UTF8))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                var f = line.Split(';');
                switch (f[0])
                {
                    case "login":
                        users[f[1]] = new User { Name = f[1], Password = f[2], Portfolios = f[3].Split(',').ToList() };
                        break;
                    case "account":
                        accounts[f[1]] = new Account { Portfolio = f[1], Name = f[2], Exchange = f[3], Cash = D(f[4]), Edp = f[5] };
                        break;
                    case "exchange":
                        exchanges.Add(new[] { f[1], f[2], f[3] });
                        break;
                    case "session":
                        hours[f[1]] = new[] { TimeSpan.Parse(f[2], CultureInfo.InvariantCulture), TimeSpan.Parse(f[3], CultureInfo.InvariantCulture) };
                        break;
                    case "security":
                        var s = new Sec
                        {
                            Exchange = f[1], Code = f[2], ShortName = f[3], LatinName = f[4], Type = f[5], TypeId = f[6],
                            Step = D(f[7]), Lot = D(f[8]), Punkt = D(f[9]), Face = D(f[10]), Start = D(f[11]), Maturity = f[12],
                            Id = secs.Count + 1, Seed = f[2].Aggregate(17L, (h, c) => h * 31 + c)
                        };
                        s.Last = s.Open = s.High = s.Low = s.Close = Round(s, Reference(s, DateTime.Now));
                        s.Bid = Round(s, s.Last - s.Step);
                        s.Ask = Round(s, s.Last + s.Step);
                        secs[s.Code] = s;
                        break;
                }
            }
        }

        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "TradeServer accept" }.Start();
            new Thread(TickLoop) { IsBackground = true, Name = "TradeServer ticks" }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
            lock (sync)
                foreach (var s in sessions.ToArray()) Close(s);
        }

        // ---- network ----
        void AcceptLoop()
        {
            while (running)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); }
                catch { return; }
                tcp.NoDelay = true;
                var session = new Session { Tcp = tcp, Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { NewLine = "\n" } };
                new Thread(() => ReadLoop(session)) { IsBackground = true, Name = "TradeServer session" }.Start();
            }
        }

        void ReadLoop(Session session)
        {
            try
            {
                var reader = new StreamReader(session.Tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (sync)
                    {
                        try { Handle(session, line.Split('\t')); }
                        catch (Exception ex) { Console.Error.WriteLine("TradeServer: " + ex.Message + " in " + line); }
                    }
                    if (session.Tcp == null) return;
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (sync) Close(session);
        }

        void Close(Session s)
        {
            sessions.Remove(s);
            try { s.Tcp?.Close(); } catch { }
            s.Tcp = null;
        }

        static string E(string s) => Uri.EscapeDataString(s ?? "");
        static double D(string s) => string.IsNullOrEmpty(s) ? 0 : double.Parse(s, CultureInfo.InvariantCulture);
        static long L(string s) => long.Parse(s, CultureInfo.InvariantCulture);
        static int I(string s) => int.Parse(s, CultureInfo.InvariantCulture);

        static string F(object o)
        {
            switch (o)
            {
                case Raw r: return r.Text;
                case string s: return E(s);
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case DateTime t: return t.Ticks.ToString(CultureInfo.InvariantCulture);
                case bool b: return b ? "1" : "0";
                default: return Convert.ToString(o, CultureInfo.InvariantCulture);
            }
        }

        static string Rec(params object[] fields) => string.Join(";", fields.Select(F));

        static Raw List(IEnumerable<string> records) => new Raw(string.Join("|", records));

        void Send(Session s, params object[] fields)
        {
            if (s.Tcp == null) return;
            try
            {
                s.Writer.Write(string.Join("\t", fields.Select(F)) + "\n");
                s.Writer.Flush();
            }
            catch (Exception) { Close(s); }
        }

        IEnumerable<Session> Subscribed(string key) => sessions.Where(s => s.Subs.Contains(key)).ToList();

        // ---- requests ----
        void Handle(Session s, string[] f)
        {
            if (f[0] == "LOGIN")
            {
                Login(s, Uri.UnescapeDataString(f[1]), Uri.UnescapeDataString(f[2]), f.Length > 4 && (L(f[4]) & 16) != 0);
                return;
            }
            if (s.User == null) return;
            switch (f[0])
            {
                case "SUB":
                    var key = f[1] + "|" + Uri.UnescapeDataString(f[2]) + "|" + Uri.UnescapeDataString(f.Length > 3 && f[1] != "P" ? f[3] : "");
                    if (f[1] == "P")
                    {
                        var pf = Uri.UnescapeDataString(f[2]);
                        if (!s.User.Portfolios.Contains(pf)) return;
                        if (f.Length > 3 && f[3] == "1") s.ActiveOnly.Add(pf);
                        SendPortfolio(s, pf);
                    }
                    s.Subs.Add(key);
                    break;
                case "UNSUB":
                    s.Subs.Remove(f[1] + "|" + Uri.UnescapeDataString(f[2]) + "|" + Uri.UnescapeDataString(f.Length > 3 && f[1] != "P" ? f[3] : ""));
                    break;
                case "PFREQ":
                    foreach (var pf in Uri.UnescapeDataString(f[1]).Split('|').Where(s.User.Portfolios.Contains))
                        SendPortfolio(s, pf);
                    break;
                case "HIST":
                    History(s, f[1], Uri.UnescapeDataString(f[3]), L(f[4]), new DateTime(L(f[5])), I(f[6]));
                    break;
                case "ORDER":
                    Place(s, f);
                    break;
                case "CANCEL":
                case "MOVE":
                    var order = orders.FirstOrDefault(o => o.Id == L(f[3]) && o.Pf == Uri.UnescapeDataString(f[2]) && s.User.Portfolios.Contains(o.Pf));
                    if (order == null || !order.Active)
                    {
                        Send(s, "RES", f[1], L(f[3]), 0, false, order == null ? "Заявка не найдена" : "Заявка не активна");
                        return;
                    }
                    if (f[0] == "CANCEL")
                    {
                        order.State = 4;
                        order.CancelDescr = "Снята пользователем";
                        Send(s, "RES", f[1], order.Id, order.Mark, true, "Заявка снята пользователем");
                    }
                    else
                    {
                        var price = D(f[4]);
                        if (order.Type == 3 || order.Type == 10 || order.Type == 11) order.Stop = price;
                        else if (order.Type == 4) { order.Stop += price - order.Price; order.Price = price; }
                        else order.Price = price;
                        Send(s, "RES", f[1], order.Id, order.Mark, true, "");
                        Match(order, false);
                    }
                    Publish(order);
                    break;
                case "DESCR":
                    var d = orders.FirstOrDefault(o => o.Id == L(f[2]) && s.User.Portfolios.Contains(o.Pf));
                    Send(s, "DESCR", f[1], L(f[2]), d?.CancelDescr ?? "");
                    break;
                case "ALERTADD":
                    var no = L(f[5]);
                    var alert = s.User.Alerts.FirstOrDefault(a => a.No == no && no != 0);
                    if (alert == null) s.User.Alerts.Add(alert = new AlertRec { No = nextAlert++ });
                    alert.Exch = Uri.UnescapeDataString(f[3]);
                    alert.Sec = Uri.UnescapeDataString(f[4]);
                    alert.Field = I(f[6]);
                    alert.Cond = I(f[7]);
                    alert.Value = D(f[8]);
                    alert.Days = I(f[9]);
                    alert.Flags = I(f[10]);
                    alert.Workspace = Uri.UnescapeDataString(f[11]);
                    alert.Sound = Uri.UnescapeDataString(f[12]);
                    alert.Email = Uri.UnescapeDataString(f[13]);
                    alert.Sms = Uri.UnescapeDataString(f[14]);
                    alert.Status = 10;
                    alert.Created = DateTime.Now;
                    Send(s, "PRES", f[1], Uri.UnescapeDataString(f[2]), alert.Exch, alert.Sec, "OK");
                    // The user's terminals hear of the new or changed alert on the alerts channel, as of a fired one.
                    foreach (var x in Subscribed("C|*ALERTS|").Where(x => x.User == s.User)) Send(x, "NEWMSG", "*ALERTS", 2, alert.No);
                    break;
                case "ALERTDEL":
                    var removed = s.User.Alerts.RemoveAll(a => a.No == L(f[3]));
                    Send(s, "PRES", f[1], Uri.UnescapeDataString(f[2]), "", "", removed > 0 ? "OK" : "Оповещение не найдено");
                    break;
                case "ALERTS":
                    Send(s, "ALERTS", f[1], List(s.User.Alerts.Where(a => a.No >= L(f[2])).Select(a => Rec(a.No, a.Exch, a.Sec, a.Status,
                        a.Workspace, a.Sound, a.Email, a.Sms, a.Value, a.Fired, a.FiredValue, a.Flags, a.Created, a.Days, a.Field, a.Cond))));
                    break;
                case "MSGS":
                    var channel = Uri.UnescapeDataString(f[2]);
                    IEnumerable<Msg> list = channel == "*PERSONAL" ? s.User.Messages : channel == "*NEWS" ? news : Enumerable.Empty<Msg>();
                    list = f[3] == "I"
                        ? list.Where(m => m.Id >= L(f[4]) && m.Id < L(f[5]))
                        : list.Where(m => m.Time >= new DateTime(L(f[4])) && m.Time <= new DateTime(L(f[5])));
                    Send(s, "MSGS", f[1], channel, List(list.Select(m => Rec(m.Id, m.Time, m.Sender, m.Title, m.Body))));
                    break;
                case "PING":
                    Send(s, "PONG", f[1], DateTime.Now);
                    break;
            }
        }

        /// <summary>A client that keeps the exchanges and securities in a local cache is not sent them.</summary>
        void Login(Session s, string login, string password, bool cachedSymbols)
        {
            if (!users.TryGetValue(login, out var user) || user.Password != password)
            {
                Send(s, "ERR", -1002, "Неверное имя пользователя или пароль");
                Close(s);
                return;
            }
            s.User = user;
            foreach (var e in exchanges.Where(e => !cachedSymbols)) Send(s, "EXCH", e[0], e[1], e[2]);
            foreach (var c in secs.Values.Where(c => !cachedSymbols))
            {
                // EQ price steps go out as a count of decimal places, as the exchange publishes them.
                var step = c.Exchange == "EQ" ? Math.Round(-Math.Log10(c.Step)) : c.Step;
                Send(s, "SEC", c.Exchange, c.Code, c.ShortName, c.LatinName, c.Type, c.TypeId, step, Decimals(c.Step),
                    c.Lot, c.Punkt, c.Face, c.Maturity, c.Id);
            }
            foreach (var pf in user.Portfolios)
            {
                var a = accounts[pf];
                Send(s, "ACC", a.Portfolio, a.Name, a.Exchange, a.Edp, pf);
            }
            sessions.Add(s);
            Send(s, "LOGON", "TS 1.0", DateTime.Now, string.Join(",", exchanges.Select(e => e[0])));
            if (user.Messages.Count == 0) PostMessage(user, "ADMIN_EMAIL", "Добро пожаловать", "Соединение с торговым сервером установлено.");
        }

        static int Decimals(double step)
        {
            var d = 0;
            while (d < 8 && Math.Abs(step * Math.Pow(10, d) - Math.Round(step * Math.Pow(10, d))) > 1e-9) d++;
            return d;
        }

        void PostMessage(User user, string sender, string title, string body)
        {
            var m = new Msg { Id = nextMessage++, Time = DateTime.Now, Sender = sender, Title = title, Body = body };
            user.Messages.Add(m);
            foreach (var s in Subscribed("C|*PERSONAL|").Where(x => x.User == user))
                Send(s, "NEWMSG", "*PERSONAL", 1, m.Id);
        }

        /// <summary>
        /// The whole percent levels (towards zero) of the price against the session open; a change of
        /// level is a news item naming the level crossed, e.g. up from +0.8% to +1.3% crosses +1%.
        /// </summary>
        void PriceNews(Sec s, DateTime now)
        {
            var percent = (s.Last / s.Open - 1) * 100;
            var level = (int)Math.Truncate(percent);
            if (level == s.NewsLevel) return;
            var up = level > s.NewsLevel;
            var crossed = up ? (level > 0 ? level : s.NewsLevel) : (level < 0 ? level : s.NewsLevel);
            s.NewsLevel = level;
            var m = new Msg
            {
                Id = nextMessage++, Time = now, Sender = "Сервер",
                Title = string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2:+0;-0}% от открытия", s.ShortName, up ? "выше" : "ниже", crossed),
                Body = string.Format(CultureInfo.InvariantCulture, "{0} ({1}): цена {2} {3} уровня {4:+0;-0}% от цены открытия {5} (изменение {6:+0.00;-0.00}%).",
                    s.ShortName, s.Code, s.Last, up ? "поднялась выше" : "опустилась ниже", crossed, s.Open, percent)
            };
            news.Add(m);
            foreach (var x in Subscribed("C|*NEWS|")) Send(x, "NEWMSG", "*NEWS", 3, m.Id);
        }

        /// <summary>Moves a security's price: the next ticks start from it and revert to the reference curve.</summary>
        public void SetPrice(string code, double price)
        {
            lock (sync)
            {
                var s = secs[code];
                s.Dev = price - Reference(s, DateTime.Now);
            }
        }

        // ---- orders ----
        void Place(Session s, string[] f)
        {
            var o = new Order
            {
                Pf = Uri.UnescapeDataString(f[2]), Exch = Uri.UnescapeDataString(f[3]), Sec = Uri.UnescapeDataString(f[4]),
                Action = I(f[5]), Type = I(f[6]), Validity = I(f[7]), Cond = I(f[8]), Price = D(f[9]), Stop = D(f[10]),
                Amount = D(f[11]), CondExch = Uri.UnescapeDataString(f[12]), CondSec = Uri.UnescapeDataString(f[13]), CondVal = D(f[14]),
                Behavior = I(f[15]), Mark = L(f[16]), Take = D(f[17]), Step = D(f[18]), Time = DateTime.Now
            };
            string error = null;
            if (!s.User.Portfolios.Contains(o.Pf)) error = "Нет доступа к счету " + o.Pf;
            else if (!secs.TryGetValue(o.Sec, out var sec) || sec.Exchange != o.Exch) error = "Неизвестный инструмент " + o.Sec;
            else if (o.Amount <= 0) error = "Неверное количество";
            else if (o.Type == 8 && (!positions.TryGetValue(o.Pf + "|" + o.Sec, out var held) || held.Qty == 0)) error = "Нет позиции для исполнения";
            else if ((o.Type == 2 || o.Type == 4 || o.Type == 7) && Math.Abs(o.Price / sec.Step - Math.Round(o.Price / sec.Step)) > 1e-6)
                error = "Цена не кратна шагу " + sec.Step.ToString(CultureInfo.InvariantCulture);
            if (error != null)
            {
                Send(s, "RES", f[1], 0, o.Mark, false, error);
                return;
            }
            if (o.Type == 8) o.Action = positions[o.Pf + "|" + o.Sec].Qty > 0 ? 2 : 1;
            o.Id = nextOrder++;
            orders.Add(o);
            Send(s, "RES", f[1], o.Id, o.Mark, true, "");
            Match(o, true);
            if (o.Active && o.Behavior == 2 && o.Executed < o.Amount)
            {
                o.State = 4;
                o.CancelDescr = "Не исполнена немедленно целиком";
            }
            Publish(o);
        }

        /// <summary>Fills what the current prices allow; a stop or condition first has to trigger.</summary>
        void Match(Order o, bool placing)
        {
            if (!o.Active) return;
            var s = secs[o.Sec];
            var left = o.Amount - o.Executed;
            var market = o.Buy ? s.Ask : s.Bid;
            bool limitReached(double price) => o.Buy ? s.Ask <= price : s.Bid >= price;
            bool stopReached() => o.Buy ? s.Last >= o.Stop : s.Last <= o.Stop;
            switch (o.Type)
            {
                case 1:
                    Fill(o, left, market);
                    break;
                case 2:
                case 9:
                    if (limitReached(o.Price)) Fill(o, left, market);
                    break;
                case 7:
                    if (limitReached(o.Price)) Fill(o, Math.Min(left, o.Step > 0 ? o.Step : left), market);
                    break;
                case 3:
                case 4:
                case 11:
                    o.Triggered |= stopReached();
                    if (o.Triggered && (o.Type != 4 || limitReached(o.Price))) Fill(o, left, market);
                    break;
                case 5:
                case 6:
                    if (!o.Triggered && secs.TryGetValue(o.CondSec ?? "", out var c))
                        o.Triggered = o.Cond == 0 || (o.Cond == 1 ? c.Last <= o.CondVal : c.Last >= o.CondVal);
                    if (o.Cond == 0) o.Triggered = true;
                    if (o.Triggered && (o.Type == 6 || limitReached(o.Price))) Fill(o, left, market);
                    break;
                case 8:
                    if (!string.IsNullOrEmpty(s.Maturity) && DateTime.Now >= DateTime.Parse(s.Maturity, CultureInfo.InvariantCulture))
                        Fill(o, left, s.Last);
                    break;
                case 10:
                    if (o.Take > 0 && limitReached(o.Take)) Fill(o, left, market);
                    else
                    {
                        o.Triggered |= o.Stop > 0 && stopReached();
                        if (o.Triggered && (o.Price <= 0 || limitReached(o.Price))) Fill(o, left, market);
                    }
                    break;
            }
            if (!placing && o.Active && o.Validity == 1 && o.Time.Date < DateTime.Today)
            {
                o.State = 3;
                o.CancelDescr = "Истек срок действия";
                Publish(o);
            }
        }

        void Fill(Order o, double qty, double price)
        {
            if (qty <= 0) return;
            var s = secs[o.Sec];
            var a = accounts[o.Pf];
            o.Executed += qty;
            o.State = o.Executed >= o.Amount ? 5 : 6;
            var tradeNo = nextTrade++;
            var now = DateTime.Now;
            var signed = o.Buy ? qty : -qty;
            trades.Add(new[] { o.Pf, Rec(tradeNo, o.Id, o.Exch, o.Sec, o.Buy ? 1 : 2, price, qty, now) });
            a.Cash -= signed * price * s.Mult;
            var commission = Math.Round(qty * price * s.Mult * 0.0001, 2);
            a.Cash -= commission;
            a.Commission += commission;
            var key = o.Pf + "|" + o.Sec;
            if (!positions.TryGetValue(key, out var p)) positions[key] = p = new Pos { Exch = o.Exch, Sec = o.Sec };
            string closedRec = null;
            if (p.Qty == 0 || Math.Sign(p.Qty) == Math.Sign(signed))
            {
                p.Avg = (Math.Abs(p.Qty) * p.Avg + qty * price) / (Math.Abs(p.Qty) + qty);
                p.OpenOrder = o.Id;
                p.Time = now;
            }
            else
            {
                var closedQty = Math.Min(Math.Abs(p.Qty), qty);
                var wasLong = p.Qty > 0;
                closedRec = Rec(o.Exch, o.Sec, closedQty * s.Lot, wasLong ? p.Avg : price, wasLong ? price : p.Avg, now,
                    wasLong ? p.OpenOrder : o.Id, wasLong ? o.Id : p.OpenOrder);
                closed.Add(new[] { o.Pf, closedRec });
                if (qty > Math.Abs(p.Qty))
                {
                    p.Avg = price;
                    p.OpenOrder = o.Id;
                    p.Time = now;
                }
            }
            p.Qty += signed;
            s.Volume += qty * s.Lot;
            s.Ticks.Add(new[] { now.Ticks, price, qty * s.Lot });
            foreach (var session in Subscribed("P|" + o.Pf + "|"))
            {
                Send(session, "MT", o.Pf, new Raw(trades[trades.Count - 1][1]));
                if (closedRec != null) Send(session, "CP", o.Pf, new Raw(closedRec));
                Send(session, "P", o.Pf, new Raw(PosRec(p, s)));
                Send(session, "M", o.Pf, new Raw(MoneyRec(a)));
            }
            var user = users.Values.FirstOrDefault(u => u.Portfolios.Contains(o.Pf));
            if (user != null)
                PostMessage(user, "ADMIN_EMAIL", "Сделка " + tradeNo, string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} по {3}, счет {4}",
                    o.Buy ? "Покупка" : "Продажа", qty, o.Sec, price, o.Pf));
        }

        void Publish(Order o)
        {
            // Every change is a new version of the order: the terminal drops versions it has seen.
            o.Version++;
            foreach (var s in Subscribed("P|" + o.Pf + "|")) Send(s, "O", o.Pf, new Raw(OrderRec(o)));
        }

        // Orders (amount and unfilled rest) and own trades are reported in lots, as they are placed; positions and
        // closed positions in papers (lots times the lot size).
        string OrderRec(Order o) => Rec(o.Id, o.Exch, o.Sec, o.Action, o.Type, o.State, o.Price, o.Stop, o.Amount, o.Amount - o.Executed,
            o.Validity, o.Cond, o.CondSec, o.CondVal, o.Time, o.Mark, o.Behavior, o.Version, o.CancelDescr);

        static string PosRec(Pos p, Sec s) => Rec(p.Exch, p.Sec, p.Qty >= 0 ? 1 : 2, Math.Abs(p.Qty) * s.Lot, p.Avg, s.Last,
            (s.Last - p.Avg) * p.Qty * s.Mult, s.Bid, s.Ask, p.Time);

        string MoneyRec(Account a)
        {
            double value = 0, profit = 0, margin = 0;
            foreach (var p in positions.Where(x => x.Key.StartsWith(a.Portfolio + "|")).Select(x => x.Value))
            {
                var s = secs[p.Sec];
                value += p.Qty * s.Last * s.Mult;
                profit += (s.Last - p.Avg) * p.Qty * s.Mult;
                margin += Math.Abs(p.Qty * s.Last * s.Mult) * MarginRate;
            }
            var total = a.Cash + value;
            // The positions' field carries their initial margin; a futures account's money is its free funds.
            var futures = a.Exchange == "RTS_FUT";
            return Rec(a.Portfolio, futures ? total - margin : a.Cash, margin, profit, total, margin, total - margin, total > 0 ? Math.Abs(value) / total : 0,
                a.Commission, DateTime.Today);
        }

        void SendPortfolio(Session s, string pf)
        {
            var activeOnly = s.ActiveOnly.Contains(pf);
            foreach (var o in orders.Where(o => o.Pf == pf && (!activeOnly || o.Active))) Send(s, "O", pf, new Raw(OrderRec(o)));
            foreach (var p in positions.Where(x => x.Key.StartsWith(pf + "|")))
                Send(s, "P", pf, new Raw(PosRec(p.Value, secs[p.Value.Sec])));
            foreach (var t in trades.Where(t => t[0] == pf)) Send(s, "MT", pf, new Raw(t[1]));
            foreach (var c in closed.Where(c => c[0] == pf)) Send(s, "CP", pf, new Raw(c[1]));
            Send(s, "M", pf, new Raw(MoneyRec(accounts[pf])));
        }

        // ---- prices ----
        void TickLoop()
        {
            while (running)
            {
                Thread.Sleep(tickMs);
                lock (sync)
                {
                    try { Tick(); }
                    catch (Exception ex) { Console.Error.WriteLine("TradeServer tick: " + ex); }
                }
            }
        }

        double Gauss() => Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())) * Math.Cos(2 * Math.PI * random.NextDouble());

        static double Round(Sec s, double price) => Math.Round(Math.Round(price / s.Step) * s.Step, Decimals(s.Step));

        void Tick()
        {
            var now = DateTime.Now;
            tickCount++;
            if (now.Date != day)
            {
                day = now.Date;
                foreach (var s in secs.Values)
                {
                    s.Close = s.Open = s.High = s.Low = s.Last;
                    s.Volume = 0;
                    s.NewsLevel = 0;
                }
            }
            foreach (var s in secs.Values)
            {
                // The price reverts to the reference curve, so it keeps crossing the levels near it.
                s.Dev = s.Dev * 0.95 + Gauss() * 1.5 * s.Step;
                s.Last = Math.Max(s.Step, Round(s, Reference(s, now) + s.Dev));
                s.Bid = Round(s, s.Last - s.Step);
                s.Ask = Round(s, s.Last + s.Step);
                // The tape's volumes are papers of whole lots; the DOM's below are lots.
                var volume = (1 + random.Next(50)) * s.Lot;
                s.Volume += volume;
                s.High = Math.Max(s.High, s.Last);
                s.Low = Math.Min(s.Low, s.Last);
                PriceNews(s, now);
                s.Ticks.Add(new[] { now.Ticks, s.Last, volume });
                if (s.Ticks.Count > 20000) s.Ticks.RemoveRange(0, 10000);
                var minute = now.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute;
                if (s.Minutes.TryGetValue(minute, out var bar))
                {
                    bar[1] = Math.Max(bar[1], s.Last);
                    bar[2] = Math.Min(bar[2], s.Last);
                    bar[3] = s.Last;
                    bar[4] += volume;
                }
                else s.Minutes[minute] = new[] { s.Last, s.Last, s.Last, s.Last, volume };
                var tradeNo = nextTrade++;
                foreach (var x in Subscribed("T|" + s.Exchange + "|" + s.Code))
                    Send(x, "T", s.Exchange, s.Code, now, s.Last, (double)volume, tradeNo, random.Next(2) + 1);
                // Then the trading status (this market never closes, so it is always open: 1) and, for
                // futures, the deposit per contract to buy and to sell.
                var deposit = s.IsForward ? Math.Round(s.Last * s.Mult * MarginRate, 2) : 0;
                foreach (var x in Subscribed("Q|" + s.Exchange + "|" + s.Code))
                    Send(x, "Q", s.Exchange, s.Code, s.Bid, s.Ask, s.Last, s.Open, s.High, s.Low, s.Close, s.Volume, 1, deposit, deposit);
                var dom = Subscribed("D|" + s.Exchange + "|" + s.Code).ToList();
                if (dom.Count > 0)
                {
                    var levels = new List<string>();
                    for (var i = 9; i >= 0; i--)
                        levels.Add(Rec("A", Round(s, s.Ask + i * s.Step), (double)(1 + random.Next(200)) + OwnVolume(s, s.Ask + i * s.Step, false)));
                    for (var i = 0; i < 10; i++)
                        levels.Add(Rec("B", Round(s, s.Bid - i * s.Step), (double)(1 + random.Next(200)) + OwnVolume(s, s.Bid - i * s.Step, true)));
                    foreach (var x in dom) Send(x, "D", s.Exchange, s.Code, List(levels));
                }
            }
            foreach (var o in orders.Where(o => o.Active).ToList())
            {
                var before = o.Executed;
                var triggered = o.Triggered;
                Match(o, false);
                if (o.Executed != before || o.Triggered != triggered) Publish(o);
            }
            foreach (var u in users.Values)
                foreach (var a in u.Alerts.Where(a => a.Status == 10 && secs.ContainsKey(a.Sec)))
                {
                    var s = secs[a.Sec];
                    var value = a.Field == 2 ? s.Bid : a.Field == 3 ? s.Ask : a.Field == 4 ? s.Volume : s.Last;
                    if (a.Days > 0 && a.Created.AddDays(a.Days) < now) a.Status = 100;
                    else if (a.Cond == 1 ? value <= a.Value : value >= a.Value)
                    {
                        a.Status = 20;
                        a.Fired = now;
                        a.FiredValue = value;
                    }
                    else continue;
                    foreach (var x in Subscribed("C|*ALERTS|").Where(x => x.User == u)) Send(x, "NEWMSG", "*ALERTS", 2, a.No);
                }
            if (tickCount % 4 == 0)
                foreach (var x in sessions.ToList())
                {
                    Send(x, "TIME", now);
                    foreach (var pf in x.User.Portfolios.Where(pf => x.Subs.Contains("P|" + pf + "|")))
                        Send(x, "M", pf, new Raw(MoneyRec(accounts[pf])));
                }
        }

        double OwnVolume(Sec s, double price, bool buy) =>
            orders.Where(o => o.Active && o.Sec == s.Code && o.Buy == buy && (o.Type == 2 || o.Type == 7) && Math.Abs(o.Price - price) < s.Step / 2)
                .Sum(o => o.Type == 7 && o.Step > 0 ? Math.Min(o.Step, o.Amount - o.Executed) : o.Amount - o.Executed);

        // ---- history ----
        static ulong Mix(ulong x)
        {
            x += 0x9E3779B97F4A7C15;
            x = (x ^ (x >> 30)) * 0xBF58476D1CE4E5B9;
            x = (x ^ (x >> 27)) * 0x94D049BB133111EB;
            return x ^ (x >> 31);
        }

        static double Noise(long seed, double x)
        {
            var i = (long)Math.Floor(x);
            var t = x - i;
            double h(long k) => Mix((ulong)(seed * 1000003 + k)) / (double)ulong.MaxValue * 2 - 1;
            t = t * t * (3 - 2 * t);
            return h(i) * (1 - t) + h(i + 1) * t;
        }

        /// <summary>The slow reference price of a security at a time: several octaves of smooth noise.</summary>
        static double Reference(Sec s, DateTime t)
        {
            var minutes = t.Ticks / (double)TimeSpan.TicksPerMinute;
            var x = 0.003 * Noise(s.Seed, minutes / 5) + 0.008 * Noise(s.Seed + 1, minutes / 60) + 0.02 * Noise(s.Seed + 2, minutes / 1440)
                    + 0.08 * Noise(s.Seed + 3, minutes / 43200) + 0.2 * Noise(s.Seed + 4, minutes / 525600);
            return s.Start * Math.Exp(x);
        }

        static DateTime Align(DateTime t, long interval)
        {
            switch (interval)
            {
                case 14: return t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7));
                case 15: return new DateTime(t.Year, t.Month, 1);
                case 16: return new DateTime(t.Year, (t.Month - 1) / 3 * 3 + 1, 1);
                case 17: return new DateTime(t.Year, 1, 1);
                default:
                    var span = Span(interval).Ticks;
                    return new DateTime(t.Ticks / span * span);
            }
        }

        static DateTime Next(DateTime t, long interval) =>
            interval == 14 ? t.AddDays(7) : interval == 15 ? t.AddMonths(1) : interval == 16 ? t.AddMonths(3) : interval == 17 ? t.AddYears(1) : t + Span(interval);

        static TimeSpan Span(long interval)
        {
            var minutes = new[] { 0, 1, 2, 3, 4, 5, 6, 10, 15, 30, 60, 120, 240, 1440 };
            return interval > 0 && interval < minutes.Length ? TimeSpan.FromMinutes(minutes[interval]) : TimeSpan.FromMinutes(1);
        }

        /// <summary>
        /// Bars up to the given time, newest first, each stamped with the end of its period; every
        /// trade for Full (0) and Tick (18). Before the
        /// server started they come from the reference curve; after it, from the minute bars of the
        /// prices it has made.
        /// </summary>
        void History(Session session, string ctx, string code, long interval, DateTime to, int count)
        {
            if (!secs.TryGetValue(code, out var s))
            {
                Send(session, "HIST", ctx, -1, "Неизвестный инструмент", new Raw(""));
                return;
            }
            var now = DateTime.Now;
            var bars = new List<string>();
            if (interval == 0 || interval == 18)
            {
                foreach (var t in s.Ticks.Where(t => t[0] <= to.Ticks).Reverse().Take(count))
                    bars.Add(Rec(new DateTime((long)t[0]), t[1], t[1], t[1], t[1], t[2]));
                Send(session, "HIST", ctx, 0, "", List(bars));
                return;
            }
            if (to > now) to = now;
            var start = Align(to, interval);
            for (var i = 0; i < count && start.Year > 1990; i++, start = Align(start.AddTicks(-1), interval))
            {
                var end = Next(start, interval);
                // Intraday bars of past days lie within the exchange's session, made of its hours only;
                // today's prices run at any hour.
                var begin = start;
                var stop = end;
                if (interval < 13 && start < DateTime.Today && hours.TryGetValue(s.Exchange, out var h))
                {
                    begin = start < start.Date + h[0] ? start.Date + h[0] : start;
                    stop = end > start.Date + h[1] ? start.Date + h[1] : end;
                    if (begin >= stop) { i--; continue; }
                }
                var prices = new List<double>();
                double volume = 0;
                if (begin < startTime)
                {
                    var last = stop < startTime ? stop : startTime;
                    for (var k = 0; k <= 12; k++)
                        prices.Add(Round(s, Reference(s, begin + TimeSpan.FromTicks((last - begin).Ticks * k / 12))));
                    volume += Math.Round((last - begin).TotalMinutes * (20 + 30 * Math.Abs(Noise(s.Seed + 7, start.Ticks / 1e9))));
                }
                foreach (var m in s.Minutes.Where(m => m.Key >= begin.Ticks && m.Key < stop.Ticks).Select(m => m.Value))
                {
                    prices.Add(m[0]);
                    prices.Add(m[1]);
                    prices.Add(m[2]);
                    prices.Add(m[3]);
                    volume += m[4];
                }
                if (prices.Count == 0) continue;
                bars.Add(Rec(end, prices[0], prices.Max(), prices.Min(), prices[prices.Count - 1], volume));
            }
            Send(session, "HIST", ctx, 0, "", List(bars));
        }
    }
}
