/*
 * Queues short text alerts and shows them one at a time. Show appends a message and starts
 * playback unless one is already running. StartAction fades the label in, HideAction holds it and
 * then fades it out, and Hide either takes the next queued message or closes the popup. The
 * isPlayAction flag stops a second Show from interrupting an alert in progress, and
 * alarmPopup_count tracks how many messages remain. The two atlases are loaded on enable and
 * unloaded on disable.
 */
using System.Collections.Generic;
using the_nine_messages_game;
using UnityEngine;
using WellFired;

public class AlarmPopup : SystemCommonPopupBase
{
	private UILabel lblMsg;

	private bool needEffect;

	public USSequencer seq_effect;

	public UISprite ef_pvp_gold;

	public UISprite ef_Light_big;

	public UISprite spr_bg;

	/// <summary>
	/// Number of messages still to show. Show sets it to the queue length, and it is decremented
	/// before each message is taken.
	/// </summary>
	private int alarmPopup_count;

	/// <summary>
	/// True while a message is fading. ShowAlarmNotice does nothing while it is set, so new
	/// messages wait in list_msg.
	/// </summary>
	private bool isPlayAction;

	private float alphaTime = 1f;

	private float stopDelayTime = 0.5f;

	public List<string> list_msg = new List<string>();

	public int AlarmCount()
	{
		return list_msg.Count;
	}

	public override void Init()
	{
		lblMsg = base.transform.FindChild("lbl_msg").GetComponent<UILabel>();
		ef_pvp_gold = base.transform.FindChild("Panel_Effect/ef_pvp_gold").GetComponent<UISprite>();
		ef_Light_big = base.transform.FindChild("Panel_Effect/effct_light_big").GetComponent<UISprite>();
		spr_bg = base.transform.FindChild("lbl_msg/spr_bg").GetComponent<UISprite>();
	}

	/// <summary>
	/// Finds the child widgets again on every enable, so the references are set even if Init was
	/// not called first.
	/// </summary>
	private void OnEnable()
	{
		UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.AlarmBGAtlas1);
		UIAtlasManager.Instance.LoadResourceAtlas(E_ATLAS_TYPE.AlarmPopupEffectAtlas);
		lblMsg = base.transform.FindChild("lbl_msg").GetComponent<UILabel>();
		ef_pvp_gold = base.transform.FindChild("Panel_Effect/ef_pvp_gold").GetComponent<UISprite>();
		ef_Light_big = base.transform.FindChild("Panel_Effect/effct_light_big").GetComponent<UISprite>();
		spr_bg = base.transform.FindChild("lbl_msg/spr_bg").GetComponent<UISprite>();
	}

	public void Show(string msg1 = "", bool _needEffect = false)
	{
		base.Show();
		// These timings replace the field defaults: a 0.25 s fade in, a 1 s hold, then a 0.25 s
		// fade out.
		alphaTime = 0.25f;
		stopDelayTime = 1f;
		needEffect = _needEffect;
		list_msg.Add(msg1);
		alarmPopup_count = list_msg.Count;
		ShowAlarmNotice();
	}

	private void ShowAlarmNotice()
	{
		if (!isPlayAction)
		{
			isPlayAction = true;
			// Example: Show(A) sets the count to 1, and this line makes it 0 as A is shown. A
			// Show(B) during A sets it back to 1 from the queue length, so Hide sees 1 and comes
			// back here to show B.
			alarmPopup_count--;
			if (alarmPopup_count >= 0)
			{
				string text = list_msg[0];
				lblMsg.text = text;
				list_msg.Remove(list_msg[0]);
				StartAction();
				if (needEffect)
				{
					// The effect sequence starts 0.2 s after the text begins to fade in.
					Invoke("StartSequence", 0.2f);
				}
				if (null != SoundFXManager.GetClass())
				{
					SoundFXManager.GetClass().PlayFx(54000113);
				}
			}
		}
	}

	private void StartSequence()
	{
		seq_effect.Stop();
		seq_effect.Play();
	}

	private void StartAction()
	{
		lblMsg.alpha = 1f;
		TweenAlpha tweenAlpha;
		if (lblMsg.gameObject.GetComponent<TweenAlpha>() == null)
		{
			tweenAlpha = lblMsg.gameObject.AddComponent<TweenAlpha>();
		}
		else
		{
			// Any leftover tween is destroyed before a new one is added, so an older tween does
			// not keep driving the label's alpha.
			Object.Destroy(lblMsg.gameObject.GetComponent<TweenAlpha>());
			tweenAlpha = lblMsg.gameObject.AddComponent<TweenAlpha>();
		}
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		tweenAlpha.duration = alphaTime;
		tweenAlpha.SetOnFinished(delegate
		{
			Object.Destroy(tweenAlpha);
			HideAction();
		});
		tweenAlpha.PlayForward();
	}

	private void HideAction()
	{
		TweenAlpha tweenAlpha = lblMsg.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		// The delay keeps the label fully visible for stopDelayTime before the fade out begins.
		tweenAlpha.delay = stopDelayTime;
		tweenAlpha.duration = alphaTime;
		tweenAlpha.SetOnFinished(delegate
		{
			Hide();
		});
	}

	public override void Hide()
	{
		// Removes the current alpha tween so it does not carry over into the next message.
		if (lblMsg.gameObject.GetComponent<TweenAlpha>() != null)
		{
			Object.Destroy(lblMsg.gameObject.GetComponent<TweenAlpha>());
		}
		// A non-zero count means messages remain, so the popup stays open and shows the next one
		// instead of closing.
		if (alarmPopup_count != 0)
		{
			isPlayAction = false;
			ShowAlarmNotice();
		}
		else
		{
			isPlayAction = false;
			base.Hide();
		}
	}

	private void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AlarmBGAtlas1);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AlarmPopupEffectAtlas);
		}
	}
}
