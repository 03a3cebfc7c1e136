// Stand-in for the scroll list used with NGUI: a list of rows made from a template (the scene's
// itemPrefab; an empty object without one), kept under the list's grid in row order. Reposition
// lays them out through the grid.
using System.Collections.Generic;
using UnityEngine;

public class NGUIScrollList : MonoBehaviour
{
	public GameObject itemPrefab;

	readonly List<GameObject> m_items = new List<GameObject>();
	UIGrid m_grid;

	/// <summary>Finds the grid the rows go under (one in the list's children, or one added here).</summary>
	public void Init()
	{
		m_grid = GetComponentInChildren<UIGrid>(true);
		if (m_grid == null) m_grid = gameObject.AddComponent<UIGrid>();
	}

	/// <summary>Makes count new rows and puts them at index (clamped to the list) in row order.</summary>
	public void AddItem(int index, int count, bool reposition = false)
	{
		if (m_grid == null) Init();
		index = Mathf.Clamp(index, 0, m_items.Count);
		for (int i = 0; i < count; i++)
		{
			GameObject row = NGUITools.AddChild(m_grid.gameObject, itemPrefab);
			row.SetActive(true);
			m_items.Insert(index + i, row);
		}
		for (int i = 0; i < m_items.Count; i++) m_items[i].transform.SetSiblingIndex(i);
		if (reposition) Reposition();
	}

	/// <summary>The row at index, or null when there is none.</summary>
	public GameObject GetItem(int index)
	{
		return index >= 0 && index < m_items.Count ? m_items[index] : null;
	}

	/// <summary>Removes every row; the row objects go at the end of the frame.</summary>
	public void RemoveAllItems()
	{
		foreach (GameObject row in m_items)
			if (row != null) Destroy(row);
		m_items.Clear();
	}

	public void Reposition()
	{
		if (m_grid != null) m_grid.Reposition();
	}
}
