using UnityEngine;

/// <summary>
/// Plays its object's animation once after the tween's delay: over the tween's duration the
/// animation's clips run from their start to their end.
/// </summary>
public class TweenAnimationDelay : UITweener
{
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
		Animation anim = GetComponent<Animation>();
		if (anim == null)
			return;

		foreach (AnimationState state in anim)
			state.normalizedTime = Mathf.Clamp01(t);
	}
}
