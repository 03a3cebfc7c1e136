using Fun;

/// <summary>
/// Callback of a server request: gets the request back with its reply in m_objRecv.
/// </summary>
public delegate void DeleFuncIFun(RequestIFun reqIFun);

/// <summary>
/// One request in IFunNetworkManager's send list: the message to send and its type, the reply
/// type it waits for, and the callback that gets the reply. CheckSendList sends it (WAIT to
/// SEND); the reply of type m_recvMsgType comes to RecvData, which leaves it COMPLETE, and
/// CheckSendList then drops it.
/// </summary>
public class RequestIFun
{
	public object m_objSend = null;
	public MessageType m_sendMsgType;
	public MessageType m_recvMsgType;
	/// <summary>May be null: the reply is then only taken off the list.</summary>
	public DeleFuncIFun RecvFun = null;
	/// <summary>The reply, once it has come.</summary>
	public object m_objRecv = null;
	public E_REQUEST_STATE m_state = E_REQUEST_STATE.WAIT;
	/// <summary>kDefault sends through the session's default transport.</summary>
	public TransportProtocol m_protocol = TransportProtocol.kDefault;

	/// <summary>
	/// Keeps the reply and hands the request to RecvFun. The request is COMPLETE first, so that it
	/// is dropped even when the callback throws, and a later reply of the same type is not matched
	/// to it.
	/// </summary>
	public void RecvData(object objRecv)
	{
		m_objRecv = objRecv;
		m_state = E_REQUEST_STATE.COMPLETE;

		if (RecvFun != null)
			RecvFun(this);
	}
}
