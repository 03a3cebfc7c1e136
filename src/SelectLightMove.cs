/*
 * Plays a one-shot light sweep: the object appears, fades from opaque to clear while sliding from
 * x 0 to 350 at y 45 over m_play_time, and hides itself when the slide ends.
 */
using UnityEngine;

public class SelectLightMove : MonoBehaviour {
    public float m_play_time;

	public void LightMoveAction()
	{

        this.gameObject.SetActive(true);

        TweenAlpha al = this.gameObject.GetComponent<TweenAlpha>();
        al.ResetToBeginning();
        al.from = 1f;
        al.to = 0f;
        al.duration = m_play_time;
        al.PlayForward();


        TweenPosition pos = this.gameObject.GetComponent<TweenPosition>();
        pos.ResetToBeginning();
        pos.from = new Vector3(0f, 45f, 0f);
        pos.to = new Vector3(350f, 45f, 0f);
        pos.duration = m_play_time;
        pos.SetOnFinished(() =>
        {
            this.gameObject.SetActive(false);
        });
        pos.PlayForward();
	}
}
