/*
 * Popup with four link buttons, each paired with its own selection sprite. Init finds link_0 to
 * link_3 and spr_select_0 to spr_select_3 by name and gives each button its index, so one handler
 * serves all four. Pressing a link shows only that link's mark, and cancel hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBookAcquireLinkPopup : MonoBehaviour
{
	CButton	_btnCancel;
	CButton	_btnMove;
	
	List<CButton> _bntLinks = new List<CButton>();
	List<UISprite> _sprSelectMarks = new List<UISprite>();
	
	public void Init()
	{
		for(int i=0; i< 4; i++)
		{
			CButton btnLink = this.transform.FindChild(string.Format("link_{0}", i)).GetComponent<CButton>();
			btnLink.m_nBtnIndex = i;
			btnLink.m_btnFunReleaseWithIndex = LinkButtonPressed;
			_bntLinks.Add(btnLink);
			
			UISprite sprSelect = this.transform.FindChild(string.Format("spr_select_{0}", i)).GetComponent<UISprite>();
			_sprSelectMarks.Add(sprSelect);
		}
		_btnCancel = this.transform.FindChild("btn_cancel").GetComponent<CButton>();
		_btnCancel.m_btnFun = new DeleFuncBtn(CancelButtonPressed);	
		_btnMove = this.transform.FindChild("btn_move").GetComponent<CButton>();
		_btnMove.m_btnFun = new DeleFuncBtn(MoveButtonPressed);
	}
	
	public void Show(int skillTid)
	{
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
	
	void LinkButtonPressed(int index)
	{
		for(int i=0; i< _sprSelectMarks.Count; i++)
		{
			// Only the mark whose position equals the pressed index stays on; pressing link 1
			// hides marks 0, 2 and 3.
			_sprSelectMarks[i].gameObject.SetActive(i == index);
		}
	}
	
	void CancelButtonPressed()
	{
		Hide();
	}
	void MoveButtonPressed()
	{
	}
}
