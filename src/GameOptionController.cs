using UnityEngine;

/// <summary>
/// The option popup: the push notice switch, the graphics presets (low, normal, high) and one custom
/// slot per graphics option. The push switch shows what the platform reports (PushSetting,
/// PushStateChange) and a change by the player registers the new setting with the platform.
/// </summary>
public class GameOptionController : SystemCommonPopupBase
{
	static GameOptionController s_instance;

	public CButton m_btnClose;
	public UICheckbox m_checkPush;
	// indexed by E_OPTION_GRAPIC_STATE (LOW, NORMAL, HIGH)
	public CButton[] m_btnGrapicStates = new CButton[0];
	// indexed by E_CUSTOM_OPTION
	public CustomOptionSlot[] m_customOptionSlots = new CustomOptionSlot[0];

	// set while the switch is being set from the platform's report, so that it is not sent back
	bool m_bIgnorePushChange;

	public static GameOptionController GetClass()
	{
		return s_instance;
	}

	/// <summary>
	/// Runs once, when the popup manager makes the popup; the option slots are filled each time it
	/// is shown.
	/// </summary>
	public override void Init()
	{
		base.Init();

		s_instance = this;

		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		if (m_checkPush != null)
			m_checkPush.onStateChange = OnPushCheckChanged;

		for (int i = 0; i < m_btnGrapicStates.Length; i++)
		{
			if (m_btnGrapicStates[i] == null)
				continue;

			E_OPTION_GRAPIC_STATE eState = (E_OPTION_GRAPIC_STATE)i;
			m_btnGrapicStates[i].m_btnFun = () => OnGrapicState(eState);
		}

		for (int i = 0; i < m_customOptionSlots.Length; i++)
		{
			if (m_customOptionSlots[i] != null)
				m_customOptionSlots[i].Init(GetOptionUIType((E_CUSTOM_OPTION)i));
		}
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GameOptionControllerAtlas);
		KeyListener.GetClass().AddPopupObj(gameObject);

		RefreshCustomOptions();

		NativePlatformManager platform = NativePlatformManager.GetClass();
		if (platform != null)
		{
			SetPushCheck(platform.bPushEnable);

			// The platform answers through PushSetting.
			platform.OnGetPushSetting(null);
		}
	}

	void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GameOptionControllerAtlas);

		KeyListener.GetClass().RemovePopup(gameObject);
	}

	/// <summary>
	/// The platform's answer to a push setting query.
	/// </summary>
	public void PushSetting(bool bPushEnable)
	{
		SetPushCheck(bPushEnable);
		Debug.Log("GameOptionController: push " + (bPushEnable ? "on" : "off"));
	}

	/// <summary>
	/// The platform's notice that push was switched on or off.
	/// </summary>
	public void PushStateChange(bool bActive)
	{
		NativePlatformManager.GetClass().bPushEnable = bActive;
		SetPushCheck(bActive);
	}

	void SetPushCheck(bool bOn)
	{
		if (m_checkPush == null)
			return;

		m_bIgnorePushChange = true;
		m_checkPush.isChecked = bOn;
		m_bIgnorePushChange = false;
	}

	void OnPushCheckChanged(bool bOn)
	{
		if (m_bIgnorePushChange)
			return;

		NativePlatformManager.GetClass().SetPushRegister(bOn);
	}

	void OnGrapicState(E_OPTION_GRAPIC_STATE eState)
	{
		MainGameManager.GetClass().Grapic_Setting(eState, null);
		RefreshCustomOptions();
	}

	void RefreshCustomOptions()
	{
		for (int i = 0; i < m_customOptionSlots.Length; i++)
		{
			if (m_customOptionSlots[i] != null)
				m_customOptionSlots[i].DataSetting((E_CUSTOM_OPTION)i);
		}
	}

	/// <summary>
	/// On/off options take two buttons, the three-level ones three, and brightness a slider.
	/// </summary>
	static E_CUSTOM_OPTION_UI_TYPE GetOptionUIType(E_CUSTOM_OPTION eOption)
	{
		switch (eOption)
		{
			case E_CUSTOM_OPTION.FRAME_RATE:
			case E_CUSTOM_OPTION.RESOLUTION:
			case E_CUSTOM_OPTION.HIT_FX:
				return E_CUSTOM_OPTION_UI_TYPE.THREE_BUTTON;
			case E_CUSTOM_OPTION.BRIGHTNESS:
				return E_CUSTOM_OPTION_UI_TYPE.SLIDER;
			default:
				return E_CUSTOM_OPTION_UI_TYPE.TWO_BUTTON;
		}
	}
}
