using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// One sub-step of a tutorial: the conditions that move the tutorial on to it and the controls
/// (hierarchy paths) that may react while it shows.
/// </summary>
public class TutorialSubStep
{
	List<TutorialCondition> _conditions;
	List<string> _activeControlPath;

	public TutorialSubStep(List<TutorialCondition> conditions, List<string> activeControlPath)
	{
		_conditions = (conditions != null) ? conditions : new List<TutorialCondition>();
		_activeControlPath = (activeControlPath != null) ? activeControlPath : new List<string>();
	}

	public List<string> ActiveControlPath
	{
		get { return _activeControlPath; }
	}

	/// <summary>
	/// Every condition holds. A sub-step without conditions never matches by itself: it waits for
	/// the screen's own step call or a touch.
	/// </summary>
	public bool MatchCondition()
	{
		if (_conditions.Count == 0)
			return false;

		for (int i = 0; i < _conditions.Count; i++)
		{
			if (_conditions[i].MatchCondition() == false)
				return false;
		}

		return true;
	}
}

/// <summary>
/// The main tutorials, played one after another in table order (eMain_Tutorial_Steps follows the
/// tutorial table's rows), and the one-time tutorials of limited-time contents. The user's
/// tutorial step counts the main tutorials finished.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	const string KEY_TIME_LIMIT_TUTORIAL = "KEY_TIME_LIMIT_TUTORIAL_";

	int m_nTutorialStep = 0;

	Tutorial m_nowTutorial = null;
	eMain_Tutorial_Steps m_nowTutorialStep;

	bool m_bPlayingTimeLimitTutorial = false;
	// The scene the limited-time tutorial was asked for in; asking for another scene ends it.
	E_SCENE_TYPE m_timeLimitTutorialScene;

	protected override void OnStart()
	{
		base.OnStart();

		SetDontDestroyOnLoad();
	}

	/// <summary>
	/// A main tutorial is being played.
	/// </summary>
	public bool IS_PLAYING
	{
		get { return m_nowTutorial != null; }
	}

	/// <summary>
	/// The first-visit tutorial of a limited-time content is shown.
	/// </summary>
	public bool IS_PLAYING_TIME_LIMIT_TUTORIAL
	{
		get { return m_bPlayingTimeLimitTutorial; }
	}

	/// <summary>
	/// Takes the user's step from the server at login.
	/// </summary>
	public void Init(int tutorialStep)
	{
		m_nTutorialStep = tutorialStep;
		m_nowTutorial = null;
		m_bPlayingTimeLimitTutorial = false;
	}

	/// <summary>
	/// How many main tutorials the user has finished.
	/// </summary>
	public int GetTutorialStep()
	{
		return m_nTutorialStep;
	}

	/// <summary>
	/// Starts the tutorial when it is the user's next one. Called again while that tutorial plays,
	/// it moves it to its next sub-step; after the last one the tutorial is finished. Other
	/// tutorials, finished or still ahead, do nothing.
	/// </summary>
	public void PlayTutorial(eMain_Tutorial_Steps step)
	{
		if (m_nowTutorial != null)
		{
			if (m_nowTutorialStep == step)
				MoveNextSubStep();

			return;
		}

		if ((int)step != m_nTutorialStep)
			return;

		List<DTTutorialInfo> listInfo = GameDataManager.GetClass().GetMatchTutorialInfos(0);
		if ((int)step >= listInfo.Count)
			return;

		DTTutorialInfo dtTutorialInfo = listInfo[(int)step];

		Tutorial tutorial = new Tutorial(dtTutorialInfo);
		for (int i = 0; i < dtTutorialInfo.nStepCount; i++)
			tutorial.AddSubStep(new TutorialSubStep(null, null));

		tutorial.CacheActiveControlPath();

		m_nowTutorial = tutorial;
		m_nowTutorialStep = step;

		if (m_nowTutorial.IsFinished())
			CompleteTutorial();
	}

	/// <summary>
	/// Shows the first-visit tutorial of a limited-time content, once per device. It ends at a touch
	/// or when another scene is asked for.
	/// </summary>
	public void PlayTimeLimitContentTutorial(E_CONTENT_TYPE contentType)
	{
		string strKey = KEY_TIME_LIMIT_TUTORIAL + contentType.ToString();
		if (PlayerPrefs.GetInt(strKey, 0) != 0)
			return;

		PlayerPrefs.SetInt(strKey, 1);
		m_bPlayingTimeLimitTutorial = true;
		m_timeLimitTutorialScene = MainGameManager.GetClass().m_reqSceneType;
	}

	/// <summary>
	/// The tutorial battle was given up: the tutorial counts as finished.
	/// </summary>
	public void SkipTutorial()
	{
		if (m_nowTutorial != null)
			CompleteTutorial();
	}

	/// <summary>
	/// Stops every tutorial without finishing it (a popup that ends the session is coming); a main
	/// tutorial starts over the next time it is played.
	/// </summary>
	public void ForceHideTutorial()
	{
		m_nowTutorial = null;
		m_bPlayingTimeLimitTutorial = false;
	}

	/// <summary>
	/// The screen the main tutorial guides through was left: the tutorial stops unfinished and
	/// starts over the next time.
	/// </summary>
	public void HideTutorialGuide()
	{
		m_nowTutorial = null;
	}

	/// <summary>
	/// The back key waits while a tutorial shows.
	/// </summary>
	public bool CheckBackBtnBlock()
	{
		return IS_PLAYING || IS_PLAYING_TIME_LIMIT_TUTORIAL;
	}

	public bool IsScenarioQuestTutorial()
	{
		return m_nowTutorial != null && m_nowTutorialStep == eMain_Tutorial_Steps.Scenario;
	}

	/// <summary>
	/// Whether a control (its hierarchy path) may react now. A sub-step that lists no controls
	/// leaves every control free.
	/// </summary>
	public bool IsTutorialActiveControl(string strPath)
	{
		if (m_nowTutorial == null)
			return true;

		List<string> listPath = m_nowTutorial.Active_Control_Path;
		if (listPath == null || listPath.Count == 0)
			return true;

		return listPath.Contains(strPath);
	}

	void Update()
	{
		bool bTouched = Input.GetMouseButtonDown(0) || Input.touchCount > 0;

		if (m_bPlayingTimeLimitTutorial &&
			(bTouched || MainGameManager.GetClass().m_reqSceneType != m_timeLimitTutorialScene))
		{
			m_bPlayingTimeLimitTutorial = false;
		}

		if (m_nowTutorial == null)
			return;

		// The next sub-step's conditions move the tutorial on; a touch moves on a sub-step that
		// the table lets be skipped by touching.
		if (m_nowTutorial.MatchNextStepCondition())
		{
			MoveNextSubStep();
			return;
		}

		if (bTouched)
		{
			DTTutorialResourceInfo resInfo = GameDataManager.GetClass().GetDTTutorialResourceInfo(
				m_nowTutorial.GetSubStepResourceTid(m_nowTutorial.Current_Sub_Step));

			if (resInfo != null && resInfo.m_bTouchSkip)
				MoveNextSubStep();
		}
	}

	void MoveNextSubStep()
	{
		m_nowTutorial.MoveNextStep();

		if (m_nowTutorial.IsFinished())
			CompleteTutorial();
	}

	/// <summary>
	/// The user's step moves past the tutorial, on the user record as well.
	/// </summary>
	void CompleteTutorial()
	{
		m_nowTutorial = null;
		m_nTutorialStep++;

		the_nine_messages_game.PbufUser user = MainGameManager.GetClass().NetUserInfoMine.User;
		if (user != null)
			user.tutorial_step = m_nTutorialStep;
	}
}
