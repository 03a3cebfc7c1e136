using System;

/// <summary>
/// The rewards of one package box: always 20 slots, empty ones included.
/// </summary>
[Serializable]
public class DTPackageItemBoxGroupInfo
{
	public int _nTid;
	public DTPackageItemBoxGroupSubInfo[] m_packageItemBoxGroupSubInfos;
}
