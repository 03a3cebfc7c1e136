/*
 * Keeps the player's device-side settings in Unity PlayerPrefs and mirrors them in fields. Load
 * fills the fields from stored keys, falling back to whatever each field already holds. The server
 * ID property and the two chat setters write their key as soon as the value changes. Graphics
 * values live only in memory until SaveGrapicState writes all ten of them and flushes PlayerPrefs
 * to storage.
 */
using UnityEngine;

/// <summary>
/// Choices kept on the device between runs: the chosen server, the chat filters and the graphics
/// values. MainGameManager.m_nineLocalUserInfo holds the one copy.
/// </summary>
public class NineLocalUserInfo
{
	const string KEY_SERVER_ID = "KEY_SERVER_ID";
	const string KEY_VISIBLE_BROADCAST_CHAT = "KEY_VISIBLE_BROADCAST_CHAT";
	const string KEY_VISIBLE_WHISPER_CHAT = "KEY_VISIBLE_WHISPER_CHAT";
	/// <summary>
	/// Every graphics key is this prefix plus a short name, e.g. "KEY_GRAPIC_" + "Bloom" gives
	/// "KEY_GRAPIC_Bloom"; Load, GetBool and SaveGrapicState must use the same names or saved
	/// values are not found.
	/// </summary>
	const string KEY_GRAPIC_PREFIX = "KEY_GRAPIC_";

	// Empty until a server is chosen; the server list then picks its main server.
	string m_strSelectServerID = string.Empty;

	/// <summary>
	/// Assigning these public fields directly changes memory only; SetVisibleBroadcastChatMsg and
	/// SetVisibleWhisperChatMsg also store the choice.
	/// </summary>
	public bool m_bVisibleBroadcastChatMsg = true;
	public bool m_bVisibleWhisperChatMsg = true;

	public GrapicStateInfo m_grapicStateInfo = new GrapicStateInfo();

	/// <summary>
	/// Reads every saved choice; a missing one keeps its default.
	/// </summary>
	public void Load()
	{
		m_strSelectServerID = PlayerPrefs.GetString(KEY_SERVER_ID, m_strSelectServerID);
		// Booleans are stored as ints: the current value becomes 1 or 0 as the fallback, and any
		// nonzero stored number, such as 2, reads back as true.
		m_bVisibleBroadcastChatMsg = PlayerPrefs.GetInt(KEY_VISIBLE_BROADCAST_CHAT, m_bVisibleBroadcastChatMsg ? 1 : 0) != 0;
		m_bVisibleWhisperChatMsg = PlayerPrefs.GetInt(KEY_VISIBLE_WHISPER_CHAT, m_bVisibleWhisperChatMsg ? 1 : 0) != 0;

		GrapicStateInfo info = m_grapicStateInfo;
		info.m_bHdr = GetBool("Hdr", info.m_bHdr);
		info.m_bBloom = GetBool("Bloom", info.m_bBloom);
		info.m_bMotionBlur = GetBool("MotionBlur", info.m_bMotionBlur);
		info.m_bShdow = GetBool("Shadow", info.m_bShdow);
		info.m_nFrameRate = PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + "FrameRate", info.m_nFrameRate);
		info.m_nScreenWidth = PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + "ScreenWidth", info.m_nScreenWidth);
		info.m_nScreenHight = PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + "ScreenHight", info.m_nScreenHight);
		info.m_nScreenBrightness = PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + "ScreenBrightness", info.m_nScreenBrightness);
		info.m_nHitFxState = PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + "HitFxState", info.m_nHitFxState);
		info.m_nSkillFxState = PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + "SkillFxState", info.m_nSkillFxState);
	}

	/// <summary>
	/// The chosen game server; a new choice is saved at once.
	/// </summary>
	public string m_strServerID
	{
		get { return m_strSelectServerID; }
		set
		{
			m_strSelectServerID = value;
			// Writes the key but does not call PlayerPrefs.Save; the stored copy is flushed by a
			// later Save, such as the one in SaveGrapicState.
			PlayerPrefs.SetString(KEY_SERVER_ID, value);
		}
	}

	public void SetVisibleBroadcastChatMsg(bool bVisible)
	{
		m_bVisibleBroadcastChatMsg = bVisible;
		PlayerPrefs.SetInt(KEY_VISIBLE_BROADCAST_CHAT, bVisible ? 1 : 0);
	}

	public void SetVisibleWhisperChatMsg(bool bVisible)
	{
		m_bVisibleWhisperChatMsg = bVisible;
		PlayerPrefs.SetInt(KEY_VISIBLE_WHISPER_CHAT, bVisible ? 1 : 0);
	}

	public void SaveGrapicState()
	{
		GrapicStateInfo info = m_grapicStateInfo;
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "Hdr", info.m_bHdr ? 1 : 0);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "Bloom", info.m_bBloom ? 1 : 0);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "MotionBlur", info.m_bMotionBlur ? 1 : 0);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "Shadow", info.m_bShdow ? 1 : 0);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "FrameRate", info.m_nFrameRate);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "ScreenWidth", info.m_nScreenWidth);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "ScreenHight", info.m_nScreenHight);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "ScreenBrightness", info.m_nScreenBrightness);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "HitFxState", info.m_nHitFxState);
		PlayerPrefs.SetInt(KEY_GRAPIC_PREFIX + "SkillFxState", info.m_nSkillFxState);
		// Flushes every pending PlayerPrefs change, including server and chat keys set earlier,
		// not just the graphics ones.
		PlayerPrefs.Save();
	}

	static bool GetBool(string strName, bool bDefault)
	{
		return PlayerPrefs.GetInt(KEY_GRAPIC_PREFIX + strName, bDefault ? 1 : 0) != 0;
	}
}
