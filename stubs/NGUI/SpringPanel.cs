// Stand-in for NGUI's SpringPanel: moves a panel's local position to a target, closing a part of
// the distance each frame set by the strength, and stops there.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	Vector3 m_target;
	float m_strength = 10f;

	/// <summary>Starts (or redirects) the spring of go's panel toward pos.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.m_target = pos;
		sp.m_strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - Mathf.Exp(-m_strength * Time.deltaTime);
		pos = Vector3.Lerp(pos, m_target, t);
		if ((pos - m_target).sqrMagnitude < 0.0001f)
		{
			pos = m_target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
