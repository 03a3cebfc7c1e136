using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide singleton of the town: the other users in town (m_listTownUser, as the town's
/// notices bring them) get their characters, and the player's item news in the town chat shows
/// over the player's character. GetClass is null before Awake and after OnDestroy.
/// </summary>
public class RealTimeTownManager : MonoBehaviour
{
	static RealTimeTownManager s_instance = null;

	/// <summary>
	/// One other user in town: their data, where they stand, and their character once made.
	/// </summary>
	public class TownUserInfo
	{
		public NetUserInfo m_userInfo;
		public Vector3 m_pos;
		public Character m_char;
	}

	public List<TownUserInfo> m_listTownUser = new List<TownUserInfo>();

	// 다른 유저 출현 위치
	public Transform m_transformSpawn;

	public static RealTimeTownManager GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;

		if (m_transformSpawn == null)
		{
			m_transformSpawn = transform;
		}
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	/// <summary>
	/// Makes the characters of every town user that has none yet, each walking from the spawn
	/// point to where the user stands.
	/// </summary>
	public void CreateUserCharsAtOnce()
	{
		if (CharacterManager.GetClass() == null)
		{
			return;
		}

		for (int i = 0; i < m_listTownUser.Count; ++i)
		{
			TownUserInfo townUser = m_listTownUser[i];
			if (townUser == null || townUser.m_userInfo == null || townUser.m_char != null)
				continue;

			GameObject objChar = null;
			CharacterManager.GetClass().CreateChar(ref townUser.m_userInfo, ref m_transformSpawn, out objChar, 0, E_CHAR_TYPE.OPEN_FIELD_OTHER);
			if (objChar == null)
				continue;

			townUser.m_char = objChar.GetComponent<Character>();
			townUser.m_char.SetActiveMesh(true);
			townUser.m_char.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
			townUser.m_char.SetTransformDataForTownOpenField(townUser.m_pos);
		}
	}

	/// <summary>
	/// The player's chat as it goes to the town: an item acquisition shows over the player's
	/// character.
	/// </summary>
	public void SendMyDataChat(string message, string message_id, eChat_Message_Type messageType, int param)
	{
		if (messageType == eChat_Message_Type.Get_Equip_Item
			|| messageType == eChat_Message_Type.Get_Jewel_Item
			|| messageType == eChat_Message_Type.Get_SkillBook_Item)
		{
			if (CharacterManager.GetClass() != null && CharacterManager.GetClass().m_NowSelectChar != null)
			{
				LobbyUserObject userObject = CharacterManager.GetClass().m_NowSelectChar.GetComponent<LobbyUserObject>();
				if (userObject != null)
				{
					userObject.ShowMessageBallon(message);
				}
			}
		}
	}
}
