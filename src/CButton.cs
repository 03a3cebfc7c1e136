/*
 * Forwards NGUI OnClick and OnPress messages to delegate fields. A press sets m_bPress and m_bStay
 * and fires the press callbacks. While m_bStay is true, Update fires the stay callbacks every
 * frame. A release clears both flags and fires the release callbacks. A frame with no touches also
 * clears both, but does not fire the release callbacks. During a tutorial, clicks and presses are
 * dropped unless this object's hierarchy path is an active tutorial control.
 */
using UnityEngine;

public class CButton : MonoBehaviour 
{
	public UIButton m_uiBtn;
	public UIButtonScale m_uiBtnSclae;
	public DeleFuncBtn m_btnFun;
	public DeleFuncBtn m_btnFunPress;
	public DeleFuncBtn m_btnFunStay;
	public DeleFuncBtn m_btnFunRelease;
	public System.Action<int> m_btnFunPressWithIndex;
	public System.Action<int> m_btnFunReleaseWithIndex;
	public System.Action<int> m_btnFunStayWithIndex;
	public bool m_bPress;
	public bool m_bStay;

	/// <summary>
	/// A value of 0 plays sound 31, -1 plays nothing, and any other value is passed to PlayFx as
	/// the index.
	/// </summary>
	public int m_nClickFxSoundIndex;

	/// <summary>
	/// When true, Awake adds a UIButton if the object has none.
	/// </summary>
	public bool m_bAutoAddUiButton = true;
	public bool m_bActiveSound = true;

	public void SetActiveCollider( bool _bAcitve )
	{
		// Uses the BoxCollider if there is one, otherwise the CapsuleCollider.
		if( GetComponent<BoxCollider>() != null )
		{
			GetComponent<BoxCollider>().enabled = _bAcitve;
		}
		else 
		{
			GetComponent<CapsuleCollider>().enabled = _bAcitve;
		}
	}	

	public void SetActiveButton( bool _bAcitve )
	{
		if( m_uiBtn != null )
		{
			// immediateTween is static, so this affects every UIButton, not just this one.
			UIButton.immediateTween = false;
		}
		
		if( _bAcitve == true )
		{
			if( m_uiBtn != null )
				m_uiBtn.isEnabled = true;
		}
		else
		{
			if( m_uiBtn != null )
				m_uiBtn.isEnabled = false;

			// Returns the scale tween to its released state, so a disabled button is not left in
			// the pressed size.
			if( m_uiBtnSclae != null )
				m_uiBtnSclae.OnPress( false );
		}
	}

	public UISprite m_sprForCheck;

	public int m_nBtnIndex;

	UISprite m_sprBase;

	/// <summary>
	/// Alpha that SetCheck gives m_sprBase when there is no m_sprForCheck; m_fBaseAlpha is used for
	/// the unchecked state.
	/// </summary>
	public float m_fCheckAlpha;
	public float m_fBaseAlpha;

	void Awake()
	{
		// Awake replaces any inspector value of m_uiBtn and m_uiBtnSclae with the components on
		// this object.
		m_sprBase = this.GetComponent<UISprite>();
		this.m_uiBtn = GetComponent<UIButton>();

		if (this.m_uiBtn == null && this.m_bAutoAddUiButton == true)
		{
			this.m_uiBtn = gameObject.AddComponent<UIButton>(); // 없으면 만들어 줌.
		}
		this.m_uiBtnSclae = this.GetComponent<UIButtonScale>();
	}

	public void SetCheck( bool bValue )
	{
		// With a check sprite, only its object is toggled. Without one, the base sprite's alpha is
		// swapped. With neither, nothing happens.
		if( m_sprForCheck == null )
		{
			if( m_sprBase == null ) return;

			if( bValue == true )
			{
				m_sprBase.alpha = m_fCheckAlpha;
			}
			else
			{
				m_sprBase.alpha = m_fBaseAlpha;
			}
		}
		else
		{
			m_sprForCheck.gameObject.SetActive( bValue );
		}
	}

