/*
 * Lobby sub-UI that coordinates three child popups and a character view. Init keeps the first
 * instance for GetClass and finds the popups by child name. FriendInfoSetting builds a NetUserInfo
 * from MainGameManager's friend data, and InitData stores it and shows the equipment and detail
 * popups and the character view. Slot clicks come back through SlotItemInfo, which uses the stored
 * info. Hide deactivates all four views.
 */
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_game_item;

public class FriendInfoController : LobbyUIControllerBase
{
	public override E_LOBBY_UI_SUB_TYPE UI_TYPE { get { return E_LOBBY_UI_SUB_TYPE.FRIEND_INFO; } }

	private static FriendInfoController s_instance = null;

	private FriendDetailInfo		m_friendDetailInfo		= null;
	private FriendEquipSlotController	m_friendEquipSlot		= null;
	private FriendEquipItemInfo		m_friendEquipItemInfo	= null;
	public	CharViewController	m_charView;
	NetUserInfo friendUserInfo;

	public NetUserInfo GetFriendUserInfo()
	{
		return friendUserInfo;
	}
	public static FriendInfoController GetClass()
	{
		return s_instance;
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
		// Only the first instance is registered. OnDestroy on any instance resets the reference to
		// null.
		if(s_instance == null)
		{
			s_instance = this;
		}
		
		// Init must run before InitData, SlotItemInfo or Hide, which use these references. The
		// child names must match the hierarchy.
		m_friendDetailInfo = transform.FindChild("FriendDetailInfoPopup").GetComponent<FriendDetailInfo>();
		m_friendEquipSlot = transform.FindChild("FriendEquipSlotInfoPopup").GetComponent<FriendEquipSlotController>();
		m_friendEquipItemInfo = transform.FindChild("FriendItemInfoPopup").GetComponent<FriendEquipItemInfo>();
	}

	void OnDestroy()
	{
		s_instance = null;
	}
	
	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas, false);
	}
	
	void OnDisable()
	{
		if(UIAtlasManager.Instance != null)
		{
			// 활성화 한것은 닫을때 비활성화 한다.
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
		}
		
		// Runs after the atlas unload so that assets no longer referenced can be released.
		Resources.UnloadUnusedAssets();
	}
	
	public override void Show()
	{
		
		base.Show();
		
	}
	
	public override void Hide()
	{
		base.Hide();

		// 리소스 해제		
		m_friendEquipSlot.gameObject.SetActive(false);
		m_friendDetailInfo.gameObject.SetActive(false);
		m_friendEquipItemInfo.gameObject.SetActive(false);
		m_charView.gameObject.SetActive(false);
	}

	public void FriendInfoSetting()
	{
		PbufOtherCharacterInfo otherChar = MainGameManager.GetClass().pbufFriendCharacter;
		
		// Does nothing when MainGameManager holds no friend character.
		if(otherChar != null)
		{
			NetUserInfo info = MainGameManager.GetClass().CreateFriendUserInfo(otherChar, string.Empty);
			InitData(info);					
		}		
	}

	public void InitData(NetUserInfo userInfo)
	{
		// Stored first so that slot clicks arriving later through SlotItemInfo can find the
		// selected character.
		friendUserInfo = userInfo;
		m_friendEquipSlot.Show(userInfo);
		m_friendDetailInfo.Show(userInfo);

		m_charView.gameObject.SetActive(true);

		PbufCharacter selectCharacter = userInfo.User.GetSelectedCharacter();
		// The character view receives the user info before SetSelectChar is called.
		m_charView.m_netUserInfo = userInfo;
		//캐릭터 설정
		m_charView.SetSelectChar(selectCharacter.class_type, false);
	}

	public void SlotItemInfo( PbufEquipItem equipItem )
	{
		// Relies on InitData having stored friendUserInfo.
		PbufCharacter selectCharacter = friendUserInfo.User.GetSelectedCharacter();
		m_friendEquipItemInfo.SetInvenItemInfo( equipItem, selectCharacter );	
	}
}
