/*
 * Drives a popup that opens a town treasure box: InitData configures it from the box entry and its
 * table data, and the open or use-key buttons ask the server to open the box. On an ACK reply the
 * callback starts the opening motion, refreshes key money, stores the reward, replaces the town's
 * box list and sets m_bEndProc. Update then steps the displayed box from OPEN_0 to OPEN_1. When
 * that finishes, it plays the end tween and schedules Exit, which opens the reward result popup.
 * m_bEndProc locks every button once an open has succeeded, and m_bComplete marks the end of the
 * animation sequence.
 */
using UnityEngine;
using the_nine_define;

public class TreasureBoxGetPopup : MonoBehaviour 
{
	public GameObject m_panelBase;
	public GameObject m_panelFree;
	public GameObject m_panelKey;

	public CButton m_btnOpen;
	public CButton m_btnCancel;
	public CButton m_btnUseKey;
	public CButton m_btnBuyKey;

	/// <summary>
	/// Table row for the current box, set by InitData. Its nGrade indexes m_boxs and its nNeedKey
	/// sets how many keys the box needs.
	/// </summary>
	DTTreasureBoxInfo m_dtTreasureBoxInfo = null;
	the_nine_messages_game_town.MapTreasureBoxEntry m_entryInfo = null;
	/// <summary>
	/// Reward from the server reply, handed to the result popup by Exit.
	/// </summary>
	the_nine_messages_game.PbufStageReward m_rewardInfo = null;
	
	/// <summary>
	/// One preview model per grade. nGrade must be a valid index here, and only the matching entry
	/// is shown at a time.
	/// </summary>
	public TreasureBox[] m_boxs;

	public UILabel m_labelNowKeyCount;
	public UILabel m_labelNeedKeyCount;

	public UILabel m_labelInfoForKey;
	public UILabel m_labelInfoForNeedKey;

	public TweenScale m_tweenScaleForEndFx;

	/// <summary>
	/// Set after a successful open reply. It blocks all buttons and makes Update run the opening
	/// animation.
	/// </summary>
	bool m_bEndProc = false;
	/// <summary>
	/// Set when the final animation finishes. It stops Update and makes Exit show the result popup.
	/// </summary>
	bool m_bComplete = false;

	#region mono
	// Use this for initialization
	void Start () 
	{
		// Cancel goes through Hide, so it is ignored once the box has been opened.
		m_btnOpen.m_btnFun = OnBtnOpen;
		m_btnCancel.m_btnFun = Hide;
		m_btnUseKey.m_btnFun = OnBtnUseKey;
		m_btnBuyKey.m_btnFun = OnBtnBuyKey;
	}

