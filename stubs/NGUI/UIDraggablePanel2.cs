// Stand-in for the draggable list panel used with NGUI (UIDraggablePanel2): a scrolling list of
// rows, one UIListItem per data row, each with a row object made from the template (the scene's
// itemPrefab; an empty object without one) and placed itemOffset after the one before (the first
// where the template stands). The panel keeps its scroll position (the content's offset from where
// it started) and momentum. UIListItem is the game's own class, so this file builds with the game
// (src/Game.csproj links it), not with the other stand-ins.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel2 : MonoBehaviour
{
	public GameObject itemPrefab;
	public Vector3 itemOffset = new Vector3(0f, -100f, 0f);

	/// <summary>The rows, in data order.</summary>
	public List<UIListItem> mList = new List<UIListItem>();
	public Vector3 currentMomentum = Vector3.zero;

	Vector3 m_origin;
	bool m_hasOrigin;

	void Awake()
	{
		m_origin = transform.localPosition;
		m_hasOrigin = true;
	}

	/// <summary>Builds count rows, fills each through fill(row, index) and, unless dontReset, scrolls
	/// back to the start.</summary>
	public void Init(int count, Action<UIListItem, int> fill, bool dontReset = false)
	{
		RemoveAll();
		Vector3 first = itemPrefab != null ? itemPrefab.transform.localPosition : Vector3.zero;
		UIListItem prev = null;
		for (int i = 0; i < count; i++)
		{
			GameObject row = NGUITools.AddChild(gameObject, itemPrefab);
			row.SetActive(true);
			row.transform.localPosition = first + itemOffset * i;
			UIListItem item = new UIListItem();
			item.Target = row;
			item.SetIndex(i);
			item.Prev = prev;
			if (prev != null) prev.Next = item;
			prev = item;
			mList.Add(item);
		}
		foreach (UIListItem item in mList.ToArray())
			if (fill != null) fill(item, item.Index);
		if (!dontReset) ResetPosition();
	}

	/// <summary>Fills every row again.</summary>
	public void Refresh(Action<UIListItem, int> fill)
	{
		foreach (UIListItem item in mList.ToArray())
			if (fill != null) fill(item, item.Index);
	}

	/// <summary>Removes every row; the row objects go at the end of the frame.</summary>
	public void RemoveAll()
	{
		foreach (UIListItem item in mList)
			if (item.Target != null) Destroy(item.Target);
		mList.Clear();
	}

	/// <summary>Stops a spring moving the panel.</summary>
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Scrolls to offset pos from the start.</summary>
	public void MoveAbsolute(Vector3 pos)
	{
		if (!m_hasOrigin)
		{
			m_origin = transform.localPosition;
			m_hasOrigin = true;
		}
		transform.localPosition = m_origin + pos;
	}

	/// <summary>Stops all motion and scrolls back to the start.</summary>
	public void ResetPosition()
	{
		DisableSpring();
		currentMomentum = Vector3.zero;
		MoveAbsolute(Vector3.zero);
	}

	/// <summary>Scrolls so that the last row stands where the first one does at the start.</summary>
	public void GoEndPos()
	{
		DisableSpring();
		currentMomentum = Vector3.zero;
		MoveAbsolute(mList.Count > 0 ? -(itemOffset * (mList.Count - 1)) : Vector3.zero);
	}

	public void OnDestroy()
	{
		RemoveAll();
	}
}
