/*
 * Shows the defence content popups while the defence content time is active. DefenceStartPopupShow
 * runs at most once while MainGameManager.isDefensePopupRepeat is false. It sets the flag, and two
 * seconds later it shows the start popup with a scale tween. The close button then calls
 * DefenceContinuousPopupShow, which needs that flag set. Hided hides both popups.
 */
using UnityEngine;

public class DefenceStageController : MonoBehaviour {

	public GameObject obj_startPopup;
	public GameObject obj_continuousPopup;

	public CButton btn_close;
	public CButton btn_join;

	// Use this for initialization
	void Start () {
		btn_close.m_btnFun = DefenceContinuousPopupShow;
		btn_join.m_btnFun = GotoDefenceLobby;
	
	}

	public void DefenceStartPopupShow(){
		bool isDefence = GameDataManager.GetClass().InContentsTime(the_nine_define.E_CONTENT_TYPE.E_CT_DEFENSE);
		bool isRepeat = MainGameManager.GetClass().isDefensePopupRepeat;
		if(isDefence && !isRepeat){
			obj_continuousPopup.SetActive(false);
			// The start popup appears two seconds later. ChangePopupSizeTween is called by name,
			// so renaming it breaks this call.
			Invoke("ChangePopupSizeTween", 2.0f);
			// The flag is set at once, so a later call in the same session does not schedule the
			// popup again.
			MainGameManager.GetClass().isDefensePopupRepeat = true;
		}
	}
	public void DefenceContinuousPopupShow(){
		bool isDefence = GameDataManager.GetClass().InContentsTime(the_nine_define.E_CONTENT_TYPE.E_CT_DEFENSE);
		bool isRepeat = MainGameManager.GetClass().isDefensePopupRepeat;

		if(isDefence && isRepeat){
			obj_startPopup.SetActive(false);
			obj_continuousPopup.SetActive(true);
		}
	}
	public void Hided(){
		obj_continuousPopup.SetActive(false);
		obj_startPopup.SetActive(false);
	}

	private void ChangePopupSizeTween(){
		obj_startPopup.SetActive(true);
		obj_startPopup.AddComponent<TweenScale>();
		TweenScale tWscale = obj_startPopup.GetComponent<TweenScale>();
		tWscale.duration = 0.1f;
		// Shrinks from five times size to normal over 0.1 seconds, so the popup appears to drop
		// in.
		tWscale.from =new Vector3(5f, 5f, 5f);
		tWscale.to = Vector3.one;
		tWscale.PlayForward();
	}
	private void GotoDefenceLobby(){
	}
}
