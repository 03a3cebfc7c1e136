using UnityEngine;
using the_nine_messages_game_skillbook;

/// <summary>
/// Skill book inventory screen: the book list with its grade, series and class filters, the book
/// count, and the level-up screen a tapped book opens. The book lists read the filters through
/// s_instance, which is set as soon as the screen is initialised.
/// </summary>
public class SKillBookInvenController : LobbyUIControllerBase
{
	public static SKillBookInvenController s_instance = null;

	/// <summary>Groups books of the same series together in the list.</summary>
	public bool isSeriesType = false;
	/// <summary>Lists books of every class instead of the selected character's only.</summary>
	public bool isOnlyMyType = false;
	/// <summary>Grade to list, 0 for every grade.</summary>
	public int m_nowClassifyGrade = 0;

	public SkillBookInvenScrollView m_bookInvenScrollView;
	public SkillBookLevelUpController m_levelUpController;
	public CRadioBtnCtrl m_gradeTab;
	public CButton m_btnSeriesType;
	public CButton m_btnOnlyMyType;
	public UILabel m_lblBookCount;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.SKILLBOOK; }
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public override void Init()
	{
		s_instance = this;

		if (m_gradeTab != null)
			m_gradeTab.m_funcSelect = OnGradeChanged;

		if (m_btnSeriesType != null)
			m_btnSeriesType.m_btnFun = OnBtnSeriesType;

		if (m_btnOnlyMyType != null)
			m_btnOnlyMyType.m_btnFun = OnBtnOnlyMyType;

		if (m_levelUpController != null)
		{
			m_levelUpController.Init();
			m_levelUpController.isBookInven = true;
			m_levelUpController.gameObject.SetActive(false);
		}
	}

	public override void Show()
	{
		base.Show();

		if (m_btnSeriesType != null)
			m_btnSeriesType.SetCheck(isSeriesType);

		if (m_btnOnlyMyType != null)
			m_btnOnlyMyType.SetCheck(isOnlyMyType);

		UpdateSKillBooKInven();
	}

	public override void Hide()
	{
		base.Hide();

		if (m_levelUpController != null)
			m_levelUpController.gameObject.SetActive(false);
	}

	/// <summary>
	/// Writes the listed book count against the book slots.
	/// </summary>
	public void UpdateInvenBookCount()
	{
		if (m_lblBookCount == null || m_bookInvenScrollView == null)
			return;

		m_lblBookCount.text = m_bookInvenScrollView.m_nNowCount + "/" + MainGameManager.GetClass().GetMaxSkillBookSlotCount();
	}

	/// <summary>
	/// Opens the level-up screen for the tapped book; the book stops counting as new.
	/// </summary>
	public void ShowSkillBookItemInfoPopup(PbufSkillbook book)
	{
		if (book == null || m_levelUpController == null)
			return;

		MainGameManager.GetClass().list_newSkillbookItemUid.Remove(book.uid);

		m_levelUpController.isBookInven = true;
		m_levelUpController.Show(book);
	}

	/// <summary>
	/// Rebuilds the book list from the inventory with the current filters.
	/// </summary>
	public void UpdateSKillBooKInven()
	{
		if (m_bookInvenScrollView != null)
			m_bookInvenScrollView.ResetData();

		UpdateInvenBookCount();
	}

	void OnGradeChanged(int grade)
	{
		m_nowClassifyGrade = grade;
		UpdateSKillBooKInven();
	}

	void OnBtnSeriesType()
	{
		isSeriesType = !isSeriesType;
		m_btnSeriesType.SetCheck(isSeriesType);
		UpdateSKillBooKInven();
	}

	void OnBtnOnlyMyType()
	{
		isOnlyMyType = !isOnlyMyType;
		m_btnOnlyMyType.SetCheck(isOnlyMyType);
		UpdateSKillBooKInven();
	}
}
