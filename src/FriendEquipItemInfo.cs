/*
 * Shows one of a friend's equipped items in a popup. SetInvenItemInfo activates the popup and
 * fills the slot, name, type, level and experience bar from the item and its table rows. It then
 * resets the option scroll view and fills each jewel slot from the item's socket map. OnEnable
 * loads four UI atlases and OnDisable unloads the same four, so they stay loaded only while the
 * popup is active. The exit button hooked up in Start hides the popup.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

public class FriendEquipItemInfo : MonoBehaviour
{
    public CButton m_btnExit;
    public CItemSlot m_itemSlot;
    public UILabel m_labelName;
    public UILabel m_labelType; // 미정 마린같은 무기라고 명시한 부분
    public UILabel m_labelLv;
    public UILabel m_labelExp;
    public UISprite m_sprExpBar;
    public UILabel[] m_labelInfoNames;
    public UILabel[] m_labelInfoValues;
    /// <summary>
    /// Holds the item passed last. A null item returns early and leaves the popup active with its
    /// previous contents.
    /// </summary>
    public PbufEquipItem m_equipItem = null;
    public DeleFuncObject m_funcEquipWithInvenItemInfo = null;
    public DeleFuncObject m_funcUnEquipWithInvenItemInfo = null;
    
    public UISprite[] m_sprItemAttIcons;
    public JewelSlotListItem[] m_jewelSlots;
    public InvenOptionScrollView m_scrollView;

    void Start()
    {
        if( m_btnExit != null )
        {
            m_btnExit.m_btnFun = OnBtnExit;
        }
    }
    
    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.Ef_slot_Unique, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas, false);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.JewelItemIconAtlas, false);
    }
    
    void OnDisable()
    {
        // Instance is checked here but not in OnEnable, so disabling tolerates the manager being
        // absent.
        if(UIAtlasManager.Instance != null)
        {
            // 활성화 한것은 닫을때 비활성화 한다.
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemGradeupSequenceAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.Ef_slot_Unique);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.JewelItemIconAtlas);
        }
    }
    
    public void SetInvenItemInfo(PbufEquipItem info, PbufCharacter userCharacter)
    {
        gameObject.SetActive(true);
        m_equipItem = info;
        
        if(m_equipItem == null)
        {
            return;
        } 
        
        m_itemSlot.OtherUserSetItemID(m_equipItem, userCharacter, E_CATEGORY_TYPE.SHOP);
        
        DTEquipItemInfo itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(m_equipItem.tid);
        m_labelName.text = GameDataManager.GetClass().GetText(itemInfo.nTidForName);

        // Every attribute icon is hidden, and none is turned back on in this method.
        for( int index = 0; index < m_sprItemAttIcons.Length; index++ )
        {
            m_sprItemAttIcons[index].gameObject.SetActive( false );
        }

        int maxLv = itemInfo.nMaxLv;

        // Looks up the next level's row, capped at maxLv. At level 10 of 10 it fetches row 10, the
        // same as the current row, so neededExp becomes 0 and the bar shows full.
        DTEquipItemLevelInfo levelDTInfo = GameDataManager.GetClass().GetEquipItemLevelInfo(itemInfo.m_grade, Mathf.Clamp(m_equipItem.level + 1, m_equipItem.level + 1, maxLv));
        DTEquipItemLevelInfo levelDTInfoNow = GameDataManager.GetClass().GetEquipItemLevelInfo(itemInfo.m_grade, m_equipItem.level);
        int neededExp = levelDTInfo.nExpNeed;
        int currentExp = m_equipItem.exp;
        // Both values are made relative to the current level's threshold: with thresholds 1000 and
        // 1500 and exp 1200, the result is 200/500 = 0.4, shown as "40.00%".
        neededExp -= levelDTInfoNow.nExpNeed;
        currentExp -= levelDTInfoNow.nExpNeed;

        if (currentExp < 0)
        {
            currentExp = 0;
        }
        
        // A zero span counts as a full bar, which also avoids dividing by zero.
        float exp = neededExp == 0 ? 1 : (float)currentExp / (float)neededExp;
        m_labelLv.text = m_equipItem.level + "/" + maxLv;
        m_labelType.text = GameDataManager.GetClass().GetEnumText(itemInfo.m_equipType);
        
        // "MAX" appears only at the top level with the bar full. Otherwise the percentage is shown
        // with two decimals.
        if( m_equipItem.level == maxLv && exp >= 1)
        {
            m_labelExp.text = string.Format("MAX");
        }
        else
        {
            m_labelExp.text = string.Format("{0}%", (exp * 100).ToString("0.00"));
        }
        m_sprExpBar.fillAmount = exp;

        if (m_scrollView != null)
        {
            m_scrollView.ResetData(m_equipItem);
        }
        
        // 소스정보 넣기
        for(int index=0; index < m_jewelSlots.Length; ++index)
        {
            JewelSlotListItem item = m_jewelSlots[index];
            
            // Null entries in the jewel slot array are skipped.
            if(item == null)
            {
                continue;
            }
            
            item.Init();
            
            // 보석 슬롯 타입
            E_BOJU_TYPE type = itemInfo.GetJewelSlotType(index);
            
            item.SetJewelType(type, true);
            
            // 슬롯이 채워졌는지 , data
            MapEquipJewelEntry socket = m_equipItem.map_jewel_socket.Find(entry =>
                                                                          {
                return entry.key == index;
            });
            
            if(socket != null)
            {
                item.SetItem(socket.value);
            }
            else
            {
                item.SetItem(string.Empty);
            }
        }
    }

    void OnBtnExit()
    {
        gameObject.SetActive(false);
    }
}
