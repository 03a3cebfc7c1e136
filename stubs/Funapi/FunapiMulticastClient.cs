// Stand-in for the Funapi client plugin's multicast (chat channel) client. It works over a
// FunapiSession: joins, leaves, channel-list requests and channel messages go to the session's
// server stand-in as FunMulticastMessages (IFunapiServer.OnMulticast), and what the server sends
// back (FunapiSession.PushMulticast) comes to the callbacks below on the engine's frames.
using System.Collections.Generic;
using funapi.service.multicast_message;

namespace Fun
{
	public class FunapiMulticastClient
	{
		public delegate void ChannelMessage(string channel_id, string sender, object body);
		public delegate void ChannelNotify(string channel_id, string sender);
		public delegate void ChannelList(object channel_list);
		public delegate void ErrorNotify(string channel_id, FunMulticastMessage.ErrorCode code);

		public event ChannelList ChannelListCallback;
		public event ChannelNotify JoinedCallback;
		public event ChannelNotify LeftCallback;
		public event ErrorNotify ErrorCallback;

		/// <summary>The name this client's joins, leaves and messages go out under.</summary>
		public string sender = string.Empty;

		readonly FunapiSession m_session;
		readonly Dictionary<string, ChannelMessage> m_channels = new Dictionary<string, ChannelMessage>();

		public FunapiMulticastClient(FunapiSession session, FunEncoding encoding)
		{
			m_session = session;
			m_session.MulticastReceived += OnReceived;
		}

		public bool Connected { get { return m_session != null && m_session.Connected; } }

		public void RequestChannelList()
		{
			if (!Connected)
				return;
			FunMulticastMessage request = new FunMulticastMessage();
			request.sender = sender;
			request.channel_list = true;
			m_session.SendMulticast(request);
		}

		/// <summary>Asks to join; the channel's messages go to handler. False when not connected or already in it.</summary>
		public bool JoinChannel(string channel_id, ChannelMessage handler)
		{
			if (!Connected || m_channels.ContainsKey(channel_id))
				return false;
			FunMulticastMessage request = new FunMulticastMessage();
			request.channel = channel_id;
			request.sender = sender;
			request.join = true;
			if (!m_session.SendMulticast(request))
				return false;
			m_channels.Add(channel_id, handler);
			return true;
		}

		public bool LeaveChannel(string channel_id)
		{
			if (!Connected || !m_channels.ContainsKey(channel_id))
				return false;
			m_channels.Remove(channel_id);
			FunMulticastMessage request = new FunMulticastMessage();
			request.channel = channel_id;
			request.sender = sender;
			request.leave = true;
			return m_session.SendMulticast(request);
		}

		public void LeaveAllChannels()
		{
			foreach (string channel_id in new List<string>(m_channels.Keys))
				LeaveChannel(channel_id);
		}

		public bool InChannel(string channel_id)
		{
			return m_channels.ContainsKey(channel_id);
		}

		/// <summary>Sends a message to its channel, which this client must be in.</summary>
		public bool SendToChannel(FunMulticastMessage message)
		{
			if (!Connected || !m_channels.ContainsKey(message.channel))
				return false;
			message.sender = sender;
			return m_session.SendMulticast(message);
		}

		/// <summary>Forgets the channels and callbacks and stops listening to the session.</summary>
		public void Clear()
		{
			m_channels.Clear();
			ChannelListCallback = null;
			JoinedCallback = null;
			LeftCallback = null;
			ErrorCallback = null;
			m_session.MulticastReceived -= OnReceived;
		}

		void OnReceived(FunMulticastMessage message)
		{
			if (message.error_code != FunMulticastMessage.ErrorCode.kNone)
			{
				// A join that failed leaves the client out of the channel.
				if (message.error_code != FunMulticastMessage.ErrorCode.kAlreadyJoined)
					m_channels.Remove(message.channel);
				if (ErrorCallback != null)
					ErrorCallback(message.channel, message.error_code);
			}
			else if (message.channel_list)
			{
				if (ChannelListCallback != null)
					ChannelListCallback(message.channels);
			}
			else if (message.join)
			{
				if (JoinedCallback != null)
					JoinedCallback(message.channel, message.sender);
			}
			else if (message.leave)
			{
				if (LeftCallback != null)
					LeftCallback(message.channel, message.sender);
			}
			else
			{
				ChannelMessage handler;
				if (m_channels.TryGetValue(message.channel, out handler) && handler != null)
					handler(message.channel, message.sender, message);
			}
		}
	}
}
