// Stand-in for the Funapi client plugin's session. The game server is not rebuilt: a session
// connects, by port, to an in-process server object that implements IFunapiServer (registered with
// FunapiSession.RegisterServer; the host name is not looked at). Like a network, everything goes
// through the engine's frames: a sent message is encoded to protobuf bytes, handed to the server on
// a later frame, and the server's replies and notifications (Push, PushMulticast) are decoded and
// delivered to the callbacks on the frame after that, each direction in order.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;
using funapi.network.fun_message;
using funapi.service.multicast_message;

namespace Fun
{
	/// <summary>
	/// A server stand-in that sessions connect to. Its methods are called on the engine's frames,
	/// in the order the session sent; it answers with session.Push / session.PushMulticast.
	/// </summary>
	public interface IFunapiServer
	{
		/// <summary>A session has connected.</summary>
		void OnConnected(FunapiSession session);
		/// <summary>A message the session sent; msgType is its message type's name.</summary>
		void OnMessage(FunapiSession session, string msgType, FunMessage message);
		/// <summary>A multicast (chat) operation the session's FunapiMulticastClient sent.</summary>
		void OnMulticast(FunapiSession session, FunMulticastMessage message);
		/// <summary>The session has stopped; nothing more comes from it.</summary>
		void OnStopped(FunapiSession session);
	}

	public class FunapiSession
	{
		public delegate void SessionEventHandler(SessionEventType type, string session_id);
		public delegate void TransportEventHandler(TransportProtocol protocol, TransportEventType type);
		public delegate void TransportErrorHandler(TransportProtocol protocol, TransportError error);
		public delegate void ReceivedMessageHandler(string type, object message);
		public delegate void ResponseTimeoutHandler(string type);

		public event SessionEventHandler SessionEventCallback;
		public event TransportEventHandler TransportEventCallback;
		public event TransportErrorHandler TransportErrorCallback;
		public event ReceivedMessageHandler ReceivedMessageCallback;
		/// <summary>No response timeouts are set up, so this is never raised.</summary>
		public event ResponseTimeoutHandler ResponseTimeoutCallback;

		internal event Action<FunMulticastMessage> MulticastReceived;

		static readonly Dictionary<ushort, IFunapiServer> s_servers = new Dictionary<ushort, IFunapiServer>();
		static readonly List<FunapiSession> s_sessions = new List<FunapiSession>();
		static FunapiUpdater s_updater;

		readonly bool m_reliable;
		/// <summary>Client to server, and server to client: each step runs on a frame, in order.</summary>
		readonly List<Step> m_outbound = new List<Step>();
		readonly List<Action> m_inbound = new List<Action>();
		IFunapiServer m_server;
		TransportProtocol m_protocol = TransportProtocol.kTcp;
		string m_sessionId;
		/// <summary>Counts connects and stops: what was pushed to an earlier connection is not delivered.</summary>
		int m_generation;
		/// <summary>The connect that the server side is on.</summary>
		int m_serverGeneration;

		FunapiSession(bool reliable)
		{
			m_reliable = reliable;
			DefaultProtocol = TransportProtocol.kTcp;
		}

		/// <summary>Puts a server at a port of this machine; null takes it away.</summary>
		public static void RegisterServer(ushort port, IFunapiServer server)
		{
			if (server == null) s_servers.Remove(port);
			else s_servers[port] = server;
		}

		public static FunapiSession Create(string hostname_or_ip, bool session_reliability)
		{
			return new FunapiSession(session_reliability);
		}

		public TransportProtocol DefaultProtocol { get; set; }
		/// <summary>A reliable session keeps what was sent before it connected, and sends it once it does.</summary>
		public bool ReliableSession { get { return m_reliable; } }
		/// <summary>From Connect until Stop or a failed connection.</summary>
		public bool Started { get; private set; }
		/// <summary>From the transport's kStarted until it stops.</summary>
		public bool Connected { get; private set; }

		public void Connect(TransportProtocol protocol, FunEncoding encoding, ushort port)
		{
			if (Started)
				return;
			Started = true;
			m_protocol = protocol == TransportProtocol.kDefault ? DefaultProtocol : protocol;
			int generation = ++m_generation;
			Outbound(false, () => Open(port, generation));
		}

		void Open(ushort port, int generation)
		{
			IFunapiServer server;
			if (!s_servers.TryGetValue(port, out server))
			{
				Inbound(() =>
				{
					if (generation != m_generation) return;
					Started = false;
					if (!m_reliable) m_outbound.RemoveAll(s => s.toServer);
					if (TransportErrorCallback != null)
						TransportErrorCallback(m_protocol, new TransportError(TransportError.Type.kConnectingFailed));
					if (TransportEventCallback != null)
						TransportEventCallback(m_protocol, TransportEventType.kConnectionFailed);
				});
				return;
			}
			m_server = server;
			m_serverGeneration = generation;
			// The callbacks hear of the connection before anything the server pushes on it.
			Inbound(() =>
			{
				if (generation != m_generation) return;
				Connected = true;
				if (TransportEventCallback != null)
					TransportEventCallback(m_protocol, TransportEventType.kStarted);
				if (m_sessionId == null)
				{
					m_sessionId = Guid.NewGuid().ToString("N");
					if (SessionEventCallback != null)
						SessionEventCallback(SessionEventType.kOpened, m_sessionId);
				}
			});
			server.OnConnected(this);
		}

