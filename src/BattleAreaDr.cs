/*
 * Runs scripted area events and tracks which battle area the player is in. AreaEventInfo steps
 * through its AreaEventSubInfo list: each step either shows a text popup or plays a sequencer, and
 * sets m_bGoNext when it finishes. UpdateEx, called each frame, polls that flag to start the next
 * step, and EndEvent then restores the UI, battle state, camera and character placement.
 * BattleAreaManager is a scene singleton that holds the ordered area array and the current area
 * index. It works out which wall or move base the player should head for, and passes party-target
 * clearing and monster removal on to each area's wave controller. Camproperty holds camera tuning
 * values and a camera reference.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WellFired;

[System.Serializable]
public class AreaEventSubInfo {
	/// <summary>
	/// Selects the branch PlayEvent takes; PlayEvent handles only TEXT_VIEW and SEQUENCE_ANI.
	/// </summary>
	public E_AREA_EVENT_TYPE	m_type;
	/// <summary>
	/// Each id is resolved to text in order, and ids that give back an empty string are skipped.
	/// </summary>
	public int[]				m_nTextTids;
	public int					m_nNameTid;
	public int					m_nResTidForImgAtals;
	public string				m_strImgName;
	public USSequencer			m_sequencer;
	
	/// <summary>
	/// Set by OnEndTextView or OnEndSequencer; AreaEventInfo.UpdateEx polls it to move on to the
	/// next step.
	/// </summary>
	[HideInInspector]
	public bool					m_bGoNext;
	
	public AreaEventSubInfo() {
	}
	
	/// <summary>
	/// Starts this step and returns at once, with completion reported later through m_bGoNext. The
	/// time scale is forced to 1 first, so the popup or sequencer runs at normal speed even if the
	/// battle was slowed or frozen.
	/// </summary>
	public void PlayEvent() {
		Time.timeScale = 1.0f;
		
		if(m_type == E_AREA_EVENT_TYPE.TEXT_VIEW) {
			// 텍스트만 출력 이벤트 타입
			BattleSceneUIManager.GetClass().m_popupEventText.InitData();
			BattleSceneUIManager.GetClass().m_popupEventText.SetName(GameDataManager.GetClass().GetText(m_nNameTid));
			BattleSceneUIManager.GetClass().m_popupEventText.SetIcon(m_nResTidForImgAtals, m_strImgName);
			for(int ii=0;ii<m_nTextTids.Length;ii++) {
				string strText = GameDataManager.GetClass().GetText(m_nTextTids[ii]);
				if(strText.Length > 0) {
					BattleSceneUIManager.GetClass().m_popupEventText.AddText(strText);
				}
			}
			BattleSceneUIManager.GetClass().m_popupEventText.RunPlay();
			BattleSceneUIManager.GetClass().m_popupEventText.m_funcEnd = OnEndTextView;
			BattleSceneUIManager.GetClass().ShowPopupEventText(true);
			// The base battle UI stays hidden while the popup is up; AreaEventInfo.EndEvent shows
			// it again.
			BattleSceneUIManager.GetClass().ShowBaseUI(false);
		}
		else if(m_type == E_AREA_EVENT_TYPE.SEQUENCE_ANI) {
			// 시퀀서 애니 재생
			if(m_sequencer != null) {
				m_sequencer.PlaybackFinished = OnEndSequencer;
				m_sequencer.Play();
			}
			else {
				// With no sequencer assigned, the step counts as finished at once, so the chain
				// moves on at the next UpdateEx.
				OnEndSequencer(null);
			}
		}
	}
	
	/// <summary>
	/// Popup end callback: marks the step done and hides the popup.
	/// </summary>
	public void OnEndTextView() {
		m_bGoNext = true;
		BattleSceneUIManager.GetClass().ShowPopupEventText(false);
	}
	
	public void OnEndSequencer(USSequencer sequencer) {
		m_bGoNext = true;
	}
}

[System.Serializable]
public class AreaEventInfo {
	/// <summary>
	/// When set, the character is moved here at the end of the event; when null, it goes back to
	/// the pose saved in StartEvent.
	/// </summary>
	public Transform							m_transformForEndEventPlayer;			// 이벤트 끝나고 캐릭터 Transform
	public List<AreaEventSubInfo>				m_listEventInfos = new List<AreaEventSubInfo>();
	
	public bool			m_bEventPlaying;
	
	/// <summary>
	/// Index into m_listEventInfos of the step now playing.
	/// </summary>
	private int			m_nNowPlayEventIndex;
	/// <summary>
	/// Latches on the first real start, so the chain plays at most once per instance.
	/// </summary>
	private bool		m_bPlayed;
	private Vector3		m_posStart;
	private Quaternion	m_rotStart;
	
	/// <summary>
	/// Must be called every frame while playing, and advances at most one step per call. For
	/// example, with 2 steps: step 0 done moves the index to 1 and plays step 1; step 1 done moves
	/// it to 2, and since 2 &gt;= 2, EndEvent runs.
	/// </summary>
	public void UpdateEx() {
		if(m_bEventPlaying) {
			if(m_listEventInfos[m_nNowPlayEventIndex].m_bGoNext) {
				m_nNowPlayEventIndex++;
				if(m_nNowPlayEventIndex >= m_listEventInfos.Count) {
					EndEvent();
				}
				else {
					m_listEventInfos[m_nNowPlayEventIndex].PlayEvent();
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored if the chain has already played or if the list is empty; an empty list leaves
	/// m_bPlayed false. Otherwise it switches the battle to EVENT, disables the battle camera and
	/// plays step 0.
	/// </summary>
	public void StartEvent() {
		if(m_bPlayed) 	return;
		if(m_listEventInfos.Count == 0) {
			return;
		}
		
		m_bPlayed = true;
		BattleSceneUIManager.GetClass().ShowBaseUI(false);
		BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.EVENT);
		BattleSceneManager.GetClass().m_cam.enabled = false;
		m_bEventPlaying = true;
		m_nNowPlayEventIndex = 0;
		if(m_nNowPlayEventIndex >= m_listEventInfos.Count) {
			EndEvent();
		}
		else {
			m_listEventInfos[m_nNowPlayEventIndex].PlayEvent();
		}
		// The selected character's pose is saved so EndEvent can restore it when no end transform
		// is set.
		m_posStart = CharacterManager.GetClass().m_NowSelectChar.gameObject.transform.position;
		m_rotStart = CharacterManager.GetClass().m_NowSelectChar.gameObject.transform.rotation;
	}
	
	/// <summary>
	/// Undoes the UI, state and camera changes made by StartEvent.
	/// </summary>
	public void EndEvent() {
		BattleSceneUIManager.GetClass().ShowBaseUI(true);
		BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.PLAY);
		BattleSceneManager.GetClass().m_cam.enabled = true;
		m_bEventPlaying = false;
		if(m_transformForEndEventPlayer != null) {
			CharacterManager.GetClass().m_NowSelectChar.transform.position = m_transformForEndEventPlayer.position;
			CharacterManager.GetClass().m_NowSelectChar.transform.rotation = m_transformForEndEventPlayer.rotation;
			// Both direction fields are set to the end transform's yaw, so current and target
			// direction agree.
			CharacterManager.GetClass().m_NowSelectChar.m_fNowDirection = CharacterManager.GetClass().m_NowSelectChar.transform.eulerAngles.y;
			CharacterManager.GetClass().m_NowSelectChar.m_fTargetDirection = CharacterManager.GetClass().m_NowSelectChar.transform.eulerAngles.y;
		}
		else {
			// Without an end transform only position and rotation are restored; the direction
			// fields keep their values.
			CharacterManager.GetClass().m_NowSelectChar.transform.position = m_posStart;
			CharacterManager.GetClass().m_NowSelectChar.transform.rotation = m_rotStart;
		}
	}
}

[System.Serializable]
public class Camproperty
{
	public CAM_USE_TYPE m_eUseType;
	public float fTimeScale = 1.0f;				// 시간 스케일
	public float fTimeScaleSpeed;
	public float fCamAngleH;					// 카메라 회전 각도
	public float fCamAngleV;					// 카메라 회전 각도
	public float fCamDis = 9;						// 카메라 거리
	public float fPlayTime;				// 시간

	// 프리징
	public float fFreezeStartTime;					// 프리징 시작 시간
	public float fFreezeTimeScale;					// 프리징 시간 스케일

	// 흔들기
	public bool bShakeCam = false;					// 흔들기
	public float fShakePower = 0;					// 흔들기 파워
	public float fStartDelayShakeTime = 0;			// 흔들기 딜레이
	public float fShakeTime;					// 흔들기 시간
	
	public float fMoveSpeed;
	public float fRoateSpeed;
	public bool m_bTargetFreeMode = false;

	/// <summary>
	/// Only stores the reference in CurrentCam.
	/// </summary>
	public void SetCurrentCamera(MoveCamera movingCam)
	{
		CurrentCam = movingCam;
	}

	public bool m_bPlaying = false;

	private MoveCamera CurrentCam;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}

/// <summary>
/// Awake registers the instance and OnDestroy clears it, so GetClass returns null before Awake and
/// after destruction.
/// </summary>
public class BattleAreaManager : MonoBehaviour {
	static BattleAreaManager s_instance = null;
	
	/// <summary>
	/// Areas in progression order. m_nNowAreaNum indexes this array directly, while GetAreaInfo and
	/// GetNextAreaInfo(int) search by each area's own m_nAreaNum.
	/// </summary>
	public BattleAreaInfo[]			m_areaInfos;
	public int						m_nNowAreaNum;
	public Transform				m_transformStart;
	public Transform				m_transformStartForPvpEnemy;				// 대전 적 출현 위치
	public Transform[]				m_transformStartForPartys;	// 파티원 캐릭터들 Transform
	public OpenFieldGate[]			m_openFieldGates;
	public Transform[]				m_transformOpenFieldAiPoints;
	public Transform[]				m_transformOpenFieldAiOtherPoints;
	public Transform				m_transformDefenseTargetPoint;				// 디펜스 모드 방어 대상 위치
	
	public Transform[]				m_transformOpenfieldBossCreatePoints;
	public int[]					m_openfieldBossAreaNum;
	public USSequencer				m_gameStartDirection;
	
	public BattleAreaZone[]			m_battleAreaZones;
	
	void OnDestroy() {
		s_instance = null;
	}
	
	public static BattleAreaManager GetClass() {
		return s_instance;
	}
	
	/// <summary>
	/// Hides the AI waypoint markers, gives each zone its array position as the index ShowZoneName
	/// uses, and moves the start sequencer to the scene root.
	/// </summary>
	void Awake() {
		s_instance = this;
		int ii=0;
		for(ii=0;ii<m_transformOpenFieldAiPoints.Length;ii++) {
			m_transformOpenFieldAiPoints[ii].gameObject.SetActive(false);
		}
		for(ii=0;ii<m_transformOpenFieldAiOtherPoints.Length;ii++) {
			m_transformOpenFieldAiOtherPoints[ii].gameObject.SetActive(false);
		}
		for(ii=0;ii<m_battleAreaZones.Length;ii++) {
			m_battleAreaZones[ii].m_nZoneIndex = ii;
		}
		
		if(m_gameStartDirection != null) {
			m_gameStartDirection.transform.SetParent(null);
		}
	}

	public MonsterWaveController GetNowMonsterWaveController() {
		return m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl;
	}

	public BattleAreaInfo GetNextAreaInfo() {
		// Null when the current area is the last in the array.
		if(m_nNowAreaNum == m_areaInfos.Length - 1) 	return null;

		return m_areaInfos[m_nNowAreaNum + 1];
	}
	
	public BattleAreaInfo GetNowAreaInfo() {
		return m_areaInfos[m_nNowAreaNum];
	}
	
	public void SetNowAreaNum(int nNum) {
		m_nNowAreaNum = nNum;
	}
	
	/// <summary>
	/// Enables every area's collider and every gate. In OPEN_FIELD and WORLD_RAID modes, all areas
	/// are also started at once.
	/// </summary>
	public void StartCheckArea() {
		for(int ii=0;ii<m_areaInfos.Length;ii++) {
			if(m_areaInfos[ii] != null) {
				m_areaInfos[ii].SetAcitveCollider(true);
			}
		}
		
		for(int ii=0;ii<m_openFieldGates.Length;ii++) {
			if(m_openFieldGates[ii] != null) {
				m_openFieldGates[ii].m_bAcitveGate = true;
			}
		}
		
		if(BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD ||
		   	BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.WORLD_RAID) {
			for(int ii=0;ii<m_areaInfos.Length;ii++) {
				if(m_areaInfos[ii] != null) {
					m_areaInfos[ii].StartArea();
				}
			}
		}
	}
	
	/// <summary>
	/// Null in an END area or while waves are running. Once the wave has ended it gives the next
	/// area's inner wall, or null if this is the last area. Before the wave, it gives the current
	/// area's inner wall unless the player is already inside.
	/// </summary>
	public Transform GetTargetGate() {
		Transform target = null;
		if(m_areaInfos[m_nNowAreaNum].m_eAreaType == AREA_TYPE.END)  {
			return null;
		}
			
		if (m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl.m_bPlay) {
			return null;
		}

		if (m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl.m_bEndWave) {
			BattleAreaInfo nextAreaInfo = GetNextAreaInfo();
			if (nextAreaInfo == null)
				return null;

			target = nextAreaInfo.m_areaWallIn.transform;
		}
		else {
			if (m_areaInfos[m_nNowAreaNum].m_bNowStay)
				return null;

			target = m_areaInfos[m_nNowAreaNum].m_areaWallIn.transform;
		}

		return target;
	}

	/// <summary>
	/// Like GetTargetGate but aims at move base positions. While waves are playing, it already
	/// points to the next area's base once CheckWaveEnd reports the wave done. Null whenever the
	/// chosen area has no base position.
	/// </summary>
	public Transform GetMoveBaseTarget() {
		Transform target = null;

		if(m_areaInfos[m_nNowAreaNum].m_eAreaType == AREA_TYPE.END)  {
			return null;
		}
			
		if (m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl.m_bPlay) {
			if(!m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl.CheckWaveEnd()) {
				return null;
			}
			
			BattleAreaInfo nextAreaInfo = GetNextAreaInfo();
			if (nextAreaInfo == null) 	return null;
			
			if(nextAreaInfo.m_areaMoveBasePos == null) {
				return null;
			}

			target = nextAreaInfo.m_areaMoveBasePos.transform;
		}
		else if (m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl.m_bEndWave) {
			BattleAreaInfo nextAreaInfo = GetNextAreaInfo();
			if (nextAreaInfo == null) 	return null;
			
			if(nextAreaInfo.m_areaMoveBasePos == null) {
				return null;
			}
			
			target = nextAreaInfo.m_areaMoveBasePos.transform;
		}
		else {
			if (m_areaInfos[m_nNowAreaNum].m_bNowStay)
				return null;
			
			if(m_areaInfos[m_nNowAreaNum].m_areaMoveBasePos == null) {
				return null;
			}

			target = m_areaInfos[m_nNowAreaNum].m_areaMoveBasePos.transform;
		}

		return target;
	}
	
	/// <summary>
	/// Forwarded to every area's wave controller; null areas and null controllers are skipped.
	/// </summary>
	public void ClearTargetForPartyChars(Character _char) {
		for (int ii = 0; ii < m_areaInfos.Length; ii++)
		{
			BattleAreaInfo info = m_areaInfos[ii];

			if (info != null && info.m_mobWaveCtrl != null)
			{
				info.m_mobWaveCtrl.ClearTargetForPartyCharsEx(_char);
			}
		}
	}

	public void RemoveMonsterForList(GameObject mob) {
		for (int ii = 0; ii < m_areaInfos.Length; ii++) {
			BattleAreaInfo info = m_areaInfos[ii];
			
			if (info != null && info.m_mobWaveCtrl != null) {
				info.m_mobWaveCtrl.RemoveMonsterForListEx(mob);
			}
		}
	}

	/// <summary>
	/// Linear search of every area's monster list; null if the character belongs to none.
	/// </summary>
	public MonsterWaveController GetMonsterWaveController(Character _char) {
		for (int ii = 0; ii < m_areaInfos.Length; ii++) {
			if (m_areaInfos[ii] != null && m_areaInfos[ii].m_mobWaveCtrl != null) {
				for (int jj = 0; jj < m_areaInfos[ii].m_mobWaveCtrl.m_listMonster.Count; jj++) {
					if (m_areaInfos[ii].m_mobWaveCtrl.m_listMonster[jj] == _char) {
						return m_areaInfos[ii].m_mobWaveCtrl;
					}
				}
			}
		}

		return null;
	}
	
	public Transform GetOpenFieldRandomPoint() {
		if(m_transformOpenFieldAiPoints.Length > 0) {
			// The int overload excludes the upper bound, so Length 4 yields an index of 0 to 3.
			int nRandom = UnityEngine.Random.Range(0, m_transformOpenFieldAiPoints.Length);
			return m_transformOpenFieldAiPoints[nRandom];
		}
		
		return null;
	}
	
	/// <summary>
	/// First area in array order whose m_nAreaNum exceeds prevAreaNum, wrapping to element 0 when
	/// none does. For example, with numbers 1, 2, 3 and prev 3 it returns element 0.
	/// </summary>
	public BattleAreaInfo GetNextAreaInfo(int prevAreaNum) {
		if(m_areaInfos.Length == 0)		return null;
		
		for(int ii=0;ii<m_areaInfos.Length;ii++) {
			if(m_areaInfos[ii] != null && m_areaInfos[ii].m_nAreaNum > prevAreaNum) {
				return m_areaInfos[ii];
			}
		}
		
		return m_areaInfos[0];
	}
	
	public BattleAreaInfo GetAreaInfo(int areaNum) {
		if(m_areaInfos.Length == 0)		return null;
		for(int ii=0;ii<m_areaInfos.Length;ii++) {
			if(m_areaInfos[ii] != null && m_areaInfos[ii].m_nAreaNum == areaNum) {
				return m_areaInfos[ii];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Areas without a controller are ignored, so an empty array also gives true.
	/// </summary>
	public bool CheckAllAreaWaveEnd() {
		for(int ii=0;ii<m_areaInfos.Length;ii++) {
			if(m_areaInfos[ii] != null && m_areaInfos[ii].m_mobWaveCtrl != null) {
				if(!m_areaInfos[ii].m_mobWaveCtrl.m_bEndWave)	return false;
			}
		}
		return true;
	}
	
	public void ActiveZoneCheck() {
		for(int ii=0;ii<m_battleAreaZones.Length;ii++) {
			m_battleAreaZones[ii].gameObject.SetActive(true);
		}
	}

	public Transform GetBossCreatePosForWorldRaid()
	{
		Transform trans = null;
		for (int ii = 0; ii < m_areaInfos.Length; ii++)
		{
			// Returns the first non-null position in array order, or null if there is none.
			trans = m_areaInfos[ii].GetBossCreatePosForWorldRaid();

			if (trans != null)
				break;
		}

		return trans;
	}
}
