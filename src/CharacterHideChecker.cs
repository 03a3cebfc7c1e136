using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the followed character visible: while running, scenery whose collider stands between the
/// camera and the target has its renderers switched off, and switched back on once it no longer
/// blocks the view.
/// </summary>
public class CharacterHideChecker : MonoBehaviour
{
	public bool IsRunning = false;

	// Checks per second are limited; the scene's colliders are scanned each time.
	public float m_fCheckGap = 0.2f;

	Camera m_camera;
	GameObject m_objTarget;

	float m_fNowCheckTime = 0.0f;

	readonly List<Renderer> m_listHidden = new List<Renderer>();

	public void SetCamera(Camera cam)
	{
		m_camera = cam;
	}

	public void SetTarget(GameObject objTarget)
	{
		m_objTarget = objTarget;
	}

	/// <summary>
	/// Hidden scenery comes back when the checker stops (disabled, or destroyed with its scene).
	/// </summary>
	void OnDisable()
	{
		ShowAll();
	}

	void Update()
	{
		if (IsRunning == false || m_camera == null || m_objTarget == null)
		{
			ShowAll();
			return;
		}

		m_fNowCheckTime += Time.deltaTime;
		if (m_fNowCheckTime < m_fCheckGap)
		{
			return;
		}
		m_fNowCheckTime = 0.0f;

		Vector3 from = m_camera.transform.position;
		Vector3 to = m_objTarget.transform.position;

		List<Renderer> listBlock = new List<Renderer>();

		Collider[] colliders = FindObjectsOfType<Collider>();
		for (int i = 0; i < colliders.Length; ++i)
		{
			Collider col = colliders[i];
			if (col == null || col.enabled == false || col.gameObject.activeInHierarchy == false)
				continue;

			// Characters never hide each other.
			if (col.GetComponentInParent<Character>() != null)
				continue;

			Vector3 centre = col.transform.position;
			Vector3 extents = col.bounds.extents;

			if (SegmentHitsBox(from, to, centre - extents, centre + extents))
			{
				listBlock.AddRange(col.GetComponentsInChildren<Renderer>());
			}
		}

		// Back on: renderers that no longer block.
		for (int i = m_listHidden.Count - 1; i >= 0; --i)
		{
			if (listBlock.Contains(m_listHidden[i]) == false)
			{
				if (m_listHidden[i] != null)
					m_listHidden[i].enabled = true;

				m_listHidden.RemoveAt(i);
			}
		}

		// Off: renderers that block now.
		for (int i = 0; i < listBlock.Count; ++i)
		{
			Renderer renderer = listBlock[i];
			if (renderer != null && renderer.enabled && m_listHidden.Contains(renderer) == false)
			{
				renderer.enabled = false;
				m_listHidden.Add(renderer);
			}
		}
	}

	void ShowAll()
	{
		for (int i = 0; i < m_listHidden.Count; ++i)
		{
			if (m_listHidden[i] != null)
				m_listHidden[i].enabled = true;
		}

		m_listHidden.Clear();
	}

	/// <summary>
	/// Whether the segment from a to b passes through the axis-aligned box lo..hi.
	/// </summary>
	static bool SegmentHitsBox(Vector3 a, Vector3 b, Vector3 lo, Vector3 hi)
	{
		Vector3 d = b - a;
		float tNear = 0.0f;
		float tFar = 1.0f;

		for (int i = 0; i < 3; ++i)
		{
			if (Mathf.Abs(d[i]) < 0.000001f)
			{
				if (a[i] < lo[i] || a[i] > hi[i])
					return false;
				continue;
			}

			float t1 = (lo[i] - a[i]) / d[i];
			float t2 = (hi[i] - a[i]) / d[i];

			tNear = Mathf.Max(tNear, Mathf.Min(t1, t2));
			tFar = Mathf.Min(tFar, Mathf.Max(t1, t2));

			if (tNear > tFar)
				return false;
		}

		return true;
	}
}
