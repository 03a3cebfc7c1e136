/*
 * A drag-and-drop skill book icon that raises its drawing depth while it is dragged and forwards
 * clicks to ClickListener.
 */
using UnityEngine;
using System;
using the_nine_messages_game_skillbook;
using the_nine_messages_game_skill;


public class DraggableSkillBookIcon : UIDragDropItem
{
	public enum eIconType
	{
		None,
		Equip_Book,
		Slot_Book,
	}

	public eIconType    IconType;
	public int          AdjustDepthWhenDragging = 20;
	public Action       ClickListener = () => { };

	protected override void OnDragDropStart()
	{
		base.OnDragDropStart();
		// Adds a UIPanel if one is missing so the depth applies to this icon during the drag.
		UIPanel p = this.gameObject.GetComponent<UIPanel>();
		if (p == null)
			p = this.gameObject.AddComponent<UIPanel>();

		p.depth = AdjustDepthWhenDragging;
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);
	}

	void OnClick()
	{
		ClickListener.Invoke();
	}
}
