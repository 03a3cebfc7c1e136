/*
 * Routes messages received on a session to handlers registered by message type name. The
 * constructor subscribes to the session's receive and time-out callbacks, AddMsgHandler fills the
 * handler table, and a message with no registered handler is logged and dropped. Time-outs are
 * only logged.
 */
using UnityEngine;
using System.Collections.Generic;
using funapi;

public class MessageHelper
{
    private Fun.FunapiSession session_;
    private Fun.FunEncoding encoding_ = Fun.FunEncoding.kJson;
    private readonly Dictionary<string, MessageHandler> message_handler_ = new Dictionary<string, MessageHandler>();

    public delegate void MessageHandler(string type, object message);

    public MessageHelper(Fun.FunapiSession session, Fun.FunEncoding encoding)
    {
        session_ = session;
        encoding_ = encoding;

        session_.ReceivedMessageCallback += onReceivedMessage;
        session_.ResponseTimeoutCallback += onResponseTimedOut;
    }

    private void onReceivedMessage(string type, object message)
    {
        if (message_handler_.ContainsKey(type) == false)
        {
            Fun.FunDebug.LogWarning("No handler for message '{0}'. Ignoring.", type);
            return;
        }

        message_handler_[type](type, message);
    }

    private void onResponseTimedOut(string type)
    {
        Fun.FunDebug.Log("Response timed out. type: {0}", type);
    }

    public void AddMsgHandler(string strType, MessageHandler handler)
    {
        // Assigning through the indexer replaces any earlier handler for the same type rather than
        // adding a second one.
        message_handler_[strType] = handler;
    }
}
