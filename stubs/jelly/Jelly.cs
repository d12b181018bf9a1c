// Stand-in for "jelly", the native client library of the broker's trading server that
// PelteTra.Connection holds as JellyQueuedInstance* and Native*Listener*. The native type names stay
// as structs so those pointer fields keep their types; JellyQueuedInstance is a small unmanaged
// block holding the handle of one managed client. The client speaks the line protocol of
// stubs/TradeServer over TCP to the host and port given at login and queues what the server sends,
// so that Connection.Process() hands it on from the GUI timer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace jelly
{
    public struct JellyQueuedInstance
    {
        public IntPtr Client;

        public static unsafe JellyQueuedInstance* Create(string appVersion, int logLevel)
        {
            var instance = (JellyQueuedInstance*)Marshal.AllocHGlobal(sizeof(JellyQueuedInstance));
            instance->Client = GCHandle.ToIntPtr(GCHandle.Alloc(new JellyClient(appVersion, logLevel)));
            return instance;
        }

        public static unsafe JellyClient Get(JellyQueuedInstance* instance) =>
            instance == null ? null : (JellyClient)GCHandle.FromIntPtr(instance->Client).Target;

        public static unsafe void Destroy(JellyQueuedInstance* instance)
        {
            if (instance == null) return;
            var handle = GCHandle.FromIntPtr(instance->Client);
            ((JellyClient)handle.Target).Disconnect();
            handle.Free();
            Marshal.FreeHGlobal((IntPtr)instance);
        }
    }

    public struct NativeLogger { }
    public struct NativeTradesListener { }
    public struct NativeQuotesListener { }
    public struct NativeBidAskListener { }
    public struct NativeMessagesListener { }
    public struct NativeLogonListener { }
    public struct NativeReferenceSecuritiesListener { }
    public struct NativePortfolioListener { }
    public struct NativeOrderActionResultListener { }
    public struct NativeHistoryBarsListener { }
    public struct NativeRealPosListener { }
    public struct NativePortfolioResultListener { }
    public struct NativeGetAlertsListener { }
    public struct NativeGetCancelOrderDescrListener { }
    public struct NativeGetMessagesListener { }
    public struct NativeGetMyOrdersListener { }
    public struct NativeGetMyTradesListener { }
    public struct NativeGetMyClosePosListener { }

    /// <summary>
    /// One connection to the trading server. Records (the server's lines split into fields) are
    /// queued for Process(); Direct may take a record on the reading thread instead, for requests
    /// whose caller is blocked waiting. Local events are queued as records too: CONNECTING,
    /// NETERR code text, LOG text.
    /// </summary>
    public sealed class JellyClient
    {
        private readonly ConcurrentQueue<string[]> inbox = new ConcurrentQueue<string[]>();
        private readonly List<string> pending = new List<string>();
        private readonly object sync = new object();
        private readonly string appVersion;
        private readonly int logLevel;
        private TcpClient tcp;
        private Stream stream;
        private bool loggedOn;
        private long bytesSent, bytesReceived, serverOffset, pingTicks;

        public Func<string[], bool> Direct;

        public JellyClient(string appVersion, int logLevel)
        {
            this.appVersion = appVersion;
            this.logLevel = logLevel;
        }

        public long BytesSent => Interlocked.Read(ref bytesSent);
        public long BytesReceived => Interlocked.Read(ref bytesReceived);
        public double PingMs => TimeSpan.FromTicks(Interlocked.Read(ref pingTicks)).TotalMilliseconds;
        public DateTime ServerTime => serverOffset == 0 ? DateTime.MinValue : DateTime.Now.AddTicks(serverOffset);
        public int Count => inbox.Count;

        public bool TryDequeue(out string[] record) => inbox.TryDequeue(out record);

        public bool TryPeek(out string[] record) => inbox.TryPeek(out record);

        /// <summary>Starts connecting and logging in; the outcome arrives as queued records.</summary>
        public void Connect(string host, int port, string login, string password, int flags)
        {
            Disconnect();
            var client = new TcpClient();
            lock (sync)
            {
                tcp = client;
                loggedOn = false;
                pending.Clear();
            }
            Queue(client, "CONNECTING");
            Log(client, 4, "Connecting to " + host + ":" + port);
            new Thread(() => Run(client, host, port, login, password, flags)) { IsBackground = true, Name = "jelly" }.Start();
        }

        public void Disconnect()
        {
            lock (sync)
            {
                if (tcp == null) return;
                try { tcp.Close(); } catch { }
                tcp = null;
                stream = null;
                loggedOn = false;
                pending.Clear();
                while (inbox.TryDequeue(out _)) { }
            }
        }

        /// <summary>
        /// Sends one request. Before the login is through it waits in a list sent right after it.
        /// Returns false when there is no connection.
        /// </summary>
        public bool Send(params object[] fields)
        {
            var line = string.Join("\t", fields.Select(Format)) + "\n";
            lock (sync)
            {
                if (tcp == null) return false;
                if (!loggedOn)
                {
                    pending.Add(line);
                    return true;
                }
                return Write(line);
            }
        }

        private bool Write(string line)
        {
            var bytes = Encoding.UTF8.GetBytes(line);
            try
            {
                stream.Write(bytes, 0, bytes.Length);
                bytesSent += bytes.Length;
                if (logLevel >= 5) inbox.Enqueue(new[] { "LOG", Uri.EscapeDataString("> " + line.TrimEnd()) });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Run(TcpClient client, string host, int port, string login, string password, int flags)
        {
            try
            {
                var connect = client.BeginConnect(host, port, null, null);
                if (!connect.AsyncWaitHandle.WaitOne(5000))
                    throw new SocketException((int)SocketError.TimedOut);
                client.EndConnect(connect);
                client.NoDelay = true;
                // With USE_LOCAL_SYMBOL_CACHE the exchanges and securities of the last login to this
                // server are read from the cache, and the server is asked not to send them.
                var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmartX",
                    "symbols-" + host + "-" + port + ".txt");
                var useCache = (flags & UseLocalSymbolCache) != 0;
                var fromCache = useCache && File.Exists(cache);
                if (!fromCache) flags &= ~UseLocalSymbolCache;
                var symbols = new List<string>();
                lock (sync)
                {
                    if (tcp != client) return;
                    stream = client.GetStream();
                    Write(string.Join("\t", new object[] { "LOGIN", login, password, appVersion, flags }.Select(Format)) + "\n");
                }
                var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Interlocked.Add(ref bytesReceived, Encoding.UTF8.GetByteCount(line) + 1);
                    var record = line.Split('\t');
                    switch (record[0])
                    {
                        case "TIME":
                            Interlocked.Exchange(ref serverOffset, long.Parse(record[1], CultureInfo.InvariantCulture) - DateTime.Now.Ticks);
                            continue;
                        case "PONG":
                            Interlocked.Exchange(ref pingTicks, DateTime.Now.Ticks - long.Parse(record[1], CultureInfo.InvariantCulture));
                            continue;
                        case "EXCH":
                        case "SEC":
                            symbols.Add(line);
                            break;
                        case "LOGON":
                            Interlocked.Exchange(ref serverOffset, long.Parse(record[2], CultureInfo.InvariantCulture) - DateTime.Now.Ticks);
                            Log(client, 4, "Logged on as " + login);
                            if (fromCache)
                                foreach (var cached in File.ReadAllLines(cache, Encoding.UTF8)) Queue(client, cached.Split('\t'));
                            else if (useCache)
                                SaveCache(cache, symbols);
                            Queue(client, record);
                            lock (sync)
                            {
                                if (tcp != client) return;
                                loggedOn = true;
                                foreach (var request in pending) Write(request);
                                pending.Clear();
                            }
                            continue;
                    }
                    var direct = Direct;
                    bool taken;
                    try { taken = direct != null && direct(record); }
                    catch (Exception ex) { taken = true; Log(client, 2, ex.Message); }
                    if (!taken) Queue(client, record);
                }
                Queue(client, "NETERR", ((int)SocketError.ConnectionReset).ToString(CultureInfo.InvariantCulture), Uri.EscapeDataString("Соединение закрыто сервером"));
            }
            catch (SocketException ex)
            {
                Queue(client, "NETERR", ex.ErrorCode.ToString(CultureInfo.InvariantCulture), Uri.EscapeDataString("Сервер недоступен: " + ex.Message));
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                Queue(client, "NETERR", ((int)SocketError.ConnectionAborted).ToString(CultureInfo.InvariantCulture), Uri.EscapeDataString(ex.Message));
            }
        }

        private const int UseLocalSymbolCache = 1 << 4;

        private void SaveCache(string path, List<string> lines)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllLines(path, lines, Encoding.UTF8);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                inbox.Enqueue(new[] { "LOG", Uri.EscapeDataString("Symbol cache not saved: " + ex.Message) });
            }
        }

        /// <summary>Records of a connection that has since been closed or replaced are dropped.</summary>
        private void Queue(TcpClient client, params string[] record)
        {
            lock (sync)
            {
                if (tcp == client) inbox.Enqueue(record);
            }
        }

        private void Log(TcpClient client, int level, string text)
        {
            if (level <= logLevel) Queue(client, "LOG", Uri.EscapeDataString(text));
        }

        private static string Format(object o)
        {
            switch (o)
            {
                case string s: return Uri.EscapeDataString(s);
                case null: return "";
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case DateTime t: return t.Ticks.ToString(CultureInfo.InvariantCulture);
                case bool b: return b ? "1" : "0";
                case Enum e: return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                default: return Convert.ToString(o, CultureInfo.InvariantCulture);
            }
        }

        // Readers of the fields of a record.
        public static string Text(string field) => Uri.UnescapeDataString(field);
        public static double Number(string field) => string.IsNullOrEmpty(field) ? 0 : double.Parse(field, CultureInfo.InvariantCulture);
        public static long Long(string field) => string.IsNullOrEmpty(field) ? 0 : long.Parse(field, CultureInfo.InvariantCulture);
        public static DateTime Time(string field) => new DateTime(Long(field));

        /// <summary>The records of a list field, each split into its fields.</summary>
        public static string[][] Records(string field) =>
            string.IsNullOrEmpty(field) ? new string[0][] : field.Split('|').Select(r => r.Split(';')).ToArray();
    }
}
