/// <summary>
/// The shorter calls of ChatManager: a message without a parameter (param 0).
/// </summary>
public partial class ChatManager : Singleton<ChatManager>
{
	public void AddMessage(string sender_uid, string sender_nickname, string receiver_nickname, string message_id, string message, eChat_Message_Type messageType)
	{
		AddMessage(sender_uid, sender_nickname, receiver_nickname, message_id, message, messageType, 0);
	}

	public void SendChatMessage(string message, eChat_Message_Type messageType)
	{
		SendChatMessage(message, messageType, 0);
	}
}
