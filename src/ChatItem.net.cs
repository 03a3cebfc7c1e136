/// <summary>
/// A message list with the default size limit of 50 (ChatManager's item broadcast list).
/// </summary>
public partial class ChatMessageItemList
{
	public ChatMessageItemList()
	{
	}
}
