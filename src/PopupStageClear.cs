using UnityEngine;
using the_nine_messages_game;

/// <summary>
/// Stage clear result: stars of this run, total stars, and the character's level and experience
/// before and after. It opens by itself once the win motions have played.
/// </summary>
public class PopupStageClear : MonoBehaviour
{
	// The popup's body; this object itself stays active so the delayed open can run.
	public GameObject m_objPanel;
	public GameObject[] m_objStars = new GameObject[3];
	public UILabel m_lblTotalStar;
	public UILabel m_lblLevel;
	public UILabel m_lblExp;
	public UISprite m_sprExpGauge;
	public CButton m_btnOk;

	// 승리 연출 후 열리는 시간
	public float m_fOpenDelay = 2.5f;

	int m_nBeforeLevel = 0;
	long m_lBeforeExp = 0;

	/// <summary>
	/// The level and experience from before the clear request, to show what the clear added.
	/// </summary>
	public void CharacterGetLevelInitData(int nLevel, long lExp)
	{
		m_nBeforeLevel = nLevel;
		m_lBeforeExp = lExp;
	}

	public void SetClearStageData(ResClearStage recv)
	{
		if (recv == null)
		{
			return;
		}

		int nStar = (recv.stage != null) ? recv.stage.star_count : 0;
		for (int i = 0; i < m_objStars.Length; ++i)
		{
			if (m_objStars[i] != null)
				m_objStars[i].SetActive(i < nStar);
		}

		if (m_lblTotalStar != null)
		{
			m_lblTotalStar.text = recv.total_star_count.ToString();
		}

		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		if (charInfo != null)
		{
			if (m_lblLevel != null)
			{
				m_lblLevel.text = (charInfo.level != m_nBeforeLevel)
					? string.Format("Lv.{0} > Lv.{1}", m_nBeforeLevel, charInfo.level)
					: string.Format("Lv.{0}", charInfo.level);
			}

			long lGain = (charInfo.level == m_nBeforeLevel) ? charInfo.exp - m_lBeforeExp : charInfo.exp;
			if (m_lblExp != null)
			{
				m_lblExp.text = string.Format("+{0}", UtilityEx.SetCountComma(lGain < 0 ? 0 : lGain));
			}

			DTCharacterExpInfo dtExp = GameDataManager.GetClass().GetDTCharacterExpInfo(charInfo.level);
			if (m_sprExpGauge != null && dtExp != null && dtExp.m_lExp > 0)
			{
				m_sprExpGauge.fillAmount = Mathf.Clamp01((float)((double)charInfo.exp / (double)dtExp.m_lExp));
			}
		}

		if (m_btnOk != null)
		{
			m_btnOk.m_btnFun = OnBtnOk;
		}

		CancelInvoke("Open");
		Invoke("Open", m_fOpenDelay);
	}

	void Open()
	{
		if (m_objPanel != null)
		{
			m_objPanel.SetActive(true);
		}

		if (BattleSceneUIManager.GetClass() != null)
		{
			BattleSceneUIManager.GetClass().SetRunPopup(true);
		}

		int nStar = 0;
		for (int i = 0; i < m_objStars.Length; ++i)
		{
			if (m_objStars[i] != null && m_objStars[i].activeSelf)
				nStar++;
		}
		Debug.Log(string.Format("PopupStageClear: stars {0}, total stars {1}, {2} {3}", nStar, m_lblTotalStar != null ? m_lblTotalStar.text : "", m_lblLevel != null ? m_lblLevel.text : "", m_lblExp != null ? m_lblExp.text : ""));
	}

	/// <summary>
	/// Back to the town of the selected character.
	/// </summary>
	public void OnBtnOk()
	{
		if (m_objPanel != null)
		{
			m_objPanel.SetActive(false);
		}

		Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
	}
}
