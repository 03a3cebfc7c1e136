using UnityEngine;

/// <summary>
/// The addresses of the game's servers.
/// </summary>
public partial class GatewayManager : MonoBehaviour
{
	static GatewayManager s_Instance = null;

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
}
