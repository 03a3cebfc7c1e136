using UnityEngine;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// Stone smash screen: the start and exit buttons, the notes of a turn, the skill and combo of
/// the attack, the accumulated damage and rate, and the tickets.
/// </summary>
public class StoneSmashUIController : MonoBehaviour
{
	public CButton m_btnStart;
	public CButton m_btnExit;

	public NoteJudgementUI noteJudgementUI;

	public UILabel m_lblTotalDamage;
	public UILabel m_lblAddRate;
	public UILabel m_lblTicket;
	public UILabel m_lblSkillName;
	public UILabel m_lblCombo;

	// 데미지 연출
	public GameObject m_objDamageSequence;
	public float m_fDamageSequenceTime = 1.5f;

	// The ticket a turn uses.
	public E_TICKET_TYPE m_ticketType = E_TICKET_TYPE.STAGE;

	public void Init()
	{
		if (m_btnStart != null) m_btnStart.m_btnFun = OnBtnStart;
		if (m_btnExit != null) m_btnExit.m_btnFun = OnBackKeyPress;

		if (noteJudgementUI != null)
		{
			noteJudgementUI.m_funcEnd = OnEndJudgement;
		}

		if (m_objDamageSequence != null) m_objDamageSequence.SetActive(false);
		if (m_lblSkillName != null) m_lblSkillName.text = string.Empty;

		SetCombo(0);
		UpdateTicketInfo();
	}

	/// <summary>
	/// Start only when ready for a turn, exit whenever no turn is being played.
	/// </summary>
	public void UpdateButtonState(StoneSmashSceneManager.E_STATE state)
	{
		bool bStart = (state == StoneSmashSceneManager.E_STATE.POSSIBLE_START || state == StoneSmashSceneManager.E_STATE.RESULT);

		if (m_btnStart != null) m_btnStart.SetActiveButton(bStart);
		if (m_btnExit != null) m_btnExit.SetActiveButton(Singleton<StoneSmashSceneManager>.Instance.EnableExitState());
	}

	void OnBtnStart()
	{
		Singleton<StoneSmashSceneManager>.Instance.ChangeState(StoneSmashSceneManager.E_STATE.PLAYING);
	}

	/// <summary>
	/// Leaving is possible outside a turn; it ends the stone smash on the server.
	/// </summary>
	public void OnBackKeyPress()
	{
		if (Singleton<StoneSmashSceneManager>.Instance.EnableExitState())
		{
			Singleton<StoneSmashSceneManager>.Instance.RequestEndStoneSmash();
		}
	}

	public void MakeNote(List<int> listSkill)
	{
		SetCombo(0);

		if (noteJudgementUI != null)
		{
			noteJudgementUI.SetNotes(listSkill);
		}
	}

	public void StartJudgementDirectoin()
	{
		if (noteJudgementUI != null)
		{
			noteJudgementUI.StartJudgement();
		}
	}

	/// <summary>
	/// The judged notes' skills are used on the stone.
	/// </summary>
	void OnEndJudgement(List<int> listSkill)
	{
		Singleton<StoneSmashSceneManager>.Instance.RunStoneAttack(listSkill);
	}

	public void ChangeSkill(Character character, int nSkillTid)
	{
		if (m_lblSkillName == null)
		{
			return;
		}

		DTSkillInfo dtSkill = GameDataManager.GetClass().GetDTSkillInfo(nSkillTid);
		m_lblSkillName.text = (dtSkill != null) ? dtSkill.GetName() : string.Empty;
	}

	public void SetCombo(int nCombo)
	{
		if (m_lblCombo != null)
		{
			m_lblCombo.gameObject.SetActive(nCombo > 0);
			m_lblCombo.text = nCombo.ToString();
		}
	}

	/// <summary>
	/// Total damage so far and the rate the next turn adds; bAni plays the damage effect.
	/// </summary>
	public void UpdateStoneSmashDamageInfo(long lTotalDamage, int nAddRate, bool bAni)
	{
		if (m_lblTotalDamage != null) m_lblTotalDamage.text = UtilityEx.SetCountComma(lTotalDamage);
		if (m_lblAddRate != null) m_lblAddRate.text = string.Format("+{0}%", nAddRate);

		if (bAni)
		{
			DamageSequence();
		}
	}

	public void DamageSequence()
	{
		if (m_objDamageSequence == null)
		{
			return;
		}

		m_objDamageSequence.SetActive(true);
		CancelInvoke("EndDamageSequence");
		Invoke("EndDamageSequence", m_fDamageSequenceTime);
	}

	void EndDamageSequence()
	{
		if (m_objDamageSequence != null)
		{
			m_objDamageSequence.SetActive(false);
		}
	}

	public void UpdateTicketInfo()
	{
		if (m_lblTicket != null)
		{
			m_lblTicket.text = MainGameManager.GetClass().GetTicketCount(m_ticketType).ToString();
		}
	}
}