	void Update()
	{
		// Stay callbacks run before the touch check below, so each press gets at least one stay
		// call even when no touch is reported.
		if( m_bStay == true )
		{
			if( m_btnFunStay != null )
			{
				m_btnFunStay();
			}

			if( m_btnFunStayWithIndex != null )
			{
				m_btnFunStayWithIndex( m_nBtnIndex );
			}
		}

		// When no touches are reported, the pressed and stay state is cleared without calling the
		// release callbacks.
		if( Input.touchCount == 0 )
		{
			SetPress( false );
			m_bStay = false;
		}
	}
	
	void OnClick() 
	{
		if (BlockOnTutorial() == true) 
		{
			return;
		}

		m_bStay = false;
		
		if( m_bActiveSound )
		{
			if( m_nClickFxSoundIndex == 0 )
				SoundFXManager.GetClass().PlayFx(31, true, false); // default	
			else if( m_nClickFxSoundIndex != -1 )
				SoundFXManager.GetClass().PlayFx(m_nClickFxSoundIndex, true, false);
		}

		// The click callback is skipped while a level is loading.
		if( m_btnFun != null && !Application.isLoadingLevel )
		{
			m_btnFun();
		}
	}
	
	void OnPress(object pressed) 
	{
		if (BlockOnTutorial() == true) 
		{
			return;
		}

		// A second press while already pressed returns early, so press callbacks fire once per
		// press; a release is routed to OnRelease.
		if( (bool)pressed == true )
		{
			if( m_bPress == (bool)pressed )
			{
				return;
			}
		}
		else
		{
			OnRelease();
			return;
		}

		SetPress( true );
		m_bStay = true;

		if( m_btnFunPress != null )
		{
			m_btnFunPress();
		}

		if( m_btnFunPressWithIndex != null )
		{
			m_btnFunPressWithIndex( m_nBtnIndex );
		}


	}
	
	void OnHover()
	{
	}
	
	void OnRelease()
	{
		SetPress( false );
		
		m_bStay = false;

		if( m_btnFunRelease != null )
		{
			m_btnFunRelease();
		}

		if( m_btnFunReleaseWithIndex != null )
		{
			m_btnFunReleaseWithIndex( m_nBtnIndex );
		}

	}

	public void SetBtnAlpha( float _fAlpha )
	{
		// Uses this object's own sprite, or the first one found in its children.
		UISprite sprite = GetComponent<UISprite>();
		if( sprite == null )
		{
			sprite = GetComponentInChildren<UISprite>(); // 없으면 no!~
		}

		if( sprite )
		{
			sprite.alpha = _fAlpha;
		}

		// Covers every active label on this object and its children.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		if( labels != null )
		{
			for( int i = 0; i < labels.Length; i++ )
			{
				labels[i].alpha = _fAlpha;
			}
		}
	}

	public void SetBtnColor( Color c )
	{
		UISprite sprite = GetComponent<UISprite>();
		if( sprite == null )
		{
			sprite = GetComponentInChildren<UISprite>(); // 없으면 no!~
		}
		
		if( sprite )
		{
			sprite.color = c;
		}

		// Same lookup as SetBtnAlpha, but sets the color instead of the alpha.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		if( labels != null )
		{
			for( int i = 0; i < labels.Length; i++ )
			{
				labels[i].color = c;
			}
		}
	}

	    void SetPress(bool value) 
	    {
		    if (m_bPress == value)
		    {
			    return;
		    }
		    
		    m_bPress = value;
	    }


	// determine at clickable current Status;
	bool BlockOnTutorial() 
	{
		// Blocks input only while a tutorial is running and this object's hierarchy path is not
		// one of its active controls; otherwise input passes.
		if (TutorialManager.Instance.IS_PLAYING || TutorialManager.Instance.IS_PLAYING_TIME_LIMIT_TUTORIAL) // activate tutorial status
		{
			string id = NGUITools.GetHierarchy2(gameObject);
			if (TutorialManager.Instance.IsTutorialActiveControl(id)) // list on tutorial target
			{
				// it possible;
				return false;
			}
			return true;
		}
		
		return false;
	}
}
