// Stand-in for NGUI's UIGrid: lays out its active children in cells, in their order: along a row
// of maxPerLine cells (0: one row), then the next row below.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
			i++;
		}
	}
}
