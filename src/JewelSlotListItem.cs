/*
 * Represents one jewel slot in a list. Init caches its widgets, four attribute backgrounds and the
 * button. SetItem fills the name, attribute and icon from either a friend's or the player's
 * inventory, while SetJewelType and SetSelect toggle its visuals. Pressing the slot passes the
 * item itself to SlotSelectAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class JewelSlotListItem : MonoBehaviour
{
    /// <summary>
    /// Chooses whose inventory SetItem reads, so it must be set before SetItem is called.
    /// </summary>
    public bool isFriend = false;

	the_nine_messages_game.PbufAccountInven inven = null;

    public string UID { get; set; }
    public int Index { get; set; }

	UILabel _lblName;
	UILabel _lblAttr;
    UISprite _sprIcon;
	UISprite _sprSelect;
	UISprite _sprBG;
	CButton _btnSelect;

    List<UISprite> _listAttrBackgrounds = new List<UISprite>();

    public System.Action<JewelSlotListItem> SlotSelectAction { get; set; }

    public void Init()
	{
		_lblName = transform.FindChildComponent<UILabel>("lbl_name");
		_lblAttr = transform.FindChildComponent<UILabel>("lbl_attr");
        _sprIcon = transform.FindChildComponent<UISprite>("spr_icon");
		_sprSelect = transform.FindChildComponent<UISprite>("spr_select");
		_sprBG = transform.FindChildComponent<UISprite>("bg");
		_btnSelect = transform.GetComponent<CButton>();

		if (_btnSelect != null)
		{
			_btnSelect.m_btnFun = SelectButtonPressed;
        }

        _sprIcon.gameObject.SetActive(false);

        // Cleared first so calling Init again does not append duplicates; list index i holds
        // spr_attr_bg_i for i from 0 to 3.
        _listAttrBackgrounds.Clear();

        for (int i = 0; i < 4; ++i)
        {
            UISprite sprite = transform.FindChildComponent<UISprite>(string.Format("spr_attr_bg_{0}", i));
            _listAttrBackgrounds.Add(sprite);
        }
	}

	public void SetItem(string uid)
    {
        UID = uid;

        if (isFriend == true)
        {
            NetUserInfo user = FriendInfoController.GetClass().GetFriendUserInfo();
            inven = user.Inven;
        }
        else
        {
            inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
        }

        the_nine_messages_game_item.PbufJewelItem item;

        // An empty uid skips the lookup. Both that case and a uid not found in the inventory clear
        // the name and attribute and hide the icon.
        if (uid != string.Empty)
            item = inven.GetJewelItem(uid);
        else
            item = null;

        if (item != null)
        {
            DTJewelInfo jewel = GameDataManager.GetClass().GetDTJewelInfo(item.tid);

            if (_lblName != null)
            {
                _lblName.text = GameDataManager.GetClass().GetText(jewel.nTidForName);
            }

            if (_lblAttr != null)
            {
                _lblAttr.text = jewel.GetMainOptionString();
            }

            if (_sprIcon != null)
            {
                _sprIcon.gameObject.SetActive(true);
                UtilityEx.SetAtlasAndSpr(jewel.nResTIdForIconAtlas, _sprIcon, jewel.strIconName, false);
            }
        }
        else
        {
            if (_lblName != null)
            {
                _lblName.text = string.Empty;
            }

            if (_lblAttr != null)
            {
                _lblAttr.text = string.Empty;
            }

            if (_sprIcon != null)
            {
                _sprIcon.gameObject.SetActive(false);
            }
        }
	}

	public void SetJewelType(the_nine_define.E_BOJU_TYPE jewelType, bool disableWhenNoneType = true)
	{
		// Only the background whose index equals the jewel type's integer value is shown; a type
		// outside 0 to 3 hides all four.
		for (int i = 0 ; i < _listAttrBackgrounds.Count; ++i)
		{
			if (_listAttrBackgrounds[i] != null) {
				_listAttrBackgrounds [i].gameObject.SetActive (i == (int)jewelType);
			}
		}


        // With disableWhenNoneType false, the slot background is left as it was.
        if(disableWhenNoneType)
        {
		    if (the_nine_define.E_BOJU_TYPE.NONE == jewelType)
		    {
			    _sprBG.gameObject.SetActive(false);
		    }
		    else
		    {
			    _sprBG.gameObject.SetActive(true);
		    }
	    }
    }

	public void SetSelect(bool bSelect)
	{
		if (_sprSelect != null) {
			_sprSelect.gameObject.SetActive (bSelect);	
		}
	}

	/// <summary>
	/// Button callback wired in Init; it does nothing when no SlotSelectAction is set.
	/// </summary>
	void SelectButtonPressed()
	{
        if (SlotSelectAction != null)
            SlotSelectAction(this);
    }
}
