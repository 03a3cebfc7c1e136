// Stand-in for the Funapi client plugin's message helpers: they put a game message into a FunMessage
// (or a chat payload into a FunMulticastMessage) as a protobuf extension field numbered by its
// message type, and read it back. Reading needs the message's CLR type, so each number's type is
// kept as messages of it are created (the server stand-in creates the replies in this process).
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using funapi.network.fun_message;
using funapi.service.multicast_message;

namespace Fun
{
	public static class FunapiMessage
	{
		static readonly Dictionary<int, Type> s_types = new Dictionary<int, Type>();
		static readonly Dictionary<int, Type> s_multicastTypes = new Dictionary<int, Type>();

		public static FunMessage CreateFunMessage(object msg, Enum msgType)
		{
			int field = Convert.ToInt32(msgType);
			lock (s_types) s_types[field] = msg.GetType();
			FunMessage message = new FunMessage();
			Extensible.AppendValue(RuntimeTypeModel.Default, message, field, DataFormat.Default, msg);
			return message;
		}

		/// <summary>The message of msgType that msg carries; null when it carries none or the type is unknown.</summary>
		public static object GetMessage(FunMessage msg, Enum msgType)
		{
			return Read(s_types, msg, Convert.ToInt32(msgType), msgType.ToString());
		}

		public static FunMulticastMessage CreateMulticastMessage(object msg, MulticastMessageType msgType)
		{
			int field = (int)msgType;
			lock (s_types) s_multicastTypes[field] = msg.GetType();
			FunMulticastMessage message = new FunMulticastMessage();
			Extensible.AppendValue(RuntimeTypeModel.Default, message, field, DataFormat.Default, msg);
			return message;
		}

		public static object GetMulticastMessage(FunMulticastMessage msg, MulticastMessageType msgType)
		{
			return Read(s_multicastTypes, msg, (int)msgType, msgType.ToString());
		}

		static object Read(Dictionary<int, Type> types, IExtensible msg, int field, string name)
		{
			if (msg == null)
				return null;
			Type type;
			lock (s_types)
			{
				if (!types.TryGetValue(field, out type))
				{
					FunDebug.LogError("FunapiMessage: no message type is known for '{0}' ({1}).", name, field);
					return null;
				}
			}
			object value;
			if (!Extensible.TryGetValue(RuntimeTypeModel.Default, type, msg, field, DataFormat.Default, true, out value))
				return null;
			return value;
		}
	}
}
