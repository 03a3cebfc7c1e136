/// <summary>
/// One loaded asset bundle with the flags it was loaded with.
/// </summary>
public class AssetBundleNode
{
	public string m_strName;
	public bool m_bRemoveAll;
	public bool m_bIgnoreRemove;
	public bool m_bBaseAsset;
	public UnityEngine.AssetBundle m_assetBundle;

	public AssetBundleNode(string strName, bool bRemoveAll, bool bIgnoreRemove, UnityEngine.AssetBundle assetBundle)
	{
		m_strName = strName;
		m_bRemoveAll = bRemoveAll;
		m_bIgnoreRemove = bIgnoreRemove;
		m_assetBundle = assetBundle;
	}

	/// <summary>
	/// Says whether the bundle may be dropped: one loaded with bIgnoreRemove, or a base bundle,
	/// stays for the whole run.
	/// </summary>
	public bool UnloadAssetBundle()
	{
		return m_bIgnoreRemove == false && m_bBaseAsset == false;
	}
}
