/*
 * Moves its object from a start position to an end position along a curve built by UtilityEx from
 * three points. The trip takes 1 / m_fSpeed seconds, and the object hides 0.2 s after it arrives.
 */
using UnityEngine;

public class BezierEffect : MonoBehaviour
{
	public float m_fSpeed = 1f;

	public int randomX1;

	public int randomX2;

	public int randomY1;

	public int randomY2;

	private float m_fNowStep;

	private bool isChase;

	private Vector3 pos1;

	private Vector3 pos2;

	private Vector3 pos3;

	public void SetBezierVector(Vector3 pos_start, Vector3 pos_end)
	{
		base.gameObject.SetActive(true);
		m_fNowStep = 0f;
		pos1 = pos_start;
		pos3 = pos_end;
		// The middle point sits at the horizontal midpoint plus a random integer offset from
		// randomX1 up to but not including randomX2, and at the start height plus an offset from
		// the Y range. Example: with start x 0, end x 200 and an X range of -20 to 20, x falls
		// between 80 and 119.
		float num = pos1.x + (pos3.x - pos1.x) / 2f;
		float y = pos_start.y;
		int x = Random.Range((int)num + randomX1, (int)num + randomX2);
		int y2 = Random.Range((int)y + randomY1, (int)y + randomY2);
		pos2 = new Vector3(x, y2, 0f);
		isChase = true;
	}

	private void Hide()
	{
		base.gameObject.SetActive(false);
		base.gameObject.transform.localPosition = pos1;
	}

	private void Update()
	{
		if (isChase)
		{
			m_fNowStep += Time.deltaTime * m_fSpeed;
			// On the last frame the step is clamped and the object is not moved, so it stays where
			// the previous frame left it.
			if (m_fNowStep >= 1f)
			{
				m_fNowStep = 1f;
				isChase = false;
				Invoke("Hide", 0.2f);
			}
			else
			{
				base.gameObject.transform.localPosition = UtilityEx.GetVector3Bezier3Curve(pos1, pos2, pos3, m_fNowStep);
			}
		}
	}
}
