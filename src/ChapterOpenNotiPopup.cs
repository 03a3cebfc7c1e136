using UnityEngine;

/// <summary>
/// Notice that a new chapter has opened, with the chapter's number and name, until closed.
/// </summary>
public class ChapterOpenNotiPopup : MonoBehaviour
{
	public UILabel m_lblChapterNum;
	public UILabel m_lblChapterName;
	public CButton m_btnClose;

	public void Init()
	{
		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// An unknown chapter tid shows nothing.
	/// </summary>
	public void Show(int nChapterTid)
	{
		DTChapterInfo dtChapter = GameDataManager.GetClass().GetDTChapterInfo(nChapterTid);
		if (dtChapter == null)
			return;

		if (m_lblChapterNum != null)
			m_lblChapterNum.text = dtChapter.nChapterNum.ToString();

		if (m_lblChapterName != null)
			m_lblChapterName.text = GameDataManager.GetClass().GetText(Base64.SecureInt(dtChapter._nTIDForName));

		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void OnDisable()
	{
		KeyListener.GetClass().RemovePopup(gameObject);
	}
}
