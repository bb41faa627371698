/**
 * @brief 控件事件回调：acceptor 触发事件的控件，flag 注册时带的标记，obj 事件参数
 */
public delegate void StaticCallBack(CtrlEventAcceptor acceptor, int flag, object obj);
