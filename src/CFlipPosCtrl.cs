/*
 * Turns a ring of display items through a fixed set of slot positions. Each item holds a base
 * slot, a target slot and a step from 0 to 1. Start places each item in the slot of the same
 * index, hands the drag handler its three selection callbacks and gives every item a link back to
 * this controller. A left or right move gives every item a new target and resets its step, and
 * Update then advances the steps until they reach 1. Selecting the centre item sends the message
 * named at the centre index to the target object.
 */
using UnityEngine;

public class CFlipPosCtrl : MonoBehaviour
{
	public CFlipPosInfo[] m_flipPosInfos; // 保存位置信息列表
	public CFlipPosItem[] m_flipItems; // 具体显示物体的控制器编号相应

	/// <summary>
	/// Wraps over the slot count and is used as an index into m_flipItems and m_strSelectFuncs.
	/// </summary>
	public int m_nNowIndex=0; // 当前中心点物体,编号

	public CButton m_btnLeft=null; // 左侧移动按钮
	public CButton m_btnRight=null; // 右侧移动按钮

	/// <summary>
	/// Set by GoMoveLeft and GoMoveRight and cleared by Update, so a move cannot start while
	/// another is still animating.
	/// </summary>
	public bool m_bMoveing=false; // 漂移中
	public bool m_bLeft; // 左向移动

	public UISprite m_sprSelectLight=null; // 选择光效

	public CFlipPosDrag m_flipPosDrag=null; // 拖拽控制器

	public GameObject m_objSelectMsgTarget=null; // 物体被触发,触发消息对象
	public string[] m_strSelectFuncs; // 对应触发函数列表

	void OnDestroy()
	{
		for(int i=0;i<m_flipPosInfos.Length;i++)
		{
			m_flipPosInfos[i]=null;
		}

		for(int i=0;i<m_flipItems.Length;i++)
		{
			m_flipItems[i]=null;
		}

		m_btnRight=null; // 右侧移动按钮
		m_btnLeft=null; // 左侧移动按钮
		m_sprSelectLight=null; // 选择光效
		m_flipPosDrag=null; // 拖拽控制器
		m_objSelectMsgTarget=null; // 物体被触发,触发消息对象
	}

	// Use this for initialization
	void Start()
	{
		SetStartTarget();


		m_flipPosDrag.m_funcVoid=OnSelectItem;
		m_flipPosDrag.m_funcClickStart=OnStartSelectItem;
		m_flipPosDrag.m_funcClickCancel=OnCancelSelectItem;

		for(int i=0;i<m_flipItems.Length;i++)
		{
			m_flipItems[i].m_flipCtrl=this;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// The select light shows only while the ring is at rest.
		if(m_bMoveing==false)
		{
			if(m_sprSelectLight!=null)
			{
				m_sprSelectLight.alpha=1;
			}
			return;
		}

		if(m_sprSelectLight!=null)
		{
			m_sprSelectLight.alpha=0;
		}

		// All steps are reset to 0 together, so they reach 1 in the same frame. At 60 fps each
		// frame adds about 0.1, so a move takes about 10 frames (about 1/6 s).
		for(int i=0;i<m_flipItems.Length;i++)
		{
			m_flipItems[i].m_fStep+=Time.deltaTime*6;
			if(m_flipItems[i].m_fStep>=1)
			{
				m_flipItems[i].m_fStep=1;
				m_bMoveing=false;
			}
		}
	}

	/**
	 * @brief 设置起始点物体
	 * */
	public void SetStartTarget()
	{
		for(int i=0;i<m_flipItems.Length;i++)
		{
			// Indexes the slot list with the item index, so there must be at least as many slots
			// as items.
			m_flipItems[i].m_BasePosInfo=m_flipPosInfos[i];
			m_flipItems[i].m_targetPosInfo=m_flipPosInfos[i];
			m_flipItems[i].m_fStep=1;
			m_flipItems[i].m_nTargetIndex=i;
		}
	}

	/**
	 * @brief 向左移动
	 * */
	public void GoMoveLeft()
	{
		if(m_bMoveing)
		{
			return;
		}

		m_bLeft=true;
		m_bMoveing=true;
		// The centre index steps opposite to the item targets. Items move up one slot, so the item
		// that lands in a given slot is the one that was one index below it.
		m_nNowIndex--;
		if(m_nNowIndex<0)
		{
			m_nNowIndex=m_flipPosInfos.Length-1;
		}

		// Targets wrap at the item count. With 5 items, the item at slot 4 moves to slot 0.
		for(int i=0;i<m_flipItems.Length;i++)
		{
			m_flipItems[i].m_nTargetIndex++;
			if(m_flipItems[i].m_nTargetIndex>=m_flipItems.Length)
			{
				m_flipItems[i].m_nTargetIndex=0;
			}
			m_flipItems[i].m_targetPosInfo=m_flipPosInfos[m_flipItems[i].m_nTargetIndex];
			m_flipItems[i].m_fStep=0;
		}
	}

	/**
	 * @brief 向右移动
	 * */
	public void GoMoveRight()
	{
		if(m_bMoveing)
		{
			return;
		}

		m_bLeft=false;
		m_bMoveing=true;
		m_nNowIndex++;
		if(m_nNowIndex>=m_flipPosInfos.Length)
		{
			m_nNowIndex=0;
		}

		for(int i=0;i<m_flipItems.Length;i++)
		{
			m_flipItems[i].m_nTargetIndex--;
			if(m_flipItems[i].m_nTargetIndex<0)
			{
				m_flipItems[i].m_nTargetIndex=m_flipItems.Length-1;
			}
			m_flipItems[i].m_targetPosInfo=m_flipPosInfos[m_flipItems[i].m_nTargetIndex];
			m_flipItems[i].m_fStep=0;
		}
	}

	/**
	 * @brief 中点物体开始被选择
	 * */
	public void OnStartSelectItem()
	{
		// Marks the current centre item as pressed. OnCancelSelectItem and OnSelectItem clear the
		// mark again.
		m_flipItems[m_nNowIndex].m_bClick=true;
	}

	/**
	 * @brief 中点物体取消选择
	 * */
	public void OnCancelSelectItem()
	{
		m_flipItems[m_nNowIndex].m_bClick=false;
	}

	/**
	 * @brief 中点物体被选择
	 * */
	public void OnSelectItem()
	{
		m_flipItems[m_nNowIndex].m_bClick=false;

		// A message is sent only if a target exists and there is a function name for this centre
		// index. DontRequireReceiver means nothing fails when no script on the target handles it.
		if(m_objSelectMsgTarget!=null
		   &&m_strSelectFuncs!=null
		   &&m_strSelectFuncs.Length>m_nNowIndex)
		{
			m_objSelectMsgTarget.SendMessage(m_strSelectFuncs[m_nNowIndex],
											 SendMessageOptions.DontRequireReceiver);
		}
	}
}
