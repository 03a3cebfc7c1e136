/*
 * Drives a chat window with a general tab and a guild tab, each backed by its own ChatUI log. Init
 * must run before Show: it wires the button and checkbox callbacks, prepares both logs hidden, and
 * subscribes to channel changes from ChatManager. Show restores the broadcast and whisper checkbox
 * states from the local user info, rebuilds the message-type filter from them, and opens the first
 * tab. A message goes either to a whisper target, picked by clicking a tagged nickname in a log,
 * or to the current tab's chat type. Switching tabs clears the input and ends whisper mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatUIController : MonoBehaviour
{
    // 기본 버튼
    CButton _btnClose;
    CButton _btnChannelChange;
    UILabel _lblChannelName;
    // 채널 변경 팝업
    ChatChannelChangePopup _channelChangePopup;
    // 전체 / 길드 탭
    CRadioBtnCtrl _radioBtnCtrl;
    // 확성기, 귓속말 체크박스
    UICheckbox _checkboxBroadCast;
    UICheckbox _checkboxWhisper;
    // 전송 버튼
    CButton _btnSend;
    UIInput _input;
    // 귓속말 대상 지원
    CButton _btnChatTarget;
    UILabel _lblChatTarget;

    // 실시간 채팅로그창
    Dictionary<eChat_Tab, ChatUI> _chatUITable = new Dictionary<eChat_Tab, ChatUI>();
    // 현재 탭 정보
    eChat_Tab _current_tab;
    eChat_Message_Type _filter;
    // 귓속말 대상자 관련
    string _whisper_uid = string.Empty;
    string _whisper_nickname = string.Empty;
    bool _whisper_mode;

    private bool _bInit;

    public void Init()
    {
        // The guard stops callbacks and the channel subscription from being added twice.
        // Dictionary.Add on the tab table would also throw on a repeated key.
        if (_bInit)
            return;

        _btnClose = gameObject.transform.FindChildComponent<CButton>("btn_close");
        _btnClose.m_btnFun = OnCloseButton;

        _btnChannelChange = gameObject.transform.FindChildComponent<CButton>("btn_channel_change");
        _btnChannelChange.m_btnFun = OnChannelChangeButton;
        _lblChannelName = _btnChannelChange.GetComponentInChildren<UILabel>();

        _channelChangePopup = gameObject.transform.FindChildComponent<ChatChannelChangePopup>("popup_channel_change");
        _channelChangePopup.Init();
        _channelChangePopup.Hide();

        _radioBtnCtrl = gameObject.transform.FindChildComponent<CRadioBtnCtrl>("Tab");
        _radioBtnCtrl.m_funcSelect = OnTabButton;

        _checkboxBroadCast = gameObject.transform.FindChildComponent<UICheckbox>("check_broadcast");
        if (_checkboxBroadCast)
        {
            _checkboxBroadCast.onStateChange = OnBroadcastCheckBoxStateChange;
        }
        _checkboxWhisper = gameObject.transform.FindChildComponent<UICheckbox>("check_whisper");
        if (_checkboxWhisper)
        {
            _checkboxWhisper.onStateChange = OnWhipserCheckBoxStateChange;
        }

        _btnSend = gameObject.transform.FindChildComponent<CButton>("btn_send");
        if (_btnSend)
        {
            _btnSend.m_btnFun = OnSendButton;
        }

        _input = gameObject.transform.FindChildComponent<UIInput>("chat_input");

        _btnChatTarget = gameObject.transform.FindChildComponent<CButton>("btn_chat_target");
        _btnChatTarget.m_btnFun = OnChatTargetButton;
        _lblChatTarget = _btnChatTarget.GetComponentInChildren<UILabel>();

        var chatui = gameObject.transform.FindChildComponent<ChatUI>("chat_normal");
        chatui.Init(OnCustomTagClick);
        chatui.Hide();
        _chatUITable.Add(eChat_Tab.Normal, chatui);

        chatui = gameObject.transform.FindChildComponent<ChatUI>("chat_guild");
        chatui.Init(OnCustomTagClick);
        chatui.Hide();
        _chatUITable.Add(eChat_Tab.Guild, chatui);

        // Subscribed here and removed in OnDestroy.
        ChatManager.Instance.ChannelChangeCallback += OnChannelChanged;

        _bInit = true;
    }

    public void Show()
    {
        // Only a hidden window is reset, so calling Show on an open window keeps its tab, filter
        // and input.
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        // Checkbox states are restored before CalculateFilter because the filter is built from
        // them.
        _checkboxBroadCast.isChecked = MainGameManager.GetClass().m_nineLocalUserInfo.m_bVisibleBroadcastChatMsg;
        _checkboxWhisper.isChecked = MainGameManager.GetClass().m_nineLocalUserInfo.m_bVisibleWhisperChatMsg;

        CalculateFilter();

        // Selects the first tab without firing its callback, then calls OnTabButton directly so
        // the logs are switched using the filter just computed.
        _radioBtnCtrl.SetSelectWithOutCallback(0);
        OnTabButton(0);

        OnChannelChanged(ChatManager.Instance.JoinedChannel);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.simplechatuicontroller);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);

        // Registered here and removed in OnDisable, so the window is listed with KeyListener only
        // while it is active.
        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        // OnDisable이 MainGameManager.GetClass().ClearSceneInfo에서 일어나서 UIAtlasManager 파괴 후 OnDisable이 실행되기도함
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.simplechatuicontroller);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
        }

        KeyListener.GetClass().RemovePopup(gameObject);
    }

    // 닫기 버튼 클릭
    void OnCloseButton()
    {
        Hide();
    }

    // 채널 변경 팝업
    void OnChannelChangeButton()
    {
        _channelChangePopup.Show();
    }

    // 채팅창 변경
    void OnTabButton(int tabIndex)
    {
        // The previous tab is hidden before the new one is shown. When both are the same, as on
        // the first Show, that log ends up visible.
        eChat_Tab before = _current_tab;
        _current_tab = (eChat_Tab)tabIndex;

        _chatUITable[before].Hide();
        // The general tab shows the Common group and the guild tab shows the Guild group, both
        // limited by the current filter.
        _chatUITable[_current_tab].Show(_current_tab == eChat_Tab.Normal ? eChat_Message_Group.Common : eChat_Message_Group.Guild, _filter);

        _input.value = string.Empty;
        // 채널 변경 버튼
        _btnChannelChange.gameObject.SetActive(_current_tab == eChat_Tab.Normal);

        // Leaving a tab also ends any whisper mode and resets the target label.
        OnChatTargetButton();
    }

    // 확성기 출력
    void OnBroadcastCheckBoxStateChange(bool b)
    {
        MainGameManager.GetClass().m_nineLocalUserInfo.SetVisibleBroadcastChatMsg(b);

        CalculateFilter();
        // Only the visible tab is told about the new filter. The other tab gets it through Show
        // the next time it is selected.
        _chatUITable[_current_tab].OnFilterChanged(_filter);
    }
    // 귓말 출력
    void OnWhipserCheckBoxStateChange(bool b)
    {
        MainGameManager.GetClass().m_nineLocalUserInfo.SetVisibleWhisperChatMsg(b);

        CalculateFilter();
        _chatUITable[_current_tab].OnFilterChanged(_filter);
    }
    // 전송 버튼
    void OnSendButton()
    {
        string text = _input.value;
        // The text passes through ConvertPureWord and is then trimmed. Input made only of spaces
        // sends nothing, and the field is left as it is.
        text = GameDataManager.GetClass().ConvertPureWord(text);
        text = text.Trim();

        if (!string.IsNullOrEmpty(text))
        {
            if (_whisper_mode)
            {
                // In whisper mode the message goes straight to the chosen user id and nickname,
                // whichever tab is open.
                Singleton<IFunNetworkManager>.Instance.RequestDirectChatMessage(_whisper_uid, _whisper_nickname, text, eChat_Message_Type.Whisper);
            }
            else
            {
                // Otherwise the message type follows the tab: Chat for general and Guild_Chat for
                // guild.
                ChatManager.Instance.SendChatMessage(text, (_current_tab == eChat_Tab.Normal ? eChat_Message_Type.Chat : eChat_Message_Type.Guild_Chat));
            }
            _input.value = string.Empty;
        }
    }
    // 귓속말 대상 리셋하는 버튼
    void OnChatTargetButton()
    {
        // Nothing changes when no whisper target is set, which lets OnTabButton call this on every
        // tab switch.
        if (_whisper_mode)
        {
            _lblChatTarget.text = GameDataManager.GetClass().GetStaticText(30000926);
            _whisper_mode = false;
        }
    }

    // 채널 바뀜
    void OnChannelChanged(int channel)
    {
        // The static text is a format string, and the channel number fills its first placeholder.
        _lblChannelName.text = string.Format(GameDataManager.GetClass().GetStaticText(30000709), channel);
    }

    // 필터 계산
    void CalculateFilter()
    {
        // Channel_Changed messages are always kept, and the checkboxes only add types. With both
        // boxes unchecked the filter is just Channel_Changed; with only whisper checked it is
        // Channel_Changed combined with Whisper.
        eChat_Message_Type newFilter = eChat_Message_Type.Channel_Changed;
        if (_checkboxBroadCast.isChecked)
        {
            newFilter |= eChat_Message_Type.System_Noti | eChat_Message_Type.Get_Equip_Item | eChat_Message_Type.Get_Jewel_Item | eChat_Message_Type.Get_SkillBook_Item;
        }
        if (_checkboxWhisper.isChecked)
        {
            newFilter |= eChat_Message_Type.Whisper;
        }

        _filter = newFilter;
    }

    // 닉네임 클릭시 귓속말 대상 설정
    void OnCustomTagClick(string tag)
    {
        // Tags have the form "whisper,id,nickname". For example, "whisper,42,Ann" sets the target
        // id to 42 and the label to Ann.
        var strs = tag.Split(',');
        if (strs.Length == 0)
            return;

        // A tag whose id equals ChatManager.Instance.Sender is ignored, so clicking your own name
        // sets no target. Tags of any other shape are ignored too.
        if (strs[0] == "whisper" && strs.Length == 3 && ChatManager.Instance.Sender != strs[1])
        {
            _whisper_mode = true;
            _whisper_uid = strs[1];
            _whisper_nickname = strs[2];
            _lblChatTarget.text = _whisper_nickname;
        }
    }

    void OnDestroy()
    {
        // This check covers ChatManager already being gone when this object is destroyed.
        if (ChatManager.Instance != null)
        {
            ChatManager.Instance.ChannelChangeCallback -= OnChannelChanged;
        }
    }
}
