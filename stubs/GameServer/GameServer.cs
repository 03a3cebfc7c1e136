// Stand-in for the game server and its chat (multicast) server. Nothing of the real server is
// rebuilt: a Server is an in-process Fun.IFunapiServer that a host puts at a port of this machine
// (FunapiSession.RegisterServer) and that answers each request with its reply message: result 0 (OK),
// and every property the reply shares by name with the request copied over. It holds no game data;
// a host gives it data through a handler per request type (Handle) and hands it notifications to
// push to the connected sessions (Notify). It also keeps chat channels for FunapiMulticastClient.
//
// The game's messages are not known here (stubs build first): the host passes the message type
// enum, and the reply classes are found by reflection.
//   - reply type name: REQ_X -> RES_X; otherwise the first "Req" that starts a word
//     (game_ReqLogin, game_guild_ReqGuildInfo, FRIEND_ReqFriendList, kReqLogout) -> "Res";
//     no such enum member: no reply (a handler still sees the request).
//   - reply class: the request class ReqX -> ResX in the same namespace; otherwise the class
//     named like the reply type's last part (game_ResLogin -> ResLogin, RES_CREATE_USER ->
//     ResCreateUser, case ignored), in the request's namespace first, then anywhere in the
//     request's assembly; none: no reply, unless a handler makes one.
//   - a request whose reply type the game leaves to the request's content (the game's GM command
//     goes out as one message type, and the client waits for a reply of the command's family):
//     the handler names the reply type (ReplyType) and makes the reply.
//   - a session the server has closed (Close, as a restart does) has its requests answered by
//     ClosedHandler instead of their type's handler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Fun;
using funapi.network.fun_message;
using funapi.service.multicast_message;

namespace GameServer
{
	/// <summary>
	/// A request the server received, with the reply it is about to send. A handler may fill in
	/// or replace Reply (null sends nothing).
	/// </summary>
	public class Request
	{
		/// <summary>The request message.</summary>
		public object Message;
		/// <summary>The reply to send: made as described at the top, or null.</summary>
		public object Reply;
		/// <summary>The reply's message type name: as described at the top, or null; a handler may set it.</summary>
		public string ReplyType;
	}

	public delegate void RequestHandler(Request request);

	public class Server : IFunapiServer
	{
		readonly Dictionary<string, RequestHandler> m_handlers = new Dictionary<string, RequestHandler>();
		readonly List<FunapiSession> m_sessions = new List<FunapiSession>();
		readonly List<FunapiSession> m_closed = new List<FunapiSession>();
		/// <summary>Chat channels: their members, with the name each joined under.</summary>
		readonly Dictionary<string, Dictionary<FunapiSession, string>> m_channels = new Dictionary<string, Dictionary<FunapiSession, string>>();
		readonly Type m_messageTypes;

		/// <summary>messageTypes: the game's message type enum.</summary>
		public Server(Type messageTypes)
		{
			m_messageTypes = messageTypes;
		}

		/// <summary>
		/// Lets handler see (and change) each request of this type name before its reply goes out,
		/// e.g. Handle("game_ReqLogin", r => ((ResLogin)r.Reply).user = account).
		/// </summary>
		public void Handle(string requestType, RequestHandler handler)
		{
			m_handlers[requestType] = handler;
		}

		/// <summary>Answers each request of a session the server has closed; null: as any other.</summary>
		public RequestHandler ClosedHandler;

		/// <summary>Closes the sessions connected now, as a restart of the server does: their requests
		/// go to ClosedHandler from here on. A session connected later is not closed.</summary>
		public void Close()
		{
			m_closed.AddRange(m_sessions);
		}

		/// <summary>Pushes a notification of that message type name to every connected session.</summary>
		public void Notify(string msgType, object message)
		{
			Enum type = MessageTypeOf(msgType);
			foreach (FunapiSession session in m_sessions.ToArray())
				session.Push(msgType, FunapiMessage.CreateFunMessage(message, type));
		}

		// ---- IFunapiServer ------------------------------------------------------------------

		public void OnConnected(FunapiSession session)
		{
			if (!m_sessions.Contains(session))
				m_sessions.Add(session);
		}

