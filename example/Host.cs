// The machine the game runs on: the game server's stand-in at the game's server and chat ports,
// and the game's web address setting pointed at the web resources kept beside the stand-in.
using System;
using Fun;

namespace Example
{
	public static class Host
	{
		public static GameServer.Server Server { get; private set; }

		public static void Start()
		{
			Server = new GameServer.Server(typeof(MessageType));
			FunapiSession.RegisterServer(8022, Server);
			FunapiSession.RegisterServer(8023, Server);
			Account.Serve(Server);
			GatewayManager.GetClass().m_strBaseUrl = "file://" + AppContext.BaseDirectory + "GameServer/cdn/";
		}
	}
}
