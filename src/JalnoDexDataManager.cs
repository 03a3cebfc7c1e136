using UnityEngine;

/// <summary>
/// Item lookups for item stats; it sits beside GameDataManager and reads GameDataManager's tables.
/// Reached through GameDataManager.GetClass&lt;JalnoDexDataManager&gt;().
/// </summary>
public class JalnoDexDataManager : MonoBehaviour
{
	/// <summary>
	/// Null for an unknown tid.
	/// </summary>
	public DTEquipItemInfo GetDTEquipItemInfo(int nTid)
	{
		return GameDataManager.GetClass().GetDTEquipItemInfo(nTid);
	}
}
