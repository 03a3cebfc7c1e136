using UnityEngine;
using the_nine_messages_game;

/// <summary>
/// Open field screen parts: the player's level and experience, and the name of the zone just
/// entered, shown for a few seconds.
/// </summary>
public class OpenFieldUI : MonoBehaviour
{
	public UILabel m_lblLevel;
	public UILabel m_lblExp;
	public UISprite m_sprExpGauge;

	public GameObject m_objZoneName;
	public UISprite m_sprZoneName;

	// 존 이름 표시 시간
	public float m_fZoneNameShowTime = 3.0f;

	/// <summary>
	/// Level and experience of the selected character, the gauge against its level's need.
	/// </summary>
	public void ExpUpdate()
	{
		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		if (charInfo == null)
		{
			return;
		}

		if (m_lblLevel != null)
		{
			m_lblLevel.text = string.Format("Lv.{0}", charInfo.level);
		}

		DTCharacterExpInfo dtExp = GameDataManager.GetClass().GetDTCharacterExpInfo(charInfo.level);
		float fRate = 1.0f;
		if (dtExp != null && dtExp.m_lExp > 0)
		{
			fRate = Mathf.Clamp01((float)((double)charInfo.exp / (double)dtExp.m_lExp));
		}

		if (m_sprExpGauge != null)
		{
			m_sprExpGauge.fillAmount = fRate;
		}

		if (m_lblExp != null)
		{
			m_lblExp.text = string.Format("{0:0.0}%", fRate * 100.0f);
		}
	}

	/// <summary>
	/// The zone's name image from the current open field stage's row.
	/// </summary>
	public void ShowFieldZoneName(int nZoneIndex)
	{
		DTOpenFieldStage dtStage = GameDataManager.GetClass().GetDTOpenFieldStage(MainGameManager.GetClass().m_nNowSelectOpenFieldStageTid);
		if (dtStage == null || nZoneIndex < 0 || nZoneIndex >= dtStage.m_zoneNameFileNames.Length)
		{
			return;
		}

		string strImgName = Base64.Decode(dtStage.m_zoneNameFileNames[nZoneIndex]);
		if (string.IsNullOrEmpty(strImgName))
		{
			return;
		}

		if (m_sprZoneName != null)
		{
			UtilityEx.SetAtlasAndSpr(Base64.SecureInt(dtStage._nZoneNameResAtlasTid), m_sprZoneName, strImgName);
		}

		if (m_objZoneName != null)
		{
			m_objZoneName.SetActive(true);
			CancelInvoke("HideZoneName");
			Invoke("HideZoneName", m_fZoneNameShowTime);
		}
	}

	void HideZoneName()
	{
		if (m_objZoneName != null)
		{
			m_objZoneName.SetActive(false);
		}
	}
}
