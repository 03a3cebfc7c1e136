// Stand-in for NGUI's tweens: UITweener, the shared part, and TweenAlpha, TweenPosition,
// TweenRotation and TweenScale. An enabled tween plays: after its delay it moves its value from
// `from` to `to` over its duration (shaped by its curve: straight unless one is given), then stops
// (disables itself) and runs its finished handlers. PlayForward and Play(false) choose the direction;
// ResetToBeginning puts the value back at the start of that direction and restarts the delay.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	readonly List<Action> m_onFinished = new List<Action>();
	float m_factor;
	bool m_forward = true;
	float m_delayLeft;
	bool m_delayPending = true;

	/// <summary>Makes handler the only thing run when the tween finishes.</summary>
	public void SetOnFinished(Action handler)
	{
		m_onFinished.Clear();
		if (handler != null) m_onFinished.Add(handler);
	}

	public void PlayForward() { Play(true); }

	public void Play(bool forward)
	{
		m_forward = forward;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		m_factor = m_forward ? 0f : 1f;
		m_delayPending = true;
		Apply(m_factor);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (m_delayPending)
		{
			m_delayPending = false;
			m_delayLeft = delay;
		}
		if (m_delayLeft > 0f)
		{
			m_delayLeft -= dt;
			if (m_delayLeft > 0f) return;
			dt = -m_delayLeft;
		}
		float step = duration > 0f ? dt / duration : 1f;
		m_factor = Mathf.Clamp01(m_factor + (m_forward ? step : -step));
		Apply(m_factor);
		if (m_forward ? m_factor >= 1f : m_factor <= 0f)
		{
			// Played to the end: the next play starts over from the other end.
			m_factor = m_forward ? 0f : 1f;
			m_delayPending = true;
			enabled = false;
			foreach (Action handler in m_onFinished.ToArray()) handler();
		}
	}

	/// <summary>Sets the tweened value at factor (0: from, 1: to).</summary>
	void Apply(float factor)
	{
		float t = animationCurve != null ? animationCurve.Evaluate(factor) : factor;
		OnUpdate(t);
	}

	/// <summary>Sets the value t of the way from `from` to `to` (t may leave 0..1 with a curve).</summary>
	protected abstract void OnUpdate(float t);
}

/// <summary>Tweens the alpha of the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float t)
	{
		float a = Mathf.LerpUnclamped(from, to, t);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = a;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.alpha = a;
	}
}

/// <summary>Tweens its object's local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) { transform.localPosition = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>Tweens its object's local rotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, t)); }
}

/// <summary>Tweens its object's local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float t) { transform.localScale = Vector3.LerpUnclamped(from, to, t); }
}
