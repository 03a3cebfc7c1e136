using UnityEngine;
using the_nine_define;
using the_nine_messages_game;

/// <summary>
/// Chapter map of the stage select screen: one chapter of one difficulty at a time, with a button
/// per stage. An open stage's button opens its stage info popup; the chapter shown first is the
/// one holding the stage last opened, or else the chapter the character has reached.
/// </summary>
public class StageSelectUI : MonoBehaviour
{
	public CRadioBtnCtrl m_levelTab;
	public CButton m_btnPrevChapter;
	public CButton m_btnNextChapter;
	public UILabel m_lblChapterName;
	/// <summary>Stage buttons of a chapter, in stage order.</summary>
	public CButton[] m_stageButtons;

	/// <summary>Stage whose info popup was opened last, 0 before any.</summary>
	public int m_nLastShowedStageTid = 0;

	E_CHAPTER_LEVEL m_nowLevel = E_CHAPTER_LEVEL.Normal;
	int m_nNowChapterNum = 0;
	DTChapterInfo m_nowChapter = null;

	public void Init()
	{
		if (m_levelTab != null)
			m_levelTab.m_funcSelect = OnLevelChanged;

		if (m_btnPrevChapter != null)
			m_btnPrevChapter.m_btnFun = OnBtnPrevChapter;

		if (m_btnNextChapter != null)
			m_btnNextChapter.m_btnFun = OnBtnNextChapter;

		if (m_stageButtons != null)
		{
			for (int i = 0; i < m_stageButtons.Length; ++i)
			{
				if (m_stageButtons[i] == null)
					continue;

				int stageIndex = i;
				m_stageButtons[i].m_btnFun = () => OnBtnStage(stageIndex);
			}
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);

		DTChapterInfo chapter = null;
		if (m_nLastShowedStageTid != 0)
		{
			chapter = GameDataManager.GetClass().GetDTChapterInfoForStageTid(m_nLastShowedStageTid);
			if (chapter != null)
				m_nowLevel = chapter.m_chapterLevel;
		}

		if (chapter == null)
		{
			int chapterNum;
			E_CHAPTER_LEVEL level;
			MainGameManager.GetClass().GetSelectedCharacter().GetStayChapterInfo(out chapterNum, out level);

			m_nowLevel = level;
			GameDataManager.GetClass().GetDTChapterInfoByChapterNum(level, chapterNum, out chapter);
			if (chapter == null)
				chapter = GameDataManager.GetClass().GetDTChapterInfoForFirst(level);
		}

		if (m_levelTab != null)
			m_levelTab.SetSelectWithOutCallback((int)m_nowLevel);

		ShowChapter(chapter);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnLevelChanged(int level)
	{
		m_nowLevel = (E_CHAPTER_LEVEL)level;

		// The same chapter number is kept when the difficulty changes, as far as it exists.
		DTChapterInfo chapter;
		GameDataManager.GetClass().GetDTChapterInfoByChapterNum(m_nowLevel, m_nNowChapterNum, out chapter);
		if (chapter == null)
			chapter = GameDataManager.GetClass().GetDTChapterInfoForFirst(m_nowLevel);

		ShowChapter(chapter);
	}

	void OnBtnPrevChapter()
	{
		MoveChapter(-1);
	}

	void OnBtnNextChapter()
	{
		MoveChapter(1);
	}

	void MoveChapter(int step)
	{
		DTChapterInfo chapter;
		GameDataManager.GetClass().GetDTChapterInfoByChapterNum(m_nowLevel, m_nNowChapterNum + step, out chapter);
		if (chapter != null)
			ShowChapter(chapter);
	}

	void ShowChapter(DTChapterInfo chapter)
	{
		m_nowChapter = chapter;
		m_nNowChapterNum = chapter != null ? chapter.nChapterNum : 0;

		if (m_lblChapterName != null)
			m_lblChapterName.text = chapter != null ? GameDataManager.GetClass().GetText(Base64.SecureInt(chapter._nTIDForName)) : string.Empty;

		DTChapterInfo other;
		if (m_btnPrevChapter != null)
		{
			GameDataManager.GetClass().GetDTChapterInfoByChapterNum(m_nowLevel, m_nNowChapterNum - 1, out other);
			m_btnPrevChapter.gameObject.SetActive(other != null);
		}

		if (m_btnNextChapter != null)
		{
			GameDataManager.GetClass().GetDTChapterInfoByChapterNum(m_nowLevel, m_nNowChapterNum + 1, out other);
			m_btnNextChapter.gameObject.SetActive(other != null);
		}

		if (m_stageButtons == null)
			return;

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		int stageCount = chapter != null ? chapter.GetStageCount() : 0;

		for (int i = 0; i < m_stageButtons.Length; ++i)
		{
			CButton button = m_stageButtons[i];
			if (button == null)
				continue;

			button.gameObject.SetActive(i < stageCount);
			if (i < stageCount)
				button.SetActiveButton(character.CheckStageOpen(chapter.GetStageTID(i)));
		}
	}

	void OnBtnStage(int stageIndex)
	{
		if (m_nowChapter == null || stageIndex >= m_nowChapter.GetStageCount())
			return;

		int stageTid = m_nowChapter.GetStageTID(stageIndex);
		if (MainGameManager.GetClass().GetSelectedCharacter().CheckStageOpen(stageTid) == false)
			return;

		StageSelectBaseController.GetClass().ShowStageInfoPopup(m_nowLevel, m_nNowChapterNum, stageTid);
	}
}
