using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating damage numbers of the battle scene. Each number shows at the hit position, rises and
/// fades over k_fShowTime seconds, and its label is then reused. Hits on the other side show in
/// white (critical: yellow and larger); hits taken by the player's side show in red; the extra
/// damage from add rates shows as "+N" above the main number.
/// </summary>
public class DamageTextGenerator : Singleton<DamageTextGenerator>
{
	const float k_fShowTime = 1.0f;			// 표시 시간
	const float k_fRiseHeight = 1.0f;		// 표시 중 올라가는 높이
	const float k_fAddBoardHeight = 0.5f;	// 추가 데미지 표시 높이
	const int	k_nFontSize = 20;
	const int	k_nFontSizeCritical = 28;

	class DamageBoard
	{
		public UILabel	m_label;
		public Vector3	m_posStart;
		public float	m_fNowTime;
	}

	List<DamageBoard> m_listBoard = new List<DamageBoard>();
	List<DamageBoard> m_listFreeBoard = new List<DamageBoard>();

	public static DamageTextGenerator GetClass()
	{
		return Instance;
	}

	/// <summary>
	/// bOtherSide is false when the hit character is on the player's side.
	/// </summary>
	public void ShowDamageBoard(Vector3 pos, long lDamage, bool bCritical, bool bOtherSide)
	{
		Color color = Color.red;
		if (bOtherSide)
			color = bCritical ? Color.yellow : Color.white;

		ShowBoard(pos, lDamage.ToString(), color, bCritical ? k_nFontSizeCritical : k_nFontSize);
		Debug.Log(string.Format("Damage {0}{1} to the {2}", lDamage, bCritical ? " (critical)" : "", bOtherSide ? "enemy" : "player's side"));
	}

	public void ShowAddDamageBoard(Vector3 pos, long lAddDamage)
	{
		pos.y += k_fAddBoardHeight;

		ShowBoard(pos, "+" + lAddDamage.ToString(), Color.cyan, k_nFontSize);
	}

	void ShowBoard(Vector3 pos, string strText, Color color, int nFontSize)
	{
		DamageBoard board = null;

		if (m_listFreeBoard.Count > 0)
		{
			board = m_listFreeBoard[m_listFreeBoard.Count - 1];
			m_listFreeBoard.RemoveAt(m_listFreeBoard.Count - 1);
		}

		if (board == null || board.m_label == null)
		{
			board = new DamageBoard();

			GameObject objBoard = new GameObject("DamageBoard");
			objBoard.transform.SetParent(transform, false);
			board.m_label = objBoard.AddComponent<UILabel>();
		}

		board.m_label.text = strText;
		board.m_label.color = color;
		board.m_label.fontSize = nFontSize;
		board.m_label.alpha = 1.0f;
		board.m_label.transform.position = pos;
		board.m_label.gameObject.SetActive(true);

		board.m_posStart = pos;
		board.m_fNowTime = 0.0f;

		m_listBoard.Add(board);
	}

	void Update()
	{
		for (int i = m_listBoard.Count - 1; i >= 0; i--)
		{
			DamageBoard board = m_listBoard[i];

			if (board.m_label == null)
			{
				m_listBoard.RemoveAt(i);
				continue;
			}

			board.m_fNowTime += Time.deltaTime;

			float fRate = Mathf.Clamp01(board.m_fNowTime / k_fShowTime);

			board.m_label.transform.position = board.m_posStart + Vector3.up * (k_fRiseHeight * fRate);
			board.m_label.alpha = 1.0f - fRate;

			if (fRate >= 1.0f)
			{
				board.m_label.gameObject.SetActive(false);
				m_listBoard.RemoveAt(i);
				m_listFreeBoard.Add(board);
			}
		}
	}
}