		public void OnMessage(FunapiSession session, string msgType, FunMessage message)
		{
			Enum type = MessageTypeOf(msgType);
			object body = type == null ? null : FunapiMessage.GetMessage(message, type);
			if (body == null)
			{
				FunDebug.LogError("GameServer: cannot read a '{0}' message.", msgType);
				return;
			}

			// A request that nothing answers (no reply type) still reaches its handler.
			Enum replyType = ReplyTypeOf(msgType);
			RequestHandler handler;
			if (m_closed.Contains(session) && ClosedHandler != null)
				handler = ClosedHandler;
			else if (!m_handlers.TryGetValue(msgType, out handler))
				handler = null;
			if (replyType == null && handler == null)
				return;

			Request request = new Request();
			request.Message = body;
			request.ReplyType = replyType == null ? null : replyType.ToString();
			request.Reply = replyType == null ? null : MakeReply(body, replyType.ToString());

			if (handler != null)
				handler(request);

			if (request.ReplyType == null)
				return;

			replyType = MessageTypeOf(request.ReplyType);
			if (request.Reply == null || replyType == null)
			{
				FunDebug.LogWarning("GameServer: '{0}' is not answered, no reply message '{1}' is known.", msgType, request.ReplyType);
				return;
			}

			session.Push(replyType.ToString(), FunapiMessage.CreateFunMessage(request.Reply, replyType));
		}

		public void OnMulticast(FunapiSession session, FunMulticastMessage message)
		{
			Dictionary<FunapiSession, string> members;
			m_channels.TryGetValue(message.channel, out members);

			if (message.channel_list)
			{
				FunMulticastMessage answer = new FunMulticastMessage();
				answer.channel_list = true;
				foreach (KeyValuePair<string, Dictionary<FunapiSession, string>> channel in m_channels)
				{
					FunMulticastChannelListMessage entry = new FunMulticastChannelListMessage();
					entry.channel_name = channel.Key;
					entry.num_members = (uint)channel.Value.Count;
					answer.channels.Add(entry);
				}
				session.PushMulticast(answer);
			}
			else if (message.join)
			{
				if (members != null && members.ContainsKey(session))
				{
					session.PushMulticast(MulticastError(message, FunMulticastMessage.ErrorCode.kAlreadyJoined));
					return;
				}
				if (members == null)
				{
					members = new Dictionary<FunapiSession, string>();
					m_channels.Add(message.channel, members);
				}
				members.Add(session, message.sender);
				foreach (FunapiSession member in new List<FunapiSession>(members.Keys))
					member.PushMulticast(message);
			}
			else if (message.leave)
			{
				if (members == null || !members.ContainsKey(session))
				{
					session.PushMulticast(MulticastError(message, FunMulticastMessage.ErrorCode.kAlreadyLeft));
					return;
				}
				foreach (FunapiSession member in new List<FunapiSession>(members.Keys))
					member.PushMulticast(message);
				Leave(message.channel, members, session);
			}
			else if (members != null && members.ContainsKey(session))
			{
				foreach (FunapiSession member in new List<FunapiSession>(members.Keys))
					if (member != session || message.bounce)
						member.PushMulticast(message);
			}
		}

		/// <summary>The session is gone: it leaves its channels, and their other members are told.</summary>
		public void OnStopped(FunapiSession session)
		{
			m_sessions.Remove(session);
			m_closed.Remove(session);
			foreach (KeyValuePair<string, Dictionary<FunapiSession, string>> channel in new List<KeyValuePair<string, Dictionary<FunapiSession, string>>>(m_channels))
			{
				string sender;
				if (!channel.Value.TryGetValue(session, out sender))
					continue;
				Leave(channel.Key, channel.Value, session);

				FunMulticastMessage left = new FunMulticastMessage();
				left.channel = channel.Key;
				left.sender = sender;
				left.leave = true;
				foreach (FunapiSession member in new List<FunapiSession>(channel.Value.Keys))
					member.PushMulticast(left);
			}
		}

		// ---- chat -----------------------------------------------------------------------------

		void Leave(string channel, Dictionary<FunapiSession, string> members, FunapiSession session)
		{
			members.Remove(session);
			if (members.Count == 0)
				m_channels.Remove(channel);
		}

		static FunMulticastMessage MulticastError(FunMulticastMessage message, FunMulticastMessage.ErrorCode code)
		{
			FunMulticastMessage error = new FunMulticastMessage();
			error.channel = message.channel;
			error.sender = message.sender;
			error.join = message.join;
			error.leave = message.leave;
			error.error_code = code;
			return error;
		}

