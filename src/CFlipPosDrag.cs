/*
 * Turns press and drag events into carousel moves and clicks. The first drag event of a gesture
 * that is at least 5 units wide in x moves the controller once. That move latches drag mode until
 * release and cancels the pending click. A release without such a drag fires the select callback
 * instead.
 */
using UnityEngine;

public class CFlipPosDrag : MonoBehaviour
{
	public CFlipPosCtrl m_flipPosCtrl=null;
	public bool m_bDragMode=false;
	public DeleFuncVoid m_funcVoid=null;
	public DeleFuncVoid m_funcClickStart=null;
	public DeleFuncVoid m_funcClickCancel=null;
	
	public bool m_bPress=false;

	void OnDestroy()
	{
		m_flipPosCtrl=null;
		m_funcVoid=null;
		m_funcClickStart=null;
		m_funcClickCancel=null;
	}

	void OnDrag(Vector2 delta)
	{
		// Once drag mode is latched, later drag events in the same gesture are ignored, so one
		// gesture gives at most one move.
		if(m_bDragMode)
		{
			return;
		}

		if(Mathf.Abs(delta.x)>=5.0f)
		{
			m_bDragMode=true;
		}
		
		if(m_bDragMode)
		{
			if(delta.x<0)
			{
				m_flipPosCtrl.GoMoveLeft();
			}
			else if(delta.x>0)
			{
				m_flipPosCtrl.GoMoveRight();
			}
		}
		
		if(m_bDragMode && m_funcClickCancel!=null)
		{
			m_funcClickCancel();
		}
	}
	
	void OnDragOut()
	{
	}
	
	void OnPress(object pressed)
	{
		if((bool)pressed==false)
		{
			if(m_bDragMode==false && m_funcVoid!=null)
			{
				m_funcVoid();
			}
			m_bDragMode=false;
		}
		else
		{
			if(m_bPress==false && m_funcClickStart!=null)
			{
				m_funcClickStart();
			}
		}
		// Stores the press state, so a repeated press-down does not fire the click-start callback
		// again.
		m_bPress=(bool)pressed;
	}
}
