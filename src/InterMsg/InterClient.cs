using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace InterMsg
{
    // The game's connection to its server. TCP, UTF-8, one JSON object a line:
    //   client -> server  {"req":"<method name>","args":[<arguments in order>]}
    //   server -> client  {"event":"<InterClientEvent name>","data":<JSON>}
    // Each server message is decoded into what that event's handlers read, applied to the state kept
    // here (hero, map, descriptions, guilds, ...) and raised as its InterClientEvent on the reading
    // thread (the README's "Game-server stand-in" section).
    public partial class InterClient
    {
        #region state the game reads
        public InterChar mMainCharacter = new InterChar();
        public List<InterChar> mCharList = new List<InterChar>();
        public InterMap mMap = new InterMap();
        public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();
        public Dictionary<int, InterSkillDef> mSkillDesp = new Dictionary<int, InterSkillDef>();
        public Dictionary<int, InterMountDef> mMountDesp = new Dictionary<int, InterMountDef>();
        public Dictionary<string, InterGuild> mGuildList = new Dictionary<string, InterGuild>();
        public List<string> applyGuildNameList = new List<string>();
        public Dictionary<int, Dictionary<int, InterEquipWindow>> mTargetEquipWindow = new Dictionary<int, Dictionary<int, InterEquipWindow>>();
        // map id -> the maps its exits lead to, learnt from each map's INTER_MAP_CONN
        public Dictionary<string, List<string>> mMiniMapConn = new Dictionary<string, List<string>>();
        public Dictionary<string, object> mEnable_Window = new Dictionary<string, object>();
        public InterGhost mVcoinShopNpc = new InterGhost();
        public uint mVcoinShopNpcID { get { return mVcoinShopNpc.mID; } }
        public string mBlackBoardMsg = string.Empty;
        public int mChartMyRank;
        public int mWarState;
        public int mMaxWarEmailNum = 20;
        public int mTradeLimitVcoinDay;
        public float mWalkSpeedWarriorClientParam = 1f;
        string mSessionID = string.Empty;
        List<LingHunSuoLianDef> mLingHunSuoLianDefs = new List<LingHunSuoLianDef>();
        List<LingHunSuoLianMaxDef> mLingHunSuoLianMaxDefs = new List<LingHunSuoLianMaxDef>();
        #endregion

        TcpClient mTcp;
        Stream mStream;
        Thread mThread;
        volatile bool mClosed;
        readonly object mSendLock = new object();
        readonly Dictionary<string, Func<JsonElement, object>> mHandlers;

        public InterClient()
        {
            mHandlers = Handlers();
        }

        #region connection
        // Connects to the game server (the first of addresses that answers, else ip) and reads on a
        // thread of its own. Raises INTER_NOTIFY_CONNECT with 0 when connected, 1 when it could not.
        public void TheInit(string ip, int port, IPAddress[] addresses)
        {
            mClosed = false;
            AFEngine.FramePump.Get();   // the reading thread queues messages for the pump, which only the main thread may create
            mThread = new Thread(() => Run(ip, port, addresses));
            mThread.IsBackground = true;
            mThread.Name = "InterClient";
            mThread.Start();
        }

        public void DestroyTheEnd()
        {
            mClosed = true;
            lock (mSendLock)
            {
                if (mTcp != null)
                    mTcp.Close();
                mTcp = null;
                mStream = null;
            }
        }

        void Run(string ip, int port, IPAddress[] addresses)
        {
            TcpClient tcp = Connect(ip, port, addresses);
            if (tcp == null)
            {
                if (!mClosed)
                    InterClientEvent.Raise("INTER_NOTIFY_CONNECT", 1);
                return;
            }
            lock (mSendLock)
            {
                if (mClosed)
                {
                    tcp.Close();
                    return;
                }
                mTcp = tcp;
                mStream = tcp.GetStream();
            }
            InterClientEvent.Raise("INTER_NOTIFY_CONNECT", 0);
            string reason = "closed by server";
            try
            {
                StreamReader reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while (!mClosed && (line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        Receive(line);
                }
            }
            catch (Exception e)
            {
                reason = e.Message;
            }
            if (!mClosed)
            {
                DestroyTheEnd();
                InterClientEvent.Raise("INTER_NOTIFY_DISCONNECT", reason);
            }
        }

        static TcpClient Connect(string ip, int port, IPAddress[] addresses)
        {
            List<IPAddress> list = new List<IPAddress>();
            if (addresses != null)
                list.AddRange(addresses);
            IPAddress parsed;
            if (list.Count == 0 && IPAddress.TryParse(ip, out parsed))
                list.Add(parsed);
            foreach (IPAddress a in list)
            {
                TcpClient tcp = new TcpClient(a.AddressFamily);
                try
                {
                    tcp.Connect(a, port);
                    return tcp;
                }
                catch (SocketException)
                {
                    tcp.Close();
                }
            }
            return null;
        }

        // Sends one request; logged and dropped when the connection is not open.
        void Send(string req, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"req\":").Append(InterJson.Write(req)).Append(",\"args\":[");
            for (int i = 0; i < args.Length; i++)
                sb.Append(i > 0 ? "," : string.Empty).Append(InterJson.Write(args[i]));
            sb.Append("]}\n");
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            lock (mSendLock)
            {
                if (mStream == null)
                {
                    UnityEngine.Debug.LogWarning("InterClient: not connected, " + req + " dropped");
                    return;
                }
                try
                {
                    mStream.Write(bytes, 0, bytes.Length);
                    mStream.Flush();
                }
                catch (IOException e)
                {
                    UnityEngine.Debug.LogWarning("InterClient: " + req + " not sent: " + e.Message);
                }
            }
        }

        // One server message: decode, apply, raise. A bad message is logged and skipped; the link stays.
        void Receive(string line)
        {
            string name = null;
            object param;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(line))
                {
                    JsonElement root = doc.RootElement;
                    JsonElement ev, data;
                    if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("event", out ev))
                        throw new FormatException("no \"event\"");
                    name = ev.GetString();
                    if (!InterClientEvent.Exists(name))
                    {
                        UnityEngine.Debug.LogWarning("InterClient: unknown event " + name);
                        return;
                    }
                    if (!root.TryGetProperty("data", out data))
                        data = default(JsonElement);
                    Func<JsonElement, object> h;
                    param = mHandlers.TryGetValue(name, out h) ? h(data) : InterJson.Untyped(data);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("InterClient: bad message " + (name ?? line) + ": " + e.Message);
                return;
            }
            try
            {
                InterClientEvent.Raise(name, param);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("InterClient: " + name + " handler failed: " + e);
            }
        }
        #endregion
    }
}
