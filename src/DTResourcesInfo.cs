using System;

/// <summary>
/// Where a resource lives: its asset bundle, and its path and file name under Resources.
/// </summary>
[Serializable]
public class DTResourcesInfo
{
	public int _nTid;
	/// <summary>
	/// The misspelling is part of the serialized field name.
	/// </summary>
	public string _strAsserBundlName;
	public string _strPath;
	public string _strFileName;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public string StrAsserBundlName
	{
		get			{ return Base64.Decode(_strAsserBundlName); }
	}

	public string StrPath
	{
		get			{ return Base64.Decode(_strPath); }
	}

	public string StrFileName
	{
		get			{ return Base64.Decode(_strFileName); }
	}

	/// <summary>
	/// Path and file name joined, as Resources.Load takes them (the path ends with its '/').
	/// </summary>
	public string GetResourceFullPath()
	{
		return StrPath + StrFileName;
	}
}
