/*
 * Makes this object's UISprite blink until the object is gone. It fades in over alphaTime, fades
 * out after a 0.2 s delay, then waits stopDelayTime and repeats. Each phase adds its own
 * TweenAlpha and destroys it when it finishes.
 */
using UnityEngine;

// 点滅させるTween
public class FlickeringlyTweenAlpha : MonoBehaviour
{
    UISprite spr_img;
    public float alphaTime = 1.0f;
    public float stopDelayTime = 1.0f;

    void Start()
    {
        spr_img = gameObject.GetComponent<UISprite>();
        StartAction();
    }

    private void StartAction()
    {
        TweenAlpha tweenAlpha;
        spr_img.alpha = 1; // 初期化
        if (spr_img.gameObject.GetComponent<TweenAlpha>() == null)
        {
            tweenAlpha = spr_img.gameObject.AddComponent<TweenAlpha>();
        }
        else // ダブる予防処理
        {
            Destroy(spr_img.gameObject.GetComponent<TweenAlpha>()); // 古いのを削除
            tweenAlpha = spr_img.gameObject.AddComponent<TweenAlpha>(); // 新しいのを入れる
        }
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenAlpha.duration = alphaTime;
        tweenAlpha.SetOnFinished(delegate() {
            Destroy(tweenAlpha);
            HideAction();
        });
        tweenAlpha.PlayForward();
    }

    private void HideAction()
    {
        TweenAlpha tweenAlpha = spr_img.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.delay = 0.2f;
        tweenAlpha.duration = alphaTime;
        tweenAlpha.SetOnFinished(delegate()
        {
            Destroy(tweenAlpha);
            // Invoke looks the method up by name, so renaming StartAction stops the loop. With the
            // default values one cycle lasts 1 + 0.2 + 1 + 1 = 3.2 s.
            Invoke("StartAction", stopDelayTime);
        });
    }
}
