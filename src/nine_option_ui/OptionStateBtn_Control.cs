/*
 * Works like the string-keyed option button but reports an int Index, always on click-up.
 * SetActiveBtn shows or hides the whole button, while SetSlect only changes IsSelect and the mark
 * sprite.
 */
using UnityEngine;

namespace nine_option_ui
{
	public class OptionStateBtn_Control
	{
		UISprite _sprSelect;
		CButton _btnSelect;
		public int Index { get; set; }
		public bool IsSelect{ get; set; }
		System.Action<int> _selectCallback;
		
		public OptionStateBtn_Control ( Transform root, System.Action<int> selectCallback ) {
			_btnSelect = root.GetComponent<CButton>();
			_selectCallback = selectCallback;
			_sprSelect = root.FindChild("spr_select").GetComponent<UISprite>();
			_btnSelect.m_btnFun = new DeleFuncBtn(ButtonClickUp);
			
			SetSlect(false);
		}
		
		void ButtonClickUp()
		{
			_selectCallback(Index);
		}
		
		public void SetSlect(bool bSelect)
		{
			IsSelect = bSelect;
			_sprSelect.gameObject.SetActive(bSelect);
		}

		public void SetActiveBtn(bool bActive)
		{
			if(_btnSelect != null)
			{
				_btnSelect.gameObject.SetActive(bActive);
			}
		}
	}
}
