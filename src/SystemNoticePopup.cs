using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the system notices one after another, each for m_fShowTime seconds, pulling the next from
/// the source given to Show. When the source is empty the popup removes itself, so the next notice
/// opens a new one.
/// </summary>
public class SystemNoticePopup : SystemCommonPopupBase
{
	public UILabel lbl_msg;

	[SerializeField] float m_fShowTime = 5f;

	Func<string> m_funcNextNotice;

	public void Show(Func<string> funcNextNotice)
	{
		m_funcNextNotice = funcNextNotice;

		Show();
		StopCoroutine("ShowNotices");
		StartCoroutine("ShowNotices");
	}

	IEnumerator ShowNotices()
	{
		string strNotice = m_funcNextNotice();
		while (!string.IsNullOrEmpty(strNotice))
		{
			lbl_msg.text = strNotice;
			Debug.Log("SystemNoticePopup: " + strNotice);

			yield return new WaitForSecondsRealtime(m_fShowTime);

			strNotice = m_funcNextNotice();
		}

		Hide();
		Destroy(gameObject);
	}
}
