using UnityEngine;

/// <summary>
/// The addresses of the game's servers. They are settings that point at this machine: the base
/// address of the web resources, the chat server of every game server, and the store page.
/// </summary>
public class GatewayManager : MonoBehaviour
{
	static GatewayManager s_Instance = null;

	/// <summary>The client's version, shown on the title.</summary>
	public string m_strClientVersion = Application.version;
	/// <summary>The version folder of the server list on the web server.</summary>
	public string m_strChatVersion = Application.version;

	/// <summary>Where web resources (banners, lists) are downloaded from.</summary>
	public string m_strBaseUrl = "https://localhost/";
	/// <summary>The chat server the game servers share.</summary>
	public string m_strChatServerAddr = "localhost";
	public int m_nChatServerPort = 8023;
	/// <summary>The store page a forced update opens.</summary>
	public string m_strAppStoreUrl = "http://localhost/store";

	void OnDestroy()
	{
		s_Instance = null;
	}

	public static GatewayManager GetClass()
	{
		if (s_Instance == null)
		{
			s_Instance = FindObjectOfType(typeof(GatewayManager)) as GatewayManager;
		}

		if (s_Instance == null)
		{
			GameObject go = new GameObject("GatewayManager");
			s_Instance = go.AddComponent(typeof(GatewayManager)) as GatewayManager;
			DontDestroyOnLoad(go);
		}

		return s_Instance;
	}

	/// <summary>
	/// Where the asset bundles are downloaded from, under the web resources' address.
	/// </summary>
	public string GetResUrl()
	{
		return GetBaseUrl() + "AssetBundles/";
	}

	/// <summary>
	/// A query string with the current time, so that each request address differs.
	/// </summary>
	public string GetUnixTime()
	{
		return "?t=" + System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public string GetBaseUrl()
	{
		return m_strBaseUrl;
	}

	/// <summary>
	/// Hands the platform manager the chat server of the chosen game server, which moves the title on
	/// to the cloud login.
	/// </summary>
	public void RunCheckSeverInfo()
	{
		ServerListInfo server = NativePlatformManager.GetClass().GetSelectServerInfo();
		string strServerID = (server != null) ? server.m_strSeverID : MainGameManager.GetClass().m_nineLocalUserInfo.m_strServerID;

		SimpleJSON.JSONClass chatServer = new SimpleJSON.JSONClass();
		chatServer["id"] = strServerID ?? string.Empty;
		chatServer["addr"] = m_strChatServerAddr;
		chatServer["port"] = m_nChatServerPort.ToString();

		// The list holds this one server.
		NativePlatformManager.GetClass().MakeChattingSeverListInfo("[" + chatServer.ToString() + "]");
	}

	/// <summary>
	/// Opens the store page, where a forced update is installed.
	/// </summary>
	public void OpenAppStore()
	{
		Application.OpenURL(m_strAppStoreUrl);
	}
}
