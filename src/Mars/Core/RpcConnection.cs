/*
 * Frames, sends and receives RPC messages over one connected socket per connection, and keeps a
 * process-wide table of live connections plus a background keep-alive scanner. Incoming bytes go
 * from an asynchronous receive into RecvWindow, then through the two-state ParseReceivedData loop
 * into ProcessPacket. ProcessPacket either handles reserved messages (multi-packet reassembly,
 * keep-alive) or deserializes the body and passes it to OnMsgArrived or OnResponseArrived through
 * the scheduler. Outgoing bodies go through PreprocessAndSend, which compresses large bodies and
 * splits oversized ones into a prepare packet plus chunks, then feeds Send; there only one socket
 * send is in flight and later packets wait in toBeSendQueue. Errors on the receive, send and
 * keep-alive paths end in DoDispose, which tears down once and raises OnConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Mars.Core
{
    public class RpcConnection
    {
        /// <summary>
        /// Seed for GetNextConnID; it is incremented before use, so the first ID handed out is 2.
        /// </summary>
        private static int connectionIdSeed = 1;

        /// <summary>
        /// Create refuses a new connection once allConn already holds more than this many entries.
        /// </summary>
        public static int MAX_CONNECTION = 100;
        /// <summary>
        /// Registry of live connections keyed by ConnID, always accessed under lock(allConn);
        /// Create adds entries and DoDispose removes them.
        /// </summary>
        public static Dictionary<int, RpcConnection> allConn = new Dictionary<int, RpcConnection>();

        /// <summary>
        /// Seconds DoScan sleeps between passes, and so the interval between probes to each
        /// registered connection.
        /// </summary>
        public static int KEEP_ALIVE_INTERVAL = 10; // s
        /// <summary>
        /// Seconds without a KEEP_ALIVE_RESP after which KeepAlive reports the link dead. Scans run
        /// every KEEP_ALIVE_INTERVAL seconds, so with 10 and 180 a silent peer is dropped on the
        /// first scan more than 180 s after its last reply, up to about 190 s.
        /// </summary>
        public static int NETWORK_DEAD_TIME = 180; // s
        /// <summary>
        /// Connections the scanner probes, kept apart from allConn; DoScan copies it under its lock
        /// so disposals during a scan do not alter the dictionary being enumerated.
        /// </summary>
        private static Dictionary<int, RpcConnection> allKeepaliveConns = new Dictionary<int, RpcConnection>();

        /// <summary>
        /// Receive parser states: RECV_STATE_1 waits for the 4-byte prefix (magic plus length),
        /// RECV_STATE_2 waits for the whole packet, and LOST_SYN is set after a magic mismatch and
        /// makes ParseReceivedData return false.
        /// </summary>
        public enum STATE
        {
            LOST_SYN = 0,
            RECV_STATE_1 = 1,
            RECV_STATE_2 = 2
        }

        /// <summary>
        /// Guards IsConnected, the socket and both SocketAsyncEventArgs objects; DoDispose holds it
        /// across teardown so receive and send steps see a consistent connected flag.
        /// </summary>
        private readonly object syncRoot = new object();
        protected Socket socket;
        private bool isConnected;
        /// <summary>
        /// Reason recorded by the DoDispose call that closed the connection; empty while the
        /// connection is open.
        /// </summary>
        private string disposeDesc = string.Empty;

        /// <summary>
        /// Raised through the scheduler after teardown with the connection, whether the close was
        /// passive, and the description object given to DoDispose.
        /// </summary>
        public static Action<RpcConnection, bool, object> OnConnectionLost;

        /// <summary>
        /// Attrib bit kept in step with membership in allKeepaliveConns by SetKeepAliveAttrib.
        /// </summary>
        private const int ATTRIB_KEEP_ALIVE = 0x00000001;
        /// <summary>
        /// Attrib bit that turns on hex dumps of each sent and received packet plus send-path trace
        /// lines.
        /// </summary>
        public const int ATTRIB_DEBUG_CLIENT = 0x00000002;

        public const byte SYN_CODE1 = 77;    // 'M'
        public const byte SYN_CODE2 = 90;    // 'Z'

        /// <summary>
        /// Control byte flags: a response omits the msgID field, a compressed body must be inflated
        /// before deserializing, and no-cookie omits the 4-byte cookie field. Sender and receiver
        /// both derive the header layout from these bits; 0x05, for example, is a response without
        /// cookie.
        /// </summary>
        private const byte CTRL_WORD_RESPONSE_BIT = 0x01;
        private const byte CTRL_WORD_COMPRESS_BIT = 0x02;
        private const byte CTRL_NO_COOKIE_BIT = 0x04;

        public int Attrib;
        /// <summary>
        /// Keep-alive timestamps in GetTickCount seconds. LastSendKeepAliveTick stays 0 until the
        /// first probe, which KeepAlive uses to recognise its first pass.
        /// </summary>
        public int LastSendKeepAliveTick;
        public int LastRecvKeepAliveRespTick;
        public int LastRecvKeepAliveTick;

        /// <summary>
        /// Order matters: the receiver and sender exist before IsConnected is set, and registration
        /// for keep-alive comes last, so the scanner only sees a connection whose receiver and
        /// sender are built. Reading does not start here; it begins when CanReceive is set true.
        /// </summary>
        protected RpcConnection(Socket socket, int maxSendPktLen, int maxRecvPktLen)
        {
            this.socket = socket;
            ConnID = GetNextConnID();
            RemoteAddr = (IPEndPoint)socket.RemoteEndPoint;
            LocalAddr = (IPEndPoint)socket.LocalEndPoint;

            InitReceiver(maxRecvPktLen);
            InitSender(maxSendPktLen);
            InitKeepAlive();

            IsConnected = true;

            SetKeepAliveAttrib(true);
            LogDebug("连接建立");
        }

        public IPEndPoint LocalAddr { get; protected set; }
        public IPEndPoint RemoteAddr { get; protected set; }

        public bool IsConnected
        {
            get { return isConnected; }
            protected set { isConnected = value; }
        }
        public int ConnID { get; private set; }

        /// <summary>
        /// Registering twice or unregistering an absent connection is a no-op, so repeated calls
        /// with the same value are harmless.
        /// </summary>
        public void SetKeepAliveAttrib(bool enable)
        {
            if (enable)
            {
                Attrib |= ATTRIB_KEEP_ALIVE;
                RegisterConnectionForKeepAlive(this);
            }
            else
            {
                Attrib &= ~ATTRIB_KEEP_ALIVE;
                UnregisterConnectionForKeepAlive(this);
            }
        }

        public bool HasKeepAliveAttrib()
        {
            return (Attrib & ATTRIB_KEEP_ALIVE) != 0;
        }

        /// <summary>
        /// Returns null when the ID is not in allConn, which includes connections already disposed.
        /// </summary>
        public static RpcConnection GetRpcConnection(int id)
        {
            RpcConnection conn;
            lock (allConn)
            {
                allConn.TryGetValue(id, out conn);
            }
            if (conn == null) return null;
            return conn;
        }

        public string GetLastDisposeDesc()
        {
            return disposeDesc;
        }

        /// <summary>
        /// Passes 0 for both limits, which InitReceiver and InitSender replace with
        /// DEFAULT_MAX_PACKET_LEN (8192 bytes).
        /// </summary>
        public static RpcConnection Create(Socket socket)
        {
            return Create(socket, 0, 0);
        }

        /// <summary>
        /// The count check and the insert happen under one lock(allConn), so concurrent Create
        /// calls cannot both pass the check on a stale count. Returns null rather than throwing
        /// when the limit is exceeded or the constructor fails, so callers must check the result.
        /// </summary>
        public static RpcConnection Create(Socket socket, int maxSendPktLen, int maxRecvPktLen)
        {
            lock (allConn)
            {
                if (allConn.Count > MAX_CONNECTION)
                {
                    LogMgr.Instance.Error("超过最大连接数:{0}", MAX_CONNECTION);
                    return null;
                }

                try
                {
                    var rpcConnection = new RpcConnection(socket, maxSendPktLen, maxRecvPktLen);
                    // Registered only after the constructor succeeded; a throwing constructor
                    // leaves nothing in allConn.
                    allConn[rpcConnection.ConnID] = rpcConnection;
                    return rpcConnection;
                }
                catch (Exception ex)
                {
                    LogMgr.Instance.Exception(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Active close: the description is stored and logged as given, while the passive path
        /// interprets SocketError values.
        /// </summary>
        public void Dispose(string desc)
        {
            DoDispose(false, desc);
        }

        /// <summary>
        /// Interlocked.Increment keeps IDs distinct across threads; the loop only skips 0, so after
        /// the int wraps IDs continue through negative values.
        /// </summary>
        internal static int GetNextConnID()
        {
            while (true)
            {
                var connID = Interlocked.Increment(ref connectionIdSeed);
                if (connID != 0) return connID;
            }
        }

        /// <summary>
        /// Only the call that finds IsConnected true tears down; later calls return at the first
        /// check, so logging, disposeDesc and OnConnectionLost happen once per close. Registry and
        /// keep-alive removal sit in finally so they run even when closing the socket throws.
        /// passive is true for closes detected by the receive, send and scanner paths and false for
        /// Dispose.
        /// </summary>
        private void DoDispose(bool passive, object desc)
        {
            lock (syncRoot)
            {
                if (!IsConnected) return;
                IsConnected = false;
                try
                {
                    UninitReceiver();
                    UninitSender();
                    if (socket != null)
                    {
                        socket.Close();
                        socket = null;
                    }
                }
                catch (Exception ex)
                {
                    LogMgr.Instance.Exception(ex);
                }
                finally
                {
                    lock (allConn)
                    {
                        allConn.Remove(ConnID);
                    }

                    UnregisterConnectionForKeepAlive(this);
                }
            }

            // disposeDesc and logging are handled after syncRoot has been released.
            if (!passive)
            {
                if (desc != null)
                {
                    disposeDesc = desc.ToString();
                }
                LogDebug(string.Format("关闭连接{0}", desc));
            }
            else
            {
                // A SocketError comes from _OnReceived or OnSent. ConnectionReset is stored as
                // "ex" and logged at debug level; other codes, including Success from a zero-byte
                // receive when the peer shuts down, are stored by enum name.
                if (desc is SocketError)
                {
                    var se = (SocketError)desc;
                    //对方强行关闭
                    if (se == SocketError.ConnectionReset)
                    {
                        disposeDesc = "ex";
                        LogDebug("关闭连接ex");

                    }
                    else
                    {
                        LogInfo(string.Format("关闭连接({0})", se));
                        disposeDesc = se.ToString();
                    }
                }
                else
                {
                    if (desc != null)
                    {
                        disposeDesc = desc.ToString();
                    }

                    LogInfo(string.Format("关闭连接({0})", desc));
                }
            }

            // The handler is handed to Scheduler.DoAction instead of being invoked here; the
            // lambda captures this, passive and desc.
            if (OnConnectionLost != null)
            {
                Core.Network.Scheduler.DoAction(() =>
                {
                    OnConnectionLost(this, passive, desc);
                });
            }
        }

        #region 消息封包/解包工具类

        private static void SetNoCookie(ref byte ctrlWord)
        {
            ctrlWord = (byte)(ctrlWord | CTRL_NO_COOKIE_BIT);
        }

        private static void SetResponse(ref byte ctrlWord)
        {
            ctrlWord = (byte)(ctrlWord | CTRL_WORD_RESPONSE_BIT);
        }

        private static void SetCompress(ref byte ctrlWord)
        {
            ctrlWord = (byte)(ctrlWord | CTRL_WORD_COMPRESS_BIT);
        }

        private static bool IsNoCookie(byte ctrlWord)
        {
            return (ctrlWord & CTRL_NO_COOKIE_BIT) != 0;
        }

        private static bool IsResponse(byte ctrlWord)
        {
            return (ctrlWord & CTRL_WORD_RESPONSE_BIT) != 0;
        }

        private static bool IsCompressed(byte ctrlWord)
        {
            return (ctrlWord & CTRL_WORD_COMPRESS_BIT) != 0;
        }

        /// <summary>
        /// Null args give null, which PreprocessAndSend turns into a header-only packet.
        /// </summary>
        public static byte[] SerializeArgs(ushort msgId, Dbase args, bool sharestring = true)
        {
            if (args == null) return null;
            return MsgSerializeHandler.Serialize(msgId, args);
        }

        /// <summary>
        /// A zero-length body yields null args without calling the serializer.
        /// </summary>
        public static Dbase DeserializeArgs(ushort msgID, byte[] bs, int offset, int len)
        {
            if (len == 0) return null;
            return MsgSerializeHandler.Deserialize(msgID, bs, offset, len);
        }

        #endregion

        #region 日志输出

        /// <summary>
        /// Prefixes each line with the remote endpoint, then the local one.
        /// </summary>
        public void LogDebug(string msg)
        {
            LogMgr.Instance.Debug("[{0}=>{1}]{2}", this.RemoteAddr, this.LocalAddr, msg);
        }

        /// <summary>
        /// Writes through LogMgr's Debug method with the same prefix as LogDebug.
        /// </summary>
        public void LogInfo(string msg)
        {
            LogMgr.Instance.Debug("[{0}=>{1}]{2}", this.RemoteAddr, this.LocalAddr, msg);
        }


        /// <summary>
        /// Hex dump for debug-client logging: two hex digits per byte, a space after each byte and
        /// a newline instead after every 16th. Bytes 4D 5A 00 11 give "4D 5A 00 11 ", three
        /// characters per byte, matching the initial capacity.
        /// </summary>
        private string BuildPacketString(byte[] pkt, int offset, int len)
        {
            var builder = new System.Text.StringBuilder(len * 3);
            for (int i = 0; i < len; ++i)
            {
                builder.Append(String.Format("{0:X2}", pkt[offset + i]));
                if ((i + 1) % 16 == 0)
                {
                    builder.Append("\n");
                }
                else
                {
                    builder.Append(" ");
                }
            }

            return builder.ToString();
        }

        #endregion

        #region 探活

        /// <summary>
        /// Starts the inbound keep-alive clock at construction; LastSendKeepAliveTick stays 0, so
        /// the first scan takes the initial-probe branch.
        /// </summary>
        private void InitKeepAlive()
        {
            LastRecvKeepAliveTick = GetTickCount();
        }

        /// <summary>
        /// Keep-alive ticks come from TickMgr.NowInSecs and are compared against the second-based
        /// interval constants.
        /// </summary>
        public static int GetTickCount()
        {
            return TickMgr.NowInSecs;
        }

        /// <summary>
        /// Handles a peer's KEEP_ALIVE: records its arrival and answers with a body-less
        /// KEEP_ALIVE_RESP that has no cookie. It returns true, so a probe never fails parsing.
        /// </summary>
        public bool CMD_KEEP_ALIVE()
        {
            this.LastRecvKeepAliveTick = GetTickCount();

            this.SendMessage((UInt16)ReservedMsgID.KEEP_ALIVE_RESP, (byte[])null);
            return true;
        }

        /// <summary>
        /// Handles the reply to this side's probe; the refreshed LastRecvKeepAliveRespTick is what
        /// keeps KeepAlive from declaring the link dead.
        /// </summary>
        private bool MSG_KEEP_ALIVE()
        {
            this.LastRecvKeepAliveRespTick = GetTickCount();
            return true;
        }

        /// <summary>
        /// Called by DoScan once per pass; false makes DoScan dispose the connection. Connections
        /// without the attribute or already closed count as alive.
        /// </summary>
        private bool KeepAlive()
        {
            if (!HasKeepAliveAttrib())
            {
                return true;
            }

            if (!this.isConnected)
            {
                return true;
            }

            var curtime = GetTickCount();
            // First pass: the probe waits until receiving has been enabled, since a reply could
            // not be read before that. Both ticks are set to now so the dead-time window starts at
            // the first probe and not at 0.
            if (LastSendKeepAliveTick == 0)
            {
                if (!this.canReceive) return true;

                //为发送过正向探活
                LastSendKeepAliveTick = curtime;
                LastRecvKeepAliveRespTick = curtime;
                this.SendMessage((UInt16)ReservedMsgID.KEEP_ALIVE, (byte[])null);
                return true;
            }

            // Example: with the last reply at 1000, a scan at 1180 still probes (difference 180,
            // not above 180) while one at 1190 returns false. Only replies advance
            // LastRecvKeepAliveRespTick; sending a probe does not.
            if (curtime - LastRecvKeepAliveRespTick > NETWORK_DEAD_TIME)
            {
                return false;
            }
            LastSendKeepAliveTick = curtime;
            this.SendMessage((UInt16)ReservedMsgID.KEEP_ALIVE, (byte[])null);
            return true;
        }

        /// <summary>
        /// Applies the setting only while IsKeepAliveEnabled is false, so once keep-alive is on
        /// this call cannot turn it off.
        /// </summary>
        public static void SetKeepAliveMixed(bool enabled)
        {
            //application has setted,we do noting here.
            if (RpcConnection.IsKeepAliveEnabled)
            {
                return;
            }

            SetKeepAlive(enabled);
        }

        public static bool IsKeepAliveEnabled = false;
        /// <summary>
        /// Sets the flag DoScan checks on each pass and starts the scanner thread the first time
        /// keep-alive is enabled. Disabling leaves the thread running; DoScan then keeps sleeping
        /// KEEP_ALIVE_INTERVAL seconds and skips the work.
        /// </summary>
        public static void SetKeepAlive(bool enabled)
        {
            IsKeepAliveEnabled = enabled;
            if (enabled)
            {
                if (scanThread == null)
                {
                    scanThread = ThreadUtil.NewBg("keepAlive", DoScan, System.Threading.ThreadPriority.Normal);
                    scanThread.Start();
                }
            }
        }

        /// <summary>
        /// A connection whose ConnID is already present is left as is.
        /// </summary>
        public static void RegisterConnectionForKeepAlive(RpcConnection conn)
        {
            lock (allKeepaliveConns)
            {
                //already registered
                if (allKeepaliveConns.ContainsKey(conn.ConnID))
                {
                    return;
                }

                allKeepaliveConns.Add(conn.ConnID, conn);
            }
        }

        /// <summary>
        /// Called from DoDispose and SetKeepAliveAttrib(false); removing a connection that is not
        /// registered does nothing.
        /// </summary>
        public static void UnregisterConnectionForKeepAlive(RpcConnection conn)
        {
            lock (allKeepaliveConns)
            {
                //not registered
                if (!allKeepaliveConns.ContainsKey(conn.ConnID))
                {
                    return;
                }

                allKeepaliveConns.Remove(conn.ConnID);
            }
        }

        private static Thread scanThread;
        /// <summary>
        /// Loops forever on the background thread. Each pass copies allKeepaliveConns under its
        /// lock and works on the copy, so KeepAlive and DoDispose, which unregisters, run without
        /// holding that lock. An exception is logged and ends only the current pass; the loop
        /// resumes after the sleep.
        /// </summary>
        private static void DoScan()
        {
            while (true)
            {
                if (!IsKeepAliveEnabled)
                {
                    Thread.Sleep(KEEP_ALIVE_INTERVAL * 1000);
                    continue;
                }

                try
                {
                    Dictionary<int, RpcConnection> conns;
                    lock (allKeepaliveConns)
                    {
                        conns = new Dictionary<int, RpcConnection>(allKeepaliveConns);
                    }

                    foreach (var item in conns)
                    {
                        var c = item.Value;
                        if (c == null) continue;
                        // A false result closes the connection passively; DoDispose removes it
                        // from allKeepaliveConns, so later passes no longer see it.
                        if (!item.Value.KeepAlive())
                        {
                            //此函数中会viod UnregisterConnectionForKeepAlive(this)
                            c.DoDispose(true, "Connection has be dead.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogMgr.Instance.Exception(ex);
                }

                Thread.Sleep(KEEP_ALIVE_INTERVAL * 1000);
            }
        }

        #endregion

        #region 接受数据包

        /// <summary>
        /// Holds received bytes in one buffer: bytes from PktStart up to Seek are received but not
        /// yet consumed, and the space from Seek to WindowLen is handed to the next ReceiveAsync.
        /// </summary>
        private class RecvWindow
        {
            public RecvWindow(int windowLen)
            {
                this.Seek = 0;
                this.PktStart = 0;
                this.WindowLen = windowLen;
                Buffer = new byte[windowLen];
            }

            public int WindowLen { get; private set; }
            public int Seek { get; set; }
            public int PktStart { get; set; }
            public int ReceivedLength
            {
                get
                {
                    return Seek - PktStart;
                }
            }

            public byte[] Buffer { get; private set; }

            /// <summary>
            /// Reports whether len bytes fit starting at PktStart, compacting first when they do
            /// not fit in place.
            /// </summary>
            public bool CanCapacity(int len)
            {
                if (PktStart + len <= Buffer.Length) return true;
                FilterInvalidContent();
                return PktStart + len <= Buffer.Length;
            }

            /// <summary>
            /// Moves the unconsumed bytes to the front. Example: PktStart 21 and Seek 30 move 9
            /// bytes to positions 0 to 8, leaving Seek 9 and PktStart 0. The forward byte loop
            /// handles the overlap because each destination index is below its source.
            /// </summary>
            public void FilterInvalidContent()
            {
                if (PktStart == 0) return;
                for (int i = 0; i < (Seek - PktStart); ++i)
                {
                    Buffer[i] = Buffer[PktStart + i];
                }
                Seek = Seek - PktStart;
                PktStart = 0;
            }

            /// <summary>
            /// Compacts, then copies the pending bytes into a new buffer of the requested size.
            /// Throws when the pending bytes exceed the new size; in _OnReceived that exception is
            /// caught and closes the connection.
            /// </summary>
            public void ReplaceWindowCapacity(int newWindowLen)
            {
                FilterInvalidContent();
                if (this.Seek > newWindowLen)
                {
                    throw new Exception("新窗口的大小无法装下已有数据.");
                }

                var _buffer = new byte[newWindowLen];
                System.Buffer.BlockCopy(Buffer, 0, _buffer, 0, Seek);
                this.Buffer = _buffer;
                this.WindowLen = newWindowLen;
            }

            public byte this[int index]
            {
                get { return Buffer[index]; }
                set { Buffer[index] = value; }
            }
        }
        /// <summary>
        /// Limit for a whole packet including its 4-byte prefix, and also the receive buffer size.
        /// _replacedMaxRecvPktLen holds a requested new limit until the next completed receive
        /// applies it.
        /// </summary>
        private int maxRecvPktLen = 0;
        private int _replacedMaxRecvPktLen = 0;

        private SocketAsyncEventArgs recvSAEA;
        private RecvWindow recvWindow;
        /// <summary>
        /// True while a ReceiveAsync is outstanding or its data is being parsed, so Receive does
        /// not post a second read into recvWindow.
        /// </summary>
        private bool isReceiving = false;

        private bool canReceive = false;
        /// <summary>
        /// Setting the property also calls Receive: true starts reading, and false stops new reads
        /// from being posted after the current one completes.
        /// </summary>
        public bool CanReceive
        {
            get { return canReceive; }
            set
            {
                canReceive = value;
                Receive();
            }
        }

        /// <summary>
        /// Size limits: 8192 default and 65536 cap for both packet limits, and a 1 MiB cap on a
        /// message body, checked by PreprocessAndSend and by the multi-packet receiver.
        /// </summary>
        public const int DEFAULT_MAX_PACKET_LEN = 0x2000;       //default receive len: 8192 byte
        public const int ALLOWED_MAX_PACKET_LEN = 0x10000;      //max receive len : 65536  byte
        public const int MAX_BODY_LEN = 0x100000;            //max body Len

        /// <summary>
        /// Largest header PacketMessage writes; PreprocessAndSend and SendLongData subtract it from
        /// maxSendPktLen to get the biggest body that fits one packet, e.g. 8192 - 13 = 8179 bytes.
        /// </summary>
        private const int MAX_HEADER_LEN = (2 +            //fix message magic code
                                     2 +            //fix msg total length
                                     1 +           //fix control word
                                     4 +           //fix cookie
                                     2             //fix message id
                                     );        //13

        public const int INVALID_CONNECTION_ID = -1;

        /// <summary>
        /// Clamps the limit: 0 or less becomes 8192 and 100000 becomes 65536. Parsing starts in
        /// RECV_STATE_1, waiting for 4 bytes.
        /// </summary>
        private void InitReceiver(int _maxRecvPktLen)
        {
            this.maxRecvPktLen = _maxRecvPktLen;
            this.maxRecvPktLen = this.maxRecvPktLen <= 0 ? DEFAULT_MAX_PACKET_LEN : this.maxRecvPktLen;
            this.maxRecvPktLen = this.maxRecvPktLen > ALLOWED_MAX_PACKET_LEN ? ALLOWED_MAX_PACKET_LEN : this.maxRecvPktLen;
            _replacedMaxRecvPktLen = this.maxRecvPktLen;

            recvSAEA = new SocketAsyncEventArgs();
            recvSAEA.Completed += OnReceived;

            recvWindow = new RecvWindow(maxRecvPktLen);

            curState = STATE.RECV_STATE_1;
            this.waitRecvLen = LEN_STATE_1;
        }

        private void UninitReceiver()
        {
            recvSAEA.Completed -= OnReceived;
            recvSAEA.Dispose();
        }

        /// <summary>
        /// Only records the request; _OnReceived applies it after the next completed receive,
        /// between reads. Unlike InitReceiver, this value is not clamped.
        /// </summary>
        public void SetMaxRecvPktLen(int maxRecvPktLen)
        {
            this._replacedMaxRecvPktLen = maxRecvPktLen;
        }

        /// <summary>
        /// Posts one read into the window's free space. When ReceiveAsync completes synchronously
        /// it returns false and Completed is not raised, so OnReceived is called here directly. Any
        /// exception closes the connection passively.
        /// </summary>
        private void Receive()
        {
            try
            {
                bool asyncResult;
                lock (syncRoot)
                {
                    if (!canReceive || !IsConnected || isReceiving)
                    {
                        return;
                    }

                    isReceiving = true;
                    // The read lands right after the pending bytes; with Seek 9 and an 8192-byte
                    // window up to 8183 bytes can arrive.
                    recvSAEA.SetBuffer(recvWindow.Buffer, recvWindow.Seek,
                                       recvWindow.WindowLen - recvWindow.Seek);
                    recvSAEA.SocketFlags = SocketFlags.None;
                    asyncResult = socket.ReceiveAsync(recvSAEA);
                }

                if (!asyncResult)
                {
                    OnReceived(socket, recvSAEA);
                }
            }
            catch (Exception ex)
            {
                LogMgr.Instance.Exception(ex);
                DoDispose(true, ex.Message);
            }
        }

        /// <summary>
        /// Completion handler for each receive. It advances Seek, applies any pending window
        /// resize, parses every complete packet and compacts leftovers, then clears isReceiving and
        /// posts the next read. Error returns leave isReceiving true, so no further read is posted
        /// after a close.
        /// </summary>
        private void _OnReceived(object sender, SocketAsyncEventArgs args)
        {
            try
            {
                SocketError socketErr;
                var bytesTransferred = 0;
                lock (syncRoot)
                {
                    if (!IsConnected)
                    {
                        return;
                    }

                    socketErr = args.SocketError;
                    bytesTransferred = args.BytesTransferred;
                }

                // Zero bytes with Success is how the socket reports that the peer closed its side;
                // the SocketError value goes to DoDispose as desc for classification.
                if (socketErr != SocketError.Success || bytesTransferred <= 0)
                {
                    DoDispose(true, recvSAEA.SocketError);
                    return;
                }

                // The resize runs after Seek is advanced, so ReplaceWindowCapacity keeps the bytes
                // just received.
                recvWindow.Seek += bytesTransferred;
                if (_replacedMaxRecvPktLen != maxRecvPktLen)
                {
                    recvWindow.ReplaceWindowCapacity(_replacedMaxRecvPktLen);
                    maxRecvPktLen = _replacedMaxRecvPktLen;
                }

                // When ParseReceivedData has already disposed, this DoDispose returns at its
                // IsConnected check and the earlier description stays.
                if (!ParseReceivedData())
                {
                    DoDispose(true, "处理数据包异常");
                    return;
                }

                // Compacting after each batch keeps any partial packet at the front, so a packet
                // of up to maxRecvPktLen bytes, the window size, fits once the rest of it arrives.
                recvWindow.FilterInvalidContent();
            }
            catch (Exception ex)
            {
                LogInfo(ex.ToString());
                LogMgr.Instance.Exception(ex);
                DoDispose(true, ex.Message);
                return;
            }

            isReceiving = false;
            Receive();
        }

        private void OnReceived(object sender, SocketAsyncEventArgs args)
        {
            _OnReceived(sender, args);
        }

        private string PrintPacket(byte[] bs, int offset, int count)
        {
            PacketReader reader = new PacketReader(recvWindow.Buffer, recvWindow.PktStart, recvWindow.ReceivedLength);
            reader.Seek += 2;
            int cookie = reader.ReadInt32();
            byte ctrlWord = (byte)reader.ReadUint8();
            UInt16 msgID = 0;
            if (! IsResponse(ctrlWord))
            {
                msgID = (UInt16)reader.ReadUint16();
                
                return String.Format("Msg:{0}, cookie:{1}\n", msgID, cookie) + BuildPacketString(bs, offset, count);
            }
            else
            {
                return String.Format("Response:{0}, cookie:{1}\n", cookie, cookie) + BuildPacketString(bs, offset, count);
            }
        }

        /// <summary>
        /// curState and waitRecvLen persist between receives, so a packet split across reads
        /// resumes where parsing stopped.
        /// </summary>
        private STATE curState;
        private const int LEN_STATE_1 = 4;

        private int waitRecvLen;

        /// <summary>
        /// Consumes complete packets until fewer than waitRecvLen bytes remain, then returns true
        /// to wait for more; false means the stream is unusable. Example: for a 21-byte packet with
        /// length field 17, state 1 needs 4 bytes and sets waitRecvLen to 21, state 2 runs once 21
        /// bytes are present, then PktStart moves by 21 and the parser needs 4 bytes again.
        /// </summary>
        private bool ParseReceivedData()
        {
            while (true)
            {
                if (recvWindow.ReceivedLength < waitRecvLen) return true;
                switch (curState)
                {
                    case STATE.RECV_STATE_1:
                        {

                            PacketReader reader = new PacketReader(recvWindow.Buffer, recvWindow.PktStart, recvWindow.ReceivedLength);
                            byte code1 = (byte)reader.ReadUint8();
                            byte code2 = (byte)reader.ReadUint8();
                            // A wrong magic means the stream is out of step; there is no resync,
                            // and the connection is closed.
                            if (code1 != SYN_CODE1 || code2 != SYN_CODE2)
                            {
                                this.LogInfo("同步消息头'MZ'失败");
                                this.curState = STATE.LOST_SYN;
                                DoDispose(true, "数据包失序");
                                return false;
                            }

                            // The length counts the bytes after the 4-byte prefix, so the whole
                            // packet is pktLen + 4 and must fit maxRecvPktLen; with 8192, pktLen
                            // may be at most 8188.
                            int pktLen = (int)reader.ReadUint16();
                            if (pktLen + LEN_STATE_1 > maxRecvPktLen)
                            {
                                this.LogInfo(string.Format("接收到的数据包长度为{0}, 超过了允许接收最大长度{1}", pktLen + 2, maxRecvPktLen));
                                DoDispose(true, "数据包长度异常失序");
                                return false;
                            }

                            curState = STATE.RECV_STATE_2;
                            this.waitRecvLen = LEN_STATE_1 + pktLen;
                            break;
                        }
                    case STATE.RECV_STATE_2:
                        {
                            // ProcessPacket receives the whole packet including the prefix;
                            // PktStart advances only after it succeeds.
                            if (!ProcessPacket(this.recvWindow.Buffer, this.recvWindow.PktStart, this.waitRecvLen))
                            {
                                return false;
                            }
                            recvWindow.PktStart += this.waitRecvLen;
                            this.waitRecvLen = LEN_STATE_1;
                            curState = STATE.RECV_STATE_1;
                            break;
                        }
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Reassembly state for one split message: header fields from the prepare packet, expected
        /// chunk count and total length, chunks received so far and the next write position in
        /// datas.
        /// </summary>
        private class MultiPacketInfo
        {
            public int cookie = 0;
            public byte ctrlWord = 0;
            public UInt16 msgID = 0;
            public Int32 totalTimes = 0;
            public Int32 totalLen = 0;
            public Int32 curTimes = 0;
            public Int32 curPosition = 0;
            public byte[] datas = null;
        }
        /// <summary>
        /// Null when no split message is in progress; a connection reassembles one split message at
        /// a time.
        /// </summary>
        private MultiPacketInfo multiInfo = null;

        /// <summary>
        /// Parses the prepare body written by SendLongData: control byte, cookie unless no-cookie,
        /// msgID unless response, then chunk count and total length. The inner control byte decides
        /// which fields follow. A prepare arriving while another message is unfinished, or a total
        /// above MAX_BODY_LEN, fails parsing and closes the connection.
        /// </summary>
        private bool CMD_PREPARE_MULTI_PACKET(byte ctrlWord, int cookie, int argLen, PacketReader reader)
        {
            if (multiInfo != null)
            {
                this.LogInfo("上一次的批量包发送尚未完成");
                return false;
            }

            this.multiInfo = new MultiPacketInfo();

            multiInfo.ctrlWord = (byte)reader.ReadUint8();

            if (!IsNoCookie(multiInfo.ctrlWord))
                multiInfo.cookie = reader.ReadInt32();

            if (!IsResponse(multiInfo.ctrlWord))
                multiInfo.msgID = (UInt16)reader.ReadUint16();

            multiInfo.totalTimes = reader.ReadInt32();
            multiInfo.totalLen = reader.ReadInt32();

            if (multiInfo.totalLen > MAX_BODY_LEN)
            {
                this.LogInfo(string.Format("批量包的长度为:{0} ，直接丢弃", multiInfo.totalLen));
                this.multiInfo = null;
                return false;
            }

            multiInfo.datas = new byte[multiInfo.totalLen];
            multiInfo.curTimes = 0;
            multiInfo.curPosition = 0;
            return true;
        }

        /// <summary>
        /// Appends one chunk at the current position, so chunks must arrive in order. When the
        /// count reaches totalTimes the assembled bytes are dispatched and multiInfo is cleared for
        /// the next prepare. A chunk that would overrun totalLen fails parsing.
        /// </summary>
        private bool CMD_SEND_MULTI_PACKET(byte ctrlWord, int cookie, int argLen, PacketReader reader)
        {
            if (multiInfo == null)
            {
                this.LogInfo(string.Format("CMD_PREPARE_MULTI_PACKET尚未接收到"));
                return false;
            }

            this.multiInfo.curTimes += 1;

            if ((multiInfo.curPosition + argLen) > multiInfo.totalLen)
            {
                this.LogInfo(string.Format("无法保存长度为:{0}的数据包，抛弃数据。（当前位置:{1}，总长度:{2}）",
                                          argLen, multiInfo.curPosition, multiInfo.totalLen));
                return false;
            }

            // The chunk starts at reader.Seek, which ProcessPacket left just past the header.
            Buffer.BlockCopy(reader.GetArray(), reader.Seek, multiInfo.datas, multiInfo.curPosition, argLen);
            multiInfo.curPosition += argLen;

            if (multiInfo.curTimes == multiInfo.totalTimes)
            {
                //判断完成
                this.ProcessLongData(multiInfo);
                multiInfo = null;
            }

            return true;
        }

        /// <summary>
        /// An ID in the reserved range without a case is logged and accepted, so the connection
        /// stays open.
        /// </summary>
        private bool ProcessReserverdMsg(UInt16 msgID, byte ctrlWord, int cookie, int argLen, PacketReader reader)
        {
            switch ((ReservedMsgID)msgID)
            {
                case ReservedMsgID.PREPARE_MULTI_PACKET:
                    return CMD_PREPARE_MULTI_PACKET(ctrlWord, cookie, argLen, reader);
                case ReservedMsgID.SEND_MULTI_PACKET:
                    return CMD_SEND_MULTI_PACKET(ctrlWord, cookie, argLen, reader);
                case ReservedMsgID.KEEP_ALIVE:
                    return CMD_KEEP_ALIVE();
                case ReservedMsgID.KEEP_ALIVE_RESP:
                    return MSG_KEEP_ALIVE();
                default:
                    this.LogInfo(string.Format("预留MsgID:{0}尚未注册", msgID));
                    return true;
            }
        }

        /// <summary>
        /// Walks the header in the order PacketMessage writes it and shrinks argLen by each field
        /// read, leaving the body length. Example: length 17, cookie present, request gives 17 - 1
        /// - 4 - 2 = 10 body bytes. A negative result means the length field is too short for the
        /// flags and fails parsing.
        /// </summary>
        private bool ProcessPacket(byte[] bs, int offset, int len)
        {
            PacketReader reader = new PacketReader(bs, offset, len);
            reader.Seek += 2;

            int argLen = (int)reader.ReadUint16();
            byte ctrlWord = (byte)reader.ReadUint8();
            argLen = argLen - 1;

            int cookie = 0;
            if (!IsNoCookie(ctrlWord))
            {
                cookie = reader.ReadInt32();
                argLen = argLen - 4;
            }

            UInt16 msgID = 0;
            if (!IsResponse(ctrlWord))
            {
                msgID = (UInt16)reader.ReadUint16();
                argLen = argLen - 2;
            }

            if (argLen < 0)
            {
                this.LogInfo(string.Format("数据包长度异常:{0}", argLen));
                return false;
            }

            //test use
            if ((this.Attrib & ATTRIB_DEBUG_CLIENT) != 0)
            {
                this.LogInfo("Receive:");
                this.LogInfo(BuildPacketString(bs, offset, len));
            }

            // For responses msgID stays 0; IDs at or above PREPARE_MULTI_PACKET go to the reserved
            // handlers with the reader positioned at the body.
            if (msgID >= (UInt16)ReservedMsgID.PREPARE_MULTI_PACKET)
            {
                return ProcessReserverdMsg(msgID, ctrlWord, cookie, argLen, reader);
            }

            //解序列化
            Dbase args;
            // A body-less packet gives null args; a compressed body is inflated first and
            // deserialized from offset 0 of the new buffer.
            if (argLen == 0)
            {
                args = null;
            }
            else
            {
                if (!IsCompressed(ctrlWord))
                {
                    args = DeserializeArgs(msgID, reader.GetArray(), reader.Seek, argLen);
                }
                else
                {
                    var rawBuffer = CompressUtil.SharpZipDecompress(reader.GetArray(), reader.Seek, argLen);
                    args = DeserializeArgs(msgID, rawBuffer, 0, rawBuffer.Length);
                }
            }

            // Handlers are passed to Scheduler.DoAction, with lambdas capturing this packet's
            // cookie, msgID and args. A response is handed over with only its cookie and args,
            // since it has no msgID on the wire.
            if (IsResponse(ctrlWord))
            {
                if (OnResponseArrived != null)
                {
                    try
                    {
                        Core.Network.Scheduler.DoAction(() => OnResponseArrived(this, cookie, args));
                    }
                    catch (Exception ex)
                    {
                        this.LogInfo(string.Format("执行答复：{0}异常(args:{1})", cookie, args));
                        LogMgr.Instance.Exception(ex);
                    }
                }
            }
            else
            {
                if (OnMsgArrived != null)
                {
                    try
                    {
                        Core.Network.Scheduler.DoAction(() => OnMsgArrived(this, cookie, msgID, args));
                    }
                    catch (Exception ex)
                    {
                        this.LogInfo(string.Format("执行请求：{0}异常(args:{1})", msgID, args));
                        LogMgr.Instance.Exception(ex);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same dispatch as ProcessPacket for a reassembled message: inflate if the control byte
        /// from the prepare packet is marked compressed, deserialize, then pass to the response or
        /// message handler with the saved cookie and msgID.
        /// </summary>
        private void ProcessLongData(MultiPacketInfo info)
        {
            byte[] ptr = info.datas;

            if (IsCompressed(info.ctrlWord))
            {
                ptr = CompressUtil.SharpZipDecompress(ptr, 0, ptr.Length);
            }

            //解序列化
            Dbase args = DeserializeArgs(info.msgID, ptr, 0, ptr.Length);

            if (IsResponse(info.ctrlWord))
            {
                if (OnResponseArrived != null)
                {
                    try
                    {
                        Core.Network.Scheduler.DoAction(() => OnResponseArrived(this, info.cookie, args));
                    }
                    catch (Exception ex)
                    {
                        this.LogInfo(string.Format("执行答复：{0}异常(args:{1})", info.cookie, args));
                        LogMgr.Instance.Exception(ex);
                    }
                }
            }
            else
            {
                if (OnMsgArrived != null)
                {
                    try
                    {
                        Core.Network.Scheduler.DoAction(() => OnMsgArrived(this, info.cookie, info.msgID, args));
                    }
                    catch (Exception ex)
                    {
                        this.LogInfo(string.Format("执行请求：{0}异常(args:{1})", info.msgID, args));
                        LogMgr.Instance.Exception(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so one pair of handlers serves every connection and the connection argument
        /// tells them apart; args may be null for an empty body.
        /// </summary>
        public static Action<RpcConnection, int, UInt16, Dbase> OnMsgArrived;
        public static Action<RpcConnection, int, Dbase> OnResponseArrived;

        #endregion

        #region 发送数据包

        /// <summary>
        /// Reused for every asynchronous send; isSending keeps a second send from using it while
        /// one is in flight.
        /// </summary>
        private SocketAsyncEventArgs sendSAEA;

        /// <summary>
        /// Read-only list over the segments of one socket send, passed to Socket.Send and
        /// SocketAsyncEventArgs.BufferList. interOffset skips segments already sent and Trim
        /// rewrites a partly sent segment, so Count, the indexer and enumeration cover only unsent
        /// bytes.
        /// </summary>
        public sealed class SendingQueue : IList<ArraySegment<byte>>
        {
            public SendingQueue(ArraySegment<byte>[] sendList)
            {
                this.sendList = sendList;
                this.interOffset = 0;
                this.count = sendList.Length;
            }

            public SendingQueue(byte[] bs)
            {
                this.sendList = new[] { new ArraySegment<byte>(bs) };
                this.interOffset = 0;
                this.count = 1;
            }

            #region 实现泛型接口子类必须实现的方法

            public bool IsReadOnly
            {
                get { return true; }
            }

            public int Count
            {
                get
                {
                    return this.count - this.interOffset;
                }
            }

            public int IndexOf(ArraySegment<byte> item)
            {
                throw new NotSupportedException();
            }

            public void Insert(int index, ArraySegment<byte> item)
            {
                throw new NotSupportedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            public ArraySegment<byte> this[int index]
            {
                get
                {
                    var offset = this.interOffset + index;
                    return this.sendList[offset];
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            public void Add(ArraySegment<byte> item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(ArraySegment<byte> item)
            {
                throw new NotSupportedException();
            }

            public void CopyTo(ArraySegment<byte>[] array, int arrayIndex)
            {
                for (int i = 0; i < this.Count; ++i)
                {
                    array[arrayIndex + i] = this[i];
                }
            }

            public bool Remove(ArraySegment<byte> item)
            {
                throw new NotSupportedException();
            }

            public IEnumerator<ArraySegment<byte>> GetEnumerator()
            {
                for (var i = 0; i < this.Count; ++i)
                {
                    yield return this.sendList[this.interOffset + i];
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            #endregion

            //已完成
            //返回值 是否全部完成
            public bool Trim(int sentLen)
            {
                // Trim consumes sentLen bytes from the first unsent byte. Example: segments of 10,
                // 20 and 5 bytes with sentLen 25: the first is dropped, the second becomes its
                // last 5 bytes, Trim returns false and Count is 2. It returns true once every
                // segment is fully sent.
                var totalSend = 0;
                var cnt = Count;
                for (var ix = 0; ix < cnt; ++ix)
                {
                    var item = this.sendList[this.interOffset];
                    totalSend += item.Count;

                    if (totalSend <= sentLen)
                    {
                        ++this.interOffset;
                    }
                    else
                    {
                        //部分发送成功
                        var leftlen = totalSend - sentLen;
                        this.sendList[this.interOffset] = new ArraySegment<byte>(item.Array, item.Offset + item.Count - leftlen, leftlen);
                        return false;
                    }
                }

                return true;
            }


            private int count;
            private ArraySegment<byte>[] sendList;
            private int interOffset;
        }

        /// <summary>
        /// Packets waiting while a send is in flight; the lock on this queue also guards isSending.
        /// </summary>
        private Queue<ArraySegment<byte>> toBeSendQueue;
        private int maxSendPktLen = 0;
        /// <summary>
        /// Clamps like InitReceiver: 0 or less becomes 8192, above 65536 becomes 65536.
        /// </summary>
        private void InitSender(int _maxSendPktLen)
        {
            this.maxSendPktLen = _maxSendPktLen;
            this.maxSendPktLen = this.maxSendPktLen <= 0 ? DEFAULT_MAX_PACKET_LEN : this.maxSendPktLen;
            this.maxSendPktLen = this.maxSendPktLen > ALLOWED_MAX_PACKET_LEN ? ALLOWED_MAX_PACKET_LEN : this.maxSendPktLen;

            sendSAEA = new SocketAsyncEventArgs();
            sendSAEA.Completed += OnSent;

            toBeSendQueue = new Queue<ArraySegment<byte>>();
        }

        private void UninitSender()
        {
            lock (this.toBeSendQueue)
            {
                toBeSendQueue.Clear();
            }
            sendSAEA.Completed -= OnSent;
            sendSAEA.Dispose();
        }

        /// <summary>
        /// Takes effect on the next PreprocessAndSend; unlike InitSender, the value is not clamped.
        /// </summary>
        public void SetMaxSendPktLen(int maxSendPktLen)
        {
            this.maxSendPktLen = maxSendPktLen;
        }

        /// <summary>
        /// Runs after each socket send. When the batch is fully sent it drains everything queued
        /// meanwhile into one new SendingQueue, so several small packets can go out in one send;
        /// with nothing queued it clears isSending under the queue lock so the next Send starts a
        /// fresh send. A partial send resends the remainder.
        /// </summary>
        private void _OnSent(object sender, SendingQueue srcQueue, int transferred)
        {

            if (srcQueue.Trim(transferred))
            {
                ArraySegment<byte>[] arr;
                lock (toBeSendQueue)
                {
                    //准备后续新的数据
                    var cnt = toBeSendQueue.Count;
                    if (cnt == 0)
                    {
                        if ((this.Attrib & RpcConnection.ATTRIB_DEBUG_CLIENT) != 0)
                        {
                            this.LogInfo("all has been send");
                        }
                        isSending = false;
                        return;
                    }

                    arr = new ArraySegment<byte>[cnt];
                    for (var ix = 0; ix < cnt; ++ix)
                    {
                        arr[ix] = toBeSendQueue.Dequeue();
                    }
                }

                SendToSocket(new SendingQueue(arr));
            }
            else
            {
                LogDebug("尚未发送完毕，继续发送");
                SendToSocket(srcQueue);
            }
        }

        /// <summary>
        /// Completion handler for SendAsync, also called directly when SendAsync finishes
        /// synchronously; after a close it returns without touching the queue.
        /// </summary>
        private void OnSent(object sender, SocketAsyncEventArgs args)
        {
            SocketError socketErr;
            SendingQueue queue;
            lock (syncRoot)
            {
                if (!IsConnected)
                {
                    //体验上这样比较好
                    return;
                }

                socketErr = sendSAEA.SocketError;
                queue = (SendingQueue)args.UserToken;
            }

            if (socketErr != SocketError.Success)
            {
                DoDispose(true, sendSAEA.SocketError);
                return;
            }

            _OnSent(sender, queue, args.BytesTransferred);
        }

        private bool isSending = false;
        /// <summary>
        /// Tries a synchronous Socket.Send of the whole list first. WouldBlock, IOPending and
        /// NoBufferSpaceAvailable count as nothing sent and fall through to SendAsync; other socket
        /// errors close the connection. Bytes sent go straight to _OnSent, which may call back here
        /// for the rest while syncRoot is still held, which Monitor allows on the same thread.
        /// </summary>
        private void SendToSocket(SendingQueue queue)
        {
            try
            {
                bool asyncResult;
                lock (syncRoot)
                {
                    if (!IsConnected)
                    {
                        return;
                    }

                    var nSent = 0;
                    try
                    {
                        nSent = socket.Send(queue);
                    }
                    catch (SocketException errex)
                    {
                        switch (errex.SocketErrorCode)
                        {
                            case SocketError.WouldBlock:
                            case SocketError.IOPending:
                            case SocketError.NoBufferSpaceAvailable:
                                {
                                    //意思是稍后处理
                                    break;
                                }
                            default:
                                DoDispose(true, errex.Message);
                                return;
                        }
                    }

                    if (nSent > 0)
                    {
                        _OnSent(this, queue, nSent);
                        return;
                    }
                    sendSAEA.UserToken = queue;
                    // SocketAsyncEventArgs does not allow Buffer and BufferList together, so the
                    // single buffer is cleared before the list is attached.
                    sendSAEA.SetBuffer(null, 0, 0);
                    sendSAEA.BufferList = queue;
                    asyncResult = socket.SendAsync(sendSAEA);
                }

                // False means the send already completed and Completed will not fire, so OnSent is
                // called here.
                if (!asyncResult)
                {
                    if ((this.Attrib & RpcConnection.ATTRIB_DEBUG_CLIENT) != 0)
                    {
                        this.LogInfo(string.Format("SendOK"));
                    }
                    OnSent(this, sendSAEA);
                }
                else
                {
                    if ((this.Attrib & RpcConnection.ATTRIB_DEBUG_CLIENT) != 0)
                    {
                        this.LogInfo(string.Format("SendAsync"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogMgr.Instance.Exception(ex);
                DoDispose(true, ex.Message);
            }
        }

        //callee has make sure of not exceeding the mtu
        private void Send(byte[] bs)
        {
            // Entry point for every framed packet. If a send is in flight the packet is queued for
            // _OnSent to pick up; otherwise isSending is set under the queue lock and this call
            // sends it.
            if (!isConnected)
            {
                return;
            }

            if ((this.Attrib & RpcConnection.ATTRIB_DEBUG_CLIENT) != 0)
            {
                this.LogInfo("Send:");
                this.LogInfo(BuildPacketString(bs, 0, bs.Length));
            }

            lock (toBeSendQueue)
            {
                if (isSending)
                {
                    toBeSendQueue.Enqueue(new ArraySegment<byte>(bs));
                    if ((this.Attrib & RpcConnection.ATTRIB_DEBUG_CLIENT) != 0)
                    {
                        this.LogInfo("Enqueue for send.");
                    }
                    return;
                }

                isSending = true;
            }

            var sendqueue = new SendingQueue(bs);
            SendToSocket(sendqueue);
        }

        /// <summary>
        /// Splits a body too big for one packet into a PREPARE_MULTI_PACKET packet and
        /// SEND_MULTI_PACKET chunks of at most maxSendPktLen - 13 bytes. Example: 20000 bytes with
        /// maxSendPktLen 8192 gives singleMaxLen 8179 and times 3, chunks of 8179, 8179 and 3642
        /// bytes, four packets in all. The real control byte, cookie and msgID travel inside the
        /// prepare body.
        /// </summary>
        private void SendLongData(byte ctrlWord, Int32 cookie, UInt16 msgID, byte[] args)
        {
            int argLen = args.Length;
            int singleMaxLen = this.maxSendPktLen - MAX_HEADER_LEN;
            // Ceiling division: (20000 + 8178) / 8179 = 3.
            int times = (argLen + singleMaxLen - 1) / singleMaxLen;
            byte[][] packets = new byte[times + 1][];

            if (cookie == 0)
            {
                SetNoCookie(ref ctrlWord);
            }

            PacketWriter writer = PacketWriter.CurWriter;
            //数据量非常大，消息长度很明确
            writer.WriteInt8(ctrlWord);
            if (cookie != 0)
            {
                writer.WriteInt32(cookie);
            }

            if (!IsResponse(ctrlWord))
            {
                writer.WriteUint16(msgID);
            }

            writer.WriteInt32(times);
            writer.WriteInt32(args.Length);

            var prepareMsg = writer.ToArray();
            // Prepare and chunk packets use control 0 and cookie 0, so they carry no cookie field
            // and are routed by their reserved msgID.
            packets[0] = PacketMessage(
                0,
                0,
                (UInt16)ReservedMsgID.PREPARE_MULTI_PACKET,
                prepareMsg,
                0,
                prepareMsg.Length);


            for (var ix = 0; ix < times; ++ix)
            {
                int start = ix * singleMaxLen;

                int topLen = start + singleMaxLen;
                if (topLen > argLen) topLen = argLen;

                packets[ix + 1] = PacketMessage(
                    0,
                    0,
                    (UInt16)ReservedMsgID.SEND_MULTI_PACKET,
                    args,
                    start,
                    (topLen - start));
            }

            // Holding syncRoot and the queue lock while all packets go to Send keeps other Send
            // calls from slipping packets between the prepare and its chunks, which the receiver
            // needs because it only accepts chunks in order after one prepare.
            lock (syncRoot)
            lock (toBeSendQueue)
            {
                var len = packets.Length;
                for (var ix = 0; ix < len; ++ix)
                {
                    Send(packets[ix]);
                }
            }
        }

        /// <summary>
        /// Writes magic, a placeholder length, control byte, cookie unless it is 0 (which sets
        /// no-cookie instead), msgID unless response, then count body bytes from offset, and
        /// patches the length to the bytes after the length field. Example: cookie present,
        /// request, 10-byte body: Seek moves 19 past savedLenSeek, 17 is written and the packet is
        /// 21 bytes.
        /// </summary>
        private byte[] PacketMessage(byte ctrlWord, Int32 cookie, UInt16 msgID, byte[] args, int offset, int count)
        {
            if (cookie == 0)
            {
                SetNoCookie(ref ctrlWord);
            }

            PacketWriter writer = PacketWriter.CurWriter;
            //构建数据包
            writer.WriteUint8(SYN_CODE1);
            writer.WriteUint8(SYN_CODE2);

            var savedLenSeek = writer.Seek;
            writer.WriteUint16(0); //total packet length

            writer.WriteUint8(ctrlWord);

            if (cookie != 0)
            {
                writer.WriteInt32(cookie);
            }

            if (!IsResponse(ctrlWord))
            {
                writer.WriteUint16(msgID);
            }

            writer.WritePureBuffer(args, offset, count);
            //写消息总长度
            var packetLen = writer.Seek - savedLenSeek;
            writer.Seek = savedLenSeek;
            writer.WriteUint16((UInt32)(packetLen - 2));   //2 --> len of the magic code["MZ"]

            return writer.ToArray();
        }

        /// <summary>
        /// Chooses framing for one body. Null args go out header-only. Bodies over MAX_BODY_LEN are
        /// logged and dropped, a check made on the uncompressed length. With compress set, bodies
        /// over 1000 bytes are compressed and flagged. A result still above maxSendPktLen - 13
        /// (8179 at the default) goes to SendLongData; anything else is one packet.
        /// </summary>
        private void PreprocessAndSend(byte ctrlWord, Int32 cookie, UInt16 msgID, byte[] args, bool compress)
        {

            if (args == null)
            {
                Send(PacketMessage(ctrlWord, cookie, msgID, args, 0, 0));
                return;
            }

            if (args.Length > MAX_BODY_LEN)
            {
                LogMgr.Instance.Error("数据过长，直接丢弃({0}=>{1})",
                                this.LocalAddr, this.RemoteAddr);
                return;
            }

            if (compress && args.Length > 1000)
            {
                var rawSize = args.Length;
                args = CompressUtil.SharpZipCompress(args, 0, args.Length);

                LogMgr.Instance.Debug(string.Format(
                    "信息为(MsgID:{0}, cookie:{1}, ctrlWord:{2}, dataLen:{3})的数据包已压缩{4}",
                    msgID, cookie, ctrlWord, rawSize, args.Length));

                SetCompress(ref ctrlWord);
            }

            if (args.Length > (this.maxSendPktLen - MAX_HEADER_LEN))
            {
                LogMgr.Instance.Debug(string.Format(
                    "信息为(MsgID:{0}, cookie:{1}, ctrlWord:{2}, dataLen:{3})的数据包将采用分包发送方式",
                    msgID, cookie, ctrlWord, args.Length));
                SendLongData(ctrlWord, cookie, msgID, args);
                return;
            }

            Send(PacketMessage(ctrlWord, cookie, msgID, args, 0, args.Length));
        }

        /// <summary>
        /// Replies to a request: the cookie must be positive or this throws, and with the response
        /// flag msgId is not written to the wire.
        /// </summary>
        public void SendResponse(UInt16 msgId, Int32 cookie, byte[] response, bool compress = true)
        {
            if (!IsConnected)
            {
                return;
            }

            if (cookie <= 0)
            {
                // A cookie of 0 would be sent as no-cookie, and negative values are refused as
                // well.
                throw new Exception("cookie > 0");
            }

            byte ctrlWord = 0x00;
            {
                SetResponse(ref ctrlWord);

            }

            PreprocessAndSend(ctrlWord, cookie, msgId, response, compress);
        }

        /// <summary>
        /// Checks the cookie before serializing, so an invalid cookie throws before SerializeArgs
        /// runs; msgId is passed to SerializeArgs.
        /// </summary>
        public void SendResponse(UInt16 msgId, Int32 cookie, Dbase response, bool compress = true)
        {
            if (!IsConnected)
            {
                return;
            }

            if (cookie <= 0)
            {
                throw new Exception("cookie > 0");
            }

            SendResponse(msgId, cookie, SerializeArgs(msgId, response), compress);
        }

        /// <summary>
        /// Request with a cookie; a cookie of 0 drops the cookie field and sets no-cookie, the same
        /// as the one-way overloads below.
        /// </summary>
        public void SendMessage(Int32 cookie, UInt16 msgID, byte[] args, bool compress = true)
        {
            if (!IsConnected)
            {
                return;
            }

            byte ctrlWord = 0x00;

            PreprocessAndSend(ctrlWord, cookie, msgID, args, compress);
        }

        public void SendMessage(Int32 cookie, UInt16 msgID, Dbase args, bool compress = true)
        {
            if (!IsConnected)
            {
                return;
            }

            SendMessage(cookie, msgID, SerializeArgs(msgID, args), compress);
        }


        //无需答复的消息
        public void SendMessage(UInt16 msgID, byte[] args, bool compress = true)
        {
            if (!IsConnected)
            {
                return;
            }
            // Cookie 0 makes PacketMessage set no-cookie, so the peer receives the message without
            // a cookie to reply with.
            SendMessage(0, msgID, args, compress);
        }

        //无需答复的消息
        public void SendMessage(UInt16 msgID, Dbase args, bool compress = true)
        {
            if (!IsConnected)
            {
                return;
            }

            SendMessage(0, msgID, SerializeArgs(msgID, args), compress);
        }

        #endregion
    }
}
