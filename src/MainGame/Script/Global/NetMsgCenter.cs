/*
 * Routes each incoming packet to the handler registered for its message id in a static table. It
 * returns the handler's result, or false when no handler is registered for that id.
 */
using System;
using System.Collections.Generic;

public class NetMsgCenter
{
    public NetMsgCenter( )
    {

    }

    public delegate bool ProcessNetMsg ( UInt16 msgId, BinaryStream msg );
    public static Dictionary<UInt16, ProcessNetMsg> s_ProcessNetMsgs = new Dictionary<ushort, ProcessNetMsg>( );
    public static NetMsgCenter Instance = new NetMsgCenter();
    public static NetMsgCenter GetInstance ( )
    {
        return NetMsgCenter.Instance;
    }

    public bool HandleNetMsg ( BinaryStream msg )
    {
        msg.HandlePakage( );
        UInt16 msgId = msg.ReadUInt16();
        if (s_ProcessNetMsgs.ContainsKey(msgId))
        {
		UtilManager.Log("read msgId ok is " + msgId);
		// Any non-heartbeat reply closes the waiting-for-server tip that StreamToServer opens for
		// non-heartbeat sends.
		if( msg.msgID != (ushort)MSGTYPE_C2LOGIN.HEARTBEAT && msg.msgID != (ushort)MSGTYPE_C2LOGIC.HEARTBEAT )
		{
			GameCenter.instance_.WaittingServerTips_Cancel( );
		}
		// Moves the read position to offset 4, so the handler reads from there rather than from
		// where ReadUInt16 stopped.
		msg.SetReadPos( 4 );
		return s_ProcessNetMsgs[ msgId ]( msgId, msg );
        }

	UtilManager.Log("msg id is failed id is" + msgId);
	return false;
    }

    public static void AddProcessNetMsgs ( ushort msgId, ProcessNetMsg process )
    {
        // The first registration wins; a later handler for the same id is ignored.
        if (s_ProcessNetMsgs.ContainsKey(msgId))
        {
            return;
        }

        s_ProcessNetMsgs.Add( msgId, process );
    }
}
