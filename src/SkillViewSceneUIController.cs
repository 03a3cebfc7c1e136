/*
 * Drives the skill preview screen. Init points the joypad at the previewed character and wires the
 * slot and panel buttons, and from then on one equip-skill slot panel is shown at a time.
 * SkillUIShow and SkillUIClose swap the skill info panel against the joypad and record the state
 * in isInfoOn. OnExitScene reads that flag so the exit button backs out in layers: the info panel
 * first, then a pending preset change, then the scene itself. UI atlases are loaded while the
 * component is enabled and released when it is disabled.
 */
using UnityEngine;

public class SkillViewSceneUIController : MonoBehaviour
{

	public JoyPadEx joyPad;

	/// <summary>
	/// Paired with btn_skillViewSlot by index: ShowIndexSkillSlot walks this array and uses the
	/// same i on the buttons, so both arrays need the same length.
	/// </summary>
	public EquipSkillSlotControl[] m_equipSkillSlot = new EquipSkillSlotControl[4];
	public LobbySkillController m_skillController;

	public SkillViewSlotButton[] btn_skillViewSlot = new SkillViewSlotButton[4];

	public CButton btn_skillClose;
	public CButton btn_exit;
	public CButton btn_skillInfo;

	/// <summary>
	/// True while the skill info panel is open; only SkillUIShow and SkillUIClose change it.
	/// </summary>
	private bool isInfoOn = false;

	public void Init(GameObject charTarget)
	{
		joyPad.SetTarget(charTarget);
		joyPad.InitDataForSkillView();
		joyPad.m_btnDodge.SetActiveButton(false);
		joyPad.m_btnBaseSkill.SetActiveButton(false);

		m_skillController.Init();
		m_skillController.Show();

		for (int i = 0; i < btn_skillViewSlot.Length; i++)
		{
			btn_skillViewSlot[i].Init(ShowIndexSkillSlot);
		}

		btn_skillInfo.m_btnFun = SkillUIShow;
		btn_skillInfo.gameObject.GetComponent<SkillViewSkillOpenButton>().Init();
		btn_skillClose.m_btnFun = SkillUIClose;
		btn_exit.m_btnFun = OnExitScene;

		// Opens with the first slot selected, so the slot and button arrays must already be filled
		// when Init runs.
		ShowIndexSkillSlot(0);
	}
	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InGameAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.LobbyAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillIconAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillInfoAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.SkillLearnEffectAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas, false);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.BuffIconAtlas, false);
	}

	void OnDisable()
	{
		// Unloads only when UIAtlasManager.Instance is non-null; OnEnable makes no such check.
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InGameAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.LobbyAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillIconAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillInfoAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.SkillLearnEffectAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ScenarioQuestAtlas);
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.BuffIconAtlas);
		}
	}

	/// <summary>
	/// index must be valid for both arrays. With index 2 of 4, slot 2 gets isOptionOpen, becomes
	/// active and shows its select mark, while slots 0, 1 and 3 are hidden and unmarked. Only slot
	/// 2 then refreshes its UI.
	/// </summary>
	public void ShowIndexSkillSlot(int index)
	{
		for (int i = 0; i < m_equipSkillSlot.Length; i++)
		{
			if (index == i)
			{
				m_equipSkillSlot[i].isOptionOpen = true;
				m_equipSkillSlot[i].gameObject.SetActive(true);
				btn_skillViewSlot[i].SetSelectMark(true);
			}
			else
			{
				m_equipSkillSlot[i].isOptionOpen = false;
				m_equipSkillSlot[i].gameObject.SetActive(false);
				btn_skillViewSlot[i].SetSelectMark(false);
			}
		}

		m_equipSkillSlot[index].UpdateUI();
	}

	public void UpdateSkillIcon()
	{
		joyPad.UpdateSkillIcon();
	}

	public void SkillUIShow()
	{
		btn_skillInfo.gameObject.GetComponent<SkillViewSkillOpenButton>().OnStateChange(true);
		m_skillController.ActiveSkillListUIShow(true);
		m_skillController.SkillListSelectDafault();
		m_skillController.SkillDetailInfoShow();
		joyPad.gameObject.SetActive(false);
		isInfoOn = true;
	}

	public void SkillUIClose()
	{
		btn_skillInfo.gameObject.GetComponent<SkillViewSkillOpenButton>().OnStateChange(false);
		m_skillController.ActiveSkillListUIShow(false);
		m_skillController.SkillDetailInfoHide();
		joyPad.gameObject.SetActive(true);
		isInfoOn = false;
	}

	public void OnExitScene()
	{
		// With the info panel open, exit only closes the panel. Otherwise an unsaved preset change
		// goes to the controller's cancel flow, and only when neither applies does the scene
		// change.
		if (isInfoOn)
		{
			SkillUIClose();
		}
		else if (m_skillController.ExistChangePreset())
		{
			m_skillController.CancelButtonPressed(true, false);
		}
		else
		{
			SceneChangeAction();
		}
	}

	public void SceneChangeAction()
	{
		// Every branch sets m_lobbyStartSubType to SKILL. The LOBBY_PVP branch only sets the lobby
		// UI sub type and starts no scene change here. The other two branches leave either by a
		// fade to the real-time PvP lobby or by a town-entry request for the selected character's
		// town.
		if (MainGameManager.GetClass().m_beforeSceneType == E_SCENE_TYPE.LOBBY_PVP)
		{
			LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.CALLENGE_PVP);
			MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.SKILL;
		}
		else if (MainGameManager.GetClass().m_beforeSceneType == E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1)
		{
			MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1, "PvpRealTimeLobby");
			MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.SKILL;
		}
		else
		{
			Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
			MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.SKILL;
		}
	}
}
