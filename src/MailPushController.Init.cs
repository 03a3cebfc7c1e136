/*
 * Runs the lobby mailbox panel, which fetches the player's mail from the server, shows it in a
 * scroll view, and claims one attachment or all of them. Init must run before Show, because it
 * looks up the child widgets, wires the buttons and publishes the static instance. A single claim
 * flows from OnAcceptItem through the confirm popup to RequestGetItem, which checks inventory
 * space, drops the mail locally and sends the request. RecvGetMailAttachItem then applies the
 * reward and shows an alarm. Claim-all goes through RequestGetAllItems, and its reply re-fetches
 * the list. The handlers share m_mailList plus the bWaitingServer and bRandomBox flags.
 */
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_mail;
using the_nine_messages_result;
using UnityEngine;
using WellFired;
using E_CATEGORY_TYPE = the_nine_define.E_CATEGORY_TYPE;

public class MailPushController : LobbyUIControllerBase
{
	/// <summary>
	/// Set by Init and cleared in OnDestroy, so GetClass returns null before the panel is
	/// initialised and after it is destroyed.
	/// </summary>
	private static MailPushController s_instance = null;

	public GameObject m_scrollViews;

	public bool isNewMail;

	public USSequencer seq_accept;

	private CButton btn_close;

	private CButton btn_x;

	private CButton btn_acceptAll;

	private UILabel lbl_postCount;

	private UILabel lbl_noMail;

	private UILabel lbl_notiec_msg;

	private AcceptAllItemPopup m_acceptAllItemPopup;

	private AcceptItemPopup m_acceptItemPopup;

	/// <summary>
	/// Objects used as new-mail markers, toggled together by RecvNewMail and ForceVisibleNewMail.
	/// </summary>
	public GameObject[] m_new = new GameObject[2];

	/// <summary>
	/// The mail currently shown. RecvGetMailList replaces it wholesale; RequestGetItem removes
	/// single entries.
	/// </summary>
	private List<PbufMail> m_mailList = new List<PbufMail>();

	private bool bWaitingServer;

	/// <summary>
	/// Remembers whether the pending single claim was a random box, so the reply handler knows to
	/// open the item info popup.
	/// </summary>
	private bool bRandomBox;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE => E_LOBBY_UI_SUB_TYPE.POST_BOX;

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	protected override void OnStart()
	{
		base.OnStart();
	}

	private void OnDestroy()
	{
		s_instance = null;
	}

