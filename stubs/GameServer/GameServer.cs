// Stand-in for the game's server (not the real server): one TCP listener on 127.0.0.1 that is both the login
// server and the game server. It reads the client's packets ([UInt16 len][UInt16 msgId][body], body reversed,
// read with src's BinaryStream), runs the handler registered for the id and queues the replies of a session to be
// sent one at a time with a gap, because the client turns each socket read into one message.
// Handlers live in partial files of this class: a method `void OnX(Session s, BinaryStream req)` marked [Msg(id)].
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

/// <summary>
/// The constructor maps each [Msg] id to a delegate by reflection, and if two methods share an id
/// only one is kept. Each accepted socket gets a Session with its own read thread and send thread.
/// ReadLoop joins new bytes to the leftover bytes and cuts out whole packets by the little-endian
/// length in their first two bytes. Dispatch runs each handler under Sync and logs and swallows any
/// exception. Send queues the encoded bytes, and SendLoop sends them in order with a SendGapMs
/// sleep after each one. Close stops the queue, closes the socket, removes the session and records
/// the account's offline time.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class MsgAttribute : Attribute
{
    public readonly ushort Id;
    public MsgAttribute(ushort id) { Id = id; }
}

public partial class GameServer
{
    public const int DefaultPort = 7000;
    public static int SendGapMs = 60;                       // 两个包之间的间隔，客户端一次读取只当一个包
    public delegate void Handler(Session s, BinaryStream req);

    readonly Dictionary<ushort, Handler> handlers = new Dictionary<ushort, Handler>();
    readonly List<Session> sessions = new List<Session>();
    public readonly object Sync = new object();             // 所有处理在此锁内执行，账号数据无需再加锁
    TcpListener listener;
    Thread acceptThread;
    public int Port { get; private set; }

    public static int EveryTaskCount;                       // every_task 的行数（DataManager 不给行数，数到取不到为止）
    static bool tablesLoaded;
    static readonly object tablesLock = new object();

    public GameServer()
    {
        foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            foreach (MsgAttribute a in m.GetCustomAttributes<MsgAttribute>())
                handlers[a.Id] = (Handler)Delegate.CreateDelegate(typeof(Handler), this, m);
    }

    // 用客户端自己的加载器读表（引擎替身从输出目录的 Resources/XmlData 读）
    public static void LoadTables()
    {
        lock (tablesLock)
        {
            if (tablesLoaded) return;
            DataManager.Load();
            try { while (DataManager.GetEveryTask((uint)EveryTaskCount + 1) != null) EveryTaskCount++; }
            catch (ArgumentOutOfRangeException) { }
            tablesLoaded = true;
        }
    }

    public static void Log(string s) { Console.Error.WriteLine("[server] " + s); }

    public void Start(int port)
    {
        LoadTables();
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "accept" };
        acceptThread.Start();
        Log("listening on 127.0.0.1:" + Port);
    }

    public void Stop()
    {
        try { listener?.Stop(); } catch (Exception) { }
        lock (sessions) foreach (Session s in sessions.ToArray()) s.Close();
    }

    void AcceptLoop()
    {
        while (true)
        {
            Socket sock;
            try { sock = listener.AcceptSocket(); }
            catch (Exception) { return; }
            sock.NoDelay = true;
            Session s = new Session(this, sock);
            lock (sessions) sessions.Add(s);
            s.Run();
        }
    }

    internal void Dispatch(Session s, BinaryStream req)
    {
        ushort id = req.msgID;
        Handler h;
        if (!handlers.TryGetValue(id, out h))
        {
            Log("no handler for msg " + id);
            return;
        }
        try
        {
            lock (Sync) h(s, req);
        }
        catch (Exception e)
        {
            Log("msg " + id + " failed: " + e);
        }
    }

    internal void Closed(Session s)
    {
        lock (sessions) sessions.Remove(s);
        lock (Sync) if (s.Account != null) s.Account.OfflineTime = Account.Now;
    }

    // 某账号在线的会话（推送用），不在线为 null
    public Session Online(Account a)
    {
        lock (sessions) return sessions.FindLast(x => x.Account == a);
    }

    // 回复包：先写 ret 的常用形式
    public static BinaryStream Reply(ushort msgId) { return new BinaryStream(msgId); }
    public static BinaryStream Reply(ushort msgId, ushort ret)
    {
        BinaryStream r = new BinaryStream(msgId);
        r.WriteUShort(ret);
        return r;
    }

    public class Session
    {
        readonly GameServer server;
        readonly Socket sock;
        readonly BlockingCollection<byte[]> outbox = new BlockingCollection<byte[]>();
        public Account Account;                             // 登录或进入游戏后的账号

        public Session(GameServer server, Socket sock) { this.server = server; this.sock = sock; }

        public void Run()
        {
            new Thread(ReadLoop) { IsBackground = true, Name = "read" }.Start();
            new Thread(SendLoop) { IsBackground = true, Name = "send" }.Start();
        }

        // 发送：打包（写包长、加密包体），进入本会话的发送队列
        public void Send(BinaryStream msg)
        {
            msg.SetPackage();
            byte[] bytes = new byte[msg.Length];
            msg.Read(bytes, 0, bytes.Length);
            if (bytes.Length > 8000) Log("warning: packet " + msg.msgID + " is " + bytes.Length + " bytes");
            if (!outbox.IsAddingCompleted) outbox.Add(bytes);
        }

        void SendLoop()
        {
            try
            {
                foreach (byte[] bytes in outbox.GetConsumingEnumerable())
                {
                    sock.Send(bytes);
                    Thread.Sleep(SendGapMs);
                }
            }
            catch (Exception) { Close(); }
        }

        // 接收：按包头的包长切分，一次读取可含多个包，一个包也可跨多次读取
        void ReadLoop()
        {
            byte[] buf = new byte[4096];
            byte[] pending = new byte[0];
            try
            {
                while (true)
                {
                    int n = sock.Receive(buf);
                    if (n <= 0) break;
                    byte[] all = new byte[pending.Length + n];
                    Buffer.BlockCopy(pending, 0, all, 0, pending.Length);
                    Buffer.BlockCopy(buf, 0, all, pending.Length, n);
                    int pos = 0;
                    while (all.Length - pos >= BinaryStream.HEAD_SIZE)
                    {
                        int len = all[pos] | all[pos + 1] << 8;
                        if (len < BinaryStream.HEAD_SIZE) throw new Exception("bad packet length " + len);
                        if (all.Length - pos < len) break;
                        BinaryStream req = new BinaryStream();
                        req.Write(all, pos, len);
                        req.HandlePakage();
                        req.SetReadPos(BinaryStream.HEAD_SIZE);
                        pos += len;
                        server.Dispatch(this, req);
                    }
                    pending = new byte[all.Length - pos];
                    Buffer.BlockCopy(all, pos, pending, 0, pending.Length);
                }
            }
            catch (Exception e)
            {
                if (!(e is SocketException || e is ObjectDisposedException)) Log("read: " + e.Message);
            }
            Close();
        }

        public void Close()
        {
            outbox.CompleteAdding();
            try { sock.Close(); } catch (Exception) { }
            server.Closed(this);
        }
    }
}
