/*
 * Slides this object along x between hidePosX and destinyPosX, with y fixed at 22, when the On and
 * Off buttons are pressed. Each move adds a TweenPosition and destroys it when it finishes. bHide
 * tracks which end the panel is at, and bPlay blocks new presses while a tween runs. The On button
 * is hidden while the panel is out and reappears only after the hide slide ends.
 */
using UnityEngine;

public class CUIButtonTweenMove : MonoBehaviour {
    public CButton m_btnToggleOn;
    public CButton m_btnToggleOff;
    public string[] spr_on_off;

    public AnimationCurve m_AniCurve;
    public float hidePosX = 500;
    public float destinyPosX = 500;
    bool bHide = true;

    public float m_nDuration = 1.0f;

    bool bPlay;

    void Start() {

        m_btnToggleOn.m_btnFun = ButtonShow;
        m_btnToggleOff.m_btnFun = ButtonHide;
        // spr_on_off needs at least one entry; index 0 is the On button's sprite.
        m_btnToggleOn.gameObject.GetComponent<UISprite>().spriteName = spr_on_off[0];
    }

    public void ButtonShow() {

        if (bPlay)
            return;

        if (bHide) {
            // If a TweenPosition is already on the object, no slide plays, but bHide still flips
            // and the On button is still hidden.
            if (gameObject.GetComponent<TweenPosition>() == null) {
                bPlay = true;
                TweenPosition tween = gameObject.AddComponent<TweenPosition>();
                tween.from = new Vector3(hidePosX, 22, 0);
                tween.to = new Vector3(destinyPosX, 22, 0);
                tween.duration = m_nDuration;
                tween.animationCurve = m_AniCurve;
                tween.SetOnFinished(delegate() {
                    Destroy(tween);
                    bPlay = false;
                });
                tween.PlayForward();
            }
            m_btnToggleOn.gameObject.GetComponent<UISprite>().spriteName = string.Empty;
            m_btnToggleOn.gameObject.SetActive(false);
            bHide = false;
        }

        
    }
    public void ButtonHide() {
        if (bPlay)
            return;

        if (!bHide) {

            if (gameObject.GetComponent<TweenPosition>() == null) {
                bPlay = true;
                TweenPosition tween = gameObject.AddComponent<TweenPosition>();
                tween.from = new Vector3(destinyPosX, 22, 0);
                tween.to = new Vector3(hidePosX, 22, 0); 
                tween.duration = m_nDuration;
                tween.SetOnFinished(delegate() {
                    Destroy(tween);
                    bPlay = false;
                    m_btnToggleOn.gameObject.SetActive(true);
                });
                tween.PlayForward();
            }
            m_btnToggleOn.gameObject.GetComponent<UISprite>().spriteName = spr_on_off[0];
            bHide = true;
        }
    }
}
