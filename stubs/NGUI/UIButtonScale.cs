// Stand-in for NGUI's UIButtonScale: while pressed, the button grows by the pressed factor; on
// release it returns to its own scale. The engine sends OnPress; scripts may call it too.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 m_scale;
	bool m_isPressed;

	public void OnPress(bool isPressed)
	{
		if (isPressed == m_isPressed) return;
		m_isPressed = isPressed;
		if (isPressed)
		{
			m_scale = transform.localScale;
			transform.localScale = Vector3.Scale(m_scale, pressed);
		}
		else transform.localScale = m_scale;
	}
}
