/*
 * Shows item-acquisition broadcast messages one at a time in a label that fades through a
 * TweenPanelAlpha. Update polls ChatManager only while no message is visible, and the tween's
 * finish callback OnMessageHided clears that flag so the next message can be fetched. The UI atlas
 * is loaded on enable and unloaded on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAcquireBroadcastUI :MonoBehaviour
{

	TweenPanelAlpha _tpa;
	UILabel _lblMessage;
	bool _isRunnnig = false;
	bool _VisibleMessage = false;
	void OnDisable()
	{
		if( UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemAcquireBroadcastUI);
	}


	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemAcquireBroadcastUI, false);

		UIPanel taregetpanel = this.transform.FindChildComponent<UIPanel>("Panel");

		_tpa = taregetpanel.GetComponent<TweenPanelAlpha>();
		_tpa.eventReceiver = gameObject;
		_tpa.callWhenFinished = "OnMessageHided";

		_lblMessage = taregetpanel.transform.FindChildComponent<UILabel>( "lbl_message");

		_isRunnnig = true;
	}


	void Update()
	{
		if( _isRunnnig == true &&
		   _VisibleMessage == false)
		{
			ChatMessageItem item = Singleton<ChatManager>.Instance.GetItemBroadcastMessage();
			if( item != null)
			{
				_VisibleMessage = true;
				_lblMessage.text = item.GetCompleteMessage();

				_tpa.ResetToBeginning();
				//  콜백으로 부르면 최초 한번은 연출을 안보여준다;
				Invoke( "PlayTween", 0.01f);
			}
		}
	}


	void PlayTween()
	{
		_tpa.PlayForward();
	}

	private void OnMessageHided()
	{
		_VisibleMessage = false;
	}
}