		// ---- message types and replies --------------------------------------------------------

		/// <summary>The message type of that name; null when the game has none.</summary>
		Enum MessageTypeOf(string name)
		{
			if (string.IsNullOrEmpty(name) || !Enum.IsDefined(m_messageTypes, name))
				return null;
			return (Enum)Enum.Parse(m_messageTypes, name);
		}

		/// <summary>The reply's message type; null when the game has no such type.</summary>
		Enum ReplyTypeOf(string requestType)
		{
			string reply = null;
			if (requestType.StartsWith("REQ_"))
			{
				reply = "RES_" + requestType.Substring(4);
			}
			else
			{
				for (int i = requestType.IndexOf("Req"); i >= 0; i = requestType.IndexOf("Req", i + 1))
				{
					bool wordStart = i == 0 || requestType[i - 1] == '_' || (i == 1 && requestType[0] == 'k');
					bool wordNext = i + 3 < requestType.Length && char.IsUpper(requestType[i + 3]);
					if (wordStart && wordNext)
					{
						reply = requestType.Substring(0, i) + "Res" + requestType.Substring(i + 3);
						break;
					}
				}
			}
			return MessageTypeOf(reply);
		}

		/// <summary>The reply class's new message (its result is 0, OK), the properties it shares with the request copied.</summary>
		static object MakeReply(object request, string replyType)
		{
			Type type = ReplyClassOf(request.GetType(), replyType);
			if (type == null)
				return null;

			object reply = Activator.CreateInstance(type);
			CopyFields(request, reply);
			return reply;
		}

		static Type ReplyClassOf(Type requestClass, string replyType)
		{
			Assembly assembly = requestClass.Assembly;
			string ns = requestClass.Namespace;

			if (requestClass.Name.StartsWith("Req"))
			{
				Type type = assembly.GetType((ns == null ? "" : ns + ".") + "Res" + requestClass.Name.Substring(3), false);
				if (type != null)
					return type;
			}

			string name = ReplyClassName(replyType);
			if (name == null)
				return null;

			Type found = null;
			foreach (Type type in assembly.GetTypes())
			{
				if (!type.IsClass || !string.Equals(type.Name, name, StringComparison.OrdinalIgnoreCase))
					continue;
				if (type.Namespace == ns)
					return type;
				if (found == null)
					found = type;
			}
			return found;
		}

		/// <summary>game_guild_ResGuildInfo -> ResGuildInfo; RES_CREATE_USER -> ResCreateUser.</summary>
		static string ReplyClassName(string replyType)
		{
			if (replyType.StartsWith("RES_"))
			{
				StringBuilder name = new StringBuilder("Res");
				foreach (string word in replyType.Substring(4).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
					name.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1).ToLowerInvariant());
				return name.ToString();
			}
			int i = replyType.IndexOf("Res");
			return i < 0 ? null : replyType.Substring(i);
		}

		/// <summary>Copies the request's public properties into the reply's of the same name and a fitting type.</summary>
		static void CopyFields(object request, object reply)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			Type from = request.GetType();

			foreach (PropertyInfo target in reply.GetType().GetProperties(flags))
			{
				if (target.GetIndexParameters().Length > 0)
					continue;
				PropertyInfo source = from.GetProperty(target.Name, flags);
				if (source != null && source.CanRead)
					CopyValue(source.GetValue(request), target.PropertyType, target.CanWrite ? (Action<object>)(v => target.SetValue(reply, v)) : null, target.GetValue(reply));
			}
		}

		/// <summary>A value of a fitting type is set; a list goes into the reply's own list when it has one.</summary>
		static void CopyValue(object value, Type targetType, Action<object> set, object current)
		{
			if (value == null)
				return;
			IList targetList = current as IList;
			IEnumerable sourceList = value as IEnumerable;
			if (targetList != null && sourceList != null && !(value is string) && (set == null || !targetType.IsInstanceOfType(value)))
			{
				Type element = targetType.IsGenericType ? targetType.GetGenericArguments()[0] : typeof(object);
				targetList.Clear();
				foreach (object item in sourceList)
					if (item == null || element.IsInstanceOfType(item))
						targetList.Add(item);
				return;
			}
			if (set != null && targetType.IsInstanceOfType(value))
				set(value);
		}
	}
}
