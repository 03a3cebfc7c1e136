// The machine the game runs on: the game server's stand-in at the game's server and chat ports,
// the server list's second server at its own port, and the game's web address setting pointed at
// the web resources kept beside the stand-in.
using System;
using Fun;

namespace Example
{
	public static class Host
	{
		public static GameServer.Server Server { get; private set; }
		/// <summary>The server list's second server (a new one).</summary>
		public static GameServer.Server NewServer { get; private set; }

		public static void Start()
		{
			Server = new GameServer.Server(typeof(MessageType));
			FunapiSession.RegisterServer(8022, Server);
			FunapiSession.RegisterServer(8023, Server);
			Account.Serve(Server);
			NewServer = new GameServer.Server(typeof(MessageType));
			FunapiSession.RegisterServer(8024, NewServer);
			Account.ServeNewServer(NewServer);
			GatewayManager.GetClass().m_strBaseUrl = "file://" + AppContext.BaseDirectory + "GameServer/cdn/";
		}
	}
}
