/*
 * Confirmation popup that equips a set of items in one go. Show displays the combat power before
 * and after, and the difference between them. The equip button sends one equip request per item
 * uid. Each successful response updates the local inventory and character, increments indexNum and
 * calls OnBtnEquip again, so the requests go out one after another. Once the index reaches the end
 * of the list, OnBtnEquip shows the combat power change popup, refreshes quest values, the
 * character view and the lobby, and hides.
 */
using System.Collections.Generic;
using the_nine_messages_game_item;
using UnityEngine;

public class AutoEquipConfirm : MonoBehaviour
{
	private CButton btnCancel;

	private CButton btnEquip;

	private UILabel lbl_beforeCombatPower;

	private UILabel lbl_afterCombatPower;

	private UILabel lbl_gapCombatPower;

	private UILabel lbl_noticeMsg;

	private PbufEquipItem eEquipItem;

	/// <summary>
	/// Index of the next item uid to request. Hide also uses it to tell whether any equip
	/// succeeded.
	/// </summary>
	private int indexNum;

	private int character_beforeCombatPower;

	private int character_afterCombatPower;

	private List<string> listEquipItemUid = new List<string>();

	private void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas, false);
		KeyListener.GetClass().AddPopupObj(base.gameObject);
	}

	private void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas);
		}
		KeyListener.GetClass().RemovePopup(base.gameObject);
	}

	public void Init()
	{
		btnCancel = base.transform.FindChild("btn_cancel").GetComponent<CButton>();
		btnCancel.m_btnFun = Hide;
		btnEquip = base.transform.FindChild("btn_equip").GetComponent<CButton>();
		btnEquip.m_btnFun = OnBtnEquip;
		lbl_noticeMsg = base.transform.FindChild("lbl_noticeMsg").GetComponent<UILabel>();
		lbl_beforeCombatPower = base.transform.FindChild("lbl_title_value0").GetComponent<UILabel>();
		lbl_afterCombatPower = base.transform.FindChild("lbl_title_value1").GetComponent<UILabel>();
		lbl_gapCombatPower = base.transform.FindChild("lbl_title_value2").GetComponent<UILabel>();
	}

	private void OnBtnEquip()
	{
		// The button is disabled while a request is outstanding, so another click does not resend
		// the same uid.
		if (listEquipItemUid.Count != 0 && indexNum < listEquipItemUid.Count)
		{
			btnEquip.SetActiveButton(false);
			Singleton<IFunNetworkManager>.Instance.RequestEquipItem(listEquipItemUid[indexNum], RecvEquipItem);
			return;
		}
		btnEquip.SetActiveButton(true);
		// Example: a before value of 1,000 and an after value of 1,250 give gap 250 with
		// show_increase true. An after value of 900 gives gap 100 with show_increase false.
		int gap = Mathf.Abs(character_afterCombatPower - character_beforeCombatPower);
		bool show_increase = character_afterCombatPower >= character_beforeCombatPower;
		PopupChangeCombatPower popup = SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
		if (popup != null)
		{
			popup.Show(character_beforeCombatPower, gap, show_increase);
		}
		MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();
		InvenBaseController.GetClass().m_charView.RunEquipItemsForNormal();
		if (null != LobbySceneManager.GetClass())
		{
			LobbySceneManager.GetClass().InitData();
		}
		Hide();
	}

	public void Show(uint beforeCombatPower, uint afterCombatPower, List<string> list_equipUid)
	{
		character_beforeCombatPower = (int)beforeCombatPower;
		character_afterCombatPower = (int)afterCombatPower;
		// Example: going from 1,000 to 1,250 gives nGap 250 and a green "(+250)". A gap of zero or
		// less takes the red branch, which adds no plus sign.
		int nGap = character_afterCombatPower - character_beforeCombatPower;
		base.gameObject.SetActive(true);
		indexNum = 0;
		listEquipItemUid = list_equipUid;
		lbl_beforeCombatPower.text = $"{UtilityEx.SetCountComma(beforeCombatPower)}";
		lbl_afterCombatPower.text = $"{UtilityEx.SetCountComma(afterCombatPower)}";
		if (nGap > 0)
		{
			lbl_gapCombatPower.text = $"[47FF7B](+{UtilityEx.SetCountComma(nGap)})";
		}
		else
		{
			lbl_gapCombatPower.text = $"[FF0000]({UtilityEx.SetCountComma(nGap)})";
		}
		lbl_noticeMsg.text = GameDataManager.GetClass().GetText(29332);
	}

	private void Hide()
	{
		base.gameObject.SetActive(false);
		// indexNum is non-zero only after at least one equip response succeeded, so the inventory
		// is refreshed only when something changed.
		if (indexNum != 0)
		{
			InvenBaseController.GetClass().Refresh();
		}
	}

	private void RecvEquipItem(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		ResEquipItem resEquipItem = reqIFun.m_objRecv as ResEquipItem;
		// A non-zero result ends the chain here: indexNum is not advanced and OnBtnEquip is not
		// called again.
		if (resEquipItem.result == 0)
		{
			the_nine_messages_game.PbufCharacter selectedCharacter = MainGameManager.GetClass().GetSelectedCharacter();
			the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			for (int i = 0; i < resEquipItem.equip_item.Count; i++)
			{
				inven.UpdateEquip(resEquipItem.equip_item[i]);
				DTEquipItemInfo dTEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(resEquipItem.equip_item[i].tid);
				// Each returned item either fills its equip slot on the selected character with
				// its uid or, when it is no longer equipped, clears that slot with an empty
				// string.
				if (resEquipItem.equip_item[i].isEquipItem())
				{
					selectedCharacter.SetEquipItem(dTEquipItemInfo.m_equipType, resEquipItem.equip_item[i].uid);
				}
				else
				{
					selectedCharacter.SetEquipItem(dTEquipItemInfo.m_equipType, string.Empty);
				}
			}
			if (indexNum > listEquipItemUid.Count)
			{
				return;
			}
			// Advancing the index and calling OnBtnEquip again sends the next uid, or finishes
			// once the index reaches the list count.
			indexNum++;
			OnBtnEquip();
		}
	}
}
