/*
 * Doubly linked list nodes that pair a data index with a GameObject and link that object back to
 * its node when the index changes.
 */
using UnityEngine;

public class ListItemBase
{
	// 이전 노드
	public ListItemBase Prev;
	// 다음 노드
	public ListItemBase Next;

	public ListItemBase()
	{
		Prev = Next = null;
	}
}

public class UIListItem : ListItemBase
{
	// 데이타 번호
	public int Index;
	// 인덱스가 부여될 오브젝트
	public GameObject Target;

	public UIListItem()
	{
		// -1 means no data yet, so the first SetIndex with any other value always runs.
		Index = -1;
		Target = null;
	}

	public void SetIndex(int index)
	{
		// 인덱스가 변함있는 경우에만
		if(Index != index)
		{
			// 인덱스 저장
			Index = index;

			// 데이타 변경이 되었음을 알려줌
			if(Target != null)
			{
				cUIScrollListBase listData = Target.GetComponent<cUIScrollListBase>();
				if(listData != null) listData.ListItem = this;
				else
				{
					listData = Target.AddComponent<cUIScrollListBase>();
					listData.ListItem = this;
				}
			}
		}
	}
}
