/*
 * Hosts the consume-item inventory screen in the lobby and switches between its sub-tabs. Init
 * wires the right-hand radio tab and initializes each sub-tab. Show then opens index 0 through
 * OnLeftTabChanged. Both tab handlers set _currentTab and call OnTabChanged, which shows the
 * matching sub-tab and hides the rest. OnEnable and OnDisable load and release the same two
 * atlases, and Hide clears the consume item tids stored in MainGameManager.
 */
using UnityEngine;
using System.Collections.Generic;


public class ConsumeItemInvenBaseController : LobbyUIControllerBase 
{
	public enum SubTabType 
	{
		EvolutonStoneConsume,
        SkillBookConsume,
		Count,
	}


    CRadioBtnCtrl _leftRadioTab;
    CRadioBtnCtrl _rightRadioTab;

    List<ConsumeInvenSubTab> _subTabList = new List<ConsumeInvenSubTab>();
    /// <summary>
    /// Starts as Count, which matches no sub-tab, until Show selects index 0.
    /// </summary>
    SubTabType _currentTab = SubTabType.Count;


	public override E_LOBBY_UI_SUB_TYPE UI_TYPE 
	{
		get 
		{
			return E_LOBBY_UI_SUB_TYPE.CONSUME_ITEM_INVEN;
		}
	}

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }
	
	public override void Init()
	{
        _rightRadioTab = transform.FindChild("Panel_RootControl/TabButtons_Right").GetComponent<CRadioBtnCtrl>();
        // Clicks on the right tabs call OnRightTabChanged, which switches the sub-tab without
        // touching the radio control again.
        _rightRadioTab.m_funcSelect = OnRightTabChanged;

		// SubTab추가.(enum순서대로)
        _subTabList.Add(transform.FindChild("Panel_EvolutionStoneConsume").GetComponent<EvolutionStoneConsumeTab>());

        // Each sub-tab is initialized once here, before Show can toggle it.
        for (int i = 0; i < _subTabList.Count; ++i)
        {
            _subTabList[i].Init();
        }
    }

	public override void Show()
	{
		base.Show();

        // Opening the screen always starts on index 0, EvolutonStoneConsume.
        OnLeftTabChanged(0);
	}

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas, false);
    }

    void OnDisable()
    {
        // Skips unloading when the manager instance is null.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
        }
    }

	public override void Hide()
	{
		base.Hide();
        
		// 모델아이템 데이터 초기화. 
        MainGameManager.GetClass().RemoveConsumeItemTidAll();
	}

    public void OnLeftTabChanged(int value)
    {
        _currentTab = (SubTabType)value;
        OnTabChanged(_currentTab);
        // Updates the right tab highlight without firing its callback, so OnRightTabChanged does
        // not run the switch a second time.
        _rightRadioTab.SetSelectWithOutCallback((int)_currentTab);
    }
    public void OnRightTabChanged(int value)
    {
        _currentTab = (SubTabType)value;
        OnTabChanged(_currentTab);
    }

    /// <summary>
    /// Every sub-tab whose SubTabType equals _currentTab is shown and all others are hidden, so a
    /// value with no matching tab hides them all.
    /// </summary>
    void OnTabChanged(SubTabType tabType)
    {
        for (int i = 0; i < _subTabList.Count; ++i)
        {
            if (_subTabList[i].SubTabType == _currentTab)
            {
                _subTabList[i].Show();
            }
            else
            {
                _subTabList[i].Hide();
            }
        }
    }
}
