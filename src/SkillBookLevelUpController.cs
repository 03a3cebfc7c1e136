/*
 * Runs the skill book level-up popup, which upgrades one main book by consuming registered
 * sacrifice books for gold. Show binds a book and resets the view, and OnRegisterBook toggles
 * sacrifices in list_registerBookItem. Each change runs through UpdateExpInfo, which recomputes
 * projected exp, cost, the isFull flag and whether the level-up button is enabled.
 * PressUpgradeButton sends the uids to the server, and RecvUpgradeSkillBook rewrites the local
 * inventory, money and skill, then plays the level-up sequence. That sequence's finish handler,
 * CallPopup, closes the popup once the top grade is reached. Init must run before Show.
 */
using UnityEngine;
using System.Collections.Generic;
using WellFired;


public class SkillBookLevelUpController : MonoBehaviour
{
	/// <summary>
	/// The book being upgraded; it is replaced by the server's returned book after a successful
	/// upgrade.
	/// </summary>
	public the_nine_messages_game_skillbook.PbufSkillbook mainRegisterItem;
	/// <summary>
	/// Sacrifice books in registration order; the materials scroll view holds this same list by
	/// reference, and it is indexed into the ten selection slots.
	/// </summary>
	public List<the_nine_messages_game_skillbook.PbufSkillbook> list_registerBookItem = new List<the_nine_messages_game_skillbook.PbufSkillbook>();

	/// <summary>
	/// Chooses which screen Hide refreshes: the skill book inventory when true, the skill learn
	/// list otherwise.
	/// </summary>
	public bool isBookInven;
	/// <summary>
	/// Toggled by CheckOnlyMyType and reapplied to its button in Show, so it persists across Show
	/// calls.
	/// </summary>
	public bool isOnlyMyType;

	private SkillBookInvenScrollView m_bookInvenScrollView;
	private AutoSkillBookRegister m_autoRegisterBook;

	public USSequencer seq_levelup;
	public GameObject[] obj_grade_light_effect;

	// 버튼
	private CButton _btnAutoSelect;
	private CButton _btnReleaseSelect;
	private CButton _btnLevelup;
	private CButton _btnOnlyShowMyClassType;

	// 라벨
	private UILabel _lblPrice;
	private UILabel _lblPriceTypeText;
	private UILabel _lblItemName;
	private UILabel _lblEquipType;
	private UILabel _lblItemLevel;
	private UILabel _lblItemSelectCount;
	private UILabel _lblBeforeAbilityInfo;
	private UILabel _lblAfterAblilityInfo;
	private UILabel _lblInvenCount;
	private UILabel _lblItemBeforeGrade;
	private UILabel _lblItemAfterGrade;

	// 경험치바
	private ItemExpCtrl _sprItemExp;
	private UILabel _lblExpValue;

	private CItemSlot _itemSlot;

	private float tTime = 0.5f;

	/// <summary>
	/// Ten selection slots with matching empty placeholders; SelectItemSlotUpdate assumes the
	/// registered count stays within this length.
	/// </summary>
	private CItemSlot[] _selectItemSlot = new CItemSlot[10];
	private UISprite[] _selectNone = new UISprite[10];

	/// <summary>
	/// Set by UpdateExpInfo when projected exp reaches the next grade's requirement; it blocks
	/// registering more books and, together with a full inventory, blocks upgrading.
	/// </summary>
	private bool isFull;
	/// <summary>
	/// Holds the main book's series id, which RecvUpgradeSkillBook uses to reselect the skill when
	/// the reply carries no skill.
	/// </summary>
	private int skillTid;

