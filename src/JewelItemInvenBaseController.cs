/*
 * Drives a jewel inventory lobby screen with two sub tabs, compose and grade-up, over one shared
 * list of source jewels. Init finds every child widget by path, wires the callbacks and builds the
 * sub tab list, so it must run before Show. The source select control pulls its lists through
 * CollectSourceItem and CollectDisableItemSourceItem. Those read the account's jewel inventory and
 * filter it by category, by grade and by what the active sub tab has already registered. Picks
 * flow back through SelectItemListChanged to the active sub tab. SimpleSelectButton at the end is
 * a standalone toggle button that reports clicks through two optional callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

public class JewelItemInvenBaseController : LobbyUIControllerBase {

	/// <summary>
	/// Set in Init and cleared in OnDestroy, so GetClass returns null before Init and after the
	/// object is destroyed.
	/// </summary>
	private static JewelItemInvenBaseController s_instance = null;

	/// <summary> 합성 / 승급 탭 전환 컨트롤. </summary>
	private CRadioBtnCtrl _radioTab = null;
	/// <summary>
	/// The selected index is cast straight to E_BOJU_TYPE in OnCategoryChanged, so the button order
	/// must follow that enum's values.
	/// </summary>
	private CRadioBtnCtrl _jewelItemCategoryTab = null;

	/// <summary> 재료 아이템 컨테이너. </summary>
	private InvenItemSourceSelectControl _sourceSelectControl = null;

	/// <summary> 필터 등급 선택 팝업. </summary>
	private PopupListControl _gradeSelectPopuplist = null;

	private JewelItemInfoPopup _jewelItemInfoPopup = null;
	private JewelItemSimpleInfoPopup _jewelItemSimpleInfoPopup = null;

	/// <summary> 장비중 아이템 탭 버튼. </summary>
	private CButton _btnEquipInven = null;

	/// <summary> 일괄 판매 버튼. </summary>
	private CButton _btnSellAll = null;

	private CButton _btnComposeBatchRegister = null;

	private JewelItemBatchSellPopup _batchSellPopup;
	private JewelItemComposeBatchRegisterPopup _batchRegisterPopup;

	/// <summary> 서브 탭 리스트. </summary>
	private List<JewelInvenSubTab> _subTabList = new List<JewelInvenSubTab>();
	/// <summary> 서브 탭 타입. </summary>
	public enum SubTabType
	{
		/// <summary>
		/// The values double as indices into _subTabList, so the Add order in Init must stay
		/// compose first, then grade-up.
		/// </summary>
		Compose,
		Gradeup,

		/// <summary>
		/// Count is not a real tab; it marks that no sub tab is active, both at start and after
		/// Hide.
		/// </summary>
		Count,
	};
	/// <summary>
	/// Stays Count until Show switches to the compose tab.
	/// </summary>
	private SubTabType _currentTab = SubTabType.Count;

	/// <summary> 필터 등급 조건. </summary>
	private E_ITEM_GRADE _gradeFilter = E_ITEM_GRADE.E_ITEM_GRADE_COMMON;

	/// <summary> 필터 카테고리 조건. </summary>
	private E_BOJU_TYPE _categoryFilter = E_BOJU_TYPE.E_BOJU_ATTACK;

	/// <summary> 보석 개수. </summary>
	private UILabel _lblItemCount;

    /// <summary> 카테고리 정렬 NEW마크</summary>
    private Dictionary<E_BOJU_TYPE, UISprite> _newMarkTable = new Dictionary<E_BOJU_TYPE, UISprite>();

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE { get { return E_LOBBY_UI_SUB_TYPE.JEWEL_ITEM_INVEN; } }

	private void OnDestroy()
	{
		// Clearing here keeps GetClass from returning a destroyed controller.
		s_instance = null;
	}
	
	public static JewelItemInvenBaseController GetClass()
	{
		return s_instance;	
	}
	
	public override void Init()
	{
		s_instance = this;

		_radioTab = transform.FindChild("Panel_RootControl/tab_compose_or_gradeup").GetComponent<CRadioBtnCtrl>();
		// The radio index is cast to SubTabType in OnTabChanged, so index 0 is compose and 1 is
		// grade-up.
		_radioTab.m_funcSelect = OnTabChanged;

		_jewelItemCategoryTab = transform.FindChild("Panel_RootControl/tab_jewel_type").GetComponent<CRadioBtnCtrl>();
		_jewelItemCategoryTab.m_funcSelect = OnCategoryChanged;

		_sourceSelectControl = transform.FindChild("Panel_RootControl/panel_source_select").GetComponent<InvenItemSourceSelectControl>();
		_sourceSelectControl.Init();
		_sourceSelectControl.CategoryType = E_CATEGORY_TYPE.E_JEWEL_CATE;
		_sourceSelectControl.Use_Disable_Filter = true;
		// The three callbacks are the selection-changed handler, the source list builder and the
		// disabled-item list builder; the control calls them whenever it recollects.
		_sourceSelectControl.SetListener(SelectItemListChanged, CollectSourceItem, CollectDisableItemSourceItem);
		// 재료 리스트용 체크 함수
		_sourceSelectControl.SelectItemCheckFunc = ContainsSelectItem;



		// 등급 선택 팝업
		_gradeSelectPopuplist = transform.FindChild("Panel_RootControl/grade_select_popup_list").GetComponent<PopupListControl>();
		// The popup index is cast directly to E_ITEM_GRADE in OnItemGradeChanged.
		_gradeSelectPopuplist.SelectAction = OnItemGradeChanged;
		
		_jewelItemInfoPopup = transform.FindChild("JewelItemInfoPopup").GetComponent<JewelItemInfoPopup>();
		_jewelItemInfoPopup.Init();
		_jewelItemInfoPopup.Hide();

		_jewelItemSimpleInfoPopup = transform.FindChild("JewelItemSimpleInfoPopup").GetComponent<JewelItemSimpleInfoPopup>();
		_jewelItemSimpleInfoPopup.Init();
		_jewelItemSimpleInfoPopup.Hide();


		_btnSellAll = transform.FindChild("Panel_RootControl/btn_sell_all").GetComponent<CButton>();
		_btnSellAll.m_btnFun = SellAllButtonPressed;

		_btnComposeBatchRegister = transform.FindChild("Panel_RootControl/btn_compose_batch_register").GetComponent<CButton>();
		_btnComposeBatchRegister.m_btnFun = ComposeBatchRegisterPressed;


		_batchSellPopup = transform.FindChild("Panel_RootControl/JewelItemBatchSellPopup").GetComponent<JewelItemBatchSellPopup>();
		_batchSellPopup.Init();
		_batchSellPopup.Hide();


		_batchRegisterPopup = transform.FindChild("Panel_RootControl/ComposeBatchRegisterPopup").GetComponent<JewelItemComposeBatchRegisterPopup>();
		_batchRegisterPopup.Init();
		_batchRegisterPopup.Hide();

		// 탭 컨트롤러 추가
		_subTabList.Add(transform.FindChild("Panel_jewel_compose").GetComponent<JewelItemComposeTab>());
		_subTabList.Add(transform.FindChild("Panel_jewel_gradeup").GetComponent<JewelItemGradeupTab>());
		// Each sub tab shares the same two info popups and the same refresh routine.
		for(int i = 0; i < _subTabList.Count; ++i)
		{
			_subTabList[i].Init();
			_subTabList[i].SetJewelItemInfoPopup(_jewelItemInfoPopup,_jewelItemSimpleInfoPopup);
			// Runs after a sub tab changes the inventory: it rebuilds the source list, then the
			// NEW marks and the count label, so all three show the new inventory.
			_subTabList[i].RefreshItemListAction = delegate() {
				_sourceSelectControl.CollectSourceItems(1);
				UpdateNewMark();
				UpdateItemCount();
			};
		}

		// 보석 종류별 NEW 마크
		_newMarkTable.Add(E_BOJU_TYPE.E_BOJU_COMMON, transform.FindChild("Panel_RootControl/new_marks/spr_new_all").GetComponent<UISprite>());
		_newMarkTable.Add(E_BOJU_TYPE.E_BOJU_ATTACK, transform.FindChild("Panel_RootControl/new_marks/spr_new_atk").GetComponent<UISprite>());
		_newMarkTable.Add(E_BOJU_TYPE.E_BOJU_DEFENCE, transform.FindChild("Panel_RootControl/new_marks/spr_new_def").GetComponent<UISprite>());
		_newMarkTable.Add(E_BOJU_TYPE.E_BOJU_SPEED, transform.FindChild("Panel_RootControl/new_marks/spr_new_spd").GetComponent<UISprite>());

		// Shows the jewel count against the slot limit; see UpdateItemCount.
		_lblItemCount = transform.FindChildComponent<UILabel>("Panel_RootControl/Label_Count");
		
	}
	public override void Show()
	{
		base.Show();

		// The category resets to E_BOJU_COMMON, which CollectSourceItem treats as all categories.
		// The grade filter is kept from the last visit.
		_categoryFilter = E_BOJU_TYPE.E_BOJU_COMMON;
		// Selecting without the callback skips OnTabChanged and its wait-server check; the tab is
		// switched directly on the next line.
		_radioTab.SetSelectWithOutCallback(0);
		_gradeSelectPopuplist.SetSelect((int)_gradeFilter);
		// Passing false forces the compose tab to be shown and the list to be rebuilt even if
		// _currentTab already says Compose.
		OnTabChanged_Internal(SubTabType.Compose, false);
		_jewelItemCategoryTab.SetSelectWithOutCallback(0);
        
		UpdateNewMark();
		UpdateItemCount();
	}

	private void OnEnable()
	{
		// Loads each atlas material this screen draws from whenever the object becomes active;
		// OnDisable unloads the same six.
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.LobbyAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenJewelAtlas);
	}
	
	private void OnDisable()
	{
		// The manager instance is checked first, since OnDisable can run when it no longer exists.
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.LobbyAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenJewelAtlas);
		}
		
		// Frees assets left without references after the atlas materials are unloaded.
		Resources.UnloadUnusedAssets();
	}

	public override void Hide()
	{
		base.Hide();

		// Leaving the screen clears the NEW flag on every jewel type.
		MainGameManager.GetClass().ClearAllNewJewelItemWithJewelType();

		// Marks that no sub tab is active until the next Show.
		_currentTab = SubTabType.Count;
		for (int i = 0; i < _subTabList.Count; ++i)
		{
			if (_subTabList[i] != null)
				_subTabList[i].Hide();
		}
	}

	public void OnJewelItemInfoHide()
	{
		_jewelItemInfoPopup.Hide();
	}

	/// <summary>
	/// 합성 / 승급 탭 전환 이벤트
	/// </summary>
	public void OnTabChanged(int value)
	{
		// A tab switch is ignored while the current sub tab is waiting for a server reply.
		if (_subTabList[(int)_currentTab].IsWaitServer())
			return;

		OnTabChanged_Internal((SubTabType)value);
	}

	/// <summary>
	/// 카테고리 필터 변경
	/// </summary>
	public void OnCategoryChanged(int value)
    {
		// NEW flags are cleared for the category being left, before _categoryFilter takes the new
		// value.
		MainGameManager.GetClass().ClearNewJewelItemWithJewelType(_categoryFilter);

		_categoryFilter = (E_BOJU_TYPE)value;
		_sourceSelectControl.CollectSourceItems(1);

		UpdateNewMark();
	}

	/// <summary>
	/// 필터 등급 변경
	/// </summary>
	public void OnItemGradeChanged(int value)
	{
		_gradeFilter = (E_ITEM_GRADE)value;
		_sourceSelectControl.CollectSourceItems(1);
	}

	// 필터옵션 팝업 리스트 닫아주기
	public void ClosePopupListControl()
	{
		_gradeSelectPopuplist.HideRadioBtnCtrl();
	}

	/// <summary>
	/// 판매 버튼 클릭
	/// </summary>
	private void SellAllButtonPressed()
	{
		// After the batch sell popup finishes, the list is rebuilt so sold jewels drop out.
		_batchSellPopup.Show(() =>
		{
			_sourceSelectControl.CollectSourceItems(1);
		});
	}

	/// <summary>
	/// 합성 전체 등록 버튼 클릭
	/// </summary>
	private void ComposeBatchRegisterPressed()
	{
		if(_batchRegisterPopup != null)
			_batchRegisterPopup.Show(OnSelectBatchRegisterItems);
	}


	/// <summary>
	/// 보석 합성: 전체 등록
	/// </summary>
	private void OnSelectBatchRegisterItems(List<PbufJewelItem> items)
    {
		// Registered items go straight to the compose tab, whatever tab is currently active.
		JewelItemComposeTab tab = _subTabList[(int)SubTabType.Compose] as JewelItemComposeTab;
		tab.BatchRegisterItem(items);
    }

	/// <summary>
	/// 보석 카테고리별 NEW 마크 갱신
	/// </summary>
	private void UpdateNewMark()
    {
		foreach (var it in _newMarkTable)
		{
			// Each category's NEW sprite is shown only if the game manager reports a new jewel of
			// that type.
			it.Value.gameObject.SetActive(MainGameManager.GetClass().ExistNewJewelItemWithJewelType(it.Key));
		}
	}
	private void UpdateItemCount()
	{
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		// Counts every jewel, equipped ones included, against the slot limit; with 12 jewels and a
		// limit of 100 the label reads "12/100".
		_lblItemCount.text = inven.inven_jewel.Count.ToString() + "/" + MainGameManager.GetClass().GetMaxJewelSlotCount();
	}

	private void OnTabChanged_Internal(SubTabType tabType,bool checkSameTab = true)
	{
		// Only the compose tab shows the batch register button, and the count label moves to x 250
		// on compose and x 414 on grade-up.
		if (tabType == SubTabType.Compose)
		{
			_btnComposeBatchRegister.gameObject.SetActive(true);
			_lblItemCount.transform.localPosition = new Vector3(250f, -325.85f, 0.0f);
		}
		else if(tabType == SubTabType.Gradeup)
		{
			_btnComposeBatchRegister.gameObject.SetActive(false);
			_lblItemCount.transform.localPosition = new Vector3(414f, -325.85f, 0.0f);
		}

		// With checkSameTab true, picking the already active tab changes only the layout above.
		if (checkSameTab)
		{
			if (_currentTab == tabType)
				return;
		}

		_currentTab = tabType;
		// Shows the sub tab whose SubTabType matches and hides every other one, then rebuilds the
		// list for the new tab.
		for (int i = 0; i < _subTabList.Count; ++i)
		{
			if(_subTabList[i].SubTabType == _currentTab)
				_subTabList[i].Show();
			else
				_subTabList[i].Hide();
		}
		_sourceSelectControl.CollectSourceItems(1);
	}

	/// <summary>
	/// Only the first selected item is forwarded; an empty list is ignored.
	/// </summary>
	private void SelectItemListChanged(List<object> selectItemList)
	{
		if (selectItemList.Count > 0)
			_subTabList[(int)_currentTab].SelectItem(selectItemList[0] as PbufJewelItem);
	}

	/// <summary>
	/// Builds the source list: new jewels come first, then the rest, and each group is sorted by
	/// descending grade.
	/// </summary>
	private List<object> CollectSourceItem()
	{
		List<object> newItemList = new List<object>();
		List<object> oldItemList = new List<object>();

		
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		for (int i = 0; i < inven.inven_jewel.Count; ++i)
		{
			// Equipped jewels, those with a non-empty equip_uid, are left out.
			if (string.IsNullOrEmpty(inven.inven_jewel[i].equip_uid) == false)
                continue;

			DTJewelInfo dtInfo = GameDataManager.GetClass().GetDTJewelInfo(inven.inven_jewel[i].tid);

			// Jewels with no table entry are skipped.
			if (dtInfo != null)
			{
				E_BOJU_TYPE itemCategory = dtInfo.m_jewelType;

				// E_BOJU_COMMON works as "all categories": with that filter, an attack jewel's
				// category is rewritten to COMMON so it matches.
				if (_categoryFilter == E_BOJU_TYPE.E_BOJU_COMMON)
					itemCategory = E_BOJU_TYPE.E_BOJU_COMMON;

				if (itemCategory == _categoryFilter)
				{
					// E_ITEM_GRADE_COMMON works the same way as "all grades"; any other value must
					// equal the jewel's grade.
					if (_gradeFilter == E_ITEM_GRADE.E_ITEM_GRADE_COMMON
					    || _gradeFilter == dtInfo.m_jewelGrade)
					{
						// 합성 탭이면 사용할 수 있는 등급의 것만 수집해야한다.
						if (_currentTab == SubTabType.Compose)
						{
							JewelItemComposeTab composeTab = _subTabList[(int)_currentTab] as JewelItemComposeTab;
							// Once the compose tab holds registered jewels, only jewels of the
							// same grade as the first registered one are listed.
							List<PbufJewelItem> items = composeTab.GetRegisterItemList();
							// 등록 보석이 있으면 동일 등급의 보석만 표시
							if (items.Count > 0)
							{
								DTJewelInfo registDTInfo = GameDataManager.GetClass().GetDTJewelInfo(items[0].tid);
								if (dtInfo.m_jewelGrade == registDTInfo.m_jewelGrade)
								{
										if (MainGameManager.GetClass().ContainsNewJewelItem(inven.inven_jewel[i].uid))
											newItemList.Add(inven.inven_jewel[i]);
										else
											oldItemList.Add(inven.inven_jewel[i]);
								}	
							}
							else
							{
									if (MainGameManager.GetClass().ContainsNewJewelItem(inven.inven_jewel[i].uid))
										newItemList.Add(inven.inven_jewel[i]);
									else
										oldItemList.Add(inven.inven_jewel[i]);
							}
						}
						else if (_currentTab == SubTabType.Gradeup)
						{
							// The grade-up tab adds no further filtering beyond category and
							// grade.
							if (MainGameManager.GetClass().ContainsNewJewelItem(inven.inven_jewel[i].uid))
								newItemList.Add(inven.inven_jewel[i]);
							else
								oldItemList.Add(inven.inven_jewel[i]);
						}
					} 
				}
			}

		}

		// NEW 표시된 보석을 앞으로 정렬
		newItemList.Sort(delegate (object a,object b) {
			PbufJewelItem aEquip = (PbufJewelItem)a;
			DTJewelInfo aEquipInfo = GameDataManager.GetClass().GetDTJewelInfo(aEquip.tid);
			PbufJewelItem bEquip = (PbufJewelItem)b;
			DTJewelInfo bEquipInfo = GameDataManager.GetClass().GetDTJewelInfo(bEquip.tid);

			if ((int)aEquipInfo.m_jewelGrade < (int)bEquipInfo.m_jewelGrade)
				return 1;
			if ((int)aEquipInfo.m_jewelGrade > (int)bEquipInfo.m_jewelGrade)
				return -1;

			return 0;
		});
		oldItemList.Sort(delegate (object a, object b) {
			PbufJewelItem aEquip = (PbufJewelItem)a;
			DTJewelInfo aEquipInfo = GameDataManager.GetClass().GetDTJewelInfo(aEquip.tid);
			PbufJewelItem bEquip = (PbufJewelItem)b;
			DTJewelInfo bEquipInfo = GameDataManager.GetClass().GetDTJewelInfo(bEquip.tid);

			if ((int)aEquipInfo.m_jewelGrade < (int)bEquipInfo.m_jewelGrade)
				return 1;
			if ((int)aEquipInfo.m_jewelGrade > (int)bEquipInfo.m_jewelGrade)
				return -1;

			return 0;
		});
		// Old jewels are appended after the sorted new ones, so NEW jewels always lead the list.
		for (int i = 0; i < oldItemList.Count; ++i)
			newItemList.Add(oldItemList[i]);

		return newItemList;
	}

	/// <summary>
	/// 사용불가랑 은폐(사용불가보다 우선순위 높음)로 리스트 만들기
	/// </summary>
	private List<object> CollectDisableItemSourceItem()
	{
		// Returns an empty list unless the compose tab is active and has registered jewels.
		List<object> result = new List<object>();

		// 합성 탭일 경우에 한해서만
		if (_currentTab == SubTabType.Compose)
		{
			JewelItemComposeTab composeTab = _subTabList[(int)_currentTab] as JewelItemComposeTab;
			List<PbufJewelItem> items = composeTab.GetRegisterItemList();

			// 등록 보석이 있으면 동일 등급의 보석만 표시
			if (items.Count > 0)
			{
				DTJewelInfo registDTInfo = GameDataManager.GetClass().GetDTJewelInfo(items[0].tid);
				PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
				for (int i = 0; i < inven.inven_jewel.Count; ++i)
				{
					DTJewelInfo dtInfo = GameDataManager.GetClass().GetDTJewelInfo(inven.inven_jewel[i].tid);
					
					// Every jewel whose grade differs from the first registered jewel is listed as
					// disabled; equipped jewels and the category filter are not considered here.
					if (dtInfo != null && dtInfo.m_jewelGrade != registDTInfo.m_jewelGrade)
						result.Add(inven.inven_jewel[i]);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// 해당 아이템이 선택된 아이템(보석)인지 체크하는 함수 (연출에 사용)
	/// </summary>
	private bool ContainsSelectItem(object targetItem)
	{
		// A null target is never a selected item.
		if (targetItem == null)
			return false;

		var target = targetItem as PbufJewelItem;

		// 합성일 경우
		if (_currentTab == SubTabType.Compose)
		{
			JewelItemComposeTab composeTab = _subTabList[(int)_currentTab] as JewelItemComposeTab;
			List<PbufJewelItem> items = composeTab.GetRegisterItemList();
			foreach (var it in items)
			{
				// Uids are compared with CompareTo, so a match needs equal strings.
				if (it.uid.CompareTo(target.uid) == 0)
					return true;
			}
		}
		// 승급 일 경우
		else if (_currentTab == SubTabType.Gradeup)
		{
			JewelItemGradeupTab gradeupTab = _subTabList[(int)_currentTab] as JewelItemGradeupTab;
			// The grade-up tab holds a single registered uid, not a list.
			if (gradeupTab.RegisterItemUid.CompareTo(target.uid) == 0)
				return true;
		}

		return false;
	}

	public void SellAllButtonActive(bool b)
	{
		// Lets other code enable or disable the sell-all button.
		_btnSellAll.SetActiveButton(b);
	}
}




// 간단한 선택버튼. 선택 여부 체크만
public class SimpleSelectButton : MonoBehaviour
{
	/// <summary>
	/// Turned on or off to match isSelect in SelectButton.
	/// </summary>
	public UISprite SprSelect;			// 선택된 놈이 보일 스프라이트.
	public bool isSelect;				//	버튼 선택 여부.
	/// <summary>
	/// Passed to clickIndexCallback so the listener knows which button was pressed.
	/// </summary>
	public int _indexNum = 0;		// 어디 위치 버튼인지 체크해줄놈.
	public System.Action clickCallback;
	public System.Action<int> clickIndexCallback;	//	인덱스 가져갈놈.

	void Start()
	{
		// Needs a CButton on the same object; its press handler is replaced with ButtonPressed.
		this.gameObject.GetComponent<CButton>().m_btnFun = ButtonPressed;
	}

	/// <summary>
	/// Flips the selection first, then calls clickCallback and clickIndexCallback in that order,
	/// skipping any that are unset.
	/// </summary>
	void ButtonPressed()
	{
		//	선택여부로 판단
		SelectButton(!isSelect);

		if(clickCallback != null)
			clickCallback();

		if(clickIndexCallback != null)
			clickIndexCallback(_indexNum);
	}


	/// <summary>
	/// Sets the state and sprite without calling either callback, so code can set the selection
	/// silently.
	/// </summary>
	public void SelectButton(bool bSelect)
	{
		isSelect = bSelect;
		SprSelect.gameObject.SetActive(bSelect);
	}

}
