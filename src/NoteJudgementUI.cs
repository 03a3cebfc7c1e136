using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stone smash timing notes: one note per skill comes down the line and the judge button is hit
/// as it crosses the mark. PERFECT and GOOD hits raise the next turn's damage rate; a note that
/// passes unhit is a MISS. When the last note is judged, m_funcEnd gets the turn's skills.
/// </summary>
public class NoteJudgementUI : MonoBehaviour
{
	public CButton m_btnJudge;
	public UILabel m_lblJudge;
	public UILabel m_lblNoteCount;

	// Seconds from a note's start to the mark, and between two notes.
	public float m_fNoteTravelTime = 1.5f;
	public float m_fNoteGapTime = 0.6f;

	// Distance from the mark (seconds) for each grade, and the rate each adds (percent).
	public float m_fPerfectRange = 0.1f;
	public float m_fGoodRange = 0.25f;
	public int m_nPerfectRate = 10;
	public int m_nGoodRate = 5;

	public System.Action<List<int>> m_funcEnd;

	List<int> m_listSkill = new List<int>();
	int m_nNowNote = 0;
	float m_fNowTime = 0.0f;
	bool m_bPlay = false;
	int m_nDamageAddRate = 0;

	void Awake()
	{
		if (m_btnJudge != null)
		{
			m_btnJudge.m_btnFun = OnBtnJudge;
		}
	}

	public void SetNotes(List<int> listSkill)
	{
		m_listSkill = (listSkill != null) ? new List<int>(listSkill) : new List<int>();
		m_nNowNote = 0;
		m_fNowTime = 0.0f;
		m_bPlay = false;
		m_nDamageAddRate = 0;

		ShowNoteCount();
	}

	public void StartJudgement()
	{
		m_fNowTime = 0.0f;
		m_nNowNote = 0;
		m_bPlay = true;

		if (m_listSkill.Count == 0)
		{
			Finish();
		}
	}

	/// <summary>
	/// The rate the turn's hits have earned.
	/// </summary>
	public int GetDamageAddRate()
	{
		return m_nDamageAddRate;
	}

	void Update()
	{
		if (m_bPlay == false)
		{
			return;
		}

		m_fNowTime += Time.deltaTime;

		// A note past its GOOD window is missed.
		if (m_fNowTime - GetNoteTime(m_nNowNote) > m_fGoodRange)
		{
			Judge("MISS", 0);
		}
	}

	public void OnBtnJudge()
	{
		if (m_bPlay == false)
		{
			return;
		}

		float fDiff = Mathf.Abs(m_fNowTime - GetNoteTime(m_nNowNote));

		if (fDiff <= m_fPerfectRange)
			Judge("PERFECT", m_nPerfectRate);
		else if (fDiff <= m_fGoodRange)
			Judge("GOOD", m_nGoodRate);
		else if (m_fNowTime > GetNoteTime(m_nNowNote) - m_fGoodRange * 2.0f)
			Judge("MISS", 0);
	}

	float GetNoteTime(int nNote)
	{
		return m_fNoteTravelTime + nNote * m_fNoteGapTime;
	}

	void Judge(string strGrade, int nRate)
	{
		m_nDamageAddRate += nRate;

		if (m_lblJudge != null)
		{
			m_lblJudge.text = strGrade;
		}

		m_nNowNote++;
		ShowNoteCount();

		if (m_nNowNote >= m_listSkill.Count)
		{
			Finish();
		}
	}

	void Finish()
	{
		m_bPlay = false;

		System.Action<List<int>> funcEnd = m_funcEnd;
		if (funcEnd != null)
		{
			funcEnd(new List<int>(m_listSkill));
		}
	}

	void ShowNoteCount()
	{
		if (m_lblNoteCount != null)
		{
			m_lblNoteCount.text = string.Format("{0}/{1}", Mathf.Min(m_nNowNote, m_listSkill.Count), m_listSkill.Count);
		}
	}
}
