/*
 * Runs a compact chat panel. Init looks up the chat view, a channel popup list and a button by
 * child name under this transform and wires their callbacks, so it must run before Show or any
 * callback. Show activates the object, shows the Normal group with a mask of message types, resets
 * the channel selection to index 0 and stores the action the button calls. The panel's UI atlas
 * material is loaded when the object is enabled and unloaded when it is disabled.
 */
using UnityEngine;

public class SimpleChatUIController : MonoBehaviour
{
    private PopupListControl _channelSelect;

    private ChatUI _chatUI;

    private CButton _btnShowMainChatUI;

    private System.Action _showMainChatUIAction;

    public void Init()
    {
        _chatUI = transform.FindChildComponent<ChatUI>("chat_ui");
        _chatUI.Init();

        _channelSelect = transform.FindChildComponent<PopupListControl>("popup_list");
        _channelSelect.SelectAction = OnTabButton;

        _btnShowMainChatUI = transform.FindChildComponent<CButton>("btn_show_main_chat");
        _btnShowMainChatUI.m_btnFun = OnShowMainChatUIButton;
    }

    public void Show(System.Action showMainChatUIAction)
    {
        gameObject.SetActive(true);
        // The flags are OR-ed into one mask: whispers plus equip, jewel and skill book acquisition
        // messages.
        _chatUI.Show(eChat_Message_Group.Normal, eChat_Message_Type.Whisper | eChat_Message_Type.Get_Equip_Item | eChat_Message_Type.Get_Jewel_Item | eChat_Message_Type.Get_SkillBook_Item);
        _channelSelect.SetSelect(0);
        // Stored after showing; a null action is allowed because the button handler checks for it.
        _showMainChatUIAction = showMainChatUIAction;
    }    

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.simplechatuicontroller);
    }

    void OnDisable()
    {
        // Only this side checks Instance for null before unloading; OnEnable calls it directly.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.simplechatuicontroller);
        }
    }

    public void HIde()
    {
        gameObject.SetActive(false);
    }

    private void OnShowMainChatUIButton()
    {
        if (_showMainChatUIAction != null)
        {
            _showMainChatUIAction();
        }
    }
    
    private void OnTabButton(int tabIndex)
    {
        // Tab 0 shows the Normal group and any other index shows Circle, with only the Whisper
        // type instead of Show's wider mask.
        _chatUI.Show((tabIndex == 0) ? eChat_Message_Group.Normal : eChat_Message_Group.Circle, eChat_Message_Type.Whisper);
    }

}
