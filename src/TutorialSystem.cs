/*
 * Tracks one tutorial's progress through sub-steps, kept in the order AddSubStep is called, and
 * checks each sub-step's condition against live game state through TutorialCondition. Completion
 * is judged against DTTutorialInfo.nStepCount, whereas condition checks and control paths index
 * the _subSteps list. A caller adds sub-steps, calls CacheActiveControlPath to pick up the first
 * sub-step's path, then calls MoveNextStep to advance, which refreshes the path. TutorialCondition
 * maps a condition kind and an integer parameter to a scene, lobby sub UI, battle mode, battle
 * state or quest check.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial
{
    private DTTutorialInfo _dtTutorialInfo;
    private int _currentSubStep;
    private List<TutorialSubStep> _subSteps = new List<TutorialSubStep>();
    /// <summary>
    /// Starts as an empty list and becomes null once the index passes the last added sub-step.
    /// </summary>
    private List<string> _activeControlPath = new List<string>();

    public Tutorial(DTTutorialInfo dtTutorialInfo)
    {
        _dtTutorialInfo = dtTutorialInfo;
        // The path stays the initial empty list until CacheActiveControlPath is called.
        _currentSubStep = 0;
    }

    public int Step
    {
        get { return _dtTutorialInfo == null ? 0 : _dtTutorialInfo.nTid; }
    }

    public int Sub_Step_Count
    {
        get { return _dtTutorialInfo == null ? 0 : _dtTutorialInfo.nStepCount; }
    }

    public int Current_Sub_Step
    {
        get { return _currentSubStep; }
    }

    public List<string> Active_Control_Path
    {
        get { return _activeControlPath; }
    }

    public void AddSubStep(TutorialSubStep step)
    {
        _subSteps.Add(step);
    }

    public void MoveNextStep()
    {
        _currentSubStep++;
        CacheActiveControlPath();
    }

    public void CacheActiveControlPath()
    {
        if(_currentSubStep < _subSteps.Count)
        {
            _activeControlPath = _subSteps[_currentSubStep].ActiveControlPath;
        }
        else
        {
            // Past the end the path is null, so callers of Active_Control_Path must handle null.
            _activeControlPath = null;
        }
    }

    public bool IsFinished()
    {
        // A missing table row counts as finished, and Step and Sub_Step_Count report 0.
        if (_dtTutorialInfo == null) return true;
        return _currentSubStep >= _dtTutorialInfo.nStepCount;
    }

    public bool IsFinalStep()
    {
        if (_dtTutorialInfo == null) return false;
        // With nStepCount 3, the final step is index 2.
        return _currentSubStep == _dtTutorialInfo.nStepCount - 1;
    }

    public int GetSubStepResourceTid(int step)
    {
        if (_dtTutorialInfo != null)
        {
            return _dtTutorialInfo.GetTutorialResourceTid(step);
        }
        // -1 means there is no table row to ask.
        return -1;
    }

    public bool MatchCondition()
    {
        // An index past the added sub-steps never matches.
        if(_currentSubStep < _subSteps.Count)
        {
            return _subSteps[_currentSubStep].MatchCondition();
        }

        return false;
    }

    public bool MatchNextStepCondition()
    {
        // Looks one step ahead, so at index 1 it checks the condition of sub-step 2.
        int nextSubStep = _currentSubStep + 1;
        if (nextSubStep < _subSteps.Count)
        {
            return _subSteps[nextSubStep].MatchCondition();
        }

        return false;
    }
}

public class TutorialCondition
{
    /// <summary>
    /// _param is cast to the matching enum for the scene, lobby and battle kinds and is a quest id
    /// for the quest kinds.
    /// </summary>
    eTutorial_Condition _eCondition;
    int _param;

    public TutorialCondition(eTutorial_Condition eCondition, int param)
    {
        _eCondition = eCondition;
        _param = param;
    }

    public bool MatchCondition()
    {
        if(_eCondition == eTutorial_Condition.Scene_Type)
        {
            // Compares against the requested scene m_reqSceneType, not the current one used by the
            // lobby check.
            if(MainGameManager.GetClass().m_reqSceneType == (E_SCENE_TYPE)_param)
            {
                return true;
            }
        }
        else if(_eCondition == eTutorial_Condition.Lobby_Sub_UI_Type)
        {
            // Matches only while the current scene is LOBBY and the lobby UI manager exists.
            if(MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY && LobbySceneUIManager.GetClass() != null &&
                LobbySceneUIManager.GetClass().m_nowSelectUISubType == (E_LOBBY_UI_SUB_TYPE)_param)
            {
                return true;
            }
        }
        else if (_eCondition == eTutorial_Condition.Battle_Mode_Type)
        {
            if(BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == (E_BATTLE_MODE_TYPE)_param)
            {
                return true;
            }
        }
        else if(_eCondition == eTutorial_Condition.Battle_State)
        {
            if(BattleSceneManager.GetClass() != null && 
                BattleSceneManager.GetClass().m_battleState == (E_BATTLE_STATE)_param)
            {
                return true;
            }
        }
        // 수락한 퀘스트가 있는지 체크한다. 미션인지 시나리오인지 구분하지 않음
        else if (_eCondition == eTutorial_Condition.Progress_Quest)
        {
            // A linear search over the ids of quests in progress.
            List<int> pgQuests = MainGameManager.GetClass().GetQuestManager().GetProgressMissionAndScenarioQuest();
            for (int i = 0, cnt = pgQuests.Count; i < cnt; i++)
            {
                if (pgQuests[i] == _param)
                    return true;
            }
        }
        else if (_eCondition == eTutorial_Condition.Complete_Quest)
        {
            return MainGameManager.GetClass().GetQuestManager().IsCompleteQuest(_param);
        }
        
        // An unmatched check or any other condition kind returns false.
        return false;
    }
}