	public void Init()
	{
		_itemSlot  = transform.FindChild("inven_slot_item_Panel").GetComponent<CItemSlot>();

		_sprItemExp = transform.FindChild("Panel_top_info/Spr_lv_back/Spr_lv_bar").GetComponent<ItemExpCtrl>();
		_sprItemExp.Init();

		m_bookInvenScrollView = transform.FindChild("BookScrollview/Panel").GetComponent<SkillBookInvenScrollView>();

		m_autoRegisterBook = transform.FindChild("AutoBookRegisterPopup").GetComponent<AutoSkillBookRegister>();
		m_autoRegisterBook.Init();

		_btnReleaseSelect = transform.Find("btn_release_select").GetComponent<CButton>();
		// The release button is bound to Test, which clears inventory marks and redraws the
		// selection slots.
		_btnReleaseSelect.m_btnFun = Test;


		_btnAutoSelect = transform.FindChild("btn_auto_select").GetComponent<CButton>();
		_btnAutoSelect.m_btnFun = AutoSelectButtonPressed;

		_btnLevelup = transform.FindChild("btn_Levelup").GetComponent<CButton>();
		_btnLevelup.m_btnFun = PressUpgradeButton;

		_btnOnlyShowMyClassType = transform.FindChild("btn_only_type").GetComponent<CButton>();
		_btnOnlyShowMyClassType.m_btnFun = CheckOnlyMyType;

		transform.FindChild("btn_exit").GetComponent<CButton>().m_btnFun = Hide;

		_lblPriceTypeText = transform.FindChild("Label_price_text").GetComponent<UILabel>();

		_lblItemSelectCount = transform.FindChild("Panel_top_info/label_item_select_count").GetComponent<UILabel>();
		_lblItemSelectCount.text = string.Format("{0}/{1}", 0, GameDataManager.MAX_SACRIFICE_SKILLBOOK_COUNT);

		_lblPrice = transform.FindChild("btn_Levelup/Label_price").GetComponent<UILabel>();
		_lblBeforeAbilityInfo = transform.FindChild("GameObject/lbl_book_before_solution").GetComponent<UILabel>();
		_lblAfterAblilityInfo = transform.FindChild("GameObject/lbl_book_after_solution").GetComponent<UILabel>();

		_lblEquipType = transform.FindChild("Panel_top_info/label_equip_type").GetComponent<UILabel>();
		_lblItemName = transform.FindChild("Panel_top_info/label_name").GetComponent<UILabel>();
		_lblExpValue = transform.FindChild("Panel_top_info/Spr_lv_back/label_exp").GetComponent<UILabel>();

		_lblInvenCount = transform.FindChild("lbl_book_count").GetComponent<UILabel>();

		_lblItemBeforeGrade = transform.FindChild("lbl_before_grade").GetComponent<UILabel>();
		_lblItemAfterGrade = transform.FindChild("lbl_after_grade").GetComponent<UILabel>();


		// 슬롯아이템들
		for (int i = 0; i < _selectItemSlot.Length; i++)
		{
			_selectNone[i] = transform.FindChild(string.Format("SelectBookScrollview/Panel_back/none_{0}", i)).GetComponent<UISprite>();
			_selectItemSlot[i] = transform.FindChild(string.Format("SelectBookScrollview/Panel_item/select_book{0}", i)).GetComponent<CItemSlot>();
		}

		// Detached from this hierarchy so that deactivating the popup, as Hide does, does not also
		// deactivate the level-up sequence.
		if (seq_levelup != null)
			seq_levelup.transform.SetParent(null);
	}

	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);

		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillBookLevelUpEffectAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillLearnEffectAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ef_pvp_gold);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ef_light_big3);
	}

	void OnDisable()
	{
		// Guarded because the atlas manager instance can be null when this component is disabled.
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillBookLevelUpEffectAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillLearnEffectAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ef_pvp_gold);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ef_light_big3);
		}

		KeyListener.GetClass().RemovePopup(gameObject);
	}

	private void CheckOnlyMyType() // 나의 캐릭터만 체크
	{
		if (isOnlyMyType == true)
		{
			isOnlyMyType = false;
		}
		else
		{
			isOnlyMyType = true;
		}

		_btnOnlyShowMyClassType.SetCheck(isOnlyMyType);
		// The inventory list and its count label are rebuilt after every flip so they match the
		// new filter.
		m_bookInvenScrollView.ResetData();
		_lblInvenCount.text = m_bookInvenScrollView.m_nNowCount + "/" + MainGameManager.GetClass().GetMaxSkillBookSlotCount().ToString();
	}



	public void Show(the_nine_messages_game_skillbook.PbufSkillbook skillbook)
	{
		// Clears the flag that PlaySkillBookLevelUpSequence sets.
		KeyListener.GetClass().isPlaySequence = false;
		mainRegisterItem = skillbook;
		gameObject.SetActive(true);

		// Registration is cleared before the display updates so UpdateExpInfo starts from zero
		// sacrifices.
		ClearRegisterItem();

		UpdateSkillUpgradeInfo();
		UpdateExpInfo();
		_btnOnlyShowMyClassType.SetCheck(isOnlyMyType);

		m_bookInvenScrollView.ResetData();

		// 슬롯 선택 Clear
		for (int i = 0; i < _selectItemSlot.Length; i++)
		{
			_selectNone[i].gameObject.SetActive(true);
			_selectItemSlot[i].gameObject.SetActive(false);
		}

		_lblPriceTypeText.text = GameDataManager.GetClass().GetText(29329);
		_lblPrice.text = string.Empty;

		_lblInvenCount.text = m_bookInvenScrollView.m_nNowCount + "/" + MainGameManager.GetClass().GetMaxSkillBookSlotCount().ToString();

		isFull = false;

		_sprItemExp.SetMaxLevel(1);
		// Each Show adds one MoneyUpdated subscription that Hide removes, so gold changes recheck
		// affordability while the popup is open.
		MainGameManager.GetClass().UpdateMoneyEvent += MoneyUpdated;
	}

	/// <summary>
	/// Projects the main book's exp after consuming every registered book and totals their gold
	/// cost. Example: with main exp 100, a same-series sacrifice worth 50 adds 100 and an
	/// other-series one worth 30 adds 30, giving 230. Against a need of 200 the ratio is 1.15, so
	/// isFull becomes true and the label reads 100%.
	/// </summary>
	private void UpdateExpInfo()
	{
		DTSkillbookInfo dtBookInfo = GameDataManager.GetClass().GetDTSkillBookInfo(mainRegisterItem.tid);

		//업데이트 슬롯
        _lblItemSelectCount.text = string.Format("{0}/{1}", list_registerBookItem.Count, GameDataManager.MAX_SACRIFICE_SKILLBOOK_COUNT);
		//목표EXP = 마스터EXP + 소비EXP 
		float nowExp = (float)mainRegisterItem.exp;
		//골드
		int spendGold = 0;

		for (int i = 0; i < list_registerBookItem.Count; ++i)
		{
			DTSkillbookInfo dtBookSacrificeInfo = GameDataManager.GetClass().GetDTSkillBookInfo(list_registerBookItem[i].tid);

			// 시리즈가 같은 책은 2배
			if (dtBookInfo.seriesId == dtBookSacrificeInfo.seriesId)
			{
				// Sacrifices from the main book's own series count double.
				nowExp += (dtBookSacrificeInfo.skillBookExpSacrifice * 2);
			}
			else
			{
				nowExp += dtBookSacrificeInfo.skillBookExpSacrifice;
			}
			spendGold += dtBookSacrificeInfo.composeCostValue;
		}

		// At the ARA grade there is no next requirement, so the bar, isFull and the price label
		// keep their previous values.
		if( dtBookInfo.m_gradeType != the_nine_define.E_ITEM_GRADE.ARA)
		{
			// The requirement comes from the table row for the grade one above the main book's.
			DTSkillbookExp engSkillbookExp = GameDataManager.GetClass().GetSkillbookExp((int)dtBookInfo.m_gradeType + 1);
			// 필요한 경험치 = 다음 단계로 가기 위해 필요한 경험치
			float maxExp = engSkillbookExp.skillBookExpNeed;
			float per = nowExp / maxExp;
			if (per < 1)
			{
				isFull = false;
				_sprItemExp.SetExp(per, true);
				_lblExpValue.text = (per * 100).ToString("0.00") + "%";
			}
			else
			{	
				// 99.99퍼로 맥스값이 표현될 경우 ItemExpCtrl에서 동기화 시켜주는게 있어서 검은색 맥스 표시가됨.  연출상 100%일때만 표시 시켜줌. 
				//   ItemExpCtrl scoll bar를 조정 할 것 아니면 혼란 스러우니 100퍼는 표시 안됨. 
				isFull = true;
				_sprItemExp.SetExp(per, true);
				_lblExpValue.text = "100%";
			}

			_lblPrice.text = UtilityEx.SetCountComma(spendGold);
		}

		int money = MainGameManager.GetClass().GetMoney(the_nine_define.E_MONEY_TYPE.E_MONEY_GOLD);
		// Affordability is checked even when spendGold is 0; the button also needs at least one
		// registered book.
		bool isEnoughGold = money >= spendGold;

		if (isEnoughGold == true)
		{
			_lblPrice.color = Color.white;
		}
		else
		{
			_lblPrice.color = Color.red;
		}
		_btnLevelup.SetActiveButton(list_registerBookItem.Count > 0 && isEnoughGold);

	}

	private void UpdateSkillUpgradeInfo()
	{

		_itemSlot.SetItemID(mainRegisterItem, the_nine_define.E_CATEGORY_TYPE.CATEGORY_SKILL_BOOK);

		DTSkillbookInfo dtInfo = GameDataManager.GetClass().GetDTSkillBookInfo(mainRegisterItem.tid);
		// The series id is also used as a skill tid, here in GetSkillInfo and later in
		// RecvUpgradeSkillBook.
		skillTid = dtInfo.seriesId;

		DTSkillbaseInfo dtbaseInfo = GameDataManager.GetClass().GetSkillInfo(dtInfo.seriesId);
		//이름
		_lblItemName.text = dtInfo.GetItemName();

		//타입
		_lblEquipType.text = GameDataManager.GetClass().GetStaticText(30000749);

		if (dtInfo != null)
		{
			//옵션
			string optiondesc = GameDataManager.GetClass().GetAbilityOptionString((the_nine_define.E_ABILITY_TYPE)dtInfo.useEffectTid, dtInfo.useEffectValue);
			_lblBeforeAbilityInfo.text = optiondesc;
			//성급
			_lblItemBeforeGrade.text = UtilityEx.GetItemGradeColorText((int)dtInfo.m_gradeType) +
			GameDataManager.GetClass().GetText((int)dtInfo.m_gradeType);

			// Next-grade preview; when no next-grade book is found, the after labels keep their
			// previous text.
			DTSkillbookInfo dtInfoAfter = GameDataManager.GetClass().GetDTSkillBookInfo(dtInfo.nextGradeSkillBookTid);
			if (dtInfoAfter != null)
			{
				//옵션
				optiondesc = GameDataManager.GetClass().GetAbilityOptionString((the_nine_define.E_ABILITY_TYPE)dtInfo.useEffectTid, dtInfoAfter.useEffectValue);
				_lblAfterAblilityInfo.text = optiondesc;
				//성급
				_lblItemAfterGrade.text = UtilityEx.GetItemGradeColorText((int)dtInfoAfter.m_gradeType) +
				GameDataManager.GetClass().GetEnumText(dtInfoAfter.m_gradeType);
			}
		}
	}

	private void UpgradeItemCoastInfo()
	{
		_lblPrice.text = string.Empty;
	}

	public void Hide()
	{
		// 다끄자
		gameObject.SetActive(false);

		// Refreshes whichever screen opened the popup before dropping the money subscription.
		if (isBookInven)
			SKillBookInvenController.s_instance.UpdateSKillBooKInven();
		else
			LobbySkillController.GetClass().SkillLearnScrollView();

		//골드
		MainGameManager.GetClass().UpdateMoneyEvent -= MoneyUpdated;
	}

	private void AutoSelectButtonPressed()
	{
		m_autoRegisterBook.Show();
	}

	// 등록 
	public void ClearRegisterItem()
	{
		// Empties the list without recomputing exp or redrawing slots; Show does both right after
		// calling this.
		list_registerBookItem.Clear();
	}


	private void SelectItemSlotUpdate()
	{
		// Every slot is reset to its placeholder first, so removing a book leaves no stale slot
		// behind.
		for (int i = 0; i < _selectItemSlot.Length; i++)
		{
			_selectNone[i].gameObject.SetActive(true);
			_selectItemSlot[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < list_registerBookItem.Count; i++)
		{
			_selectItemSlot[i].gameObject.SetActive(true);
			_selectItemSlot[i].SetItemID(list_registerBookItem[i], the_nine_define.E_CATEGORY_TYPE.CATEGORY_SKILL_BOOK);
			_selectItemSlot[i].SetVisibleSelectMark(false);
			// Tapping a filled slot routes to SelectRegisterBook.
			_selectItemSlot[i].m_funcSelectWithItemSlot = SelectRegisterBook;
		}
	}

	public void RemoveRegisterItem()
	{
		// Drops all sacrifices and recomputes exp and cost, but leaves the selection slots as they
		// were.
		list_registerBookItem.Clear();
		UpdateExpInfo();
	}

	/// <summary>
	/// Appends one sacrifice, then recomputes exp and redraws the slots; OnRegisterBook checks the
	/// cap, duplicates and isFull before calling this.
	/// </summary>
	public void UpdateUI(the_nine_messages_game_skillbook.PbufSkillbook books, bool mark)
	{
		//제물 스킬북을 담는다
		list_registerBookItem.Add(books);

		UpdateExpInfo();
		SelectItemSlotUpdate();
	}

	void SelectRegisterBook(object value)
	{
		// The tapped book is already registered, so OnRegisterBook takes its removal branch; its
		// inventory mark is then cleared by uid.
		CItemSlot revItemSlot = (CItemSlot)value;
		the_nine_messages_game_skillbook.PbufSkillbook skillBook = (the_nine_messages_game_skillbook.PbufSkillbook)revItemSlot.m_itemObject;
		OnRegisterBook(skillBook, false);
		m_bookInvenScrollView.ClearMarkingOneSlot(skillBook.uid);

		SelectItemSlotUpdate();
	}



	/// <summary>
	/// Toggles one book as a sacrifice. Below the cap, a book already registered (matched by uid)
	/// is removed. Otherwise it is added unless isFull, and a book graded above the main book first
	/// needs a Yes in a confirmation popup unless isCheckFinish is true. At the cap only removal
	/// works, and any other request shows a notice. When itemSlot is given, its mark is shown or
	/// hidden to match.
	/// </summary>
	public void OnRegisterBook(the_nine_messages_game_skillbook.PbufSkillbook skillBook, bool isCheckFinish, CItemSlot itemSlot = null)
	{

		DTSkillbookInfo dtInfo = GameDataManager.GetClass().GetDTSkillBookInfo(mainRegisterItem.tid);

		if (list_registerBookItem.Count < GameDataManager.MAX_SACRIFICE_SKILLBOOK_COUNT)
		{
            if (CheckThisItemRegistered(skillBook.uid))
            {
                if (itemSlot != null) 
                {
                    itemSlot.SetVisibleSelectMark(false);
                }

                list_registerBookItem.Remove(skillBook);
                UpdateExpInfo();

                SelectItemSlotUpdate();
            }
            else
            {
                if (!isFull)
                {
                    DTSkillbookInfo dtInfoSkillBook = GameDataManager.GetClass().GetDTSkillBookInfo(skillBook.tid);

                    if (!isCheckFinish)
                    {
                        if (dtInfoSkillBook.m_gradeType > dtInfo.m_gradeType)
                        {
                            YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
                            // The book is added only inside the Yes callback, so the list stays
                            // unchanged until the player confirms.
                            popup.Show((bool b) =>
                            {
                                if (b == true)
                                {
                                    UpdateUI(skillBook, true);

                                    if ( itemSlot != null ) 
                                    {
                                        itemSlot.SetVisibleSelectMark(true);
                                    }
                                }
                            }, GameDataManager.GetClass().GetText(29052), GameDataManager.GetClass().GetText(29071), string.Empty);
                        }
                        else
                        {
                            UpdateUI(skillBook, true);

                            if ( itemSlot != null ) 
	                        {
	                            itemSlot.SetVisibleSelectMark(true);
	                        }
                        }
                    }
                    else
                    {
                        // isCheckFinish skips the grade confirmation.
                        UpdateUI(skillBook, true);

                        if ( itemSlot != null ) 
                        {
                            itemSlot.SetVisibleSelectMark(true);
                        }
                    }
                }
                else
                {
                    OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                    if (popup != null)
                    {
                        popup.Show((bool b) =>
                        {
                        },
                        GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29065), string.Empty);
                    }
                }
            }
        }
		else
		{
			if (CheckThisItemRegistered(skillBook.uid))
			{
				// 체크가 풀림
				list_registerBookItem.Remove(skillBook);
				UpdateExpInfo();

				// At the cap, removal also rebuilds the inventory list.
				m_bookInvenScrollView.ResetData();
                
                SelectItemSlotUpdate();
			}
            else
            {
                OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
                if (popup != null)
                {
                    popup.Show((bool b) =>
                    {
                    },
                    GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29914), string.Empty);
                }
            }
		}
	}

	public bool CheckThisItemRegistered(string book_uid)
	{
		// Matches by uid, so two objects for the same book count as one.
		for (int j = 0; j < list_registerBookItem.Count; ++j)
		{
			if (book_uid == list_registerBookItem[j].uid)
			{
				return true;
			}
		}

		return false;
	}

	private void PressUpgradeButton()
	{
		// An upgrade that fills the exp bar is refused while the skill book inventory is full;
		// other upgrades go ahead.
		if (isFull && PbufAccountInvenExtensions.SkillBookInvenIsFull(MainGameManager.GetClass().NetUserInfoMine.Inven))
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if (popup != null)
			{
				popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29967), string.Empty);
			}
			return;
		}

		// Disabled before sending so that a second tap cannot issue another request.
		_btnLevelup.SetActiveButton(false);

		List<string> listItemUid = new List<string>();
		for (int i = 0; i < list_registerBookItem.Count; ++i)
		{
			listItemUid.Add(list_registerBookItem[i].uid);
		}

		// Sends the sacrifice uids and the main book uid; the reply arrives in
		// RecvUpgradeSkillBook.
		Singleton<IFunNetworkManager>.Instance.ReqUpgradeSkillBook(listItemUid, mainRegisterItem.uid, RecvUpgradeSkillBook);
	}

	private void PlaySkillBookLevelUpSequence()
	{
		KeyListener.GetClass().isPlaySequence = true;
		seq_levelup.Stop();
		// Stops any running playback and leaves CallPopup as the only finish handler before
		// replaying.
		seq_levelup.PlaybackFinished = null;
		seq_levelup.PlaybackFinished = CallPopup;
		seq_levelup.Play();
	}

	/// <summary>
	/// Re-shows the popup for the current book and turns on only the grade effect whose index
	/// equals the book's grade value.
	/// </summary>
	private void SequenceSecondStep()
	{
		DTSkillbookInfo dtInfo = GameDataManager.GetClass().GetDTSkillBookInfo(mainRegisterItem.tid);
		Show(mainRegisterItem);

		for (int i = 0; i < obj_grade_light_effect.Length; ++i)
		{
			if (i == (int)dtInfo.m_gradeType)
				obj_grade_light_effect[i].SetActive(true);
			else
				obj_grade_light_effect[i].SetActive(false);
		}
	}

	private void CallPopup(WellFired.USSequencer usseq)
	{
		// Deactivates the shared parent of the grade light effects, hiding all of them at once.
		obj_grade_light_effect[0].transform.parent.gameObject.SetActive(false);
		QuestManager netQuest = MainGameManager.GetClass().GetQuestManager();

		netQuest.UpgradeSkillBook(mainRegisterItem.tid);
		DTSkillbookInfo dtInfo = GameDataManager.GetClass().GetDTSkillBookInfo(mainRegisterItem.tid);
		// A book at ARA has no further level, so the popup closes.
		if (dtInfo.m_gradeType == the_nine_define.E_ITEM_GRADE.ARA)
		{
			Hide();
		}
	}


	#region 네트워크 인터페이스
	private void RecvUpgradeSkillBook(RequestIFun reqIFun)
	{
		// Without a response object, nothing is applied.
		if (reqIFun.m_objRecv == null)
		{
			return;
		}

		the_nine_messages_game_skill.ResUpgradeSkillBook recvData = reqIFun.m_objRecv as the_nine_messages_game_skill.ResUpgradeSkillBook;
		Fun.FunDebug.Log("Received an echo message: {0}", recvData.result);
		if (recvData.result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_OK)
		{
			// The upgraded book is stored after the removals, so removing the old main uid cannot
			// delete it even if the server kept the same uid.
			the_nine_messages_game.PbufAccountInven invenPbuf = MainGameManager.GetClass().NetUserInfoMine.Inven;
			// 스킬북 삭제 하여주고
			for (int i = 0; i < recvData.change_skillbook_uid.Count; ++i)
			{
				invenPbuf.RemoveSkillBookItem(recvData.change_skillbook_uid[i]);
			}
			// 마스터 스킬북도 없애준다
			invenPbuf.RemoveSkillBookItem(mainRegisterItem.uid);
			// 변경된 스킬북 넣어준다
			invenPbuf.UpdateSkillBookItem(recvData.skillbook);

			//돈이 변경되면 => 팝업 OnFocus에서 돈 UpdateUI를 실행하고 있다, 패킷 받을때 돈 Update
			MainGameManager.GetClass().UpdateMoney(recvData.money);
			LobbySubTopBarController.GetClass().UpdateMoney();

			//스킬이 적용에 성공했다면?
			if (recvData.skill != null)
			{
				// 이전 전투력 저장
				the_nine_messages_game.PbufCharacter selectedChar = MainGameManager.GetClass().GetSelectedCharacter();
				// Combat power is read before and after UpdateSkill, and the popup gets the old
				// value, the absolute difference and the direction. Example: going from 1200 to
				// 1150 gives 50 with isIncrease false.
				int old_cp = (int)selectedChar.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);

				// 스킬 데이터 갱신
				selectedChar.UpdateSkill(recvData.skill);

				// 새로운 전투력
				int new_cp = (int)selectedChar.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);

				// 전투력 차이값
				int compare_cp = Mathf.Abs(new_cp - old_cp);
				bool isIncrease = new_cp >= old_cp;

				// 팝업 출력
				PopupChangeCombatPower popup = SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
				if (popup != null)
				{
					popup.Show(old_cp, compare_cp, isIncrease);
				}

				// 스킬 다시 출력
				LobbySkillController.GetClass().SkillListItemSelect(recvData.skill.tid);
			}
			else
			{
				// With no skill in the reply, the list reselects by the series id stored in
				// UpdateSkillUpgradeInfo.
				LobbySkillController.GetClass().SkillListItemSelect(skillTid);
			}

			// Set before the sequence plays so that CallPopup checks the upgraded book's grade.
			mainRegisterItem = recvData.skillbook;
			PlaySkillBookLevelUpSequence();
		}
		else if (recvData.result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_INVALID_STATE)
		{
		}
	}
	#endregion
	private void Test()
	{
		// Clears every inventory mark and redraws the selection slots; list_registerBookItem
		// itself is left as it is.
		m_bookInvenScrollView.ClearMarkingItemSlot();
		SelectItemSlotUpdate();
	}

	private void MoneyUpdated()
	{
		// Rechecks whether current gold covers the cost.
		UpdateExpInfo();
	}
}