	/// <summary>
	/// Loads the panel's atlas materials each time it becomes active. OnDisable releases the same
	/// four.
	/// </summary>
	private void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ef_pvp_gold);
	}

	private void OnDisable()
	{
		// Guards against the atlas manager already being gone, for example during teardown.
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AttendEffect);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ef_pvp_gold);
		}
		// Frees assets no longer referenced once the atlases are released.
		Resources.UnloadUnusedAssets();
	}

	public static MailPushController GetClass()
	{
		return s_instance;
	}

	public override void Init()
	{
		s_instance = this;
		// Each lookup assumes the child path exists; if FindChild finds nothing, the GetComponent
		// call on its result throws.
		btn_x = base.transform.FindChild("btnX").GetComponent<CButton>();
		btn_acceptAll = base.transform.FindChild("btnAcceptAll").GetComponent<CButton>();
		m_acceptAllItemPopup = base.transform.FindChild("AcceptAllItem_Popup").GetComponent<AcceptAllItemPopup>();
		m_acceptItemPopup = base.transform.FindChild("AcceptItem_Popup").GetComponent<AcceptItemPopup>();
		lbl_postCount = base.transform.FindChild("Post/lbl_postcount").GetComponent<UILabel>();
		lbl_noMail = base.transform.FindChild("lbl_no_mail").GetComponent<UILabel>();
		lbl_notiec_msg = base.transform.FindChild("lbl_notice_msg").GetComponent<UILabel>();
		btn_x.m_btnFun = Hide;
		btn_acceptAll.m_btnFun = OnAcceptAll;
		if (seq_accept != null)
		{
			// Moves the accept sequence to the scene root, so Hide's SetActive(false) on this
			// panel does not deactivate it.
			seq_accept.transform.SetParent(null);
		}
	}

	public override void Show()
	{
		base.gameObject.SetActive(true);
		// Refreshes the notice text, then asks the server for the list; the panel fills in when
		// RecvGetMailList arrives.
		lbl_notiec_msg.text = GameDataManager.GetClass().GetText(29815);
		InitData();
	}

	public override void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void InitData()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGetMailList(RecvGetMailList);
	}

	public void OnAcceptAll()
	{
		// With an empty list, nothing happens.
		if (m_mailList.Count > 0)
		{
			bool flag = true;
			// flag stays true only if every mail carries a consumable. Example: three consumable
			// mails plus a full consumable inventory show the full-inventory popup; adding one
			// gold mail skips the check and opens the claim-all popup.
			for (int i = 0; i < m_mailList.Count; i++)
			{
				if (m_mailList[i].attach_category != the_nine_define.E_CATEGORY_TYPE.CONSUMEITEM)
				{
					flag = false;
					break;
				}
			}
			if (flag && MainGameManager.GetClass().NetUserInfoMine.Inven.isConsumItemFull())
			{
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if (popup != null)
				{
					popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29850));
				}
			}
			else
			{
				SoundFXManager.GetClass().PlayFx(55112);
				m_acceptAllItemPopup.gameObject.SetActive(true);
				// The claim-all popup gets the list and RequestGetAllItems as its callback. The
				// network request is sent only when that callback runs.
				m_acceptAllItemPopup.Init(m_mailList, RequestGetAllItems);
			}
		}
	}

	private void RequestGetAllItems()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGetAllMailAttachItems(RecvGetAllMailAttachItems);
	}

	public void OnAcceptItem(PbufMail mail)
	{
		// bWaitingServer blocks a second claim while one is in flight. It is cleared by
		// CheckFullInven when the inventory is full, or by RecvGetMailAttachItem on any reply.
		if (!bWaitingServer)
		{
			// Stop before Play restarts the sequence from the beginning, even if it is still
			// playing from an earlier claim.
			seq_accept.Stop();
			seq_accept.Play();
			SoundFXManager.GetClass().PlayFx(55112);
			bRandomBox = (mail.attach_category == the_nine_define.E_CATEGORY_TYPE.RANDOM_BOX);
			m_acceptItemPopup.gameObject.SetActive(true);
			m_acceptItemPopup.Init(mail, RequestGetItem);
		}
	}

	/// <summary>
	/// Called back by the single-claim popup. The flag is set before the inventory check, and
	/// CheckFullInven clears it again if it blocks the claim.
	/// </summary>
	private void RequestGetItem(string mail_uId, E_CATEGORY_TYPE itemType, PbufMail mail)
	{
		bWaitingServer = true;
		bool flag = CheckFullInven(itemType);
		// Gold and bless rewards are never blocked by inventory space. CheckFullInven already
		// returns false for them, since they fall to its default case.
		if (itemType == E_CATEGORY_TYPE.GOLD || itemType == E_CATEGORY_TYPE.BLESS)
		{
			flag = false;
		}
		if (!flag)
		{
			// The mail is removed and the list redrawn before the request goes out, so it is gone
			// from view while the reply is pending. The reply handler does not add it back.
			m_mailList.Remove(mail);
			ArrangeMailList();
			Singleton<IFunNetworkManager>.Instance.RequestGetMailAttachItem(mail_uId, RecvGetMailAttachItem);
		}
	}

	/// <summary>
	/// Returns true, shows a category-specific OK popup and clears bWaitingServer when the matching
	/// inventory is full. Categories outside equip, jewel, consumable and skill book return false
	/// at once.
	/// </summary>
	private bool CheckFullInven(E_CATEGORY_TYPE itemType)
	{
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		bool result = false;
		switch (itemType)
		{
		case E_CATEGORY_TYPE.EQUIP:
		{
			if (inven.EquipInvenIsFull())
			{
				result = true;
				OKPopup popup;
				if ((popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>()) != null)
				{
					popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29847));
				}
			}
			break;
		}
		case E_CATEGORY_TYPE.JEWEL:
		{
			if (inven.JewelInvenIsFull())
			{
				result = true;
				OKPopup popup;
				if ((popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>()) != null)
				{
					popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29848));
				}
			}
			break;
		}
		case E_CATEGORY_TYPE.CONSUMEITEM:
		{
			if (inven.isConsumItemFull())
			{
				result = true;
				OKPopup popup;
				if ((popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>()) != null)
				{
					popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29850));
				}
			}
			break;
		}
		case E_CATEGORY_TYPE.SKILLBOOK:
		{
			if (inven.SkillBookInvenIsFull())
			{
				result = true;
				OKPopup popup;
				if ((popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>()) != null)
				{
					popup.Show(null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29849));
				}
			}
			break;
		}
		default:
			return result;
		}
		if (result)
		{
			bWaitingServer = false;
		}
		return result;
	}

	/// <summary>
	/// A null reply or a non-success result leaves the current list and display unchanged.
	/// </summary>
	private void RecvGetMailList(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResGetMailList resGetMailList = reqIFun.m_objRecv as ResGetMailList;
			if (resGetMailList.result == E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
			{
				List<PbufMail> list = new List<PbufMail>();
				// Null entries are dropped, so ArrangeMailList and the scroll view only see real
				// mails.
				for (int i = 0; i < resGetMailList.mail_list.Count; i++)
				{
					if (resGetMailList.mail_list[i] != null)
					{
						list.Add(resGetMailList.mail_list[i]);
					}
				}
				m_mailList = list;
				ArrangeMailList();
			}
		}
	}

	/// <summary>
	/// Redraws the panel from m_mailList. Both branches run after every list change.
	/// </summary>
	private void ArrangeMailList()
	{
		if (m_mailList.Count > 0)
		{
			bool isActiveButton = false;
			for (int i = 0; i < m_mailList.Count; i++)
			{
				// Claim-all is enabled only when at least one mail carries a consumable, bless or
				// gold attachment. These are the kinds RecvGetAllMailAttachItems applies.
				if (m_mailList[i].attach_category == E_CATEGORY_TYPE.CONSUMEITEM || m_mailList[i].attach_category == E_CATEGORY_TYPE.BLESS || m_mailList[i].attach_category == E_CATEGORY_TYPE.GOLD)
				{
					isActiveButton = true;
					break;
				}
			}
			btn_acceptAll.SetActiveButton(isActiveButton);
			lbl_noMail.gameObject.SetActive(false);
			m_scrollViews.GetComponent<MailMoneyScrollView>().ResetData(m_mailList);
		}
		else
		{
			btn_acceptAll.SetActiveButton(false);
			lbl_noMail.gameObject.SetActive(true);
			m_scrollViews.GetComponent<MailMoneyScrollView>().DelAllItem();
			lbl_noMail.text = GameDataManager.GetClass().GetText(29063);
			// An empty mailbox also clears the global new-mail indicator.
			MainGameManager.GetClass().ShowNewMail(false);
		}
		lbl_postCount.text = m_mailList.Count + "/";
	}

	/// <summary>
	/// Builds the reward alarm text for one item. The name is wrapped in its grade colour tag and
	/// closed with the NGUI "[-]" tag, followed by "x", the count and a static suffix. Example:
	/// count 5 gives the coloured name, then "x5", then the suffix. Skills get no count. An unknown
	/// category or a missing table row yields an empty string.
	/// </summary>
	public string AlarmQuestReward(E_CATEGORY_TYPE itemType, int tId, int count = 1)
	{
		string result = string.Empty;
		switch (itemType)
		{
		case E_CATEGORY_TYPE.SKILL:
		{
			DTSkillInfo dTSkillInfo = GameDataManager.GetClass().GetDTSkillInfo(tId);
			if (dTSkillInfo != null)
			{
				result = dTSkillInfo.GetName() + GameDataManager.GetClass().GetStaticText(30000713);
			}
			break;
		}
		case E_CATEGORY_TYPE.EQUIP:
		{
			DTEquipItemInfo dTEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(tId);
			if (dTEquipItemInfo != null)
			{
				string itemGradeColorText = UtilityEx.GetItemGradeColorText((int)dTEquipItemInfo.m_grade);
				string arg = itemGradeColorText + dTEquipItemInfo.GetItemName() + "[-]";
				result = string.Format("{0}x{1}{2}", arg, count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		case E_CATEGORY_TYPE.CONSUMEITEM:
		{
			DTConsumeItemInfo dTConsumeItemInfo = GameDataManager.GetClass().GetDTConsumeItemInfo(tId);
			if (dTConsumeItemInfo != null)
			{
				string itemGradeColorText2 = UtilityEx.GetItemGradeColorText((int)dTConsumeItemInfo.m_grade);
				string arg2 = itemGradeColorText2 + dTConsumeItemInfo.GetItemName() + "[-]";
				result = string.Format("{0}x{1}{2}", arg2, count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		case E_CATEGORY_TYPE.SKILLBOOK:
		{
			DTSkillbookInfo dTSkillBookInfo = GameDataManager.GetClass().GetDTSkillBookInfo(tId);
			if (dTSkillBookInfo != null)
			{
				string itemGradeColorText3 = UtilityEx.GetItemGradeColorText((int)dTSkillBookInfo.m_gradeType);
				string arg3 = itemGradeColorText3 + dTSkillBookInfo.GetItemName() + "[-]";
				result = string.Format("{0}x{1}{2}", arg3, count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		case E_CATEGORY_TYPE.JEWEL:
		{
			DTJewelInfo dTJewelInfo = GameDataManager.GetClass().GetDTJewelInfo(tId);
			if (dTJewelInfo != null)
			{
				string itemGradeColorText4 = UtilityEx.GetItemGradeColorText((int)dTJewelInfo.m_jewelGrade);
				string arg4 = itemGradeColorText4 + dTJewelInfo.GetItemName() + "[-]";
				result = string.Format("{0}x{1}{2}", arg4, count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		case E_CATEGORY_TYPE.BLESS:
		{
			DTTicketInfo dTTicketInfo = GameDataManager.GetClass().GetDTTicketInfo(tId);
			if (dTTicketInfo != null)
			{
				result = string.Format("{0}x{1}{2}", dTTicketInfo.GetName(), count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		case E_CATEGORY_TYPE.GOLD:
		{
			DTMoneyInfo dTMoneyInfo = GameDataManager.GetClass().GetDTMoneyInfo(tId);
			if (dTMoneyInfo != null)
			{
				result = string.Format("{0}x{1}{2}", dTMoneyInfo.GetName(), count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		case E_CATEGORY_TYPE.RANDOM_BOX:
		{
			DTRandomItemInfo dTRandomItemInfo = GameDataManager.GetClass().GetDTRandomItemInfo(tId);
			if (dTRandomItemInfo != null)
			{
				result = string.Format("{0}x{1}{2}", dTRandomItemInfo.GetItemName(), count, GameDataManager.GetClass().GetStaticText(30000714));
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// The wait flag is cleared first, so a failed or empty reply still unblocks further claims.
	/// </summary>
	private void RecvGetMailAttachItem(RequestIFun reqIFun)
	{
		bWaitingServer = false;
		if (reqIFun.m_objRecv != null)
		{
			ResGetMailAttachItem resGetMailAttachItem = reqIFun.m_objRecv as ResGetMailAttachItem;
			if (resGetMailAttachItem.result == E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
			{
				bWaitingServer = false;
				E_CATEGORY_TYPE eCATEGORY_TYPE = default(E_CATEGORY_TYPE);
				int num = 0;
				int count = 0;
				PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
				// The reply fields are checked in order, and each later non-null field overwrites
				// the category and tid. Money only updates the wallet. Ticket sets the category
				// but leaves num as it was.
				if (resGetMailAttachItem.consume_item != null)
				{
					eCATEGORY_TYPE = E_CATEGORY_TYPE.CONSUMEITEM;
					num = resGetMailAttachItem.consume_item.tid;
					// The alarm count is the difference between the reply's num and what the
					// inventory holds before acquisition. Example: reply num 8 with 3 held gives
					// 5.
					count = resGetMailAttachItem.consume_item.num - inven.GetConsumeItemCount(num);
					inven.AcquireConsumeItem(resGetMailAttachItem.consume_item);
				}
				if (resGetMailAttachItem.equip_item != null)
				{
					eCATEGORY_TYPE = E_CATEGORY_TYPE.EQUIP;
					num = resGetMailAttachItem.equip_item.tid;
					count = 1;
					inven.AcquireEquipItem(resGetMailAttachItem.equip_item, updateNeed: true);
				}
				if (resGetMailAttachItem.jewel_item != null)
				{
					eCATEGORY_TYPE = E_CATEGORY_TYPE.JEWEL;
					num = resGetMailAttachItem.jewel_item.tid;
					count = 1;
					inven.AcquireJewelItem(resGetMailAttachItem.jewel_item, updateNeed: true);
				}
				if (resGetMailAttachItem.money != null)
				{
					MainGameManager.GetClass().UpdateMoney(resGetMailAttachItem.money);
				}
				if (resGetMailAttachItem.skillbook != null)
				{
					eCATEGORY_TYPE = E_CATEGORY_TYPE.SKILLBOOK;
					num = resGetMailAttachItem.skillbook.tid;
					count = 1;
					inven.AcquireSkillBookItem(resGetMailAttachItem.skillbook);
				}
				if (resGetMailAttachItem.ticket != null)
				{
					eCATEGORY_TYPE = E_CATEGORY_TYPE.BLESS;
					MainGameManager.GetClass().UpdateTicket(resGetMailAttachItem.ticket);
				}
				LobbySubTopBarController.GetClass().UpdateMoney();
				// For random boxes, shows the item info popup with the final category and tid.
				if (bRandomBox)
				{
					SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(num, eCATEGORY_TYPE);
				}
				// No alarm appears unless some branch set both a category and a tid. A ticket-only
				// reply leaves num at 0, so it shows none.
				if (eCATEGORY_TYPE != 0 && num != 0)
				{
					AlarmPopup popup;
					if ((popup = SystemCommonPopupManager.Instance.GetPopup<AlarmPopup>()) != null)
					{
						popup.Show(AlarmQuestReward(eCATEGORY_TYPE, num, count));
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies every money and ticket update and the consumable list, refreshes the top bar, then
	/// re-requests the mail list. The panel is redrawn only when that second reply arrives.
	/// </summary>
	private void RecvGetAllMailAttachItems(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResGetAllMailAttachItems resGetAllMailAttachItems = reqIFun.m_objRecv as ResGetAllMailAttachItems;
			if (resGetAllMailAttachItems.result == E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
			{
				if (resGetAllMailAttachItems.money != null)
				{
					for (int i = 0; i < resGetAllMailAttachItems.money.Count; i++)
					{
						MainGameManager.GetClass().UpdateMoney(resGetAllMailAttachItems.money[i]);
					}
				}
				if (resGetAllMailAttachItems.ticket != null)
				{
					for (int j = 0; j < resGetAllMailAttachItems.ticket.Count; j++)
					{
						MainGameManager.GetClass().UpdateTicket(resGetAllMailAttachItems.ticket[j]);
					}
				}
				if (resGetAllMailAttachItems.consume_item != null)
				{
					MainGameManager.GetClass().NetUserInfoMine.Inven.AcquireConsumeItemList(resGetAllMailAttachItems.consume_item);
				}
				LobbySubTopBarController.GetClass().UpdateMoney();
				Singleton<IFunNetworkManager>.Instance.RequestGetMailList(RecvGetMailList);
			}
		}
	}

	/// <summary>
	/// Sets isNewMail from the server reply and shows or hides every assigned marker to match. Null
	/// slots are skipped.
	/// </summary>
	private void RecvNewMail(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv != null)
		{
			ResIsNewMail resIsNewMail = reqIFun.m_objRecv as ResIsNewMail;
			isNewMail = resIsNewMail.is_new_mail;
			for (int i = 0; i < m_new.Length; i++)
			{
				if (!(m_new[i] == null))
				{
					m_new[i].SetActive(isNewMail);
				}
			}
		}
	}

	/// <summary>
	/// Unlike RecvNewMail, this has no null check, so every slot of m_new must be assigned.
	/// </summary>
	public void ForceVisibleNewMail(bool b)
	{
		for (int i = 0; i < m_new.Length; i++)
		{
			m_new[i].SetActive(b);
		}
	}
}
