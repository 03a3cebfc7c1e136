/*
 * Switches between a target button and a limit button, depending on whether any configured content
 * type is usable by the selected character. UpdateControl calls Init lazily, so the limit button
 * is wired to ShowLimitMessage and hidden once before any visibility change. Clicking the limit
 * button runs ShowLimitMessage, which explains why the content is blocked.
 */
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;

public class ContentLimitControl : MonoBehaviour {
	public E_CONTENT_TYPE[] eContentTypes;
	public CButton targetButton;
	public CButton btnLimit;

	bool _init = false;

	/// <summary>
	/// Guarded by _init, so repeated calls from UpdateControl rewire nothing.
	/// </summary>
	public void Init() {
		if(_init)
			return;
		
		if(btnLimit != null) {
			btnLimit.m_btnFun = ShowLimitMessage;
			btnLimit.gameObject.SetActive(false);
		}
		
		_init = true;
	}
	
	public void UpdateControl() {
		Init();

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		// With an empty eContentTypes the loop never runs, close stays false, and neither button
		// changes.
		bool close = false;

		// The first usable type shows the target button and stops the loop; close ends true only
		// when no type is usable.
		for(int i=0, count=eContentTypes.Length; i<count; i++) {
			bool isOpen = character.IsContentOpen(eContentTypes[i]);
			if(eContentTypes[i] == E_CONTENT_TYPE.WORLDBOSS) {
				// The world boss counts as open only inside its time window while the boss is
				// alive; the IsContentOpen result is discarded.
				isOpen = GameDataManager.GetClass().InContentsTime(eContentTypes[i])? !MainGameManager.GetClass().m_bWorldBossDead: false;
			}
			if(isOpen) {
				if(eContentTypes[i].IsTimeLimitContent() == true) {
					bool isInTime = GameDataManager.GetClass().InContentsTime(eContentTypes[i]);

					if(isInTime) {
						if(targetButton) targetButton.gameObject.SetActive(true);
						if(btnLimit) btnLimit.gameObject.SetActive(false);
						close = false;
						
						break;
					} else {
						close = true;
					}
				} else {
					if(targetButton) targetButton.gameObject.SetActive(true);
					if(btnLimit) btnLimit.gameObject.SetActive(false);
					close = false;
					
					break;
				}
			} else {
				close = true;
			}
		}
		
		if(close) {
			if(targetButton) targetButton.gameObject.SetActive(false);
			if(btnLimit) btnLimit.gameObject.SetActive(true);
		}
	}
	
	public void ShowLimitMessage() {
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		E_CONTENT_TYPE limitType = E_CONTENT_TYPE.NONE;
		
		// Picks the first type that is closed, open but outside its time, or the world boss; if
		// none matches, limitType stays NONE.
		for(int i=0; i<eContentTypes.Length; i++) {
			if( character.IsContentOpen(eContentTypes[i]) ) {
				if(!GameDataManager.GetClass().InContentsTime(eContentTypes[i])){
					limitType = eContentTypes[i];
					break;
				}
				if(eContentTypes[i] == E_CONTENT_TYPE.WORLDBOSS){
					limitType = eContentTypes[i];
					break;
				}
			} else {
				limitType = eContentTypes[i];
				break;
			}
		}
		
		DTContentInfo info = GameDataManager.GetClass().GetDTContentInfoByType(limitType);
		if (info != null) {
			string limitMsg = string.Empty;
			// Open time-limited content gets the second message (out of its time window); closed
			// content gets the first.
			if ( limitType.IsTimeLimitContent() ) {
				if ( character.IsContentOpen(limitType) ) {
					limitMsg = info.GetLImitMessage2();
				} else {
					limitMsg = info.GetLImitMessage();
				}
			} else {
				limitMsg = info.GetLImitMessage();
			}
			if(limitType != E_CONTENT_TYPE.WORLDBOSS) {
				OKPopup okPopup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>(null);
				
				if ( okPopup != null ) {
					okPopup.Show(null, GameDataManager.GetClass().GetText(29052), limitMsg, string.Empty);
				}
			} else {
				LobbyBaseController.GetClass().m_worldRankingPopup.ShowMyWorldBossRanking();
			}
		}
	}
	
	public bool MatchContentTypes(E_CONTENT_TYPE contentType) {
		for(int i=0, count=eContentTypes.Length; i<count; i++) {
			if(eContentTypes[i] == contentType)
				return true;
		}
		
		return false;
	}
}