	void OnDestroy() 
	{
		m_panelBase = null;
		m_panelFree = null;
		m_panelKey = null;

		m_btnOpen = null;
		m_btnCancel = null;
		m_btnUseKey = null;
		m_btnBuyKey = null;

		m_dtTreasureBoxInfo = null;
		m_entryInfo = null;
		m_rewardInfo = null;

		for( int i = 0; i < m_boxs.Length ; i++)
		{
			m_boxs[i] = null;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if( m_bComplete == true)
			return;

		// 종료 처리 중이면
		if( m_bEndProc == true)
		{
			// Opening has two stages: when the OPEN_0 clip stops playing, the box switches to
			// OPEN_1, and completion is judged by OPEN_1's play rate reaching 1.
			if( m_boxs[m_dtTreasureBoxInfo.nGrade].m_nowMotionType == E_TRASURE_BOX_MOTION_TYPE.OPEN_0)
			{				
				// 애니메이션 재생 끝났으면
				if( m_boxs[m_dtTreasureBoxInfo.nGrade].m_aniCtrl.CheckNowAniPlaying() == false)
				{
					m_boxs[m_dtTreasureBoxInfo.nGrade].SetMotionType(E_TRASURE_BOX_MOTION_TYPE.OPEN_1);
				}
			}
			else if( m_boxs[m_dtTreasureBoxInfo.nGrade].m_nowMotionType == E_TRASURE_BOX_MOTION_TYPE.OPEN_1)
			{				
				// 애니메이션 재생 끝났으면
				if( m_boxs[m_dtTreasureBoxInfo.nGrade].m_aniCtrl.GetNowAniPlayRate() >= 1)
				{
					// Set first so later frames return at the top of Update, which means the end
					// effect and Invoke are issued once. It also lets Exit show the result.
					m_bComplete = true;
					
					m_tweenScaleForEndFx.gameObject.SetActive(true);
					m_tweenScaleForEndFx.ResetToBeginning();
					m_tweenScaleForEndFx.Play(true);
					
					for( int i = 0; i < m_boxs.Length ; i++)
					{
						if( m_boxs[i] != null)
						{
							m_boxs[i].DeleteFx();
							m_boxs[i].gameObject.SetActive(false);
						}
					}

					// Exit runs 0.49 seconds after the tween starts, by which time m_bComplete is
					// true, so the reward popup opens.
					Invoke("Exit", 0.49f);		
				}
			}
		}
	}
	#endregion

	#region Init
	// 데이터 초기화
	public void InitData(the_nine_messages_game_town.MapTreasureBoxEntry entry)
	{
		// Resets the view and both flags so the popup can be reused for another box.
		m_tweenScaleForEndFx.gameObject.SetActive(false);

		m_panelBase.SetActive(true);
		m_panelFree.SetActive(false);
		m_panelKey.SetActive(false);

		int nMyKeyCount = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.KEY);	// 키를 보여주고
		LobbySceneManager.GetClass().m_char.RunTargetMove(null, string.Empty, 2.0f);
		m_bComplete = false;
		m_bEndProc = false;
		m_entryInfo = entry;

		DTTreasureBoxInfo dtInfo = GameDataManager.GetClass().GetDTTreasureBoxInfo( entry.box_tid);
		m_dtTreasureBoxInfo = dtInfo;

		// With no table row for box_tid, the method returns before any box-type panel or box model
		// is set up.
		if( m_dtTreasureBoxInfo == null)
		{
			return;
		}

		// 일반 상자면
		if( m_dtTreasureBoxInfo.m_boxType == E_BOX_TYPE.COMMON)
		{
			//무료 오픈 및 상자 설명
			m_panelFree.gameObject.SetActive(true);
		}
		// 특수 상자면
		else if( m_dtTreasureBoxInfo.m_boxType == E_BOX_TYPE.KEY)
		{
			m_panelKey.gameObject.SetActive(true);

			// 필요한 열쇠 개수
			m_labelNeedKeyCount.text = "x " + UtilityEx.SetCountComma(m_dtTreasureBoxInfo.nNeedKey);
			
			// 키 부족하면
			if( nMyKeyCount < m_dtTreasureBoxInfo.nNeedKey)
			{
				m_btnUseKey.gameObject.SetActive(false);
				m_btnBuyKey.gameObject.SetActive(true);

				m_labelInfoForKey.gameObject.SetActive(false);
				m_labelInfoForNeedKey.gameObject.SetActive(true);

				// 현재 보유중인 열쇠 개수
				m_labelNowKeyCount.text = string.Format( "{0}{1}{2}",
				                                         "[FF0000]",
				                                         "x ",
				                                         UtilityEx.SetCountComma(nMyKeyCount));
			}
			else
			{
				m_btnUseKey.gameObject.SetActive(true);
				m_btnBuyKey.gameObject.SetActive(false);

				m_labelInfoForKey.gameObject.SetActive(true);
				m_labelInfoForNeedKey.gameObject.SetActive(false);

				// 현재 보유중인 열쇠 개수
				m_labelNowKeyCount.text = string.Format( "{0}{1}{2}",
				                                         "[76F765]",
				                                         "x ",
				                                         UtilityEx.SetCountComma(nMyKeyCount));
			}
		}

		// Every model is hidden and has its effects cleared, then only the one matching this box's
		// grade is shown.
		for( int i = 0; i < m_boxs.Length ; i++)
		{
			if( m_boxs[i] != null)
			{
				m_boxs[i].DeleteFx();
				m_boxs[i].gameObject.SetActive(false);
			}
		}

		// 박스 설정
		m_boxs[dtInfo.nGrade].gameObject.SetActive(true);
		m_boxs[dtInfo.nGrade].SetMotionType(E_TRASURE_BOX_MOTION_TYPE.IDLE);
	}

	#endregion

