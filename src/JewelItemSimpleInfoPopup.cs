/*
 * Shows a popup with details for one jewel item: its icon slot, name, slot type, main option, up
 * to eight random options and a marker for the slot type. Init must run once first, because it
 * caches every child label and sprite that Show later writes to. Show fills these from the item
 * message and the jewel's data-table entry. While the object is active, it is registered with
 * KeyListener as an open popup.
 */
using the_nine_define;
using the_nine_messages_game_item;
using UnityEngine;

public class JewelItemSimpleInfoPopup : MonoBehaviour
{
    private CItemSlot _itemSlot;
    private UILabel _lblItemName, _lblEnableSlot;
    private UILabel _lblMainOption, _lblMainOptionName;
    private System.Collections.Generic.List<UILabel> _lblSubOptionList = new System.Collections.Generic.List<UILabel>();
    private System.Collections.Generic.List<UILabel> _lblSubOptionNameList = new System.Collections.Generic.List<UILabel>();
    private UISprite _sprFinishEffect;
    private UISprite[] _sprEnableSlots = new UISprite[4];
    private PbufJewelItem _targetItemInfo;

    /// <summary>
    /// Looks up children by fixed path names, so the hierarchy must contain item_slot, both close
    /// buttons, eight lbl_option_N and lbl_option_name_N labels under panel_option, and slot_0 to
    /// slot_3. A missing child makes its lookup fail here rather than later in Show.
    /// </summary>
    public void Init()
    {
        _itemSlot = transform.FindChild("item_slot").GetComponent<CItemSlot>();

        transform.FindChild("btn_close").GetComponent<CButton>().m_btnFun = () => Hide();
        transform.FindChild("btn_close_bottom").GetComponent<CButton>().m_btnFun = () => Hide();

        _lblItemName = transform.FindChild("label_itemName").GetComponent<UILabel>();
        _lblEnableSlot = transform.FindChild("label_enable_slot").GetComponent<UILabel>();

        //기본 옵션
        _lblMainOption = transform.FindChild("panel_option/lbl_mainOption").GetComponent<UILabel>();
        _lblMainOptionName = transform.FindChild("panel_option/lbl_mainOption_name").GetComponent<UILabel>();

        //      보석 기초 옵션 라벨들
        for (int i = 0; i < 8; ++i)
        {
            _lblSubOptionList.Add(transform.FindChild("panel_option/lbl_option_" + i).GetComponent<UILabel>());
            _lblSubOptionNameList.Add(transform.FindChild("panel_option/lbl_option_name_" + i).GetComponent<UILabel>());
        }
        _sprFinishEffect = transform.FindChild("finish_effct").GetComponent<UISprite>();

        for (int i = 0; i < 4; ++i)
        {
            _sprEnableSlots[i] = transform.FindChild("spr_enable_slot/slot_" + i).GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Registers with KeyListener while visible, and OnDisable removes it again, so hiding through
    /// SetActive(false) keeps the two in step.
    /// </summary>
    void OnEnable()
    {
        KeyListener.GetClass().AddPopupObj(gameObject);
    }

    void OnDisable()
    {
        KeyListener.GetClass().RemovePopup(gameObject);
    }

    public void Show(PbufJewelItem itemInfo)
    {
        KeyListener.GetClass().isPlaySequence = false;
        gameObject.SetActive(true);
        // Resets the alpha tween to its start before playing it, so the finish effect replays on
        // every Show, even when the popup is already open.
        _sprFinishEffect.gameObject.SetActive(true);
        _sprFinishEffect.GetComponent<TweenAlpha>().ResetToBeginning();
        _sprFinishEffect.GetComponent<TweenAlpha>().PlayForward();

        _targetItemInfo = itemInfo;

        _itemSlot.SetItemID(itemInfo, E_CATEGORY_TYPE.JEWEL, false);

        // Name, slot-type text and main option come from the data table found by the item's tid,
        // not from the item message itself.
        var jewelDt = GameDataManager.GetClass().GetDTJewelInfo(_targetItemInfo.tid);
        _lblItemName.text = GameDataManager.GetClass().GetText(jewelDt.nTidForName);
        _lblEnableSlot.text = GameDataManager.GetClass().GetEnumText(jewelDt.m_jewelType);

        //기본 옵션 설정
        for (int i = 0; i < 8; ++i)
        {
            _lblSubOptionNameList[i].text = string.Empty;
            _lblSubOptionList[i].text = string.Empty;
        }
        var mainOption = jewelDt.MainOptionString();
        _lblMainOption.text = mainOption.Value;
        _lblMainOptionName.text = mainOption.Key;

        //기타 옵션
        for (int i = 0; i < 8; ++i)
        {
            // A null random_option list, or one shorter than eight, blanks the remaining rows;
            // entries past the eighth are not shown.
            if (_targetItemInfo.random_option != null && i < _targetItemInfo.random_option.Count)
            {
                var optionText = GameDataManager.GetClass().RepresentOptionAbilities(
                        (E_BOJU_OPTION_TYPE)_targetItemInfo.random_option[i].option_type,
                        _targetItemInfo.random_option[i].option_active_type,
                        (E_ABILITY_TYPE)_targetItemInfo.random_option[i].option_type_value,
                        _targetItemInfo.random_option[i].option_ablility_value);
                // Only the first name/value pair returned for each option is displayed.
                _lblSubOptionNameList[i].text = optionText[0].Key;
                _lblSubOptionList[i].text = optionText[0].Value;
            }
            else 
            {
                _lblSubOptionList[i].text = string.Empty;
                _lblSubOptionNameList[i].text = string.Empty;
            }
        }

        //활성 슬롯 보여주기
        for (int i = 0; i < _sprEnableSlots.Length; ++i)
        {
            // Exactly one marker is lit when the jewel type's integer value is 0–3; for example,
            // value 2 shows slot_2 and hides the other three, and a value outside that range hides
            // all four.
            _sprEnableSlots[i].gameObject.SetActive(i == (int)jewelDt.m_jewelType);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
