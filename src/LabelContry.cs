/*
 * Adjusts a UILabel's font size, spacing and local position for the current language, read from
 * GameDataManager's m_strNowLangage. Awake fills any kr, ta or en font size or position left at
 * zero with the label's current values. Unity runs Awake before the first OnEnable, so these
 * defaults already exist when OnEnable applies a set. OnEnable reapplies the chosen set each time
 * the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

// 어번역 라벨을 나라에 세팅에 따라서 사이즈와 위치를 세팅해 주는 파일

public class LabelContry : MonoBehaviour {

	private UILabel _label;
	private UILabel.Overflow krOverflow;
	public int krFontSize = 0;
	public int krSpacingX = 0;
	public int krSpacingY = 0;
	public Vector3 krPos;
	private UIWidget.AspectRatioSource krAspect = UIWidget.AspectRatioSource.BasedOnWidth;
	public int enFontSize = 0;
	public int enSpacingX = 0;
	public int enSpacingY = 0;
	public Vector3 enPos;
	public int taFontSize = 0;
	public int taSpacingX = 0;
	public int taSpacingY = 0;
	public Vector3 taPos;

	private static Dictionary<string,int> aog;

	void Awake()
	{
		// _label may already be assigned before Awake runs; otherwise it is taken from this
		// GameObject.
		if(_label==null)
		{
			_label = gameObject.GetComponent<UILabel>();
		}

		_label.overflowMethod = krOverflow;
		_label.fontSize = _label.fontSize;
		_label.spacingX = _label.spacingX;
		_label.spacingY = _label.spacingY;

		//==========================================
		// 한국어, 일본어
		//=========================================
		if(krFontSize==0)
		{
			krFontSize = _label.fontSize;
		}

		//==========================================
		// 태국어
		//=========================================
		if(taFontSize==0)
		{
			taFontSize = _label.fontSize;
		}

		//==========================================
		// 기타언어
		//=========================================
		if(enFontSize==0)
		{
			enFontSize = _label.fontSize;
		}

		// Vector3.zero counts as unset, so a label placed exactly at the origin gets its current
		// position instead.
		if(krPos==Vector3.zero)
		{
			krPos = transform.localPosition;
		}

		if(enPos==Vector3.zero)
		{
			enPos = transform.localPosition;
		}

		if(taPos==Vector3.zero)
		{
			taPos = transform.localPosition;
		}

	}
	
	
	void OnEnable () {
		if(_label==null)
		{
			_label = gameObject.GetComponent<UILabel>();
		}

		if(_label!=null)
		{
			_label.overflowMethod = krOverflow;
			_label.keepAspectRatio = krAspect;

			// 단말기의 국가 세팅을 체크한다
			switch(GameDataManager.GetClass().m_strNowLangage)
			{
				// "kr" selects the kr set, "ta" selects the ta set, and any other code, including
				// an unknown one, falls to the en set.
				case"kr":
					// 한국어, 일본어
					_label.fontSize = krFontSize;
					// Awake does not default the spacing fields, so any spacing left unset is
					// applied as 0.
					_label.spacingX = krSpacingX;
					_label.spacingY = krSpacingY;
					_label.transform.localPosition = krPos;
					break;
				case"ta":
					// 태국어
					_label.fontSize = taFontSize;
					_label.spacingX = taSpacingX;
					_label.spacingY = taSpacingY;
					_label.transform.localPosition = taPos;
					break;
				default:
					// 기타언어
					_label.fontSize = enFontSize;
					_label.spacingX = enSpacingX;
					_label.spacingY = enSpacingY;
					_label.transform.localPosition = enPos;
					break;
			}


			
			// A TextNubmer of -1 keeps the label's existing text; any other number replaces it
			// with the text GameDataManager returns for that number.
			if(_label.TextNubmer!=-1)
			{
				_label.text = GameDataManager.GetClass().GetText(_label.TextNubmer);
			}
			
			
			// Forces the label to rebuild so the new size, spacing and text appear at once.
			_label.MarkAsChanged();	// relayout
		}
	}
	
	void OnDestroy()
	{
		_label = null;

	}
}