		/// <summary>Sends a message; one sent before the session connects waits for the connection.</summary>
		public void SendMessage(Enum msgType, FunMessage message, TransportProtocol protocol, EncryptionType encryption)
		{
			if (!Started && !m_reliable)
			{
				FunDebug.LogWarning("FunapiSession: '{0}' is not sent, the session has not started.", msgType);
				return;
			}
			string type = msgType.ToString();
			byte[] bytes = Encode(message);
			Outbound(true, () => m_server.OnMessage(this, type, Decode<FunMessage>(bytes)));
		}

		internal bool SendMulticast(FunMulticastMessage message)
		{
			if (!Started)
				return false;
			byte[] bytes = Encode(message);
			Outbound(true, () => m_server.OnMulticast(this, Decode<FunMulticastMessage>(bytes)));
			return true;
		}

		public void Stop()
		{
			if (!Started)
				return;
			Started = false;
			bool wasConnected = Connected;
			Connected = false;
			m_sessionId = null;
			++m_generation;
			// What was sent before Stop still reaches the server; then the callbacks hear of the stop.
			Outbound(false, () =>
			{
				IFunapiServer server = m_server;
				m_server = null;
				if (server != null) server.OnStopped(this);
				Inbound(() =>
				{
					if (wasConnected && TransportEventCallback != null)
						TransportEventCallback(m_protocol, TransportEventType.kStopped);
					if (SessionEventCallback != null)
						SessionEventCallback(SessionEventType.kStopped, string.Empty);
				});
			});
		}

		// ---- the server's side --------------------------------------------------------------

		/// <summary>The server sends a message of type msgType (a message type's name) to this session.</summary>
		public void Push(string msgType, FunMessage message)
		{
			Deliver(message, m => { if (ReceivedMessageCallback != null) ReceivedMessageCallback(msgType, m); });
		}

		/// <summary>The server sends a multicast message to this session's multicast clients.</summary>
		public void PushMulticast(FunMulticastMessage message)
		{
			Deliver(message, m => { if (MulticastReceived != null) MulticastReceived(m); });
		}

		/// <summary>A copy of the message reaches deliver on a later frame, if the connection it was sent on is still up.</summary>
		void Deliver<T>(T message, Action<T> deliver)
		{
			if (m_server == null)
				return;
			int generation = m_serverGeneration;
			byte[] bytes = Encode(message);
			Inbound(() =>
			{
				if (generation != m_generation || !Connected) return;
				deliver(Decode<T>(bytes));
			});
		}

		// ---- frames ---------------------------------------------------------------------------

		static byte[] Encode(object message)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				Serializer.NonGeneric.Serialize(stream, message);
				return stream.ToArray();
			}
		}

		static T Decode<T>(byte[] bytes)
		{
			using (MemoryStream stream = new MemoryStream(bytes))
				return Serializer.Deserialize<T>(stream);
		}

		class Step
		{
			/// <summary>A message waits until the session is connected to a server; a connect or stop does not.</summary>
			public bool toServer;
			public Action run;
		}

		void Outbound(bool toServer, Action run) { m_outbound.Add(new Step { toServer = toServer, run = run }); Schedule(); }
		void Inbound(Action step) { m_inbound.Add(step); Schedule(); }

		void Schedule()
		{
			if (!s_sessions.Contains(this))
				s_sessions.Add(this);
			if (s_updater == null)
			{
				GameObject go = new GameObject("FunapiUpdater");
				go.hideFlags = HideFlags.HideAndDontSave;
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_updater = go.AddComponent<FunapiUpdater>();
			}
		}

		/// <summary>
		/// One frame: what the server sent earlier reaches the callbacks, then what the client sent
		/// reaches the server (a reply to it comes on the next frame). Messages wait while the
		/// session is not connected to a server, and go first, in order, once it is.
		/// </summary>
		internal static void Frame()
		{
			foreach (FunapiSession session in s_sessions.ToArray())
			{
				List<Action> inbound = new List<Action>(session.m_inbound);
				session.m_inbound.Clear();
				foreach (Action step in inbound)
					Run(step);

				while (true)
				{
					int next = session.m_server != null ? (session.m_outbound.Count > 0 ? 0 : -1)
						: session.m_outbound.FindIndex(s => !s.toServer);
					if (next < 0)
						break;
					Step step = session.m_outbound[next];
					session.m_outbound.RemoveAt(next);
					Run(step.run);
				}

				if (!session.Started && session.m_inbound.Count == 0 && session.m_outbound.Count == 0)
					s_sessions.Remove(session);
			}
		}

		internal static void Shutdown()
		{
			s_sessions.Clear();
			s_updater = null;
		}

		static void Run(Action step)
		{
			try { step(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	/// <summary>Runs the sessions on the engine's frames.</summary>
	internal class FunapiUpdater : MonoBehaviour
	{
		void Update()
		{
			FunapiSession.Frame();
		}

		/// <summary>The program ends (or a test resets the engine): no connection outlives it.</summary>
		void OnDestroy()
		{
			FunapiSession.Shutdown();
		}
	}
}
