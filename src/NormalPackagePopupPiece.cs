/*
 * Displays a single reward item of a normal package, taking the item's name and slot contents from
 * the reward table. Tapping the slot opens the item info popup. While the piece is enabled it
 * holds three UI atlas materials, loaded in OnEnable and released in OnDisable.
 */
using UnityEngine;
using Fun;
using the_nine_define;


public class NormalPackagePopupPiece : MonoBehaviour
{

	private UILabel	_lblName		= null;
	private CItemSlot _itemSlot		= null;

	public void Init()
	{
		_lblName		= transform.FindChildComponent<UILabel>("lbl_name");
		_itemSlot		= transform.FindChildComponent<CItemSlot>("item_slot");
		_itemSlot.m_funcSelectItemWithCategory		= OnSelectItem;
	}


	public void SetPiece(int rewardTid)
	{
        DTEventRewardInfo dt = GameDataManager.GetClass().GetDTEventRewardInfo(rewardTid);
        // An unknown reward TID blanks the name and hides the slot instead of throwing.
        if (dt != null)
        {
            _lblName.text = UtilityEx.GetItemName(dt.m_eCategoryType, dt.nItemTid);
            _itemSlot.gameObject.SetActive(true);
            _itemSlot.SetItemID(dt.m_eCategoryType, dt.nItemTid, dt.nCount);
        }
        else
        {
            _lblName.text = string.Empty;
            _itemSlot.gameObject.SetActive(false);
        }

	}


	private void OnSelectItem(E_CATEGORY_TYPE category, int itemTid)
	{
		SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(itemTid, category);  
	}


    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.StageIconEffectAtlas);
    }

    void OnDisable()
    {
        // This null check, which OnEnable does not have, lets the piece be disabled while the
        // manager instance is absent.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ImageEffect);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.StageIconEffectAtlas);
        }
    }
}
