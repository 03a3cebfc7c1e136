using UnityEngine;

/// <summary>
/// Plays its object's animation once after the tween's delay: over the tween's duration the
/// animation's clips run from their start to their end.
/// </summary>
public class TweenAnimationDelay : UITweener
{
	Animation m_animation;

	/// <summary>
	/// Rewinds the animation and plays it again after the delay.
	/// </summary>
	public void DelayPlayAction()
	{
		ResetToBeginning();
		PlayForward();
	}

	protected override void OnUpdate(float t)
	{
		if (m_animation == null)
			m_animation = GetComponent<Animation>();
		if (m_animation == null)
			return;

		foreach (AnimationState state in m_animation)
			state.normalizedTime = Mathf.Clamp01(t);
	}
}
