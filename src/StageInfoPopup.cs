/*
 * A popup that shows one stage before battle and asks the server to enter it. Init must run first
 * so the two buttons are wired. Show stores the chapter level, chapter number and stage tid,
 * builds the title from chapter table data and the star times from stage data, then opens the
 * popup. OnBtnStart sends the enter request with the stored values. RecvEnterStage either records
 * the stage and chapter on MainGameManager and changes to the battle scene, or shows an OK popup
 * with the result code.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_result;

/// <summary>
/// The stage chosen on the chapter map: its chapter and number, and the clear times its stars ask
/// for. "btn_start" enters the stage, "btn_close" goes back to the stage list.
/// </summary>
public class StageInfoPopup : SystemCommonPopupBase
{
	public UILabel lbl_title;
	public UILabel lbl_star_time;
	public CButton btn_start;
	public CButton btn_close;

	/// <summary>
	/// These are set only by Show and read by OnBtnStart and RecvEnterStage, so Show must run
	/// before the start button is pressed.
	/// </summary>
	E_CHAPTER_LEVEL m_chapterLevel;
	int m_nChapterNum;
	int m_nStageTid;

	public override void Init()
	{
		base.Init();
		btn_start.m_btnFun = OnBtnStart;
		btn_close.m_btnFun = OnBtnClose;
	}

	public void Show(E_CHAPTER_LEVEL chapterLevel, int nChapterNum, int nStageTid)
	{
		m_chapterLevel = chapterLevel;
		m_nChapterNum = nChapterNum;
		m_nStageTid = nStageTid;

		string strChapter = string.Empty;
		// It stays 0 when the chapter is not found or the stage is not in it, so the title then
		// ends in "-0", for example "2-0".
		int nStageNum = 0;
		DTChapterInfo chapterInfo = GameDataManager.GetClass().GetDTChapterInfoForStageTid(chapterLevel, nStageTid);
		if (chapterInfo != null)
		{
			strChapter = GameDataManager.GetClass().GetText(Base64.SecureInt(chapterInfo._nTIDForName));
			for (int i = 0; i < chapterInfo.GetStageCount(); i++)
			{
				// This finds the stage's 1-based position in its chapter: if the stage is the
				// third TID, nStageNum becomes 3. The loop does not stop early, so a TID listed
				// twice gives its last position.
				if (chapterInfo.GetStageTID(i) == nStageTid)
					nStageNum = i + 1;
			}
		}
		// With level text "Normal", chapter name "Forest", chapter 2 and stage 3, this gives
		// "Normal Forest 2-3". Trim drops only outer spaces, so an empty chapter name leaves a
		// double space inside.
		lbl_title.text = string.Format("{0} {1} {2}-{3}", GameDataManager.GetClass().GetEnumText(chapterLevel), strChapter, nChapterNum, nStageNum).Trim();

		DTStageInfo stageInfo = GameDataManager.GetClass().GetDTStageInfo(nStageTid);
		// This shows the second and third star time limits as "a / b"; a stage missing from the
		// table leaves the label empty.
		lbl_star_time.text = (stageInfo != null) ? string.Format("{0} / {1}", stageInfo.nStarLimitTime2, stageInfo.nStarLimitTime3) : string.Empty;

		// The start button stays disabled until a reply arrives, so it is turned back on for each
		// new showing.
		btn_start.SetActiveButton(true);
		Show();
		Debug.Log("StageInfoPopup: " + lbl_title.text);
	}

	void OnBtnStart()
	{
		// Disabling the button until the reply arrives means one press sends only one enter
		// request.
		btn_start.SetActiveButton(false);
		Singleton<IFunNetworkManager>.Instance.RequestEnterStage(m_chapterLevel, m_nChapterNum, m_nStageTid, RecvEnterStage);
	}

	void RecvEnterStage(RequestIFun reqIFun)
	{
		// The button is re-enabled before any check, so it works again even when no reply object
		// came.
		btn_start.SetActiveButton(true);

		// A missing reply object ends here silently, with no error popup.
		if (reqIFun.m_objRecv == null)
			return;

		ResEnterStage res = reqIFun.m_objRecv as ResEnterStage;
		if (res.result == E_PROTO_RESULT.OK)
		{
			MainGameManager.GetClass().m_nNowSelectStageTid = m_nStageTid;
			// The stage's waves are looked up by its chapter.
			DTChapterInfo chapterInfo = GameDataManager.GetClass().GetDTChapterInfoForStageTid(m_chapterLevel, m_nStageTid);
			// The chapter tid becomes 0 when the stage is not found in the chapter table for this
			// level.
			MainGameManager.GetClass().m_nNowSelectChapterTid = chapterInfo != null ? chapterInfo.nChapterTID : 0;
			MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.BATTLE_NORMAL, "BattleSceneBase");
		}
		else
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			// The popup's second text is the result's enum name from ToString; a value outside the
			// enum shows as its number.
			popup.Show(null, GameDataManager.GetClass().GetText(29004), res.result.ToString(), string.Empty);
		}
	}

	void OnBtnClose()
	{
		// The popup hides first, then the stage list is shown again only if the stage select
		// controller exists.
		Hide();

		if (StageSelectBaseController.GetClass() != null)
			StageSelectBaseController.GetClass().ShowStageSelectUI();
	}
}
