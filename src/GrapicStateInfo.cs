/// <summary>
/// The player's graphics settings, kept in the local user info and edited by the option slots.
/// </summary>
[System.Serializable]
public class GrapicStateInfo
{
	public bool m_bHdr;
	public bool m_bBloom;
	public bool m_bMotionBlur;
	public bool m_bShdow;
	public int m_nFrameRate = 40;
	public int m_nScreenWidth = 1024;
	public int m_nScreenHight = 576;
	// 30 to 100; the option slider shows it less 30
	public int m_nScreenBrightness = 65;
	// 0: full hit effects only on hits the player deals or takes, 1: sound only, 2: all full
	public int m_nHitFxState;
	public int m_nSkillFxState;
}