	#region btn click
	void OnBtnOpen()
	{
		// After a successful open every button handler returns here, so the box cannot be opened
		// twice.
		if( m_bEndProc == true)
			return;

		the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;

		bool bJewelInvenIsFull = inven.JewelInvenIsFull();
		
		bool bInvenIsFull = inven.EquipInvenIsFull();

		// 장신구이고, 장비가 꽉 찼으면 
		if( bJewelInvenIsFull == true)
		{
			// 보상 목록 창 종료
			this.gameObject.SetActive(false);
			
			OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			
			if( okPopup != null)
			{
				okPopup.Show( null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29812), string.Empty);
			}
		}
		else if( bInvenIsFull == true)
		{
			// 보상 목록 창 종료
			this.gameObject.SetActive(false);
			
			OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			
			if( okPopup != null)
			{
				okPopup.Show( null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29811), string.Empty);
			}
		}
		else
		{
			// The server reply arrives in OnOpenTreasureBoxWithProtobuf, and nothing changes
			// locally until then.
			Singleton<IFunNetworkManager>.Instance.SendOpenTreasureBox(MainGameManager.GetClass().m_townInfo.town_tid, m_entryInfo.key, m_entryInfo.box_tid, OnOpenTreasureBoxWithProtobuf);
		}
	}

	/* --------------------------------------------------
	* @brief   View Open 
	* @date    2014.12.17
	* @version  
	* @remark 
	* -------------------------------------------------- */
	void OnEnable()
	{
		// Atlases loaded on every enable are released in OnDisable. The popup stays registered
		// with KeyListener for as long as it is active.
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillLearnEffectAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect, false);
		
		KeyListener.GetClass().AddPopupObj(this.gameObject);
	}
	void OnDisable()
	{
		// Instance is checked before each unload, so disabling still proceeds when the atlas
		// manager is gone.
		if( UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
		
		if( UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GoodsIconAtlas);
		
		if( UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillLearnEffectAtlas);
		
		if( UIAtlasManager.Instance != null)
		UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect);
		
		KeyListener.GetClass().RemovePopup(this.gameObject);
	}

	void Hide()
	{
		if( m_bEndProc == true)
			return;

		// Before an open, m_bComplete is false, so Exit only closes the popup.
		Exit();
	}

	void OnBtnUseKey()
	{
		if( m_bEndProc == true)
			return;

		the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;

	// Same checks as OnBtnOpen, but each case shows its own message text.
	bool bJewelInvenIsFull = inven.JewelInvenIsFull();

	bool bInvenIsFull = inven.EquipInvenIsFull();

	// 장신구이고, 장비가 꽉 찼으면 
		if( bJewelInvenIsFull == true)
	{
		// 보상 목록 창 종료
		this.gameObject.SetActive(false);

		OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		
		if( okPopup != null)
		{
			okPopup.Show( null, GameDataManager.GetClass().GetText(29004),GameDataManager.GetClass().GetText(29848), string.Empty);
		}
	}
		else if( bInvenIsFull == true)
	{
		// 보상 목록 창 종료
		this.gameObject.SetActive(false);
		
		OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		
		if( okPopup != null)
			{
			okPopup.Show( null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29847), string.Empty);
			}
	}
		else
	{
	
		Singleton<IFunNetworkManager>.Instance.SendOpenTreasureBox(MainGameManager.GetClass().m_townInfo.town_tid, m_entryInfo.key, m_entryInfo.box_tid,OnOpenTreasureBoxWithProtobuf);
	}

		
	}
	void OnBtnBuyKey()
	{
		if( m_bEndProc == true)
			return;
		
		// Deactivating runs OnDisable and releases the atlases. CompleteBuyKey reactivates the
		// popup, which reloads them through OnEnable.
		this.gameObject.SetActive(false);
		
		SystemCommonPopupManager.Instance.ShowItemBuyPopup( E_SHOP_TAB.KEY, CompleteBuyKey);
	}

	void CompleteBuyKey(bool bBuyItem)
	{
		this.gameObject.SetActive(true);
		
		if( bBuyItem == true)
		{
			// Re-reads the key count after the purchase and repeats the key comparison from
			// InitData, so the buttons follow the new count.
			int nMyKeyCount = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.KEY);
			
			// 현재 보유중인 열쇠 개수
			m_labelNowKeyCount.text = "x " + UtilityEx.SetCountComma(nMyKeyCount);

			// 키가 없으면
			if( nMyKeyCount < m_dtTreasureBoxInfo.nNeedKey)
			{
				m_btnUseKey.gameObject.SetActive(false);
				m_btnBuyKey.gameObject.SetActive(true);
				
				m_labelInfoForKey.gameObject.SetActive(false);
				m_labelInfoForNeedKey.gameObject.SetActive(true);
				
				// 현재 보유중인 열쇠 개수
				m_labelNowKeyCount.text = string.Format( "{0}{1}{2}",
				                                        "[FF0000]",
				                                        "x ",
				                                        UtilityEx.SetCountComma(nMyKeyCount));
			}
			else
			{
				m_btnUseKey.gameObject.SetActive(true);
				m_btnBuyKey.gameObject.SetActive(false);
				
				m_labelInfoForKey.gameObject.SetActive(true);
				m_labelInfoForNeedKey.gameObject.SetActive(false);
				
				// 현재 보유중인 열쇠 개수
				m_labelNowKeyCount.text = string.Format( "{0}{1}{2}",
				                                        "[76F765]",
				                                        "x ",
				                                        UtilityEx.SetCountComma(nMyKeyCount));
			}
		}
		else
		{
			// 박스 설정
			m_boxs[m_dtTreasureBoxInfo.nGrade].gameObject.SetActive(true);
			// When nothing was bought, the box model for this grade is shown again in its idle
			// motion.
			m_boxs[m_dtTreasureBoxInfo.nGrade].SetMotionType(E_TRASURE_BOX_MOTION_TYPE.IDLE);
		}
	}

	// 상자를 오픈 하였다.
	void OnOpenTreasureBoxWithProtobuf(RequestIFun reqIFun)
	{
		// Without a received object the reply is dropped and m_bEndProc stays false, so the
		// buttons remain usable.
		if( reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game_town.ResOpenTreasureBox res = reqIFun.m_objRecv
			as the_nine_messages_game_town.ResOpenTreasureBox;

		Fun.FunDebug.Log("Received an echo message: {0}", res.result);
		
		// ACK
		if (res.result == the_nine_messages_result.E_PROTO_RESULT.ACK)
		{
			// Only an ACK proceeds; any other result leaves the popup as it was. The selected box
			// in the town, if any, starts opening alongside the popup's model.
			if( TreasureBoxManager.GetClass().m_nowSelectTreasureBox != null)
			{
				TreasureBoxManager.GetClass().m_nowSelectTreasureBox.SetMotionType(E_TRASURE_BOX_MOTION_TYPE.OPEN_0);
			}
			
			m_boxs[m_dtTreasureBoxInfo.nGrade].SetMotionType(E_TRASURE_BOX_MOTION_TYPE.OPEN_0);

			// Key money is updated only when the reply carries money of type KEY.
			if( res.money != null && res.money.type == E_MONEY_TYPE.KEY)
			{
				// 열쇠 정보 갱신
				MainGameManager.GetClass().UpdateMoney(res.money);
			}

			m_rewardInfo = res.reward;

			// sync.. money info is null
			if (m_rewardInfo.money == null)
			{
				// Ensures the reward handed to the result popup has a money entry, marked with
				// type START.
				m_rewardInfo.money = new the_nine_messages_game_account.PbufMoney();
				m_rewardInfo.money.type = E_MONEY_TYPE.START;
			}

			// 폼스 초기화
			System.Collections.Generic.List<the_nine_messages_game_town.MapTreasureBoxEntry> boxes = MainGameManager.GetClass().m_townInfo.treasure_boxes;
			// The town's list is refilled in place from the reply, so the same list object now
			// holds the server's boxes.
			boxes.Clear();
			
			boxes.AddRange(res.treasure_boxes);
			
			// Set last. From here Update drives the animation and every button is ignored.
			m_bEndProc = true;
		}
	}

	// 상자 오픈 후 종료
	void Exit()
	{
		if( m_bComplete == true)
		{
			// Shown only after the full animation; a cancel before opening skips it.
			LobbySceneUIManager.GetClass().ShowTreasureBoxResultPopup( m_rewardInfo);
		}

		this.gameObject.SetActive(false);
	}
	#endregion
}
