// Stand-in for NGUI's UIWidget: the shared state of a drawn element (colour, alpha, size). Nothing is
// drawn; the widget keeps what the scripts set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	/// <summary>Which side follows the other when the widget is resized.</summary>
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;

	int m_width = 100;
	int m_height = 100;
	AspectRatioSource m_keepAspectRatio = AspectRatioSource.Free;
	float m_aspectRatio = 1f;

	/// <summary>The colour's alpha.</summary>
	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public int width
	{
		get { return m_width; }
		set
		{
			m_width = Mathf.Max(value, 0);
			if (m_keepAspectRatio == AspectRatioSource.BasedOnWidth) m_height = Mathf.RoundToInt(m_width / m_aspectRatio);
		}
	}

	public int height
	{
		get { return m_height; }
		set
		{
			m_height = Mathf.Max(value, 0);
			if (m_keepAspectRatio == AspectRatioSource.BasedOnHeight) m_width = Mathf.RoundToInt(m_height * m_aspectRatio);
		}
	}

	/// <summary>Keeps the current width to height ratio when one side changes.</summary>
	public AspectRatioSource keepAspectRatio
	{
		get { return m_keepAspectRatio; }
		set
		{
			m_keepAspectRatio = value;
			if (m_height > 0 && m_width > 0) m_aspectRatio = (float)m_width / m_height;
		}
	}

	/// <summary>The widget's content changed: recomputes what depends on it.</summary>
	public virtual void MarkAsChanged() { }
}
