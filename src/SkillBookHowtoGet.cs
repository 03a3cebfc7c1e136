/*
 * Popup with four link buttons whose selection sprites sit under the buttons themselves. Init
 * wires each button with its index and records its starting local position. Show preselects link
 * 0, so only the first mark is visible, and both cancel and move hide the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBookHowtoGet : MonoBehaviour
{
	CButton	_btnCancel;
	CButton	_btnMove;

    /// <summary>
    /// One slot per link index 0 to 3, filled in Init; the loop count of 4 must not exceed this
    /// length.
    /// </summary>
    Vector2[] btn_position = new Vector2[4];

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
			
			// The {0} placeholder appears twice, so for i = 2 the path is link_2/spr_select_2.
			UISprite sprSelect = this.transform.FindChild(string.Format("link_{0}/spr_select_{0}", i)).GetComponent<UISprite>();
			_sprSelectMarks.Add(sprSelect);

            btn_position[i] = btnLink.transform.localPosition;
		}
		_btnCancel = this.transform.FindChild("btn_cancel").GetComponent<CButton>();
		_btnCancel.m_btnFun = new DeleFuncBtn(CancelButtonPressed);	
		_btnMove = this.transform.FindChild("btn_move").GetComponent<CButton>();
		_btnMove.m_btnFun = new DeleFuncBtn(MoveButtonPressed);
	}
	
	void LinkButtonPressed(int index)
	{
		for(int i=0; i< _sprSelectMarks.Count; i++)
		{
			_sprSelectMarks[i].gameObject.SetActive(i == index);
		}
	}
	void CancelButtonPressed()
	{
		Hide();
	}
	
	public void Show(int skillTid)
	{
		LinkButtonPressed(0);
	}
	
	void MoveButtonPressed()
	{
		Hide();
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
