/*
 * Shows a wave alarm message by scaling its label up from zero, waits m_delayTime seconds, then
 * hides it by fading or vertical squashing and deactivates the object. Enabling loads the alarm
 * background atlas material and disabling unloads it, so deactivating at the end of a hide also
 * releases the atlas. The show tween's finish callback reveals obj_wave_color and schedules
 * HideAction.
 */
using UnityEngine;

public class WaveAlarmPiece : MonoBehaviour
{
    public UILabel lbl_msg;
    public UILabel lbl_msg_sub;
    public GameObject obj_wave_color;

    public float m_playTime; //UI Tween 재생 시간
    public bool isHideAlpha;

    //Tween Value값
    public AnimationCurve m_show_curve;
    public AnimationCurve m_hide_curve;

    public float m_delayTime = 1f;      //Show 이후의 몇초 뒤에 사라질 것인가에 대한 것


    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.AlarmBGAtlas, false);
    }

    void OnDisable()
    {
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AlarmBGAtlas);
        }
    }

    //메세지를 보여준다.
    public void Show(string main_msg, string sub_msg = "")
    {
        gameObject.SetActive(true);

        lbl_msg.text = main_msg;

        if (lbl_msg_sub != null)
        {
            lbl_msg_sub.text = sub_msg;
        }

        if (obj_wave_color != null)
        {
            obj_wave_color.SetActive(false);
        }

        // Reset because an earlier alpha hide leaves the label at zero alpha.
        lbl_msg.alpha = 1;

        //메세지를 보여줄 때 실행될 데이터
        TweenScale tween;
        if (lbl_msg.gameObject.GetComponent<TweenScale>() == null)
        {
            tween = lbl_msg.gameObject.AddComponent<TweenScale>();
        }
        else
        {
            // The scale tween is replaced rather than reused, so each show restarts from zero
            // scale with current settings.
            Destroy(lbl_msg.gameObject.GetComponent<TweenScale>());
            tween = lbl_msg.gameObject.AddComponent<TweenScale>();
        }

        if (lbl_msg.gameObject.GetComponent<TweenAlpha>())
        {
            // Removes a fade tween left from an earlier hide so it stops changing the label's
            // alpha.
            Destroy(lbl_msg.gameObject.GetComponent<TweenAlpha>());
        }

        tween.from = new Vector3(0f, 0f, 0f);
        tween.to = new Vector3(1f, 1f, 1f);
        tween.duration = m_playTime;
        tween.animationCurve = m_show_curve;
        tween.SetOnFinished(
            () =>
            {
                Destroy(tween);

                if (obj_wave_color != null)
                {
                    obj_wave_color.SetActive(true);
                }
                // HideAction is found by name, so renaming it stops the hide.
                Invoke("HideAction", m_delayTime);
            }
        );

        tween.PlayForward();
    }

    void HideAction()
    {
        //알파값을 변경시키면서 종료시키는 모션 취할 시
        if (isHideAlpha)
        {
            // The fade always lasts 0.5 seconds and uses neither m_playTime nor the curves.
            TweenAlpha tween = lbl_msg.gameObject.AddComponent<TweenAlpha>();
            tween.from = 1f;
            tween.to = 0f;
            tween.duration = 0.5f;
            tween.SetOnFinished(
                () =>
                {
                    Destroy(tween);
                    gameObject.SetActive(false);
                }
            );
            tween.PlayForward();
        }
        else
        {
            TweenScale tween;

            tween = lbl_msg.gameObject.AddComponent<TweenScale>();
            tween.from = new Vector3(1f, 1f, 1f);
            // Only Y goes to zero, so the label flattens vertically.
            tween.to = new Vector3(1f, 0, 1f);
            tween.animationCurve = m_hide_curve;
            tween.duration = m_playTime;
            tween.SetOnFinished(
                () =>
                {
                    Destroy(tween);
                    gameObject.SetActive(false);
                }
            );
            tween.PlayForward();
        }
    }
}
