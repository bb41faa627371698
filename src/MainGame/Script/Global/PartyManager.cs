/*
 * Sends hire-list and join requests to the server and keeps one pending callback per request kind,
 * which the matching Ret method invokes when the reply arrives. A second request sent before the
 * reply replaces the stored callback.
 */
using System;
using System.Collections.Generic;

public class PartyManager
{
    public delegate void CallBack( );
    private CallBack RefreshCallBack_;
    private CallBack AddHireCallBack_;
    //数据
    public List<party_hire_t> AllHireList = null;

    public PartyManager( )
    {

    }
    public void RefreshSen( CallBack callBack )
    {
        RefreshCallBack_ = callBack;
        BinaryStream sendMsg = new BinaryStream( (UInt16)MSGTYPE_C2LOGIC.GET_HIRER );
        GameCenter.instance_.network_.StreamToServer( sendMsg );
    }
    public void RefreshRet( List<party_hire_t> hireList )
    {
        AllHireList = hireList;
        // Expects RefreshSen to have set a callback; it is cleared after the call, so each request
        // serves one reply.
        RefreshCallBack_( );
        RefreshCallBack_ = null;
    }

    public void AddHire( UInt32 heroId,CallBack callBack )
    {
        AddHireCallBack_ = callBack;
        BinaryStream sendMsg = new BinaryStream( (UInt16)MSGTYPE_C2LOGIC.JOIN_HIRER );
        sendMsg.WriteUint( heroId );
        GameCenter.instance_.network_.StreamToServer( sendMsg );
    }
    public void AddHireRet( )
    {
        // Unlike RefreshRet, this keeps the callback after calling it.
        AddHireCallBack_( );
    }

    internal void Init()
    {
    }
}
