/*
 * Wraps an option button that shows a child named "spr_select" as its selection mark. It reports
 * its string Index to a callback on click-up, or on press when press_up is false.
 */
using UnityEngine;

namespace nine_option_ui
{
	public class OptionBtnControl
	{
		UISprite _sprSelect;
		CButton _btnSelect;
		public string Index{get;set;}
		public bool IsSelect{get;set;}
		System.Action<string> _selectCallback;

		public OptionBtnControl ( Transform root, System.Action<string> selectCallback ,bool press_up) {
			_btnSelect = root.GetComponent<CButton>();
			_selectCallback = selectCallback;
			_sprSelect = root.FindChild("spr_select").GetComponent<UISprite>();
			if(press_up)
			{
				_btnSelect.m_btnFun = new DeleFuncBtn(ButtonClickUp);
			}else{
				_btnSelect.m_btnFunPress = new DeleFuncBtn(ButtonPress);
			}
		
			// Each control starts unselected.
			SetSlect(false);
		}

		void ButtonClickUp()
		{
			_selectCallback(Index);
		}

		void ButtonPress()
		{
			_selectCallback(Index);
		}

		public void SetSlect(bool bSelect)
		{
			IsSelect = bSelect;
			_sprSelect.gameObject.SetActive(bSelect);
		}
	}
}
