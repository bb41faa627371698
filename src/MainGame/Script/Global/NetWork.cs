/*
 * Owns the TCP connection to the game server and moves packets between it and the main thread. A
 * receive loop running on socket callbacks copies each completed read into its own BinaryStream
 * and queues it in mStreamToClient. Update, run from the main loop, hands those streams to
 * NetMsgCenter and then starts one asynchronous send of whatever StreamToServer last buffered.
 * lockObject guards both buffers and the socket field across the callback thread and the caller.
 * Connect must succeed before Update does anything, and Disconnect stops it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;

public class NetWork
{
    private const int MAX_NET_BUFFER_SIZE = 8194;
    private Socket mSocket;
    private byte[] recvBuffer = new byte[MAX_NET_BUFFER_SIZE];
    private byte[] sendBuffer = new byte[MAX_NET_BUFFER_SIZE];
    private IAsyncResult sendResult;
    private BinaryStream mStreamToServer;
    private List<BinaryStream> mStreamToClient;
    private NetMsgCenter mNetMsgHandler;
    private Object lockObject = new Object();
    public NetWork( )
    {
        mStreamToServer = new BinaryStream();
        mStreamToClient = new List<BinaryStream>();
        mStreamToClient.Clear( );
        mNetMsgHandler = NetMsgCenter.GetInstance();
    }

    private void SendOk ( int size )
    {
        lock( lockObject )
        {
        }
    }

    private void RecvOk ( int size )
    {
        lock (lockObject)
        {
            BinaryStream recvStream = new BinaryStream();
            // Copies the bytes out because recvBuffer is reused by the next BeginReceive right
            // after this returns.
            recvStream.Write( recvBuffer, 0, size );
            mStreamToClient.Add( recvStream );
        }
    }
    static void SendThread ( IAsyncResult ar )
    {
        NetWork netWork = (NetWork)ar.AsyncState;
        Socket s = netWork.mSocket;
        int sendLen = s.EndSend( ar );
        if (sendLen > 0)
        {
            UtilManager.Log("send ok\n");

        }
        else
        {
	UtilManager.Log("send failed\n");
        }
    }
    
    static void RecvThread ( IAsyncResult ar )
    {
        NetWork netWork = (NetWork)ar.AsyncState;
        Socket s = netWork.mSocket;
        int recvLen = 0;
        try
        {
            recvLen = s.EndReceive( ar );
        }
        catch (Exception e)     //断开后未完成的接收
        {
            UtilManager.Log("recv end " + e.Message);
        }

        // A zero length, whether from a closed peer or from the caught exception, ends the loop
        // because no new receive is started.
        if (recvLen > 0)
        {
            netWork.RecvOk( recvLen );
	UtilManager.Log("recvdata ok");
	UtilManager.Log("read size is " + recvLen);
            // Re-arms the receive with the same buffer; each chunk of up to 8194 bytes is later
            // handled as one message.
            IAsyncResult ar1 = s.BeginReceive( netWork.recvBuffer, 0, MAX_NET_BUFFER_SIZE, 0, new AsyncCallback( RecvThread ), netWork );
        }

    }

    public bool Connect ( string ip, int port )
    {
        IPAddress hostaddr = IPAddress.Parse( ip );
        return Connect( hostaddr, port );
    }

    public bool Connect ( byte []ip, int port )
    {
        IPAddress hostaddr = new IPAddress( ip );
        return Connect( hostaddr, port );
    }
	
    private bool Connect ( IPAddress addr, int port )
    {
        IPAddress hostAddr = addr;
        IPEndPoint host = new IPEndPoint( hostAddr, port );
        mSocket = new Socket( host.AddressFamily, SocketType.Stream, ProtocolType.Tcp );
        
        try
        {
            mSocket.Connect( host );
        
        }
        catch
        {
            UtilManager.SetTips( "连接服务器失败" );
        }

        // Returns true only when connected, after starting the receive loop with this instance as
        // the callback state.
        if (mSocket.Connected)
        {
            mSocket.BeginReceive( recvBuffer, 0, MAX_NET_BUFFER_SIZE, 0, new AsyncCallback( RecvThread ), this );
            return true;
        }

        return false;
    }

    public void Disconnect ( )
    {
        lock (lockObject)
        {
            if (mSocket == null)
            {
                return;
            }
            // Nulling the socket under the lock makes Update return early from then on.
            mSocket.Close( );
            mSocket = null;
        }
    }

    public void StreamToServer ( BinaryStream msg )
    {
        lock (lockObject)
        {
            if( msg.msgID != (ushort)MSGTYPE_C2LOGIN.HEARTBEAT && msg.msgID != (ushort)MSGTYPE_C2LOGIC.HEARTBEAT )
            {
                GameCenter.instance_.WaittingServerTips( );
            }
            msg.SetPackage();
            // Clears the pending buffer first, so when several messages are queued before the next
            // Update, only the last one is sent.
            mStreamToServer.Clear( );
            mStreamToServer.Write(msg, msg.Length);

            // Blocks the calling thread for 30 ms while holding the lock, which also holds up
            // Update and the receive callback.
            Thread.Sleep(30);
        }
        
    }

    public void Update ( )
    {
        lock (lockObject)
        {
            if (mSocket == null)
            {
                return;
            }
            // Dispatches every queued message; a handler failure is only logged.
            foreach( BinaryStream msg in mStreamToClient )
            {
                if( msg.Length <= 0 )
                {
                    msg.Clear( );
                    continue;
                }
                else
                {
                    UtilManager.Log( "toclient msg len is " + msg.Length );
                    if (mNetMsgHandler != null)
                    {
                        if( !mNetMsgHandler.HandleNetMsg( msg ) )
                        {
                            UtilManager.Log("HandleNetMsg faile\n");
                        }
				msg.Clear( );
                    }
                }
            }
            // Emptying the queue after the loop, not inside it, avoids changing the list while it
            // is being enumerated.
            mStreamToClient.Clear( );

            // Starts at most one send at a time; while a send is still running, the data stays
            // buffered for a later Update.
            if (sendResult == null || sendResult.IsCompleted)
            {
                if (mStreamToServer.Length > 0)
                {
                    UInt16 dataLen = mStreamToServer.Length;
                    UtilManager.Log( "send to server data Length is " + dataLen + "\n" );
                    // Copies the data into sendBuffer and clears the stream before BeginSend,
                    // since the socket reads sendBuffer asynchronously.
                    mStreamToServer.Read(sendBuffer, 0, dataLen);
                    mStreamToServer.Clear();
                    try
                    {
                        sendResult = mSocket.BeginSend( sendBuffer, 0, dataLen, 0, new AsyncCallback( SendThread ), this );
                    }
                    catch
                    {
                        // The disconnect dialog with the reload action appears only when no login
                        // panel exists.
                        if (LoginPanel.instance_ == null)
                        {
                            UtilManager.SetTips_Control( string.Empty, "与服务器断开连接，请重新登录", 1, GameCenter.instance_.ReloadGame );
                        }
                    }
                }
            }
        }
    }
}
