using UnityEngine;

/// <summary>
/// Boss HP display of the battle UI, one per kind of boss battle.
/// </summary>
public class BossHpInfo : MonoBehaviour
{
	public enum E_HP_TYPE
	{
		NORMAL_BOSS = 0,
		SINSU,
		FRIEND_BOSS,
		DEFENS_BOSS,
		TOWER_BOSS,
		WORLD_BOSS,

		COUNT,
	}
}
