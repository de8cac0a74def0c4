/*
 * Tests RpcConnection over real loopback sockets: messages with cookies and responses, compressed
 * and oversized bodies, keep-alive, and disconnect notices on both sides. It also covers a message
 * ending exactly at the receive window and a bad header. Callbacks are static and reach the test
 * through MainLooper frames run by Pump, so each test wires them and Dispose clears them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mars.Core;
using Mars.Core.Network;
using Xunit;

public class RpcConnectionTests : IDisposable
{
    /// <summary>
    /// The scheduler is process-wide; it is swapped for the test and put back in Dispose.
    /// </summary>
    readonly Scheduler savedScheduler = Scheduler.I;
    readonly List<Socket> sockets = new List<Socket>();
    readonly List<RpcConnection> conns = new List<RpcConnection>();

    public RpcConnectionTests()
    {
        Scheduler.I = new MainLooper.Schedulerex();
    }

    public void Dispose()
    {
        // Connections are disposed before their sockets close. One more frame then runs, so
        // callbacks they queue are delivered before the handlers are cleared.
        foreach (var c in conns) c.Dispose("test end");
        foreach (var s in sockets) s.Close();
        MainLooper.OnFrame();
        RpcConnection.OnMsgArrived = null;
        RpcConnection.OnResponseArrived = null;
        RpcConnection.OnConnectionLost = null;
        Scheduler.I = savedScheduler;
    }

    // A connected socket pair on 127.0.0.1: [0] the client side, [1] the accepted side.
    Socket[] SocketPair()
    {
        // Port 0 lets the system pick a free port, and the listener stops once the one connection
        // is accepted.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        client.Connect((IPEndPoint)listener.LocalEndpoint);
        var accepted = listener.AcceptSocket();
        listener.Stop();
        sockets.Add(client);
        sockets.Add(accepted);
        return new[] { client, accepted };
    }

    RpcConnection Connect(Socket s, bool receive = true)
    {
        var c = RpcConnection.Create(s);
        conns.Add(c);
        // With CanReceive false, incoming bytes wait in the socket.
        c.CanReceive = receive;
        return c;
    }

    // Runs frames until done holds; callbacks reach the test only through MainLooper.
    static void Pump(Func<bool> done)
    {
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            // Fails the test after 30 seconds instead of hanging.
            Assert.True(sw.Elapsed < TimeSpan.FromSeconds(30), "timed out");
            MainLooper.OnFrame();
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void MessagesResponsesKeepAliveAndConnectionLost()
    {
        var pair = SocketPair();
        var a = Connect(pair[0]);
        var b = Connect(pair[1]);
        var testThread = Thread.CurrentThread.ManagedThreadId;
        var msgs = new List<Dbase>();
        Dbase response = null;
        int responseCookie = 0;
        RpcConnection.OnMsgArrived = (conn, cookie, msgID, args) =>
        {
            // Pump runs frames on this thread, so every callback runs here.
            Assert.Equal(testThread, Thread.CurrentThread.ManagedThreadId);
            if (msgID == 1)
            {
                Assert.Same(b, conn);
                Assert.Equal(7, cookie);
                // Replies with the message's own cookie, 7, which a sees in OnResponseArrived.
                conn.SendResponse(msgID, cookie, new Dbase("r", 2));
            }
            msgs.Add(args);
        };
        RpcConnection.OnResponseArrived = (conn, cookie, args) =>
        {
            Assert.Same(a, conn);
            responseCookie = cookie;
            response = args;
        };

        a.SendMessage(7, 1, new Dbase("k", "v"));
        Pump(() => response != null);
        Assert.Equal("v", msgs[0]["k"]);
        Assert.Equal(7, responseCookie);
        Assert.Equal(2, response["r"]);

        // Over the compression threshold, then over the packet size even when compressed.
        var rnd = new Random(1);
        var chars = new char[40000];
        for (int i = 0; i < chars.Length; ++i) chars[i] = (char)rnd.Next(33, 127);
        var small = new string('x', 5000);
        var large = new string(chars);
        a.SendMessage(2, new Dbase("s", small));
        a.SendMessage(3, new Dbase("s", large));
        Pump(() => msgs.Count == 3);
        Assert.Equal(small, msgs[1]["s"]);
        Assert.Equal(large, msgs[2]["s"]);

        a.LastRecvKeepAliveRespTick = -1;
        a.SendMessage((ushort)ReservedMsgID.KEEP_ALIVE, (byte[])null);
        Pump(() => a.LastRecvKeepAliveRespTick >= 0);
        // The keep-alive exchange updates LastRecvKeepAliveRespTick without reaching OnMsgArrived.
        Assert.Equal(3, msgs.Count);

        var lost = new Dictionary<RpcConnection, bool>();
        RpcConnection.OnConnectionLost = (conn, passive, desc) => { if (conn == a || conn == b) lost[conn] = passive; };
        a.Dispose("bye");
        Pump(() => lost.Count == 2);
        // The side that disposed reports passive false and its own reason, while the peer reports
        // passive true.
        Assert.False(lost[a]);
        Assert.Equal("bye", a.GetLastDisposeDesc());
        Assert.True(lost[b]);
        Assert.False(b.IsConnected);
        Assert.NotEmpty(b.GetLastDisposeDesc());
    }

    [Fact]
    public void BodilessMessageEndingAtTheWindowEdgeArrives()
    {
        var pair = SocketPair();
        var a = Connect(pair[0]);
        var b = Connect(pair[1], false);
        var arrived = new List<ushort>();
        RpcConnection.OnMsgArrived = (conn, cookie, msgID, args) => { if (conn == b) arrived.Add(msgID); };

        // 7 header bytes + body fill the 8192-byte receive window with the 7-byte bodiless message.
        int n = 8000;
        // n grows by the bytes that 8192 still lacks after two 7-byte headers and the measured
        // body. The first message then ends 7 bytes short of the window, where the bodiless
        // message fits.
        n += 8192 - 7 - 7 - MsgSerializeHandler.Serialize(1, new Dbase("s", new string('x', n))).Length;
        a.SendMessage(1, new Dbase("s", new string('x', n)), false);
        a.SendMessage(2, (Dbase)null);
        // Receiving stays off until at least DEFAULT_MAX_PACKET_LEN bytes wait in the socket.
        Pump(() => pair[1].Available >= RpcConnection.DEFAULT_MAX_PACKET_LEN);
        b.CanReceive = true;
        Pump(() => arrived.Count == 2 || !b.IsConnected);
        // The connection must survive parsing a message that ends exactly at the window's edge.
        Assert.True(b.IsConnected);
    }

    [Fact]
    public void BadMagicCodeDropsTheConnection()
    {
        var pair = SocketPair();
        var b = Connect(pair[1]);
        object reason = null;
        RpcConnection.OnConnectionLost = (conn, passive, desc) => { if (conn == b) reason = desc; };
        // The first two bytes are not the magic code the connection expects.
        pair[0].Send(new byte[] { (byte)'X', (byte)'Y', 0, 3, 4, 0, 1 });
        Pump(() => reason != null);
        // The connection reports a fixed reason string for the bad header.
        Assert.Equal("数据包失序", reason);
    }
}
