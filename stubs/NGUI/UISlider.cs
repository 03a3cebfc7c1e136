// Stand-in for NGUI's UISlider: a value from 0 to 1. When a drag of its thumb ends (the engine's
// OnDragEnd message), onDragFinished runs.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Action onDragFinished;

	float m_value;

	public float value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}

	void OnDragEnd()
	{
		if (onDragFinished != null) onDragFinished();
	}
}
