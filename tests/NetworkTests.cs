/*
 * Exercises the client's packet layer: BinaryStream framing, NetWork sending over a real loopback
 * TCP socket, NetMsgCenter dispatching replies, and the heartbeat timer. The socket tests bind a
 * TcpListener to port 0 so a free port is picked, connect NetWork to it and read raw bytes on the
 * accepted socket. The reply tests skip the network and feed a packaged stream straight into
 * NetMsgCenter.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Copies every byte of a packaged stream into a fresh BinaryStream, the same way the socket
    /// test turns received bytes into a stream.
    /// </summary>
    static BinaryStream Received(BinaryStream sent)
    {
        BinaryStream got = new BinaryStream();
        byte[] bytes = new byte[sent.Length];
        sent.Read(bytes, 0, bytes.Length);
        got.Write(bytes, 0, bytes.Length);
        return got;
    }

    [Fact]
    public void LoginPacketGoesOutThroughNetWorkWithItsFields()
    {
        Scene.Start();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        NetWork net = GameCenter.instance_.network_;
        Assert.True(net.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        using (Socket server = listener.AcceptSocket())
        {
            BinaryStream stm = new BinaryStream((ushort)MSGTYPE_C2LOGIN.PLAYER_LOGIN);
            stm.WriteString("玩家一");
            stm.WriteString("pw");
            stm.WriteUint(1001);
            net.StreamToServer(stm);
            // The packet is expected on the socket only after an Update tick that follows
            // StreamToServer, so Update runs before the server side reads.
            net.Update();
            byte[] buf = new byte[256];
            // A single Receive relies on the whole small packet arriving in one read, which 256
            // bytes is enough to hold.
            int n = server.Receive(buf);
            BinaryStream got = new BinaryStream();
            got.Write(buf, 0, n);
            // HandlePakage runs on the received copy before anything is read. The message id is
            // then read, and the read position is moved to HEAD_SIZE, where the body starts.
            got.HandlePakage();
            Assert.Equal(MSGTYPE_C2LOGIN.PLAYER_LOGIN, got.ReadUInt16());
            got.SetReadPos(BinaryStream.HEAD_SIZE);
            Assert.Equal("玩家一", got.ReadString());
            Assert.Equal("pw", got.ReadString());
            Assert.Equal(1001u, got.ReadUInt32());
        }
        net.Disconnect();
        listener.Stop();
    }

    [Fact]
    public void PackageHidesTheBodyAndKeepsTheHeader()
    {
        BinaryStream stm = new BinaryStream(0x1234);
        stm.WriteUint(0x01020304);
        stm.SetPackage();
        byte[] bytes = new byte[stm.Length];
        stm.Read(bytes, 0, bytes.Length);
        // Expected layout: 8, 0 is the length 8 as a little-endian ushort, covering the four
        // header bytes plus the four-byte uint. 0x34, 0x12 is id 0x1234 in little-endian order. 1,
        // 2, 3, 4 are the body bytes as they must appear after SetPackage.
        Assert.Equal(new byte[] { 8, 0, 0x34, 0x12, 1, 2, 3, 4 }, bytes);
    }

    [Fact]
    public void ReplyReachesTheHandlerNetHandleRegistered()
    {
        Scene.Start();
        BinaryStream reply = new BinaryStream(MSGTYPE_LOGIN2C.PLAYER_LOGIN_RET);
        // A login reply whose body is a single ushort 0 must make the registered handler show the
        // wrong account-or-password tip.
        reply.WriteUShort(0);
        reply.SetPackage();
        // HandleNetMsg returns true when a handler is registered for the id. The label is checked
        // only after Frames gives the handler's UI change time to appear.
        Assert.True(NetMsgCenter.GetInstance().HandleNetMsg(Received(reply)));
        Scene.Frames(0.1f);
        Assert.Contains("账户或者密码错误，请重新输入", Scene.Labels());
    }

    [Fact]
    public void UnknownReplyIsRefusedAndReadingPastTheEndThrows()
    {
        Scene.Start();
        BinaryStream reply = new BinaryStream(9999);
        reply.SetPackage();
        // Id 9999 has no handler, so HandleNetMsg returns false.
        Assert.False(NetMsgCenter.GetInstance().HandleNetMsg(Received(reply)));
        BinaryStream empty = new BinaryStream(1);
        // A stream holding only a header has no string in it, so reading from the end of the
        // header runs past the buffer and throws IndexOutOfRangeException.
        empty.SetReadPos(BinaryStream.HEAD_SIZE);
        Assert.Throws<IndexOutOfRangeException>(() => empty.ReadString());
    }

    [Fact]
    public void HeartbeatGoesOutEveryHeartbeatTimeOfFrameTime()
    {
        Scene.Start();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Assert.True(GameCenter.instance_.network_.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        using (Socket server = listener.AcceptSocket())
        {
            // With HEARTBEAT_TIME equal to H, the loop runs 2H+1 one-second frames, and exactly
            // three heartbeat packets are expected over that span.
            for (int i = 0; i <= 2 * ConstValue.HEARTBEAT_TIME; i++) EngineHost.Frame(1f);
            // The sleep gives the socket time to deliver all three packets so that one Receive
            // reads them together.
            System.Threading.Thread.Sleep(200);
            byte[] buf = new byte[256];
            int n = server.Receive(buf);
            Assert.Equal(3 * BinaryStream.HEAD_SIZE, n);
            // Each heartbeat is a bare header, so packets sit HEAD_SIZE bytes apart and the
            // message id is the ushort two bytes into each one.
            for (int at = 0; at < n; at += BinaryStream.HEAD_SIZE)
                Assert.Equal(MSGTYPE_C2LOGIN.HEARTBEAT, BitConverter.ToUInt16(buf, at + 2));
        }
        GameCenter.instance_.network_.Disconnect();
        listener.Stop();
    }
}
