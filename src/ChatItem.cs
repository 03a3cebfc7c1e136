/*
 * Holds chat messages and turns each one into a display string. The string uses colour prefixes,
 * tag markup and text templates looked up by id from GameDataManager. ChatMessageItem keeps the
 * fields of one message, which are set only in its constructor. GetCompleteMessage picks a
 * template from who sent the message and its type, and for item-acquisition types it resolves the
 * item's name and grade from the data tables. ChatMessageItemList is a bounded, de-duplicated
 * first-in-first-out store of these items behind one lock: AddMessage fills it, GetMessages copies
 * from it and DequeueMessage drains it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class ChatMessageItem
{
	private string _sender_uid; // who: uid
	private string _sender_nickname; // who: nickname
	private string _receiver_nickname; // whoom: nickname
	private string _message_id; // this chat guid
	private string _message; // contents
	private eChat_Message_Type _messageType; // normal , guild, whisper
	/// <summary>
	/// For the item-acquisition types this is the table id used to look up the item; no other
	/// branch of GetCompleteMessage reads it.
	/// </summary>
	private int _param; // etc
	/// <summary>
	/// True when the local player sent the message; it selects the first set of templates in
	/// GetCompleteMessage.
	/// </summary>
	private bool _myMessage;

	public ChatMessageItem(
        bool myMessage, 
        string sender_uid, 
        string sender_nickname, 
        string receiver_nickname, 
        string message_id, 
        string message, 
        eChat_Message_Type messageType,
        int param)
	{
		_sender_uid = sender_uid;

		_sender_nickname = sender_nickname;
		_receiver_nickname = receiver_nickname;

		_message_id = message_id;
		_message = message;

		_messageType = messageType;
		_param = param;

		_myMessage = myMessage;
	}

    public string Sender_uid
    {
        get { return _sender_uid; }
    }

    public string Sender_Nickname
	{
        get { return _sender_nickname; }
	}

	public string Receiver_Nickname
	{
        get { return _receiver_nickname; }
	}

	public string Message_id
	{
        get { return _message_id; }
	}

	public string Message
	{
        get { return _message; }
	}

	public eChat_Message_Type MessageType
	{
        get { return _messageType; }
	}

	/// <summary>
	/// Two independent chains build the text: the first covers Normal, Guild and Whisper, and the
	/// second covers System_Noti, the item types and Channel_Changed. Their types don't overlap, so
	/// at most one chain appends anything. Any other type returns an empty string, as does an item
	/// type whose lookup fails or yields an empty name.
	/// </summary>
	public string GetCompleteMessage()
	{
		StringBuilder compMessage = new StringBuilder();
				
		if (_myMessage)
		{
			if (_messageType == eChat_Message_Type.Normal)
			{
				// For own messages the sender uid and nickname go into a whisper tag around the
				// name; Normal and Guild differ only in the colour prefix.
				compMessage.AppendFormat("[FFFFFF][tag=whisper,{0},{1}]{2}[/tag]:", _sender_uid, _sender_nickname, _sender_nickname);
				compMessage.AppendFormat("[FFFFFF]{0}", Message);
			}
			else if (_messageType == eChat_Message_Type.Guild)
			{
				compMessage.AppendFormat("[48FF00][tag=whisper,{0},{1}]{2}[/tag]:", _sender_uid, _sender_nickname, _sender_nickname);
				compMessage.AppendFormat("[FFFFFF]{0}", Message);
			}
			else if (_messageType == eChat_Message_Type.Whisper)
			{
				// An own whisper passes the receiver's nickname as the third argument, where every
				// other template gets the sender's nickname twice.
				compMessage.AppendFormat(GameDataManager.GetClass().GetText(30000668), _sender_uid, _sender_nickname, _receiver_nickname);
				compMessage.AppendFormat("[FFFFFF]{0}", Message);
			}
		}
		else
		{
			if (_messageType == eChat_Message_Type.Normal)
			{
				compMessage.AppendFormat(GameDataManager.GetClass().GetText(30000669), _sender_uid, _sender_nickname, _sender_nickname);
				compMessage.AppendFormat("[FFFFFF]{0}", Message);
			}
			else if (_messageType == eChat_Message_Type.Guild)
			{
				compMessage.AppendFormat(GameDataManager.GetClass().GetText(30000670), _sender_uid, _sender_nickname, _sender_nickname);
				compMessage.AppendFormat("[FFFFFF]{0}", Message);
			}
			else if (_messageType == eChat_Message_Type.Whisper)
			{
				compMessage.AppendFormat(GameDataManager.GetClass().GetText(30000671), _sender_uid, _sender_nickname, _sender_nickname);
				compMessage.AppendFormat("[FFFFFF]{0}", Message);
			}
		}

		if (_messageType == eChat_Message_Type.System_Noti)
		{
			compMessage.AppendFormat(GameDataManager.GetClass().GetText(30000672), Message);
		}
		else if (_messageType == eChat_Message_Type.Get_Equip_Item ||
				_messageType == eChat_Message_Type.Get_Jewel_Item ||
				_messageType == eChat_Message_Type.Get_SkillBook_Item)
		{
			// These stay empty and 0 when the table lookup returns null, and the empty name then
			// suppresses the whole line below.
			string itemName = string.Empty;
			int gradeType = 0;
			if (_messageType == eChat_Message_Type.Get_Equip_Item)
			{
				DTEquipItemInfo equipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(_param);
				if (equipItemInfo != null)
				{
					itemName = equipItemInfo.GetItemName();
					gradeType = (int)equipItemInfo.m_grade;
				}
			}
			else if (_messageType == eChat_Message_Type.Get_Jewel_Item)
			{
				DTJewelInfo jewelInfo = GameDataManager.GetClass().GetDTJewelInfo(_param);
				if (jewelInfo != null)
				{
					itemName = jewelInfo.GetItemName();
					gradeType = (int)jewelInfo.m_jewelGrade;
				}
			}
			else if (_messageType == eChat_Message_Type.Get_SkillBook_Item)
			{
				DTSkillbookInfo skillItemInfo = GameDataManager.GetClass().GetDTSkillBookInfo(_param);
				if (skillItemInfo != null)
				{
					itemName = skillItemInfo.GetItemName();
					gradeType = (int)skillItemInfo.m_gradeType;
				}
			}

			if (!string.IsNullOrEmpty(itemName))
			{
				compMessage.AppendFormat(GameDataManager.GetClass().GetText(30000673), Sender_Nickname);
				// UtilityEx turns the grade into a colour prefix, and the name is wrapped in angle
				// brackets: an item named X gives that prefix, then "<X> ", then the closing
				// template text.
				compMessage.AppendFormat("{0}<{1}> ", UtilityEx.GetItemGradeColorText(gradeType), itemName);
				compMessage.Append(GameDataManager.GetClass().GetText(30000674));
			}
		}
      	else if(_messageType == eChat_Message_Type.Channel_Changed)
      	{
			compMessage.AppendFormat(GameDataManager.GetClass().GetStaticText(30000917), Message);
      	}
	
		return compMessage.ToString();
	}
}
public partial class ChatMessageItemList
{
    /// <summary>
    /// The oldest message sits at the head, so Dequeue removes it first.
    /// </summary>
    Queue<ChatMessageItem> _messages = new Queue<ChatMessageItem>();
    /// <summary>
    /// Cap on stored messages; the constructor always overwrites this default, and 0 means no cap.
    /// </summary>
    int _maxCacheCount = 50;

    /// <summary>
    /// Every read or write of _messages holds this lock.
    /// </summary>
    object _lock = new object();

    public ChatMessageItemList(int maxCacheCount)
    {
        _maxCacheCount = maxCacheCount;
    }

    /// <summary>
    /// Returns the new item, or null when an item with the same message_id is already stored. The
    /// duplicate check scans every stored entry, and because of string equality two null ids also
    /// count as duplicates. Once the new item is enqueued, going over the cap drops the oldest one:
    /// with a cap of 50, the 51st add evicts the first message.
    /// </summary>
    public ChatMessageItem AddMessage(
                        bool myMessage, 
                        string sender_uid, 
                        string sender_nickname, 
                        string receiver_nickname, 
                        string message_id, 
                        string message, 
                        eChat_Message_Type messageType,
                        int itemTid)
    {
        lock (_lock)
        {
            bool isExist = false;
            foreach (ChatMessageItem item in _messages)
            {
                if (message_id == item.Message_id)
                {
                    isExist = true;
                    break;
                }
            }

            if (isExist == false)
            {
                ChatMessageItem newMsg = new ChatMessageItem(myMessage 
                                                           , sender_uid 
                                                           , sender_nickname
                                                           , receiver_nickname 
                                                           , message_id 
                                                           , message
                                                           , messageType
                                                           , itemTid);
                _messages.Enqueue(newMsg);

                if (_maxCacheCount != 0 && _messages.Count > _maxCacheCount)
                {
                    _messages.Dequeue();
                }

                return newMsg;
            }
        }

        return null;
	}

	public List<ChatMessageItem> GetMessages(eChat_Message_Type messageType)
	{
		// The list is filled under the lock, so the caller can iterate it afterwards without
		// holding the lock.
		List<ChatMessageItem> messages = new List<ChatMessageItem>();

		lock (_lock)
		{
			foreach (ChatMessageItem item in _messages)
			{
                // An item matches when every bit of its type is also set in the requested value,
                // so a combined value returns several kinds at once; a type whose value is zero
                // matches any request.
                if( (item.MessageType & messageType) == item.MessageType )
				{
					messages.Add(item);					
				}
			}
		}

		return messages;
	}
	
    /// <summary>
    /// Holds _lock, like AddMessage and GetMessages.
    /// </summary>
    public ChatMessageItem DequeueMessage()
    {
        lock (_lock)
        {
            // Removes the oldest item; the method returns null when the store is empty.
            if (_messages.Count > 0)
            {
                return _messages.Dequeue();
            }
        }

        return null;
    }
}
